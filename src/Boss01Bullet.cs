/*
 * Moves a lobbed projectile under gravity through Controller2D until it touches the ground. It
 * then spawns an impact and keeps sliding at its last velocity without collision checks. It
 * damages players by sending Hit on trigger enter and stay, and destroys itself when it leaves an
 * Activator trigger.
 */
using UnityEngine;

public class Boss01Bullet : MonoBehaviour
{
	public float throwForce;
	public Vector2 direction;

	[Header("Movement Settings")]
	public float gravity = -50;

	[Header("Damage Settings")]
	public float damage = 1;

	[Header("Destroy Settings")]
	public GameObject bulletImpactPrefab;

	private bool checkCollisions = true;
	private Controller2D controller;
	private Vector2 velocity;

	private void Start()
	{
		controller = GetComponent<Controller2D>();
		// Direction is normalized here, so its length does not matter and only throwForce sets the
		// speed.
		velocity = direction.normalized * throwForce;
	}

	private void Update()
	{
		if (checkCollisions)
		{
			// Gravity is split into two half-steps around the move, so each frame's displacement
			// uses the mid-frame velocity. With gravity -50 and dt 0.02, each half adds -0.5.
			velocity.y += gravity * Time.deltaTime / 2;

			controller.Move(velocity * Time.deltaTime);

			velocity.y += gravity * Time.deltaTime / 2;

			if (controller.collisions.below)
			{
				if (bulletImpactPrefab)
				{
					Instantiate(bulletImpactPrefab, new Vector3(transform.position.x, -14, 0), Quaternion.identity);
				}

				// After landing, the bullet neither collides nor gains gravity, and Translate
				// carries it on at the velocity it had.
				checkCollisions = false;
				return;
			}
		}
		else
		{
			transform.Translate(velocity * Time.deltaTime);
		}
	}

	private void HitPlayer(Collider2D collision)
	{
		// Sent on enter and on every stay callback, so a player inside the bullet receives Hit
		// repeatedly.
		collision.SendMessage("Hit", new EnemyHit { damage = damage, direction = velocity.normalized });
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.CompareTag("Player"))
		{
			HitPlayer(collision);
		}
	}

	private void OnTriggerStay2D(Collider2D collision)
	{
		if (collision.CompareTag("Player"))
		{
			HitPlayer(collision);
		}
	}

	private void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.CompareTag("Activator"))
		{
			Destroy(gameObject);
		}
	}
}
