/*
 * Runs the epilogue as a chain of timed phases driven from Update. After a 4.5-second pause the
 * three background layers scroll down together. Reaching the bottom switches to dialog, where the
 * ShowText coroutine types localized lines for two speakers, and the confirm key skips or advances
 * them. Confirming after the last line hides the bubbles and, two seconds later, scrolls the
 * background back up while the credits roll. When the credits stop and a two-second logo pause
 * ends, the scene fades to the title screen. A dark overlay's alpha follows the credits' height
 * every frame, and cancel fades out at any time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutsceneEpilogueController : MonoBehaviour
{
    [Header("States")]
    public CutsceneState cutsceneState = CutsceneState.Intro;
    public BackgroundScrollState backgroundScrollState;
    public CreditsScrollState creditsScrollState;
    /// <summary>
    /// True from the start through the credits roll; Update clears it only when
    /// creditsScrollPosition reaches 1, and only then does the Credits phase begin counting
    /// logoTime.
    /// </summary>
    bool creditsScrolling = true;
    /// <summary>
    /// Seconds before the background starts scrolling down; Update counts it every frame, whatever
    /// cutsceneState holds.
    /// </summary>
    float timeToStart = 4.5f;
 
    [Range(0f, 1f)]
    public float backgroundScrollPosition;
    [Range(0f, 1f)]
    public float creditsScrollPosition;

    [Header("Layer 0 - Sky")]
    public Transform layer0Transform;
    public Vector3 layer0StartPosition;
    public Vector3 layer0TargetPosition;

    [Header("Layer 1 - Hill")]
    public Transform layer1Transform;
    public Vector3 layer1StartPosition;
    public Vector3 layer1TargetPosition;

    [Header("Layer 2 - Ground + Characters")]
    public Transform layer2Transform;
    public Vector3 layer2StartPosition;
    public Vector3 layer2TargetPosition;

    [Header("ColorSwap Settings")]
    public bool swapColors;
    public ColorSwap colorSwapJames;
    public ColorSwap colorSwapLulu;
    public ColorSwap colorSwapDominika;

    [Header("Credits Settings")]
    public Transform creditsTransform;
    public Vector3 creditsStartPosition;
    public Vector3 creditsTargetPosition;
    public TextMesh textTitles;
    public TextMesh textNames;
    public SpriteRenderer darkBackground;
    /// <summary>
    /// Working copy of darkBackground's color; only its alpha changes, and Update writes it back
    /// every frame.
    /// </summary>
    Color fadeColor;

    [Header("Dialog - James")]
    public Transform jamesDialog;
    public TextMesh jamesText;
    public TextMesh jamesNextIndicator;

    [Header("Dialog - Dominika")]
    public Transform dominikaDialog;
    public TextMesh dominikaText;
    public TextMesh dominikaNextIndicator;

    [Header("Dialog Control")]
    public List<DialogMessage> dialogMessages = new List<DialogMessage>();
    /// <summary>
    /// Index of the line being typed, or of the next one to start. ShowText increments it only
    /// after a line is fully shown, so it equals dialogMessages.Count once the last line is done.
    /// </summary>
    public int dialogIndex = 0;
    /// <summary>
    /// Handshake with ShowText: displayNext requests the next line and starts true so the first
    /// line begins on its own, displayingText is true while a line types, and skipText asks the
    /// running coroutine to show the rest at once.
    /// </summary>
    public bool displayNext = true;
    public bool displayingText;
    public bool skipText;
    /// <summary>
    /// This delay is counted only once cutsceneState is Dialog, before the prompts appear and the
    /// first line starts.
    /// </summary>
    float timeToBeginDialog = 1f; // In seconds.
    /// <summary>
    /// Seconds held after the credits stop before the fade to the title screen begins.
    /// </summary>
    float logoTime = 2f;

    [Header("Controller Instructions")]
    public ControllerInstruction controllerInstructionSkip;
    public ControllerInstruction controllerInstructionNext;

    /// <summary>
    /// Text mesh of the current speaker; Update sets it before starting ShowText, and the coroutine
    /// writes into it as it types.
    /// </summary>
    TextMesh activeTextMesh;
    /// <summary>
    /// One-shot flag, so the "next" prompt is hidden only the first time it reports isDone.
    /// </summary>
    bool instructionsHidden;

    // Start is called before the first frame update
    void Start()
    {
        // Music starts only when a Music singleton exists and the master volume is above zero.
        if (Music.instance && Globals.musicMasterVolume > 0.0f)
        {
            Music.instance.Play(Music.AudioClipType.Epilogue, true);
        }

        // The overlay starts fully transparent, whatever alpha it has in the scene; Update then
        // fades it as the credits move.
        fadeColor = darkBackground.color;
        fadeColor.a = 0.0f;
        darkBackground.color = fadeColor;

        SwapColors();
        LocalizeCreditsTitles();
        LocalizeCreditsNames();
        // Places the layers at the current scroll factor before the first frame renders, so they
        // do not show at their scene positions.
        MoveBackgroundLayers();
    }

    // Update is called once per frame
    void Update()
    {
        // Once the "next" prompt reports its layout done, it is hidden until the Dialog branch
        // below shows it.
        if (!instructionsHidden && controllerInstructionNext.isDone)
        {
            instructionsHidden = true;
            if (controllerInstructionNext.gameObject.activeSelf) controllerInstructionNext.gameObject.SetActive(false);
        }

        if (cutsceneState != CutsceneState.Intro)
        {
            if (cutsceneState == CutsceneState.Dialog)
            {
                // The dialog waits timeToBeginDialog seconds after the background scroll ends
                // before it shows the prompts or starts the first line.
                if (timeToBeginDialog > 0.0f)
                {
                    timeToBeginDialog -= Time.deltaTime;
                }
                else
                {
                    if (!controllerInstructionSkip.gameObject.activeSelf) controllerInstructionSkip.gameObject.SetActive(true);
                    if (!controllerInstructionNext.gameObject.activeSelf) controllerInstructionNext.gameObject.SetActive(true);

                    if (dialogIndex < dialogMessages.Count)
                    {
                        // A new line starts only when none is typing and a confirm, or the initial
                        // true, has asked for one. Both flags flip here at once, so this runs a
                        // single time per line.
                        if (!displayingText && displayNext)
                        {
                            displayingText = true;
                            displayNext = false;
                            // The speaker decides which bubble is shown, and that speaker's next
                            // indicator stays hidden until ShowText finishes.
                            if (dialogMessages[dialogIndex].character == DialogMessage.Character.James)
                            {
                                activeTextMesh = jamesText;
                                ShowDialogs(true, false);
                                jamesNextIndicator.gameObject.SetActive(false);
                            }
                            else if (dialogMessages[dialogIndex].character == DialogMessage.Character.Dominika)
                            {
                                activeTextMesh = dominikaText;
                                ShowDialogs(false, true);
                                dominikaNextIndicator.gameObject.SetActive(false);
                            }

                            // The line is localized. If the mesh has a TextMeshController, the
                            // line is localized again and wrapped to its maxCharCountPerRow. The
                            // mesh holds this full string only briefly, because StartCoroutine
                            // runs ShowText up to its first yield at once, and that step clears
                            // the text before the frame draws.
                            activeTextMesh.text = StringLocalization.GetLocalizedString(dialogMessages[dialogIndex].dialogText, StringLocalization.CharacterCasing.Normal);
                            TextMeshController textMeshController = activeTextMesh.GetComponent<TextMeshController>();
                            if (textMeshController) activeTextMesh.text = TextMeshController.ResolveTextSize(StringLocalization.GetLocalizedString(activeTextMesh.text, StringLocalization.CharacterCasing.Normal), textMeshController.maxCharCountPerRow);
                            // Started by name, with the prepared string passed as the coroutine's
                            // argument.
                            StartCoroutine("ShowText", activeTextMesh.text);
                        }
                    }

                    // With an empty dialogMessages list, displayNext keeps its initial true, so
                    // this branch hides both bubbles and the next prompt.
                    if (dialogIndex >= dialogMessages.Count && displayNext == true)
                    {
                        ShowDialogs(false, false);
                        if (controllerInstructionNext)
                        {
                            controllerInstructionNext.gameObject.SetActive(false);
                        }
                    }

                    // Confirm has three outcomes: after the last line it moves to Credits, while a
                    // line is typing it requests a skip, and otherwise it requests the next line.
                    // For example, with three messages, a press during the third line only
                    // completes it. The following press moves to Credits, because dialogIndex
                    // becomes 3 only when ShowText ends.
                    if (Globals.ConfirmKeyDown())
                    {
                        if (dialogIndex >= dialogMessages.Count)
                        {
                            cutsceneState = CutsceneState.Credits;
                            ShowDialogs(false, false);
                            if (controllerInstructionNext.gameObject.activeSelf) controllerInstructionNext.gameObject.SetActive(false);
                            // The credits and the background start moving two seconds later
                            // through BeginCreditsScroll; until then this phase waits with
                            // creditsScrolling still true.
                            Invoke("BeginCreditsScroll", 2.0f);
                        }
                        else
                        {
                            if (displayingText)
                            {
                                skipText = true;
                            }
                            else
                            {
                                displayNext = true;
                            }
                        }
                    }
                }
            }
            else if (cutsceneState == CutsceneState.Credits)
            {
                // creditsScrolling turns false only when the roll reaches 1, so the logo countdown
                // begins after the credits have stopped.
                if (!creditsScrolling)
                {
                    if (logoTime > 0.0f)
                    {
                        logoTime -= Time.deltaTime;
                    }
                    else
                    {
                        // Switching to Idle leaves this branch, so FadeOut is not called again on
                        // later frames.
                        cutsceneState = CutsceneState.Idle;
                        // A fade begun by cancel already leads to the title screen.
                        if (!Globals.fading) FadeOut(Globals.SceneName.Scene_03_TitleScreen);
                    }
                }
            }
        }

        // Counts down every frame; on the frame it drops to zero or below, the downward background
        // scroll starts.
        if (timeToStart > 0.0f)
        {
            timeToStart -= Time.deltaTime;
            if (timeToStart <= 0.0f)
            {
                backgroundScrollState = BackgroundScrollState.ScrollingDown;
            }
        }

        if (backgroundScrollState == BackgroundScrollState.ScrollingDown)
        {
            // MoveTowards returns exactly the target once it is within one step, so the equality
            // check below is reached; from 0 the scroll takes 16 seconds.
            backgroundScrollPosition = Mathf.MoveTowards(backgroundScrollPosition, 1.0f, Time.deltaTime / 16.0f);
            MoveBackgroundLayers();
            if (backgroundScrollPosition == 1.0f)
            {
                backgroundScrollState = BackgroundScrollState.Idle;
                // Reaching the bottom of the scroll is the only way from Intro to Dialog.
                cutsceneState = CutsceneState.Dialog;
            }
        }
        else if (backgroundScrollState == BackgroundScrollState.ScrollingUp)
        {
            // Started by BeginCreditsScroll during the credits; the layers return to their start
            // positions at half the downward speed, and this ends in Idle without changing the
            // cutscene phase.
            backgroundScrollPosition = Mathf.MoveTowards(backgroundScrollPosition, 0.0f, Time.deltaTime / 32.0f);
            MoveBackgroundLayers();
            if (backgroundScrollPosition == 0.0f)
            {
                backgroundScrollState = BackgroundScrollState.Idle;
            }
        }

        if (creditsScrollState == CreditsScrollState.ScrollingUp)
        {
            // Uses the same exact-target MoveTowards step; reaching 1 is what clears
            // creditsScrolling for the Credits phase.
            creditsScrollPosition = Mathf.MoveTowards(creditsScrollPosition, 1.0f, Time.deltaTime / 32.0f);
            MoveCredits();
            if (creditsScrollPosition == 1.0f)
            {
                creditsScrollState = CreditsScrollState.Idle;
                creditsScrolling = false;
            }
        }

        // The overlay alpha follows the credits' world height every frame. Below -7.5 it fades to
        // clear at 0.25 per second, up to 35 it darkens toward 0.75 at the same rate, and higher
        // up it goes to fully opaque at 0.125 per second. For example, going from 0 to 0.75 takes
        // 3 seconds, and from 0.75 to 1 takes another 2.
        if (creditsTransform.position.y < -7.5f)
        {
            fadeColor.a = Mathf.MoveTowards(fadeColor.a, 0.0f, 0.25f * Time.deltaTime);
        }
        else if (creditsTransform.position.y < 35.0f)
        {
            fadeColor.a = Mathf.MoveTowards(fadeColor.a, 0.75f, 0.25f * Time.deltaTime);
        }
        else
        {
            fadeColor.a = Mathf.MoveTowards(fadeColor.a, 1.0f, 0.125f * Time.deltaTime);
        }

        darkBackground.color = fadeColor;

        // Cancel fades to the title screen from any phase, but not while FacepunchSteamworks
        // reports its overlay active or while a fade is already running.
        if (!FacepunchSteamworks.overlayActive && !Globals.fading && Globals.CancelKeyDown())
        {
            FadeOut(Globals.SceneName.Scene_03_TitleScreen);
        }
    }

    /// <summary>
    /// Each bubble is toggled only when its reference is set, so either one may be left unassigned.
    /// </summary>
    void ShowDialogs(bool setJamesDialogActive, bool setDominikaDialogActive)
    {
        if (jamesDialog) jamesDialog.gameObject.SetActive(setJamesDialogActive);
        if (dominikaDialog) dominikaDialog.gameObject.SetActive(setDominikaDialogActive);
    }

    /// <summary>
    /// Replaces each bracketed token in the titles mesh with its localized string in normal casing;
    /// a token that is absent leaves the text unchanged.
    /// </summary>
    void LocalizeCreditsTitles()
    {
        if (textTitles)
        {
            StringLocalization.CharacterCasing characterCasing = StringLocalization.CharacterCasing.Normal;

            textTitles.text = textTitles.text.Replace("[CREATED_BY]", StringLocalization.GetLocalizedString("[CREATED_BY]", characterCasing));
            textTitles.text = textTitles.text.Replace("[GAME_DESIGN]", StringLocalization.GetLocalizedString("[GAME_DESIGN]", characterCasing));
            textTitles.text = textTitles.text.Replace("[PROGRAMMER]", StringLocalization.GetLocalizedString("[PROGRAMMER]", characterCasing));
            textTitles.text = textTitles.text.Replace("[ARTIST]", StringLocalization.GetLocalizedString("[ARTIST]", characterCasing));
            textTitles.text = textTitles.text.Replace("[MUSIC_BY]", StringLocalization.GetLocalizedString("[MUSIC_BY]", characterCasing));
            textTitles.text = textTitles.text.Replace("[SPECIAL_THANKS]", StringLocalization.GetLocalizedString("[SPECIAL_THANKS]", characterCasing));
        }
    }

    /// <summary>
    /// Does the same replacement for the names mesh, covering its three tokens.
    /// </summary>
    void LocalizeCreditsNames()
    {
        if (textNames)
        {
            StringLocalization.CharacterCasing characterCasing = StringLocalization.CharacterCasing.Normal;

            textNames.text = textNames.text.Replace("[FAMILY_FRIENDS]", StringLocalization.GetLocalizedString("[FAMILY_FRIENDS]", characterCasing));
            textNames.text = textNames.text.Replace("[THANKS_FOR_PLAYING]", StringLocalization.GetLocalizedString("[THANKS_FOR_PLAYING]", characterCasing));
            textNames.text = textNames.text.Replace("[HAPPY_HALLOWEEN]", StringLocalization.GetLocalizedString("[HAPPY_HALLOWEEN]", characterCasing));
        }
    }

    /// <summary>
    /// All three layers use the same factor, so each covers the same fraction of its own
    /// start-to-target path. At 0.5 every layer sits midway, and a layer with a longer path moves
    /// farther in the same time.
    /// </summary>
    void MoveBackgroundLayers()
    {
        layer0Transform.position = Vector3.Lerp(layer0StartPosition, layer0TargetPosition, backgroundScrollPosition);
        layer1Transform.position = Vector3.Lerp(layer1StartPosition, layer1TargetPosition, backgroundScrollPosition);
        layer2Transform.position = Vector3.Lerp(layer2StartPosition, layer2TargetPosition, backgroundScrollPosition);
    }

    /// <summary>
    /// Places the credits block between its start and target by creditsScrollPosition.
    /// </summary>
    void MoveCredits()
    {
        creditsTransform.position = Vector3.Lerp(creditsStartPosition, creditsTargetPosition, creditsScrollPosition);
    }

    /// <summary>
    /// Applies a portrait color scheme to each of the three ColorSwap components by table index 1
    /// to 3. Without swapColors, or when two players chose the same character, all three use scheme
    /// 1.
    /// </summary>
    void SwapColors()
    {
        if (swapColors)
        {
            if (GameController.twoPlayersGame)
            {
                if (GameController.player01SelectedChar == GameController.player02SelectedChar) // Players chose the same character.
                {
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait, 1, 1, colorSwapJames);
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait, 2, 1, colorSwapLulu);
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait, 3, 1, colorSwapDominika);
                }
                else // Players chose different characters.
                {
                    // Each index takes player 1's scheme if player 1 chose that character, else
                    // player 2's if player 2 did, else 1. For example, player 1 on character 2
                    // with scheme 3 and player 2 on character 3 with scheme 2 give index 1 scheme
                    // 1, index 2 scheme 3 and index 3 scheme 2.
                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                                                                                              1,
                                                                                              GameController.player01SelectedChar == 1 ?
                                                                                              GameController.player01SelectedColorScheme :
                                                                                              GameController.player02SelectedChar == 1 ?
                                                                                              GameController.player02SelectedColorScheme : 1,
                                                                                              colorSwapJames);

                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                                                                                              2,
                                                                                              GameController.player01SelectedChar == 2 ?
                                                                                              GameController.player01SelectedColorScheme :
                                                                                              GameController.player02SelectedChar == 2 ?
                                                                                              GameController.player02SelectedColorScheme : 1,
                                                                                              colorSwapLulu);

                    ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                                                                                              3,
                                                                                              GameController.player01SelectedChar == 3 ?
                                                                                              GameController.player01SelectedColorScheme :
                                                                                              GameController.player02SelectedChar == 3 ?
                                                                                              GameController.player02SelectedColorScheme : 1,
                                                                                              colorSwapDominika);
                }
            }
            else
            {
                // Same as above but only against 1st player.

                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                                                                                          1,
                                                                                          GameController.player01SelectedChar == 1 ?
                                                                                          GameController.player01SelectedColorScheme :
                                                                                          1,
                                                                                          colorSwapJames);

                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                                                                                          2,
                                                                                          GameController.player01SelectedChar == 2 ?
                                                                                          GameController.player01SelectedColorScheme :
                                                                                          1,
                                                                                          colorSwapLulu);

                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait,
                                                                                          3,
                                                                                          GameController.player01SelectedChar == 3 ?
                                                                                          GameController.player01SelectedColorScheme :
                                                                                          1,
                                                                                          colorSwapDominika);
            }
        }
        else
        {
            ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait, 1, 1, colorSwapJames);
            ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait, 2, 1, colorSwapLulu);
            ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Portrait, 3, 1, colorSwapDominika);
        }
    }

    /// <summary>
    /// Called by Invoke two seconds after the dialog ends; it starts both the background's upward
    /// scroll and the credits roll, which then advance in Update.
    /// </summary>
    void BeginCreditsScroll()
    {
        backgroundScrollState = BackgroundScrollState.ScrollingUp;
        creditsScrollState = CreditsScrollState.ScrollingUp;
    }

    /// <summary>
    /// Types textToShow into activeTextMesh: it clears the mesh, waits half a second, then adds one
    /// character every 0.05 seconds. The loop runs Length + 1 times so that the last pass shows the
    /// whole string; for "Hi" it shows "", "H" and then "Hi" over 0.15 seconds after the pause.
    /// </summary>
    IEnumerator ShowText(string textToShow)
    {
        activeTextMesh.text = "";
        yield return new WaitForSeconds(0.5f);
        for (int charIndex = 0; charIndex < textToShow.Length + 1; charIndex++)
        {
            // A skip jumps charIndex to the end, so this pass shows the full text with no wait and
            // the loop ends. A confirm pressed during the half-second pause takes effect on the
            // first pass.
            if (skipText)
            {
                skipText = false;
                charIndex = textToShow.Length;
            }
            else
            {
                yield return new WaitForSeconds(0.05f);
            }

            activeTextMesh.text = textToShow.Substring(0, charIndex);
            // Blips for the character just shown, unless it is a space.
            if (charIndex > 0 && textToShow.Substring(charIndex - 1, 1) != " ")
            {
                Sound.instance.PlayBlipSound(false);
            }
        }

        // Reads dialogIndex before incrementing it, so the indicator shown belongs to the line
        // just finished.
        if (dialogMessages[dialogIndex].character == DialogMessage.Character.James)
        {
            jamesNextIndicator.gameObject.SetActive(true);
        }
        else if (dialogMessages[dialogIndex].character == DialogMessage.Character.Dominika)
        {
            dominikaNextIndicator.gameObject.SetActive(true);
        }

        // Clearing displayingText and advancing the index together tell Update the line is done.
        // The next confirm then requests a new line or, after the last one, leaves the dialog.
        displayingText = false;
        dialogIndex++;
    }

    /// <summary>
    /// The screen fades over five seconds and the music over 1.01 seconds less (3.99 seconds), so
    /// the music ends before the picture. Without a UserInterface instance the scene loads at once
    /// by the enum member's name, which must match a scene name.
    /// </summary>
    void FadeOut(Globals.SceneName sceneToLoad)
    {
        float fadeDuration = 5.0f;
        if (UserInterface.instance)
        {
            if (Music.instance)
            {
                Music.instance.FadeOut(fadeDuration - 1.01f);
            }
            UserInterface.instance.FadeOut(sceneToLoad, true, false, false, fadeDuration);
        }
        else
        {
            SceneManager.LoadScene(sceneToLoad.ToString());
        }
    }

    public enum BackgroundScrollState
    {
        Idle, ScrollingDown, ScrollingUp
    }

    public enum CreditsScrollState
    {
        Idle, ScrollingUp
    }

    /// <summary>
    /// Idle is the first member, so a field left at its default would be Idle; cutsceneState is
    /// initialized to Intro instead.
    /// </summary>
    public enum CutsceneState
    {
        Idle, Intro, Dialog, Credits
    }
}
