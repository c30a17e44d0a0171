/*
 * Drives a car enemy across the screen while easing its height toward the nearest player's y,
 * which it samples every quarter second rather than every frame. Start and each timed check
 * refresh targetYPosition, and Update chases that value with MoveTowards. Die keeps the object and
 * turns off its collider. Update, which still moves the car, then plays a timed run of offset
 * explosions, shakes the camera, spawns fragments and destroys the car. Leaving an Activator
 * trigger removes the car only while it is alive.
 */
using UnityEngine;

public class EnemyCar02 : Enemy
{
	[Header("Enemy Car - Movement Settings")]
	public float horizontalSpeed = -4;
	public float verticalSpeed = 2;

	[Header("Explosion Settings")]
	public ExplosionEffect explosionEffectPrefab;
	private int explosionsLeft = 3;
	private float timeBetweenExplosions = 0.125f;
	/// <summary>
	/// Starts at 0, so the first explosion fires on the first frame after death.
	/// </summary>
	private float timeForNextExplosion;

	[Header("Explosion Fragment Settings")]
	public ExplosionFragment explosionFragmentPrefab;

	private float targetYPosition;
	private float timeBetweenPlayerYPositionChecks = 0.25f; // This is a very slow enemy. There is no need to check the player's position on every frame.
	private float timeForNextPlayerYPositionCheck;
	private bool playerAlive;

	public override void Start ()
	{
		// Base Call
		base.Start ();

		// Enemy Car Settings
		verticalSpeed = Mathf.Abs (verticalSpeed);

		// Time Settings
		timeForNextPlayerYPositionCheck = Time.time + timeBetweenPlayerYPositionChecks;
		targetYPosition = Player.GetNearestPlayerPosition (transform.position, ref playerAlive).y;
	}

	/// <summary>
	/// With the default horizontalSpeed of -4, Vector2.left * -4 translates the car 4 units per
	/// second toward +x in local space, and this happens whether or not the car is alive.
	/// </summary>
	void Update ()
	{
		// Move
		transform.Translate (Vector2.left * horizontalSpeed * Time.deltaTime);

		// Start made verticalSpeed non-negative because MoveTowards with a negative step moves
		// away from the target instead of toward it.
		if (verticalSpeed != 0)
		{
			transform.position = Vector2.MoveTowards (transform.position, new Vector2 (
				transform.position.x, targetYPosition), verticalSpeed * Time.deltaTime);
		}

		// z copies y, so depth order follows the car's height on screen.
		transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.y);

		// Check player's position to follow it
		if (Time.time >= timeForNextPlayerYPositionCheck)
		{
			// Adding the interval instead of restarting from Time.time keeps the checks on a fixed
			// 0.25 s schedule even when frames overshoot.
			timeForNextPlayerYPositionCheck += timeBetweenPlayerYPositionChecks;
			targetYPosition = Player.GetNearestPlayerPosition (transform.position, ref playerAlive).y;
		}

		// Die
		if (!isAlive)
		{
			// Explosions
			if (explosionsLeft > 0)
			{
				if (timeForNextExplosion > 0)
				{
					timeForNextExplosion -= Time.deltaTime;
				}
				else
				{
					// Adding to a value at or below zero carries the overshoot forward. With 3
					// explosions 0.125 s apart, they land at about 0, 0.125 and 0.25 s after
					// death, and destruction follows on the next frame.
					timeForNextExplosion += timeBetweenExplosions;

					ExplosionEffect explosionEffect = Instantiate (explosionEffectPrefab, transform.position +
						new Vector3 (Random.Range (-1f, 1f), Random.Range (0f, 1f), 0), Quaternion.identity);
					explosionEffect.animationMoveSpeed = 24;
					explosionEffect.animationMoveDirection = Vector2.left;

					// Play Sound
					if (Sound.instance && Sound.instance.sfxrSynthController)
					{
						Sound.instance.sfxrSynthController.PlayAudioClip ("ShortExplosion01");
					}

					explosionsLeft--;
				}
			}
			else
			{
				CameraFollow.Shake (0.25f);
				InstantiateFragments ();
				Destroy (gameObject);
			}
		}
	}

	private void InstantiateFragments ()
	{
		for (int i = 0; i < 3; i++)
		{
			Instantiate (explosionFragmentPrefab, transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Clearing destroyGameObject before the base call keeps the object in the scene, so Update can
	/// run the explosion sequence.
	/// </summary>
	public override void Die (EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
	{
		// Change this to false so the overrided death settings are used
		enemyDeathArgs.destroyGameObject = false;

		base.Die (enemyDeathArgs, playerNumber);

		// Disable the box collider so the car doesn't attack the player
		GetComponent<BoxCollider2D> ().enabled = false;
	}

	public override void OnTriggerExit2D (Collider2D collision)
	{
		// Activator
		if (collision.CompareTag ("Activator") && isAlive)
		{
			Destroy (gameObject);
		}
	}
}
