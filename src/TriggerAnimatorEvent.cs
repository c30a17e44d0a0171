/*
 * Fires a named animator trigger timeToActivate seconds after Start, with an optional sound method
 * called on the sound manager. After that, each call to ResetAnimatorState schedules one more
 * trigger timeToTrigger seconds later.
 */
using UnityEngine;

// [TriggerAnimatorEvent]
public class TriggerAnimatorEvent : MonoBehaviour {
    public string triggerName;
    public float timeToActivate = 1;
    public float timeToTrigger = 2;

    [Header("Sound Options")]
    public bool playSoundOnTrigger = false;
    public string soundMethodName;

    private Animator animator;
    private SpriteRenderer spriteRenderer;

    private void Start() {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Invoke finds the method by its string name, so renaming SetTrigger breaks this
        // scheduling.
        Invoke("SetTrigger", timeToActivate);
    }
    private void ResetAnimatorState() {
        Invoke("SetTrigger", timeToTrigger);
    }
    private void SetTrigger() {
        if (animator) {
            animator.SetTrigger(triggerName);
        }

        if (playSoundOnTrigger && Sound.instance && spriteRenderer && spriteRenderer.isVisible) {
            // SendMessage calls the method named in soundMethodName on the sound manager's
            // GameObject, passing false as its only argument. The sound is skipped while the
            // sprite is off screen.
            Sound.instance.SendMessage(soundMethodName, false);
        }
    }
}
