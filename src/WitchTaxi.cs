/*
 * Witch character that stays idle until an Activator trigger, then paces one unit either side of
 * its start, pausing timeToTurn seconds at each end. GoToTalkPosition switches it to walking to a
 * spot three units left of its start, where it opens a camera-attached dialog box. After a short
 * delay it types out one message per entry in dialogMessages, while Update and the ShowText
 * coroutine share the dialogIndex, displayingText, skipText and displayNext flags. The confirm key
 * skips typing or advances, and after the last message it fades out to GameController's
 * sceneToLoad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class WitchTaxi : MonoBehaviour
{
    /// <summary>
    /// Its sign carries the walking direction; moveDirection stays right and is scaled by this
    /// value.
    /// </summary>
    private float moveSpeed = 1.0f;
    private Vector2 moveDirection = Vector2.right;
    private float timeToTurn = 1.0f;
    private float timeToBeginDialog = 1.0f;

    public State state;

    [Header("Dialog Control")]
    public List<DialogMessage> dialogMessages = new List<DialogMessage>();

    public Dialog dialogPrefab;
    private Dialog dialogInstance;
    private float timeLeftToTurn;
    private TextMesh activeTextMesh;
    /// <summary>
    /// Counts finished messages; ShowText increments it, and reaching dialogMessages.Count ends the
    /// dialog.
    /// </summary>
    public int dialogIndex = 0;
    public bool displayingText = false;
    public bool skipText = false;
    /// <summary>
    /// Starts true so the first message begins typing without any key press.
    /// </summary>
    public bool displayNext = true;

    [Header("Controller Instructions")]
    public ControllerInstruction controllerInstructionSkip;
    public ControllerInstruction controllerInstructionNext;

    [Header("Punched Circle Settings")]
    public GameObject punchedCircleAnimation;

    private float positionXLimitLeft;
    private float positionXLimitRight;
    private Vector3 positionTalk;
    private bool isActive = false;

    public enum State
    {
        Walk,
        WaitToTurn,
        MoveToTalkPosition,
        Talk
    }

    // Start is called before the first frame update
    void Start()
    {
        // Pacing bounds and talk spot are fixed from the start position, so moving the object
        // later does not shift them.
        positionXLimitLeft = transform.position.x - 1.0f;
        positionXLimitRight = transform.position.x + 1.0f;
        positionTalk = transform.position + Vector3.left * 3.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            if (state == State.Walk)
            {
                transform.Translate(moveSpeed * moveDirection * Time.deltaTime);

                // Reaching the bound on the side of travel, e.g. the right bound when moveSpeed is
                // positive, starts the pause.
                if (moveSpeed < 0 && transform.position.x <= positionXLimitLeft
                ||
                moveSpeed > 0 && transform.position.x >= positionXLimitRight)
                {
                    state = State.WaitToTurn;
                    timeLeftToTurn = timeToTurn;
                }
            }
            else if (state == State.WaitToTurn)
            {
                if (timeLeftToTurn > 0)
                {
                    timeLeftToTurn -= Time.deltaTime;
                }
                else
                {
                    state = State.Walk;
                    // Reverses direction and faces the sprite the new way via the sign of the
                    // horizontal scale.
                    moveSpeed *= -1.0f;
                    transform.localScale = new Vector3(Mathf.Sign(moveSpeed), 1, 1);
                }
            }
            else if (state == State.MoveToTalkPosition)
            {
                // moveSpeed is made positive in GoToTalkPosition because a negative step would
                // move away from the target.
                transform.position = Vector3.MoveTowards(transform.position, positionTalk, moveSpeed * Time.deltaTime);

                if (transform.position == positionTalk)
                {
                    state = State.Talk;
                    dialogInstance = GameObject.Instantiate(dialogPrefab);
                    dialogInstance.SetCharacterInfo(
                        StringLocalization.GetLocalizedString("[WITCH]", StringLocalization.CharacterCasing.Normal),
                        Color.gray);
                    dialogInstance.textDialogMessage.text = string.Empty;
                    dialogInstance.textNextIndicator.gameObject.SetActive(false);
                    // Parenting to the main camera keeps the box at a fixed place on screen.
                    dialogInstance.transform.parent = Camera.main.transform;
                    dialogInstance.transform.localPosition = new Vector3(0.0f, -5.5f, 10.0f);
                }
            }
            else if (state == State.Talk)
            {
                // This delay is never reset, so it only holds back the first frames of the talk
                // state.
                if (timeToBeginDialog > 0)
                {
                    timeToBeginDialog -= Time.deltaTime;
                    return;
                }

                if (!controllerInstructionSkip.gameObject.activeSelf)
                {
                    controllerInstructionSkip.gameObject.SetActive(true);
                }
                if (!controllerInstructionNext.gameObject.activeSelf && dialogIndex < dialogMessages.Count)
                {
                    controllerInstructionNext.gameObject.SetActive(true);
                }

                if (dialogIndex < dialogMessages.Count)
                {
                    if (!displayingText)
                    {
                        if (displayNext)
                        {
                            displayingText = true;
                            displayNext = false;
                            activeTextMesh = dialogInstance.textDialogMessage;
                            dialogInstance.textNextIndicator.gameObject.SetActive(false);
                            activeTextMesh.text = StringLocalization.GetLocalizedString(dialogMessages[dialogIndex].dialogText,
                                StringLocalization.CharacterCasing.Normal);

                            TextMeshController textMeshController = activeTextMesh.GetComponent<TextMeshController>();
                            // When the text mesh has a TextMeshController, the text just set from
                            // dialogMessages is replaced by one of three witch lines chosen by
                            // player count and whether character 3 was picked, wrapped to the row
                            // width.
                            if (textMeshController)
                            {
                                if (GameController.twoPlayersGame)
                                {
                                    if (GameController.player01SelectedChar == 3 && GameController.player02SelectedChar == 3)
                                    {
                                        activeTextMesh.text = TextMeshController.ResolveTextSize(
                                                StringLocalization.GetLocalizedString("[DIALOG_WITCH_03]", StringLocalization.CharacterCasing.Normal),
                                        textMeshController.maxCharCountPerRow);
                                    }
                                    else
                                    {
                                        activeTextMesh.text = TextMeshController.ResolveTextSize(
                                                StringLocalization.GetLocalizedString("[DIALOG_WITCH_01]", StringLocalization.CharacterCasing.Normal),
                                        textMeshController.maxCharCountPerRow);
                                    }
                                }
                                else
                                {
                                    if (GameController.player01SelectedChar == 3)
                                    {
                                        activeTextMesh.text = TextMeshController.ResolveTextSize(
                                                StringLocalization.GetLocalizedString("[DIALOG_WITCH_02]", StringLocalization.CharacterCasing.Normal),
                                        textMeshController.maxCharCountPerRow);
                                    }
                                    else
                                    {
                                        activeTextMesh.text = TextMeshController.ResolveTextSize(
                                                StringLocalization.GetLocalizedString("[DIALOG_WITCH_01]", StringLocalization.CharacterCasing.Normal),
                                        textMeshController.maxCharCountPerRow);
                                    }
                                }
                            }

                            // The typed text is whatever was assigned above, so the
                            // TextMeshController branch decides what the player sees.
                            StartCoroutine("ShowText", activeTextMesh.text);
                        }
                    }
                }

                if (dialogIndex >= dialogMessages.Count)
                {
                    if (controllerInstructionNext)
                    {
                        controllerInstructionNext.gameObject.SetActive(false);
                    }
                }

                // Checked after the message start above, so a press in the same frame a message
                // starts sets skipText instead of being lost.
                if (Globals.ConfirmKeyDown())
                {
                    if (dialogIndex >= dialogMessages.Count)
                    {
                        FadeOut();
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
    }

    /// <summary>
    /// Clears the text, waits half a second, then reveals one more character every 0.05 seconds;
    /// the loop runs to the full length inclusive, so "Hi" shows "", "H" and "Hi". A pending skip
    /// jumps straight to the whole text. On completion it shows the next indicator and lets Update
    /// accept the next press.
    /// </summary>
    private IEnumerator ShowText(string textToShow)
    {
        activeTextMesh.text = "";
        yield return new WaitForSeconds(0.5f);
        for (int charIndex = 0; charIndex <= textToShow.Length; charIndex++)
        {
            if (skipText)
            {
                skipText = false;
                // Setting the index to the length makes this the last pass, so the substring below
                // is the full text.
                charIndex = textToShow.Length;
            }
            else
            {
                yield return new WaitForSeconds(0.05f);
            }
            activeTextMesh.text = textToShow.Substring(0, charIndex);
        }
        dialogInstance.textNextIndicator.gameObject.SetActive(true);
        displayingText = false;
        dialogIndex++;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Pacing and dialog logic in Update stay inert until this object touches a collider tagged
        // Activator.
        if (collision.CompareTag("Activator"))
        {
            isActive = true;
        }
    }

    private void FadeOut()
    {
        if (UserInterface.instance)
        {
            // Uses the interface fade when one exists; otherwise the scene is loaded at once by
            // the string form of sceneToLoad.
            UserInterface.instance.FadeOut(GameController.instance.sceneToLoad, true);
        }
        else
        {
            SceneManager.LoadScene(GameController.instance.sceneToLoad.ToString());
        }
    }

    /// <summary>
    /// Public entry that ends pacing for the walk to the talk spot; it also hides the HUD and shows
    /// the punched circle animation when those exist.
    /// </summary>
    public void GoToTalkPosition()
    {
        state = State.MoveToTalkPosition;
        moveSpeed = Mathf.Abs(moveSpeed);
        transform.localScale = new Vector3(-1, 1, 1);
        if (HUDController.instance)
        {
            HUDController.instance.HideHUD();
        }
        if (punchedCircleAnimation)
        {
            punchedCircleAnimation.SetActive(true);
        }
    }
}
