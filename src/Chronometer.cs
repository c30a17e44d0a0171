using System.Globalization;
using UnityEngine;

/// <summary>
/// Debug text: the game time since the scene began, as minutes:seconds.hundredths.
/// </summary>
public class Chronometer : MonoBehaviour
{
	private TextMesh textMesh;
	private float time;

	void Awake()
	{
		textMesh = GetComponent<TextMesh>();
	}

	void Update()
	{
		time += Time.deltaTime;
		textMesh.text = ((int)(time / 60f)).ToString("00") + ":" + (time % 60f).ToString("00.00", CultureInfo.InvariantCulture);
	}
}
