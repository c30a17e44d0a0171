/*
 * Sets Globals.mappingController while this object exists and clears it on destruction. Closing
 * through Destroy first resets every registered ControllerInstruction so each row re-reads its
 * glyphs.
 */
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ControlMapperScreen : MonoBehaviour
{
    void Awake ()
    {
        Globals.mappingController = true;
    }

    public void Destroy()
    {
        // Resets run before destruction, while the flag is still set.
        UpdateControllerInstructions();
        Destroy(gameObject);
    }

    void OnDestroy ()
    {
        Globals.mappingController = false;
    }

    void UpdateControllerInstructions ()
    {
        foreach (ControllerInstruction controllerInstruction in ControllerInstruction.controllerInstructions)
        {
            controllerInstruction.ResetControllerInstruction();
        }
    }
}
