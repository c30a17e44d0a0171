/*
 * Drives a car enemy straight across the screen; the car ends in one of two ways. Hitting an
 * object tagged Enemy or Player marks it Exploded, spawns a short-lived explosion trigger and
 * kills it at once with fragments and no score. Any other death leaves it Destroyed: the object is
 * kept, and Update plays a timed explosion run before removing it. Die reads deathType, so the
 * collision path sets the type before calling Die. Leaving an Activator trigger destroys the car
 * whether or not it is alive.
 */
using UnityEngine;

public class EnemyCar04 : Enemy
{
	private enum DeathType
	{
		Destroyed, Exploded
	}

	/// <summary>
	/// Defaults to Destroyed, the enum's first value, so any death not caused by a collision takes
	/// the delayed explosion path.
	/// </summary>
	private DeathType deathType;

	[Header ("Enemy Car - Movement Settings")]
	public float horizontalSpeed = -4;

	[Header ("Other Prefabs")]
	public GameObject explosionTriggerPrefab;

	[Header("Explosion Settings")]
	public ExplosionEffect explosionEffectPrefab;
	private int explosionsLeft = 3;
	private float timeBetweenExplosions = 0.125f;
	private float timeForNextExplosion;

	[Header("Explosion Fragment Settings")]
	public ExplosionFragment explosionFragmentPrefab;

	public override void Start ()
	{
		// Base Call
		base.Start ();

		// Mirrors the spawn x across zero and sets z to y for depth ordering.
		transform.position = new Vector3 (-transform.position.x, transform.position.y, transform.position.y);
	}

	/// <summary>
	/// With the default horizontalSpeed of -4, the car moves 4 units per second toward -x in local
	/// space, alive or dead.
	/// </summary>
	void Update ()
	{
		// Move
		transform.Translate (Vector2.right * horizontalSpeed * Time.deltaTime);

		// Die
		if (!isAlive)
		{
			// Based on the death type
			switch (deathType)
			{
				case DeathType.Destroyed:

					// Explosions
					if (explosionsLeft > 0)
					{
						if (timeForNextExplosion > 0)
						{
							timeForNextExplosion -= Time.deltaTime;
						}
						else
						{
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

					break;
				// Exploded cars get no per-frame death handling here; their fragments were spawned
				// in Die.
				case DeathType.Exploded:
					break;
				default:
					break;
			}
		}
	}

	private void InstantiateFragments ()
	{
		for (int i = 0; i < 4; i++)
		{
			Instantiate (explosionFragmentPrefab, transform.position, Quaternion.identity);
		}
	}

	public override void Die (EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
	{
		if (deathType == DeathType.Exploded)
		{
			InstantiateFragments ();
		}
		else if (deathType == DeathType.Destroyed)
		{
			// Cleared before base.Die, so the base sees no enemyDeathPrefab on this path; the
			// explosion run in Update takes its place.
			enemyDeathPrefab = null;
		}

		// Only destroy the game object right away when the car exploded
		enemyDeathArgs.destroyGameObject = deathType == DeathType.Exploded;

		base.Die (enemyDeathArgs, playerNumber);
	}

	public override void OnTriggerEnter2D (Collider2D collision)
	{
		base.OnTriggerEnter2D (collision);

		if (isAlive && (collision.CompareTag ("Enemy") || collision.CompareTag ("Player")))
		{
			// Must be set before Die, since Die's branch and its destroyGameObject value depend on
			// it. The isAlive check in the condition stops a second collision from triggering this
			// again.
			deathType = DeathType.Exploded;

			// The trigger object is removed after 0.5 s.
			if (explosionTriggerPrefab)
			{
				GameObject explosionTriggerObject = Instantiate (explosionTriggerPrefab, transform.position, Quaternion.identity);
				Destroy (explosionTriggerObject, 0.5f);
			}

			// Explode the car
			Die (new EnemyDeathArgs () {
				countScore = false, destroyGameObject = true, enemyDeathType = EnemyDeathArgs.EnemyDeathType.Normal }, Player.PlayerNumber.None);
		}
	}

	public override void OnTriggerExit2D (Collider2D collision)
	{
		// Activator
		if (collision.CompareTag ("Activator"))
		{
			Destroy (gameObject);
		}
	}
}
