/*
 * Shows the continue-or-quit menu after a game over, pausing game time on start and filling the
 * labels with localized text plus each player's remaining continue count. SetActiveMenu and
 * SetPlayerNumber must be called before Start runs, since Start reads the player number and
 * AlignMenu reads which menu is active. A selection method plays the hide animation and records
 * the choice; FinalAction later applies it through GameController, reloads the scene or goes to
 * the title screen, and restores the time scale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverContinue : MonoBehaviour
{
    public static GameOverContinue instance;
    /// <summary>
    /// Static, so its value outlives the scene reload that FinalAction starts.
    /// </summary>
    public static bool reloadScene;

    public Animator animator;

    [Header("Menu 1P Game")]
    public Menu continue1PlayerGame;
    public TextMesh textContinue1PlayerGame;
    public TextMesh textQuit1PlayerGame;

    [Header("Menu 2P Game")]
    public Menu continue2PlayerGame;
    public TextMesh textContinue2PlayerGame;
    public TextMesh textContinue2PlayerGamePlayer1;
    public TextMesh textContinue2PlayerGamePlayer2;
    public TextMesh textQuit2PlayerGame;

    private enum FinalActionType { Continue, ContinuePlayer01, ContinuePlayer02, Quit }
    private FinalActionType finalActionType;
    private Player.PlayerNumber playerNumber;

    void Awake ()
    {
        instance = this;
    }

    void Start ()
    {
        Time.timeScale = 0.0f;

        // Two-player games tag each continue label with the player, while single-player shows only
        // the count after the localized word, for example "(3)".
        if (GameController.twoPlayersGame)
        {
            // Both means both players are out, so the three-option menu labels each player; One or
            // Two fill only the single continue label with that player's tag and count.
            if (playerNumber == Player.PlayerNumber.Both)
            {
                textContinue2PlayerGame.text = StringLocalization.GetLocalizedString("[CONTINUE]", StringLocalization.CharacterCasing.Normal);
                textContinue2PlayerGamePlayer1.text = StringLocalization.GetLocalizedString("[CONTINUE]", StringLocalization.CharacterCasing.Normal) + " - P1 (" + GameController.player01Stats.continueCount + ")";
                textContinue2PlayerGamePlayer2.text = StringLocalization.GetLocalizedString("[CONTINUE]", StringLocalization.CharacterCasing.Normal) + " - P2 (" + GameController.player02Stats.continueCount + ")";
            }
            else if (playerNumber == Player.PlayerNumber.One)
            {
                textContinue1PlayerGame.text = StringLocalization.GetLocalizedString("[CONTINUE]", StringLocalization.CharacterCasing.Normal) + " - P1 (" + GameController.player01Stats.continueCount + ")";
            }
            else if (playerNumber == Player.PlayerNumber.Two)
            {
                textContinue1PlayerGame.text = StringLocalization.GetLocalizedString("[CONTINUE]", StringLocalization.CharacterCasing.Normal) + " - P2 (" + GameController.player02Stats.continueCount + ")";
            }
        }
        else
        {
            textContinue1PlayerGame.text = StringLocalization.GetLocalizedString("[CONTINUE]", StringLocalization.CharacterCasing.Normal) + " (" + GameController.player01Stats.continueCount + ")";
        }

        AlignMenu();
    }

    void AlignMenu ()
    {
        // This start value is overwritten in both branches; when neither menu is active nothing is
        // moved.
        int longestStringLength = int.MaxValue;
        float centeringOffsetX;

        if (continue1PlayerGame.gameObject.activeSelf)
        {
            longestStringLength = textContinue1PlayerGame.text.Length;
            // The offset is half the character count, and the label moves left by half of that, so
            // a 12-character label gives an offset of 6 and sits 3 units left of this object's x.
            centeringOffsetX = longestStringLength * 0.5f;

            textContinue1PlayerGame.transform.position = new Vector3(transform.position.x - centeringOffsetX / 2, textContinue1PlayerGame.transform.position.y, textContinue1PlayerGame.transform.position.z);
            textQuit1PlayerGame.transform.position = new Vector3(textContinue1PlayerGame.transform.position.x, textQuit1PlayerGame.transform.position.y, textQuit1PlayerGame.transform.position.z);
        }
        else if (continue2PlayerGame.gameObject.activeSelf)
        {
            // Uses the longest of the four labels so all of them can share one left edge.
            longestStringLength = textContinue2PlayerGame.text.Length;

            if (textContinue2PlayerGamePlayer1.text.Length > longestStringLength) longestStringLength = textContinue2PlayerGamePlayer1.text.Length;
            if (textContinue2PlayerGamePlayer2.text.Length > longestStringLength) longestStringLength = textContinue2PlayerGamePlayer2.text.Length;
            if (textQuit2PlayerGame.text.Length > longestStringLength) longestStringLength = textQuit2PlayerGame.text.Length;

            centeringOffsetX = longestStringLength * 0.5f;

            textContinue2PlayerGame.transform.position = new Vector3(transform.position.x - centeringOffsetX / 2, textContinue2PlayerGame.transform.position.y, textContinue2PlayerGame.transform.position.z);
            // The remaining labels copy the first label's x so their left edges line up.
            textContinue2PlayerGamePlayer1.transform.position = new Vector3(textContinue2PlayerGame.transform.position.x, textContinue2PlayerGamePlayer1.transform.position.y, textContinue2PlayerGamePlayer1.transform.position.z);
            textContinue2PlayerGamePlayer2.transform.position = new Vector3(textContinue2PlayerGame.transform.position.x, textContinue2PlayerGamePlayer2.transform.position.y, textContinue2PlayerGamePlayer2.transform.position.z);
            textQuit2PlayerGame.transform.position = new Vector3(textContinue2PlayerGame.transform.position.x, textQuit2PlayerGame.transform.position.y, textQuit2PlayerGame.transform.position.z);
        }
    }

    void Continue ()
    {
        Hide();
        // Only records the choice; FinalAction carries it out.
        finalActionType = FinalActionType.Continue;
    }

    void ContinuePlayer01 ()
    {
        Hide();
        finalActionType = FinalActionType.ContinuePlayer01;
    }

    void ContinuePlayer02 ()
    {
        Hide();
        finalActionType = FinalActionType.ContinuePlayer02;
    }

    void Quit ()
    {
        // Uses the same animator trigger as Hide.
        animator.SetTrigger("HideQuit");
        finalActionType = FinalActionType.Quit;
    }

    void FinalAction ()
    {
        // Set before the continue calls so GameController receives true from them.
        reloadScene = true;

        if (finalActionType == FinalActionType.Continue)
        {
            // A plain continue applies to whichever player this menu was set up for, or to both.
            if (playerNumber == Player.PlayerNumber.One)
            {
                ContinueP1();
            }
            else if (playerNumber == Player.PlayerNumber.Two)
            {
                ContinueP2();
            }
            else if (playerNumber == Player.PlayerNumber.Both)
            {
                GameController.instance.ContinuePlayer01(reloadScene);
                GameController.instance.ContinuePlayer02(reloadScene);
            }
        }
        else if (finalActionType == FinalActionType.ContinuePlayer01)
        {
            ContinueP1();
        }
        else if (finalActionType == FinalActionType.ContinuePlayer02)
        {
            ContinueP2();
        }
        else if (finalActionType == FinalActionType.Quit)
        {
            // Music fades over 0.5 seconds while the title screen loads.
            if (Music.instance)
            {
                Music.instance.FadeOut(0.5f);
            }

            GameController.instance.LoadTitleScreen();
        }

        // Restart stats are cleared before the scene reloads.
        if (finalActionType != FinalActionType.Quit && reloadScene)
        {
            GameController.player01StatsRestart = null;
            GameController.player02StatsRestart = null;
            GameController.instance.ReloadSceneAndFadeOutMusic();
        }

        if (ObjectSpawner.instance)
        {
            ObjectSpawner.instance.COLLECTExtraLives();
        }

        // Undoes the pause set in Start so the game runs again.
        Time.timeScale = 1.0f;

        if (finalActionType != FinalActionType.Quit && !reloadScene)
        {
            Destroy(gameObject);
        }
    }

    private void ContinueP1 ()
    {
        GameController.instance.ContinuePlayer01(reloadScene);

        // Only in two-player games does the HUD also show game over for player two.
        if (GameController.twoPlayersGame)
        {
            HUDController.instance.ShowGameOver(Player.PlayerNumber.Two);
        }
    }

    private void ContinueP2 ()
    {
        GameController.instance.ContinuePlayer02(reloadScene);

        // Mirror of ContinueP1: in two-player games the HUD shows game over for player one.
        if (GameController.twoPlayersGame)
        {
            HUDController.instance.ShowGameOver(Player.PlayerNumber.One);
        }
    }

    public void SetActiveMenu (bool singlePlayerGame)
    {
        // Exactly one of the two menus is left active, which AlignMenu depends on.
        if (singlePlayerGame)
        {
            continue1PlayerGame.gameObject.SetActive(true);
            continue2PlayerGame.gameObject.SetActive(false);
        }
        else
        {
            continue1PlayerGame.gameObject.SetActive(false);
            continue2PlayerGame.gameObject.SetActive(true);
        }
    }

    public void SetPlayerNumber (Player.PlayerNumber playerNumber)
    {
        // Read in Start and FinalAction, so it should be set before either runs.
        this.playerNumber = playerNumber;
    }

    private void Hide ()
    {
        animator.SetTrigger("HideQuit");
    }
}
