/*
 * Runs the two-way death of a TNT enemy, driven by Update once state becomes Death. ExplodeTnt
 * first marks both players as having completed the level. It then starts a countdown in which
 * pairs of opposite effects fire in rotating directions. At the end comes a ring of eight effects,
 * living players die, every other Enemy is killed without score, Stage0502 is told, and the object
 * destroys itself. DestroyTnt, which Die also reaches, skips the countdown: it fires the ring,
 * asks Stage0502 to open the mini-boss door and destroys itself. Both entry points disable the
 * collider cached in Start, so Start must run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemyTnt : Enemy
{
	public static EnemyTnt instance;
	[Header("Enemy TNT Settings")]
	public EnemyTnt.State state = EnemyTnt.State.Idle;
	public EnemyTnt.DeathType deathType;
	[Header("Death Settings")]
	public ExplosionEffect explosionEffectPrefab;
	/// <summary>
	/// Seconds the Exploded path spends firing paired effects; it is counted down in Update and
	/// never reset.
	/// </summary>
	private float deathTime = 2f;
	private BoxCollider2D boxCollider2D;
	/// <summary>
	/// At 1/16 s per burst, a 2 s countdown gives roughly 32 bursts of two effects, with the exact
	/// count depending on frame timing.
	/// </summary>
	private float timeBetweenExplosions = 1f / 16f;
	private float timeForNextExplosion;
	private int directionIndex;
	/// <summary>
	/// Eight directions in clockwise order, starting up-right. InstantiateExplosions takes one per
	/// burst through directionIndex and also fires its negation.
	/// </summary>
	private List<Vector2> explosionDirections = new List<Vector2>
	{
		new Vector2(1f, 1f),
		new Vector2(1f, 0f),
		new Vector2(1f, -1f),
		new Vector2(0f, -1f),
		new Vector2(-1f, -1f),
		new Vector2(-1f, 0f),
		new Vector2(-1f, 1f),
		new Vector2(0f, 1f)
	};

	private void Awake()
	{
		EnemyTnt.instance = this;
		// This Awake hides Enemy's, which counts the enemy that OnDestroy uncounts.
		enemyCount++;
	}

	public override void Start()
	{
		base.Start();
		this.boxCollider2D = base.GetComponent<BoxCollider2D>();
	}

	private void Update()
	{
		// Only the Death state runs a sequence; in Idle the object does nothing here.
		if (this.state == EnemyTnt.State.Idle)
		{
			return;
		}
		if (this.state != EnemyTnt.State.Death)
		{
			return;
		}
		if (this.deathType == EnemyTnt.DeathType.Exploded)
		{
			if (this.deathTime > 0f)
			{
				this.deathTime -= Time.deltaTime;
				this.InstantiateExplosions();
			}
			else
			{
				this.InstantiateFinalExplosion();
				if (Player.player01Instance && Player.player01Instance.isAlive)
				{
					Player.player01Instance.DieFromTnt();
				}
				if (Player.player02Instance && Player.player02Instance.isAlive)
				{
					Player.player02Instance.DieFromTnt();
				}
				// The self check matters because this object's own Die would call DestroyTnt and
				// switch deathType to Destroyed.
				foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
				{
					if (enemy && enemy != this)
					{
						enemy.Die(new EnemyDeathArgs
						{
							countScore = false,
							destroyGameObject = true,
							enemyDeathType = EnemyDeathArgs.EnemyDeathType.Normal
						}, Player.PlayerNumber.None);
					}
				}
				if (Stage0502.instance)
				{
					Stage0502.instance.HandlePlayerDeath();
				}
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		else if (this.deathType == EnemyTnt.DeathType.Destroyed)
		{
			// No countdown here: the ring and the door request happen on the first Update after
			// DestroyTnt.
			this.InstantiateFinalExplosion();
			if (Stage0502.instance)
			{
				Stage0502.instance.OpenMiniBossDoorDelayed();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void ExplodeTnt()
	{
		// Update begins the Exploded sequence on the next frame. The collider is disabled here, so
		// the object is no longer touched while the countdown runs.
		this.state = EnemyTnt.State.Death;
		this.deathType = EnemyTnt.DeathType.Exploded;
		this.boxCollider2D.enabled = false;
		GameController.player01CompletedLevel = true;
		GameController.player02CompletedLevel = true;
	}

	public void DestroyTnt()
	{
		this.state = EnemyTnt.State.Death;
		this.deathType = EnemyTnt.DeathType.Destroyed;
		this.boxCollider2D.enabled = false;
	}

	private void InstantiateExplosions()
	{
		// The interval is added rather than the timer being reset, so overshoot carries over; for
		// example, a timer at -0.01 becomes 0.0525.
		if (this.timeForNextExplosion > 0f)
		{
			this.timeForNextExplosion -= Time.deltaTime;
		}
		else
		{
			this.timeForNextExplosion += this.timeBetweenExplosions;
			// Effects spawn 1.5 units above the pivot at speed 16. The new object's Start has not
			// run yet, so SetBaseMovement is called here to apply the values at once, and Start
			// applies them again later.
			ExplosionEffect explosionEffect = UnityEngine.Object.Instantiate<ExplosionEffect>(this.explosionEffectPrefab, base.transform.position + Vector3.up * 1.5f, Quaternion.identity);
			explosionEffect.baseMoveDirection = this.explosionDirections[this.directionIndex].normalized;
			explosionEffect.baseMoveSpeed = 16f;
			explosionEffect.SetBaseMovement();
			ExplosionEffect oppositeExplosionEffect = UnityEngine.Object.Instantiate<ExplosionEffect>(this.explosionEffectPrefab, base.transform.position + Vector3.up * 1.5f, Quaternion.identity);
			oppositeExplosionEffect.baseMoveDirection = this.explosionDirections[this.directionIndex].normalized * -1f;
			oppositeExplosionEffect.baseMoveSpeed = 16f;
			oppositeExplosionEffect.SetBaseMovement();
			// The index wraps from 7 back to 0.
			if (this.directionIndex < this.explosionDirections.Count - 1)
			{
				this.directionIndex++;
			}
			else
			{
				this.directionIndex = 0;
			}
		}
	}

	private void InstantiateFinalExplosion()
	{
		// With no prefab set, neither the ring nor the camera shake happens.
		if (this.explosionEffectPrefab)
		{
			// The loops step x and y through -1, 0 and 1, and skipping (0,0) leaves eight
			// directions. Normalizing makes the diagonals length 1, so all eight effects move at
			// 16.
			for (float x = -1f; x <= 1f; x += 1f)
			{
				for (float y = -1f; y <= 1f; y += 1f)
				{
					if (x != 0f || y != 0f)
					{
						ExplosionEffect explosionEffect = UnityEngine.Object.Instantiate<ExplosionEffect>(this.explosionEffectPrefab, base.transform.position + Vector3.up * 1.5f, Quaternion.identity);
						explosionEffect.baseMoveDirection = new Vector2(x, y).normalized;
						explosionEffect.baseMoveSpeed = 16f;
						explosionEffect.SetBaseMovement();
					}
				}
			}
			CameraFollow.Shake(0.5f);
		}
	}

	public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
	{
		// Whatever the caller passed, destroyGameObject is cleared before base Die runs. The
		// object is removed instead by the Destroyed branch of Update, after the final ring has
		// been spawned.
		enemyDeathArgs.destroyGameObject = false;
		base.Die(enemyDeathArgs, playerNumber);
		this.DestroyTnt();
	}

	public enum DeathType
	{
		Exploded,
		Destroyed
	}

	public enum State
	{
		Idle,
		Death
	}
}
