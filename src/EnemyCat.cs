/*
 * Walks a cat enemy back and forth on a Controller2D. It turns around when it hits a wall or, with
 * detectEdges, when no ground lies just ahead of its front foot. Gravity is optional and is split
 * into two half steps around each move. Facing is kept in localScale.x, which seeds the walking
 * direction in Start and picks the bottom corner the edge ray starts from.
 */
using UnityEngine;

[RequireComponent (typeof (Controller2D))]
public class EnemyCat : Enemy
{
	public LayerMask collisionMask;

	[Header ("Movement Settings")]
	public float moveSpeed = 1.875f;
	public bool detectEdges = true;
	private readonly float edgeRayLength = 0.25f;
	
	[Header("Gravity Settings")]
	public bool gravityEnabled;
	public float gravityForce = -9.81f;

	private Animator animator;
	private Controller2D controller;

	private Vector2 velocity;

	public override void Start ()
	{
		// Base Call
		base.Start ();

		// Cat Settings
		animator = GetComponent<Animator> ();
		controller = GetComponent<Controller2D> ();

		// A negative x scale at start makes the cat walk left.
		moveSpeed = transform.localScale.x > 0 ? Mathf.Abs (moveSpeed) : -Mathf.Abs (moveSpeed);
	}

	void Update ()
	{
		if (isAlive)
		{
			// Move
			CalculateVelocity ();
			// Half of this frame's gravity is added before the move and half after; with -9.81 and
			// 0.02 s frames, each half adds about -0.098.
			MoveVertically ();
			controller.Move (velocity * Time.deltaTime);
			MoveVertically ();

			// Change Direction on Collision
			if (controller.collisions.left || controller.collisions.right)
			{
				moveSpeed = -moveSpeed;
			}

			// Reset Vectical Velocity on Collision
			if (controller.collisions.above || controller.collisions.below)
			{
				velocity.y = 0;
			}

			// Change direction on edges
			if (detectEdges)
			{
				// Edges are checked only when the cat stands on ground or gravity is off, so a
				// falling cat does not turn in midair.
				if (controller.collisions.below || !gravityEnabled)
				{
					// Casts a 0.25-unit ray down from the front bottom corner. No hit means there
					// is no ground ahead, and the cat reverses.
					if (!Physics2D.Raycast (transform.localScale.x < 0 ? controller.raycastOrigins.bottomLeft : controller.raycastOrigins.bottomRight,
					Vector2.down, edgeRayLength, collisionMask))
					{
						moveSpeed = -moveSpeed;
					}
				}
			}

			// Flip
			if (spriteRenderer)
			{
				transform.localScale = new Vector3 (Mathf.Sign (moveSpeed), 1, 1);
			}
		}
	}

	private void CalculateVelocity ()
	{
		velocity.x = (Vector2.right * moveSpeed).x;
	}

	private void MoveVertically ()
	{
		// Check Vertical Collisions
		if (gravityEnabled)
		{
			velocity.y += gravityForce * Time.deltaTime / 2;
		}
	}
}
