using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds each scene in code, in the plainest form that lets its scripts run: the objects and
/// components the scripts look up, prefabs as inactive objects, Inspector values from the fields'
/// defaults. The host and the tests build scenes through this one class.
/// </summary>
public static partial class Scenes
{
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

	static Scenes()
	{
		Cutscenes();
		TitleScreen();
		Leaderboards();
		Levels();
		WaveStages();
		ScriptedStages();
		BossStages();
	}

	// Each file of host/ that builds scenes adds its builders to the table in one of these.
	static partial void Cutscenes();
	static partial void TitleScreen();
	static partial void Leaderboards();
	static partial void Levels();
	static partial void WaveStages();
	static partial void ScriptedStages();
	static partial void BossStages();

	/// <summary>
	/// Points the engine at these builders and loads the first scene.
	/// </summary>
	public static void Start(string sceneName)
	{
		Engine.SceneBuilder = Build;
		SceneManager.LoadScene(sceneName);
		Engine.Step();
	}

	static void Build(string sceneName)
	{
		Console.WriteLine("scene: " + sceneName);
		Persistent();
		Action builder;
		if (builders.TryGetValue(sceneName, out builder))
		{
			builder();
		}
	}

	/// <summary>
	/// The objects that live from the first scene on: they keep themselves with DontDestroyOnLoad.
	/// </summary>
	static void Persistent()
	{
		if (MyInputManager.instance)
		{
			return;
		}
		GameObject persistent = new GameObject("Persistent");
		persistent.AddComponent<MyInputManager>();
		persistent.AddComponent<Music>();
		persistent.AddComponent<Sound>();
		persistent.AddComponent<FacepunchSteamworks>();
	}

	/// <summary>
	/// The main camera and the UserInterface with the prefabs of the screen flow (fades, stage card,
	/// notifications, summaries, screen flash, point indicator, Rewired's input manager and control
	/// mapper) that every scene with scripts uses.
	/// </summary>
	public static UserInterface Common()
	{
		Camera camera = Add<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.gameObject.AddComponent<CameraOrtographicSize>();
		camera.transform.position = new Vector3(0f, 0f, -10f);

		UserInterface ui = Add<UserInterface>("User Interface");
		ui.fadeInPrefab = Prefab<FadeIn>("Fade In");
		ui.fadeInPrefab.gameObject.AddComponent<SpriteRenderer>();
		ui.fadeOutPrefab = Prefab<FadeOut>("Fade Out");
		ui.fadeOutPrefab.gameObject.AddComponent<SpriteRenderer>();
		ui.sceneTransitionPrefab = Prefab<SceneTransition>("Scene Transition");
		ui.sceneTransitionPrefab.textStageName = Add<TextMesh>("Stage Name", ui.sceneTransitionPrefab.transform);
		ui.sceneTransitionPrefab.textLevel = Add<TextMesh>("Level", ui.sceneTransitionPrefab.transform);
		ui.notificationPrefab = Prefab<Notification>("Notification");
		Add<TextMesh>("Text", ui.notificationPrefab.transform);
		Add<SpriteRenderer>("Background", ui.notificationPrefab.transform);
		ui.summary01PlayerGamePrefab = Prefab<Summary>("Summary 1P");
		ui.summary01PlayerGamePrefab.textPlayer01Score = Add<TextMesh>("Player 01 Score", ui.summary01PlayerGamePrefab.transform);
		ui.summary02PlayerGamePrefab = Prefab<Summary>("Summary 2P");
		ui.summary02PlayerGamePrefab.textPlayer01Score = Add<TextMesh>("Player 01 Score", ui.summary02PlayerGamePrefab.transform);
		ui.summary02PlayerGamePrefab.textPlayer02Score = Add<TextMesh>("Player 02 Score", ui.summary02PlayerGamePrefab.transform);
		ui.screenFlashPrefab = Prefab<ScreenFlash>("Screen Flash");
		ui.screenFlashPrefab.gameObject.AddComponent<SpriteRenderer>();
		ui.pointIndicatorPrefab = Prefab<TextMesh>("Point Indicator").gameObject;
		ui.rewiredInputManagerPrefab = Prefab<Rewired.InputManager>("Rewired Input Manager");
		ui.controlMapperPrefab = Prefab<Rewired.UI.ControlMapper.ControlMapper>("Control Mapper");
		ui.controlMapperPrefab.gameObject.AddComponent<ControlMapperScreen>();
		ui.languageDataBaseEnglish = new Rewired.UI.ControlMapper.LanguageDataBase();
		ui.languageDataBasePortuguese = new Rewired.UI.ControlMapper.LanguageDataBase();
		return ui;
	}

	/// <summary>
	/// An inactive object holding T, as a prefab is: it runs only once instantiated.
	/// </summary>
	public static T Prefab<T>(string name) where T : Component
	{
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab.AddComponent<T>();
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject gameObject = new GameObject(name);
		if (parent)
		{
			gameObject.transform.SetParent(parent);
		}
		return gameObject.AddComponent<T>();
	}

	/// <summary>
	/// What a player would see: the active scene, each visible text and each named object.
	/// </summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]\n");
		foreach (TextMesh textMesh in UnityEngine.Object.FindObjectsOfType<TextMesh>())
		{
			if (!string.IsNullOrEmpty(textMesh.text) && InView(textMesh.transform))
			{
				screen.Append("  text \"" + textMesh.text.Replace("\n", "\\n") + "\" at " + Position(textMesh.transform) + "\n");
			}
		}
		foreach (UnityEngine.UI.Text text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
		{
			if (text.enabled && !string.IsNullOrEmpty(text.text))
			{
				screen.Append("  text \"" + text.text.Replace("\n", "\\n") + "\"\n");
			}
		}
		foreach (HealthBar healthBar in UnityEngine.Object.FindObjectsOfType<HealthBar>())
		{
			if (healthBar.bar && InView(healthBar.transform))
			{
				screen.Append("  health bar " + healthBar.name + " " + healthBar.bar.localScale.x.ToString("0.##", CultureInfo.InvariantCulture) + "\n");
			}
		}
		Named<Player>(screen);
		Named<Enemy>(screen);
		Named<PlayerBullet>(screen);
		Named<PlayerBullet2>(screen);
		Named<PlayerBulletGhost>(screen);
		Named<PlayerBulletFrog>(screen);
		Named<PlayerGrenade>(screen);
		Named<EnemyBullet>(screen);
		Named<EnemyMiniBoss0205Attack02Grenade>(screen);
		Named<Collectable>(screen);
		Named<LootBox>(screen);
		return screen.ToString();
	}

	static void Named<T>(StringBuilder screen) where T : Component
	{
		foreach (T found in UnityEngine.Object.FindObjectsOfType<T>())
		{
			if (InView(found.transform))
				screen.Append("  " + typeof(T).Name + " " + found.name + " at " + Position(found.transform) + "\n");
		}
	}

	/// <summary>
	/// Whether the main camera's view holds the position.
	/// </summary>
	static bool InView(Transform transform)
	{
		Camera camera = Camera.main;
		if (!camera)
		{
			return true;
		}
		Vector3 offset = transform.position - camera.transform.position;
		float halfHeight = camera.orthographicSize;
		return Mathf.Abs(offset.y) <= halfHeight && Mathf.Abs(offset.x) <= halfHeight * UnityEngine.Screen.width / UnityEngine.Screen.height;
	}

	static string Position(Transform transform)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", transform.position.x, transform.position.y);
	}
}
