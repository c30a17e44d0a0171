using UnityEngine;

/// <summary>
/// Fades the screen in from black: the SpriteRenderer's alpha goes from 1 to 0 in fadeTime,
/// then the object goes. Globals.fading stays true while it runs.
/// </summary>
public class FadeIn : MonoBehaviour
{
	[Header("Fade Settings")]
	public float fadeTime = 0.5f;

	private SpriteRenderer spriteRenderer;
	private float alpha = 1f;

	void Awake()
	{
		Globals.fading = true;
		spriteRenderer = GetComponent<SpriteRenderer>();
		SetAlpha(alpha);
	}

	void Update()
	{
		// Unscaled time, so a fade also runs while the game is paused.
		alpha = Mathf.MoveTowards(alpha, 0f, Time.unscaledDeltaTime / fadeTime);
		SetAlpha(alpha);

		if (alpha == 0f)
		{
			Globals.fading = false;
			enabled = false;
			Destroy(gameObject);
		}
	}

	private void SetAlpha(float value)
	{
		Color color = spriteRenderer.color;
		color.a = value;
		spriteRenderer.color = color;
	}
}
