using System;
using UnityEngine;

public class EnemySpiderShooter : EnemySpider
{
	[Header("Spider Shooter Attack Settings")]
	public EnemyBullet enemyBulletPrefab;

	/// <summary>
	/// Private, so it hides the base Attack rather than overriding it; an animation event on this
	/// object resolves to this version.
	/// </summary>
	private void Attack()
	{
		if (!(enemyBulletPrefab != null))
		{
			return;
		}
		Vector2 vector = bulletSpawnPositionOffset;
		vector.x *= Mathf.Sign(base.transform.localScale.x);
		// 225, 270 and 315 degrees give down-left, straight down and down-right; multiplying the
		// horizontal part by X scale mirrors the fan.
		Vector2 vector2 = Quaternion.AngleAxis(225f, Vector3.forward) * Vector3.right;
		vector2.x *= base.transform.localScale.x;
		// Spawns from the sprite renderer's position, unlike the base, which uses the spider's own
		// transform.
		EnemyBullet enemyBullet = UnityEngine.Object.Instantiate(enemyBulletPrefab, spriteRenderer.transform.position + (Vector3)vector, Quaternion.identity);
		enemyBullet.SetBulletDirection(vector2, base.transform.localScale);
		Vector2 vector3 = Quaternion.AngleAxis(270f, Vector3.forward) * Vector3.right;
		vector3.x *= base.transform.localScale.x;
		EnemyBullet enemyBullet2 = UnityEngine.Object.Instantiate(enemyBulletPrefab, spriteRenderer.transform.position + (Vector3)vector, Quaternion.identity);
		enemyBullet2.SetBulletDirection(vector3, base.transform.localScale);
		Vector2 vector4 = Quaternion.AngleAxis(315f, Vector3.forward) * Vector3.right;
		vector4.x *= base.transform.localScale.x;
		EnemyBullet enemyBullet3 = UnityEngine.Object.Instantiate(enemyBulletPrefab, spriteRenderer.transform.position + (Vector3)vector, Quaternion.identity);
		enemyBullet3.SetBulletDirection(vector4, base.transform.localScale);
		if (Sound.instance != null)
		{
			Sound.instance.PlayEnemyWalker02ShotSound(false);
		}
	}
}
