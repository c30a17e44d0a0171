/*
 * Base behaviour for enemies: it tracks health, takes hits from players and hazard triggers,
 * flashes on damage, and runs a single death sequence that can spawn effects, award score and
 * destroy the object. Hit lowers health and calls Die when health reaches zero. Die is guarded by
 * isAlive, so any later call does nothing. Trigger contacts switch the canHurt, canMove and
 * canAttack flags that Hit and subclasses read, and register the enemy with the first area
 * activator it touches. Subclasses override Start, Die and the trigger handlers, calling the base
 * versions where they keep this behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [Header("Activation Settings")]
    public bool canMove;
    public bool canHurt;
    public bool canAttack;
    /// <summary>
    /// Shared by every enemy type: Awake raises it and OnDestroy lowers it, so it counts Enemy
    /// components that have woken and not yet been destroyed.
    /// </summary>
    public static int enemyCount = 0;

    [Header("Hit Flash Settings")]
    public SpriteRenderer spriteRenderer;
    public List<SpriteRenderer> extraRenderers = new List<SpriteRenderer>();
    /// <summary>
    /// Captured in Start from the sprite renderer; StopFlash puts it back on the main renderer and
    /// the extra renderers.
    /// </summary>
    protected Material defaultMaterial;
    public Material flashMaterial;
    public float flashDuration = 0.05f;

    [Header("Health Settings")]
    public float maxHealthCount = 4;
    /// <summary>
    /// Set to maxHealthCount in Start and clamped at 0 in Hit; reaching exactly 0 triggers Die.
    /// </summary>
    public float healthCount;
    public bool isAlive = true;
        
    [Header("Death Settings")]
    public GameObject enemyDeathPrefab;
    public Transform enemyDeathPosition;

    [Header("Score Settings")]
    public bool countScore = true;
    public int scoreBonus = 100;
    [Header("Point Indicator Settings")]
    public Transform pointIndicatorPosition;
    public Vector2 pointIndicatorSpawnPositionOffset;
    public bool applyTransformLocalScale = true;
    public bool playDeathSound = true;
    public float shakeAmountWhenDie = 0.5f;

    [Header("Other Settings")]
    public bool useAreaActivators = true;
    /// <summary>
    /// Holds the first area activator entered; once it is set, later area activators are ignored.
    /// </summary>
    AreaActivator areaActivator;

    [Header("Scripts Controller by AreaActivators")]
    public List<Animator> animators = new List<Animator>();
    public List<MyAnimator> myAnimators = new List<MyAnimator>();
    public List<PingPong> pingPongs = new List<PingPong>();

    private void Awake() {
        enemyCount++;
    }

    /// <summary>
    /// Falls back to a SpriteRenderer on this object when none is assigned; if there is no renderer
    /// at all, flashing is skipped.
    /// </summary>
    public virtual void Start()
    {
        if (!spriteRenderer)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if (spriteRenderer)
        {
            defaultMaterial = spriteRenderer.material;
        }

        healthCount = maxHealthCount;
    }

    /// <summary>
    /// Ignored while canHurt is false, unless the hit opts in with dealDamageWhenInactive; dead
    /// enemies take no damage.
    /// </summary>
    public virtual void Hit(PlayerHit playerHit)
    {
        if (!canHurt && !playerHit.dealDamageWhenInactive)
        {
            return;
        }
        if (isAlive)
        {
            if (playerHit.drainHealthPercent > 0)
            {
                // Drain is based on the damage actually absorbed, min(health, damage). With 3
                // health and 5 damage, 3 - 5 = -2, and adding 5 back gives 3. With 4 health and 2
                // damage it stays 2.
                float damageCaused = healthCount - playerHit.damage;

                if (damageCaused < 0)
                {
                    damageCaused += playerHit.damage;
                } else
                {
                    damageCaused = playerHit.damage;
                }

                // Example: 50 percent of 2 absorbed damage gives 1 health.
                float amount = playerHit.drainHealthPercent * damageCaused / 100;

                // With a loot prefab, the health travels as a collectable that follows the hitting
                // player. Otherwise it is added directly, capped at the player's maximum, and the
                // HUD bar is updated and blinked. A hit from PlayerNumber.None gets no direct
                // heal.
                if (ObjectSpawner.instance.lootFollowerHealthPrefab)
                {
                    Collectable collectable = Instantiate(ObjectSpawner.instance.lootFollowerHealthPrefab, transform.transform.position, Quaternion.identity);

                    collectable.collectableAmount = amount;
                    collectable.GetComponent<MoveTowardsPlayer>().playerNumber = playerHit.playerNumber;
                } else
                {
                    if (playerHit.playerNumber == Player.PlayerNumber.One)
                    {
                        Player.player01Instance.healthCount += amount;

                        Player.player01Instance.healthCount = Mathf.Min(Player.player01Instance.healthCount, Player.player01Instance.maxHealthCount);

                        HUDController.instance.SetPlayerHealth(Player.PlayerNumber.One, Player.player01Instance.healthCount / Player.player01Instance.maxHealthCount);

                        HUDController.instance.BlinkPlayer01HealthBar();
                    }
                    else if (playerHit.playerNumber == Player.PlayerNumber.Two)
                    {
                        Player.player02Instance.healthCount += amount;

                        Player.player02Instance.healthCount = Mathf.Min(Player.player02Instance.healthCount, Player.player02Instance.maxHealthCount);

                        HUDController.instance.SetPlayerHealth(Player.PlayerNumber.Two, Player.player02Instance.healthCount / Player.player02Instance.maxHealthCount);

                        HUDController.instance.BlinkPlayer02HealthBar();
                    }
                }
            }

            // Clamping keeps health from going below 0, so the exact equality check below can
            // detect death.
            healthCount = Mathf.Max(0, healthCount - playerHit.damage);

            Flash();

            if (healthCount == 0)
            {
                Die(new EnemyDeathArgs { countScore = true, destroyGameObject = true, enemyDeathType = EnemyDeathArgs.EnemyDeathType.Normal }, playerHit.playerNumber);
            }
        }
    }

    /// <summary>
    /// The isAlive guard makes the death sequence run once; repeated calls from overlapping
    /// triggers do nothing.
    /// </summary>
    public virtual void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
    {
        if (isAlive)
        {
            isAlive = false;

            GameObject enemyDeath;

            if (enemyDeathPrefab)
            {
                // The effect spawns at enemyDeathPosition if that is set, otherwise at this
                // object, snapped through Utils.SnapPixelVector3.
                enemyDeath = Instantiate(enemyDeathPrefab, Utils.SnapPixelVector3(enemyDeathPosition ? enemyDeathPosition.position : transform.position), Quaternion.identity);

                if (applyTransformLocalScale)
                {
                    enemyDeath.transform.localScale = transform.localScale;
                }
            }

            // Score needs both the per-call flag and this enemy's countScore; hazard deaths pass
            // false.
            if (enemyDeathArgs.countScore && countScore)
            {
                if (UserInterface.instance)
                {
                    if (pointIndicatorPosition)
                    {
                        UserInterface.instance.ShowPointIndicator((Vector2)pointIndicatorPosition.position + pointIndicatorSpawnPositionOffset, scoreBonus);
                    }
                    else
                    {
                        UserInterface.instance.ShowPointIndicator((Vector2)transform.position + pointIndicatorSpawnPositionOffset, scoreBonus);
                    }
                }

                // Score goes to the player who dealt the killing hit. PlayerNumber.None awards
                // nothing, though the indicator above is still shown.
                if (playerNumber == Player.PlayerNumber.One)
                {
                    if (Player.player01Instance)
                    {
                        Player.player01Instance.score += scoreBonus;

                        HUDController.instance.SetPlayerScore(Player.PlayerNumber.One, Player.player01Instance.score);
                    }
                } else
                if (playerNumber == Player.PlayerNumber.Two)
                {
                    if (Player.player02Instance)
                    {
                        Player.player02Instance.score += scoreBonus;

                        HUDController.instance.SetPlayerScore(Player.PlayerNumber.Two, Player.player02Instance.score);
                    }
                }
            }
            
            if (playDeathSound)
            {
                if (Sound.instance)
                {
                    Sound.instance.PlayEnemyDeathSound();
                }
            }
            
            // Only the Normal type is handled: it shakes the camera and destroys the object when
            // asked. EnemyCar01 clears destroyGameObject so it can run its own removal.
            switch (enemyDeathArgs.enemyDeathType)
            {
                case EnemyDeathArgs.EnemyDeathType.Normal:

                    CameraFollow.Shake(shakeAmountWhenDie);
                    if (enemyDeathArgs.destroyGameObject)
                    {
                        Destroy(gameObject);
                    }

                    break;
            }

            // Called with 1 on every death that passes the isAlive guard, whatever the cause.
            SteamAchievements.TriggerAchievement0(1);
        }
    }
        
    /// <summary>
    /// Swaps the main and extra renderers to flashMaterial and schedules StopFlash by name after
    /// flashDuration. Nothing happens unless both the main renderer and the flash material exist.
    /// </summary>
    void Flash()
    {
        if (spriteRenderer && flashMaterial)
        {
            spriteRenderer.material = flashMaterial;

            // The loop variable shadows the field, so inside the loop it names each extra renderer
            // in turn.
            foreach(SpriteRenderer spriteRenderer in extraRenderers)
            {
                spriteRenderer.material = flashMaterial;
            }

            Invoke("StopFlash", flashDuration);
        }
    }
    
    /// <summary>
    /// Restores the material captured in Start, and only runs if that capture happened.
    /// </summary>
    void StopFlash()
    {
        if (spriteRenderer && defaultMaterial)
        {
            spriteRenderer.material = defaultMaterial;

            foreach (SpriteRenderer spriteRenderer in extraRenderers)
            {
                spriteRenderer.material = defaultMaterial;
            }
        }
    }

    /// <summary>
    /// Dispatches on the collider's tag; the branches are exclusive, so one contact does at most
    /// one of these.
    /// </summary>
    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Area Activator"))
        {
            if (useAreaActivators)
            {
                if (!areaActivator)
                {
                    areaActivator = collision.GetComponent<AreaActivator>();

                    // Registers this enemy with the activator by message, then starts it frozen if
                    // that area is not active yet.
                    collision.SendMessage("AddEnemy", GetComponent<Enemy>());

                    if (!areaActivator.isActive)
                    {
                        canMove = false;
                        canAttack = false;
                    }
                }
            }
        } else
        if (collision.CompareTag("Activator"))
        {
            canHurt = true;
            canAttack = true;
        } else
        if (collision.CompareTag("Hurt All"))
        {
            // Deals one point of damage credited to no player; this has no effect while canHurt is
            // false.
            Hit(new PlayerHit { damage = 1, dealDamageWhenInactive = false, direction = Vector2.zero, drainHealthPercent = 0, playerNumber = Player.PlayerNumber.None });
        }
        else
        if (collision.CompareTag("Death Enemy") || collision.CompareTag("Death All") || collision.CompareTag("Rock of Death"))
        {
            // Hazard deaths award no score and credit no player.
            Die(new EnemyDeathArgs { countScore = false, destroyGameObject = true, enemyDeathType = EnemyDeathArgs.EnemyDeathType.Normal }, Player.PlayerNumber.None);
        }
    }

    /// <summary>
    /// Leaving the activator turns off hurting and attacking; canMove is left as it is.
    /// </summary>
    public virtual void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            canHurt = false;
            canAttack = false;
        }
    }

    public virtual void OnDestroy()
    {
        enemyCount--;
    }
}
