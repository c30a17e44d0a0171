/*
 * Car enemy that drives sideways and can move vertically between two stage spawn heights,
 * optionally bouncing between them. Its death is delayed: Die keeps the object and disables its
 * collider. Update, seeing isAlive false, then plays three explosions 0.125 s apart before shaking
 * the camera, spawning four fragments and destroying the car.
 */
using UnityEngine;

public class EnemyCar01 : Enemy
{
    [Header("Enemy Car - Movement Settings")]
    public float horizontalSpeed = -4;
    public float verticalSpeed;
    public bool pingPong;

    [Header("Explosion Settings")]
    public ExplosionEffect explosionEffectPrefab;
    int explosionsLeft = 3;
    float timeForNextExplosion;
    float timeBetweenExplosions = 0.125f;

    [Header("Explosion Fragment Settings")]
    public ExplosionFragment explosionFragmentPrefab;

    float targetYPosition;

    public override void Start()
    {
        base.Start();

        // A negative speed heads for spawnPosition06's height and a positive one for
        // spawnPosition01's; the sign is then dropped. A speed of zero leaves the car at its
        // current height.
        if (verticalSpeed < 0)
        {
            targetYPosition = Stage0701.instance.spawnPosition06.y;
        } else
        if (verticalSpeed > 0)
        {
            targetYPosition = Stage0701.instance.spawnPosition01.y;
        }

        verticalSpeed = Mathf.Abs(verticalSpeed);
    }

    void Update()
    {
        // Movement is left times horizontalSpeed, so the default of -4 moves the car right at 4
        // units per second.
        transform.Translate(Vector2.left * horizontalSpeed * Time.deltaTime);

        if (verticalSpeed != 0)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, targetYPosition), verticalSpeed * Time.deltaTime);

            if (pingPong)
            {
                // MoveTowards lands exactly on the target, so an equality check detects arrival
                // and swaps the goal.
                if (transform.position.y == targetYPosition)
                {
                    if (targetYPosition == Stage0701.instance.spawnPosition01.y) {
                        targetYPosition = Stage0701.instance.spawnPosition06.y;
                    } else
                    if (targetYPosition == Stage0701.instance.spawnPosition06.y)
                    {
                        targetYPosition = Stage0701.instance.spawnPosition01.y;
                    }
                }
            }
        }

        // Sets z to follow y every frame.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);

        if (!isAlive)
        {
            // Movement keeps running while these explosions play. Since timeForNextExplosion
            // starts at 0, the first blast is immediate and the next two come at 0.125 s and 0.25
            // s. Removal follows about 0.375 s after death.
            if (explosionsLeft > 0)
            {
                if (timeForNextExplosion > 0)
                {
                    timeForNextExplosion -= Time.deltaTime;
                } else
                {
                    timeForNextExplosion += timeBetweenExplosions;
                    ExplosionEffect explosionEffect = Instantiate(explosionEffectPrefab, transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(0f, 1f)), Quaternion.identity);

                    explosionEffect.animationMoveSpeed = 24;
                    explosionEffect.animationMoveDirection = Vector2.left;

                    if (Sound.instance)
                    {
                        if (Sound.instance.sfxrSynthController)
                        {
                            Sound.instance.sfxrSynthController.PlayAudioClip("ShortExplosion01");
                        }
                    }

                    explosionsLeft--;
                }
            } else
            {
                CameraFollow.Shake(0.25f);
                InstantiateFragments();
                Destroy(gameObject);
            }
        }
    }

    void InstantiateFragments()
    {
        for (int i = 0; i < 4; i++)
        {
            Instantiate(explosionFragmentPrefab, transform.position, Quaternion.identity);
        }
    }

    public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
    {
        // Keeps the object alive through base.Die so that Update can play the explosion sequence;
        // base.Die still grants score and plays the sound and shake.
        enemyDeathArgs.destroyGameObject = false;

        base.Die(enemyDeathArgs, playerNumber);

        GetComponent<BoxCollider2D>().enabled = false;
    }

    public override void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            // A dying car is left to finish its sequence; only a living car that leaves the
            // activator is removed.
            if (isAlive)
            {
                Destroy(gameObject);
            }
        }
    }
}
