/*
 * Drives a list of menu entries from the keyboard and from two players' controllers. A static
 * counter stacks enabled menus so that only the newest one reacts each frame, unless the stacking
 * flag is off or player two controls the menu. Directional input follows each entry's neighbour
 * links or sends its named messages, with a delay between repeats while input is held. Confirm
 * starts a load during which the entry blinks, and LoadMenuEntry, called after a delay, ends the
 * blink and sends the entry's action message. UpdateMenu recolours the text and places the
 * indicator after each change of selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// Shared by every Menu: each OnEnable raises it and claims the new value. For example, menu A
    /// is enabled and takes 1, then submenu B takes 2, and only B passes the check in Update until
    /// B is disabled.
    /// </summary>
    public static int activeMenuIndex = 0;
    
    /// <summary>
    /// When false, this menu skips the stacking check and handles input whenever it is enabled.
    /// </summary>
    public bool useActiveMenuIndexx = true;
    private int menuIndex;

    [Header("Menu Entries")]
    public List<MenuEntry> menuEntries = new List<MenuEntry>();
    /// <summary>
    /// Seconds between confirming and LoadMenuEntry for non-toggle entries; toggle entries load at
    /// once.
    /// </summary>
    public float timeToLoadMenuEntry = 1.0f;
    public bool pressEscapeToDestroyMenu = false;

    [Header("Navigation Settings")]
    public bool navigationEnabled = true;
	/// <summary>
	/// Holding a direction steps once per 0.2 seconds of unscaled time.
	/// </summary>
	private float repeatDelay = 0.2f;
	private float repeatTime;

    [Header("Indicator Settings")]
    public GameObject menuIndicator;
    public bool animateIndicator = false;

    [Header("Audio Settings")]
    public AudioSource menuMove;
    public AudioSource menuEnter;

    [Header("Who Control")] 
    public Player.PlayerNumber playerNumber = Player.PlayerNumber.One;

    /// <summary>
    /// Set by PerformMenuEntryAction and cleared by LoadMenuEntry; while set, navigation and
    /// confirm are skipped and the selected entry blinks instead.
    /// </summary>
    [HideInInspector] public bool loading = false;
    /// <summary>
    /// Blocks navigation and makes PerformMenuEntryAction return early; this class only ever sets
    /// it.
    /// </summary>
    [HideInInspector] public bool selectionLocked;

    private float timeForNextBlink;
	/// <summary>
	/// 0.0625 seconds per visibility flip gives 16 flips per second while loading.
	/// </summary>
	private float timeBetweenBlinks = 0.0625f;

    /// <summary>
    /// Index of the selected entry in menuEntries; it starts at 0, and every lookup assumes it lies
    /// within the list.
    /// </summary>
    private int activeMenuEntryIndex;

    /// <summary>
    /// These flags are only used to reset repeatTime when no direction is held.
    /// </summary>
    bool keyUpPressed, keyDownPressed, keyLeftPressed, keyRightPressed;
    Vector2 input;

    private void Update()
    {
        // While the overlay is up, the whole update is skipped, including indicator placement.
        if (FacepunchSteamworks.overlayActive)
        {
            return;
        }

        // Ignores the menu completely while a controller is being mapped.
        if (Globals.mappingController)
        {
            return;
        }

        if (!useActiveMenuIndexx || menuIndex == activeMenuIndex || playerNumber == Player.PlayerNumber.Two)
        {
            // During a fade no input is read, but the indicator below still follows the selection.
            if (!Globals.fading)
            {
                if (loading)
                {
                    if (timeForNextBlink > 0.0f)
                    {
                        // Unscaled time keeps the blink running even when Time.timeScale is zero.
                        timeForNextBlink -= Time.unscaledDeltaTime;
                    }
                    else
                    {
                        timeForNextBlink = timeBetweenBlinks;

                        // Flips the first text mesh if there is one, otherwise the whole entry
                        // object; LoadMenuEntry forces it visible again afterwards.
                        if (menuEntries[activeMenuEntryIndex].textMeshes.Length > 0 && menuEntries[activeMenuEntryIndex].textMeshes[0])
                        {                            
                            menuEntries[activeMenuEntryIndex].textMeshes[0].gameObject.SetActive(!menuEntries[activeMenuEntryIndex].textMeshes[0].gameObject.activeSelf);
                        }
                        else
                        {
                            menuEntries[activeMenuEntryIndex].gameObject.SetActive(!menuEntries[activeMenuEntryIndex].gameObject.activeSelf);
                        }
                    }
                }
                else
                {
                    if (navigationEnabled && !selectionLocked)
                    {
                        ReadInput();

                        if (repeatTime > 0.0f)
                        {
                            repeatTime -= Time.unscaledDeltaTime;
                        }

                        keyUpPressed = input.y > 0.0f;
                        keyDownPressed = input.y < 0.0f;
                        keyLeftPressed = input.x < 0.0f;
                        keyRightPressed = input.x > 0.0f;

                        if (!keyUpPressed && !keyDownPressed && !keyLeftPressed && !keyRightPressed)
                        {
                            // Releasing every direction clears the delay, so the next press acts
                            // on the same frame.
                            repeatTime = 0.0f;
                        }

                        if (input.y > 0.0f && repeatTime <= 0.0f)
                        {
                            // A neighbour link wins over the entry's up action. The up and down
                            // actions play no sound here, while link moves get the move sound from
                            // UpdateMenu.
                            if (menuEntries[activeMenuEntryIndex].menuEntryUp != null)
                            {
                                activeMenuEntryIndex = menuEntries.IndexOf(menuEntries[activeMenuEntryIndex].menuEntryUp);
                                UpdateMenu();
                                repeatTime = repeatDelay;
                            }
                            else if (menuEntries[activeMenuEntryIndex].upDownActionHolder && menuEntries[activeMenuEntryIndex].upActionName != "")
                            {
                                menuEntries[activeMenuEntryIndex].upDownActionHolder.SendMessage(menuEntries[activeMenuEntryIndex].upActionName);
                                repeatTime = repeatDelay;
                            }
                        }

                        if (input.y < 0.0f && repeatTime <= 0.0f)
                        {
                            if (menuEntries[activeMenuEntryIndex].menuEntryDown != null)
                            {
                                activeMenuEntryIndex = menuEntries.IndexOf(menuEntries[activeMenuEntryIndex].menuEntryDown);
                                UpdateMenu();
                                repeatTime = repeatDelay;
                            }
                            else if (menuEntries[activeMenuEntryIndex].upDownActionHolder && menuEntries[activeMenuEntryIndex].downActionName != "")
                            {
                                menuEntries[activeMenuEntryIndex].upDownActionHolder.SendMessage(menuEntries[activeMenuEntryIndex].downActionName);
                                repeatTime = repeatDelay;
                            }
                        }

                        // A diagonal acts only once per step: with up and right held, the up move
                        // sets repeatTime to 0.2, so this check and the right one fail on that
                        // frame.
                        if (input.x < 0.0f && repeatTime <= 0.0f)
                        {
                            if (menuEntries[activeMenuEntryIndex].menuEntryLeft != null)
                            {
                                activeMenuEntryIndex = menuEntries.IndexOf(menuEntries[activeMenuEntryIndex].menuEntryLeft);
                                UpdateMenu();
                                repeatTime = repeatDelay;
                            }
                            else if (menuEntries[activeMenuEntryIndex].leftRightActionHolder && menuEntries[activeMenuEntryIndex].leftActionName != "")
                            {
                                menuEntries[activeMenuEntryIndex].leftRightActionHolder.SendMessage(menuEntries[activeMenuEntryIndex].leftActionName);
                                repeatTime = repeatDelay;

                                if (menuMove && Globals.soundsMasterVolume > 0)
                                {
                                    menuMove.Play();
                                }
                            }
                        }

                        if (input.x > 0.0f && repeatTime <= 0.0f)
                        {
                            if (menuEntries[activeMenuEntryIndex].menuEntryRight != null)
                            {
                                activeMenuEntryIndex = menuEntries.IndexOf(menuEntries[activeMenuEntryIndex].menuEntryRight);
                                UpdateMenu();
                                repeatTime = repeatDelay;
                            }
                            else if (menuEntries[activeMenuEntryIndex].leftRightActionHolder && menuEntries[activeMenuEntryIndex].rightActionName != "")
                            {
                                menuEntries[activeMenuEntryIndex].leftRightActionHolder.SendMessage(menuEntries[activeMenuEntryIndex].rightActionName);
                                repeatTime = repeatDelay;

                                if (menuMove && Globals.soundsMasterVolume > 0)
                                {
                                    menuMove.Play();
                                }
                            }
                        }
                    }

                    // Confirm and cancel are read even when navigation is disabled; a locked
                    // selection is stopped inside PerformMenuEntryAction.
                    if (playerNumber == Player.PlayerNumber.One)
                    {
                        if (Input.GetKeyDown(KeyCode.Return) || MyInputManager.instance.GetConfirmButtonDown(playerNumber))
                        {
                            PerformMenuEntryAction();
                        }

                        // Cancel removes the menu only when pressEscapeToDestroyMenu is set;
                        // otherwise the press is ignored.
                        if ((Input.GetKeyDown(KeyCode.Escape) || MyInputManager.instance.GetCancelButtonDown(playerNumber)) && pressEscapeToDestroyMenu)
                        {
                            Destroy(gameObject);
                        }
                    }

                    else if (playerNumber == Player.PlayerNumber.Two)
                    {
                        if (MyInputManager.instance.GetConfirmButtonDown(playerNumber))
                        {
                            PerformMenuEntryAction();
                        }

                        if (MyInputManager.instance.GetCancelButtonDown(playerNumber) && pressEscapeToDestroyMenu)
                        {
                            Destroy(gameObject);
                        }
                    }

                    else if (playerNumber == Player.PlayerNumber.Both)
                    {
                        // A shared menu takes confirm and cancel through the Globals helpers
                        // rather than a single player's buttons.
                        if (Globals.ConfirmKeyDown())
                        {
                            PerformMenuEntryAction();
                        }

                        if (Globals.CancelKeyDown() && pressEscapeToDestroyMenu)
                        {
                            Destroy(gameObject);
                        }                   
                    }
                }
            }
        }

        // Runs after any early exit above has been passed, so a menu that is not on top still
        // keeps its indicator on its own selection.
        if (menuIndicator)
        {
            if (animateIndicator)
            {
                // A factor of 10 × delta eases the indicator in; at 60 frames per second it covers
                // about 17% of the remaining distance each frame.
                menuIndicator.transform.position = Vector3.Lerp(menuIndicator.transform.position, menuEntries[activeMenuEntryIndex].transform.position + menuEntries[activeMenuEntryIndex].indicatorPositionOffset, 10.0f * Time.unscaledDeltaTime);
            }
            else
            {
                menuIndicator.transform.position = menuEntries[activeMenuEntryIndex].transform.position + menuEntries[activeMenuEntryIndex].indicatorPositionOffset;
            }
        }
    }

    void ReadInput()
    {
        // Cleared every frame. For Both, player one is read first and player two only fills input
        // when player one gave none.
        input = Vector2.zero;

        if (playerNumber == Player.PlayerNumber.Both)
        {
            ReadInputPlayer01();
            ReadInputPlayer02();
        }
        else if (playerNumber == Player.PlayerNumber.One)
        {
            ReadInputPlayer01();
        }
        else if (playerNumber == Player.PlayerNumber.Two)
        {
            ReadInputPlayer02();
        }
    }

    void ReadInputPlayer01()
    {
        // Arrow keys are summed, so holding up and down together cancels to zero and falls through
        // to the axes.
        if (input == Vector2.zero)
        {
            if (Input.GetKey(KeyCode.UpArrow))
            {
                input.y += 1;
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                input.y += -1;
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                input.x += -1;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                input.x += 1;
            }
        }

        if (input == Vector2.zero)
        {
            // Player one's axes are used only when the arrow keys give no net direction.
            input = new Vector2(MyInputManager.instance.GetHorizontalAxis(Player.PlayerNumber.One, false), MyInputManager.instance.GetVerticalAxis(Player.PlayerNumber.One, false));
        }
    }

    void ReadInputPlayer02()
    {
        if (input == Vector2.zero)
        {
            input = new Vector2(MyInputManager.instance.GetHorizontalAxis(Player.PlayerNumber.Two, false), MyInputManager.instance.GetVerticalAxis(Player.PlayerNumber.Two, false));
        }
    }

    /// <summary>
    /// Plays the move sound unless told not to, recolours every entry as active or inactive, and
    /// places the indicator directly unless it is animated. Animated placement happens in Update.
    /// Then it sends the entry's on-select message with its parameter.
    /// </summary>
    private void UpdateMenu(bool executeOnSelectAction = true, bool playSounds = true)
    {
        if (playSounds && menuMove && Globals.soundsMasterVolume > 0)
        {
            menuMove.Play();
        }

        foreach (MenuEntry menuEntry in menuEntries)
        {
            // The selected entry is found by comparing each entry's list position with
            // activeMenuEntryIndex.
            if (menuEntries.IndexOf(menuEntry) == activeMenuEntryIndex)
            {
                foreach (TextMesh textMesh in menuEntry.textMeshes)
                {
                    if (textMesh)
                    {
                        textMesh.color = menuEntry.activeColor;
                    }
                }

                if (!animateIndicator && menuIndicator)
                {
                    menuIndicator.transform.position = menuEntry.transform.position + menuEntry.indicatorPositionOffset;
                }
            }
            else
            {
                foreach (TextMesh textMesh in menuEntry.textMeshes)
                {
                    if (textMesh)
                    {
                        textMesh.color = menuEntry.inactiveColor;
                    }
                }
            }	                
        }

        // executeOnSelectAction lets SetActiveMenuEntryIndex change the selection without firing
        // the entry's on-select message.
        if (executeOnSelectAction && menuEntries[activeMenuEntryIndex].onSelectActionHolder && menuEntries[activeMenuEntryIndex].onSelectActionName != "")
        {
            menuEntries[activeMenuEntryIndex].onSelectActionHolder.SendMessage(menuEntries[activeMenuEntryIndex].onSelectActionName, menuEntries[activeMenuEntryIndex].onSelectActionParameter);
        }
    }

    /// <summary>
    /// Public so Invoker can call it after the delay. PerformMenuEntryAction has already checked
    /// actionHolder and actionName before scheduling it.
    /// </summary>
    public void LoadMenuEntry()
    {
        loading = false;

        if (menuEntries[activeMenuEntryIndex].textMeshes.Length > 0 && menuEntries[activeMenuEntryIndex].textMeshes[0])
        {                            
            menuEntries[activeMenuEntryIndex].textMeshes[0].gameObject.SetActive(true);
        }
        else
        {
            menuEntries[activeMenuEntryIndex].gameObject.SetActive(true);
        }

        menuEntries[activeMenuEntryIndex].actionHolder.SendMessage(menuEntries[activeMenuEntryIndex].actionName, menuEntries[activeMenuEntryIndex].actionParameter);
    }

    public void PerformMenuEntryAction()
    {
        if (selectionLocked)
        {
            return;
        }

        if (menuEntries[activeMenuEntryIndex].actionHolder && menuEntries[activeMenuEntryIndex].actionName != "")
        {
            // Entries flagged loadOnlyWithParameterSet do nothing until a parameter is filled in.
            if (menuEntries[activeMenuEntryIndex].actionParameter == "" && menuEntries[activeMenuEntryIndex].loadOnlyWithParameterSet)
            {
                return;
            }
            // From here the menu stops navigating and blinks the entry until LoadMenuEntry runs.
            loading = true;

            // Plays the enter sound for non-toggles and for toggles that ask for it; other toggles
            // get the move sound.
            if (!menuEntries[activeMenuEntryIndex].isToggle || (menuEntries[activeMenuEntryIndex].isToggle && menuEntries[activeMenuEntryIndex].playMenuSelectSoundWhenToggle))
            {
                if (menuEnter && Globals.soundsMasterVolume > 0)
                {
                    menuEnter.Play();
                }
            }                
            else
            {
                if (menuMove && Globals.soundsMasterVolume > 0)
                {
                    menuMove.Play();
                }
            }

            // A toggle entry can lock the whole menu after it is chosen.
            if (menuEntries[activeMenuEntryIndex].isToggle && menuEntries[activeMenuEntryIndex].selectionLocked)
            {
                selectionLocked = true;
            }

            // With the default 1.0 second, a non-toggle entry blinks through about 16 flips before
            // its action is sent; toggles pass 0 and skip the wait.
            Invoker.InvokeDelayed(LoadMenuEntry, menuEntries[activeMenuEntryIndex].isToggle ? 0.0f : timeToLoadMenuEntry);
        }
    }

    public int GetActiveMenuEntryIndex()
    {
        return activeMenuEntryIndex;
    }

    /// <summary>
    /// Uses the index as given, plays no sound, and runs the on-select message only if asked to.
    /// </summary>
    public void SetActiveMenuEntryIndex(int activeMenuEntryIndex, bool executeOnSelectAction = true)
    {
        this.activeMenuEntryIndex = activeMenuEntryIndex;
        UpdateMenu(executeOnSelectAction, false);
    }

    void OnEnable()
    {
        activeMenuIndex++;
        // Claims the slot just above the previously newest menu, which makes this menu the one
        // that reacts to input.
        menuIndex = activeMenuIndex;
    }

    void OnDisable()
    {
        // Only the menu on top gives its slot back, so a menu disabled below an open submenu leaves
        // the submenu steering.
        if (menuIndex == activeMenuIndex)
        {
            activeMenuIndex--;
        }
    }
}
