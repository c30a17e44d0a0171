/*
 * Reuses EnemySpider's detector and shot timing, but its Attack spawns three EnemyBullet copies in
 * a downward fan and then plays a shot sound. All three start at the sprite renderer's position
 * plus the mirrored offset. Nothing is spawned without enemyBulletPrefab.
 */
using System;
using UnityEngine;

public class EnemySpiderShooter : EnemySpider
{
	[Header("Spider Shooter Attack Settings")]
	public EnemyBullet enemyBulletPrefab;

	private void Attack()
	{
		if (!(enemyBulletPrefab != null))
		{
			return;
		}
		Vector2 spawnOffset = bulletSpawnPositionOffset;
		spawnOffset.x *= Mathf.Sign(base.transform.localScale.x);
		// 225, 270 and 315 degrees give down-left, straight down and down-right; multiplying the
		// horizontal part by X scale mirrors the fan.
		Vector2 downLeftDirection = Quaternion.AngleAxis(225f, Vector3.forward) * Vector3.right;
		// With X scale -1, down-left (-0.707, -0.707) becomes (0.707, -0.707).
		downLeftDirection.x *= base.transform.localScale.x;
		// Spawns from the sprite renderer's transform, not from the root as EnemySpider's Attack
		// does.
		EnemyBullet downLeftBullet = UnityEngine.Object.Instantiate(enemyBulletPrefab, spriteRenderer.transform.position + (Vector3)spawnOffset, Quaternion.identity);
		// Each bullet gets its direction together with the spider's scale.
		downLeftBullet.SetBulletDirection(downLeftDirection, base.transform.localScale);
		Vector2 downDirection = Quaternion.AngleAxis(270f, Vector3.forward) * Vector3.right;
		downDirection.x *= base.transform.localScale.x;
		EnemyBullet downBullet = UnityEngine.Object.Instantiate(enemyBulletPrefab, spriteRenderer.transform.position + (Vector3)spawnOffset, Quaternion.identity);
		downBullet.SetBulletDirection(downDirection, base.transform.localScale);
		Vector2 downRightDirection = Quaternion.AngleAxis(315f, Vector3.forward) * Vector3.right;
		downRightDirection.x *= base.transform.localScale.x;
		EnemyBullet downRightBullet = UnityEngine.Object.Instantiate(enemyBulletPrefab, spriteRenderer.transform.position + (Vector3)spawnOffset, Quaternion.identity);
		downRightBullet.SetBulletDirection(downRightDirection, base.transform.localScale);
		if (Sound.instance != null)
		{
			// The sound plays only if a Sound instance exists.
			Sound.instance.PlayEnemyWalker02ShotSound(false);
		}
	}
}
