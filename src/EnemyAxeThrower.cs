/*
 * Enemy that faces the nearer player and throws projectiles on a fixed rhythm while canAttack is
 * true. Update runs two countdown timers. One fires the animator's Shoot trigger every
 * timeBetweenShots; the other re-aims every 0.25 seconds by flipping the x scale toward the chosen
 * player. Shoot spawns the bullet mirrored to match that facing and plays the throw sound.
 */
using UnityEngine;
using SuperTiled2Unity;

public class EnemyAxeThrower : Enemy
{
    [Header("Renderer Settings")]
    public Animator animator;

    [Header("Attack Settings")]
    public EnemyBullet bulletPrefab;
    public Vector2 bulletSpawnPositionOffset;
    public float timeBetweenShots;
    float timeForNextShot;
    public float attackSpeed;
    public Vector2 attackAngle;
    float timeForNextPlayerPositionCheck;
    float timeBetweenPlayerPositionChecks = 0.25f;

    Vector3 localScale;

    public override void Start()
    { 
        base.Start();

        // Cached so that CheckPlayerPosition changes only x and keeps y and z.
        localScale = transform.localScale;
    }

    private void Update()
    {
        if (canAttack)
        {
            if (timeForNextShot > 0)
            {
                timeForNextShot -= Time.deltaTime;
            } else
            {
                // Adding rather than resetting carries over the overshoot, so the average interval
                // stays at timeBetweenShots.
                timeForNextShot += timeBetweenShots;

                animator.SetTrigger("Shoot");
            }

            if (timeForNextPlayerPositionCheck > 0)
            {
                timeForNextPlayerPositionCheck -= Time.deltaTime;
            } else
            {
                timeForNextPlayerPositionCheck += timeBetweenPlayerPositionChecks;

                if (GameController.twoPlayersGame)
                {
                    if (Player.player01Instance && Player.player02Instance)
                    {
                        // In two-player games the nearer player is tracked; on a tie, player two
                        // is chosen.
                        if (Vector3.Distance(Player.player01Instance.transform.position, transform.position) < Vector3.Distance(Player.player02Instance.transform.position, transform.position)) {
                            CheckPlayerPosition(Player.player01Instance);
                        } else
                        {
                            CheckPlayerPosition(Player.player02Instance);
                        }
                    } else
                    if (Player.player01Instance)
                    {
                        CheckPlayerPosition(Player.player01Instance);
                    } else
                    if (Player.player02Instance)
                    {
                        CheckPlayerPosition(Player.player02Instance);
                    }
                } else
                {
                    if (Player.player01Instance)
                    {
                        CheckPlayerPosition(Player.player01Instance);
                    }
                }
            }
        }
    }

    private void CheckPlayerPosition(Player playerInstance)
    {
        // Sets x to exactly -1 or 1, facing left when the enemy is to the right of the player; any
        // other x magnitude is replaced.
        localScale.x = transform.position.x > playerInstance.transform.position.x ? -1 : 1;
        transform.localScale = localScale;
    }

    private void Shoot()
    {
        if (bulletPrefab)
        {
            // Rewrites the field itself, so the horizontal part always points the way the enemy
            // faces.
            attackAngle.x = Mathf.Abs(attackAngle.x) * Mathf.Sign(transform.localScale.x);

            Vector2 spawnPosition = bulletSpawnPositionOffset;
            spawnPosition.x *= Mathf.Sign(transform.localScale.x);

            // The direction is attackSpeed times the normalized angle. With angle (1, 1), facing
            // left and speed 10, the axe gets (-7.07, 7.07), which EnemyBullet then multiplies by
            // its moveSpeed.
            Instantiate(bulletPrefab, transform.position + (Vector3)spawnPosition, Quaternion.identity).SetBulletDirection(attackSpeed * attackAngle.normalized, transform.localScale);

            if (Sound.instance)
            {
                if (Sound.instance.sfxrSynthController)
                {
                    Sound.instance.sfxrSynthController.PlayAudioClip("AxeThrowSound");
                }
            }
        }
    }
}
