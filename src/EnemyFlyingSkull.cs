/*
 * Flying enemy that turns toward the nearest player when it spawns and then flies straight along
 * its local x axis. The sign of its horizontal scale sets which way it goes. On alternate frames
 * it checks whether it has passed more than 15.222222 units beyond the camera's x in its direction
 * of travel; if so, it releases its particle trail and destroys itself. On death it also destroys
 * any assigned spawner's object.
 */
using UnityEngine;

public class EnemyFlyingSkull : Enemy
{
	public EnemySpawner enemySpawner;
	public ParticleSystem myParticleSystem;
	[Header("Enemy Flying Skull Settings")]
	public float moveSpeed = 8f;

	private Vector2 direction = Vector2.right;

	/// <summary>
	/// Cached scale; only x is changed, to +1 or -1, before being written back to the transform.
	/// </summary>
	private Vector3 localScale;

	/// <summary>
	/// Flipped every frame at the end of Update, so the off-screen test runs every second frame.
	/// </summary>
	private bool checkCameraBounds;

	public override void Start()
	{
		base.Start();
		localScale = base.transform.localScale;
		if (GameController.twoPlayersGame)
		{
			if (Player.player01Instance && Player.player02Instance)
			{
				// Strict comparison: when both players are equally far away, player two is chosen.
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

	private void Update()
	{
		// Distance per frame is moveSpeed * deltaTime * localScale.x; for example, 8 * 0.02 * -1
		// moves 0.16 units toward negative local x.
		base.transform.Translate(direction * moveSpeed * Time.deltaTime * localScale.x);
		if (checkCameraBounds)
		{
			if (localScale.x < 0f)
			{
				if (base.transform.position.x < CameraFollow.instance.transform.position.x - 15.222222f)
				{
					DetachParticleSystem();
					Object.Destroy(base.gameObject);
				}
			}
			else if (localScale.x > 0f && base.transform.position.x > CameraFollow.instance.transform.position.x + 15.222222f)
			{
				DetachParticleSystem();
				Object.Destroy(base.gameObject);
			}
		}
		checkCameraBounds = !checkCameraBounds;
	}

	public void AssignEnemySpawner(EnemySpawner enemySpawner)
	{
		this.enemySpawner = enemySpawner;
	}

	private void CheckPlayerPosition(Player playerInstance)
	{
		// Faces right (+1) when the skull is at or left of the player's x, and left (-1)
		// otherwise.
		localScale.x = ((!(base.transform.position.x > playerInstance.transform.position.x)) ? 1f : (-1f));
		base.transform.localScale = localScale;
	}

	public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
	{
		base.Die(enemyDeathArgs, playerNumber);
		if (enemySpawner)
		{
			DetachParticleSystem();
			Object.Destroy(enemySpawner.gameObject);
		}
	}

	private void DetachParticleSystem()
	{
		if (myParticleSystem)
		{
			ParticleSystem.MainModule main = myParticleSystem.main;
			main.loop = false;
			ParticleSystem.EmissionModule emission = myParticleSystem.emission;
			emission.enabled = false;
			// Unparenting keeps the particle system when the skull's object is destroyed; with
			// looping and emission off, no new particles start.
			myParticleSystem.transform.SetParent(null);
		}
	}
}
