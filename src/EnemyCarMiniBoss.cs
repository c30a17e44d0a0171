/*
 * Runs a mini boss car fight. The boss glides in, then bounces between a low and a high lane at a
 * random x. It fires a bullet burst each time it reaches a lane, drops barrels on a fixed timer
 * and, when a Stage0701 instance exists, calls in EnemyCar04 spawns at random positions. Hits
 * count only after arrival, which also shows the health bar and starts the boss music. Die hides
 * the bar, marks living players as having completed the level and keeps the object, so Update then
 * plays four seconds of explosions before the final burst and destruction.
 */
using UnityEngine;

public class EnemyCarMiniBoss : Enemy
{
	/// <summary>
	/// Percent added to maxHealthCount in a two-player game; with 100 health and a value of 30, the
	/// maximum becomes 130.
	/// </summary>
	public float percentIncreaseHealth2PlayersGame = 30;

	[Header ("Mini Boss Settings")]
	public bool loadNextLevel;
	public HealthBar healthBar;

	[Header ("Attack Settings")]
	public GameObject bulletFirePrefab;
	public EnemyBullet bulletPrefab;
	public Vector2 bulletSpawnPositionOffset;
	public float bulletDamage = 0.5f;
	public float timeBetweenAttacks = 1;
	public float timeBetweenShots = 0.125f;
	public int shotsPerAttack = 10;
	/// <summary>
	/// A countdown, not a timestamp. It is reset to 0 whenever the boss reaches a lane, so a burst
	/// starts on arrival; the value 60 otherwise holds the next burst off for up to a minute.
	/// </summary>
	private float timeForNextAttack;
	private float timeForNextShot;
	private int shotsLeft;

	[Header ("Barrel Attack Settings")]
	public GameObject barrelPrefab;
	public Vector2 barrelSpawnPositionOffset;
	public float timeBetweenBarrelAttacks = 1.5f;
	private float timeForNextBarrelAttack;

	[Header ("Enemy Car 04 Spawner Settings")]
	public float minTimeBetweenEnemyCar04Spawns = 1f;
	public float maxTimeBetweenEnemyCar04Spawns = 1f;
	private float timeForNextEnemyCar04Spawn;

	[Header ("Explosion Effect")]
	public ExplosionEffect explosionEffectPrefab;
	private float timeBetweenExplosionEffectSpawns = 0.0625f; // 16 explosions per second
	private float timeForNextExplosionEffectSpawn;


	[Header ("Explosion Sound Settings")]
	public float timeBetweenExplosionSounds = 0.125f;
	private float timeForNextExplosionSound;

	private bool arriving = true;
	private Vector2 velocity;
	/// <summary>
	/// Entry point for the arrival. Its y of -1.25 matches neither lane, so the first
	/// CalculateTargetPosition picks the low lane.
	/// </summary>
	private Vector3 targetPosition = new Vector3 (10, -1.25f, 0);
	private float minYPosition = -7.25f;
	private float maxYPosition = 2.75f;
	private float moveSpeed = 12;
	private Vector3 currentVelocity;

	/// <summary>
	/// Seconds of explosions after death before the boss is removed.
	/// </summary>
	private float timeToDie = 4;

	public override void Start ()
	{
		// 1 or 2 players
		if (GameController.twoPlayersGame)
		{
			// Scaled before base.Start, so the base start already sees the raised maximum.
			maxHealthCount += (int)(maxHealthCount * percentIncreaseHealth2PlayersGame / 100f);
		}

		// Base Call
		base.Start ();

		// Attack
		timeForNextAttack = 60;
		// With timeForNextShot at 0, the first shot of a burst fires on the frame the burst
		// starts.
		timeForNextShot = 0;
		shotsLeft = shotsPerAttack;

		// Barrel Attack
		timeForNextBarrelAttack = timeBetweenBarrelAttacks;

		// Enemy Car 04
		CalculateTimeForNextEnemyCar04Spawn ();

		// Stop music
		if (Music.instance && Music.instance.IsPlaying ())
		{
			Music.instance.FadeOut (4);
		}
	}

	void Update ()
	{
		if (isAlive)
		{
			// Arrive
			if (arriving)
			{
				// Update state
				if (Utils.Vector3IsAlmostEqual (transform.position, targetPosition, PixelArtUtils.pixelSize * 4))
				{
					// Arrival ends within four pixel sizes of the entry point. The boss then picks
					// its first lane and starts taking damage through Hit.
					arriving = false;
					CalculateTargetPosition ();

					// Enable health bar
					if (healthBar)
					{
						healthBar.enabled = true;
						healthBar.SetHealth (healthCount / maxHealthCount);
						healthBar.Show();
					}

					// Play music
					if(Music.instance && Globals.musicMasterVolume > 0)
					{
						Music.instance.Play (Music.AudioClipType.BossFight);
					}
				}

				// Arrival uses a slower top speed, moveSpeed / 3 = 4, with a smooth time of 2.
				transform.position = Vector3.SmoothDamp (transform.position, targetPosition, ref currentVelocity, 2, moveSpeed / 3);
			}
			else // Defend and Attack State
			{
				// Update state
				if (Utils.Vector3IsAlmostEqual (transform.position, targetPosition, PixelArtUtils.pixelSize * 2))
				{
					// The lane check uses a tighter tolerance of two pixel sizes; each lane
					// arrival flips the lane and starts a burst.
					CalculateTargetPosition ();

					timeForNextAttack = 0;
				}

				// Move
				transform.position = Vector3.SmoothDamp (transform.position, targetPosition, ref currentVelocity, 1, moveSpeed);

				// Shoot
				if (timeForNextAttack > 0)
				{
					timeForNextAttack -= Time.deltaTime;
				}
				else
				{
					// Shoot 
					if (timeForNextShot > 0)
					{
						timeForNextShot -= Time.deltaTime;
					}
					else
					{
						// Adding to the remainder keeps the 0.125 s spacing on average, so the ten
						// shots of a default burst take about 1.125 s.
						timeForNextShot += timeBetweenShots;

						Shoot ();
						shotsLeft--;

						// After the last shot the counter refills, and the next burst waits for
						// the next lane arrival or 60 s.
						if (shotsLeft == 0)
						{
							timeForNextAttack = 60;
							shotsLeft = shotsPerAttack;
						}
					}
				}

				// Shoot Barrels
				if (timeForNextBarrelAttack > 0)
				{
					timeForNextBarrelAttack -= Time.deltaTime;
				}
				else
				{
					timeForNextBarrelAttack += timeBetweenBarrelAttacks;

					ShootBarrel ();
				}

				// Spawn Enemy Car 04
				if (Stage0701.instance)
				{
					if (timeForNextEnemyCar04Spawn > 0)
					{
						timeForNextEnemyCar04Spawn -= Time.deltaTime;
					}
					else
					{
						CalculateTimeForNextEnemyCar04Spawn ();

						// Rnadom spawn position
						int random = Random.Range (0, 6);
						// Random.Range with int arguments excludes the maximum, so random runs
						// from 0 to 5 and each value maps to one of six positions; the initial
						// value only serves as a default.
						SpawnObjectSettings0701.SpawnPosition enemyCarSpawnPosition = SpawnObjectSettings0701.SpawnPosition.SpawnPos01;

						if (random == 0)
						{
							enemyCarSpawnPosition = SpawnObjectSettings0701.SpawnPosition.SpawnPos01;
						}
						else if (random == 1)
						{
							enemyCarSpawnPosition = SpawnObjectSettings0701.SpawnPosition.SpawnPos02;
						}
						else if (random == 2)
						{
							enemyCarSpawnPosition = SpawnObjectSettings0701.SpawnPosition.SpawnPos03;
						}
						else if (random == 3)
						{
							enemyCarSpawnPosition = SpawnObjectSettings0701.SpawnPosition.SpawnPos04;
						}
						else if (random == 4)
						{
							enemyCarSpawnPosition = SpawnObjectSettings0701.SpawnPosition.SpawnPos05;
						}
						else if (random == 5)
						{
							enemyCarSpawnPosition = SpawnObjectSettings0701.SpawnPosition.SpawnPos06;
						}

						Stage0701.instance.SpawnEnemyCar04 (enemyCarSpawnPosition, 4f);
					}
				}
			}
		}
		else // Not alive
		{
			// For timeToDie seconds the boss spawns about 16 explosion effects per second and, at
			// the default 0.125 s interval, 8 sounds per second. After that it spawns the final
			// burst and is destroyed.
			if (timeToDie > 0)
			{
				timeToDie -= Time.deltaTime;

				// Explosions
				if (timeForNextExplosionEffectSpawn > 0)
				{
					timeForNextExplosionEffectSpawn -= Time.deltaTime;
				}
				else
				{
					timeForNextExplosionEffectSpawn += timeBetweenExplosionEffectSpawns;

					// Offsets range from -2 to 2.5 in x and 0 to 2 in y around the boss.
					ExplosionEffect explosionEffect = Instantiate (explosionEffectPrefab, transform.position +
						new Vector3 (Random.Range (-2, 2.5f), Random.Range (0f, 2f), 0), Quaternion.identity);

					explosionEffect.baseMoveDirection = new Vector2 (-1, 0.25f);
					explosionEffect.baseMoveSpeed = 24;
				}

				// Explosion Sound
				if (timeForNextExplosionSound > 0)
				{
					timeForNextExplosionSound -= Time.deltaTime;
				}
				else
				{
					timeForNextExplosionSound += timeBetweenExplosionSounds;

					Sound.instance.PlayShortExplosion01Sound ();
				}
			}
			else
			{
				// Without loadNextLevel the stage, where there is one, ends the level.
				if (!loadNextLevel && Stage0701.instance)
				{
					Stage0701.instance.LoadNextLevel (2);
				}
				InstantiateFinalExplosion ();
				Destroy (gameObject);
			}
		}
	}

	private void InstantiateFinalExplosion ()
	{
		if (explosionEffectPrefab)
		{
			for (float x = -1; x <= 1; x++)
			{
				for (float y = -1; y <= 1; y++)
				{
					// Skipping (0,0) leaves eight directions. Normalizing turns a diagonal such as
					// (1,1) into about (0.707, 0.707), so every effect moves at the same speed of
					// 16.
					if (x != 0 || y != 0)
					{
						Vector2 finalDirection = new Vector2 (x, y).normalized;
						ExplosionEffect explosionEffect = Instantiate (explosionEffectPrefab,
							transform.position, Quaternion.identity);
						explosionEffect.baseMoveDirection = finalDirection;
						explosionEffect.baseMoveSpeed = 16;
						explosionEffect.SetBaseMovement ();
					}
				}
			}

			CameraFollow.Shake (0.5f);
		}
	}

	private void CalculateTargetPosition ()
	{
		// x is random between 10 and 12. y alternates between minYPosition (-7.25) and
		// maxYPosition (2.75) by comparing against the current target, and the exact float match
		// holds only because just these two values are ever assigned after arrival.
		targetPosition = new Vector3 (Random.Range (10f, 12f), 
			targetPosition.y == minYPosition ? maxYPosition : minYPosition, 0);
	}

	private void Shoot ()
	{
		if (bulletPrefab)
		{
			// The x scale of -1 is passed to both the bullet and the muzzle fire so they face
			// left.
			Vector3 shootScale = new Vector3 (-1, 1, 1);
			EnemyBullet bullet = Instantiate (bulletPrefab, transform.position + (Vector3)bulletSpawnPositionOffset, Quaternion.identity);
			bullet.SetBulletDirection (Vector2.left, shootScale);
			// A bulletDamage of zero or less keeps the prefab's own damage.
			bullet.damage = bulletDamage > 0 ? bulletDamage : bullet.damage;

			GameObject fire = Instantiate (bulletFirePrefab, transform.position + (Vector3)bulletSpawnPositionOffset, Quaternion.identity);
			fire.transform.localScale = shootScale;

			// Play Sound
			if (Sound.instance)
			{
				Sound.instance.PlayEnemyFlyer01ShotSound (false);
			}
		}
	}

	private void ShootBarrel ()
	{
		GameObject barrelObject = Instantiate (barrelPrefab, transform.position + (Vector3)barrelSpawnPositionOffset, Quaternion.identity);
		barrelObject.transform.position = new Vector3 (barrelObject.transform.position.x, barrelObject.transform.position.y, barrelObject.transform.position.y);
	}

	private void CalculateTimeForNextEnemyCar04Spawn ()
	{
		// Uses the float overload; with equal min and max, as by default, the delay is 1 s every
		// time.
		timeForNextEnemyCar04Spawn = Random.Range (minTimeBetweenEnemyCar04Spawns, maxTimeBetweenEnemyCar04Spawns);
	}

	/// <summary>
	/// Hits during arrival are ignored entirely: the boss takes no damage and the health bar is not
	/// updated.
	/// </summary>
	public override void Hit (PlayerHit playerHit)
	{
		// Taking dmg
		if (!arriving)
		{
			// Play sound & take damege
			base.Hit (playerHit);

			// Update health bar
			if (healthBar)
			{
				healthBar.SetHealth (healthCount / maxHealthCount);
			}
		}
	}

	public override void Die (EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
	{
		// Load Next Level
		if (loadNextLevel)
		{
			// With loadNextLevel set, the boss starts the next level itself at death; otherwise
			// Update leaves that to Stage0701 after the explosions.
			GameController.instance.LoadNextLevel (2);
		}
		
		// Health bar hide
		if(healthBar)
		{
			healthBar.Hide(1);
		}

		// Set Complete Level for Player #1
		if (Player.player01Instance && Player.player01Instance.isAlive)
		{
			// Only players alive at the moment of the kill are marked as having completed the
			// level.
			GameController.player01CompletedLevel = true;
		}

		if (GameController.twoPlayersGame)
		{
			// Set Complete Level for Player #2
			if (Player.player02Instance && Player.player02Instance.isAlive)
			{
				GameController.player02CompletedLevel = true;
			}
		}

		// Checkpoint Achievement #7
		SteamAchievements.TriggerAchievement5 (7);

		// Change death settings
		enemyDeathArgs.destroyGameObject = false;

		// destroyGameObject is cleared before base.Die so the boss survives for the timed death
		// sequence in Update.
		base.Die (enemyDeathArgs, playerNumber);

		// Fade out current music
		if (Music.instance)
		{
			Music.instance.FadeOut (3);
		}
	}
}
