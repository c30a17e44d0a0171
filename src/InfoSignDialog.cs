/*
 * Shows an in-world hint window that grows open, types out a localized message one character per
 * step with a blip sound, then lays out a second line of localized text and controller glyphs or
 * button names. InfoSignTrigger calls Show to start the sequence and Hide to shrink the window and
 * clear all text. Show runs SetupInfoSign, which measures both lines to size and place the window.
 * Update then animates the size through lerpController and, once the window is fully open, drives
 * the typewriter reveal. When the reveal ends, it draws line two for real.
 */
using UnityEngine;

public class InfoSignDialog : MonoBehaviour
{
  public enum InfoDialogState
  {
    Idle,
    Show,
    Hide
  }
  public string mainActionName, mainActionBehaviour;

  public TextMesh textDialogMessage;
  public Transform line02Container;
  /// <summary>
  /// Holds the full localized message while textDialogMessage shows only the part revealed so far.
  /// </summary>
  private string originalMainActionName = "";

  [Header("Dialog Window Settings")]
  public InfoSignDialog.InfoDialogState infoDialogState;
  public SpriteRenderer dialogWindow;
  public Vector2 targetWindowSize;
  private float lerpSpeed = 4;

  [Header("Action 01 Settings")]
  public string action1Name;
  public TextMesh textDialogMessage1;
  public TextMesh textActionName1;
  public SpriteRenderer actionGlyph1;

  [Header("Action 02 Settings")]
  public string action2Name;
  public TextMesh textDialogMessage2;
  public TextMesh textActionName2;
  public SpriteRenderer actionGlyph2;

  bool showText;
  int currentCharIndex;
  /// <summary>
  /// timeForNextChar counts down the delay until the next reveal step and carries any overshoot
  /// forward.
  /// </summary>
  float timeBetweenChars, timeForNextChar;

  /// <summary>
  /// Open fraction of the window, from 0 (closed) to 1 (full targetWindowSize), shared by the grow
  /// and shrink animations.
  /// </summary>
  float lerpController = 0;

  void Awake()
  {
    // Signs are removed entirely in two-player games.
    if (GameController.twoPlayersGame)
    {
      Destroy(gameObject);
    }
  }
  void Start()
  {
    // Spaces reveal steps one refresh apart, so at 60 Hz each step waits about 0.0167 s.
    timeBetweenChars = 1f / (float)Screen.currentResolution.refreshRate;
    dialogWindow.size = Vector2.zero;
  }

  /// <summary>
  /// Resolves a Rewired action name to the display name of its first bound element on player one's
  /// last active controller. It falls back to the first joystick, then the keyboard, and returns an
  /// empty string when the action or a matching map is not found.
  /// </summary>
  string GetActionName(Rewired.Player p, string actionName)
  {
    var controller = MyInputManager.rewiredPlayer01.controllers.GetLastActiveController();
    if (controller == null)
    {
      // No last active controller is set
      // See if player has at least 1 joystick and use that
      if (MyInputManager.rewiredPlayer01.controllers.joystickCount > 0)
      {
        controller = MyInputManager.rewiredPlayer01.controllers.Joysticks[0];
      }
      else
      {
        // No controllers found so just use the keyboard
        controller = MyInputManager.rewiredPlayer01.controllers.Keyboard;
      }
    }

    var action = Rewired.ReInput.mapping.GetAction(actionName);
    if (action != null)
    {
      // Get first assignment to the action
      if (p == null || controller == null || action == null)
      {
        return "";
      }
      var map = p.controllers.maps.GetFirstElementMapWithAction(controller, action.id, true);
      if (map == null)
      {
        return "";
      }

      return map.elementIdentifierName;
    }

    return "";
  }
  // Update is called once per frame
  void Update()
  {
    if (infoDialogState == InfoDialogState.Show)
    {
      // The exact comparison works because MoveTowards lands on 1 exactly. At lerpSpeed 4 the
      // window opens in about 0.25 s, and only then does the text reveal begin.
      if (lerpController == 1)
      {
        infoDialogState = InfoDialogState.Idle;
        showText = true;
        currentCharIndex = 0;
      }
      else
      {
        lerpController = Mathf.MoveTowards(lerpController, 1, lerpSpeed * Time.deltaTime);
        dialogWindow.size = Vector2.Lerp(Vector2.zero, targetWindowSize, lerpController);
      }
    }
    else if (infoDialogState == InfoDialogState.Hide)
    {
      if (lerpController == 0)
      {
        infoDialogState = InfoDialogState.Idle;
      }
      else
      {
        lerpController = Mathf.MoveTowards(lerpController, 0, lerpSpeed * Time.deltaTime);
        dialogWindow.size = Vector2.Lerp(Vector2.zero, targetWindowSize, lerpController);
      }
    }

    if (showText)
    {
      // Only one character step is taken per frame, even if several intervals have passed.
      if (timeForNextChar > 0f)
      {
        timeForNextChar -= Time.deltaTime;
        return;
      }
      timeForNextChar += timeBetweenChars;

      // The index runs from 0 to Length inclusive, so "Jump" shows "", "J", "Ju", "Jum" and
      // "Jump", with a blip each time. The index then becomes 5, which exceeds 4, and line two is
      // drawn.
      textDialogMessage.text = originalMainActionName.Substring(0, currentCharIndex);

      currentCharIndex++;
      if (Sound.instance)
      {
        Sound.instance.PlayBlipSound();
      }
      if (currentCharIndex > originalMainActionName.Length)
      {
        DrawLine02();
        showText = false;
        currentCharIndex = 0;
      }
    }
  }

  /// <summary>
  /// Width comes from the renderer's world-space bounds, so text must be assigned before measuring.
  /// </summary>
  float GetRendererWidth(GameObject baseGameObject)
  {
    return baseGameObject.GetComponent<Renderer>().bounds.size.x;
  }

  void SetupInfoSign()
  {
    // The localized text is set only long enough to measure its rendered width, then stored and
    // cleared so the reveal starts empty.
    textDialogMessage.text = StringLocalization.GetLocalizedString(mainActionName, StringLocalization.CharacterCasing.Normal);
    float textDialogWidth = GetRendererWidth(textDialogMessage.gameObject);
    originalMainActionName = textDialogMessage.text;
    textDialogMessage.text = "";

    // Line two is measured and then cleared. Two units of padding are added to the wider line, so
    // widths 6 and 8 give a window 10 wide.
    targetWindowSize.x = Mathf.Max(textDialogWidth, DrawLine02(true)) + 2f;
    targetWindowSize.y = 2.75f;

    // The message sits 0.75 below the window's top edge, and line two sits another 0.75 below it.
    textDialogMessage.transform.position = new Vector3(textDialogMessage.transform.position.x, dialogWindow.transform.position.y + targetWindowSize.y - 0.75f, 0);
    line02Container.position = textDialogMessage.transform.position + Vector3.down * 0.75f;

  }

  public void Show()
  {
    infoDialogState = InfoDialogState.Show;
    SetupInfoSign();
  }

  public void Hide()
  {
    infoDialogState = InfoDialogState.Hide;
    showText = false;
    currentCharIndex = 0;
    // The text is cleared at once, while the window shrinks over the next frames.
    textDialogMessage.text = "";
    ClearLine02Objects();
  }

  /// <summary>
  /// Places the behaviour text, the first action, "[OR]" and the second action left to right, each
  /// 0.5 apart. Each action uses its glyph sprite when one exists and otherwise its bound button
  /// name. It then centres the row by shifting the container left by half the row width. For
  /// example, a 3-wide message and a 1-wide glyph give a row width of 4.5 and a container x of
  /// -2.25. With justReturnTotalWidth set, it clears everything after measuring.
  /// </summary>
  float DrawLine02(bool justReturnTotalWidth = false)
  {
    float totalWidth = 0;
    float spacing = 0.5f;

    if (textDialogMessage1)
    {
      textDialogMessage1.text = StringLocalization.GetLocalizedString(mainActionBehaviour, StringLocalization.CharacterCasing.Normal);
      totalWidth += GetRendererWidth(textDialogMessage1.gameObject) + spacing;
    }

    if (!string.IsNullOrEmpty(action1Name) && actionGlyph1)
    {
      actionGlyph1.sprite = ShowControllerGlyphs.instance.GetGlyph(action1Name, true);
      if (actionGlyph1.sprite)
      {
        actionGlyph1.transform.localPosition = new Vector3(totalWidth, actionGlyph1.transform.localPosition.y, actionGlyph1.transform.localPosition.z);
        totalWidth += GetRendererWidth(actionGlyph1.gameObject) + spacing;
      }
      else if (textActionName1)
      {
        textActionName1.text = GetActionName(MyInputManager.rewiredPlayer01, action1Name);
        textActionName1.transform.localPosition = new Vector3(totalWidth, textActionName1.transform.localPosition.y, textActionName1.transform.localPosition.z);
        totalWidth += GetRendererWidth(textActionName1.gameObject) + spacing;
      }
    }

    if (textDialogMessage2)
    {
      textDialogMessage2.text = StringLocalization.GetLocalizedString("[OR]", StringLocalization.CharacterCasing.Lower);
      textDialogMessage2.transform.localPosition = new Vector3(totalWidth, textDialogMessage2.transform.localPosition.y, textDialogMessage2.transform.localPosition.z);
      totalWidth += GetRendererWidth(textDialogMessage2.gameObject) + spacing;
    }

    if (!string.IsNullOrEmpty(action2Name) && actionGlyph2)
    {
      actionGlyph2.sprite = ShowControllerGlyphs.instance.GetGlyph(action2Name, true);
      if (actionGlyph2.sprite)
      {
        actionGlyph2.transform.localPosition = new Vector3(totalWidth, actionGlyph2.transform.localPosition.y, actionGlyph2.transform.localPosition.z);
        totalWidth += GetRendererWidth(actionGlyph2.gameObject) + spacing;
      }
      else if (textActionName2)
      {
        textActionName2.text = GetActionName(MyInputManager.rewiredPlayer01, action2Name);
        textActionName2.transform.localPosition = new Vector3(totalWidth, textActionName2.transform.localPosition.y, textActionName2.transform.localPosition.z);
        totalWidth += GetRendererWidth(textActionName2.gameObject) + spacing;
      }
    }

    line02Container.transform.localPosition = new Vector3(-((totalWidth - spacing) / 2), line02Container.transform.localPosition.y, line02Container.transform.localPosition.z);
    // Snaps the world position to the pixel grid after centring.
    line02Container.transform.position = Utils.SnapPixelVector3(line02Container.transform.position);

    if (justReturnTotalWidth)
    {
      ClearLine02Objects();
    }

    // The spacing after the last piece is dropped. If no pieces are drawn, the result is -0.5.
    return totalWidth - spacing;
  }

  void ClearLine02Objects()
  {
    if (textDialogMessage1)
    {
      textDialogMessage1.text = "";
    }
    if (actionGlyph1)
    {
      actionGlyph1.sprite = null;
    }
    if (textActionName1)
    {
      textActionName1.text = "";
    }
    if (textDialogMessage2)
    {
      textDialogMessage2.text = "";
    }
    if (actionGlyph2)
    {
      actionGlyph2.sprite = null;
    }
    if (textActionName2)
    {
      textActionName2.text = "";
    }
  }
}
