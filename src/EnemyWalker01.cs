/*
 * Makes an enemy patrol sideways through Controller2D at moveSpeed, with optional gravity. It
 * reverses on side collisions and, when detectEdges is set, before walking off a ledge. The sign
 * of moveSpeed is the facing direction, and each frame that sign is written into localScale.x.
 */
using UnityEngine;

[RequireComponent(typeof(Controller2D))]
public class EnemyWalker01 : Enemy
{
	[Header("Movement Settings")]
	public float moveSpeed = 1.875f;
	public bool detectEdges = true;
	private readonly float edgeRayLength = 1f / 4f;
	public LayerMask collisionMask;
	[Header("Gravity Settings")]
	public bool gravityEnabled;
	public float gravityForce = -9.81f;
	private Animator animator;
	private Controller2D controller;
	private Vector2 velocity;

	public override void Start()
	{
		base.Start();
		this.animator = base.GetComponent<Animator>();
		this.controller = base.GetComponent<Controller2D>();
		// The starting direction comes from the placed scale: an x scale of 0 or less makes the
		// speed negative, so a scale of -1 with 1.875 gives -1.875.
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
		// Half the gravity step is applied before Move and half after, so the move uses the
		// average of the frame's start and end vertical speed.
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
		// The check runs only when grounded or without gravity, so a falling walker does not flip
		// in mid-air.
		if (this.detectEdges && (this.controller.collisions.below || !this.gravityEnabled))
		{
			// A 0.25 ray goes down from the bottom corner on the facing side. No hit means there
			// is no floor ahead, so the walker turns.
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

	private void PlayFootstepSound()
	{
		// No sound plays while the enemy cannot hurt, during a fade, or without a footstep player.
		if (this.canHurt && !Globals.fading && Sound.instance && Sound.instance.sfxrFootstepSounds)
		{
			Sound.instance.sfxrFootstepSounds.PlayAudioClip("Footstep01");
		}
	}
}
