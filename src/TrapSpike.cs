/*
 * Runs a timed spike cycle after an initial delay. A hidden trap counts up to timeToShow, then
 * fires "Show". A visible trap counts up to timeToHide, then fires "Hide". In both cases it parks
 * in Idle until SetStateToVisible or SetStateToHidden resets the state and the timer.
 */
using UnityEngine;

// [TrapSpike]
public class TrapSpike : MonoBehaviour {
    enum TrapState {
        Idle,
        Hidden,
        Visible
    }

    /// <summary>
    /// Idle is a waiting state that Update does nothing with; only the two SetStateTo methods leave
    /// it.
    /// </summary>
    private TrapState trapState = TrapState.Hidden;

    public float timeToActivate = 2;
    /// <summary>
    /// Public so the elapsed phase time can be seen; both SetStateTo methods reset it to zero.
    /// </summary>
    public float time = 0;
    public float timeToShow = 2;
    public float timeToHide = 2;

    private float activationTime = 0;

    private Animator animator;
    private SpriteRenderer spriteRenderer;

    private void Start() {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Nothing in the cycle runs until activationTime, which is an absolute Time.time value.
        activationTime = Time.time + timeToActivate;
    }
    private void Update() {
        if (Time.time >= activationTime) {
            switch (trapState) {
                case TrapState.Hidden:
                    time += Time.deltaTime;

                    if (time >= timeToShow) {
                        // Switching to Idle at once stops the timer and keeps "Show" from firing
                        // again on later frames.
                        trapState = TrapState.Idle;

                        if (animator) {
                            animator.SetTrigger("Show");
                        }
                    }
                    break;
                case TrapState.Visible:
                    time += Time.deltaTime;

                    if (time >= timeToHide) {
                        trapState = TrapState.Idle;

                        if (animator) {
                            animator.SetTrigger("Hide");
                        }
                    }
                    break;
            }
        }
    }

    private void SetStateToVisible() {
        // Without an animator the state stays unchanged, so the trap stays in Idle.
        if (animator) {
            trapState = TrapState.Visible;
            time = 0;
        }
    }
    private void SetStateToHidden() {
        if (animator) {
            trapState = TrapState.Hidden;
            time = 0;
        }
    }
    private void PlaySpikeSound() {
        // The sound is skipped while no camera renders the sprite, so traps off screen make no
        // noise.
        if (spriteRenderer.isVisible && Sound.instance && Sound.instance.sfxrSynthController) {
            Sound.instance.sfxrSynthController.PlayAudioClip("TrapSpike");
        }
    }
}
