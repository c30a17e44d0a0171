using UnityEngine;

/// <summary>
/// Sizes the main camera's view for the screen and keeps Globals.mainCamera* in step with it.
/// </summary>
public class CameraOrtographicSize : MonoBehaviour
{
	public static CameraOrtographicSize instance;

	void Awake()
	{
		instance = this;
		Setup();
	}

	/// <summary>
	/// The view is 8 units above and below its centre, and at least the 16:9 width to each side:
	/// a narrower screen sees more above and below instead, which BlackBars covers.
	/// </summary>
	public void Setup()
	{
		Globals.mainCameraAspect = (float)Screen.width / (float)Screen.height;
		Globals.mainCameraWidth = Globals.mainCameraAspect * Globals.MAIN_CAMERA_HEIGHT;
		Globals.mainCameraHeight = Globals.MAIN_CAMERA_HEIGHT;

		GetComponent<Camera>().orthographicSize = Mathf.Max(Globals.MAIN_CAMERA_HEIGHT, Globals.MAIN_CAMERA_WIDTH / Globals.mainCameraAspect);
	}
}
