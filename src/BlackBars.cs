using UnityEngine;

/// <summary>
/// Black bars above and below the play area, shown when the screen is narrower than 16:9.
/// </summary>
public class BlackBars : MonoBehaviour
{
	public static BlackBars instance;

	[Header("Bar Settings")]
	public GameObject bars;

	void Awake()
	{
		instance = this;
		Setup();
	}

	public void Setup()
	{
		bars.SetActive((float)Screen.width / (float)Screen.height < Globals.MAIN_CAMERA_WIDTH / Globals.MAIN_CAMERA_HEIGHT);
	}
}
