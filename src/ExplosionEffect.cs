/*
 * Drives two child movers, one for the base and one for the animation. Each Set method copies
 * speed and a normalized direction into its MoveGameObject when speed is positive and direction is
 * nonzero; otherwise it only enables the mover with its existing settings. Start applies both, and
 * spawners that set the fields right after Instantiate can call SetBaseMovement themselves.
 */
using UnityEngine;
using System;

public class ExplosionEffect : MonoBehaviour
{
	[Header("Base Game Object")]
	public float baseMoveSpeed;
	public Vector2 baseMoveDirection;
	public MoveGameObject baseMoveGameObject;
	[Header("Animation Game Object")]
	public float animationMoveSpeed;
	public Vector2 animationMoveDirection;
	public MoveGameObject animationMoveGameObject;

	private void Start()
	{
		this.SetBaseMovement();
		this.SetAnimationMovement();
	}

	public void SetBaseMovement()
	{
		if (this.baseMoveGameObject)
		{
			if (this.baseMoveSpeed > 0f && this.baseMoveDirection != Vector2.zero)
			{
				this.baseMoveGameObject.enabled = true;
				this.baseMoveGameObject.speed = this.baseMoveSpeed;
				// A direction of (1,1) is stored as about (0.707, 0.707), so speed alone decides
				// how fast the mover goes.
				this.baseMoveGameObject.direction = this.baseMoveDirection.normalized;
			}
			else
			{
				this.baseMoveGameObject.enabled = true;
			}
		}
	}

	public void SetAnimationMovement()
	{
		if (this.animationMoveGameObject)
		{
			if (this.animationMoveSpeed > 0f && this.animationMoveDirection != Vector2.zero)
			{
				this.animationMoveGameObject.enabled = true;
				this.animationMoveGameObject.speed = this.animationMoveSpeed;
				this.animationMoveGameObject.direction = this.animationMoveDirection.normalized;
			}
			else
			{
				this.animationMoveGameObject.enabled = true;
			}
		}
	}

	private void Destroy()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
