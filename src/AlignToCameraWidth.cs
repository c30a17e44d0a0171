using UnityEngine;

/// <summary>
/// Keeps this object's distance from the nearer side of the view as the view's width changes.
/// Its local x is laid out for the 16:9 view.
/// </summary>
public class AlignToCameraWidth : MonoBehaviour
{
	private float side;
	private float distanceToSide;

	void Awake()
	{
		side = Mathf.Sign(transform.localPosition.x);
		distanceToSide = Globals.MAIN_CAMERA_WIDTH - Mathf.Abs(transform.localPosition.x);
	}

	void Start()
	{
		Align();
	}

	public void Align()
	{
		transform.localPosition = new Vector3(side * (Globals.mainCameraWidth - distanceToSide), transform.localPosition.y, transform.localPosition.z);
	}
}
