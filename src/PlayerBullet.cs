/*
 * Moves a straight-flying player projectile each frame and finds hits by raycasting ahead of it,
 * first from its own position and then from any extra origins. A hit goes to ProcessHit, which
 * sends a Hit message whose payload depends on the target's tag, spawns an impact object snapped
 * to the pixel grid, and returns the bullet to a static pool on Player by deactivating it.
 * SetBulletDirection only stores the direction; velocity is derived from it in
 * SetVelocityAndLocalScale, which Start calls once, so a reused bullet needs that call again after
 * each new direction. The raycasts use working copies of the masks, which SetLayerMask rebuilds so
 * friendly fire can add the opposing player's layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerBullet : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    [Header("Bullet Settings")]
    public BulletType bulletType;
    public Player.PlayerNumber playerNumber;
    public float damage = 1f;
    [Header("Player Layers")]
    public LayerMask player01Layer;
    public LayerMask player02Layer;
    [Header("Movement Settings")]
    public float moveSpeed = 25f;
    [Header("Collision Detection Settings")]
    public LayerMask mainCollisionMask;
    /// <summary>
    /// Working mask used by the main raycast, rebuilt from mainCollisionMask in Start and
    /// SetLayerMask.
    /// </summary>
    public LayerMask mainCollisionMaskCopy;
    [Header("Extra Raycasts (Vector3)")]
    public List<BulletExtraRaycast> playerBulletExtraRaycasts = new List<BulletExtraRaycast>();
    /// <summary>
    /// Transforms whose world positions serve as extra ray origins, all cast with
    /// extraRaycastCollisionMask2Copy.
    /// </summary>
    public List<Transform> playerBulletExtraRaycasts2 = new List<Transform>();
    [Header("Extra Raycasts (Transform)")]
    public LayerMask extraRaycastCollisionMask2;
    public LayerMask extraRaycastCollisionMask2Copy;
    [Header("Bullet Impact Settings")]
    public GameObject bulletImpactPrefab;
    public bool rotateBulletImpact = true;
    private Vector2 direction, velocity, impactPosition;

    public enum BulletType
    {
        Type01,
        Type02,
        Type03,
        Type04,
        Type05,
        Type06
    }

    void Start()
    {
        mainCollisionMaskCopy = mainCollisionMask;
        extraRaycastCollisionMask2Copy = extraRaycastCollisionMask2;
        SetVelocityAndLocalScale();
        SetLayerMask();
    }

    void Update()
    {
        // The ray covers this frame's travel plus 0.1 units of margin. At moveSpeed 25 and 60 fps
        // that is about 0.417 + 0.1 = 0.517 units, cast from the position before Translate.
        RaycastHit2D raycast = Physics2D.Raycast(transform.position, direction, moveSpeed * Time.deltaTime + 0.1f, mainCollisionMaskCopy);
        Debug.DrawRay(transform.position, velocity * Time.deltaTime, Color.red);

        // A hit from the main ray skips the extra rays; the bullet is already inactive after
        // ProcessHit, though Translate below still runs.
        if (raycast)
        {
            ProcessHit(raycast);
        }
        else
        {
            // The first offset ray that hits is processed and Update returns at once, skipping the
            // Translate at the end.
            foreach (BulletExtraRaycast bulletExtraRaycast in playerBulletExtraRaycasts)
            {
                RaycastHit2D extraRaycast = Physics2D.Raycast(transform.position + new Vector3(bulletExtraRaycast.originPositionOffset.x, bulletExtraRaycast.originPositionOffset.y, 0f),
                                                              direction,
                                                              moveSpeed * Time.deltaTime + 0.1f,
                                                              bulletExtraRaycast.extraRaycastCollisionsMask);

                Debug.DrawRay(transform.position + new Vector3(bulletExtraRaycast.originPositionOffset.x, bulletExtraRaycast.originPositionOffset.y, 0f),
                              velocity * Time.deltaTime,
                              Color.red);

                if (extraRaycast)
                {
                    ProcessHit(extraRaycast);
                    return;
                }
            }

            // Reached only if no offset ray hit; it stops at the first hit and then falls through
            // to Translate.
            foreach (Transform extraRaycastTransform in playerBulletExtraRaycasts2)
            {
                RaycastHit2D extraRaycast = Physics2D.Raycast(extraRaycastTransform.position, direction, moveSpeed * Time.deltaTime + 0.1f, extraRaycastCollisionMask2Copy);

                Debug.DrawRay(extraRaycastTransform.position, velocity * Time.deltaTime, Color.red);

                if (extraRaycast)
                {
                    ProcessHit(extraRaycast);
                    break;
                }
            }
        }

        transform.Translate(velocity * Time.deltaTime);
    }

    /// <summary>
    /// The sprite child is rotated to face the direction, less 180 degrees when mirrored: for
    /// direction (-1, 0) with localScale.x -1, Atan2 gives 180, minus 180 is 0, so the flipped
    /// sprite faces left unrotated. Without a spriteRenderer neither the angle nor localScale is
    /// applied.
    /// </summary>
    public void SetBulletDirection(Vector2 direction, Vector3 localScale)
    {
        this.direction = direction;

        if (spriteRenderer)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            if (localScale.x < 0f) angle -= 180f;

            transform.localScale = localScale;
            spriteRenderer.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }

    /// <summary>
    /// Velocity is a snapshot of direction times moveSpeed, so this must run after
    /// SetBulletDirection; a unit direction at moveSpeed 25 covers 25 units per second.
    /// </summary>
    public void SetVelocityAndLocalScale()
    {
        velocity = direction * moveSpeed;
    }

    /// <summary>
    /// Enemies receive a PlayerHit, Destructible objects a bare float damage, and Player-tagged
    /// colliders an EnemyHit unless the bullet is Type05. DontRequireReceiver lets targets without
    /// a Hit method ignore the message. Every hit recycles the bullet, whatever the tag.
    /// </summary>
    private void ProcessHit(RaycastHit2D hit)
    {
        impactPosition = hit.point;

        if (hit.collider.gameObject.CompareTag("Enemy"))
        {
            PlayImpactSound();
            hit.collider.gameObject.SendMessage("Hit", new PlayerHit()
            {
                dealDamageWhenInactive = false,
                damage = damage,
                playerNumber = playerNumber,
                attackType = PlayerHit.AttackType.Bullet,
                direction = direction
            }, SendMessageOptions.DontRequireReceiver);
        }
        else if (hit.collider.CompareTag("Destructible"))
        {
            PlayImpactSound();
            hit.collider.gameObject.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
        }
        else if (hit.collider.CompareTag("Player"))
        {
            PlayImpactSound();

            if (bulletType != BulletType.Type05)
            {
                hit.collider.gameObject.SendMessage("Hit", new EnemyHit()
                {
                    damage = damage,
                    direction = direction
                }, SendMessageOptions.DontRequireReceiver);
            }
        }

        if (bulletImpactPrefab)
        {
            // A hit point of exactly (0, 0) counts as unset and is replaced by the bullet
            // position.
            if (impactPosition == Vector2.zero) impactPosition = transform.position;

            impactPosition = new Vector3(PixelArtUtils.NearestPoint(impactPosition.x), PixelArtUtils.NearestPoint(impactPosition.y), 0f);
            GameObject bulletImpact = Instantiate(bulletImpactPrefab, impactPosition, Quaternion.identity);

            if (rotateBulletImpact)
            {
                // Turns the prefab so its local left axis lines up with the surface normal.
                bulletImpact.transform.rotation = Quaternion.FromToRotation(Vector3.left, hit.normal);
            }
            else
            {
                bulletImpact.transform.localScale = transform.localScale;
            }

            // Explosion Type
            if (bulletType == BulletType.Type05)
            {
                // Overrides the rotation and scale set above to match the bullet sprite, and
                // parents the explosion to the hit collider so it moves with it; the prefab must
                // carry an Explosion component.
                Explosion explosion = bulletImpact.GetComponent<Explosion>();
                explosion.playerNumber = playerNumber;
                explosion.attackType = PlayerHit.AttackType.Explosion;
                bulletImpact.transform.localScale = transform.localScale;
                bulletImpact.transform.rotation = spriteRenderer.transform.rotation;
                bulletImpact.transform.SetParent(hit.collider.transform);
            }
        }

        AddToBulletPool();
    }

    public void SetLayerMask()
    {
        // The working masks are reset from the originals before adding, so repeated calls do not
        // accumulate layers; with friendly fire off they keep their current values.
        if (GameController.friendlyFire)
        {
            mainCollisionMaskCopy = mainCollisionMask;
            extraRaycastCollisionMask2Copy = extraRaycastCollisionMask2;

            if (playerNumber == Player.PlayerNumber.One)
            {
                mainCollisionMaskCopy += player02Layer;
                extraRaycastCollisionMask2Copy += player02Layer;
            }
            else if (playerNumber == Player.PlayerNumber.Two)
            {
                mainCollisionMaskCopy += player01Layer;
                extraRaycastCollisionMask2Copy += player01Layer;
            }
        }
    }

    /// <summary>
    /// Shots that hit nothing are recycled when they leave an Activator trigger.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            AddToBulletPool();
        }
    }

    /// <summary>
    /// Deactivates first, then adds to the pool for bulletType; Contains keeps a bullet recycled
    /// twice from being listed twice. Type03 and Type04 have no branch here and are only
    /// deactivated.
    /// </summary>
    private void AddToBulletPool()
    {
        gameObject.SetActive(false);

        if (bulletType == BulletType.Type01)
        {
            if (!Player.bulletType01Pool.Contains(this))
            {
                Player.bulletType01Pool.Add(this);
            }
        }
        else if (bulletType == BulletType.Type02)
        {
            if (!Player.bulletType02Pool.Contains(this))
            {
                Player.bulletType02Pool.Add(this);
            }
        }
        else if (bulletType == BulletType.Type05)
        {
            if (!Player.bulletType05Pool.Contains(this))
            {
                Player.bulletType05Pool.Add(this);
            }
        }
        else if (bulletType == BulletType.Type06)
        {
            if (!Player.bulletType06Pool.Contains(this))
            {
                Player.bulletType06Pool.Add(this);
            }
        }
    }

    private void PlayImpactSound()
    {
        // Every tag plays the same Type01 impact sound, and only while a Sound instance exists.
        if (Sound.instance)
        {
            Sound.instance.PlayBulletType01ImpactSound();
        }
    }
}
