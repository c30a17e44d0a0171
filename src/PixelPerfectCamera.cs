using UnityEngine;

/// <summary>
/// Shows the game's 456x256 image on the screen at the largest whole zoom that fits, so every
/// pixel of the art stays square. Its own camera frames that image, one unit a pixel; destroying
/// it (Options, pixel perfect off) goes back to the main camera alone.
/// </summary>
public class PixelPerfectCamera : MonoBehaviour
{
	public static PixelPerfectCamera instance;

	[Header("Image Settings")]
	public int width = 456;
	public int height = 256;

	void Awake()
	{
		instance = this;
		SetupCamera();
	}

	public void SetupCamera()
	{
		int zoom = Mathf.Max(1, Mathf.Min(Screen.width / width, Screen.height / height));

		// Half the screen's height in image pixels: whatever is left around the image is border.
		GetComponent<Camera>().orthographicSize = Screen.height / (2f * zoom);
	}
}
