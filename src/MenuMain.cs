/*
 * Drives the main menu. Awake loads saved data once and shows both highscores, and Start keeps
 * menu music going. The public methods act as entry actions: menu switches disable one Menu and
 * enable another, copying the enabled state to the paired controller component each time, while
 * leaderboards and quit fade the screen out instead.
 */
using UnityEngine;

public class MenuMain : MonoBehaviour
{
    [Header("Menu Settings")]
    public Menu menuOptions;
    public Menu menuMain;
    public Menu menuDifficultySelect;
    public Music.AudioClipType musicToPlay = Music.AudioClipType.Menu;

    [Header("Other References")]
    public MenuOptions menuOptions2;
    public MenuMain menuMain2;
    public MenuDifficultySelect menuDifficultySelect2;
    public Animator animator;

    [Header("Highscores")]
    public TextMesh highscore1P;
    public TextMesh highscore2P;
    
	void Awake()
    {
        // Loading runs only while data is uninitialized, so later visits keep what is already in
        // memory.
        if (!PersistentData.isDataInitialized)
        {
            PersistentData.InitializeData();
            Persistence.Load("MenuMain.Awake()");
        }

        // Scores are zero-padded to eight digits, so 1234 shows as "1P: 00001234".
        highscore1P.text = "1P: " + Globals.highscoreArcadeSinglePlayer.ToString("00000000");
        highscore2P.text = "2P: " + Globals.highscoreArcade2PlayersCoop.ToString("00000000");
    }

    void Start()
    {
        if (Music.instance)
        {
            // Music restarts only when nothing plays or a different track type plays, so menu
            // music that is already playing continues without restarting.
            if (!Music.instance.IsPlaying() || Music.instance.audioClipType != musicToPlay)
            {
                Music.instance.Play(musicToPlay, true);
            }
        }
    }

    public void MenuPlay(string twoPlayersGame)
    {
        // bool.Parse accepts only "true" or "false" in any letter case and throws FormatException
        // on other text.
        GameController.twoPlayersGame = bool.Parse(twoPlayersGame);
        GameController.player01SelectedChar = 1;
        GameController.player02SelectedChar = 3;
        GameController.player01SelectedColorScheme = 1;
        GameController.player02SelectedColorScheme = 1;

        menuMain.enabled = false;
        menuMain2.enabled = menuMain.enabled;
        // The difficulty object is activated before its Menu is enabled, then its first entry is
        // selected.
        menuDifficultySelect.gameObject.SetActive(true);
        menuDifficultySelect.enabled = true;
        menuDifficultySelect2.enabled = menuDifficultySelect.enabled;
        menuDifficultySelect.SetActiveMenuEntryIndex(0, true);
    }
         
    public void MenuOptions()
    {
        menuMain.enabled = false;
        menuMain2.enabled = false;
        menuOptions.enabled = true;
        menuOptions2.enabled = menuOptions.enabled;
        menuOptions.SetActiveMenuEntryIndex(0, true);
        LerpTransform.instance.SetTargetPosition(menuOptions.transform.position);
    }

    public void MenuLeaderboards()
    {
        UserInterface.instance.FadeOut(Globals.SceneName.Scene_05_Leaderboards, true, false, false, 0.5f);
    }

    public void MenuQuit()
    {        
        if (Music.instance && Music.instance.IsPlaying())
        {
            // Music fades over 0.49 seconds, just under the 0.5 seconds given to the screen fade
            // below.
            Music.instance.FadeOut(0.49f);
        }

        UserInterface.instance.FadeOut(Globals.SceneName.None, true, false, true, 0.5f);
    }

    public void PlayShortAnimationSound()
    {
        if (Sound.instance)
        {
            Sound.instance.PlayShortExplosion01Sound(true);
        }
    }

    public void DisableAnimator()
    {
        if (animator)
        {
            // Removes only the Animator component; the GameObject stays.
            Destroy(animator);
        }
    }
}
