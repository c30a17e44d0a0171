/*
 * Drives a barrel-dropping car enemy through a three-step state machine: it eases in toward x = 2,
 * opens its doors as it nears, waits, starts dropping barrels at a fixed interval and then heads
 * back to where it came from. SmoothDamp moves it every frame toward targetPosition, and only the
 * Depart state changes that target. Die keeps the object and disables its collider. Update then
 * plays five timed explosions before shaking the camera, spawning fragments and destroying the
 * car. Barrel drops stop at death, but movement and state changes go on.
 */
using UnityEngine;

public class EnemyCar03 : Enemy
{
	public enum State
	{
		Arrive, Attack, Depart
	}

	/// <summary>
	/// Starts as Arrive, the enum's first value, unless the object sets it otherwise.
	/// </summary>
	public State state;

	[Header("Attack Settings")]
	public GameObject barrelPrefab;
	public Vector2 spawnPositionOffset;
	public float timeBetweenAttacks = 1;
	private float timeBeforeAttack = 1;
	private float timeBeforeDepart = 1;

	private float timeForNextAttack;

	[Header("MyAnimators")]
	public MyAnimator myAnimatorDoors;

	[Header("Explosion Settings")]
	public ExplosionEffect explosionEffectPrefab;
	private int explosionsLeft = 5;
	private float timeBetweenExplosions = 0.125f;
	private float timeForNextExplosion;

	[Header("Explosion Fragment Settings")]
	public ExplosionFragment explosionFragmentPrefab;

	private bool attack;

	private Vector2 currentSpeed;
	/// <summary>
	/// Point 8 units right of the spawn point; it becomes the target once the car departs.
	/// </summary>
	private Vector2 startPosition;
	private Vector2 targetPosition;

	public override void Start ()
	{
		// Base Call
		base.Start ();

		startPosition = transform.position + Vector3.right * 8;
		// Only x is fixed at 2; the car keeps its spawn height for the whole run.
		targetPosition = new Vector2 (2, startPosition.y);
	}

	/// <summary>
	/// SmoothDamp with a smooth time of 2 and a top speed of 8 gives a gradual approach. The state
	/// checks below compare only x, against tolerances of 16 and 8 pixel sizes, so the doors open
	/// before the state switches.
	/// </summary>
	void Update ()
	{
		// Move
		transform.position = Vector2.SmoothDamp (transform.position, targetPosition, ref currentSpeed, 2, 8);
		transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.y);

		// Change Behaviour
		if (state == State.Arrive)
		{
			// Open doors
			if (Utils.FloatIsAlmostEqual (transform.position.x, targetPosition.x, PixelArtUtils.pixelSize * 16))
			{
				myAnimatorDoors.ChangeAnimationClip ("Open");
			}

			// Change state
			if (Utils.FloatIsAlmostEqual (transform.position.x, targetPosition.x, PixelArtUtils.pixelSize * 8))
			{
				state = State.Attack;
			}
		}
		else if (state == State.Attack)
		{
			// Attack
			if (timeBeforeAttack > 0)
			{
				timeBeforeAttack -= Time.deltaTime;
			}
			else
			{
				attack = true;
				// The first barrel comes timeBetweenAttacks after this point. With the default 1 s
				// and a timeBeforeDepart of 1 s, it drops at about the moment the car starts
				// leaving.
				timeForNextAttack = Time.time + timeBetweenAttacks;

				state = State.Depart;
			}
		}
		else if (state == State.Depart)
		{
			// Depart
			if (timeBeforeDepart > 0)
			{
				timeBeforeDepart -= Time.deltaTime;
			}
			else
			{
				// attack stays true here, so barrels keep dropping while the car drives away.
				targetPosition = startPosition;
			}
		}

		// Attack
		if (isAlive && attack && (Time.time >= timeForNextAttack))
		{
			// Stepping from the previous due time keeps drops evenly spaced regardless of frame
			// length.
			timeForNextAttack += timeBetweenAttacks;

			GameObject barrelObject = Instantiate (barrelPrefab, transform.position + (Vector3)spawnPositionOffset, Quaternion.identity);
			// Gives the barrel the same z-equals-y depth rule as the car.
			barrelObject.transform.position = new Vector3 (barrelObject.transform.position.x, barrelObject.transform.position.y, barrelObject.transform.position.y);
		}

		// Die
		if (!isAlive)
		{
			if (explosionsLeft > 0)
			{
				if (timeForNextExplosion > 0)
				{
					timeForNextExplosion -= Time.deltaTime;
				}
				else
				{
					// Five explosions 0.125 s apart finish about 0.5 s after death, and the
					// following frame destroys the car.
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
				CameraFollow.Shake (0.375f);
				InstantiateFragments ();
				Destroy (gameObject);
			}
		}
	}

	private void InstantiateFragments ()
	{
		for (int i = 0; i < 6; i++)
		{
			Instantiate (explosionFragmentPrefab, transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// destroyGameObject is cleared before the base call so the object survives for the explosion
	/// sequence.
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
