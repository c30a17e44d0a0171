/*
 * Stationary gunner that alternates between watching and firing bursts. While idle, it waits out
 * an attack cooldown, then every 0.2 seconds casts two forward rays and starts a burst when either
 * ray hits a Player-tagged collider. Every 0.25 seconds it also turns toward the nearest player. A
 * burst fires shotsPerAttack spread shots spaced by timeBetweenShots, each with a muzzle flash and
 * an ejected casing. The cooldown then restarts.
 */
using UnityEngine;

public class EnemyKillerSanta : Enemy
{
	public enum ShotSound
	{
		MachineGun = 0,
		Revolver = 1
	}

	[Header("Bullet Settings")]
	public GameObject bulletFirePrefab;

	public EnemyBullet bulletPrefab;

	public Vector2 bulletSpawnPositionOffset;

	public float bulletDamage;

	[Header("Bullet Capsule Settings")]
	public ExplosionFragment bulletCapsulePrefab;

	public Vector2 bulletCapsuleSpawnPositionOffset;

	[Header("Sight Settings")]
	public LayerMask targetMask;

	public float distance = 12f;

	private float timeBetweenRaycasts = 0.2f;

	private float timeForNextRaycast;

	[Header("Attack Settings")]
	public ShotSound shotSound;

	public int shotsPerAttack = 10;

	public float angleVariation = 5f;

	public float timeBetweenAttacks;

	private float timeForNextAttack;

	private int shotsLeft;

	public float timeBetweenShots;

	/// <summary>
	/// Attack does not reset this timer, so a new burst starts from whatever remains of it.
	/// </summary>
	private float timeForNextShot;

	private Animator animator;

	private bool isAttacking;

	private float timeBetweenPlayerPositionChecks = 0.25f;

	private Vector3 localScale;

	private float timeForNextPlayerPositionCheck;

	public override void Start()
	{
		base.Start();
		animator = GetComponent<Animator>();
		localScale = base.transform.localScale;
	}

	private void Update()
	{
		if (isAlive && canAttack)
		{
			if (isAttacking)
			{
				if (shotsLeft > 0)
				{
					if (timeForNextShot > 0f)
					{
						timeForNextShot -= Time.deltaTime;
						return;
					}
					// Adding the interval keeps the overshoot, so shots stay evenly spaced on
					// average even after a long frame.
					timeForNextShot += timeBetweenShots;
					shotsLeft--;
					Shoot();
				}
				else
				{
					isAttacking = false;
					animator.SetBool("Attack", isAttacking);
					// Cooldown before rays are cast again; for example, with shotsPerAttack at 10,
					// the enemy fires ten shots and then waits timeBetweenAttacks.
					timeForNextAttack = timeBetweenAttacks;
				}
			}
			else
			{
				if (timeForNextAttack > 0f)
				{
					timeForNextAttack -= Time.deltaTime;
				}
				else if (timeForNextRaycast > 0f)
				{
					timeForNextRaycast -= Time.deltaTime;
				}
				else
				{
					timeForNextRaycast += timeBetweenRaycasts;
					// Two rays, 1.875 and 0.5 above the pivot, point the way the enemy faces and
					// reach distance units against targetMask layers only.
					RaycastHit2D upperHit = Physics2D.Raycast((Vector2)base.transform.position + Vector2.up * 1.875f, Vector2.right * base.transform.localScale.x, distance, targetMask);
					RaycastHit2D lowerHit = Physics2D.Raycast((Vector2)base.transform.position + Vector2.up * 0.5f, Vector2.right * base.transform.localScale.x, distance, targetMask);
					if (upperHit && upperHit.collider.CompareTag("Player") || (lowerHit && lowerHit.collider.CompareTag("Player")))
					{
						Attack();
					}
				}
				// Facing updates run only outside a burst, so the enemy cannot turn while firing;
				// the return below skips only this check.
				if (timeForNextPlayerPositionCheck > 0f)
				{
					timeForNextPlayerPositionCheck -= Time.deltaTime;
					return;
				}
				timeForNextPlayerPositionCheck += timeBetweenPlayerPositionChecks;
				if (GameController.twoPlayersGame)
				{
					if (Player.player01Instance && Player.player02Instance)
					{
						if (Vector3.Distance(Player.player01Instance.transform.position, base.transform.position) < Vector3.Distance(Player.player02Instance.transform.position, base.transform.position))
						{
							CheckPlayerPosition(Player.player01Instance);
						}
						else
						{
							CheckPlayerPosition(Player.player02Instance);
						}
					}
					else if (Player.player01Instance)
					{
						CheckPlayerPosition(Player.player01Instance);
					}
					else if (Player.player02Instance)
					{
						CheckPlayerPosition(Player.player02Instance);
					}
				}
				else if (Player.player01Instance)
				{
					CheckPlayerPosition(Player.player01Instance);
				}
			}
		}
	}

	private void Attack()
	{
		isAttacking = true;
		animator.SetBool("Attack", isAttacking);
		shotsLeft = shotsPerAttack;
	}

	private void CheckPlayerPosition(Player playerInstance)
	{
		// Faces right when at or left of the player's x, and left otherwise; y and z keep their
		// starting values.
		localScale.x = ((!(base.transform.position.x > playerInstance.transform.position.x)) ? 1f : (-1f));
		base.transform.localScale = localScale;
	}

	private void Shoot()
	{
		if (bulletPrefab)
		{
			Vector2 bulletOffset = bulletSpawnPositionOffset;
			bulletOffset.x *= Mathf.Sign(base.transform.localScale.x);
			Vector2 capsuleOffset = bulletCapsuleSpawnPositionOffset;
			capsuleOffset.x *= Mathf.Sign(base.transform.localScale.x);
			EnemyBullet enemyBullet = Object.Instantiate(bulletPrefab, base.transform.position + (Vector3)bulletOffset, Quaternion.identity);
			// Right is rotated about z by a random angle in [-angleVariation, angleVariation], up
			// to 5 degrees each way by default, then multiplied by localScale.x to match the
			// facing.
			enemyBullet.SetBulletDirection((Quaternion.AngleAxis(Random.Range(0f - angleVariation, angleVariation), Vector3.forward) * Vector2.right).normalized * base.transform.localScale.x, base.transform.localScale);
			// A bulletDamage of zero or less keeps the prefab's own damage.
			enemyBullet.damage = ((bulletDamage > 0f) ? bulletDamage : enemyBullet.damage);
			GameObject bulletFire = Object.Instantiate(bulletFirePrefab, base.transform.position + (Vector3)bulletOffset, Quaternion.identity);
			bulletFire.transform.localScale = base.transform.localScale;
			Object.Instantiate(bulletCapsulePrefab, base.transform.position + (Vector3)capsuleOffset, Quaternion.identity);
			if (shotSound == ShotSound.MachineGun)
			{
				if (Sound.instance)
				{
					Sound.instance.PlayEnemyFlyer01ShotSound();
				}
			}
			else if (shotSound == ShotSound.Revolver && Sound.instance && Sound.instance.sfxrSynthController)
			{
				Sound.instance.sfxrSynthController.PlayAudioClip("RevolverShotSound");
			}
		}
	}
}
