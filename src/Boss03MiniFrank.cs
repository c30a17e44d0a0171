/*
 * Runs a minion enemy spawned by Boss03Arm. It drops 8 units, pauses, then falls under gravity
 * through Controller2D until grounded, playing landing effects on contact. After a random wait it
 * alternates between Moving, which accelerates, runs and decelerates to a stop, and Attacking,
 * which shows the attack animator for attackTime. Walls reverse it. Death spawns five explosion
 * effects, and destruction decrements the source arm's counter.
 */
using UnityEngine;

public class Boss03MiniFrank : Enemy
{
    public enum State
    {
        Arriving,
        Falling,
        Moving,
        Attacking
    }

    [Header("Boss 03 Mini Frank Settings")]
    public State state;
    public Boss03Arm sourceArm;
    public Controller2D controller;
    public MyAnimator myAnimator;

    [Header("State 'Arriving' Settings")]
    public float arriveMoveSpeed = 2f;
    public float timeAfterArrive = 1f;

    [Header("State 'Falling' Settings")]
    public float gravity = -9.81f;
    public float minTimeAfterFalling = 1f;
    public float maxTimeAfterFalling = 3f;
    private Vector3 arriveTargetPosition;
    /// <summary>
    /// Drawn once in Start from the min–max range, between 1 and 3 s by default.
    /// </summary>
    private float timeAfterFalling;
    public GameObject landingEffectPrefab;

    [Header("State 'Moving' Settings")]
    public float minMovingTime = 3f;
    public float maxMovingTime = 5f;
    public float movingAcceleration = 2f;
    public float movingMaxMoveSpeed = 4f;
    private float movingTimeLeft;
    /// <summary>
    /// Ramps toward movingMaxMoveSpeed at movingAcceleration per second. With defaults, 4 / 2 gives
    /// 2 s to reach full speed and 2 s to stop.
    /// </summary>
    private float movingMoveSpeed;

    public float attackTime = 4f;
    [Header("State 'Attacking' Settings")]
    public MyAnimator myAnimatorAttack;
    private float attackTimeLeft;

    [Header("Explosion Prefabs")]
    public ExplosionEffect explosionEffectPrefab;

    /// <summary>
    /// This is going to be a multi-state mover. The main movement is horizontal, but it needs vertical movement too for the falling state.
    /// </summary>
    private Vector2 velocity;

    [HideInInspector]
    public Vector2 direction = Vector2.right;

    public override void Start()
    {
        base.Start();
        // The target is 8 units below the spawn point.
        arriveTargetPosition = transform.position + new Vector3(0f, -8f);
        timeAfterFalling = Random.Range(minTimeAfterFalling, maxTimeAfterFalling);

        if (myAnimatorAttack)
        {
            myAnimatorAttack.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (state == State.Arriving)
        {
            // Exact equality holds because MoveTowards lands exactly on the target.
            if (transform.position == arriveTargetPosition)
            {
                if (timeAfterArrive > 0f)
                {
                    timeAfterArrive -= Time.deltaTime;
                }
                else
                {
                    state = State.Falling;
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, arriveTargetPosition, arriveMoveSpeed * Time.deltaTime);
            }
        }
        else if (state == State.Falling)
        {
            if (controller.collisions.below)
            {
                // Cleared on the ground so old downward speed is not reapplied.
                velocity.y = 0f;

                if (timeAfterFalling > 0f)
                {
                    timeAfterFalling -= Time.deltaTime;
                }
                else
                {
                    state = State.Moving;
                    movingTimeLeft = Random.Range(minMovingTime, maxMovingTime);

                    myAnimator.ChangeAnimationClip("Mouth Closed");
                }
            }
            else
            {
                // Half of gravity is added before the move and half after it. With gravity −9.81
                // and dt 0.02, a fall from rest moves at −0.0981, then velocity ends the frame at
                // −0.1962.
                CalculateVelocityY();
                controller.Move(velocity * Time.deltaTime);
                CalculateVelocityY();

                // Checked straight after the move, so the landing effects play only on the contact
                // frame. Later frames take the grounded branch.
                if (controller.collisions.below)
                {
                    CameraFollow.Shake(0.5f);

                    if (Sound.instance && Sound.instance.sfxrSynthController)
                    {
                        Sound.instance.sfxrSynthController.PlayAudioClip("TrapFallingBlockImpact");
                    }

                    if (landingEffectPrefab)
                    {
                        Instantiate(landingEffectPrefab, transform.position, Quaternion.identity);
                    }
                }
            }
        }
        else if (state == State.Moving)
        {
            if (movingTimeLeft > 0f)
            {
                movingTimeLeft -= Time.deltaTime;

                // Switches the animation on the frame the run timer expires, while deceleration
                // continues in the else branch.
                if (movingTimeLeft <= 0f)
                {
                    myAnimator.ChangeAnimationClip(2, 5);
                }

                movingMoveSpeed = Mathf.MoveTowards(movingMoveSpeed, movingMaxMoveSpeed, movingAcceleration * Time.deltaTime);
            }
            else
            {
                movingMoveSpeed = Mathf.MoveTowards(movingMoveSpeed, 0f, movingAcceleration * Time.deltaTime);

                // Attack begins only at exactly 0, which MoveTowards reaches exactly.
                if (movingMoveSpeed == 0f)
                {
                    state = State.Attacking;
                    attackTimeLeft = attackTime;

                    if (myAnimatorAttack)
                    {
                        myAnimatorAttack.gameObject.SetActive(true);
                        myAnimatorAttack.ChangeAnimationClip(0, -1);
                    }
                }
            }

            // Applied in both branches, so the minion keeps moving while it decelerates.
            controller.Move(direction * movingMoveSpeed * Time.deltaTime);

            // Direction is set to point away from the wall and the scale is negated, keeping the
            // sprite mirrored to match the new direction.
            if (controller.collisions.left)
            {
                direction = Vector2.right;

                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }

            if (controller.collisions.right)
            {
                direction = Vector2.left;

                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
        }
        else if (state == State.Attacking)
        {
            if (attackTimeLeft > 0f)
            {
                attackTimeLeft -= Time.deltaTime;
            }
            else
            {
                state = State.Moving;
                movingTimeLeft = Random.Range(minMovingTime, maxMovingTime);

                myAnimator.ChangeAnimationClip(4, 1);

                if (myAnimatorAttack)
                {
                    myAnimatorAttack.gameObject.SetActive(false);
                }
            }
        }
    }

    private void CalculateVelocityY()
    {
        // Adds half of a frame's gravity. It is called twice per falling frame.
        velocity.y += gravity * Time.deltaTime / 2f;
    }

    // This method is called in an animation frame.
    private void PlayShockSound()
    {
        if (Sound.instance && Sound.instance.sfxrSynthController)
        {
            Sound.instance.sfxrSynthController.PlayAudioClip("ShockSound");
        }
    }

    public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
    {
        // The explosions are spawned at the current position before base.Die runs.
        InstantiateFinalExplosion();

        base.Die(enemyDeathArgs, playerNumber);
    }

    private void InstantiateFinalExplosion()
    {
        if (explosionEffectPrefab)
        {
            // i runs 0–1 and j runs −1–1, skipping the center, which gives five directions: left,
            // right, up-left, up and up-right. Each direction is normalized and moves at speed 8.
            for (int i = 0; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    if (i == 0 && j == 0)
                    {
                        // Skip the center.
                    }
                    else
                    {
                        ExplosionEffect explosionEffect = Instantiate(explosionEffectPrefab, transform.position, Quaternion.identity);
                        explosionEffect.baseMoveDirection = new Vector2(j, i).normalized;
                        explosionEffect.baseMoveSpeed = 8f;
                        explosionEffect.SetBaseMovement();
                    }
                }
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Unity's bool check is false for a destroyed arm, so minions that outlive their arm skip
        // the decrement.
        if (sourceArm)
        {
            sourceArm.currentMiniFrankCount--;
        }
    }
}
