/*
 * Freezes game time on start and, when asked, returns to the title screen, fading music and the
 * interface out if their singletons exist, else loading the scene directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
	public static GameOver instance;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		Time.timeScale = 0.0f;
	}

	void LoadTitleScreen ()
	{
		if (UserInterface.instance)
        {
			if (Music.instance && Music.instance.IsPlaying())
            {
				Music.instance.FadeOut(0.49f);
			}

			UserInterface.instance.FadeOut(Globals.SceneName.Scene_03_TitleScreen);
		}
		else
		{
			SceneManager.LoadScene(Globals.SceneName.Scene_03_TitleScreen.ToString());
		}
	}
}
