/*
 * Flying mini-boss with a health bar, a five-bullet fan shot and a timed death sequence. In a
 * two-player game its maximum health is raised, and on start it switches to the boss music. On
 * death it stays in the scene in the Dying state, blinking between two materials and playing rapid
 * explosion sounds for dyingTime seconds. DestroyMiniBoss then spawns a ring of explosions,
 * advances or continues the level and removes the object.
 */
using UnityEngine;

public class EnemyMiniBoss0105 : EnemyFlyer
{
	[Header("Mini Boss Settings")]
	public bool loadNextLevel;

	[Header("Two Players Settings")]
	public float percentIncreaseHealth2PlayersGame = 30f;

	public HealthBar healthBar;

	[Header("State 'Dying' Settings")]
	public ExplosionSpawner explosionSpawner;

	public ExplosionEffect explosionEffectPrefab;

	public float dyingTime = 2f;

	public Material blinkMaterial;

	private float timeBetweenBlinks = 0.25f;

	private float timeForNextBlink;

	private float timeBetweenExplosions = 0.0625f;

	private float timeForNextExplosion;

	public override void Start()
	{
		if (GameController.twoPlayersGame)
		{
			// Truncated percentage increase: 100 with 30 percent becomes 130, and 25 becomes 32
			// because 7.5 is cut to 7.
			maxHealthCount += (int)(maxHealthCount * percentIncreaseHealth2PlayersGame / 100f);
		}
		base.Start();
		if (healthBar)
		{
			healthBar.enabled = true;
			healthBar.SetHealth(healthCount / maxHealthCount);
			healthBar.Show();
		}
		if (Music.instance && Globals.musicMasterVolume > 0f)
		{
			Music.instance.Play(Music.AudioClipType.BossFight, loop: true);
		}
	}

	public override void Update()
	{
		base.Update();
		// Everything below runs only after Die has set the Dying state.
		if (enemyState != EnemyState.Dying)
		{
			return;
		}
		if (dyingTime > 0f)
		{
			// dyingTime is spent down directly, so the sequence runs once; the default 2 seconds
			// with 0.25-second blinks gives about eight material flips.
			dyingTime -= Time.deltaTime;
			if (timeForNextBlink > 0f)
			{
				timeForNextBlink -= Time.deltaTime;
			}
			else
			{
				timeForNextBlink += timeBetweenBlinks;
				// Swaps to blinkMaterial when the default is showing, and back to defaultMaterial
				// otherwise.
				spriteRenderer.material = ((!(spriteRenderer.material == defaultMaterial)) ? defaultMaterial : blinkMaterial);
			}
		}
		else
		{
			DestroyMiniBoss();
		}
		if (timeForNextExplosion > 0f)
		{
			timeForNextExplosion -= Time.deltaTime;
			return;
		}
		// Explosion sounds repeat every 0.0625 seconds while dying, about 32 over the default 2
		// seconds.
		timeForNextExplosion += timeBetweenExplosions;
		if (Sound.instance)
		{
			Sound.instance.PlayShortExplosion01Sound();
		}
	}

	public override void Shoot()
	{
		if (!bulletPrefab)
		{
			return;
		}
		Vector2 spawnPositionOffset = bulletSpawnPositionOffset;
		spawnPositionOffset.x *= Mathf.Sign(base.transform.localScale.x);
		// Bullets spawn from the sprite renderer's transform, not this object's, at an offset
		// mirrored by facing.
		EnemyBullet enemyBullet = Object.Instantiate(bulletPrefab, spriteRenderer.transform.position + (Vector3)spawnPositionOffset, Quaternion.identity);
		// Five bullets fan out at 25, 12.5, 0, -12.5 and -25 degrees from horizontal; each
		// direction is multiplied by localScale.x to match the facing.
		enemyBullet.SetBulletDirection((Quaternion.AngleAxis(25f, Vector3.forward) * Vector2.right).normalized * base.transform.localScale.x, base.transform.localScale);
		EnemyBullet enemyBullet2 = Object.Instantiate(bulletPrefab, spriteRenderer.transform.position + (Vector3)spawnPositionOffset, Quaternion.identity);
		enemyBullet2.SetBulletDirection((Quaternion.AngleAxis(12.5f, Vector3.forward) * Vector2.right).normalized * base.transform.localScale.x, base.transform.localScale);
		EnemyBullet enemyBullet3 = Object.Instantiate(bulletPrefab, spriteRenderer.transform.position + (Vector3)spawnPositionOffset, Quaternion.identity);
		enemyBullet3.SetBulletDirection((Quaternion.AngleAxis(0f, Vector3.forward) * Vector2.right).normalized * base.transform.localScale.x, base.transform.localScale);
		EnemyBullet enemyBullet4 = Object.Instantiate(bulletPrefab, spriteRenderer.transform.position + (Vector3)spawnPositionOffset, Quaternion.identity);
		enemyBullet4.SetBulletDirection((Quaternion.AngleAxis(-12.5f, Vector3.forward) * Vector2.right).normalized * base.transform.localScale.x, base.transform.localScale);
		EnemyBullet enemyBullet5 = Object.Instantiate(bulletPrefab, spriteRenderer.transform.position + (Vector3)spawnPositionOffset, Quaternion.identity);
		enemyBullet5.SetBulletDirection((Quaternion.AngleAxis(-25f, Vector3.forward) * Vector2.right).normalized * base.transform.localScale.x, base.transform.localScale);
		GameObject bulletFire = Object.Instantiate(bulletFirePrefab, spriteRenderer.transform.position + (Vector3)spawnPositionOffset, Quaternion.identity);
		bulletFire.transform.localScale = base.transform.localScale;
		Sound.instance.PlayEnemyWalker02ShotSound();
	}

	public override void Hit(PlayerHit playerHit)
	{
		base.Hit(playerHit);
		if (healthBar)
		{
			healthBar.SetHealth(healthCount / maxHealthCount);
		}
	}

	public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
	{
		// Cleared before base.Die so the object remains for the dying sequence; DestroyMiniBoss
		// destroys it later.
		enemyDeathArgs.destroyGameObject = false;
		base.Die(enemyDeathArgs, playerNumber);
		if (healthBar)
		{
			healthBar.Hide(1f);
		}
		enemyState = EnemyState.Dying;
		if (explosionSpawner)
		{
			explosionSpawner.enabled = true;
		}
		if (Music.instance)
		{
			Music.instance.FadeOut(2f);
		}
	}

	private void DestroyMiniBoss()
	{
		InstantiateFinalExplosion();
		if (loadNextLevel)
		{
			GameController.instance.LoadNextLevel(2f);
		}
		if (Music.instance && Globals.musicMasterVolume > 0f)
		{
			Music.instance.Play(Music.AudioClipType.Stage01, loop: true);
		}
		// Only when the stage continues instead of loading the next level: the stage moves to its
		// post-fight state. Each living player is marked as having completed the level, set to
		// fire right and freed from camera limits.
		if (!loadNextLevel && Stage0105.instance)
		{
			Stage0105.instance.state = Stage0105.State.PosBossFight;
			if (Player.player01Instance && Player.player01Instance.isAlive)
			{
				GameController.player01CompletedLevel = true;
				Player.player01Instance.directionalInputFire = Vector2.right;
				Player.player01Instance.GetComponent<PlayerFlying>().checkCameraLimits = false;
			}
			if (GameController.twoPlayersGame && Player.player02Instance && Player.player02Instance.isAlive)
			{
				GameController.player02CompletedLevel = true;
				Player.player02Instance.directionalInputFire = Vector2.right;
				Player.player02Instance.GetComponent<PlayerFlying>().checkCameraLimits = false;
			}
		}
		SteamAchievements.TriggerAchievement5(1);
		Object.Destroy(base.gameObject);
	}

	private void InstantiateFinalExplosion()
	{
		if (explosionEffectPrefab)
		{
			for (float x = -1f; x <= 1f; x += 1f)
			{
				for (float y = -1f; y <= 1f; y += 1f)
				{
					// The 3x3 grid of -1, 0 and 1 minus the centre gives eight explosions moving
					// along straight and diagonal unit directions.
					if (x != 0f || y != 0f)
					{
						ExplosionEffect explosionEffect = Object.Instantiate(explosionEffectPrefab, base.transform.position, Quaternion.identity);
						explosionEffect.baseMoveDirection = new Vector2(x, y).normalized;
						explosionEffect.baseMoveSpeed = 16f;
						explosionEffect.SetBaseMovement();
					}
				}
			}
			CameraFollow.Shake(0.5f);
		}
	}
}
