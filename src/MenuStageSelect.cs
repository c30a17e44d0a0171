/*
 * Drives the stage select screen: it highlights one stage's animator and shows that stage's
 * localized name. It starts the chosen stage after a lock check and a reset of run state. On
 * cancel it returns to character select and restores the players' previous choices. Update only
 * watches for cancel. LoadScene, SetSelectedStageAnimator and SetStageName take string arguments,
 * and stage numbers are 1-based. Back reads the picked characters from GameController before
 * clearing them to -1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuStageSelect : MonoBehaviour
{
    [Header("Menu Settings")]
    public Menu menuCharacterSelectPlayer01;
    public Menu menuCharacterSelectPlayer02;
    public Menu menuStageSelect;
    
    [Header("Other References")]
    public MenuCharacterSelect menuCharacterSelectPlayer01_2;
    /// <summary>
    /// Its enabled flag follows menuStageSelect in Back.
    /// </summary>
    public MenuStageSelect menuStageSelect2;

    [Header("Stage Animators")]
    public List<Animator> stageAnimators = new List<Animator>();

    [Header("Stage Name")]
    public SpriteRenderer stageNameBanner;
    public TextMesh textStageName;

    void Update()
    {
        // checking if cancel was pressed
        if (!Globals.fading && !menuStageSelect.loading && Globals.CancelKeyDown())
            Back();
    }

    /// <summary>
    /// Level_01_00 turns on no-death tracking for the whole game and marks a playthrough. Every
    /// other scene only tracks the stage.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        if (sceneName == Globals.SceneName.Level_01_00.ToString())
        {
            GameController.noDeathStage = true;
            GameController.noDeathGame = true;
            GameController.playthrough = true;
        }
        else
        {
            GameController.noDeathStage = true;
            GameController.noDeathGame = false;
            GameController.playthrough = false;
        }

        // check to see if the stage is locked
    	if (sceneName == Globals.SceneName.Level_02_01.ToString())
        {
            // Stages 2 to 7 are checked only through their _01 scene. A locked stage shows a
            // 2-second notice at (0, 4, 10) and returns before any state below is reset.
            if (LevelUtils.IsLevelLocked(2))
            {
        		UserInterface.instance.ShowNotification(StringLocalization.GetLocalizedString("[STAGE_LOCKED]", StringLocalization.CharacterCasing.Normal), 2f, new Vector3(0f, 4f, 10f));
        		return;
            }
        }
        else if (sceneName == Globals.SceneName.Level_03_01.ToString())
        {
            if (LevelUtils.IsLevelLocked(3))
            {
                UserInterface.instance.ShowNotification(StringLocalization.GetLocalizedString("[STAGE_LOCKED]", StringLocalization.CharacterCasing.Normal), 2f, new Vector3(0f, 4f, 10f));
                return;
            }
        }
        else if (sceneName == Globals.SceneName.Level_04_01.ToString())
        {
            if (LevelUtils.IsLevelLocked(4))
            {
                UserInterface.instance.ShowNotification(StringLocalization.GetLocalizedString("[STAGE_LOCKED]", StringLocalization.CharacterCasing.Normal), 2f, new Vector3(0f, 4f, 10f));
                return;
            }
        }
        else if (sceneName == Globals.SceneName.Level_05_01.ToString())
        {
            if (LevelUtils.IsLevelLocked(5))
            {
                UserInterface.instance.ShowNotification(StringLocalization.GetLocalizedString("[STAGE_LOCKED]", StringLocalization.CharacterCasing.Normal), 2f, new Vector3(0f, 4f, 10f));
                return;
            }
        }
        else if (sceneName == Globals.SceneName.Level_06_01.ToString())
        {
            if (LevelUtils.IsLevelLocked(6))
            {
                UserInterface.instance.ShowNotification(StringLocalization.GetLocalizedString("[STAGE_LOCKED]", StringLocalization.CharacterCasing.Normal), 2f, new Vector3(0f, 4f, 10f));
                return;
            }
        }
        else if (sceneName == Globals.SceneName.Level_07_01.ToString())
        {
            if (LevelUtils.IsLevelLocked(7))
            {
                UserInterface.instance.ShowNotification(StringLocalization.GetLocalizedString("[STAGE_LOCKED]", StringLocalization.CharacterCasing.Normal), 2f, new Vector3(0f, 4f, 10f));
                return;
            }
        }

        // Whichever stage was picked, both players start with a fresh PlayerStats(3), and the
        // death flags, stage level counters and collected extra lives are reset.
        GameController.player01Stats = new PlayerStats(3);
        GameController.player02Stats = new PlayerStats(3);
        
        GameController.player01DiedOnStage = false;
        GameController.player02DiedOnStage = false;

        // Restart stage 01 level counter
        Stage0105.currentLevel = 0;

        // Restart stage 06 level counter
        Stage0605.currentLevel = 0;

        // Restart stage 07 level counter
        Stage0701.currentLevel = 0;

        // Clear extra life collected list
        ObjectSpawner.extraLivesCollected.Clear();

        // Transition to selected stage
        UserInterface.instance.FadeOut((Globals.SceneName)System.Enum.Parse(typeof(Globals.SceneName), sceneName, true), true, false, false, 0.5f);
        // Music fades over 0.49 s, just under the 0.5 s screen fade. The scene name above is
        // parsed ignoring case.
        Music.instance.FadeOut(0.49f);
    }

    /// <summary>
    /// int.Parse throws on non-numeric text. "3" sets Selected on index 2 and clears the rest; a
    /// number outside the list clears all of them.
    /// </summary>
    public void SetSelectedStageAnimator(string selectedStage)
    {
        int stage = int.Parse(selectedStage);

        for (int i = 0; i < stageAnimators.Count; i++)
        {
            stageAnimators[i].SetBool("Selected", i == (stage - 1));
        }

        SetStageName(stage);
    }

    /// <summary>
    /// Acts only while the stage Menu is enabled.
    /// </summary>
    private void Back()
    {
        if (menuStageSelect.enabled)
        {
            LerpTransform.instance.SetTargetPosition(menuCharacterSelectPlayer01.transform.position);

            menuStageSelect.enabled = false;
            menuStageSelect2.enabled = menuStageSelect.enabled;

            // In a two-player game the second selector is reactivated, unlocked and put back on
            // player 2's character; otherwise it is hidden.
            if (GameController.twoPlayersGame)
            {
                menuCharacterSelectPlayer02.gameObject.SetActive(true);
                menuCharacterSelectPlayer02.enabled = true;
                menuCharacterSelectPlayer02.navigationEnabled = true;
                menuCharacterSelectPlayer02.selectionLocked = false;
                menuCharacterSelectPlayer01_2.player02SelectedChar = GameController.player02SelectedChar;
                menuCharacterSelectPlayer01_2.player02SelectedColorScheme = GameController.player02SelectedColorScheme;
                // Characters are 1-based, so character 2 maps to entry index 1.
                menuCharacterSelectPlayer02.SetActiveMenuEntryIndex(menuCharacterSelectPlayer01_2.player02SelectedChar - 1, false);
            }
            else
            {
                menuCharacterSelectPlayer02.gameObject.SetActive(false);
            }

            menuCharacterSelectPlayer01.enabled = true;
            menuCharacterSelectPlayer01.navigationEnabled = true;
            menuCharacterSelectPlayer01.selectionLocked = false;
            menuCharacterSelectPlayer01_2.enabled = menuCharacterSelectPlayer01.enabled;
            menuCharacterSelectPlayer01_2.player01SelectedChar = GameController.player01SelectedChar;
            menuCharacterSelectPlayer01_2.player01SelectedColorScheme = GameController.player01SelectedColorScheme;
            menuCharacterSelectPlayer01.SetActiveMenuEntryIndex(menuCharacterSelectPlayer01_2.player01SelectedChar - 1, false);

            // Cleared to -1 only after the values were copied into the character select component
            // above.
            GameController.player01SelectedChar = -1;
            GameController.player01SelectedColorScheme = -1;
            GameController.player02SelectedChar = -1;
            GameController.player02SelectedColorScheme = -1;
        }
    }

    public void SetStageName(string selectedStage)
    {
        SetStageName(int.Parse(selectedStage));
    }

    /// <summary>
    /// Values outside 1 to 7 leave the text unchanged, but the banner is still resized.
    /// </summary>
    public void SetStageName(int selectedStage)
    {
        if (selectedStage == 1)
        {
            textStageName.text = "01 - " + StringLocalization.GetLocalizedString("[STAGE_01_NAME]", StringLocalization.CharacterCasing.Normal);
        }
        else if (selectedStage == 2)
        {
            textStageName.text = "02 - " + StringLocalization.GetLocalizedString("[STAGE_02_NAME]", StringLocalization.CharacterCasing.Normal);
        }
        else if (selectedStage == 3)
        {
            textStageName.text = "03 - " + StringLocalization.GetLocalizedString("[STAGE_03_NAME]", StringLocalization.CharacterCasing.Normal);
        }
        else if (selectedStage == 4)
        {
            textStageName.text = "04 - " + StringLocalization.GetLocalizedString("[STAGE_04_NAME]", StringLocalization.CharacterCasing.Normal);
        }
        else if (selectedStage == 5)
        {
            textStageName.text = "05 - " + StringLocalization.GetLocalizedString("[STAGE_05_NAME]", StringLocalization.CharacterCasing.Normal);
        }
        else if (selectedStage == 6)
        {
            textStageName.text = "06 - " + StringLocalization.GetLocalizedString("[STAGE_06_NAME]", StringLocalization.CharacterCasing.Normal);
        }
        else if (selectedStage == 7)
        {
            textStageName.text = "07 - " + StringLocalization.GetLocalizedString("[STAGE_07_NAME]", StringLocalization.CharacterCasing.Normal);
        }

        if (stageNameBanner)
        {
            // Width is half a unit per character plus 2, e.g. "01 - " plus an 11-character name is
            // 16 characters, giving 10.
            stageNameBanner.size = new Vector2((textStageName.text.Length * 0.5f) + 2f, stageNameBanner.size.y);
        }
    }
}
