/*
 * Moves a fireball that leaps straight up from its start point on a fixed schedule and falls back
 * under computed gravity. Start derives gravity and launch speed from the desired height and time
 * to apex. Until activated it counts down its delay, then launches every timeBetweenJumps seconds.
 * Trigger contacts switch its jump sound on or off and play a splash animation.
 */
using UnityEngine;

public class TrapFireball : MonoBehaviour
{
    public enum State { Idle, Jumping }

    [Header("Jump Settings")]
    public float maxJumpHeight = 4f;
    public float timeToJumpApex = .4f;

    public bool isActive;
    public float timeToActivate;
    public State state;
    public float timeBetweenJumps;
    float timeForNextJump;

    [Header("Splash Effect")]
    public MyAnimator lavaSplashAnimator;
    public float splashEffectYPosition;

    float gravity;
    float maxJumpVelocity;
    Vector3 startPosition;
    Vector2 velocity;

    bool playSounds;

    void Start()
    {
        // Example with the defaults: height 4 and apex time 0.4 give gravity -8/0.16 = -50 and
        // launch speed 50 × 0.4 = 20.
        gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        // The first launch time counts from Start, matching the timeToActivate countdown in
        // Update.
        timeForNextJump = Time.time + timeToActivate;
        startPosition = transform.position;

        if(lavaSplashAnimator)
        {
            // Detached so the splash stays at the lava surface while the fireball moves.
            lavaSplashAnimator.transform.SetParent(null);
            lavaSplashAnimator.transform.position += Vector3.up * splashEffectYPosition;
        }
    }

    void Update()
    {
        if (isActive)
        {
            if (Time.time >= timeForNextJump)
            {
                // Adding the interval instead of reading Time.time keeps a fixed cadence; a launch
                // also restarts velocity even if the fireball is still airborne.
                timeForNextJump += timeBetweenJumps;
                state = State.Jumping;
                velocity.y = maxJumpVelocity;

                if (playSounds)
                    Sound.instance.PlayTrapFireballJumpSound();
            }

            if (state == State.Jumping)
            {
                // Splitting gravity into half steps before and after the move makes the arc match
                // the computed height better than one full step.
                velocity.y += gravity * Time.deltaTime / 2f;
                transform.Translate(velocity * Time.deltaTime);
                velocity.y += gravity * Time.deltaTime / 2f;

                // Flips the sprite vertically so it points up while rising and down while falling.
                transform.localScale = new Vector3(transform.localScale.x, Mathf.Sign(velocity.y), transform.localScale.z);

                if (transform.position.y <= startPosition.y)
                {
                    // Snapping back to the start hides any overshoot below the launch point.
                    transform.position = startPosition;
                    state = State.Idle;
                }
            }
        }
        else
        {
            if (timeToActivate > 0f)
                timeToActivate -= Time.deltaTime;
            else
                isActive = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            // Jump sounds play only while an Activator trigger overlaps the fireball.
            playSounds = true;
        }
        else if (collision.CompareTag("Trap") && lavaSplashAnimator)
            lavaSplashAnimator.ChangeAnimationClip(0);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
            playSounds = false;
        else if (collision.CompareTag("Trap") && lavaSplashAnimator)
            lavaSplashAnimator.ChangeAnimationClip(0);
    }
}
