/*
 * Lets a player rebind keyboard keys for ten game actions and shows each binding as a text label.
 * A menu entry calls one of the MenuEntryMapKey methods, which disables the Menu, keeps the
 * current label and sets readingInput. Update then polls every KeyCode each frame until a key goes
 * down. It either saves that key through InputType under a P1 or P2 parameter name chosen by
 * playerNumber, or restores the old label on Escape. The Menu is re-enabled only once all keys are
 * released. LoadKeyboardMapping fills the labels from stored bindings, MenuEntryRestoreDeafults
 * writes the defaults back, and Back returns to the options menu.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Expects a Menu component on the same GameObject; Start fetches it.
/// </summary>
public class MenuOptionsSetKeyboard : MonoBehaviour
{   
    [Header("Menu Settings")]
    public Menu menuOptionsSetKeyboard;
    public Menu menuOptions;
    public TextMesh textTitle;
    public SpriteRenderer textTitleBackground;
    
    [Header("Other References")]
    public MenuOptionsSetKeyboard menuOptionsSetKeyboard2;
    public MenuOptions menuOptions2;

    /// <summary>
    /// The Menu on this GameObject. It is disabled while a key is being captured and re-enabled
    /// from Update.
    /// </summary>
    private Menu menu;
    /// <summary>
    /// True from MapKey until Escape or a non-joystick key is pressed. While true, Update captures
    /// keys and skips the cancel check.
    /// </summary>
    private bool readingInput = false;
    /// <summary>
    /// Set when capture ends. On the first later frame with no key held, it is cleared and the Menu
    /// is re-enabled, so the Menu does not come back while the key just pressed is still down.
    /// </summary>
    private bool pendingMenuReenable = false;
    /// <summary>
    /// The action the next captured key is saved for; reset to None after each save or cancel.
    /// </summary>
    private MappingKey mappingKey;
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
    }
    /// <summary>
    /// The label text from before it was replaced with "...", kept so Escape can put it back.
    /// </summary>
    private string previousKeyName;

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

    [Header("Weapon Select Settings")]
    public TextMesh textPreviousWeaponValue;
    public TextMesh textNextWeaponValue;

    void Start()
    {
        // cache menu component
        menu = GetComponent<Menu>();
    }

    void Update()
    {
        if (readingInput)
        {
            // new KeyCode() is value 0, which is KeyCode.None, so a frame with no new key press
            // skips the whole block below.
            KeyCode keyCode = new KeyCode();

            GetKeyDown(ref keyCode);

            if (keyCode != KeyCode.None)
            {
                // Cancel mapping new input.
                if (keyCode == KeyCode.Escape)
                {
                    // Escape ends capture without saving anything; the same wait for released keys
                    // applies before the Menu returns.
                    pendingMenuReenable = true;
                    readingInput = false;

                    // Restore text
                    if (mappingKey == MappingKey.ArrowUp)
                        textArrowUpValue.text = previousKeyName;
                    else if (mappingKey == MappingKey.ArrowDown)
                        textArrowDownValue.text = previousKeyName;
                    else if (mappingKey == MappingKey.ArrowLeft)
                        textArrowLeftValue.text = previousKeyName;
                    else if (mappingKey == MappingKey.ArrowRight)
                        textArrowRightValue.text = previousKeyName;
                    else if (mappingKey == MappingKey.AimLock)
                        textAimLockValue.text = previousKeyName;
                    else if (mappingKey == MappingKey.FireSubWeapon)
                        textFireSubWeaponValue.text = previousKeyName;
                    else if (mappingKey == MappingKey.Fire)
                        textFireValue.text = previousKeyName;
                    else if (mappingKey == MappingKey.Jump)
                        textJumpValue.text = previousKeyName;
                    else if (mappingKey == MappingKey.PreviousWeapon)
                        textPreviousWeaponValue.text = previousKeyName;
                    else if (mappingKey == MappingKey.NextWeapon)
                        textNextWeaponValue.text = previousKeyName;

                    // Cleared so no action stays targeted once capture has ended.
                    mappingKey = MappingKey.None;
                }
                else 
                {
                    // Do not allow mapping joystick key codes
                    if (keyCode.ToString().Contains("Joystick") == false)
                    {
                        // Reached only for key names without "Joystick". A joystick press leaves
                        // readingInput true and the label on "...", so capture waits for another
                        // key.
                        pendingMenuReenable = true;
                        readingInput = false;
                        
                        // Each branch passes both players' parameter names. SaveKeyMapping picks
                        // one by playerNumber, stores the key and returns its label, e.g.
                        // KeyCode.LeftArrow is shown as " Left Arrow".
                        if (mappingKey == MappingKey.ArrowUp)
                            textArrowUpValue.text = SaveKeyMapping("KeyboardInputP1.verticalPositiveAxis", "KeyboardInputP2.verticalPositiveAxis", keyCode);
                        else if (mappingKey == MappingKey.ArrowDown)
                            textArrowDownValue.text = SaveKeyMapping("KeyboardInputP1.verticalNegativeAxis", "KeyboardInputP2.verticalNegativeAxis", keyCode);
                        else if (mappingKey == MappingKey.ArrowLeft)
                            textArrowLeftValue.text = SaveKeyMapping("KeyboardInputP1.horizontalNegativeAxis", "KeyboardInputP2.horizontalNegativeAxis", keyCode);
                        else if (mappingKey == MappingKey.ArrowRight)
                            textArrowRightValue.text = SaveKeyMapping("KeyboardInputP1.horizontalPositiveAxis", "KeyboardInputP2.horizontalPositiveAxis", keyCode);
                        else if (mappingKey == MappingKey.AimLock)
                            textAimLockValue.text = SaveKeyMapping("KeyboardInputP1.aimLock", "KeyboardInputP2.aimLock", keyCode);
                        else if (mappingKey == MappingKey.FireSubWeapon)
                            textFireSubWeaponValue.text = SaveKeyMapping("KeyboardInputP1.fireSubWeapon", "KeyboardInputP2.fireSubWeapon", keyCode);
                        else if (mappingKey == MappingKey.Fire)
                            textFireValue.text = SaveKeyMapping("KeyboardInputP1.fire", "KeyboardInputP2.fire", keyCode);
                        else if (mappingKey == MappingKey.Jump)
                            textJumpValue.text = SaveKeyMapping("KeyboardInputP1.jump", "KeyboardInputP2.jump", keyCode);
                        else if (mappingKey == MappingKey.PreviousWeapon)
                            textPreviousWeaponValue.text = SaveKeyMapping("KeyboardInputP1.previousWeapon", "KeyboardInputP2.previousWeapon", keyCode); 
                        else if (mappingKey == MappingKey.NextWeapon)
                            textNextWeaponValue.text = SaveKeyMapping("KeyboardInputP1.nextWeapon", "KeyboardInputP2.nextWeapon", keyCode);

                        mappingKey = MappingKey.None;
                    }
                }
            }
        }
        else
        {
            // Input.anyKey is true while any key or mouse button is held, so re-enabling waits for
            // a frame with nothing pressed.
            if (pendingMenuReenable && !Input.anyKey)
            {
                pendingMenuReenable = false;
                menu.enabled = true;
            }

            // Cancel leads back only when no fade is running and the Menu is not loading. While
            // capturing, this branch is skipped, so Escape there only cancels the binding.
            if (!Globals.fading && !menu.loading && Globals.CancelKeyDown())
                Back();
        }
    }

    /// <summary>
    /// Tests every KeyCode value with Input.GetKeyDown and keeps overwriting keyCode. If several
    /// keys go down in one frame, the one with the highest enum value wins; if none does, keyCode
    /// keeps its incoming value.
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
    /// Each MenuEntryMapKey method starts capture for one action through MapKey, stores the current
    /// label in previousKeyName and shows "..." until Update writes the new or the old label.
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

    /// <summary>
    /// Writes the default action of all ten bindings to storage through RestoreKeyDefault and shows
    /// each one's label; P1 and P2 use separate parameter names and default sets.
    /// </summary>
    public void MenuEntryRestoreDeafults()
    {
        if (playerNumber == Player.PlayerNumber.One)
        {
            textArrowUpValue.text = RestoreKeyDefault("KeyboardInputP1.verticalPositiveAxis", InputType.defaultPlayer01KeyboardVerticalPositiveAxisName);
            textArrowDownValue.text = RestoreKeyDefault("KeyboardInputP1.verticalNegativeAxis", InputType.defaultPlayer01KeyboardVerticalNegativeAxisName);
            textArrowLeftValue.text = RestoreKeyDefault("KeyboardInputP1.horizontalNegativeAxis", InputType.defaultPlayer01KeyboardHorizontalNegativeAxisName);
            textArrowRightValue.text = RestoreKeyDefault("KeyboardInputP1.horizontalPositiveAxis", InputType.defaultPlayer01KeyboardHorizontalPositiveAxisName);
            textAimLockValue.text = RestoreKeyDefault("KeyboardInputP1.aimLock", InputType.defaultPlayer01KeyboardKeyAimLock);
            textFireSubWeaponValue.text = RestoreKeyDefault("KeyboardInputP1.fireSubWeapon", InputType.defaultPlayer01KeyboardKeySpecial);
            textFireValue.text = RestoreKeyDefault("KeyboardInputP1.fire", InputType.defaultPlayer01KeyboardKeyFire);
            textJumpValue.text = RestoreKeyDefault("KeyboardInputP1.jump", InputType.defaultPlayer01KeyboardKeyJump);
            textPreviousWeaponValue.text = RestoreKeyDefault("KeyboardInputP1.previousWeapon", InputType.defaultPlayer01KeyboardKeyPreviousWeapon);
            textNextWeaponValue.text = RestoreKeyDefault("KeyboardInputP1.nextWeapon", InputType.defaultPlayer01KeyboardKeyNextWeapon);
        }
        else if (playerNumber == Player.PlayerNumber.Two)
        {
            textArrowUpValue.text = RestoreKeyDefault("KeyboardInputP2.verticalPositiveAxis", InputType.defaultPlayer02KeyboardVerticalPositiveAxisName);
            textArrowDownValue.text = RestoreKeyDefault("KeyboardInputP2.verticalNegativeAxis", InputType.defaultPlayer02KeyboardVerticalNegativeAxisName);
            textArrowLeftValue.text = RestoreKeyDefault("KeyboardInputP2.horizontalNegativeAxis", InputType.defaultPlayer02KeyboardHorizontalNegativeAxisName);
            textArrowRightValue.text = RestoreKeyDefault("KeyboardInputP2.horizontalPositiveAxis", InputType.defaultPlayer02KeyboardHorizontalPositiveAxisName);
            textAimLockValue.text = RestoreKeyDefault("KeyboardInputP2.aimLock", InputType.defaultPlayer02KeyboardKeyAimLock);
            textFireSubWeaponValue.text = RestoreKeyDefault("KeyboardInputP2.fireSubWeapon", InputType.defaultPlayer02KeyboardKeyFireSubWeapon);
            textFireValue.text = RestoreKeyDefault("KeyboardInputP2.fire", InputType.defaultPlayer02KeyboardKeyFire);
            textJumpValue.text = RestoreKeyDefault("KeyboardInputP2.jump", InputType.defaultPlayer02KeyboardKeyJump);
            textPreviousWeaponValue.text = RestoreKeyDefault("KeyboardInputP2.previousWeapon", InputType.defaultPlayer02KeyboardKeyPreviousWeapon);
            textNextWeaponValue.text = RestoreKeyDefault("KeyboardInputP2.nextWeapon", InputType.defaultPlayer02KeyboardKeyNextWeapon);
        }
    }

    public void LoadKeyboardMapping()
    {
        // The title is the upper-cased localized text plus " 1" or " 2".
        textTitle.text = StringLocalization.GetLocalizedString("[SET_KEYBOARD_PLAYER]", StringLocalization.CharacterCasing.Upper) + (playerNumber == Player.PlayerNumber.One ? " 1" : " 2");
        // The background width follows the title at half a unit per character plus 3, e.g. a
        // 20-character title gives 13.
        textTitleBackground.size = new Vector2((textTitle.text.Length * 0.5f) + 3f, textTitleBackground.size.y);

        // Each label comes from LoadKeyMapping with that binding's stored parameter name and its
        // default action.
        if (playerNumber == Player.PlayerNumber.One)
        {
            textArrowUpValue.text = LoadKeyMapping("KeyboardInputP1.verticalPositiveAxis", InputType.defaultPlayer01KeyboardVerticalPositiveAxisName);
            textArrowDownValue.text = LoadKeyMapping("KeyboardInputP1.verticalNegativeAxis", InputType.defaultPlayer01KeyboardVerticalNegativeAxisName);
            textArrowLeftValue.text = LoadKeyMapping("KeyboardInputP1.horizontalNegativeAxis", InputType.defaultPlayer01KeyboardHorizontalNegativeAxisName);
            textArrowRightValue.text = LoadKeyMapping("KeyboardInputP1.horizontalPositiveAxis", InputType.defaultPlayer01KeyboardHorizontalPositiveAxisName);
            textAimLockValue.text = LoadKeyMapping("KeyboardInputP1.aimLock", InputType.defaultPlayer01KeyboardKeyAimLock);
            textFireSubWeaponValue.text = LoadKeyMapping("KeyboardInputP1.fireSubWeapon", InputType.defaultPlayer01KeyboardKeySpecial);
            textFireValue.text = LoadKeyMapping("KeyboardInputP1.fire", InputType.defaultPlayer01KeyboardKeyFire);
            textJumpValue.text = LoadKeyMapping("KeyboardInputP1.jump", InputType.defaultPlayer01KeyboardKeyJump);
            textPreviousWeaponValue.text = LoadKeyMapping("KeyboardInputP1.previousWeapon", InputType.defaultPlayer01KeyboardKeyPreviousWeapon);
            textNextWeaponValue.text = LoadKeyMapping("KeyboardInputP1.nextWeapon", InputType.defaultPlayer01KeyboardKeyNextWeapon);
        }
        else if (playerNumber == Player.PlayerNumber.Two)
        {
            textArrowUpValue.text = LoadKeyMapping("KeyboardInputP2.verticalPositiveAxis", InputType.defaultPlayer02KeyboardVerticalPositiveAxisName);
            textArrowDownValue.text = LoadKeyMapping("KeyboardInputP2.verticalNegativeAxis", InputType.defaultPlayer02KeyboardVerticalNegativeAxisName);
            textArrowLeftValue.text = LoadKeyMapping("KeyboardInputP2.horizontalNegativeAxis", InputType.defaultPlayer02KeyboardHorizontalNegativeAxisName);
            textArrowRightValue.text = LoadKeyMapping("KeyboardInputP2.horizontalPositiveAxis", InputType.defaultPlayer02KeyboardHorizontalPositiveAxisName);
            textAimLockValue.text = LoadKeyMapping("KeyboardInputP2.aimLock", InputType.defaultPlayer02KeyboardKeyAimLock);
            textFireSubWeaponValue.text = LoadKeyMapping("KeyboardInputP2.fireSubWeapon", InputType.defaultPlayer02KeyboardKeyFireSubWeapon);
            textFireValue.text = LoadKeyMapping("KeyboardInputP2.fire", InputType.defaultPlayer02KeyboardKeyFire);
            textJumpValue.text = LoadKeyMapping("KeyboardInputP2.jump", InputType.defaultPlayer02KeyboardKeyJump);
            textPreviousWeaponValue.text = LoadKeyMapping("KeyboardInputP2.previousWeapon", InputType.defaultPlayer02KeyboardKeyPreviousWeapon);
            textNextWeaponValue.text = LoadKeyMapping("KeyboardInputP2.nextWeapon", InputType.defaultPlayer02KeyboardKeyNextWeapon);
        }
    }

    /// <summary>
    /// Disables the Menu for the duration of capture and arms Update to capture a key for
    /// _mappingKey.
    /// </summary>
    private void MapKey(MappingKey _mappingKey)
    {
        menu.enabled = false;
        readingInput = true;
        mappingKey = _mappingKey;
    }

    /// <summary>
    /// Acts only while this screen's Menu is enabled. It moves the LerpTransform target to the
    /// options menu's position, disables both keyboard components and enables both options
    /// components.
    /// </summary>
    public void Back()
    {
        if (menuOptionsSetKeyboard.enabled)
        {
            LerpTransform.instance.SetTargetPosition(menuOptions.transform.position);

            menuOptionsSetKeyboard.enabled = false;
            // Copies the flag just set to false, so this line disables the second keyboard
            // component.
            menuOptionsSetKeyboard2.enabled = menuOptionsSetKeyboard.enabled;
            menuOptions.enabled = true;
            menuOptions2.enabled = menuOptions.enabled;
        }
    }

    /// <summary>
    /// Saves the given default action under the parameter name, then returns its key name with a
    /// space before each capital, e.g. RightArrow gives " Right Arrow" with a leading space.
    /// </summary>
    private string RestoreKeyDefault(string axisButtonName, InputAction inputAction)
    {
        InputType.SaveInputAction(axisButtonName, inputAction);

        return Regex.Replace(inputAction.keyCode.ToString(), "[A-Z]", " $0");
    }

    /// <summary>
    /// Reads the stored action through InputType.LoadInputAction, passing the default action along,
    /// and returns its key name spaced the same way.
    /// </summary>
    private string LoadKeyMapping(string axisButtonName, InputAction inputAction)
    {
        return Regex.Replace(InputType.LoadInputAction(axisButtonName, inputAction).keyCode.ToString(), "[A-Z]", " $0");       
    }

    /// <summary>
    /// Stores a Button-type InputAction for the captured key, under the P1 name when playerNumber
    /// is One and under the P2 name otherwise.
    /// </summary>
    private string SaveKeyMapping(string player01ParamName, string player02ParamName, KeyCode keyCode)
    {
        InputType.SaveInputAction(playerNumber == Player.PlayerNumber.One ? player01ParamName : player02ParamName, new InputAction() 
        { 
            actionType = InputAction.ActionType.Button, 
            keyCode = keyCode 
        });
        
        // Only capitals get a space, so digits stay joined: Alpha1 becomes " Alpha1".
        return Regex.Replace(keyCode.ToString(), "[A-Z]", " $0");
    }
}
