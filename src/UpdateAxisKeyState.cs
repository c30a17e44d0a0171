/*
 * Turns an input axis into a button-like pressed flag for InputAction objects of Axis type; other
 * action types are left unchanged. The raw axis is rounded and compared with axisSignal, so with a
 * signal of -1, a raw value of -0.6 counts as pressed and -0.4 does not. The late variant saves
 * the previous state first, so a press and a release can be told apart.
 */
using UnityEngine;

// [UpdateAxisKeyState]
public class UpdateAxisKeyState : MonoBehaviour {
    private void UpdateAxisKey(InputAction inputAction) {
        if (inputAction.actionType == InputAction.ActionType.Axis) {
            if (Mathf.RoundToInt(Input.GetAxisRaw(inputAction.axisName)) == inputAction.axisSignal) {
                inputAction.isPressed = true;
            }
            else {
                inputAction.isPressed = false;
            }
        }
    }
    private void LateUpdateAxisKey(InputAction inputAction) {
        if (inputAction.actionType == InputAction.ActionType.Axis) {
            // Saving the old value before refreshing lets callers compare isPressed with
            // isPressedBefore to see the frame a press begins or ends.
            inputAction.isPressedBefore = inputAction.isPressed;

            if (Mathf.RoundToInt(Input.GetAxisRaw(inputAction.axisName)) == inputAction.axisSignal) {
                inputAction.isPressed = true;
            }
            else {
                inputAction.isPressed = false;
            }
        }
    }
}
