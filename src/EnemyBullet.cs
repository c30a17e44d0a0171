/*
 * Projectile fired by enemies: it moves by its own velocity, optionally under gravity, and each
 * frame raycasts ahead to find what it is about to hit. Spawners call SetBulletDirection right
 * after Instantiate; Start then turns that direction into a velocity and sets a lifetime. A
 * raycast hit, a damaging trigger contact or leaving the activator ends the bullet. Ending it may
 * hurt a player by message, spawn a pixel-snapped impact effect, and release the particle system
 * so its trail can fade.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    /// <summary>
    /// Set by SetBulletDirection. Its length scales the speed, because velocity is direction times
    /// moveSpeed.
    /// </summary>
    protected Vector2 direction;
    protected Vector2 velocity;
    public bool isActive;
    public bool useTriggerDealDamage;
    public Rotate rotate;
    public SpriteRenderer spriteRenderer;

    [Header("Collision Detection Settings")]
    public LayerMask mainCollisionMask;
    [Header("Extra Raycasts (Vector3)")]
    public List<BulletExtraRaycast> enemyBulletExtraRaycasts = new List<BulletExtraRaycast>();
    [Header("Extra Raycasts (Transform)")]
    public LayerMask extraRaycastCollisionMask2;
    public List<Transform> enemyBulletExtraRaycasts2 = new List<Transform>();

    public bool useGravity;
    public Vector2 gravityForce;

    [Header("Movement Settings")]
    public float moveSpeed = 12.5f;
    public bool rotateBulletImpact = true;

    [Header("Other Settings")]
    public bool destroyOnExitActivator = true;

    [Header("Projectile Impact Settings")]
    public GameObject bulletImpactPrefab;
    public bool hurtPlayer = true;
    public float damage = 1;

    [Header("Particle System Settings")]
    public ParticleSystem myParticleSystem;

    public float destroyAfterXSeconds;

    void Start()
    {
        // Runs after the spawner's SetBulletDirection call, so velocity uses the direction given
        // there.
        SetVelocityAndLocalScale();

        if (useGravity)
        {
            // A zero gravityForce means the project's 2D physics gravity is used instead.
            if (gravityForce == Vector2.zero)
            {
                gravityForce = Physics2D.gravity;
            }
        }

        // Without a set lifetime, the bullet is removed after 30 seconds.
        if (destroyAfterXSeconds > 0)
        {
            Destroy(gameObject, destroyAfterXSeconds);
        } else
        {
            Destroy(gameObject, 30f);
        }
    }

    public virtual void Update()
    {
        // Gravity is applied in two half steps around the move, so the position changes by the
        // average of the starting and ending velocity. When gravityForce.x is 0, horizontal speed
        // is unchanged.
        if (useGravity)
        {
            velocity.x = Mathf.MoveTowards(velocity.x, 0, gravityForce.x * Time.deltaTime / 2);
            velocity.y += gravityForce.y * Time.deltaTime / 2;
        }

        transform.Translate(velocity * Time.deltaTime, Space.World);

        if (useGravity)
        {
            velocity.x = Mathf.MoveTowards(velocity.x, 0, gravityForce.x * Time.deltaTime / 2);
            velocity.y += gravityForce.y * Time.deltaTime / 2;
        }

        // The cast follows the current velocity, so an arc under gravity is followed too. Its length
        // is one frame of that speed plus 0.1, so contact is found before the bullet passes through.
        RaycastHit2D raycastHit2D = Physics2D.Raycast(transform.position, velocity, velocity.magnitude * Time.deltaTime + 0.1f, mainCollisionMask);

        Debug.DrawRay(transform.position, velocity * Time.deltaTime, Color.red);

        if (raycastHit2D)
        {
            ProcessHit(raycastHit2D);
        }
        else
        {
            // Extra casts run only when the main cast misses, each list stops at its first hit,
            // and the second list runs only when the first misses.
            foreach (BulletExtraRaycast bulletExtraRaycast in enemyBulletExtraRaycasts)
            {
                raycastHit2D = Physics2D.Raycast(transform.position + new Vector3(bulletExtraRaycast.originPositionOffset.x, bulletExtraRaycast.originPositionOffset.y, 0), velocity, velocity.magnitude * Time.deltaTime + 0.1f, bulletExtraRaycast.extraRaycastCollisionsMask);

                Debug.DrawRay(transform.position + new Vector3(bulletExtraRaycast.originPositionOffset.x, bulletExtraRaycast.originPositionOffset.y, 0), velocity * Time.deltaTime, Color.red);

                if (raycastHit2D)
                {
                    ProcessHit(raycastHit2D);

                    break;
                }
            }
            if (!raycastHit2D)
            foreach (Transform bulletExtraRaycast in enemyBulletExtraRaycasts2)
            {
                raycastHit2D = Physics2D.Raycast(bulletExtraRaycast.position, velocity, velocity.magnitude * Time.deltaTime + 0.1f, extraRaycastCollisionMask2);

                Debug.DrawRay(bulletExtraRaycast.position, velocity * Time.deltaTime, Color.red);

                if (raycastHit2D)
                {
                    ProcessHit(raycastHit2D);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Stores direction even without a sprite renderer. With one, it copies the shooter's scale and
    /// rotates the sprite to point along direction. For a mirrored shooter, 180 degrees are
    /// removed: direction (-1, 1) gives 135, which becomes -45 under the flipped scale.
    /// </summary>
    public void SetBulletDirection(Vector2 direction, Vector3 localScale)
    {
        this.direction = direction;

        if (spriteRenderer)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            if (localScale.x < 0)
            {
                angle -= 180;
            }

            transform.localScale = localScale;

            spriteRenderer.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }

    public void SetVelocityAndLocalScale()
    {
        velocity = direction * moveSpeed;
    }

    Vector2 impactPosition;
    /// <summary>
    /// impactPosition is a field shared with Destroy() and the trigger path.
    /// </summary>
    protected void ProcessHit(RaycastHit2D hit)
    {
        impactPosition = hit.point;

        // Only colliders tagged Player get the Hit message; other surfaces simply end the bullet.
        if (hit.collider.CompareTag("Player") && hurtPlayer)
        {
            hit.collider.SendMessage("Hit", new EnemyHit { damage = damage, direction = direction }, SendMessageOptions.DontRequireReceiver);
        }
                
        if (bulletImpactPrefab)
        {
            // A zero hit point is treated as unset and replaced by the bullet's position.
            if (impactPosition == Vector2.zero)
            {
                impactPosition = transform.position;
            }

            impactPosition = (Vector2)new Vector3(PixelArtUtils.NearestPoint(impactPosition.x), PixelArtUtils.NearestPoint(impactPosition.y));

            GameObject bulletImpact = Instantiate(bulletImpactPrefab, impactPosition, Quaternion.identity);

            if (rotateBulletImpact)
            {
                // Turns the effect so that its left side lines up with the surface normal.
                bulletImpact.transform.rotation = Quaternion.FromToRotation(Vector3.left, hit.normal);
            }
        }

        DetachParticleSystem();
        Destroy(gameObject);
    }

    /// <summary>
    /// Public way to end the bullet with its impact effect, without damage or rotation. The inner
    /// call takes an argument, so it reaches the engine's Destroy rather than this method.
    /// </summary>
    public void Destroy()
    {
        if (bulletImpactPrefab)
        {
            if (impactPosition == Vector2.zero)
            {
                impactPosition = transform.position;
            }

            impactPosition = (Vector2)new Vector3(PixelArtUtils.NearestPoint(impactPosition.x), PixelArtUtils.NearestPoint(impactPosition.y));

            Instantiate(bulletImpactPrefab, impactPosition, Quaternion.identity);
        }

        DetachParticleSystem();
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            isActive = true;
        } else
        if (useTriggerDealDamage)
        {
            // Trigger damage applies only when this option is set; an activator contact always
            // takes the first branch instead.
            if (collision.CompareTag("Player") && hurtPlayer)
            {
                impactPosition = transform.position;

                collision.SendMessage("Hit", new EnemyHit { damage = damage, direction = direction }, SendMessageOptions.DontRequireReceiver);

                if (bulletImpactPrefab)
                {
                    if (impactPosition == Vector2.zero)
                    {
                        impactPosition = transform.position;
                    }

                    impactPosition = (Vector2)new Vector3(PixelArtUtils.NearestPoint(impactPosition.x), PixelArtUtils.NearestPoint(impactPosition.y));

                    Instantiate(bulletImpactPrefab, impactPosition, Quaternion.identity);
                }

                DetachParticleSystem();
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
                if (destroyOnExitActivator)
                {
                    DetachParticleSystem();
                    Destroy(gameObject);
                }
        }
    }

    /// <summary>
    /// Stops looping and emission, then unparents the particles so they outlive the destroyed
    /// bullet and fade out.
    /// </summary>
    void DetachParticleSystem()
    {
        if (myParticleSystem)
        {
            ParticleSystem.MainModule ma = myParticleSystem.main;
            ma.loop = false;
            ParticleSystem.EmissionModule em = myParticleSystem.emission;
            em.enabled = false;
            myParticleSystem.transform.SetParent(null);
        }
    }
}
