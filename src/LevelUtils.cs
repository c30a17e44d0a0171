/// <summary>
/// Questions about the stages' saved progress.
/// </summary>
public static class LevelUtils
{
    /// <summary>
    /// stage is 1-based, as on the stage select screen.
    /// </summary>
    public static bool IsLevelLocked(int stage)
    {
        return !Globals.levels[stage - 1].unlocked;
    }
}
