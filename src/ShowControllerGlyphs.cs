/*
 * Looks up the sprite for the physical joystick element bound to a named input action on the first
 * Rewired player. GetGlyph picks a controller and finds the action's first element map on it. It
 * then passes the joystick's hardware GUID, element id and axis range to GetJoystickGlyph, which
 * scans the glyph data list for a matching joystick.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;

public class ShowControllerGlyphs : MonoBehaviour {

    public List <ControllerGlyphData> controllerGlyphData = new List <ControllerGlyphData> ();

    /// <summary>
    /// Set in Awake, so it refers to the most recently awoken component; callers reach GetGlyph
    /// through it.
    /// </summary>
    public static ShowControllerGlyphs instance;

    void Awake() {
        instance = this;
    }

    public Sprite GetGlyph(string actionName, bool getLastActiveController) {
        Rewired.Player player = MyInputManager.rewiredPlayer01;
        if (player == null)
            return null;
        Controller controller = null;
        if (getLastActiveController) controller = player.controllers.GetLastActiveController();
        // Falls back to the first joystick, or else the keyboard, when the last active controller
        // is not requested or not found.
        if (controller == null) {
            if (player.controllers.joystickCount > 0) {
                controller = player.controllers.Joysticks[0];
            } else {
                controller = player.controllers.Keyboard;
            }
        }

        if (string.IsNullOrEmpty(actionName))
            return null;
        Rewired.InputAction action = ReInput.mapping.GetAction(actionName);
        if (action == null)
            return null;
        ActionElementMap actionElementMap = player.controllers.maps.GetFirstElementMapWithAction(controller, action.id, true);
        if (actionElementMap == null)
            return null;


        // Keyboard and other non-joystick mappings return null, because glyph data is keyed only
        // by joystick GUID.
        if (controller.type != ControllerType.Joystick)
            return null;

        return GetJoystickGlyph((controller as Joystick).hardwareTypeGuid, actionElementMap.elementIdentifierId, actionElementMap.axisRange);
    }

    Sprite GetJoystickGlyph(System.Guid joystickGuid, int elementIdentifierId, AxisRange axisRange) {
        for (int i = 0; i < controllerGlyphData.Count; i++) {
            if (controllerGlyphData[i] == null)
                continue;
            if (controllerGlyphData[i].controllerEntry.joystick == null)
                continue;
            if (controllerGlyphData[i].controllerEntry.joystick.Guid != joystickGuid)
                continue;
            return controllerGlyphData[i].controllerEntry.GetGlyph(elementIdentifierId, axisRange);
        }
        return null;
    }

}
