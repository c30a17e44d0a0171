/*
 * Plays a dialog-paced cutscene. After a one-second delay, Update shows dialog messages one at a
 * time in one of two speaker boxes and types each out through the ShowText coroutine. Confirm
 * presses advance the dialog and choose where the main container slides and how many picture
 * squares move into place. Update and ShowText share displayingText, displayNext, skipText and
 * dialogIndex: Update starts a message only when displayNext is set and no typing is running, and
 * the coroutine clears displayingText and increments dialogIndex when it finishes. Confirm after
 * the last message, or cancel at most times, fades to the title screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutscenePrologueControllerPart2 : MonoBehaviour
{
	public enum MainContainerState
	{
		State01,
		State02,
		State03
	}

	/// <summary>
	/// Used as a Lerp factor, so each frame covers 4 × deltaTime of the remaining distance. At 60
	/// fps that is about 6.7% per frame, an ease-out that approaches the target without landing on
	/// it. Lerp clamps t at 1, so a frame of 0.25 s or longer jumps straight to the target.
	/// </summary>
	private float mainContainerMoveSpeed = 4f;
	private Vector3 mainContainerState01TargetPosition = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// The state targets step 32 units to the left each, so State02 and State03 shift the container
	/// by -32 and -64 on x.
	/// </summary>
	private Vector3 mainContainerState02TargetPosition = new Vector3(-32f, 0f, 0f);
	private Vector3 mainContainerState03TargetPosition = new Vector3(-64f, 0f, 0f);

	public MainContainerState mainContainerState = MainContainerState.State01;
	public Transform mainContainer;

	public enum CartoonSquaresState
	{
		State01,
		State02,
		State03,
		State04,
		State05,
		State06
	}

	private float cartoonSquareMoveSpeed = 4f;
	/// <summary>
	/// Squares use these targets by index parity: even indices go to the left target and odd
	/// indices go to the right.
	/// </summary>
	private Vector3 cartoonSquareLeftTargetLocalPosition = new Vector3(-6f, 2f, 0f);
	private Vector3 cartoonSquareRightTargetLocalPosition = new Vector3(6f, 2f, 0f);
	public CartoonSquaresState cartoonSquaresState = CartoonSquaresState.State01;
	public System.Collections.Generic.List<Transform> cartoonSquares = new System.Collections.Generic.List<Transform>();

	[Header("Dialog - James")]
	public Transform jamesDialog;
	public TextMesh jamesText;
	public TextMesh jamesNextIndicator;

	[Header("Dialog - Dominika")]
	public Transform dominikaDialog;
	public TextMesh dominikaText;
	public TextMesh dominikaNextIndicator;

	[Header("Dialog Control")]
	public System.Collections.Generic.List<DialogMessage> dialogMessages = new System.Collections.Generic.List<DialogMessage>();
	/// <summary>
	/// Starts true, so the first message appears without a confirm press once timeToBeginDialog
	/// runs out.
	/// </summary>
	public bool displayNext = true;
	/// <summary>
	/// Number of seconds before the instructions appear and the dialog begins.
	/// </summary>
	private float timeToBeginDialog = 1f;

	public int dialogIndex = 0;
	public bool displayingText = false;
	public bool skipText = false;

	[Header("Controller Instructions")]
	public ControllerInstruction controllerInstructionSkip;
	public ControllerInstruction controllerInstructionNext;

	private TextMesh activeTextMesh;
	/// <summary>
	/// Makes sure the Next-instruction hide step below runs only once.
	/// </summary>
	private bool instructionsHidden = false;


	private void Start()
	{
		if (Music.instance && Globals.musicMasterVolume > 0f)
		{
			Music.instance.Play(Music.AudioClipType.ProloguePart02, true);
		}

		ShowDialogs(false, false);
	}

	private void Update()
	{
		if (!instructionsHidden && controllerInstructionNext.isDone)
		{
			instructionsHidden = true;
			if (controllerInstructionNext.gameObject.activeSelf)
			{
				controllerInstructionNext.gameObject.SetActive(false);
			}
		}


		if (timeToBeginDialog > 0f)
		{
			timeToBeginDialog -= Time.deltaTime;
		}
		else
		{
			if (!controllerInstructionSkip.gameObject.activeSelf)
				controllerInstructionSkip.gameObject.SetActive(true);
			if (!controllerInstructionNext.gameObject.activeSelf)
				controllerInstructionNext.gameObject.SetActive(true);

			// A new message starts only when the index is in range, no typing is in progress and
			// an advance has been requested. Both flags are flipped at once so the next frame does
			// not start it again.
			if (dialogIndex < dialogMessages.Count && !displayingText && displayNext)
			{
				displayingText = true;
				displayNext = false;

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

				// The text is localized first. If a TextMeshController is attached, the text is
				// then run through ResolveTextSize with that controller's per-row character limit.
				activeTextMesh.text = StringLocalization.GetLocalizedString(dialogMessages[dialogIndex].dialogText, StringLocalization.CharacterCasing.Normal);
				TextMeshController textMeshController = activeTextMesh.GetComponent<TextMeshController>();
				if (textMeshController)
				{
					activeTextMesh.text = TextMeshController.ResolveTextSize(StringLocalization.GetLocalizedString(activeTextMesh.text, StringLocalization.CharacterCasing.Normal), textMeshController.maxCharCountPerRow);
				}
				// Started by name, passing the fully prepared text that the coroutine will reveal
				// one character at a time.
				StartCoroutine("ShowText", activeTextMesh.text);
			}

			// Once every message has been shown and an advance is requested, both speaker boxes
			// are hidden.
			if (dialogIndex >= dialogMessages.Count && displayNext)
			{
				ShowDialogs(false, false);

				if (controllerInstructionNext)
					controllerInstructionNext.gameObject.SetActive(false);
			}

			// Confirm has three outcomes. Past the last message it fades out. While typing it sets
			// skipText so the coroutine shows the rest at once. Otherwise it requests the next
			// message and sets the scene state.
			if (Globals.ConfirmKeyDown())
			{
				if (dialogIndex >= dialogMessages.Count)
				{
					FadeOut();
				}
				else if (displayingText)
				{
					skipText = true;
				}
				else
				{
					displayNext = true;

					// ShowText has already incremented dialogIndex, so this is the index of the
					// message about to be shown. For example, after message 0 finishes dialogIndex
					// is 1, and confirm sets State02 so square 1 slides in with message 1. Indices
					// above 5 leave both states as they were.
					if (dialogIndex == 0)
					{
						mainContainerState = MainContainerState.State01;
						cartoonSquaresState = CartoonSquaresState.State01;
					}
					else if (dialogIndex == 1)
					{
						mainContainerState = MainContainerState.State01;
						cartoonSquaresState = CartoonSquaresState.State02;
					}
					else if (dialogIndex == 2)
					{
						mainContainerState = MainContainerState.State02;
						cartoonSquaresState = CartoonSquaresState.State03;
					}
					else if (dialogIndex == 3)
					{
						mainContainerState = MainContainerState.State02;
						cartoonSquaresState = CartoonSquaresState.State04;
					}
					else if (dialogIndex == 4)
					{
						mainContainerState = MainContainerState.State03;
						cartoonSquaresState = CartoonSquaresState.State05;
					}
					else if (dialogIndex == 5)
					{
						mainContainerState = MainContainerState.State03;
						cartoonSquaresState = CartoonSquaresState.State06;
					}
				}
			}
		}


		if (mainContainerState == MainContainerState.State01)
		{
			mainContainer.position = Vector3.Lerp(mainContainer.position, mainContainerState01TargetPosition, mainContainerMoveSpeed * Time.deltaTime);
		}
		else if (mainContainerState == MainContainerState.State02)
		{
			mainContainer.position = Vector3.Lerp(mainContainer.position, mainContainerState02TargetPosition, mainContainerMoveSpeed * Time.deltaTime);
		}
		else if (mainContainerState == MainContainerState.State03)
		{
			mainContainer.position = Vector3.Lerp(mainContainer.position, mainContainerState03TargetPosition, mainContainerMoveSpeed * Time.deltaTime);
		}

		// Each square state moves one more square than the previous state, so State0N eases
		// squares 0 to N-1. cartoonSquares must hold at least N entries, or indexing throws
		// ArgumentOutOfRangeException.
		if (cartoonSquaresState == CartoonSquaresState.State01)
		{
			MoveCartoonSquare(0, cartoonSquareLeftTargetLocalPosition);
		}
		else if (cartoonSquaresState == CartoonSquaresState.State02)
		{
			MoveCartoonSquare(0, cartoonSquareLeftTargetLocalPosition);
			MoveCartoonSquare(1, cartoonSquareRightTargetLocalPosition);
		}
		else if (cartoonSquaresState == CartoonSquaresState.State03)
		{
			MoveCartoonSquare(0, cartoonSquareLeftTargetLocalPosition);
			MoveCartoonSquare(1, cartoonSquareRightTargetLocalPosition);
			MoveCartoonSquare(2, cartoonSquareLeftTargetLocalPosition);
		}
		else if (cartoonSquaresState == CartoonSquaresState.State04)
		{
			MoveCartoonSquare(0, cartoonSquareLeftTargetLocalPosition);
			MoveCartoonSquare(1, cartoonSquareRightTargetLocalPosition);
			MoveCartoonSquare(2, cartoonSquareLeftTargetLocalPosition);
			MoveCartoonSquare(3, cartoonSquareRightTargetLocalPosition);
		}
		else if (cartoonSquaresState == CartoonSquaresState.State05)
		{
			MoveCartoonSquare(0, cartoonSquareLeftTargetLocalPosition);
			MoveCartoonSquare(1, cartoonSquareRightTargetLocalPosition);
			MoveCartoonSquare(2, cartoonSquareLeftTargetLocalPosition);
			MoveCartoonSquare(3, cartoonSquareRightTargetLocalPosition);
			MoveCartoonSquare(4, cartoonSquareLeftTargetLocalPosition);
		}
		else if (cartoonSquaresState == CartoonSquaresState.State06)
		{
			MoveCartoonSquare(0, cartoonSquareLeftTargetLocalPosition);
			MoveCartoonSquare(1, cartoonSquareRightTargetLocalPosition);
			MoveCartoonSquare(2, cartoonSquareLeftTargetLocalPosition);
			MoveCartoonSquare(3, cartoonSquareRightTargetLocalPosition);
			MoveCartoonSquare(4, cartoonSquareLeftTargetLocalPosition);
			MoveCartoonSquare(5, cartoonSquareRightTargetLocalPosition);
		}


		// Cancel skips to the title screen at any time, except while the Steam overlay is open or
		// a fade is already running.
		if (!FacepunchSteamworks.overlayActive && !Globals.fading && Globals.CancelKeyDown())
		{
			FadeOut();
		}
	}

	private void MoveCartoonSquare(int cartoonSquareIndex, Vector3 targetLocalPosition)
	{
		// Eases in the parent's local space, so squares follow the main container as it moves.
		cartoonSquares[cartoonSquareIndex].transform.localPosition = Vector3.Lerp(cartoonSquares[cartoonSquareIndex].transform.localPosition, targetLocalPosition, cartoonSquareMoveSpeed * Time.deltaTime);
	}

	private IEnumerator ShowText(string textToShow)
	{
		// Clears the box and waits half a second before the first character appears.
		activeTextMesh.text = "";
		yield return new WaitForSeconds(0.5f);
		// The loop runs Length + 1 times so that charIndex reaches Length and the whole string is
		// shown. For example, "Hi" shows "", "H" and "Hi" at 0.05 s steps. On a skip, charIndex
		// jumps to Length, so that single pass shows the full text without waiting and the loop
		// ends.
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
				Sound.instance.PlayBlipSound(false);
		}

		// When typing ends, the next indicator for the current speaker is shown.
		if (dialogMessages[dialogIndex].character == DialogMessage.Character.James)
		{
			jamesNextIndicator.gameObject.SetActive(true);
		}
		else if (dialogMessages[dialogIndex].character == DialogMessage.Character.Dominika)
		{
			dominikaNextIndicator.gameObject.SetActive(true);
		}

		// These two steps run last. Clearing displayingText re-enables confirm-to-advance, and
		// Update reads the incremented index both to pick the scene state and as the next message.
		displayingText = false;
		dialogIndex++;
	}

	private void FadeOut()
	{
		// With a UserInterface present, music fades over 0.49 s, just inside the 0.5 s screen
		// fade. Without one, the title scene loads immediately.
		if (UserInterface.instance)
		{
			if (Music.instance)
				Music.instance.FadeOut(0.49f);

			UserInterface.instance.FadeOut(Globals.SceneName.Scene_03_TitleScreen, true, false, false, 0.5f);
		}
		else
		{
			SceneManager.LoadScene(Globals.SceneName.Scene_03_TitleScreen.ToString());
		}
	}

	private void ShowDialogs(bool setJamesDialogActive, bool setDominikaDialogActive)
	{
		// The null checks let either speaker box be left unassigned.
		if (jamesDialog)
			jamesDialog.gameObject.SetActive(setJamesDialogActive);

		if (dominikaDialog)
			dominikaDialog.gameObject.SetActive(setDominikaDialogActive);
	}
}
