/*
 * Waits timeToDestroy seconds in Idle. Then, in Die, it sinks toward a point one unit below its
 * start and destroys itself on arrival.
 */
using System;
using UnityEngine;

public class EnemySpiderGoop : MonoBehaviour
{
	private enum State
	{
		Idle,
		Die
	}

	private State state;

	public float moveSpeed;

	public float timeToDestroy = 4f;

	private Vector3 targetPosition;

	private void Start()
	{
		targetPosition = base.transform.position + Vector3.down;
	}

	private void Update()
	{
		switch (state)
		{
		case State.Idle:
			if (timeToDestroy > 0f)
			{
				timeToDestroy -= Time.deltaTime;
			}
			else
			{
				state = State.Die;
			}
			break;
		case State.Die:
			// At 0.5 units per second the one-unit slide takes 2 s.
			base.transform.position = Vector3.MoveTowards(base.transform.position, targetPosition, 0.5f * Time.deltaTime);
			// Exact equality works because MoveTowards returns the target itself once within
			// reach.
			if (base.transform.position == targetPosition)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			break;
		}
	}
}
