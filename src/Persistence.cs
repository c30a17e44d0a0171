using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves and loads the persistent data in Globals (unlocked stages and high scores) as JSON in a
/// file in the persistent data folder.
/// </summary>
public static class Persistence
{
    const string FILE_NAME = "savegame.json";

    [Serializable]
    public class SaveData
    {
        public List<PersistentData.Level> levels;
        public int highscoreArcadeSinglePlayer;
        public int highscoreArcade2PlayersCoop;
    }

    static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
    }

    public static void Save()
    {
        SaveData saveData = new SaveData
        {
            levels = Globals.levels,
            highscoreArcadeSinglePlayer = Globals.highscoreArcadeSinglePlayer,
            highscoreArcade2PlayersCoop = Globals.highscoreArcade2PlayersCoop
        };

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonUtility.ToJson(saveData));
    }

    /// <summary>
    /// Replaces Globals' data with the saved data; with no save yet, Globals keeps what it holds.
    /// caller names the method that asked.
    /// </summary>
    public static void Load(string caller)
    {
        if (!File.Exists(FilePath))
        {
            return;
        }

        SaveData saveData = JsonUtility.FromJson<SaveData>(File.ReadAllText(FilePath));

        Globals.levels = saveData.levels;
        Globals.highscoreArcadeSinglePlayer = saveData.highscoreArcadeSinglePlayer;
        Globals.highscoreArcade2PlayersCoop = saveData.highscoreArcade2PlayersCoop;
    }
}
