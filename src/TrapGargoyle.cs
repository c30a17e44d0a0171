/*
 * Waits for timeToActivate to run out, then on a fixed interval fires the "Attack" animator
 * trigger, but only while a collider tagged "Activator" is inside its trigger. Shoot spawns one
 * bullet, mirrored by the object's horizontal scale, and plays a shot sound.
 */
using System;
using UnityEngine;

// [TrapGargoyle]
public class TrapGargoyle : MonoBehaviour {
    public bool isActive = false;
    public float timeToActivate = 0;
    
    [Header("Attack Settings")]
    public EnemyBullet bulletPrefab;
    public Vector2 bulletSpawnPositionOffset = Vector2.zero;
    public float timeBetweenShots = 1;
    /// <summary>
    /// Holds an absolute time in seconds from Time.time, not a countdown.
    /// </summary>
    private float timeForNextShot = 0;
    private Animator animator;
    private bool canShoot = false;

    private void Start() {
        animator = GetComponent<Animator>();
        // The first shot is scheduled timeToActivate seconds from now. For example, with a start
        // at 0, timeToActivate 2 and timeBetweenShots 1, the attack checks fall at 2, 3, 4 and so
        // on.
        timeForNextShot = Time.time + timeToActivate;
    }
    private void Update() {
        if (isActive) {
            if (Time.time >= timeForNextShot) {
                // The schedule moves forward even when canShoot is false, so the attack rhythm
                // keeps its phase while no activator is present.
                timeForNextShot += timeBetweenShots;

                if (canShoot) {
                    animator.SetTrigger("Attack");
                }
            }
        }
        else {
            // Counts down timeToActivate itself, so the field ends at or below zero once the trap
            // is active.
            if (timeToActivate > 0) {
                timeToActivate -= Time.deltaTime;
            }
            else {
                isActive = true;
            }
        }
    }
    private void Shoot() {
        if (bulletPrefab) {
            Vector2 bulletSpawnPosition = bulletSpawnPositionOffset;
            // Mirrors the horizontal offset when the sprite is flipped through a negative x scale.
            bulletSpawnPosition.x *= Mathf.Sign(transform.localScale.x);

            EnemyBullet enemyBulletInstance = Instantiate(bulletPrefab,   // prefab
                                                          transform.position + (Vector3)bulletSpawnPosition,   // position
                                                          Quaternion.identity);   // rotation

            // The direction is scaled by localScale.x rather than its sign, so a scale of -2 gives
            // (-2, 0).
            enemyBulletInstance.SetBulletDirection(Vector2.right * transform.localScale.x,
                                                   transform.localScale);

            if (Sound.instance) {
                Sound.instance.PlayEnemyWalker02ShotSound(false);
            }
        }
    }
    /// <summary>
    /// Only these trigger callbacks change canShoot, so attacks stop as soon as the activator
    /// leaves.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Activator")) {
            canShoot = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.CompareTag("Activator")) {
            canShoot = false;
        }
    }
}
