/*
 * Runs a ground shooter that patrols and fires bursts at a player it sees ahead. Update advances
 * one state per frame, but only while the base Enemy reports isAlive and canMove. PrepareToWalk
 * waits timeToWalk, then attacks if a player is in sight or else starts walking. Walk moves
 * through Controller2D, turns at walls and ledges, and checks sight every 0.2 s. PrepareToAttack
 * waits timeToAttack, and Attack fires shotsPerAttack bullets spaced by timeBetweenShots before
 * returning to PrepareToWalk. Facing is kept as the sign of moveSpeed and copied into
 * localScale.x.
 */
using UnityEngine;

[RequireComponent(typeof(Controller2D))]
public class EnemyShooter02 : Enemy
{
    public State state = State.PrepareToWalk;

    [Header("Movement Settings")]
    public float moveSpeed = 1.875f;
    public bool detectEdges = true;
    /// <summary>
    /// Floor must be found within this distance below the leading bottom corner while walking, or
    /// the shooter turns around.
    /// </summary>
    private readonly float edgeRayLength = 0.25f;
    public LayerMask collisionMask;

    [Header("Gravity Settings")]
    public bool gravityEnabled = false;
    /// <summary>
    /// Applied only when gravityEnabled, half per MoveVertically call, twice per walking frame.
    /// </summary>
    public float gravityForce = -9.81f;

    [Header("Prepare To Walk")]
    public float timeToWalk = 0.5f;
    private float timeLeftToWalk = 0;

    [Header("Prepare To Attack")]
    public float timeToAttack = 0.5f;
    private float timeLeftToAttack = 0;

    [Header("Bullet Settings")]
    public GameObject bulletFirePrefab;
    public EnemyBullet bulletPrefab;
    public Vector2 bulletSpawnPositionOffset;
    public float angleVariation = 5;
    public float bulletDamage;

    [Header("Bullet Capsule Settings")]
    public ExplosionFragment bulletCapsulePrefab;
    public Vector2 bulletCapsuleSpawnPositionOffset;

    /// <summary>
    /// Range of both sight rays.
    /// </summary>
    public float distance = 12;
    [Header("Sight Settings")]
    public LayerMask targetMask;
    private float timeForNextRaycast;
    /// <summary>
    /// Sight checks while walking are limited to one per interval.
    /// </summary>
    private float timeBetweenRaycasts = 0.2f;

    [Header("Attack Settings")]
    public float timeBetweenAttacks;
    private float timeForNextAttack;
    public int shotsPerAttack = 10;
    private int shotsLeft;
    public float timeBetweenShots;
    private float timeForNextShot;

    private Animator animator;
    private Controller2D controller;
    private Vector2 velocity;

    public override void Start()
    {
        base.Start();

        timeLeftToWalk = timeToWalk;
        timeLeftToAttack = timeToAttack;
        animator = GetComponent<Animator>();
        controller = GetComponent<Controller2D>();
        // The walking direction comes from the initial facing: a negative localScale.x makes
        // moveSpeed negative, e.g. -1.875.
        moveSpeed = transform.localScale.x > 0 ? Mathf.Abs(moveSpeed) : -Mathf.Abs(moveSpeed);

        animator.SetTrigger("Idle");
        // Snaps onto the pixel grid, as every stop before an idle or an attack does.
        transform.position = Utils.SnapPixelVector3(transform.position);
    }

    void Update()
    {
        // While the shooter is not alive or not allowed to move, no state runs and every timer is
        // frozen.
        if (isAlive && canMove)
        {
            if (state == State.PrepareToWalk)
            {
                StatePrepareToWalk();
            }
            else if (state == State.Walk)
            {
                StateWalk();
            }
            else if (state == State.PrepareToAttack)
            {
                StatePrepareToAttack();
            }
            else if (state == State.Attack)
            {
                StateAttack();
            }
        }
    }

    private void StatePrepareToWalk()
    {
        if (timeLeftToWalk > 0)
        {
            timeLeftToWalk -= Time.deltaTime;
        }
        else
        {
            // Entering PrepareToAttack resets the wind-up timer and refills the burst; StateWalk
            // repeats the same setup.
            if (IsPlayerOnSight())
            {
                state = State.PrepareToAttack;
                timeLeftToAttack = timeToAttack;
                animator.SetTrigger("Idle");
                transform.position = Utils.SnapPixelVector3(transform.position);
                shotsLeft = shotsPerAttack;
            }
            else
            {
                state = State.Walk;
                animator.SetTrigger("Walk");
            }
        }
    }

    private void StateWalk()
    {
        // Gravity is split around the move, so the displacement uses the frame's average vertical
        // speed.
        CalculateVelocity();
        MoveVertically();
        controller.Move(velocity * Time.deltaTime);
        MoveVertically();

        // Reversing moveSpeed turns the shooter; localScale follows at the end of this method.
        if (controller.collisions.left || controller.collisions.right)
        {
            moveSpeed = -moveSpeed;
        }

        if (controller.collisions.above || controller.collisions.below)
        {
            velocity.y = 0;
        }

        if (detectEdges)
        {
            // Ledge checks run only when standing or when gravity is off, so a falling shooter
            // does not flip in mid-air.
            if (controller.collisions.below || !gravityEnabled)
            {
                // The ray starts at the bottom corner on the facing side; no hit on collisionMask
                // within 0.25 units means a drop ahead.
                Vector2 rayOrigin = transform.localScale.x < 0 ? controller.raycastOrigins.bottomLeft : controller.raycastOrigins.bottomRight;
                RaycastHit2D edgeDetector = Physics2D.Raycast(rayOrigin, Vector2.down, edgeRayLength, collisionMask);

                if (!edgeDetector)
                {
                    moveSpeed = -moveSpeed;
                }
            }
        }

        if (timeForNextRaycast > 0)
        {
            timeForNextRaycast -= Time.deltaTime;
        }
        else
        {
            // Adding the interval keeps leftover time; because timeForNextRaycast starts at 0, the
            // first check runs on the first walking frame.
            timeForNextRaycast += timeBetweenRaycasts;

            if (IsPlayerOnSight())
            {
                state = State.PrepareToAttack;
                timeLeftToAttack = timeToAttack;
                animator.SetTrigger("Idle");
                transform.position = Utils.SnapPixelVector3(transform.position);
                shotsLeft = shotsPerAttack;
            }
        }

        if (spriteRenderer)
        {
            // Facing is rewritten from the sign of moveSpeed every walking frame, but only when
            // spriteRenderer is set.
            transform.localScale = new Vector3(Mathf.Sign(moveSpeed), 1, 1);
        }
    }

    private bool IsPlayerOnSight()
    {
        // Calculates sight vision for upper body
        RaycastHit2D playerOnSightUpper = Physics2D.Raycast(transform.position + Vector3.up * 30 / 16, Vector2.right * transform.localScale.x, distance, targetMask);
        Debug.DrawRay(transform.position + Vector3.up * 30 / 16, Vector2.right * transform.localScale.x * distance, Color.magenta);

        // Calculates sight vision for lower body
        RaycastHit2D playerOnSightLower = Physics2D.Raycast(transform.position + Vector3.up * 8 / 16, Vector2.right * transform.localScale.x, distance, targetMask);
        Debug.DrawRay(transform.position + Vector3.up * 8 / 16, Vector2.right * transform.localScale.x * distance, Color.magenta);

        // If one of the required lower and upper body parts are detecting player on sight returns true
        if (playerOnSightUpper && playerOnSightUpper.collider.CompareTag("Player"))
        {
            return true;
        }
        else if (playerOnSightLower && playerOnSightLower.collider.CompareTag("Player"))
        {
            return true;
        }

        return false;
    }

    private void StatePrepareToAttack()
    {
        if (timeLeftToAttack > 0)
        {
            timeLeftToAttack -= Time.deltaTime;
        }
        else
        {
            // The shot counter was already filled when PrepareToAttack was entered.
            state = State.Attack;
        }
    }

    private void StateAttack()
    {
        if (shotsLeft > 0)
        {
            // timeForNextShot starts at 0, so the very first shot fires on entering Attack; later
            // bursts begin with whatever time remained from the previous burst.
            if (timeForNextShot > 0)
            {
                timeForNextShot -= Time.deltaTime;
            }
            else
            {
                timeForNextShot += timeBetweenShots;
                shotsLeft--;
                Shoot();
            }
        }
        else
        {
            // After the burst the shooter idles for timeToWalk before deciding again.
            state = State.PrepareToWalk;
            timeLeftToWalk = timeToWalk;
            animator.SetTrigger("Idle");
            transform.position = Utils.SnapPixelVector3(transform.position);
            timeForNextAttack = timeBetweenAttacks;
        }
    }

    private void CalculateVelocity()
    {
        velocity.x = (Vector2.right * moveSpeed).x;
    }

    private void MoveVertically()
    {
        if (gravityEnabled)
        {
            velocity.y += gravityForce * Time.deltaTime / 2;
        }
    }

    private void Shoot()
    {
        if (bulletPrefab)
        {
            animator.SetTrigger("Attack");

            Vector2 bulletOffset = bulletSpawnPositionOffset;
            // Offsets are set for a right-facing shooter and mirrored by the facing sign.
            bulletOffset.x *= Mathf.Sign(transform.localScale.x);
            Vector2 capsuleOffset = bulletCapsuleSpawnPositionOffset;
            capsuleOffset.x *= Mathf.Sign(transform.localScale.x);

            EnemyBullet newBullet = Instantiate(bulletPrefab, transform.position + (Vector3)bulletOffset, Quaternion.identity);
            // The aim is the facing direction rotated around z by a random angle within
            // ±angleVariation degrees, e.g. ±5° by default.
            newBullet.SetBulletDirection((Quaternion.AngleAxis(Random.Range(-angleVariation, angleVariation), Vector3.forward) * Vector2.right * transform.localScale.x), transform.localScale);
            // A bulletDamage of zero or less keeps the prefab's own damage.
            newBullet.damage = bulletDamage > 0 ? bulletDamage : newBullet.damage;

            GameObject fire = Instantiate(bulletFirePrefab, transform.position + (Vector3)bulletOffset, Quaternion.identity);
            // The muzzle fire copies the shooter's scale so it points the same way.
            fire.transform.localScale = transform.localScale;

            Instantiate(bulletCapsulePrefab, transform.position + (Vector3)capsuleOffset, Quaternion.identity);

            if (Sound.instance)
            {
                Sound.instance.PlayEnemyFlyer01ShotSound();
            }
        }
    }

    public enum State { Walk, PrepareToAttack, Attack, PrepareToWalk }
}
