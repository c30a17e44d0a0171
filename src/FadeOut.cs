using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the screen out to black: the SpriteRenderer's alpha goes from 0 to 1 in fadeTime. Then it
/// restores the time scale, saves and quits or loads sceneName, as its flags ask. Globals.fading
/// stays true until then.
/// </summary>
public class FadeOut : MonoBehaviour
{
	[Header("Scene Settings")]
	public Globals.SceneName sceneName;

	[Header("Fade Settings")]
	public bool setTimeScale = true;
	public bool saveGame;
	public bool exitGame;
	public float fadeTime = 0.5f;

	private SpriteRenderer spriteRenderer;
	private float alpha;

	void Awake()
	{
		Globals.fading = true;
		spriteRenderer = GetComponent<SpriteRenderer>();
		SetAlpha(alpha);
	}

	void Update()
	{
		// Unscaled time: the pause menu and the game-over screens fade out with time stopped.
		alpha = Mathf.MoveTowards(alpha, 1f, Time.unscaledDeltaTime / fadeTime);
		SetAlpha(alpha);

		if (alpha == 1f)
		{
			// The screen stays black until the scene goes.
			enabled = false;
			Globals.fading = false;

			if (setTimeScale)
			{
				Time.timeScale = 1;
			}

			if (saveGame)
			{
				Persistence.Save();
			}

			if (exitGame)
			{
				Application.Quit();
			}
			else
			{
				SceneManager.LoadScene(sceneName.ToString());
			}
		}
	}

	private void SetAlpha(float value)
	{
		Color color = spriteRenderer.color;
		color.a = value;
		spriteRenderer.color = color;
	}
}
