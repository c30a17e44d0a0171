using UnityEngine;

/// <summary>
/// Moves the main camera: it follows its targets (the point between them when there are two) or,
/// without one, holds targetPosition, always within minPosition and maxPosition, and shakes.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public static CameraFollow instance;

	[Header("Follow Settings")]
	public bool isActive = true;
	public bool playerCanEnableCamera = true;
	public Transform targetTransform01;
	public Transform targetTransform02;
	public Vector2 targetPosition;
	public float followSpeed = 8f;

	[Header("Limit Settings")]
	// The lowest and highest points the camera centre may reach; each level sets its own.
	public Vector2 minPosition = new Vector2(-1000f, -1000f);
	public Vector2 maxPosition = new Vector2(1000f, 1000f);

	[Header("Shake Settings")]
	public float shakeFadeSpeed = 1f;

	private static float shakeAmount;
	private Vector2 position;

	void Awake()
	{
		instance = this;
		position = transform.position;
		targetPosition = position;
	}

	void LateUpdate()
	{
		// While inactive (a player's death) the camera stays where it is.
		if (isActive)
		{
			if (targetTransform01 && targetTransform02)
			{
				targetPosition = (targetTransform01.position + targetTransform02.position) / 2f;
			}
			else if (targetTransform01)
			{
				targetPosition = targetTransform01.position;
			}
			else if (targetTransform02)
			{
				targetPosition = targetTransform02.position;
			}

			Vector2 target = new Vector2(Mathf.Min(Mathf.Max(targetPosition.x, minPosition.x), maxPosition.x), Mathf.Min(Mathf.Max(targetPosition.y, minPosition.y), maxPosition.y));
			position = Vector2.Lerp(position, target, followSpeed * Time.deltaTime);
		}

		// The shake moves the view around the followed position and dies down.
		Vector2 shake = new Vector2(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount));
		shakeAmount = Mathf.MoveTowards(shakeAmount, 0f, shakeFadeSpeed * Time.deltaTime);

		transform.position = new Vector3(position.x + shake.x, position.y + shake.y, transform.position.z);
	}

	/// <summary>
	/// A stronger shake replaces a weaker one; calling it every frame keeps it going.
	/// </summary>
	public static void Shake(float amount = 0.25f)
	{
		shakeAmount = Mathf.Max(shakeAmount, amount);
	}
}
