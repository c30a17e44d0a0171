/*
 * Measures how far the object moved each frame, between Update and LateUpdate, faces the sprite
 * along that motion, and raises its sorting order while flipped.
 */
using UnityEngine;

public class GhostTaxi : MonoBehaviour
{
	public Vector3 velocity;
	public Vector3 currentPosition;
	public Vector3 previousPosition;

	private bool flipXBefore;
	private SpriteRenderer spriteRenderer;
	
	void Start ()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	void Update ()
	{
        // A flip change is noticed the frame after it is made: flipped gives order 3, unflipped
        // order 1.
        if (flipXBefore && !spriteRenderer.flipX)
        {
            flipXBefore = false;
            spriteRenderer.sortingOrder = 1;
        }
        else if (!flipXBefore && spriteRenderer.flipX)
        {
            flipXBefore = true;
            spriteRenderer.sortingOrder = 3;
        }

		previousPosition = transform.position;

		// Zero movement keeps the current facing.
		if (velocity.x < 0.0f)
		{
			spriteRenderer.flipX = true;
		}
        else if (velocity.x > 0.0f)
        {
            spriteRenderer.flipX = false;
        }
	}

	private void LateUpdate()
	{
		currentPosition = transform.position;
		velocity = currentPosition - previousPosition;
	}
}
