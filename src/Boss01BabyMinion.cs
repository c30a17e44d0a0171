/*
 * Runs a small enemy that drifts down with a sideways sine sway until it lands, then walks
 * horizontally and turns at walls, using Controller2D collision flags for both. It starts in a
 * random direction. On death it removes itself from its spawner's list so the spawner can replace
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss01BabyMinion : Enemy
{
	public enum State
	{
		Falling,
		Moving
	}

	[Header("Boss 01 Baby Minion Settings")]
	public State state;

	public Boss01BabyMinionSpawner boss01BabyMinionSpawner;
	public MyAnimator myAnimator;

	[Header("State 'Falling' Settings")]
	public float fallSpeed = 2;

	[Header("State 'Moving' Settings")]
	public float moveSpeed = 2;

	private Controller2D controller;

	private float posX;
	private float sinTimeOffset;

	public override void Start()
	{
		base.Start();

		controller = GetComponentInChildren<Controller2D>();

		posX = transform.position.x;
		// A random phase keeps minions spawned together from swaying in step.
		sinTimeOffset = Random.Range(0f, 1000f);

		// On a 50% chance the minion reverses moveSpeed and mirrors its x scale to match the new
		// sign.
		if (Utils.GetChance(50))
		{
			moveSpeed *= -1;
			transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * Mathf.Sign(moveSpeed), transform.localScale.y, transform.localScale.z);
		}
	}

	private void Update()
	{
		if (isAlive)
		{
			switch (state)
			{
				case State.Falling:
					// The horizontal speed is sin(time + offset), swinging between -1 and 1 units
					// per second, while the minion falls at fallSpeed. The below collision flag
					// marks the landing.
					controller.Move((Vector2.right * Mathf.Sin(Time.time + sinTimeOffset) + Vector2.down * fallSpeed) * Time.deltaTime);

					if (controller.collisions.below)
					{
						state = State.Moving;
						myAnimator.ChangeAnimationClip("Moving");
					}
					break;

				case State.Moving:
					controller.Move(Vector2.right * moveSpeed * Time.deltaTime);

					// Turns only when blocked on the side it is heading toward, so a wall behind
					// it does not flip it back.
					if ((controller.collisions.left && moveSpeed < 0) || (controller.collisions.right && moveSpeed > 0))
					{
						moveSpeed *= -1;
						transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * Mathf.Sign(moveSpeed), transform.localScale.y, transform.localScale.z);
					}
					break;
			}
		}
	}

	public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
	{
		if (boss01BabyMinionSpawner)
		{
			boss01BabyMinionSpawner.boss01BabyMinions.Remove(this);
		}

		base.Die(enemyDeathArgs, playerNumber);
	}
}
