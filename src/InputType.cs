/*
 * Reads Unity's legacy Input API through InputAction bindings and stores bindings in PlayerPrefs
 * as JSON. The three static query methods branch on actionType. Axis bindings round the raw axis
 * value and compare it with axisSignal. Button bindings defer to Input.GetKey, GetKeyDown or
 * GetKeyUp. Edge detection on axes depends on the isPressed and isPressedBefore flags, which the
 * caller must keep current each frame. The static default fields hold factory keyboard and
 * joystick bindings for two players, suitable as the fallback argument of LoadInputAction.
 */
using System;
using UnityEngine;

public class InputType
{
    /// <summary>
    /// Thirteen bindings, one per game action. Each field is independently an axis or a button
    /// binding, so one set can mix keyboard keys and joystick axes.
    /// </summary>
    public InputAction horizontalNegativeAxis;
    public InputAction horizontalPositiveAxis;
    public InputAction verticalNegativeAxis;
    public InputAction verticalPositiveAxis;
    public InputAction keyAimLock;
    public InputAction keySpecial;
    public InputAction keyFire;
    public InputAction keyJump;
    public InputAction keyPreviousWeapon;
    public InputAction keyNextWeapon;
    public InputAction keyPauseResume;
    public InputAction keyConfirm;
    public InputAction keyCancel;

    /// <summary>
    /// Returns true while the binding is held. For an axis, GetAxisRaw is rounded to the nearest
    /// int and compared with axisSignal. With axisSignal -1, a raw -0.6 rounds to -1 and counts as
    /// held, while -0.4 rounds to 0 and does not. Button bindings simply use Input.GetKey.
    /// </summary>
    public static bool InputActionPressed(InputAction inputAction)
    {
        if (inputAction.actionType == InputAction.ActionType.Axis)
        {
            // The rounded int is compared with the float axisSignal, so only whole-number signals
            // such as -1, 0 or 1 can ever match.
            if (Mathf.RoundToInt(Input.GetAxisRaw(inputAction.axisName)) == inputAction.axisSignal)
            {
                return true;
            }
        }
        else if (inputAction.actionType == InputAction.ActionType.Button)
        {
            if (Input.GetKey(inputAction.keyCode))
            {
                return true;
            }
        }

        // Any actionType outside the two handled values falls through to false, as does an
        // unmatched axis or an unheld key.
        return false;
    }

    /// <summary>
    /// Reports the frame a binding goes down. Buttons use Input.GetKeyDown. Axes need three things:
    /// the axis at axisSignal, isPressed true and isPressedBefore false. The caller must therefore
    /// set isPressed for the current frame and isPressedBefore from the previous frame before
    /// calling.
    /// </summary>
    public static bool InputActionDown(InputAction inputAction)
    {
        if (inputAction.actionType == InputAction.ActionType.Axis)
        {
            // Example with axisSignal 1: a raw 0.9 rounds to 1. If isPressed is true and
            // isPressedBefore is false, this returns true. Next frame, once the caller copies
            // isPressed into isPressedBefore, it returns false even though the stick is still
            // held.
            if (Mathf.RoundToInt(Input.GetAxisRaw(inputAction.axisName)) == inputAction.axisSignal && inputAction.isPressed && !inputAction.isPressedBefore)
            {
                return true;
            }
        }
        else if (inputAction.actionType == InputAction.ActionType.Button)
        {
            if (Input.GetKeyDown(inputAction.keyCode))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Mirrors InputActionDown for release. An axis reports up when the rounded value no longer
    /// equals axisSignal, isPressed is false and isPressedBefore is true. Buttons use
    /// Input.GetKeyUp.
    /// </summary>
    public static bool InputActionUp(InputAction inputAction)
    {
        if (inputAction.actionType == InputAction.ActionType.Axis)
        {
            if (Mathf.RoundToInt(Input.GetAxisRaw(inputAction.axisName)) != inputAction.axisSignal && !inputAction.isPressed && inputAction.isPressedBefore)
            {
                return true;
            }
        }
        else if (inputAction.actionType == InputAction.ActionType.Button)
        {
            if (Input.GetKeyUp(inputAction.keyCode))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Serializes every public field of the binding, including the two press flags, and stores the
    /// JSON string under playerPrefName. PlayerPrefs.Save is not called here, so writing to disk
    /// follows Unity's usual PlayerPrefs timing.
    /// </summary>
    public static void SaveInputAction(string playerPrefName, InputAction inputAction)
    {
        string savedInputAction = JsonUtility.ToJson(inputAction);
        PlayerPrefs.SetString(playerPrefName, savedInputAction);
    }

    /// <summary>
    /// Returns the stored binding, or defaultValue in two cases: the key is absent or holds an
    /// empty string, or the JSON cannot be parsed. The default is returned as the same reference
    /// passed in. If a static default field is passed, later changes to the result (such as the
    /// press flags) also change that shared default.
    /// </summary>
    public static InputAction LoadInputAction(string playerPrefName, InputAction defaultValue)
    {
        string savedInputAction = PlayerPrefs.GetString(playerPrefName, string.Empty);

        if (savedInputAction == string.Empty)
        {
            return defaultValue;
        }

        try
        {
            // A successful parse yields a new InputAction instance, separate from defaultValue.
            return JsonUtility.FromJson<InputAction>(savedInputAction);
        }
        catch (ArgumentException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Keyboard direction defaults are Button bindings, one key per half of an axis, so the query
    /// methods check them with the key functions and ignore axisName and axisSignal.
    /// </summary>
    public static InputAction defaultPlayer01KeyboardVerticalPositiveAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.UpArrow
    };

    public static InputAction defaultPlayer01KeyboardVerticalNegativeAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.DownArrow
    };

    public static InputAction defaultPlayer01KeyboardHorizontalNegativeAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.LeftArrow
    };

    public static InputAction defaultPlayer01KeyboardHorizontalPositiveAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.RightArrow
    };

    public static InputAction defaultPlayer01KeyboardKeyAimLock = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Z
    };

    public static InputAction defaultPlayer01KeyboardKeySpecial = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.S
    };

    public static InputAction defaultPlayer01KeyboardKeyFire = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.X
    };

    public static InputAction defaultPlayer01KeyboardKeyJump = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.C
    };

    public static InputAction defaultPlayer01KeyboardKeyPreviousWeapon = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.A
    };

    public static InputAction defaultPlayer01KeyboardKeyNextWeapon = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.D
    };

    /// <summary>
    /// Joystick directions share one axis name per dimension and split it by axisSignal. Joy1Axis7
    /// with +1 and -1 gives the two vertical halves; Joy1Axis6 gives the horizontal ones. These
    /// axis names must be defined in the project's Input Manager for GetAxisRaw to read them.
    /// </summary>
    public static InputAction defaultPlayer01JoystickVerticalPositiveAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Axis,
        axisName = "Joy1Axis7",
        axisSignal = 1
    };

    public static InputAction defaultPlayer01JoystickVerticalNegativeAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Axis,
        axisName = "Joy1Axis7",
        axisSignal = -1
    };

    public static InputAction defaultPlayer01JoystickHorizontalNegativeAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Axis,
        axisName = "Joy1Axis6",
        axisSignal = -1
    };

    public static InputAction defaultPlayer01JoystickHorizontalPositiveAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Axis,
        axisName = "Joy1Axis6",
        axisSignal = 1
    };

    public static InputAction defaultPlayer01JoystickButtonAimLock = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick1Button3
    };

    public static InputAction defaultPlayer01JoystickButtonSpecial = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick1Button1
    };

    public static InputAction defaultPlayer01JoystickButtonFire = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick1Button2
    };

    /// <summary>
    /// Jump and Confirm both use Joystick1Button0, and Special and Cancel both use
    /// Joystick1Button1, so one press satisfies both bindings of a pair.
    /// </summary>
    public static InputAction defaultPlayer01JoystickButtonJump = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick1Button0
    };

    public static InputAction defaultPlayer01JoystickButtonPreviousWeapon = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick1Button4
    };

    public static InputAction defaultPlayer01JoystickButtonNextWeapon = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick1Button5
    };

    public static InputAction defaultPlayer01JoystickButtonPauseResume = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick1Button7
    };

    /// <summary>
    /// PauseResume, Confirm and Cancel have joystick defaults only; neither player has a keyboard
    /// default for them.
    /// </summary>
    public static InputAction defaultPlayer01JoystickButtonConfirm = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick1Button0
    };

    public static InputAction defaultPlayer01JoystickButtonCancel = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick1Button1
    };

    /// <summary>
    /// Player two's keyboard directions use the numeric keypad (8 up, 5 down, 4 left, 6 right),
    /// leaving the arrow keys to player one.
    /// </summary>
    public static InputAction defaultPlayer02KeyboardVerticalPositiveAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Keypad8
    };

    public static InputAction defaultPlayer02KeyboardVerticalNegativeAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Keypad5
    };

    public static InputAction defaultPlayer02KeyboardHorizontalNegativeAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Keypad4
    };

    public static InputAction defaultPlayer02KeyboardHorizontalPositiveAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Keypad6
    };

    public static InputAction defaultPlayer02KeyboardKeyAimLock = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.N
    };

    /// <summary>
    /// Player two's set names this slot FireSubWeapon, where player one's set uses Special for the
    /// same joystick button index.
    /// </summary>
    public static InputAction defaultPlayer02KeyboardKeyFireSubWeapon = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.J
    };

    public static InputAction defaultPlayer02KeyboardKeyFire = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.M
    };

    public static InputAction defaultPlayer02KeyboardKeyJump = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Comma
    };

    public static InputAction defaultPlayer02KeyboardKeyPreviousWeapon = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.H
    };

    public static InputAction defaultPlayer02KeyboardKeyNextWeapon = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.K
    };

    /// <summary>
    /// Same split-axis scheme as player one, read from Joy2Axis7 and Joy2Axis6.
    /// </summary>
    public static InputAction defaultPlayer02JoystickVerticalPositiveAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Axis,
        axisName = "Joy2Axis7",
        axisSignal = 1
    };

    public static InputAction defaultPlayer02JoystickVerticalNegativeAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Axis,
        axisName = "Joy2Axis7",
        axisSignal = -1
    };

    public static InputAction defaultPlayer02JoystickHorizontalNegativeAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Axis,
        axisName = "Joy2Axis6",
        axisSignal = -1
    };

    public static InputAction defaultPlayer02JoystickHorizontalPositiveAxisName = new InputAction
    {
        actionType = InputAction.ActionType.Axis,
        axisName = "Joy2Axis6",
        axisSignal = 1
    };

    public static InputAction defaultPlayer02JoystickButtonAimLock = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick2Button3
    };

    public static InputAction defaultPlayer02JoystickButtonFireSubWeapon = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick2Button1
    };

    public static InputAction defaultPlayer02JoystickButtonFire = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick2Button2
    };

    public static InputAction defaultPlayer02JoystickButtonJump = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick2Button0
    };

    public static InputAction defaultPlayer02JoystickButtonPreviousWeapon = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick2Button4
    };

    public static InputAction defaultPlayer02JoystickButtonNextWeapon = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick2Button5
    };

    public static InputAction defaultPlayer02JoystickButtonPauseResume = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick2Button7
    };

    /// <summary>
    /// Mirrors player one: Confirm shares Joystick2Button0 with Jump, and Cancel shares
    /// Joystick2Button1 with FireSubWeapon.
    /// </summary>
    public static InputAction defaultPlayer02JoystickButtonConfirm = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick2Button0
    };

    public static InputAction defaultPlayer02JoystickButtonCancel = new InputAction
    {
        actionType = InputAction.ActionType.Button,
        keyCode = KeyCode.Joystick2Button1
    };
}
