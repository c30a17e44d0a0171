/*
 * Counts colliders with a chosen tag inside this trigger. Once the count reaches
 * objectCountNeededToTriggerEvent, it sends actionName, with or without a string parameter, to
 * actionHolder. Every tagged entry at or above the threshold sends the message again. Entries
 * below the threshold check the action setup and throw if it is incomplete.
 */
using System;
using UnityEngine;

// [TriggerEvent]
public class TriggerEvent : MonoBehaviour {
    [Header("Trigger Settings")]
    public string tagToTriggerEvent;
    public int objectCountNeededToTriggerEvent = 1;
    /// <summary>
    /// Public so the count can be seen; entries raise it and exits lower it.
    /// </summary>
    public int currentObjectCount;

    [Header("Action Settings")]
    public GameObject actionHolder;
    public string actionName;
    public string actionParameter;

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag(tagToTriggerEvent)) {
            currentObjectCount++;

            // For example, with a threshold of 2, the first tagged entry only validates the setup,
            // and the second sends the message.
            if (currentObjectCount >= objectCountNeededToTriggerEvent) {
                if (actionHolder && !string.IsNullOrEmpty(actionName)) {
                    if (string.IsNullOrEmpty(actionParameter)) {
                        // DontRequireReceiver means nothing happens if actionHolder has no method
                        // with this name.
                        actionHolder.SendMessage(actionName, SendMessageOptions.DontRequireReceiver);
                    }
                    else {
                        // The parameter always arrives as a string, so the receiving method must
                        // take a string.
                        actionHolder.SendMessage(actionName, actionParameter, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            else {
                // These checks run only on entries below the threshold. At or above it, a missing
                // holder or name makes the call be skipped without an error.
                if (!actionHolder) {
                    throw new Exception("Action holder is null!");
                }
                else if (string.IsNullOrEmpty(actionName)) {
                    throw new Exception("Action name is null or empty!");
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.CompareTag(tagToTriggerEvent)) {
            currentObjectCount--;
        }
    }
}
