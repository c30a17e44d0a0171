/*
 * Plain data pair of a damage amount and a direction.
 */
using UnityEngine;

public class EnemyHit
{
	public float damage;

	public Vector2 direction;
}
