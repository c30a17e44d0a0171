using UnityEngine;

/// <summary>
/// A white flash over the view, for flashTime seconds.
/// </summary>
public class ScreenFlash : MonoBehaviour
{
	[Header("Flash Settings")]
	public float flashTime = 0.125f;

	void Start()
	{
		// Placed on the camera's view, at z = 0 like the other effects.
		transform.position = (Vector2)Camera.main.transform.position;
		Destroy(gameObject, flashTime);
	}
}
