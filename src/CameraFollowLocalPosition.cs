using UnityEngine;

/// <summary>
/// Moves this object's local position toward its target's, within minPosition and maxPosition;
/// without a target it stays within them.
/// </summary>
public class CameraFollowLocalPosition : MonoBehaviour
{
	public static CameraFollowLocalPosition instance;

	[Header("Follow Settings")]
	public Transform targetTransform01;
	public float followSpeed = 8f;

	[Header("Limit Settings")]
	public Vector2 minPosition = new Vector2(0f, -8f);
	public Vector2 maxPosition = new Vector2(0f, 8f);

	void Awake()
	{
		instance = this;
	}

	void LateUpdate()
	{
		Vector2 target = targetTransform01 ? targetTransform01.localPosition : transform.localPosition;
		target = new Vector2(Mathf.Min(Mathf.Max(target.x, minPosition.x), maxPosition.x), Mathf.Min(Mathf.Max(target.y, minPosition.y), maxPosition.y));

		Vector2 position = Vector2.Lerp(transform.localPosition, target, followSpeed * Time.deltaTime);
		transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
	}
}
