/*
 * Lets one player rebind joystick controls from an in-game menu and shows each binding as readable
 * text. A menu entry handler calls MapKey, which disables the Menu component and sets
 * readingInput. While readingInput is set, Update checks each frame for Escape, then for any raw
 * joystick axis pushed past half travel, then for any key whose name contains "Joystick". The
 * first match is passed to InputType.SaveInputAction under a P1 or P2 key chosen by playerNumber,
 * and its label is rewritten. The Menu stays disabled until every key is released, and
 * LoadJoystickMapping and MenuEntryRestoreDeafults fill all thirteen labels at once.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class MenuOptionsSetJoystick : MonoBehaviour
{
    [Header("Menu Settings")]
    public Menu menuOptionsSetJoystick;
    public Menu menuOptions;
    public TextMesh textTitle;
    public SpriteRenderer textTitleBackground;

    [Header("Other References")]
    public MenuOptionsSetJoystick menuOptionsSetJoystick2;
    public MenuOptions menuOptions2;
    public GameObject joystickOptionsControllerInstructions;
    /// <summary>
    /// True from MapKey until a binding is captured or Escape cancels it; while set, Update polls
    /// devices instead of handling Back.
    /// </summary>
    private bool readingInput;
    /// <summary>
    /// Set when capture ends; the Menu is enabled again only once Input.anyKey is false, so the
    /// press that made the binding cannot also drive the menu.
    /// </summary>
    private bool pendingMenuReenable;
    /// <summary>
    /// Action being rebound; None when no capture is active, so Update's if-chains change nothing.
    /// </summary>
    private MappingKey mappingKey;

    [Header("Player Settings")]
    public Player.PlayerNumber playerNumber;

    [Header("Movement Settings")]
    public TextMesh textArrowUpValue;
    public TextMesh textArrowDownValue;
    public TextMesh textArrowLeftValue;
    public TextMesh textArrowRightValue;

    [Header("Action Settings")]
    public TextMesh textAimLockValue;
    public TextMesh textFireSubWeaponValue;
    public TextMesh textFireValue;
    public TextMesh textJumpValue;

    [Header("Weapon Select")]
    public TextMesh textPreviousWeaponValue;
    public TextMesh textNextWeaponValue;

    [Header("Menu Navigation")]
    public TextMesh textPauseResumeValue;
    public TextMesh textConfirmValue;
    public TextMesh textCancelValue;

    /// <summary>
    /// Cached in Start; MapKey and Update dereference it, so both rely on a Menu component on the
    /// same GameObject.
    /// </summary>
    private Menu menu;
    /// <summary>
    /// Last raw axis value read by the scan in Update; its sign becomes the stored axisSignal and
    /// the label's leading "+" or "-".
    /// </summary>
    private float input;
    /// <summary>
    /// Label text shown before capture began; Escape puts it back, since nothing has been saved at
    /// that point.
    /// </summary>
    private string previousKeyName;
    /// <summary>
    /// Axis name built on each scan step; when a hit returns from Update it still holds the axis
    /// that triggered.
    /// </summary>
    private string mappingAxisName;

    private void Start()
    {
        // Runs before the first Update, so menu is set before any handler or Update uses it.
        menu = GetComponent<Menu>();
    }

    private void Update()
    {
        if (readingInput)
        {
            // Escape is checked before any device scan, so cancelling wins even if a joystick
            // input arrives on the same frame.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Cancelling also waits for all keys to be released before re-enabling the Menu,
                // the same as a successful capture.
                pendingMenuReenable = true;
                readingInput = false;

                // Only the label is restored here; no InputType call is made, so the stored
                // binding is unchanged.
                if (mappingKey == MappingKey.ArrowUp)
                {
                    textArrowUpValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.ArrowDown)
                {
                    textArrowDownValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.ArrowLeft)
                {
                    textArrowLeftValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.ArrowRight)
                {
                    textArrowRightValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.AimLock)
                {
                    textAimLockValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.FireSubWeapon)
                {
                    textFireSubWeaponValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.Fire)
                {
                    textFireValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.Jump)
                {
                    textJumpValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.PreviousWeapon)
                {
                    textPreviousWeaponValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.NextWeapon)
                {
                    textNextWeaponValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.PauseResume)
                {
                    textPauseResumeValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.Confirm)
                {
                    textConfirmValue.text = previousKeyName;
                }
                else if (mappingKey == MappingKey.Cancel)
                {
                    textCancelValue.text = previousKeyName;
                }
                // Clearing the action ends this capture; a new one starts only through another
                // MapKey call.
                mappingKey = MappingKey.None;

                // Returning skips the axis and button scans, so the cancelled capture cannot be
                // completed later in this frame.
                return;
            }

            // Checks 16 joysticks by 28 axes, 448 Input.GetAxisRaw calls per frame while
            // capturing. Input.GetAxisRaw throws for an axis name the project's input settings do
            // not define, so every "Joy{i}Axis{j}" name must exist there.
            for (int i = 1; i <= 16; i++)
            {
                for (int j = 1; j <= 28; j++)
                {
                    mappingAxisName = string.Format("Joy{0}Axis{1}", i, j);

                    input = Input.GetAxisRaw(mappingAxisName);
                    // Values within plus or minus 0.5 are ignored as resting noise. For example,
                    // 0.3 is skipped, while -0.8 is captured as the negative direction of that
                    // axis.
                    if (input < -0.5f || input > 0.5f)
                    {
                        // Capture ends before the label is written, and the return below stops the
                        // rest of the scan, so only the first axis past the threshold is bound.
                        pendingMenuReenable = true;
                        readingInput = false;

                        if (mappingKey == MappingKey.ArrowUp)
                        {
                            // Example: Joy1Axis2 read at -0.9 while mapping up for player one is
                            // stored under JoystickInputP1.verticalPositiveAxis with sign -1. The
                            // label becomes "- Joy1 Axis2".
                            textArrowUpValue.text = SaveAxisButtonMapping("JoystickInputP1.verticalPositiveAxis", "JoystickInputP2.verticalPositiveAxis", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.ArrowDown)
                        {
                            textArrowDownValue.text = SaveAxisButtonMapping("JoystickInputP1.verticalNegativeAxis", "JoystickInputP2.verticalNegativeAxis", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.ArrowLeft)
                        {
                            textArrowLeftValue.text = SaveAxisButtonMapping("JoystickInputP1.horizontalNegativeAxis", "JoystickInputP2.horizontalNegativeAxis", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.ArrowRight)
                        {
                            textArrowRightValue.text = SaveAxisButtonMapping("JoystickInputP1.horizontalPositiveAxis", "JoystickInputP2.horizontalPositiveAxis", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.AimLock)
                        {
                            textAimLockValue.text = SaveAxisButtonMapping("JoystickInputP1.aimLock", "JoystickInputP2.aimLock", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.FireSubWeapon)
                        {
                            textFireSubWeaponValue.text = SaveAxisButtonMapping("JoystickInputP1.fireSubWeapon", "JoystickInputP2.fireSubWeapon", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.Fire)
                        {
                            textFireValue.text = SaveAxisButtonMapping("JoystickInputP1.fire", "JoystickInputP2.fire", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.Jump)
                        {
                            textJumpValue.text = SaveAxisButtonMapping("JoystickInputP1.jump", "JoystickInputP2.jump", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.PreviousWeapon)
                        {
                            textPreviousWeaponValue.text = SaveAxisButtonMapping("JoystickInputP1.previousWeapon", "JoystickInputP2.previousWeapon", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.NextWeapon)
                        {
                            textNextWeaponValue.text = SaveAxisButtonMapping("JoystickInputP1.nextWeapon", "JoystickInputP2.nextWeapon", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.PauseResume)
                        {
                            textPauseResumeValue.text = SaveAxisButtonMapping("JoystickInputP1.pauseResume", "JoystickInputP2.pauseResume", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.Confirm)
                        {
                            textConfirmValue.text = SaveAxisButtonMapping("JoystickInputP1.confirm", "JoystickInputP2.confirm", mappingAxisName, input);
                        }
                        else if (mappingKey == MappingKey.Cancel)
                        {
                            textCancelValue.text = SaveAxisButtonMapping("JoystickInputP1.cancel", "JoystickInputP2.cancel", mappingAxisName, input);
                        }
                        // Reset before returning so later frames, which go through the else
                        // branch, see no active capture.
                        mappingKey = MappingKey.None;

                        return;
                    }
                }
                // A hit returns from Update, so reaching this point means joystick i moved no
                // axis; readingInput is still set, and the scan moves on to the next joystick.
                if (readingInput) continue;
                break;
            }

            // Reached only when no axis crossed the threshold, because an axis hit has already
            // returned.
            if (readingInput)
            {
                // A new KeyCode is KeyCode.None, and GetKeyDown leaves it unchanged when nothing
                // was pressed this frame.
                KeyCode keyCode = new KeyCode();
                GetKeyDown(ref keyCode);

                // Only key names containing "Joystick" are accepted, such as JoystickButton0 or
                // Joystick1Button3. Keyboard and mouse presses are ignored and capture continues
                // on the next frame.
                if (keyCode != KeyCode.None && keyCode.ToString().Contains("Joystick"))
                {
                    pendingMenuReenable = true;
                    readingInput = false;

                    if (mappingKey == MappingKey.ArrowUp)
                    {
                        // Example: Joystick1Button3 becomes "Joy1Button3" and then " Joy1
                        // Button3". The regex also puts a space before the first capital, so
                        // button labels start with a space.
                        textArrowUpValue.text = SaveAxisButtonMapping("JoystickInputP1.verticalPositiveAxis", "JoystickInputP2.verticalPositiveAxis", keyCode);
                    }
                    else if (mappingKey == MappingKey.ArrowDown)
                    {
                        textArrowDownValue.text = SaveAxisButtonMapping("JoystickInputP1.verticalNegativeAxis", "JoystickInputP2.verticalNegativeAxis", keyCode);
                    }
                    else if (mappingKey == MappingKey.ArrowLeft)
                    {
                        textArrowLeftValue.text = SaveAxisButtonMapping("JoystickInputP1.horizontalNegativeAxis", "JoystickInputP2.horizontalNegativeAxis", keyCode);
                    }
                    else if (mappingKey == MappingKey.ArrowRight)
                    {
                        textArrowRightValue.text = SaveAxisButtonMapping("JoystickInputP1.horizontalPositiveAxis", "JoystickInputP2.horizontalPositiveAxis", keyCode);
                    }
                    else if (mappingKey == MappingKey.AimLock)
                    {
                        textAimLockValue.text = SaveAxisButtonMapping("JoystickInputP1.aimLock", "JoystickInputP2.aimLock", keyCode);
                    }
                    else if (mappingKey == MappingKey.FireSubWeapon)
                    {
                        textFireSubWeaponValue.text = SaveAxisButtonMapping("JoystickInputP1.fireSubWeapon", "JoystickInputP2.fireSubWeapon", keyCode);
                    }
                    else if (mappingKey == MappingKey.Fire)
                    {
                        textFireValue.text = SaveAxisButtonMapping("JoystickInputP1.fire", "JoystickInputP2.fire", keyCode);
                    }
                    else if (mappingKey == MappingKey.Jump)
                    {
                        textJumpValue.text = SaveAxisButtonMapping("JoystickInputP1.jump", "JoystickInputP2.jump", keyCode);
                    }
                    else if (mappingKey == MappingKey.PreviousWeapon)
                    {
                        textPreviousWeaponValue.text = SaveAxisButtonMapping("JoystickInputP1.previousWeapon", "JoystickInputP2.previousWeapon", keyCode);
                    }
                    else if (mappingKey == MappingKey.NextWeapon)
                    {
                        textNextWeaponValue.text = SaveAxisButtonMapping("JoystickInputP1.nextWeapon", "JoystickInputP2.nextWeapon", keyCode);
                    }
                    else if (mappingKey == MappingKey.PauseResume)
                    {
                        textPauseResumeValue.text = SaveAxisButtonMapping("JoystickInputP1.pauseResume", "JoystickInputP2.pauseResume", keyCode);
                    }
                    else if (mappingKey == MappingKey.Confirm)
                    {
                        textConfirmValue.text = SaveAxisButtonMapping("JoystickInputP1.confirm", "JoystickInputP2.confirm", keyCode);
                    }
                    else if (mappingKey == MappingKey.Cancel)
                    {
                        textCancelValue.text = SaveAxisButtonMapping("JoystickInputP1.cancel", "JoystickInputP2.cancel", keyCode);
                    }
                    // No return is needed, because this is the last step of the capturing branch.
                    mappingKey = MappingKey.None;
                }
            }
        }
        else
        {
            // Keys held from the capturing press keep the Menu disabled. It is enabled on the
            // first frame with nothing held, once per capture.
            if (pendingMenuReenable && !Input.anyKey)
            {
                pendingMenuReenable = false;
                menu.enabled = true;
            }

            // Cancel leaves this screen only when no fade is running and the menu is not loading.
            // This check also runs while the Menu is still waiting to be re-enabled.
            if (!Globals.fading && !menu.loading && Globals.CancelKeyDown())
            {
                Back();
            }
        }
    }

    /// <summary>
    /// Tests every KeyCode value with Input.GetKeyDown. If several went down this frame, the one
    /// found last in enumeration order wins. If none did, keyCode keeps the caller's value.
    /// </summary>
    private void GetKeyDown(ref KeyCode keyCode)
    {
        foreach (KeyCode candidate in Enum.GetValues(typeof(KeyCode)))
        {
            if (Input.GetKeyDown(candidate))
            {
                keyCode = candidate;
            }
        }
    }

    /// <summary>
    /// Each MenuEntryMapKey handler follows the same pattern: start capture for one action,
    /// remember the current label for Escape, and show "..." until Update replaces it.
    /// </summary>
    public void MenuEntryMapKeyUp()
    {
        MapKey(MappingKey.ArrowUp);
        previousKeyName = textArrowUpValue.text;
        textArrowUpValue.text = "...";
    }

    public void MenuEntryMapKeyDown()
    {
        MapKey(MappingKey.ArrowDown);
        previousKeyName = textArrowDownValue.text;
        textArrowDownValue.text = "...";
    }

    public void MenuEntryMapKeyLeft()
    {
        MapKey(MappingKey.ArrowLeft);
        previousKeyName = textArrowLeftValue.text;
        textArrowLeftValue.text = "...";
    }

    /// <summary>
    /// Same pattern for the right direction, which is stored as the positive horizontal axis.
    /// </summary>
    public void MenuEntryMapKeyRight()
    {

        MapKey(MappingKey.ArrowRight);
        previousKeyName = textArrowRightValue.text;
        textArrowRightValue.text = "...";
    }

    public void MenuEntryMapKeyAimLock()
    {
        MapKey(MappingKey.AimLock);
        previousKeyName = textAimLockValue.text;
        textAimLockValue.text = "...";
    }

    public void MenuEntryMapKeyFireSubWeapon()
    {
        MapKey(MappingKey.FireSubWeapon);
        previousKeyName = textFireSubWeaponValue.text;
        textFireSubWeaponValue.text = "...";
    }

    public void MenuEntryMapKeyFire()
    {
        MapKey(MappingKey.Fire);
        previousKeyName = textFireValue.text;
        textFireValue.text = "...";
    }

    public void MenuEntryMapKeyJump()
    {
        MapKey(MappingKey.Jump);
        previousKeyName = textJumpValue.text;
        textJumpValue.text = "...";
    }

    public void MenuEntryMapKeyPreviousWeapon()
    {
        MapKey(MappingKey.PreviousWeapon);
        previousKeyName = textPreviousWeaponValue.text;
        textPreviousWeaponValue.text = "...";
    }

    public void MenuEntryMapKeyNextWeapon()
    {
        MapKey(MappingKey.NextWeapon);
        previousKeyName = textNextWeaponValue.text;
        textNextWeaponValue.text = "...";
    }

    public void MenuEntryMapKeyPauseResume()
    {
        MapKey(MappingKey.PauseResume);
        previousKeyName = textPauseResumeValue.text;
        textPauseResumeValue.text = "...";
    }

    public void MenuEntryMapKeyConfirm()
    {
        MapKey(MappingKey.Confirm);
        previousKeyName = textConfirmValue.text;
        textConfirmValue.text = "...";
    }

    /// <summary>
    /// Same pattern for Cancel; capturing a joystick key here rebinds the menu's cancel action for
    /// this player.
    /// </summary>
    public void MenuEntryMapKeyCancel()
    {
        MapKey(MappingKey.Cancel);

        previousKeyName = textCancelValue.text;
        textCancelValue.text = "...";
    }

    /// <summary>
    /// Saves the default action for all thirteen bindings of the current player through
    /// RestoreAxisButtonDefault and refreshes each label. The other player's bindings are not
    /// touched. If playerNumber is neither One nor Two, nothing happens.
    /// </summary>
    public void MenuEntryRestoreDeafults()
    {
        if (playerNumber == Player.PlayerNumber.One)
        {
            // Axis defaults are labelled with a sign and an axis name, button defaults with a
            // KeyCode name, as chosen in RestoreAxisButtonDefault.
            textArrowUpValue.text = RestoreAxisButtonDefault("JoystickInputP1.verticalPositiveAxis", InputType.defaultPlayer01JoystickVerticalPositiveAxisName);
            textArrowDownValue.text = RestoreAxisButtonDefault("JoystickInputP1.verticalNegativeAxis", InputType.defaultPlayer01JoystickVerticalNegativeAxisName);
            textArrowLeftValue.text = RestoreAxisButtonDefault("JoystickInputP1.horizontalNegativeAxis", InputType.defaultPlayer01JoystickHorizontalNegativeAxisName);
            textArrowRightValue.text = RestoreAxisButtonDefault("JoystickInputP1.horizontalPositiveAxis", InputType.defaultPlayer01JoystickHorizontalPositiveAxisName);

            textAimLockValue.text = RestoreAxisButtonDefault("JoystickInputP1.aimLock", InputType.defaultPlayer01JoystickButtonAimLock);
            textFireSubWeaponValue.text = RestoreAxisButtonDefault("JoystickInputP1.fireSubWeapon", InputType.defaultPlayer01JoystickButtonSpecial);
            textFireValue.text = RestoreAxisButtonDefault("JoystickInputP1.fire", InputType.defaultPlayer01JoystickButtonFire);
            textJumpValue.text = RestoreAxisButtonDefault("JoystickInputP1.jump", InputType.defaultPlayer01JoystickButtonJump);

            textPreviousWeaponValue.text = RestoreAxisButtonDefault("JoystickInputP1.previousWeapon", InputType.defaultPlayer01JoystickButtonPreviousWeapon);
            textNextWeaponValue.text = RestoreAxisButtonDefault("JoystickInputP1.nextWeapon", InputType.defaultPlayer01JoystickButtonNextWeapon);

            textPauseResumeValue.text = RestoreAxisButtonDefault("JoystickInputP1.pauseResume", InputType.defaultPlayer01JoystickButtonPauseResume);
            textConfirmValue.text = RestoreAxisButtonDefault("JoystickInputP1.confirm", InputType.defaultPlayer01JoystickButtonConfirm);
            textCancelValue.text = RestoreAxisButtonDefault("JoystickInputP1.cancel", InputType.defaultPlayer01JoystickButtonCancel);
        }
        else if (playerNumber == Player.PlayerNumber.Two)
        {
            textArrowUpValue.text = RestoreAxisButtonDefault("JoystickInputP2.verticalPositiveAxis", InputType.defaultPlayer02JoystickVerticalPositiveAxisName);
            textArrowDownValue.text = RestoreAxisButtonDefault("JoystickInputP2.verticalNegativeAxis", InputType.defaultPlayer02JoystickVerticalNegativeAxisName);
            textArrowLeftValue.text = RestoreAxisButtonDefault("JoystickInputP2.horizontalNegativeAxis", InputType.defaultPlayer02JoystickHorizontalNegativeAxisName);
            textArrowRightValue.text = RestoreAxisButtonDefault("JoystickInputP2.horizontalPositiveAxis", InputType.defaultPlayer02JoystickHorizontalPositiveAxisName);

            textAimLockValue.text = RestoreAxisButtonDefault("JoystickInputP2.aimLock", InputType.defaultPlayer02JoystickButtonAimLock);
            textFireSubWeaponValue.text = RestoreAxisButtonDefault("JoystickInputP2.fireSubWeapon", InputType.defaultPlayer02JoystickButtonFireSubWeapon);
            textFireValue.text = RestoreAxisButtonDefault("JoystickInputP2.fire", InputType.defaultPlayer02JoystickButtonFire);
            textJumpValue.text = RestoreAxisButtonDefault("JoystickInputP2.jump", InputType.defaultPlayer02JoystickButtonJump);

            textPreviousWeaponValue.text = RestoreAxisButtonDefault("JoystickInputP2.previousWeapon", InputType.defaultPlayer02JoystickButtonPreviousWeapon);
            textNextWeaponValue.text = RestoreAxisButtonDefault("JoystickInputP2.nextWeapon", InputType.defaultPlayer02JoystickButtonNextWeapon);

            textPauseResumeValue.text = RestoreAxisButtonDefault("JoystickInputP2.pauseResume", InputType.defaultPlayer02JoystickButtonPauseResume);
            textConfirmValue.text = RestoreAxisButtonDefault("JoystickInputP2.confirm", InputType.defaultPlayer02JoystickButtonConfirm);
            textCancelValue.text = RestoreAxisButtonDefault("JoystickInputP2.cancel", InputType.defaultPlayer02JoystickButtonCancel);
        }
    }

    /// <summary>
    /// Sets the title and fills all labels from InputType.LoadInputAction without saving anything.
    /// It must run after playerNumber is set, because both the title suffix and the storage keys
    /// depend on it.
    /// </summary>
    public void LoadJoystickMapping()
    {
        // The player suffix is " 1" for player one and " 2" for any other value.
        textTitle.text = StringLocalization.GetLocalizedString("[SET_CONTROLLER_PLAYER]", StringLocalization.CharacterCasing.Upper) + (playerNumber == Player.PlayerNumber.One ? " 1" : " 2");
        // Background width grows with title length at 0.5 per character plus 3, and its height is
        // kept. For example, a 20-character title gives a width of 13.
        textTitleBackground.size = new Vector2(textTitle.text.Length * 0.5f + 3f, textTitleBackground.size.y);

        if (playerNumber == Player.PlayerNumber.One)
        {
            // Each call passes the storage key and the matching default action; LoadInputAction
            // decides which of the two the label reflects.
            textArrowUpValue.text = LoadAxisButtonMapping("JoystickInputP1.verticalPositiveAxis", InputType.defaultPlayer01JoystickVerticalPositiveAxisName);
            textArrowDownValue.text = LoadAxisButtonMapping("JoystickInputP1.verticalNegativeAxis", InputType.defaultPlayer01JoystickVerticalNegativeAxisName);
            textArrowLeftValue.text = LoadAxisButtonMapping("JoystickInputP1.horizontalNegativeAxis", InputType.defaultPlayer01JoystickHorizontalNegativeAxisName);
            textArrowRightValue.text = LoadAxisButtonMapping("JoystickInputP1.horizontalPositiveAxis", InputType.defaultPlayer01JoystickHorizontalPositiveAxisName);

            textAimLockValue.text = LoadAxisButtonMapping("JoystickInputP1.aimLock", InputType.defaultPlayer01JoystickButtonAimLock);
            textFireSubWeaponValue.text = LoadAxisButtonMapping("JoystickInputP1.fireSubWeapon", InputType.defaultPlayer01JoystickButtonSpecial);
            textFireValue.text = LoadAxisButtonMapping("JoystickInputP1.fire", InputType.defaultPlayer01JoystickButtonFire);
            textJumpValue.text = LoadAxisButtonMapping("JoystickInputP1.jump", InputType.defaultPlayer01JoystickButtonJump);

            textPreviousWeaponValue.text = LoadAxisButtonMapping("JoystickInputP1.previousWeapon", InputType.defaultPlayer01JoystickButtonPreviousWeapon);
            textNextWeaponValue.text = LoadAxisButtonMapping("JoystickInputP1.nextWeapon", InputType.defaultPlayer01JoystickButtonNextWeapon);

            textPauseResumeValue.text = LoadAxisButtonMapping("JoystickInputP1.pauseResume", InputType.defaultPlayer01JoystickButtonPauseResume);
            textConfirmValue.text = LoadAxisButtonMapping("JoystickInputP1.confirm", InputType.defaultPlayer01JoystickButtonConfirm);
            textCancelValue.text = LoadAxisButtonMapping("JoystickInputP1.cancel", InputType.defaultPlayer01JoystickButtonCancel);
        }
        else if (playerNumber == Player.PlayerNumber.Two)
        {
            textArrowUpValue.text = LoadAxisButtonMapping("JoystickInputP2.verticalPositiveAxis", InputType.defaultPlayer02JoystickVerticalPositiveAxisName);
            textArrowDownValue.text = LoadAxisButtonMapping("JoystickInputP2.verticalNegativeAxis", InputType.defaultPlayer02JoystickVerticalNegativeAxisName);
            textArrowLeftValue.text = LoadAxisButtonMapping("JoystickInputP2.horizontalNegativeAxis", InputType.defaultPlayer02JoystickHorizontalNegativeAxisName);
            textArrowRightValue.text = LoadAxisButtonMapping("JoystickInputP2.horizontalPositiveAxis", InputType.defaultPlayer02JoystickHorizontalPositiveAxisName);

            textAimLockValue.text = LoadAxisButtonMapping("JoystickInputP2.aimLock", InputType.defaultPlayer02JoystickButtonAimLock);
            textFireSubWeaponValue.text = LoadAxisButtonMapping("JoystickInputP2.fireSubWeapon", InputType.defaultPlayer02JoystickButtonFireSubWeapon);
            textFireValue.text = LoadAxisButtonMapping("JoystickInputP2.fire", InputType.defaultPlayer02JoystickButtonFire);
            textJumpValue.text = LoadAxisButtonMapping("JoystickInputP2.jump", InputType.defaultPlayer02JoystickButtonJump);

            textPreviousWeaponValue.text = LoadAxisButtonMapping("JoystickInputP2.previousWeapon", InputType.defaultPlayer02JoystickButtonPreviousWeapon);
            textNextWeaponValue.text = LoadAxisButtonMapping("JoystickInputP2.nextWeapon", InputType.defaultPlayer02JoystickButtonNextWeapon);

            textPauseResumeValue.text = LoadAxisButtonMapping("JoystickInputP2.pauseResume", InputType.defaultPlayer02JoystickButtonPauseResume);
            textConfirmValue.text = LoadAxisButtonMapping("JoystickInputP2.confirm", InputType.defaultPlayer02JoystickButtonConfirm);
            textCancelValue.text = LoadAxisButtonMapping("JoystickInputP2.cancel", InputType.defaultPlayer02JoystickButtonCancel);
        }
    }

    /// <summary>
    /// Disabling the Menu stops it from reacting to the input being captured. Setting readingInput
    /// makes the next Update start scanning devices.
    /// </summary>
    private void MapKey(MappingKey _mappingKey)
    {
        menu.enabled = false;
        readingInput = true;
        mappingKey = _mappingKey;
    }

    /// <summary>
    /// Only acts while this screen's Menu is enabled, so repeated cancel presses after the switch
    /// do nothing.
    /// </summary>
    public void Back()
    {
        if (menuOptionsSetJoystick.enabled)
        {
            // Moves the shared LerpTransform toward the options menu and clears the camera's
            // follow target. It then limits the camera to x 0 and y between -8 and 8.
            LerpTransform.instance.SetTargetPosition(menuOptions.transform.position);
            CameraFollowLocalPosition.instance.targetTransform01 = null;
            CameraFollowLocalPosition.instance.minPosition = new Vector2(0f, -8f);
            CameraFollowLocalPosition.instance.maxPosition = new Vector2(0f, 8f);
            // Turning off both set-joystick components stops their Update, so neither polls for
            // cancel or captures input once the options menu is shown.
            menuOptionsSetJoystick.enabled = false;
            menuOptionsSetJoystick2.enabled = menuOptionsSetJoystick.enabled;
            menuOptions.enabled = true;
            menuOptions2.enabled = menuOptions.enabled;
            joystickOptionsControllerInstructions.SetActive(false);
        }
    }

    /// <summary>
    /// Saves the default first and then builds the label from it. Axis actions show a sign plus the
    /// axis name, and an axisSignal of 0 or more gives "+". Button actions show the KeyCode name. A
    /// space is then inserted before every capital letter.
    /// </summary>
    private string RestoreAxisButtonDefault(string axisButtonName, InputAction inputAction)
    {
        InputType.SaveInputAction(axisButtonName, inputAction);

        return Regex.Replace(FormatAxisButtonName(inputAction.actionType == InputAction.ActionType.Axis ? (inputAction.axisSignal < 0f ? "-" : "+") + inputAction.axisName : inputAction.keyCode.ToString()), "[A-Z]", " $0");
    }

    /// <summary>
    /// Builds the label the same way as RestoreAxisButtonDefault, but from the action returned by
    /// InputType.LoadInputAction, and saves nothing.
    /// </summary>
    private string LoadAxisButtonMapping(string axisButtonName, InputAction inputAction)
    {
        InputAction loadedInputAction = InputType.LoadInputAction(axisButtonName, inputAction);

        return Regex.Replace(FormatAxisButtonName(loadedInputAction.actionType == InputAction.ActionType.Axis ? (loadedInputAction.axisSignal < 0f ? "-" : "+") + loadedInputAction.axisName : loadedInputAction.keyCode.ToString()), "[A-Z]", " $0");
    }

    /// <summary>
    /// Mathf.Sign gives 1 for zero or positive values and -1 for negative ones. Input here is
    /// always beyond plus or minus 0.5, so the stored sign matches the "+" or "-" in the label.
    /// </summary>
    private string SaveAxisButtonMapping(string player01ParamName, string player02ParamName, string mappingAxisName, float input)
    {
        InputType.SaveInputAction(playerNumber == Player.PlayerNumber.One ? player01ParamName : player02ParamName, new InputAction() { actionType = InputAction.ActionType.Axis, axisName = mappingAxisName, axisSignal = Mathf.Sign(input) });

        return Regex.Replace(FormatAxisButtonName((input < 0f ? "-" : "+") + mappingAxisName), "[A-Z]", " $0");
    }

    /// <summary>
    /// Stores the key as a Button action without axis fields. The label is the KeyCode name, with
    /// "Joystick" shortened and spaced before capitals.
    /// </summary>
    private string SaveAxisButtonMapping(string player01ParamName, string player02ParamName, KeyCode keyCode)
    {
        InputType.SaveInputAction(playerNumber == Player.PlayerNumber.One ? player01ParamName : player02ParamName, new InputAction() { actionType = InputAction.ActionType.Button, keyCode = keyCode });

        return Regex.Replace(FormatAxisButtonName(keyCode.ToString()), "[A-Z]", " $0");
    }

    /// <summary>
    /// Replaces every "Joystick" with "Joy". For example, "JoystickButton0" becomes "JoyButton0".
    /// Axis names built as "Joy{i}Axis{j}" pass through unchanged.
    /// </summary>
    private string FormatAxisButtonName(string axisButtonName)
    {
        return axisButtonName.Replace("Joystick", "Joy");
    }

    /// <summary>
    /// Each value other than None selects one label and one pair of storage keys in Update's three
    /// if-chains, and all thirteen are covered in each chain.
    /// </summary>
    private enum MappingKey
    {
        None,
        ArrowUp,
        ArrowDown,
        ArrowLeft,
        ArrowRight,

        AimLock,
        FireSubWeapon,
        Fire,
        Jump,

        PreviousWeapon,
        NextWeapon,

        PauseResume,
        Confirm,
        Cancel
    }
}
