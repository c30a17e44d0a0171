/*
 * Fires a five-bullet fan at once when a "Player"-tagged collider is inside its trigger. Each
 * volley sets canShoot to false, and only SetShootAllowed sets it true again, so the pace of shots
 * depends on when that method is called. The y scale sets both the spawn offset and whether the
 * fan opens up or down.
 */
using UnityEngine;

// [TrapSpikeShooter]
public class TrapSpikeShooter : MonoBehaviour {
    public Animator animator;

    /// <summary>
    /// Starts true so the first volley fires as soon as the player is detected.
    /// </summary>
    private bool canShoot = true;
    private bool playerDetected = false;

    [Header("Bullet Settings")]
    public EnemyBullet bulletPrefab;
    public Vector2 bulletSpawnPositionOffset = Vector2.zero;
    private void Update() {
        if (playerDetected && canShoot) {
            // Cleared before shooting so that Update fires at most one volley until
            // SetShootAllowed runs.
            canShoot = false;

            // This needs the public animator to be assigned; Update uses it without a null check.
            animator.SetTrigger("Attack");
            Shoot();
        }
    }
    private void SetShootAllowed() {
        canShoot = true;
    }
    private void Shoot() {
        if (bulletPrefab) {
            Vector2 bulletSpawnPosition = bulletSpawnPositionOffset;
            // Mirrors the vertical offset when the trap is flipped upside down with a negative y
            // scale.
            bulletSpawnPosition.y *= Mathf.Sign(transform.localScale.y);

            EnemyBullet enemyBulletInstance01 = Instantiate(bulletPrefab,   // prefab
                                                            transform.position + (Vector3)bulletSpawnPosition,   // position
                                                            Quaternion.identity);   // rotation

            // Each bullet rotates Vector2.right about the z axis by a fixed angle, then scales it
            // by localScale.y. With y scale 1, the angles 180, 135, 90, 45 and 0 give (-1,0),
            // (-0.71,0.71), (0,1), (0.71,0.71) and (1,0), a half circle opening upward. A y scale
            // of -1 negates every vector, so the fan opens downward.
            enemyBulletInstance01.SetBulletDirection(Quaternion.AngleAxis(180, Vector3.forward) * Vector2.right * transform.localScale.y,   // bullet direction
                                                     transform.localScale);   // bullet scale


            // All five bullets spawn at the same point and differ only in direction.
            EnemyBullet enemyBulletInstance02 = Instantiate(bulletPrefab,   // prefab
                                                            transform.position + (Vector3)bulletSpawnPosition,   // position
                                                            Quaternion.identity);   // rotation

            enemyBulletInstance02.SetBulletDirection(Quaternion.AngleAxis(135, Vector3.forward) * Vector2.right * transform.localScale.y,   // bullet direction
                                                     transform.localScale);   // bullet scale


            EnemyBullet enemyBulletInstance03 = Instantiate(bulletPrefab,   // prefab
                                                            transform.position + (Vector3)bulletSpawnPosition,   // position
                                                            Quaternion.identity);   // rotation

            enemyBulletInstance03.SetBulletDirection(Quaternion.AngleAxis(90, Vector3.forward) * Vector2.right * transform.localScale.y,   // bullet direction
                                                     transform.localScale);   // bullet scale


            EnemyBullet enemyBulletInstance04 = Instantiate(bulletPrefab,   // prefab
                                                            transform.position + (Vector3)bulletSpawnPosition,   // position
                                                            Quaternion.identity);   // rotation

            enemyBulletInstance04.SetBulletDirection(Quaternion.AngleAxis(45, Vector3.forward) * Vector2.right * transform.localScale.y,   // bullet direction
                                                     transform.localScale);   // bullet scale


            EnemyBullet enemyBulletInstance05 = Instantiate(bulletPrefab,   // prefab
                                                            transform.position + (Vector3)bulletSpawnPosition,   // position
                                                            Quaternion.identity);   // rotation

            // A zero-degree rotation leaves the direction as Vector2.right scaled by localScale.y.
            enemyBulletInstance05.SetBulletDirection(Quaternion.AngleAxis(0, Vector3.forward) * Vector2.right * transform.localScale.y,   // bullet direction
                                                     transform.localScale);   // bullet scale

            // The sound plays once per volley, not once per bullet.
            if (Sound.instance && Sound.instance.sfxrSynthController) {
                Sound.instance.sfxrSynthController.PlayAudioClip("TrapSpike");
            }
        }
    }
    /// <summary>
    /// Detection is a simple flag, so if two "Player"-tagged colliders overlap, the first exit
    /// clears it.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            playerDetected = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            playerDetected = false;
        }
    }
}
