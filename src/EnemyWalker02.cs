/*
 * Makes an enemy walk like EnemyWalker01 and also shoot forward on a fixed interval. Movement runs
 * first: half-step gravity around Controller2D.Move, reversal at walls and at ledges while
 * grounded or without gravity, and facing copied from the sign of moveSpeed. Then, while canAttack
 * holds, a countdown spawns a bullet and a muzzle flash from an offset mirrored to the facing
 * side.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Controller2D))]
public class EnemyWalker02 : Enemy
{
	[Header("Movement Settings")]
	public float moveSpeed = 1.875f;
	public bool detectEdges = true;
	private readonly float edgeRayLength = 1f / 4f;
	public LayerMask collisionMask;
	[Header("Gravity Settings")]
	public bool gravityEnabled;
	public float gravityForce = -9.81f;
	[Header("Attack Settings")]
	public GameObject bulletFirePrefab;
	public EnemyBullet bulletPrefab;
	public Vector2 bulletSpawnPositionOffset;
	public float timeBetweenShots;
	private float timeForNextShot;
	private Animator animator;
	private Controller2D controller;
	private Vector2 velocity;

	public override void Start()
	{
		base.Start();
		this.animator = base.GetComponent<Animator>();
		this.controller = base.GetComponent<Controller2D>();
		// A negative or zero x scale starts the walker moving left.
		this.moveSpeed = ((base.transform.localScale.x <= 0f) ? (-Mathf.Abs(this.moveSpeed)) : Mathf.Abs(this.moveSpeed));
	}

	private void Update()
	{
		if (!this.isAlive)
		{
			return;
		}
		if (!this.canMove)
		{
			return;
		}
		this.CalculateVelocity();
		// Splitting gravity into two halves around Move gives the average vertical speed over the
		// frame.
		this.MoveVertically();
		this.controller.Move(this.velocity * Time.deltaTime);
		this.MoveVertically();
		if (this.controller.collisions.left || this.controller.collisions.right)
		{
			this.moveSpeed = -this.moveSpeed;
		}
		if (this.controller.collisions.above || this.controller.collisions.below)
		{
			this.velocity.y = 0f;
		}
		if (this.detectEdges && (this.controller.collisions.below || !this.gravityEnabled))
		{
			RaycastHit2D raycastHit2D = Physics2D.Raycast((!(base.transform.localScale.x >= 0f)) ? this.controller.raycastOrigins.bottomLeft : this.controller.raycastOrigins.bottomRight, Vector2.down, this.edgeRayLength, this.collisionMask);
			if (!raycastHit2D)
			{
				this.moveSpeed = -this.moveSpeed;
			}
		}
		if (this.spriteRenderer)
		{
			base.transform.localScale = new Vector3(Mathf.Sign(this.moveSpeed), 1f, 1f);
		}
		// The shot timer starts at 0, so the first shot fires on the first frame where moving and
		// attacking are allowed. After that, the interval is added, which carries any overshoot
		// forward.
		if (this.canAttack)
		{
			if (this.timeForNextShot > 0f)
			{
				this.timeForNextShot -= Time.deltaTime;
			}
			else
			{
				this.timeForNextShot += this.timeBetweenShots;
				// When bulletPrefab is missing, the timer still refills but nothing spawns and no
				// sound plays.
				if (this.bulletPrefab)
				{
					Vector2 spawnOffset = this.bulletSpawnPositionOffset;
					// The offset is authored for facing right; for example, (0.5, 0.3) becomes
					// (-0.5, 0.3) when facing left.
					spawnOffset.x *= Mathf.Sign(base.transform.localScale.x);
					EnemyBullet enemyBullet = UnityEngine.Object.Instantiate<EnemyBullet>(this.bulletPrefab, base.transform.position + (Vector3)spawnOffset, Quaternion.identity);
					// The direction is right times the x scale, which after the facing update is
					// (1,0) or (-1,0).
					enemyBullet.SetBulletDirection(Vector2.right * base.transform.localScale.x, base.transform.localScale);
					GameObject bulletFire = UnityEngine.Object.Instantiate<GameObject>(this.bulletFirePrefab, base.transform.position + (Vector3)spawnOffset, Quaternion.identity);
					bulletFire.transform.localScale = base.transform.localScale;
					// Parenting keeps the muzzle flash attached to the walker as it moves.
					bulletFire.transform.SetParent(base.transform);
					if (Sound.instance)
					{
						Sound.instance.PlayEnemyWalker02ShotSound(false);
					}
				}
			}
		}
	}

	private void CalculateVelocity()
	{
		this.velocity.x = (Vector2.right * this.moveSpeed).x;
	}

	private void MoveVertically()
	{
		if (this.gravityEnabled)
		{
			this.velocity.y += this.gravityForce * Time.deltaTime / 2f;
		}
	}
}
