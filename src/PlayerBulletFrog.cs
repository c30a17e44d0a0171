/*
 * Drives a bouncing projectile that falls under gravity through Controller2D, turns around at
 * walls, and damages the first enemy or destructible trigger it meets. ResetBullet launches it
 * from a shot direction and facing; Update integrates gravity and collisions each frame and
 * switches the animator between Grounded and Not Grounded on landing and takeoff. A lifetime
 * countdown, restarted in OnEnable, retires it. On expiry or a hit it spawns an impact and returns
 * to Player.bulletType04Pool by deactivating.
 */
using UnityEngine;

[RequireComponent(typeof(Controller2D))]
public class PlayerBulletFrog : MonoBehaviour
{
    public float lifetime = 5f;
    private float timeToDestroy;
    public float damage = 1f;
    [Header("Movement Settings")]
    public float moveSpeed = 4f;
    [Header("Gravity Settings")]
    public float gravityForce = -9.81f;
    public Controller2D controller;
    [Header("Bullet Settings")]
    public PlayerBullet.BulletType bulletType;
    public Player.PlayerNumber playerNumber;
    [Header("Bullet Impact Settings")]
    public GameObject bulletImpactPrefab;
    [Header("Render Settings")]
    public SpriteRenderer spriteRenderer;
    public MyAnimator myAnimator;
    [Header("Audio Sources")]
    public AudioSource audioSourceShootingSound;
    public string oggNameShootingSound;
    public AudioSource audioSourceImpactSound;
    public string oggNameImpactSound;
    /// <summary>
    /// canHurt limits damage to one target per launch; groundedBefore holds last frame's grounded
    /// state to detect landing and takeoff.
    /// </summary>
    private bool grounded, groundedBefore, canHurt;
    private Vector2 velocity;


    void Update()
    {
        // Gravity is applied in two half steps around the move; at -9.81 and 60 fps each adds
        // about -0.082, about -0.164 per frame in total.
        MoveVertically();
        controller.Move(velocity * Time.deltaTime);
        MoveVertically();

        // A side hit flips the sign of moveSpeed, and CalculateVelocity turns that into horizontal
        // velocity and a matching localScale flip.
        if (controller.collisions.left || controller.collisions.right)
        {
            moveSpeed = -moveSpeed;
            CalculateVelocity();
        }

        // Vertical speed is cleared against a ceiling or floor so gravity does not keep building
        // while blocked.
        if (controller.collisions.above)
        {
            velocity.y = 0;
        }

        if (controller.collisions.below)
        {
            velocity.y = 0;
        }

        grounded = controller.collisions.below;

        if (grounded && !groundedBefore)
        {
            // On landing, a bullet slower than moveSpeed horizontally, such as one shot straight
            // up with velocity.x 0, is set moving the way it faces.
            if (Mathf.Abs(velocity.x) < Mathf.Abs(moveSpeed))
            {
                if (transform.localScale.x < 0)
                {
                    velocity.x = -Mathf.Abs(moveSpeed);
                }
                else if (transform.localScale.x > 0)
                {
                    velocity.x = Mathf.Abs(moveSpeed);
                }
            }

            myAnimator.ChangeAnimationClip("Grounded");
        }
        else if (!grounded && groundedBefore)
        {
            myAnimator.ChangeAnimationClip("Not Grounded");
        }

        // On the ground the sprite sits upright; in the air it follows the velocity.
        if (grounded)
        {
            spriteRenderer.transform.rotation = Quaternion.identity;
        }
        else
        {
            RotateSpriteRenderer();
        }


        // Expiry retires the bullet through the same impact and pool path as a hit.
        timeToDestroy -= Time.deltaTime;

        if (timeToDestroy <= 0)
        {
            InstantiateBulletImpact();
            AddToBulletPool();
        }

        // Must come last so the next frame compares against this frame's state.
        groundedBefore = grounded;
    }

    private void RotateSpriteRenderer()
    {
        float angle = Mathf.Atan2(velocity.normalized.y, velocity.normalized.x) * Mathf.Rad2Deg;

        // Flip Angle If X Axis Is Opposite
        if (transform.localScale.x < 0)
        {
            angle -= 180;
        }

        spriteRenderer.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    /// <summary>
    /// Gives moveSpeed the sign of localScale.x, then picks a launch velocity from direction. With
    /// moveSpeed 4: no direction gives x 0 and y 4/3 ≈ 1.33; a horizontal one keeps that 1.33 hop;
    /// a vertical one goes straight at 4; a diagonal (1, 1) gives x 4 and y 4 × 0.707 ≈ 2.83, since
    /// only y uses the normalized direction.
    /// </summary>
    public void ResetBullet(Vector2 direction, Vector2 localScale, bool playerGrounded)
    {
        canHurt = true;
        moveSpeed = Mathf.Abs(moveSpeed) * Mathf.Sign(localScale.x);
        if (direction.x == 0 && direction.y == 0)
        {
            velocity.x = direction.x * Mathf.Abs(moveSpeed);
            velocity.y = (Mathf.Abs(moveSpeed) / 3f);
        }
        else if (direction.x == 0 && direction.y != 0)
        {
            velocity.x = 0;
            velocity.y = direction.normalized.y * Mathf.Abs(moveSpeed);
        }
        else if (direction.x != 0 && direction.y == 0)
        {
            velocity.x = direction.x * Mathf.Abs(moveSpeed);
            velocity.y = (Mathf.Abs(moveSpeed) / 3f);
        }
        else if (direction.x != 0 && direction.y != 0)
        {
            velocity.x = direction.x * Mathf.Abs(moveSpeed);
            velocity.y = direction.normalized.y * Mathf.Abs(moveSpeed);
        }

        transform.localScale = localScale;

        // A downward shot from a grounded player is moved up half a unit before its first move.
        if (playerGrounded && direction.y < 0f)
        {
            transform.Translate(Vector3.up * 0.5f);
        }

        RotateSpriteRenderer();
        myAnimator.ChangeAnimationClip("Not Grounded");
    }

    private void CalculateVelocity()
    {
        velocity.x = moveSpeed;
        transform.localScale = new Vector3(Mathf.Sign(velocity.x), 1, 1);
    }

    private void MoveVertically()
    {
        velocity.y += gravityForce * Time.deltaTime / 2;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (canHurt)
        {
            if (collision.CompareTag("Enemy"))
            {
                canHurt = false;
                // The receiver gets the bullet's localScale as direction, so the side follows the
                // way the bullet faces.
                collision.SendMessage("Hit", new PlayerHit()
                {
                    dealDamageWhenInactive = false,
                    damage = damage,
                    direction = transform.localScale,
                    playerNumber = playerNumber
                }, SendMessageOptions.DontRequireReceiver);

                Utils.PlayAudioSource(audioSourceImpactSound, true);
                InstantiateBulletImpact();
                AddToBulletPool();
            }
            else if (collision.CompareTag("Destructible"))
            {
                canHurt = false;
                collision.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
                Utils.PlayAudioSource(audioSourceImpactSound, true);
                InstantiateBulletImpact();
                AddToBulletPool();
            }
        }
    }


    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            AddToBulletPool();
        }
    }

    private void InstantiateBulletImpact()
    {
        if (bulletImpactPrefab)
        {
            Vector2 impactPosition = transform.position;

            impactPosition = new Vector3(PixelArtUtils.NearestPoint(impactPosition.x), PixelArtUtils.NearestPoint(impactPosition.y), 0f);
            GameObject bulletImpact = Instantiate(bulletImpactPrefab, impactPosition, Quaternion.identity);
            // The impact is mirrored against the bullet's facing.
            bulletImpact.transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }

    private void AddToBulletPool()
    {
        gameObject.SetActive(false);

        if (!Player.bulletType04Pool.Contains(this))
        {
            Player.bulletType04Pool.Add(this);
        }
    }

    void OnEnable()
    {
        // Restarts the lifetime on each reuse from the pool.
        timeToDestroy = lifetime;
    }
}
