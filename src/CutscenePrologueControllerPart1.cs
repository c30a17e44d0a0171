/*
 * Plays the first prologue scene: after a one-second delay, the ShowText coroutine types a list of
 * localized dialog lines into the vampire's speech bubble, one at a time. The confirm key either
 * finishes the line being typed or asks for the next one, and after the last line it fades to the
 * second prologue scene over five seconds. Cancel fades to the title screen in half a second
 * instead. Meanwhile the first cartoon square eases toward a fixed local position on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutscenePrologueControllerPart1 : MonoBehaviour
{
    public enum CartoonSquaresState
    {
        State01
    }

    /// <summary>
    /// The enum has one member, so this field holds State01 from the start and Update eases the
    /// first square on every frame.
    /// </summary>
    public CartoonSquaresState cartoonSquaresState;
    float cartoonSquareMoveSpeed = 4f;
    /// <summary>
    /// Local position the first cartoon square eases toward, at the rate set by
    /// cartoonSquareMoveSpeed.
    /// </summary>
    Vector3 cartoonSquareCenterTargetLocalPosition = new Vector3(0f, 2.5f, 0f);

    public List<Transform> cartoonSquares = new List<Transform>();

    [Header("Dialog - Vampire")]
    public Transform vampireDialog;
    public TextMesh vampireText;
    public TextMesh vampireNextIndicator;

    [Header("Dialog Control")]
    public List<DialogMessage> dialogMessages = new List<DialogMessage>();
    /// <summary>
    /// Handshake with ShowText: dialogIndex advances only when a line is fully shown, displayNext
    /// requests a line and starts true, displayingText marks typing, and skipText asks for the rest
    /// of the line at once.
    /// </summary>
    public int dialogIndex = 0;
    public bool displayNext = true;
    public bool displayingText;
    public bool skipText;
    float timeToBeginDialog = 1f; // In seconds.

    [Header("Controller Instructions")]
    public ControllerInstruction controllerInstructionSkip;
    public ControllerInstruction controllerInstructionNext;

    /// <summary>
    /// Set in Update before ShowText starts; the coroutine writes each partial line into it.
    /// </summary>
    TextMesh activeTextMesh;
    bool instructionsHidden;

    // Start is called before the first frame update
    void Start()
    {
        if (Music.instance && Globals.musicMasterVolume > 0.0f)
        {
            Music.instance.Play(Music.AudioClipType.ProloguePart01, true);
        }

        // The vampire bubble stays hidden until the first line starts.
        ShowDialogs(false);
    }

    // Update is called once per frame
    void Update()
    {
        // One-shot: hides the "next" prompt the first time it reports isDone.
        if (!instructionsHidden && controllerInstructionNext.isDone)
        {
            instructionsHidden = true;
            if (controllerInstructionNext.gameObject.activeSelf) controllerInstructionNext.gameObject.SetActive(false);
        }

        if (timeToBeginDialog > 0.0f)
        {
            timeToBeginDialog -= Time.deltaTime;
        }
        else
        {
            // Activate controller instrucions (disabled by default to give time to read dialogues)
            if (!controllerInstructionSkip.gameObject.activeSelf) controllerInstructionSkip.gameObject.SetActive(true);
            if (!controllerInstructionNext.gameObject.activeSelf) controllerInstructionNext.gameObject.SetActive(true);

            // Dialog
            if (dialogIndex < dialogMessages.Count)
            {
                if (!displayingText && displayNext)
                {
                    displayingText = true;
                    displayNext = false;
                    // Only Vampire lines choose a text mesh here; the bubble is shown, and its
                    // next indicator stays hidden until ShowText finishes.
                    if (dialogMessages[dialogIndex].character == DialogMessage.Character.Vampire)
                    {
                        activeTextMesh = vampireText;
                        ShowDialogs(true);
                        vampireNextIndicator.gameObject.SetActive(false);
                    }

                    // Localized, then localized again and wrapped to maxCharCountPerRow when the
                    // mesh has a TextMeshController. ShowText clears the mesh on its first step,
                    // which runs inside StartCoroutine.
                    activeTextMesh.text = StringLocalization.GetLocalizedString(dialogMessages[dialogIndex].dialogText, StringLocalization.CharacterCasing.Normal);
                    TextMeshController textMeshController = activeTextMesh.GetComponent<TextMeshController>();
                    if (textMeshController) activeTextMesh.text = TextMeshController.ResolveTextSize(StringLocalization.GetLocalizedString(activeTextMesh.text, StringLocalization.CharacterCasing.Normal), textMeshController.maxCharCountPerRow);
                    StartCoroutine("ShowText", activeTextMesh.text);
                }
            }

            if (dialogIndex >= dialogMessages.Count && displayNext == true)
            {
                ShowDialogs(false);
                if (controllerInstructionNext)
                {
                    controllerInstructionNext.gameObject.SetActive(false);
                }
            }

            // After the last line, confirm fades to the next prologue scene over five seconds;
            // otherwise it skips the typing or requests the next line.
            if (Globals.ConfirmKeyDown())
            {
                if (dialogIndex >= dialogMessages.Count)
                {
                    FadeOut(Globals.SceneName.Scene_02_Prologue_Part2, false);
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

                        // Sets State01 when one of the first four lines is advanced; the square's
                        // movement below runs while in this state.
                        if (dialogIndex < 4)
                        {
                            cartoonSquaresState = CartoonSquaresState.State01;
                        }
                    }
                }
            }
        }

        // Move the cartoon squares.
        if (cartoonSquaresState == CartoonSquaresState.State01)
        {
            MoveCartoonSquare(0, cartoonSquareCenterTargetLocalPosition);
        }

        // Back to title screen.
        if (!FacepunchSteamworks.overlayActive && !Globals.fading && Globals.CancelKeyDown())
        {
            FadeOut(Globals.SceneName.Scene_03_TitleScreen, true);
        }
    }

    /// <summary>
    /// Eases by a frame-rate-based factor: each frame the square covers cartoonSquareMoveSpeed ×
    /// deltaTime of the remaining distance, about 6.7% at 60 fps, so it approaches the target
    /// without landing exactly on it. Lerp clamps the factor, so a frame longer than 0.25 seconds
    /// snaps the square there.
    /// </summary>
    void MoveCartoonSquare(int cartoonSquareIndex, Vector3 targetLocalPosition)
    {
        cartoonSquares[cartoonSquareIndex].transform.localPosition = Vector3.Lerp(cartoonSquares[cartoonSquareIndex].transform.localPosition, targetLocalPosition, cartoonSquareMoveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Clears the mesh, waits 0.5 seconds, then reveals one more character every 0.05 seconds over
    /// Length + 1 passes, blipping for each non-space character. A skip jumps to the full text in a
    /// single pass.
    /// </summary>
    IEnumerator ShowText(string textToShow)
    {
        activeTextMesh.text = "";
        yield return new WaitForSeconds(0.5f);
        for (int charIndex = 0; charIndex < textToShow.Length + 1; charIndex++)
        {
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

        // The vampire indicator is shown after every line. Clearing displayingText and advancing
        // dialogIndex then let the next confirm continue.
        vampireNextIndicator.gameObject.SetActive(true);
        displayingText = false;
        dialogIndex++;
    }

    /// <summary>
    /// skip selects a 0.5-second fade for cancel or a 5-second fade for the scene change, and the
    /// music fades 0.01 seconds shorter. Without a UserInterface instance, the scene loads at once
    /// by the enum member's name.
    /// </summary>
    void FadeOut(Globals.SceneName sceneToLoad, bool skip)
    {
        float fadeDuration = skip ? 0.5f : 5.0f;
        if (UserInterface.instance)
        {
            if (Music.instance)
            {
                Music.instance.FadeOut(fadeDuration - 0.01f);
            }
            UserInterface.instance.FadeOut(sceneToLoad, true, false, false, fadeDuration);
        }
        else
        {
            SceneManager.LoadScene(sceneToLoad.ToString());
        }
    }

    void ShowDialogs(bool setVampireDialogActive)
    {
        if (vampireDialog) vampireDialog.gameObject.SetActive(setVampireDialogActive);
    }
}
