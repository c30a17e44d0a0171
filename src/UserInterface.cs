/*
 * Spawns the game's overlay prefabs (fades, scene transitions, summaries, game-over screens,
 * notifications, point indicators, flashes) and parents most of them under one shared transform,
 * by default the main camera. Awake publishes the static instance, resolves that parent, creates
 * the Rewired input manager if none is ready, and adds optional debug readouts. Start hides the
 * cursor and may add a pixel-perfect camera. Delayed variants use Invoke by method name, so the
 * parameterless overloads must keep their names. The game-over continue variant stores its
 * arguments in private fields that are read when the invoke fires.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using Rewired.UI.ControlMapper;

public class UserInterface : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake with no duplicate check, so the last UserInterface to wake is the one
	/// other code reaches.
	/// </summary>
	public static UserInterface instance;

	[Header("Parent Transform Settings")]
	public bool setMainCameraAsParent = true;
	/// <summary>
	/// Overwritten in Awake when setMainCameraAsParent is true, so an inspector value only matters
	/// when that flag is off.
	/// </summary>
	public Transform parentTransform;

	[Header("Notification Settings")]
	public Notification notificationPrefab;
	/// <summary>
	/// Queue of pending notifications; an entry is shown directly only when it is the sole item in
	/// the list.
	/// </summary>
	public List<UI.Notification> notificationList = new List<UI.Notification>();

	[Header("Summary Settings")]
	public Summary summary01PlayerGamePrefab;
	public Summary summary02PlayerGamePrefab;

	[Header("Pixel Perfect Camera Settings")]
	public bool usePixelPerfectCamera;
	public PixelPerfectCamera pixelPerfectCameraPrefab;

	[Header("Other Prefabs")]
	public FadeIn fadeInPrefab;
	public FadeOut fadeOutPrefab;
	public SceneTransition sceneTransitionPrefab;
	public GameOver gameOverPrefab;
	public GameOverContinue gameOverContinuePrefab;
	public GameObject pointIndicatorPrefab;
	public ScreenFlash screenFlashPrefab;

	[Header("Rewired Prefabs")] 
	public Rewired.InputManager rewiredInputManagerPrefab;
	public ControlMapper controlMapperPrefab;
	public LanguageDataBase languageDataBaseEnglish;
	public LanguageDataBase languageDataBasePortuguese;

	[Header("Controller Settings")]
	public ControllerNotification controllerNotificationPrefab;

	[Header("Debug Settings")]
	public bool showFpsIndicator;
	public FpsIndicator fpsIndicatorPrefab;
	public bool showChronometer;
	public Chronometer chronometerPrefab;

	public TextMesh tempGRaphicsApi;

	/// <summary>
	/// These fields carry InstantiateGameOverContinue's arguments across to the Invoke callback,
	/// which takes no parameters.
	/// </summary>
	private bool singlePlayerGame;
	private Player.PlayerNumber playerNumber;
	private bool reloadScene;

	private void Awake()
	{
		instance = this;

		if (setMainCameraAsParent)
		{
			parentTransform = Camera.main.transform;
		}

		// Creating the manager only when Rewired isn't ready avoids spawning a second one on scene
		// reloads. Players 0 and 1 are looked up only if they aren't already cached.
		if (rewiredInputManagerPrefab && !ReInput.isReady)
		{
			Instantiate(rewiredInputManagerPrefab);
			Debug.Log("Rewired Input Manager initialized");

			if (MyInputManager.rewiredPlayer01 == null)
			{
				MyInputManager.rewiredPlayer01 = ReInput.players.GetPlayer(0);
			}
			if (MyInputManager.rewiredPlayer02 == null)
			{
				MyInputManager.rewiredPlayer02 = ReInput.players.GetPlayer(1);
			}
		}

		if (showFpsIndicator && fpsIndicatorPrefab)
		{
			FpsIndicator fpsIndicator = Instantiate(fpsIndicatorPrefab, transform.position, Quaternion.identity, Camera.main.transform);
			// The snapped local offsets place the FPS readout below and the chronometer above the
			// camera centre, 10 units in front of it.
			fpsIndicator.transform.localPosition = Utils.SnapPixelVector3(new Vector3(0f, -7.5f, 10f));
		}

		if (showChronometer && chronometerPrefab)
		{
			Chronometer chronometer = Instantiate(chronometerPrefab, transform.position, Quaternion.identity, Camera.main.transform);
			chronometer.transform.localPosition = Utils.SnapPixelVector3(new Vector3(0f, 7.5f, 10f));
		}

		// Enable vSync
		QualitySettings.vSyncCount = PlayerPrefs.GetInt("vSyncCount", 1);
	}

	private void Start()
	{
		Cursor.visible = false;

		InstantiatePixelPerfectCamera();
	}

	public void InstantiatePixelPerfectCamera()
	{
		if (!pixelPerfectCameraPrefab)
		{
			return;
		}

		// Spawns only when the pixelPerfect preference is on (default on) and the camera aspect is
		// at least 1.7708334. For example, 16:9 (about 1.778) qualifies, while 16:10 (1.6) does
		// not.
		if (PlayerPrefs.GetInt("pixelPerfect", 1) == 1 && Globals.mainCameraAspect >= 1.7708334f)
		{
			Instantiate(pixelPerfectCameraPrefab, new Vector3(-100f, 100f, 0f), Quaternion.identity);
		}
	}

	public void InstantiateFadeIn()
	{
		if (fadeInPrefab)
		{
			Transform effect = Instantiate(fadeInPrefab).transform;

			effect.SetParent(parentTransform);
			// Local z is set to minus the parent's world z, which lands the effect at world z 0
			// when the parent is unrotated and unscaled. For example, a camera at z -10 gives
			// local z 10.
			effect.localPosition = Vector3.zero + (Vector3.forward * -parentTransform.position.z);
		}
	}

	public void FadeOut(Globals.SceneName sceneName, bool setTimeScale = true, bool saveGame = false, bool exitGame = false, float fadeTime = 0.5f)
	{
		if (fadeOutPrefab)
		{
			FadeOut fadeOut = Instantiate(fadeOutPrefab);

			fadeOut.sceneName = sceneName;

			fadeOut.setTimeScale = setTimeScale;
			fadeOut.saveGame = saveGame;
			fadeOut.exitGame = exitGame;
			fadeOut.fadeTime = fadeTime;

			fadeOut.transform.SetParent(parentTransform);
			fadeOut.transform.localPosition = Vector3.zero + (Vector3.forward * -parentTransform.position.z);
		}
	}

	/// <summary>
	/// Unlike the other overload, this keeps the prefab's own fade time and flags and doesn't
	/// reposition the object after parenting.
	/// </summary>
	public void FadeOut(Globals.SceneName sceneName, Transform parent)
	{
		if (fadeOutPrefab)
		{
			FadeOut fadeOut = Instantiate(fadeOutPrefab);

			fadeOut.sceneName = sceneName;

			fadeOut.transform.SetParent(parent);
		}
	}

	public void InstantiateSceneTransition(int stage, int level, int segment = 0)
	{
		if (sceneTransitionPrefab)
		{
			var transition = Instantiate(sceneTransitionPrefab);

			transition.transform.SetParent(parentTransform);
			transition.transform.localPosition = Vector3.zero + (Vector3.forward * -parentTransform.position.z);

			transition.SetSelectedStage(stage);
			transition.SetSelectedLevel(level);
			transition.SetSelectedSegment(segment);

			transition.Refresh();
		}
	}

	public void InstantiateSummary(float timeDelay)
	{
		// Invoke finds the method by name, so this runs the parameterless overload after timeDelay
		// seconds.
		Invoke("InstantiateSummary", timeDelay);
	}

	public void InstantiateSummary()
	{
		// Each player that exists is marked as having completed the level and has its stats
		// initialized before the summary is created.
		if (Player.player01Instance)
		{
			GameController.player01CompletedLevel = true;
			Player.player01Instance.InitializePlayerStats();
		}

		if (Player.player02Instance)
		{
			GameController.player02CompletedLevel = true;
			Player.player02Instance.InitializePlayerStats();
		}

		// The two-player summary prefab is chosen when GameController.twoPlayersGame is set.
		Summary summary = Instantiate(GameController.twoPlayersGame ? summary02PlayerGamePrefab : summary01PlayerGamePrefab);
		summary.transform.SetParent(parentTransform);
		summary.transform.localPosition = Vector3.zero + (Vector3.forward * -parentTransform.position.z);
	}

	public void InstantiateGameOver(float timeDelay)
	{
		Invoke("InstantiateGameOver", timeDelay);
	}

	public void InstantiateGameOver()
	{
		// Returning early when a GameOver already exists keeps repeated or delayed calls to a
		// single screen.
		if (GameOver.instance)
		{
			return;
		}

		GameOver gameover = Instantiate(gameOverPrefab);
		gameover.transform.SetParent(parentTransform);
		gameover.transform.localPosition = Vector3.zero + (Vector3.forward * -parentTransform.position.z);
	}

	public void InstantiateGameOverContinue(float timeDelay, bool singlePlayerGame, Player.PlayerNumber playerNumber, bool reloadScene)
	{
		// A second call before the first invoke fires overwrites these fields, so both pending
		// invokes then use the latest values.
		this.singlePlayerGame = singlePlayerGame;
		this.playerNumber = playerNumber;
		this.reloadScene = reloadScene;

		Invoke("InstantiateGameOverContinue", timeDelay);
	}

	public void InstantiateGameOverContinue()
	{
		if (GameOverContinue.instance)
		{
			return;
		}

		// The static flag is set before Instantiate, so it is already in place when the new
		// object's own startup code runs.
		GameOverContinue.reloadScene = reloadScene;

		GameOverContinue gameover = Instantiate(gameOverContinuePrefab);

		gameover.transform.SetParent(parentTransform);
		gameover.transform.localPosition = Vector3.zero + (Vector3.forward * -parentTransform.position.z);

		gameover.SetActiveMenu(singlePlayerGame);
		gameover.SetPlayerNumber(playerNumber);
	}

	public void InstantiateControlMapper()
	{
		if (controlMapperPrefab)
		{
			ControlMapper controlMapper = Instantiate(controlMapperPrefab);

			// A Portuguese system language selects the Portuguese database; any other language
			// falls back to English.
			if (StringLocalization.systemLanguage == SystemLanguage.Portuguese)
			{
				controlMapper.language = languageDataBasePortuguese;
			}
			else
			{
				controlMapper.language = languageDataBaseEnglish;
			}
		}
	}

	public void ShowControllerNotification(ControllerNotification.Action action, string controllerName)
	{
		if (controllerNotificationPrefab)
		{
			// The current controller notification is removed first so only the newest one stays.
			// Destroy is deferred to the end of the frame, so the two overlap for that frame.
			if (ControllerNotification.instance)
			{
				Destroy(ControllerNotification.instance.gameObject);
			}

			ControllerNotification controllerNotificationObject = Instantiate(controllerNotificationPrefab);
			controllerNotificationObject.SetControllerNotification(action, controllerName);
		}
	}

	public void ShowNotification(string notificationMessage, float timeToDestroy)
	{
		// The default position is 6 units up and 10 forward in the parent's local space.
		ShowNotification(notificationMessage, timeToDestroy, new Vector3(0f, 6f, 10f));
	}

	public void ShowNotification(string notificationMessage, float timeToDestroy, Vector3 notificationPosition)
	{
		UI.Notification notification = new UI.Notification
		{
			message = notificationMessage,
			lifetime = timeToDestroy,
			position = notificationPosition
		};

		notificationList.Add(notification);

		// An entry is displayed now only if the list was empty before this add; later entries wait
		// in the list.
		if (notificationList.Count == 1)
		{
			ShowNotification(notificationList[0]);
		}
	}

	public void ShowNotification(UI.Notification n)
	{
		if (notificationPrefab)
		{
			Notification notification = Instantiate(notificationPrefab);

			notification.notification = n;
			notification.notificationMessage = n.message;
			notification.timeToDestroy = n.lifetime;

			// Width works out to (length + 8) / 2 and height to 2. For example, a 12-character
			// message gives (12 + 8) * 8 / 16 = 10.
			notification.notificationSize = new Vector2((n.message.Length + 8) * 8f / 16f, 2f);

			notification.transform.SetParent(parentTransform);
			// The stored position is used as given, without the z offset applied to the other
			// overlays.
			notification.transform.localPosition = n.position;
		}
	}

	public void ShowPointIndicator(Vector2 position, int points)
	{
		if (pointIndicatorPrefab)
		{
			GameObject pointsIndicator = Instantiate(pointIndicatorPrefab, Utils.SnapPixelVector3(position), Quaternion.identity);

			// Destruction is scheduled one second ahead, so the text set below is still applied
			// and shown until then.
			Destroy(pointsIndicator, 1f);

			foreach (TextMesh textmesh in pointsIndicator.GetComponentsInChildren<TextMesh>())
			{
				textmesh.text = points.ToString();
			}
		}
	}

	public void FlashScreen(float flashTime = 0.125f)
	{
		// The flash keeps the prefab's own transform and is not placed under parentTransform.
		ScreenFlash screenFlash = Instantiate(screenFlashPrefab);
		screenFlash.flashTime = flashTime;
	}
}
