using System;
using System.Collections.Generic;

/// <summary>
/// The progress that is saved between sessions: which of the seven stages are unlocked. The high
/// scores sit beside the levels in Globals.
/// </summary>
public class PersistentData
{
    public static bool isDataInitialized;

    [Serializable]
    public class Level
    {
        public bool unlocked;
    }

    /// <summary>
    /// Starts a new game's progress: only stage 1 unlocked, no high scores. Persistence.Load then
    /// replaces it with what was saved, if anything.
    /// </summary>
    public static void InitializeData()
    {
        Globals.levels = new List<Level>();
        for (int i = 0; i < 7; i++)
        {
            Globals.levels.Add(new Level { unlocked = i == 0 });
        }

        Globals.highscoreArcadeSinglePlayer = 0;
        Globals.highscoreArcade2PlayersCoop = 0;

        isDataInitialized = true;
    }
}
