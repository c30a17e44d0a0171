using UnityEngine;

/// <summary>
/// Debug text: the frames counted in each second.
/// </summary>
public class FpsIndicator : MonoBehaviour
{
	private TextMesh textMesh;
	private int frameCount;
	private float elapsedTime;

	void Awake()
	{
		textMesh = GetComponent<TextMesh>();
	}

	void Update()
	{
		frameCount++;
		elapsedTime += Time.unscaledDeltaTime;

		if (elapsedTime >= 1f)
		{
			textMesh.text = frameCount + " FPS";
			frameCount = 0;
			elapsedTime -= 1f;
		}
	}
}
