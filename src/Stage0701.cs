/*
 * Runs a stage made of three timed spawn levels followed by a mini boss. Awake can refill the
 * three spawn lists from text resources before any Update runs. Each frame, Update feeds the list
 * for the static currentLevel to SpawnObjects, which counts every entry down and instantiates it
 * when its timer runs out. Spawning the last entry arms a level change. That change waits for a
 * delay and for the enemy count to reach zero, then advances currentLevel and records checkpoint
 * stats. Level 4 spawns the mini boss once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class Stage0701 : MonoBehaviour
{

	/// <summary>
	/// Set in Awake to the most recently awakened instance.
	/// </summary>
	public static Stage0701 instance;

	/// <summary>
	/// A static field, so its value survives scene reloads. Values 1 to 3 select a spawn list, and
	/// 4 selects the mini boss phase.
	/// </summary>
	public static int currentLevel;
	public static int currentLevelRestart;

	/// <summary>
	/// Set by SpawnObjects when a level's list is fully spawned, and cleared by Update once the
	/// level advances.
	/// </summary>
	public bool changeLevel;
	public float timeLeftBeforeChangeLevel;
	public float timeBeforeChangeLevel = 2.0f;

	/// <summary>
	/// Seconds counted down in the level 4 phase before the mini boss is created.
	/// </summary>
	private float timeToInstantiateBoss = 2.0f;

	[Header("Player Prefab")]
	public PlayerCar playerCar01Prefab;
	public PlayerCar playerCar02Prefab;
	public PlayerCar playerCar03Prefab;

	[Header("Player Spawn Position")]
	public Vector2 player01SpawnPosition;
	public Vector2 player02SpawnPosition;

	[Header("Levels")]
	public bool loadObjectsFromFile;
	/// <summary>
	/// Entries are consumed in place: their timeToSpawn is decremented and objectSpawned is set, so
	/// each entry fires once per scene load.
	/// </summary>
	public List<SpawnObjectSettings0701> spawnObjectSettingsLevel1 = new List<SpawnObjectSettings0701>();
	public List<SpawnObjectSettings0701> spawnObjectSettingsLevel2 = new List<SpawnObjectSettings0701>();
	public List<SpawnObjectSettings0701> spawnObjectSettingsLevel3 = new List<SpawnObjectSettings0701>();

	[Header("Item Prefabs")]
	public Collectable itemHealth;
	public Collectable itemSpecial;

	[Header("Enemy & Boss Prefabs")]
	public EnemyCar01 enemyCar01Prefab;
	public EnemyCar02 enemyCar02Prefab;
	public EnemyCar03 enemyCar03Prefab;
	public EnemyCar04 enemyCar04Prefab;
	public EnemyCarMiniBoss enemyCarMiniBossPrefab;

	[Header("Spawn Positions")]
	public Vector2 spawnPosition01 = new Vector2(20, 2.75f);
	public Vector2 spawnPosition02 = new Vector2(20, 0.75f);
	public Vector2 spawnPosition03 = new Vector2(20, -1.25f);
	public Vector2 spawnPosition04 = new Vector2(20, -3.25f);
	public Vector2 spawnPosition05 = new Vector2(20, -5.25f);
	public Vector2 spawnPosition06 = new Vector2(20, -7.25f);

	[Header("Obstacle Prefabs")]
	public GameObject obstacleBarrelPrefab;
	public GameObject obstacleEaselPrefab;

	[Header("Other Settings")]
	public HealthBar miniBossHealthBar;

	private bool miniBossInstantiated;

	void Awake ()
	{
		instance = this;

		// Load Objects From Files
		if (loadObjectsFromFile)
		{
			// Runs in Awake so the lists are filled before Start and the first Update read them.
			// Each call clears its list first, so any entries set in the inspector are replaced.
			LoadLevel(1);
			LoadLevel(2);
			LoadLevel(3);
		}
	}

	void Start ()
	{
		// Spawn Player 01
		SpawnPlayer01(1, false);

		// Spawn Player 02
		if (GameController.twoPlayersGame) SpawnPlayer02(1, false);

		// Set Current Level
		if (currentLevel == 0) currentLevel = 1;
	}

	/// <summary>
	/// Spawns player one 32 units left of its spawn point and has it drive in to that point over
	/// timeToArrive. Null stats count as a fresh game and allow the spawn, and stored stats allow
	/// it only while lifeCount is above zero.
	/// </summary>
	public void SpawnPlayer01 (float timeToArrive, bool setAsRecovering = true)
	{
		// Spawn Player 01
		if (GameController.player01Stats == null || (GameController.player01Stats != null && GameController.player01Stats.lifeCount > 0))
		{
			PlayerCar player01Instance = Instantiate(GetPlayerPrefab(GameController.player01SelectedChar), player01SpawnPosition + Vector2.left * 32, Quaternion.identity);
			player01Instance.playerNumber = Player.PlayerNumber.One;
			player01Instance.arriving = true;
			player01Instance.timeToArrive = timeToArrive;
			player01Instance.arriveTargetPosition = player01SpawnPosition;
			// False on the first spawn in Start, so the player does not begin in the recovering
			// state.
			player01Instance.setAsRecovering = setAsRecovering;
		}
	}

	public void SpawnPlayer02 (float timeToArrive, bool setAsRecovering = true)
	{
		// Spawn Player 02
		if (GameController.player02Stats == null || (GameController.player02Stats != null && GameController.player02Stats.lifeCount > 0))
		{
			PlayerCar player02Instance = Instantiate(GetPlayerPrefab(GameController.player02SelectedChar), player02SpawnPosition + Vector2.left * 32, Quaternion.identity);
			player02Instance.playerNumber = Player.PlayerNumber.Two;
			player02Instance.arriving = true;
			player02Instance.timeToArrive = timeToArrive;
			player02Instance.arriveTargetPosition = player02SpawnPosition;
			player02Instance.setAsRecovering = setAsRecovering;
		}
	}

	void Update ()
	{
		// Spawn Objects
		if (currentLevel == 1)
		{
			// Only one branch runs per frame, so only the current level's timers advance. Level 2
			// times therefore count from the moment level 2 begins.
			SpawnObjects(spawnObjectSettingsLevel1);
		}
		else if (currentLevel == 2)
		{
			SpawnObjects(spawnObjectSettingsLevel2);
		}
		else if (currentLevel == 3)
		{
			SpawnObjects(spawnObjectSettingsLevel3);
		}

		// Spawn Mini Boss
		else if (currentLevel == 4 && !miniBossInstantiated)
		{
			if (timeToInstantiateBoss > 0.0f)
			{
				timeToInstantiateBoss -= Time.deltaTime;
			}
			else
			{
				// miniBossInstantiated is still set when no prefab is assigned, so the attempt
				// happens only once either way.
				if (enemyCarMiniBossPrefab)
				{
					EnemyCarMiniBoss enemyCarMiniBoss = Instantiate(enemyCarMiniBossPrefab, spawnPosition03, Quaternion.identity);
					// With loadNextLevel set to false, the boss does not advance the scene itself.
					enemyCarMiniBoss.loadNextLevel = false;
					enemyCarMiniBoss.healthBar = miniBossHealthBar;
				}

				miniBossInstantiated = true;
			}
		}

		// Change Level
		if (changeLevel && Enemy.enemyCount == 0)
		{
			if (timeLeftBeforeChangeLevel > 0.0f)
			{
				timeLeftBeforeChangeLevel -= Time.deltaTime;
			}
			else
			{
				changeLevel = false;
				currentLevel++;

				// Show Notification
				if (UserInterface.instance && currentLevel < 4) UserInterface.instance.ShowNotification("Checkpoint!", 2);

				// Get Players Stats
				if (Player.player01Instance)
				{
					Player.player01Instance.InitializePlayerStats();
					// Copies the current stats into the restart slot, which makes the start of
					// this level the checkpoint.
					GameController.player01StatsRestart = GameController.GetPlayerStats(GameController.player01Stats, null);
				}
				if (Player.player02Instance)
				{
					Player.player02Instance.InitializePlayerStats();
					GameController.player02StatsRestart = GameController.GetPlayerStats(GameController.player02Stats, null);
				}
			}
		}
	}

	/// <summary>
	/// Every entry counts down in parallel each frame, so timeToSpawn is measured from the start of
	/// the level rather than from the previous entry. For example, entries at 1.5 and 3.0 appear
	/// about 1.5 s and 3.0 s into the level.
	/// </summary>
	private void SpawnObjects (List<SpawnObjectSettings0701> spawnObjectSettings)
	{
		foreach (SpawnObjectSettings0701 spawnObjectSetting in spawnObjectSettings)
		{
			if (spawnObjectSetting.objectSpawned) continue;

			if (spawnObjectSetting.timeToSpawn > 0.0f)
			{
				spawnObjectSetting.timeToSpawn -= Time.deltaTime;
				continue;
			}
			else
			{
				// The entry is marked spawned even when it has no prefab or is skipped. It still
				// counts toward completing the level.
				spawnObjectSetting.objectSpawned = true;

				// Spawn Object
				if (spawnObjectSetting.objectToSpawn)
				{
					// Only spawn a Hearth item when playing in normal mode, not hardcore
					if (GameController.gameMode == GameController.GameMode.Hardcore && spawnObjectSetting.objectToSpawn.name.Equals("Loot - Heart (Move Left - Speed 24)"))
					{
						// Skip spawning Heart item in hardcore mode
					}
					else
					{
						GameObject enemyCarObject = Instantiate(spawnObjectSetting.objectToSpawn, GetSpawnPosition(spawnObjectSetting.spawnPosition) + spawnObjectSetting.spawnPositionOffset, Quaternion.identity);
						if (spawnObjectSetting.objectName.Equals("car01"))
						{
							EnemyCar01 enemyCar = enemyCarObject.GetComponent<EnemyCar01>();
							// Commas are turned into dots and the text is parsed with the
							// invariant culture, so "1,5" and "1.5" both give 1.5. car01 expects
							// at least three settings in order: horizontal speed, vertical speed
							// and ping-pong.
							enemyCar.horizontalSpeed = float.Parse(spawnObjectSetting.customSettings[0].Replace(",", "."), CultureInfo.InvariantCulture);
							enemyCar.verticalSpeed = float.Parse(spawnObjectSetting.customSettings[1].Replace(",", "."), CultureInfo.InvariantCulture);
							// The ping-pong value is only parsed when the vertical speed is
							// nonzero, and is false otherwise.
							enemyCar.pingPong = (enemyCar.verticalSpeed != 0) ? bool.Parse(spawnObjectSetting.customSettings[2]) : false;
						}
						else if (spawnObjectSetting.objectName.Equals("car02"))
						{
							EnemyCar02 enemyCar = enemyCarObject.GetComponent<EnemyCar02>();
							enemyCar.horizontalSpeed = float.Parse(spawnObjectSetting.customSettings[0].Replace(",", "."), CultureInfo.InvariantCulture);
							enemyCar.verticalSpeed = float.Parse(spawnObjectSetting.customSettings[1].Replace(",", "."), CultureInfo.InvariantCulture);
						}
						else if (spawnObjectSetting.objectName.Equals("car04"))
						{
							EnemyCar04 enemyCar = enemyCarObject.GetComponent<EnemyCar04>();
							enemyCar.horizontalSpeed = float.Parse(spawnObjectSetting.customSettings[0].Replace(",", "."), CultureInfo.InvariantCulture);
						}

						// Change Object Z Position (For Obstacles)
						else if (spawnObjectSetting.objectName.Equals("barrel") || spawnObjectSetting.objectName.Equals("easel"))
						{
							// The z coordinate is set to the y coordinate, so an obstacle's depth
							// follows its height on screen.
							enemyCarObject.transform.position = new Vector3(enemyCarObject.transform.position.x, enemyCarObject.transform.position.y, enemyCarObject.transform.position.y);
						}
					}
				}

				// Level Changing
				if (AllObjectsSpawned(spawnObjectSettings) && currentLevel < 4)
				{
					changeLevel = true;
					timeLeftBeforeChangeLevel = timeBeforeChangeLevel;
				}
			}
		}
	}

	private Vector2 GetSpawnPosition (SpawnObjectSettings0701.SpawnPosition spawnPosition)
	{
		if (spawnPosition == SpawnObjectSettings0701.SpawnPosition.SpawnPos01) return spawnPosition01;
		if (spawnPosition == SpawnObjectSettings0701.SpawnPosition.SpawnPos02) return spawnPosition02;
		if (spawnPosition == SpawnObjectSettings0701.SpawnPosition.SpawnPos03) return spawnPosition03;
		if (spawnPosition == SpawnObjectSettings0701.SpawnPosition.SpawnPos04) return spawnPosition04;
		if (spawnPosition == SpawnObjectSettings0701.SpawnPosition.SpawnPos05) return spawnPosition05;
		if (spawnPosition == SpawnObjectSettings0701.SpawnPosition.SpawnPos06) return spawnPosition06;
		// Any value outside the six listed positions falls back to the origin.
		return Vector2.zero;
	}

	public void SpawnEnemyCar04 (SpawnObjectSettings0701.SpawnPosition spawnPosition, float horizontalSpeed)
	{
		EnemyCar04 enemyCar = Instantiate(enemyCar04Prefab, GetSpawnPosition(spawnPosition), Quaternion.identity);
		enemyCar.horizontalSpeed = horizontalSpeed;
	}

	/// <summary>
	/// An empty list returns true.
	/// </summary>
	private bool AllObjectsSpawned (List<SpawnObjectSettings0701> pSpawnObjectSettings)
	{
		foreach (SpawnObjectSettings0701 spawnObjectSetting in pSpawnObjectSettings)
		{
			if (spawnObjectSetting.objectSpawned == false) return false;
		}
		
		return true;
	}

	private void LoadLevel (int levelIndex)
	{
		// Clear Prefabs List
		if (levelIndex == 1)
		{
			spawnObjectSettingsLevel1.Clear();
		}
		else if (levelIndex == 2)
		{
			spawnObjectSettingsLevel2.Clear();
		}
		else if (levelIndex == 3)
		{
			spawnObjectSettingsLevel3.Clear();
		}

		// Load Text File From Resources
		string resourcePath = "Stage 07-01/" + "Stage_07_01_0" + levelIndex;
        TextAsset textAsset = (TextAsset)Resources.Load(resourcePath);
        // Empty lines are dropped. Each remaining line is read as time;name;position, with an
        // optional fourth field of settings separated by "|".
        string[] source = textAsset.text.Split(new char[]{'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
        if (source != null)
        {
			foreach (string line in source)
			{
				string[] lineValues = line.Split(new char[]{';'});

				GameObject objectToSpawn = null;
				Vector2 spawnPositionOffset = Vector2.zero;
				// The "_2p" variants only map to an item in a two-player game. In single player
				// they leave objectToSpawn null, so the entry keeps its timing but spawns nothing.
				// Unrecognised names behave the same way.
				if (lineValues[1].Equals("health") || (GameController.twoPlayersGame && lineValues[1].Equals("health_2p")))
				{
					objectToSpawn = itemHealth.gameObject;
				}
				else if (lineValues[1].Equals("special") || (GameController.twoPlayersGame && lineValues[1].Equals("special_2p")))
				{
					objectToSpawn = itemSpecial.gameObject;
				}
				else if (lineValues[1].Equals("car01"))
				{
					objectToSpawn = enemyCar01Prefab.gameObject;
				}
				else if (lineValues[1].Equals("car02"))
				{
					objectToSpawn = enemyCar02Prefab.gameObject;
				}
				else if (lineValues[1].Equals("car03"))
				{
					objectToSpawn = enemyCar03Prefab.gameObject;
				}
				else if (lineValues[1].Equals("car04"))
				{
					objectToSpawn = enemyCar04Prefab.gameObject;
				}
				else if (lineValues[1].Equals("barrel"))
				{
					objectToSpawn = obstacleBarrelPrefab;
				}
				else if (lineValues[1].Equals("easel"))
				{
					objectToSpawn = obstacleEaselPrefab;
				}

				// Create New Spawn Object
				SpawnObjectSettings0701 spawnObjectSetting = new SpawnObjectSettings0701()
				{
					objectName = lineValues[1],
					timeToSpawn = float.Parse(lineValues[0].Replace(",", "."), CultureInfo.InvariantCulture),
					objectToSpawn = objectToSpawn,
					spawnPosition = (SpawnObjectSettings0701.SpawnPosition)System.Enum.Parse(typeof(SpawnObjectSettings0701.SpawnPosition), lineValues[2]),
					spawnPositionOffset = spawnPositionOffset,
					customSettings = (lineValues.Length > 3) ? lineValues[3].Split(new char[]{'|'}) : null
				};

				// Add New Spawn Object To List
				if (levelIndex == 1)
				{
					spawnObjectSettingsLevel1.Add(spawnObjectSetting);
				}
				else if (levelIndex == 2)
				{
					spawnObjectSettingsLevel2.Add(spawnObjectSetting);
				}
				else if (levelIndex == 3)
				{
					spawnObjectSettingsLevel3.Add(spawnObjectSetting);
				}
			}
        }
	}

	/// <summary>
	/// Maps indexes 1 to 3 to the three player prefabs. Any other index returns null.
	/// </summary>
	PlayerCar GetPlayerPrefab (int selectedCharIndex)
	{
		if (selectedCharIndex == 1)
		{
			return playerCar01Prefab;
		}
		else if (selectedCharIndex == 2)
		{
			return playerCar02Prefab;
		}
		else if (selectedCharIndex == 3)
		{
			return playerCar03Prefab;
		}

		return null;
	}

	public void LoadNextLevel (float timeDelay)
	{
		// Invoke calls the parameterless overload by name after timeDelay seconds.
		Invoke("LoadNextLevel", timeDelay);
	}

	public void LoadNextLevel ()
	{
		// Play Music
		if (Music.instance && Globals.musicMasterVolume > 0.0f) Music.instance.Play(Music.AudioClipType.Stage07, true);

		// Go To Next Level
		GameController.instance.LevelExit();
	}
}

[System.Serializable]
public class SpawnObjectSettings0701
{
	[HideInInspector]
	public string objectName;
	/// <summary>
	/// Becomes true once the entry's timer has run out, whether or not anything was instantiated.
	/// </summary>
	public bool objectSpawned;
	/// <summary>
	/// Used as a live countdown and decremented in place while the level runs.
	/// </summary>
	public float timeToSpawn;
	public GameObject objectToSpawn;
	public SpawnPosition spawnPosition;
	/// <summary>
	/// Entries loaded from file always keep this at zero. Only inspector-set entries can carry an
	/// offset.
	/// </summary>
	public Vector2 spawnPositionOffset;
	/// <summary>
	/// Raw strings parsed per object type in SpawnObjects. Their meaning depends on objectName.
	/// </summary>
	public string[] customSettings;

	public enum SpawnPosition
	{
		SpawnPos01,
		SpawnPos02,
		SpawnPos03,
		SpawnPos04,
		SpawnPos05,
		SpawnPos06
	}
}
