/*
 * Holds static settings and state shared across scenes: scene identifiers, camera dimensions, fade
 * flags, character names, volume levels, persistent level data and high scores. ConfirmKeyDown and
 * CancelKeyDown merge a keyboard key with both players' controller buttons and return false while
 * a controller is being remapped. DrawString writes white immediate-mode GUI text sized from the
 * screen height.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Globals
{
    /// <summary>
    /// Member names are turned into scene names with ToString when loading, so a renamed member
    /// needs a scene of the new name; the numeric values do not follow declaration order.
    /// </summary>
    public enum SceneName
    {
        // 01      
        None = 0,
        Scene_01_calroLin_Logo = 1,

        // 02
        Scene_02_Prologue_Part1 = 2,
        Scene_02_Prologue_Part2 = 4,

        // 03
        Scene_03_TitleScreen = 3,

        // 04
        Scene_04_ControlMapper = 6,

        // 05
        Scene_05_Leaderboards = 5,

        // 99
        Scene_99_Epilogue = 99,

        // 100's
        Level_01_00 = 100, Level_01_01, Level_01_02, Level_01_03, Level_01_04, Level_01_05, Level_01_06,

        // 200's                                                            
        Level_02_01 = 201, Level_02_02, Level_02_03, Level_02_04, Level_02_05, Level_02_06,

        // 300's
        Level_03_01 = 301, Level_03_02, Level_03_03, Level_03_04, Level_03_05, Level_03_06,

        // 400's
        Level_04_01 = 401, Level_04_02, Level_04_03, Level_04_04, Level_04_05, Level_04_06,

        // 500's
        Level_05_01 = 501, Level_05_02, Level_05_03, Level_05_04, Level_05_05, Level_05_06,

        // 600's
        Level_06_01 = 601, Level_06_02, Level_06_03, Level_06_04, Level_06_05, Level_06_06,

        // 700's
        Level_07_01 = 701, Level_07_02, Level_07_03, Level_07_04, Level_07_05, Level_07_06,

        // 666
        Scene_666_ThanksForPlaying = 666,

        // Test Chamber
        TestChamber01 = 9998, TestChamber02 = 9999, TestChamber03 = 9996, TestChamber04 = 9997, TestChamber05 = 9995, TestChamber06 = 9994
    }


    public const float MAIN_CAMERA_WIDTH = 14.2222222f;
    public const float MAIN_CAMERA_HEIGHT = 8.0f;
    /// <summary>
    /// These three are not assigned anywhere in this class.
    /// </summary>
    public static float mainCameraAspect;
    public static float mainCameraWidth;
    public static float mainCameraHeight;

    public static bool fading;
    public static bool firstFaded;

    public static List<string> charactersNames = new List<string>()
    {
         "James",
         "Lulu",
         "Dominika"
    };

    public static float soundsMasterVolume = 1;
    public static float musicMasterVolume = 1;

    [Header("Persistent Data")]
    public static List<PersistentData.Level> levels = new List<PersistentData.Level>();
    public static int highscoreArcadeSinglePlayer;
    public static int highscoreArcade2PlayersCoop;
    /// <summary>
    /// While true, both key checks return false so input pressed during remapping does not also
    /// drive menus.
    /// </summary>
    public static bool mappingController;

    // Only return true if nothing else is happening 
    public static bool ConfirmKeyDown()
    {
        if (mappingController)
        {
            return false;
        }
        else
        {
            // The Return key or either player's confirm button is enough; any one source pressed
            // this frame returns true.
            return Input.GetKeyDown(KeyCode.Return) || MyInputManager.instance.GetConfirmButtonDown(Player.PlayerNumber.One) || MyInputManager.instance.GetConfirmButtonDown(Player.PlayerNumber.Two);
        }
    }

    // Only return true if nothing else is happening 
    public static bool CancelKeyDown()
    {
        if (mappingController)
        {
            return false;
        }
        else
        {
            // Same pattern as ConfirmKeyDown, with Escape and the cancel buttons.
            return Input.GetKeyDown(KeyCode.Escape) || MyInputManager.instance.GetCancelButtonDown(Player.PlayerNumber.One) || MyInputManager.instance.GetCancelButtonDown(Player.PlayerNumber.Two);
        }
    }

    public static void DrawString(string text, Rect rect)
    {
        // A new style is built on every call; GUI.Label only draws when called during OnGUI.
        GUIStyle guiStyle = new GUIStyle();
        guiStyle.alignment = TextAnchor.UpperLeft;
        // Integer arithmetic: a 1080-pixel-high screen gives 2160 / 100 = 21 as the font size.
        guiStyle.fontSize = Screen.height * 2 / 100;
        guiStyle.normal.textColor = Color.white;

        GUI.Label(rect, text, guiStyle);
    }
}
