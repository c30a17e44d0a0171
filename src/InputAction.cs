/*
 * Holds one serializable input binding: either a named axis with a target sign, or a key, plus
 * press-state flags.
 */
using System;
using UnityEngine;

[Serializable]
public class InputAction
{
    public ActionType actionType;
    public string axisName;
    public float axisSignal;
    public KeyCode keyCode;
    public bool isPressed;
    public bool isPressedBefore;

    public enum ActionType
    {
        Axis,
        Button
    }
}
