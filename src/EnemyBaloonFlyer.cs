/*
 * Flying enemy that drifts along moveDirection while bobbing on a sine wave, and fires bursts of
 * randomly spread diagonal shots while canAttack is true. Update advances the sine phase, moves
 * the enemy, sets its height from the phase, flips the enemy sprite once, then runs the burst
 * timers. Dying releases a balloon object before the base death runs, and leaving the activator
 * destroys the enemy.
 */
using UnityEngine;

public class EnemyBaloonFlyer : Enemy
{
    [Header("Movement Settings")]
    public float moveSpeed = 2;
    public Vector2 moveDirection = Vector2.left;
    public float sinAmplitude = 0.5f;
    public float sinSpeed = 1;
    public float sinPeriod = Mathf.PI * 2;
    [Header("Sin() Settings")]
    public float sin;
    public float angleVariation = 5;

    [Header("Renderer Settings")]
    public Transform baloonRendererTransform;
    public Transform enemyRendererTransform;

    [Header("Bullet Settings")]
    public GameObject bulletFirePrefab;
    public EnemyBullet bulletPrefab;
    public Vector2 bulletSpawnPositionOffset;
    float timeForNextAttack;
    /// <summary>
    /// Shots left in the current burst; refilled to shotsPerAttack after each burst.
    /// </summary>
    int shotsLeft;
    [Header("Attack Settings")]
    public float timeBetweenAttacks = 2;
    public int shotsPerAttack = 10;
    public float timeBetweenShots;
    float timeForNextShot;

    [Header("Destroy Settings")]
    public MoveGameObject partyBaloonPrefab;

    bool enemyTransformFlipped;
    /// <summary>
    /// Height around which the sine bob is centred, taken in Start.
    /// </summary>
    float startYPosition;

    public override void Start()
    {
        base.Start();

        startYPosition = transform.position.y;

        timeForNextShot = 0;
        shotsLeft = shotsPerAttack;
    }

    void Update()
    {
        sin += sinSpeed * Time.deltaTime;
        // Wrapping by one period keeps the phase small, and with a period of 2π it does not change
        // the sine value.
        if (sin > sinPeriod) { sin -= sinPeriod;  }

        // Movement
        transform.Translate(moveDirection * moveSpeed * Time.deltaTime);

        // Overwrites y every frame, so any vertical part of the Translate above is discarded.
        transform.position = new Vector3(transform.position.x, startYPosition + Mathf.Sin(sin) * sinAmplitude, transform.position.z);

        if (!enemyTransformFlipped)
        {
            // Compares world x against 0, and the flip happens only once.
            if (transform.position.x < 0)
            {
                enemyTransformFlipped = true;
                enemyRendererTransform.localScale = Vector3.one;
            }
        }

        // Attack
        if (canAttack)
        {
            if (timeForNextAttack > 0)
            {
                timeForNextAttack -= Time.deltaTime;
            } else
            {
                // Example: with 10 shots per attack, 0.1 s between shots and 2 s between attacks,
                // the first burst starts on the first frame. Ten shots go out about 0.1 s apart,
                // then the enemy waits 2 s.
                if (shotsLeft > 0)
                {
                    if (timeForNextShot > 0)
                    {
                        timeForNextShot -= Time.deltaTime;
                    } else
                    {
                        timeForNextShot += timeBetweenShots;

                        shotsLeft--;

                        Shoot();

                        if (shotsLeft == 0)
                        {
                            timeForNextAttack += timeBetweenAttacks;
                            timeForNextShot = 0;
                            shotsLeft = shotsPerAttack;
                        }
                    }
                }
            }
        }
    }

    public virtual void Shoot()
    {
        if (bulletPrefab)
        {
            Vector2 spawnPosition = bulletSpawnPositionOffset;
            spawnPosition.x *= Mathf.Sign(enemyRendererTransform.localScale.x);
            
            // The angle is a random value within ±angleVariation minus 45 times the facing sign.
            // Facing right (x scale 1) gives about (0.71, -0.71); facing left gives (-0.71,
            // -0.71). Shots therefore go diagonally down toward the facing side, and the scale's
            // size also scales the vector.
            Instantiate(bulletPrefab, enemyRendererTransform.position + (Vector3)spawnPosition, Quaternion.identity).SetBulletDirection(
                (Vector2)(Quaternion.AngleAxis(Random.Range(-angleVariation, angleVariation) - Mathf.Sign(enemyRendererTransform.localScale.x) * 45, Vector3.forward) * Vector3.right * enemyRendererTransform.localScale.x), enemyRendererTransform.localScale);
            
            // The muzzle effect is parented to the renderer so it moves with the enemy.
            Instantiate(bulletFirePrefab, enemyRendererTransform.transform.position + (Vector3)spawnPosition, Quaternion.identity, enemyRendererTransform);

            Sound.instance.PlayEnemyFlyer01ShotSound();
        }
    }

    public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
    {
        if (partyBaloonPrefab)
        {
            // The balloon flies left at the enemy's speed. It is spawned before base.Die, which
            // may destroy this object.
            MoveGameObject party = Instantiate(partyBaloonPrefab, baloonRendererTransform.position, Quaternion.identity);

            party.direction = Vector2.left;
            party.speed = moveSpeed;
        }

        base.Die(enemyDeathArgs, playerNumber);
    }

    /// <summary>
    /// Replaces the base handler: leaving the activator destroys the enemy instead of toggling its
    /// flags.
    /// </summary>
    public override void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            Destroy(gameObject);
        }
    }
}
