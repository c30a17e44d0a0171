/*
 * Runs the character-select screen for one or two players. It tracks each player's hovered
 * character and colour scheme, recolours the portraits, and blinks a player's selector once that
 * player confirms. Then it either hands off to stage select or backs out to difficulty select. The
 * string-taking public methods parse indices into the instance fields, and confirmed picks are
 * copied into GameController's static fields, where -1 means nothing is confirmed. Update toggles
 * each blinking selector every timeBetweenBlinks; once every active player is blinking and a
 * one-second window has passed, the private SelectChar commits the picks. When both players hover
 * the same character, that portrait is split into a left and a right half, and their colour
 * schemes are kept distinct.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Hovered choices live in this component's fields, and only a confirmation copies them into
/// GameController; the rest of the game reads the GameController copies.
/// </summary>
public class MenuCharacterSelect : MonoBehaviour {
    
    [Header("Menu Settings")]
    public Menu menuDifficultySelect;
    public Menu menuCharacterSelectPlayer01;
    public Menu menuCharacterSelectPlayer02;
    public Menu menuStageSelect;

    [Header("Other References")]
    public MenuDifficultySelect menuDifficultySelect2;
    public MenuCharacterSelect menuCharacterSelect2;
    public MenuStageSelect menuStageSelect2;

    [Header("Player Selectors")]
    public SpriteRenderer selectorPlayer01;
    public SpriteRenderer selectorPlayer02;

    [Header("Selector Blink Settings")]
    public float timeBetweenBlinks = 0.5f;
    /// <summary>
    /// Compared against Time.time, so this holds the moment of the next toggle. It is advanced by
    /// timeBetweenBlinks rather than recomputed from Time.time, which keeps toggles on a fixed
    /// grid.
    /// </summary>
    public float timeForNextBlinkPlayer01; // Time until next blink
    public float timeForNextBlinkPlayer02; // Time until next blink
    /// <summary>
    /// 0 means the commit window has not started. Update sets it to Time.time + 1 on the first
    /// frame all active players are blinking, and SelectChar(string) puts it back to 0 on every
    /// confirmation.
    /// </summary>
    public float blinkUntilTime;

    [Header("Selector Sprites")]
    public Sprite selectorPlayer01Full;
    public Sprite selectorPlayer01Half;
    public Sprite selectorPlayer02Full;
    public Sprite selectorPlayer02Half;

    /// <summary>
    /// True from a player's confirmation until the commit or that player's cancel; while true,
    /// Update toggles that player's selector.
    /// </summary>
    private bool blinkPlayer01;
    private bool blinkPlayer02;

    /// <summary>
    /// A character's full portrait is used when at most one player is on that character. When both
    /// players are on it, the two halves replace the full one, with player 1 coloured on the left
    /// half and player 2 on the right.
    /// </summary>
    [Header("Portrait - James")]
    // [James - Player 01 portraits]
    public SpriteRenderer portraitJamesFull;
    public ColorSwap portraitJamesFullColorSwap;
    // [James - Player 02 portraits]
    public SpriteRenderer portraitJamesHalfLeft;
    public ColorSwap portraitJamesHalfLeftColorSwap;
    public SpriteRenderer portraitJamesHalfRight;
    public ColorSwap portraitJamesHalfRightColorSwap;
    [Header("Portrait - Lulu")]
    // [Lulu - Player 01 portraits]
    public SpriteRenderer portraitLuluFull;
    public ColorSwap portraitLuluFullColorSwap;
    // [Lulu - Player 02 portraits]
    public SpriteRenderer portraitLuluHalfLeft;
    public ColorSwap portraitLuluHalfLeftColorSwap;
    public SpriteRenderer portraitLuluHalfRight;
    public ColorSwap portraitLuluHalfRightColorSwap;
    [Header("Portrait - Dominika")]
    // [Dominika - Player 01 portraits]
    public SpriteRenderer portraitDominikaFull;
    public ColorSwap portraitDominikaFullColorSwap;
    // [Dominika - Player 02 portraits]
    public SpriteRenderer portraitDominikaHalfLeft;
    public ColorSwap portraitDominikaHalfLeftColorSwap;
    public SpriteRenderer portraitDominikaHalfRight;
    public ColorSwap portraitDominikaHalfRightColorSwap;

    [HideInInspector]
    public int player01SelectedChar = 1;
    [HideInInspector]
    public int player01SelectedColorScheme = 1;
    [HideInInspector]
    public int player02SelectedChar = 3;
    [HideInInspector]
    public int player02SelectedColorScheme = 1;


	/// <summary>
	/// Runs once when the component starts: portraits go back to scheme 1 and any confirmed picks
	/// are cleared.
	/// </summary>
	void Start () {
        // Set portraits in their base colors.
        ResetPortraitsColors();
        
        // Reset values.
        GameController.player01SelectedChar = -1;
        GameController.player01SelectedColorScheme = -1;
        GameController.player02SelectedChar = -1;
        GameController.player02SelectedColorScheme = -1;
	}

    /// <summary>
    /// Three independent steps run each frame: blink timing and commit, player 1's cancel, then
    /// player 2's cancel.
    /// </summary>
    private void Update() {

        // TWO player game
        // ===============
        if (GameController.twoPlayersGame) {

            // Each player's selector blinks only while that player's flag is set, so one confirmed
            // player keeps blinking while the other is still choosing.
            if (blinkPlayer01 == true && Time.time >= timeForNextBlinkPlayer01) {

                // If a frame arrives more than one interval late, the extra intervals are caught
                // up one toggle per frame.
                timeForNextBlinkPlayer01 += timeBetweenBlinks;

                // Toggle blink effect
                selectorPlayer01.enabled = !selectorPlayer01.enabled;
            }

            if (blinkPlayer02 == true && Time.time >= timeForNextBlinkPlayer02) {

                timeForNextBlinkPlayer02 += timeBetweenBlinks;

                // Toggle blink effect
                selectorPlayer02.enabled = !selectorPlayer02.enabled;
            }

            // The commit waits for both players. Example: player 1 confirms at t=10 and blinks;
            // player 2 confirms at t=14, which resets blinkUntilTime to 0; the next frame sets it
            // to about 15, and the first frame after t=15 commits.
            if (blinkPlayer01 && blinkPlayer02) {

                // Starting the window lazily on the first frame both flags are set makes the one
                // second count from the last confirmation.
                if (blinkUntilTime == 0) {
                    blinkUntilTime = Time.time + 1;
                }

                if (Time.time > blinkUntilTime) {
                    // Clearing both flags first stops further toggling and keeps this branch from
                    // committing a second time.
                    blinkPlayer01 = false;
                    blinkPlayer02 = false;

                    // Unhide both selectors
                    selectorPlayer01.enabled = true;

                    if (GameController.twoPlayersGame)
                        selectorPlayer02.enabled = true;

                    // Select char
                    SelectChar();
                }
            }
        } else if (blinkPlayer01) {
            
            // One player game
            // ===============

            if (Time.time >= timeForNextBlinkPlayer01) {

                timeForNextBlinkPlayer01 += timeBetweenBlinks;

                // Toggle blink effect
                selectorPlayer01.enabled = !selectorPlayer01.enabled;
            }

            // Same lazy start as the two-player path: the commit comes one second after the first
            // frame of blinking.
            if (blinkUntilTime == 0) {
                blinkUntilTime = Time.time + 1;
            }

            if (Time.time > blinkUntilTime) {
                blinkPlayer01 = false;
                blinkPlayer02 = false;

                // Unhide both selectors
                selectorPlayer01.enabled = true;

                if (GameController.twoPlayersGame)
                    selectorPlayer02.enabled = true;

                // Select char
                SelectChar();
            }
        }

        // Escape and player one's cancel button share this path.
        if (Input.GetKeyDown(KeyCode.Escape) || MyInputManager.instance.GetCancelButtonDown(Player.PlayerNumber.One))
        {

            // TWO player game
            // ===============
            if (GameController.twoPlayersGame) {

                // Leaving the screen is allowed only when nobody has a confirmed pick and no
                // selector is blinking.
                if (GameController.player01SelectedChar == -1 && GameController.player02SelectedChar == -1) {

                    if (blinkPlayer01 == false && blinkPlayer02 == false)
                        Back();

                } else if (blinkPlayer02 == false) {

                    blinkPlayer01 = false;
                    
                    // Forced visible because the blink toggle may have left it hidden.
                    selectorPlayer01.enabled = true;
                    
                    // Only player 1's pick goes back to -1; player 2's confirmed pick, if any,
                    // stays.
                    GameController.player01SelectedChar = -1;
                    GameController.player01SelectedColorScheme = -1;
                    
                    // Re-enabling navigation and releasing the selection lock let player 1 move
                    // the cursor again.
                    menuCharacterSelectPlayer01.navigationEnabled = true;
                    menuCharacterSelectPlayer01.selectionLocked = false;
                    
                }
            }

            // One player game
            // ===============
            else {

                // In a one-player game a confirmation cannot be undone here; cancel only leaves
                // the screen, and only before player 1 has confirmed.
                if (GameController.player01SelectedChar == -1 && GameController.player02SelectedChar == -1) {

                    if (blinkPlayer01 == false)
                        Back();
                }
            }
        }

        // Player two's cancel is not gated on GameController.twoPlayersGame. With nothing
        // confirmed and nothing blinking, it leaves the screen just as player 1's cancel does.
        if (MyInputManager.instance.GetCancelButtonDown(Player.PlayerNumber.Two)) {

            // Two player game
            if (GameController.player01SelectedChar == -1 && GameController.player02SelectedChar == -1) {

                if (blinkPlayer01 == false && blinkPlayer02 == false)
                    Back();

            } else {

                // Player 2's confirmation is undone only while player 1 is not blinking, which
                // mirrors the rule for player 1.
                if (blinkPlayer01 == false) {

                    blinkPlayer02 = false;

                    selectorPlayer02.enabled = true;

                    GameController.player02SelectedChar = -1;
                    GameController.player02SelectedColorScheme = -1;

                    menuCharacterSelectPlayer02.navigationEnabled = true;
                    menuCharacterSelectPlayer02.selectionLocked = false;
                }
            }
        }
    }

    /// <summary>
    /// Confirms a pick from text of the form "player|character". For example, "2|3" records
    /// character 3 for player 2 with player 2's current scheme. A non-numeric part makes int.Parse
    /// throw, and text with no '|' fails at the index [1]. A player number other than 1 or 2 only
    /// resets blinkUntilTime.
    /// </summary>
    public void SelectChar(string playerCharInfo) {

        char[] separators = new char[] { '|' };
        string[] playerAndChar = playerCharInfo.Split(separators);

        int playerNum = int.Parse(playerAndChar[0]);
        int charIndex = int.Parse(playerAndChar[1]);

        if (playerNum == 1) {
            GameController.player01SelectedChar = charIndex;
            // The colour scheme is captured at confirmation time. Changing it afterwards does not
            // alter this copy, but the commit in the private SelectChar overwrites it again.
            GameController.player01SelectedColorScheme = player01SelectedColorScheme;

            // Disable movement in char select 
            menuCharacterSelectPlayer01.navigationEnabled = false;

            // Start blinking
            blinkPlayer01 = true;
            // The first toggle happens one interval after the confirmation; until then the
            // selector stays as it was.
            timeForNextBlinkPlayer01 = Time.time + timeBetweenBlinks;
        } else if (playerNum == 2) {
            GameController.player02SelectedChar = charIndex;
            GameController.player02SelectedColorScheme = player02SelectedColorScheme;

            // Disable movement in char select 
            menuCharacterSelectPlayer02.navigationEnabled = false;

            // Start blinking
            blinkPlayer02 = true;
            timeForNextBlinkPlayer02 = Time.time + timeBetweenBlinks;
        }
            
        // Every confirmation restarts the commit window, so the second player's confirmation gets
        // the full second of blinking too.
        blinkUntilTime = 0;
    }

    /// <summary>
    /// Commits the final picks. It re-reads each character from its menu's active entry (index + 1,
    /// so entry 0 is character 1) instead of using the value SelectChar(string) parsed. It then
    /// disables character select and opens stage select on its first entry.
    /// </summary>
    private void SelectChar() {
        // Select player char
        GameController.player01SelectedChar = menuCharacterSelectPlayer01.GetActiveMenuEntryIndex() + 1;
        GameController.player01SelectedColorScheme = player01SelectedColorScheme;

        // Disable menu character select
        menuCharacterSelectPlayer01.enabled = false;
        // The companion behaviour follows the menu's enabled state, so its Update stops as well.
        menuCharacterSelect2.enabled = menuCharacterSelectPlayer01.enabled;

        // Player 2's pick and menu are touched only in a two-player game; in a one-player game
        // player 2's GameController fields stay at -1.
        if (GameController.twoPlayersGame) {

            // Select player 2 char
            GameController.player02SelectedChar = menuCharacterSelectPlayer02.GetActiveMenuEntryIndex() + 1;
            GameController.player02SelectedColorScheme = player02SelectedColorScheme;
            
            menuCharacterSelectPlayer02.enabled = false;
        }

        // Enable menu stage select
        menuStageSelect.enabled = true;
        menuStageSelect2.enabled = menuStageSelect.enabled;
        menuStageSelect.SetActiveMenuEntryIndex(0, true);

        // Move to the left side
        LerpTransform.instance.SetTargetPosition(menuStageSelect.transform.position);
    }

    /// <summary>
    /// Takes the newly hovered character for player 1 as text, for example "2". It stores the
    /// value, refreshes both selector sprites, and recolours the portraits to fit both players'
    /// current positions. A non-numeric string makes int.Parse throw before any state changes.
    /// </summary>
    public void ChangePlayer01SelectorSprite(string charIndex) {
        
        player01SelectedChar = int.Parse(charIndex);
        
        UpdateSelectorSprite();

        if (GameController.twoPlayersGame) {

            // Reset portraits
            ResetPortraitsColors();

            // Both players are on the same character: that character's portrait is split, with
            // player 1 on the left half and player 2 on the right.
            if (player01SelectedChar == player02SelectedChar) {

                // Player 1 gets scheme 2 if player 2 holds 1, and 1 otherwise, so the halves never
                // share a scheme. Example: player 2 on character 3 with scheme 1, player 1 moves
                // onto 3, so player 1 gets scheme 2, drawn on Dominika's left half.
                player01SelectedColorScheme = player02SelectedColorScheme == 1 ? 2 : 1;

                if (player01SelectedChar == 1) { // James

                    SetPortraitJamesFullEnable(false);

                    // Player 1
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player01SelectedChar, player01SelectedColorScheme,
                        portraitJamesHalfLeftColorSwap);

                    // Player 2
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player02SelectedChar, player02SelectedColorScheme,
                        portraitJamesHalfRightColorSwap);

                }else if (player01SelectedChar == 2) { // Lulu

                    SetPortraitLuluFullEnable(false);

                    // Player 1
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player01SelectedChar, player01SelectedColorScheme,
                        portraitLuluHalfLeftColorSwap);

                    // Player 2
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player02SelectedChar, player02SelectedColorScheme,
                        portraitLuluHalfRightColorSwap);

                }else if (player01SelectedChar == 3) { // Dominika

                    SetPortraitDominikaFullEnable(false);

                    // Player 1
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player01SelectedChar, player01SelectedColorScheme,
                        portraitDominikaHalfLeftColorSwap);

                    // Player 2
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player02SelectedChar, player02SelectedColorScheme,
                        portraitDominikaHalfRightColorSwap);
                }

            } else {

                // On a character of its own, player 1 starts again at scheme 1, while player 2
                // keeps the scheme it had. Both characters' full portraits are switched back on,
                // which also undoes an earlier split.
                player01SelectedColorScheme = 1;

                if (player01SelectedChar == 1) { // James

                    SetPortraitJamesFullEnable(true);

                    // Player 1
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player01SelectedChar, player01SelectedColorScheme,
                        portraitJamesFullColorSwap);

                    // Player 2 is on a different character here, so only the other two characters
                    // need checking.
                    if (player02SelectedChar == 2) {

                        // Player 2
                        SetPortraitLuluFullEnable(true);
                        
                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player02SelectedChar, player02SelectedColorScheme,
                            portraitLuluFullColorSwap);

                    } else if (player02SelectedChar == 3) {

                        // Player 2
                        SetPortraitDominikaFullEnable(true);
                        
                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player02SelectedChar, player02SelectedColorScheme,
                            portraitDominikaFullColorSwap);

                    }

                }else if (player01SelectedChar == 2) { // Lulu

                    SetPortraitLuluFullEnable(true);

                    // Player 1
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player01SelectedChar, player01SelectedColorScheme,
                        portraitLuluFullColorSwap);

                    if (player02SelectedChar == 1) {

                        // Player 2
                        SetPortraitJamesFullEnable(true);

                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player02SelectedChar, player02SelectedColorScheme,
                            portraitJamesFullColorSwap);

                    } else if (player02SelectedChar == 3) {

                        // Player 2
                        SetPortraitDominikaFullEnable(true);

                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player02SelectedChar, player02SelectedColorScheme,
                            portraitDominikaFullColorSwap);

                    }

                }else if (player01SelectedChar == 3) { // Dominika

                    SetPortraitDominikaFullEnable(true);

                    // Player 1
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player01SelectedChar, player01SelectedColorScheme,
                        portraitDominikaFullColorSwap);

                    if (player02SelectedChar == 1) {

                        // Player 2
                        SetPortraitJamesFullEnable(true);

                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player02SelectedChar, player02SelectedColorScheme,
                            portraitJamesFullColorSwap);

                    } else if (player02SelectedChar == 2) {

                        // Player 2
                        SetPortraitLuluFullEnable(true);

                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player02SelectedChar, player02SelectedColorScheme,
                            portraitLuluFullColorSwap);
                    }
                }
            }
        } else {
            // In a one-player game there is no clash to avoid, so player 1 returns to scheme 1 and
            // all portraits go back to base colours.
            player01SelectedColorScheme = 1;
            ResetPortraitsColors();    
        }
    }

    /// <summary>
    /// Mirror of ChangePlayer01SelectorSprite for player 2. Here player 2's scheme is the one
    /// picked to differ from, or reset to 1, while player 1 keeps its own.
    /// </summary>
    public void ChangePlayer02SelectorSprite(string charIndex) {

        player02SelectedChar = int.Parse(charIndex);

        UpdateSelectorSprite();

        if (GameController.twoPlayersGame) {

            // Reset portraits
            ResetPortraitsColors();

            if (player01SelectedChar == player02SelectedChar) {

                // Player 2 gets scheme 2 if player 1 holds 1, and 1 otherwise.
                player02SelectedColorScheme = player01SelectedColorScheme == 1 ? 2 : 1;

                if (player02SelectedChar == 1) {        // James

                    SetPortraitJamesFullEnable(false);

                    // Player 1
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player01SelectedChar, player01SelectedColorScheme,
                        portraitJamesHalfLeftColorSwap);

                    // Player 2
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player02SelectedChar, player02SelectedColorScheme,
                        portraitJamesHalfRightColorSwap);

                }else if (player02SelectedChar == 2) {  // Lulu

                    SetPortraitLuluFullEnable(false);

                    // Player 1
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player01SelectedChar, player01SelectedColorScheme,
                        portraitLuluHalfLeftColorSwap);

                    // Player 2
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player02SelectedChar, player02SelectedColorScheme,
                        portraitLuluHalfRightColorSwap);

                } else if (player02SelectedChar == 3) { // Dominika

                    SetPortraitDominikaFullEnable(false);
                    
                    // Player 1
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player01SelectedChar, player01SelectedColorScheme,
                        portraitDominikaHalfLeftColorSwap);

                    // Player 2
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player02SelectedChar, player02SelectedColorScheme,
                        portraitDominikaHalfRightColorSwap);
                }

            } else {

                // Player 2 on its own character restarts at scheme 1.
                player02SelectedColorScheme = 1;

                if (player02SelectedChar == 1) { // James

                    SetPortraitJamesFullEnable(true);

                    // Player 2
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player02SelectedChar, player02SelectedColorScheme,
                        portraitJamesFullColorSwap);
                    
                    // Player 1 is on a different character here, so only the other two characters
                    // need checking.
                    if (player01SelectedChar == 2) { // Player 1 - Lulu
                        
                        SetPortraitLuluFullEnable(true);

                        // Player 1
                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player01SelectedChar, player01SelectedColorScheme,
                            portraitLuluFullColorSwap);

                    }else if (player01SelectedChar == 3) { // Player 1 - Dominika
                        
                        SetPortraitDominikaFullEnable(true);

                        // Player 1
                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player01SelectedChar, player01SelectedColorScheme,
                            portraitDominikaFullColorSwap);
                    }

                } else if (player02SelectedChar == 2) { // Lulu

                    SetPortraitLuluFullEnable(true);

                    // Player 2
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player02SelectedChar, player02SelectedColorScheme,
                        portraitLuluFullColorSwap);

                    if (player01SelectedChar == 1) { // Player 1 - James

                        SetPortraitJamesFullEnable(true);

                        // Player 1
                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player01SelectedChar, player01SelectedColorScheme,
                            portraitJamesFullColorSwap);

                    }else if (player01SelectedChar == 3) { // Player 1 - Dominika
                        
                        SetPortraitDominikaFullEnable(true);

                        // Player 1
                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player01SelectedChar, player01SelectedColorScheme,
                            portraitDominikaFullColorSwap);
                    }

                } else if (player02SelectedChar == 3) { // Dominika
                
                    SetPortraitDominikaFullEnable(true);

                    // Player 2
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                        player02SelectedChar, player02SelectedColorScheme,
                        portraitDominikaFullColorSwap);

                    if (player01SelectedChar == 1) { // Player 1 - James

                        SetPortraitJamesFullEnable(true);

                        // Player 1
                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player01SelectedChar, player01SelectedColorScheme,
                            portraitJamesFullColorSwap);

                    }else if (player01SelectedChar == 2) { // Player 1 - Lulu
                        
                        SetPortraitLuluFullEnable(true);

                        // Player 1
                        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                            player01SelectedChar, player01SelectedColorScheme,
                            portraitLuluFullColorSwap);
                    }
                }
            }

        } else {

            player02SelectedColorScheme = 1;
            ResetPortraitsColors();

        }
    }

    /// <summary>
    /// Switches James between one full portrait (true) and the two halves (false); the two layouts
    /// are never enabled together.
    /// </summary>
    public void SetPortraitJamesFullEnable(bool value) {

        portraitJamesFull.enabled = value;
        portraitJamesHalfLeft.enabled = !value;
        portraitJamesHalfRight.enabled = !value;
    }

    /// <summary>
    /// Same switch between the full and half layouts for Lulu's portraits.
    /// </summary>
    public void SetPortraitLuluFullEnable(bool value) {

        portraitLuluFull.enabled = value;
        portraitLuluHalfLeft.enabled = !value;
        portraitLuluHalfRight.enabled = !value;
    }

    /// <summary>
    /// Same switch between the full and half layouts for Dominika's portraits.
    /// </summary>
    public void SetPortraitDominikaFullEnable(bool value) {

        portraitDominikaFull.enabled = value;
        portraitDominikaHalfLeft.enabled = !value;
        portraitDominikaHalfRight.enabled = !value;
    }

    /// <summary>
    /// In a two-player game both selectors use the half sprites when both players are on the same
    /// character, and the full sprites otherwise. In a one-player game only player 1's selector is
    /// set.
    /// </summary>
    private void UpdateSelectorSprite() {
        
		if (GameController.twoPlayersGame) {

            if (player01SelectedChar == player02SelectedChar) {

                selectorPlayer01.sprite = selectorPlayer01Half;
                selectorPlayer02.sprite = selectorPlayer02Half;

            } else {

                selectorPlayer01.sprite = selectorPlayer01Full;
                selectorPlayer02.sprite = selectorPlayer02Full;
            }

        } else {

            selectorPlayer01.sprite = selectorPlayer01Full;
        }
    }

    /// <summary>
    /// Applies player 1's current scheme to the portrait player 1 is using: the left half when
    /// sharing a character with player 2, otherwise the full portrait. Which layout is shown is not
    /// changed here; it relies on the last ChangePlayer01SelectorSprite call.
    /// </summary>
    private void SetPlayer01Color() {
        
        // If both choose the same char
        if (GameController.twoPlayersGame && player01SelectedChar == player02SelectedChar) {

            // James
            if (player01SelectedChar == 1) {

                // Player 1 - Left side
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player01SelectedChar, player01SelectedColorScheme,
                    portraitJamesHalfLeftColorSwap);

            } else if (player01SelectedChar == 2) { // Lulu

                // Player 1 - Left side
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player01SelectedChar, player01SelectedColorScheme,
                    portraitLuluHalfLeftColorSwap);

            } else if (player01SelectedChar == 3) { // Dominika

                // Player 1 - Left side
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player01SelectedChar, player01SelectedColorScheme,
                    portraitDominikaHalfLeftColorSwap);
            }

        } else {

            // Not sharing, or one-player game: the full portrait of the hovered character takes
            // the colour.
            if (player01SelectedChar == 1) {        // James

                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player01SelectedChar, player01SelectedColorScheme,
                    portraitJamesFullColorSwap);


            } else if (player01SelectedChar == 2) { // Lulu
                
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player01SelectedChar, player01SelectedColorScheme,
                    portraitLuluFullColorSwap);

            } else if (player01SelectedChar == 3) { // Dominika

                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player01SelectedChar, player01SelectedColorScheme,
                    portraitDominikaFullColorSwap);
            }
        }
    }

    /// <summary>
    /// Applies player 2's current scheme to the right half when sharing a character, otherwise to
    /// the full portrait. Layout is left unchanged, as in SetPlayer01Color.
    /// </summary>
    private void SetPlayer02Color() {

        // If both choose the same char
        if (GameController.twoPlayersGame && player01SelectedChar == player02SelectedChar) {
            
            // James
            if (player02SelectedChar == 1) {

                // Player 2 - Right side
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player02SelectedChar, player02SelectedColorScheme,
                    portraitJamesHalfRightColorSwap);

            } else if (player02SelectedChar == 2) { // Lulu

                // Player 2 - Right side
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player02SelectedChar, player02SelectedColorScheme,
                    portraitLuluHalfRightColorSwap);

            } else if (player02SelectedChar == 3) { // Dominika

                // Player 2 - Right side
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player02SelectedChar, player02SelectedColorScheme,
                    portraitDominikaHalfRightColorSwap);
            }

        } else {

            if (player02SelectedChar == 1) { // James

                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player02SelectedChar, player02SelectedColorScheme,
                    portraitJamesFullColorSwap);

            } else if (player02SelectedChar == 2) { // Lulu

                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player02SelectedChar, player02SelectedColorScheme,
                    portraitLuluFullColorSwap);

            } else if (player02SelectedChar == 3) { // Dominika

                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                    player02SelectedChar, player02SelectedColorScheme,
                    portraitDominikaFullColorSwap);
            }
        }
    }

    /// <summary>
    /// Steps player 1's scheme up through 1 to 5 with wrap-around, then recolours. When both
    /// players share a character it skips player 2's scheme. Examples: at 3 with player 2 on 4, it
    /// goes to 5; at 4 with player 2 on 5, 4 + 2 = 6 exceeds 5, so it goes to 1.
    /// </summary>
    public void ChangePlayer01ColorUp() {

        if (GameController.twoPlayersGame && player01SelectedChar == player02SelectedChar) {

            if (player01SelectedColorScheme < 5) {

                // Skip color if Player 2 is using it
                if (player01SelectedColorScheme + 1 == player02SelectedColorScheme) {

                    if (player01SelectedColorScheme + 2 > 5) {
                        player01SelectedColorScheme = 1;
                    } else {
                        player01SelectedColorScheme += 2;
                    }

                } else {
                    player01SelectedColorScheme += 1;
                }

            } else {
                // Wrapping from 5 goes to 1, unless player 2 holds 1, in which case 2.
                if (player02SelectedColorScheme == 1)
                    player01SelectedColorScheme = 2;
                else player01SelectedColorScheme = 1;
            }

        } else {

            // Without a shared character, plain cycling: 5 wraps to 1.
            if (player01SelectedColorScheme < 5)
                player01SelectedColorScheme += 1;
            else player01SelectedColorScheme = 1;

        }

        SetPlayer01Color();
    }

    /// <summary>
    /// Steps player 1's scheme down with wrap-around, skipping player 2's scheme when both share a
    /// character. Examples: at 3 with player 2 on 2, it goes to 1; at 2 with player 2 on 1, 2 - 2 =
    /// 0 is below 1, so it goes to 5.
    /// </summary>
    public void ChangePlayer01ColorDown() {

        if (GameController.twoPlayersGame && player01SelectedChar == player02SelectedChar) {

            if (player01SelectedColorScheme > 1) {

                if (player01SelectedColorScheme - 1 == player02SelectedColorScheme) {

                    if (player01SelectedColorScheme - 2 < 1) {
                        player01SelectedColorScheme = 5;
                    } else {
                        player01SelectedColorScheme -= 2;
                    }

                } else {
                    player01SelectedColorScheme -= 1;
                }

            } else {

                // Wrapping from 1 goes to 5 unless player two holds 5, in which case 4.
                if (player02SelectedColorScheme == 5)
                    player01SelectedColorScheme = 4;
                else player01SelectedColorScheme = 5;

            }

        } else {

            // Without a shared character, plain cycling: 1 wraps to 5.
            if (player01SelectedColorScheme > 1)
                player01SelectedColorScheme -= 1;
            else player01SelectedColorScheme = 5;

        }

        SetPlayer01Color();
    }

    /// <summary>
    /// Steps player 2's scheme up with the same skip and wrap rules as player 1's. Unlike the
    /// player 1 version, the same-character test here does not check GameController.twoPlayersGame.
    /// </summary>
    public void ChangePlayer02ColorUp() {

        if (player02SelectedChar == player01SelectedChar) {

            if (player02SelectedColorScheme < 5) {

                // Skip color if player 1 is using it
                if (player02SelectedColorScheme + 1 == player01SelectedColorScheme) {

                    // Example: at 4 with player 1 on 5, 4 + 2 = 6 exceeds 5, so it goes to 1.
                    if (player02SelectedColorScheme + 2 > 5) {
                        player02SelectedColorScheme = 1;
                    } else {
                        player02SelectedColorScheme += 2;
                    }
                } else {
                    player02SelectedColorScheme += 1;
                }

            } else {

                // Wrapping from 5 goes to 1, unless player 1 holds 1, in which case 2.
                if (player01SelectedColorScheme == 1)
                    player02SelectedColorScheme = 2;
                else player02SelectedColorScheme = 1;
            }

        } else {

            if (player02SelectedColorScheme < 5)
                player02SelectedColorScheme += 1;
            else player02SelectedColorScheme = 1;

        }

        SetPlayer02Color();
    }

    /// <summary>
    /// Steps player 2's scheme down, skipping player 1's scheme when they share a character.
    /// Example: at 2 with player 1 on 1, it goes to 5.
    /// </summary>
    public void ChangePlayer02ColorDown() {

        if (player02SelectedChar == player01SelectedChar) {

            if (player02SelectedColorScheme > 1) {

                if (player02SelectedColorScheme - 1 == player01SelectedColorScheme) {

                    if (player02SelectedColorScheme - 2 < 1) {
                        player02SelectedColorScheme = 5;
                    } else {
                        player02SelectedColorScheme -= 2;
                    }

                } else {
                    player02SelectedColorScheme -= 1;
                }

            } else {

                // Wrapping from 1 goes to 5, unless player 1 holds 5, in which case 4.
                if (player01SelectedColorScheme == 5)
                    player02SelectedColorScheme = 4;
                else player02SelectedColorScheme = 5;

            }

        } else {

            if (player02SelectedColorScheme > 1)
                player02SelectedColorScheme -= 1;
            else player02SelectedColorScheme = 5;

        }

        SetPlayer02Color();
    }

    // Set portraits to their base colors
    private void ResetPortraitsColors() {

        // Scheme 1 on each character's full portrait. The half portraits are not touched here and
        // get their colours whenever a shared pick is drawn.
        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait, 1, 1, portraitJamesFullColorSwap);
        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait, 2, 1, portraitLuluFullColorSwap);
        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait, 3, 1, portraitDominikaFullColorSwap);

    }

    /// <summary>
    /// Leaves character select for difficulty select. It acts only while player 1's menu is
    /// enabled, so a repeated call after the switch does nothing.
    /// </summary>
    private void Back() {

        if (menuCharacterSelectPlayer01.enabled) {

            // Move to the right side
            LerpTransform.instance.SetTargetPosition(Vector2.zero);

			menuCharacterSelectPlayer01.enabled = false;
			// The companion behaviour follows the menu's enabled state, which stops its Update.
			menuCharacterSelect2.enabled = menuCharacterSelectPlayer01.enabled;

            // Player 2's menu is enabled only in two-player games, hence the check.
            if (menuCharacterSelectPlayer02.enabled)
                menuCharacterSelectPlayer02.enabled = false;

            menuDifficultySelect.enabled = true;
            menuDifficultySelect2.enabled = menuDifficultySelect.enabled;

            // All picks are cleared so that a later visit starts with nothing confirmed.
            GameController.player01SelectedChar = -1;
            GameController.player01SelectedColorScheme = -1;
            GameController.player02SelectedChar = -1;
            GameController.player02SelectedColorScheme = -1;
        }
    }
}
