/*
 * Drives a timed wave stage: three spawn lists, filled in the inspector or loaded from text
 * resources, are played in order, followed by a mini boss. Start spawns the players and makes sure
 * the level counter begins at 1. Each frame, Update counts down the current list's spawn timers.
 * After every entry has spawned and no enemies remain, a short countdown moves to the next level
 * and saves checkpoint stats. Level 4 fades the music and instantiates the mini boss after a
 * delay. The level counters are static, so they carry across scene reloads within a run.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Stage0605 : MonoBehaviour
{
    public static Stage0605 instance;

    /// <summary>
    /// A value of 0 means no level has started yet, and Start turns it into 1; any other value kept
    /// from an earlier load is left as it is, so play resumes at that level.
    /// </summary>
    public static int currentLevel = 0;
    public static int currentLevelRestart = 0;
    /// <summary>
    /// Set by SpawnObjects once every entry of the current list has spawned; Update then counts
    /// timeLeftBeforeChangeLevel down from timeBeforeChangeLevel, but only while no enemies are
    /// alive.
    /// </summary>
    public bool changeLevel = false;
    public float timeBeforeChangeLevel = 2.0f;
    public float timeLeftBeforeChangeLevel = 0;
    /// <summary>
    /// Seconds from reaching level 4 to the mini boss appearing, also used as the music fade length
    /// over that wait.
    /// </summary>
    private float timeToInstantiateBoss = 2.0f;

    [Header("Player Prefab")]
    public Player player01Prefab;
    public Player player02Prefab;
    public Player player03Prefab;

    [Header("Player Spawn Position")]
    public Vector2 player01SpawnPosition;
    public Vector2 player02SpawnPosition;

    // Level settings
    [Header("Levels")]
    public bool loadObjectsFromFile;
    /// <summary>
    /// Each entry keeps its own countdown and spawned flag, and both are changed in place as the
    /// level plays.
    /// </summary>
    public List<SpawnObjectSettings> spawnObjectSettingsLevel1 = new List<SpawnObjectSettings>();
    public List<SpawnObjectSettings> spawnObjectSettingsLevel2 = new List<SpawnObjectSettings>();
    public List<SpawnObjectSettings> spawnObjectSettingsLevel3 = new List<SpawnObjectSettings>();

    [Header("Item Prefabs")]
    public Collectable itemWeapon2;
    public Collectable itemWeapon3;
    public Collectable itemWeapon4;
    public Collectable itemWeapon5;
    public Collectable itemHealth;
    public Collectable itemLife;

    [Header("Enemy Prefabs")]
    public EnemyBaloonFlyer enemyBaloonFlyerPrefab;
    public EnemyFlyerBat enemyFlyerBatPrefab;
    public EnemyFlyerBomb enemyFlyerBombPrefab;
    public EnemyFlyerGhost enemyFlyerGhostPrefab;
    public EnemyCatfish enemyCatfishPrefab;

    [Header("Mini Boss Prefab")]
    public EnemyMiniBoss0605 enemyMiniBoss0605Prefab;

    [Header("Spawn Positions")]
    public Vector2 spawnPositionTopLeft = new Vector2(-20.0f, 4.0f);
    public Vector2 spawnPositionTopRight = new Vector2(20.0f, 4.0f);
    public Vector2 spawnPositionMiddleLeft = new Vector2(-20.0f, 0);
    public Vector2 spawnPositionMiddleRight = new Vector2(20.000f, 0);
    public Vector2 spawnPositionBottomLeft = new Vector2(-20.0f, -4.0f);
    public Vector2 spawnPositionBottomRight = new Vector2(20.0f, -4.0f);

    [Header("Spawn Positions (Catfish Only)")]
    public Vector2 spawnPositionBottom1 = new Vector2(8.0f, -8.0f);
    public Vector2 spawnPositionBottom2 = new Vector2(10.0f, -8.0f);
    public Vector2 spawnPositionBottom3 = new Vector2(12.0f, -8.0f);
    public Vector2 spawnPositionBottom4 = new Vector2(14.0f, -8.0f);
    public Vector2 spawnPositionBottom5 = new Vector2(16.0f, -8.0f);
    public Vector2 spawnPositionBottom6 = new Vector2(18.0f, -8.0f);

    private bool miniBossInstantiated = false;
    private bool fadeOutMusic = true;

    private void Awake()
    {
        instance = this;

        // Loading runs in Awake, so the file contents replace the inspector lists before Start or
        // the first Update can read them.
        if (loadObjectsFromFile)
        {
            LoadLevel(1);
            LoadLevel(2);
            LoadLevel(3);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        SpawnPlayer01(false);

        if (GameController.twoPlayersGame)
            SpawnPlayer02(false);

        // Runs after the players spawn, so an unset level becomes 1 before Update first dispatches
        // on it.
        if (currentLevel == 0)
            currentLevel = 1;
    }

    private void SpawnPlayer01(bool setAsRecovering)
    {
        // A player spawns when there are no stats yet or when lives remain, so a player with no
        // lives left gets no character.
        if (GameController.player01Stats == null || (GameController.player01Stats != null && (GameController.player01Stats.lifeCount > 0)))
        {
            // Only the x of the spawn position is used; y is always -6.5.
            Player player01 = Instantiate(GetPlayerPrefab(GameController.player01SelectedChar), new Vector2(player01SpawnPosition.x, -6.5f), Quaternion.identity);
            player01.playerNumber = Player.PlayerNumber.One;
            player01.recovering = setAsRecovering;
            // The recovery timer is set to the full recoveringTime only when recovering; otherwise
            // the prefab's value is kept. Start always passes false.
            player01.recoveringTimeLeft = player01.recovering ? player01.recoveringTime : player01.recoveringTimeLeft;
        }
    }

    private void SpawnPlayer02(bool setAsRecovering)
    {
        if (GameController.player02Stats == null || (GameController.player02Stats != null && (GameController.player02Stats.lifeCount > 0)))
        {
            Player player02 = Instantiate(GetPlayerPrefab(GameController.player02SelectedChar), new Vector2(player02SpawnPosition.x, -6.5f), Quaternion.identity);
            player02.playerNumber = Player.PlayerNumber.Two;
            player02.recovering = setAsRecovering;
            player02.recoveringTimeLeft = player02.recovering ? player02.recoveringTime : player02.recoveringTimeLeft;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only one list is processed per frame, chosen by currentLevel; levels above 4 spawn
        // nothing.
        if (currentLevel == 1)
        {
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
        else if (currentLevel == 4 && !miniBossInstantiated)
        {
            if (timeToInstantiateBoss > 0)
            {
                if (fadeOutMusic)
                {
                    fadeOutMusic = false;

                    // fadeOutMusic makes this fade run once, on the first frame of the countdown,
                    // and only if music is playing.
                    if (Music.instance && Music.instance.IsPlaying())
                        Music.instance.FadeOut(timeToInstantiateBoss);
                }

                timeToInstantiateBoss -= Time.deltaTime;
            }
            else
            {
                if (enemyMiniBoss0605Prefab)
                {
                    EnemyMiniBoss0605 enemyMiniBoss0605 = Instantiate(enemyMiniBoss0605Prefab);

                    // The health bar is looked up by its scene object name and attached only when
                    // it has a HealthBar component.
                    HealthBar healthBar = GameObject.Find("Mini Boss Health Bar").GetComponent<HealthBar>();

                    if (healthBar)
                        enemyMiniBoss0605.healthBar = healthBar;
                }

                miniBossInstantiated = true;
            }
        }

        // The countdown is frozen while any enemy is alive, so the level changes only after the
        // list is done, the screen is clear, and timeBeforeChangeLevel has passed.
        if (changeLevel && Enemy.enemyCount == 0)
        {
            if (timeLeftBeforeChangeLevel > 0)
                timeLeftBeforeChangeLevel -= Time.deltaTime;
            else
            {
                changeLevel = false;
                currentLevel++;

                // On entering level 4, the current music fades over 0.5 seconds and boss music
                // starts through an Invoke at the same delay; this is skipped if a fade is already
                // running.
                if (currentLevel == 4 && Music.instance && !Music.instance.IsFadingOut())
                {
                    Music.instance.FadeOut(0.5f);
                    Invoke("PlayBossMusic", 0.5f);
                }

                if (UserInterface.instance && currentLevel < 4)
                    UserInterface.instance.ShowNotification("Checkpoint!", 2.0f);

                // Each surviving player's stats are reinitialised, and the result of
                // GameController.GetPlayerStats is stored as the restart stats, which makes every
                // level change a checkpoint.
                if (Player.player01Instance)
                {
                    Player.player01Instance.InitializePlayerStats();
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

    private void PlayBossMusic()
    {
        if (Music.instance)
            Music.instance.Play(Music.AudioClipType.BossFight, true);
    }

    private void SpawnObjects(List<SpawnObjectSettings> spawnObjectSettings)
    {
        foreach (SpawnObjectSettings spawnObjectSetting in spawnObjectSettings)
        {
            // Every unspawned entry counts down on the same frame, so timeToSpawn is measured from
            // the start of the level and not from the previous spawn: entries of 1.0 and 3.0
            // appear about 1 and 3 seconds in.
            if (!spawnObjectSetting.objectSpawned)
            {
                if (spawnObjectSetting.timeToSpawn > 0)
                {
                    spawnObjectSetting.timeToSpawn -= Time.deltaTime;
                }
                else
                {
                    // The flag is set even when there is no object to spawn, so an entry with an
                    // unknown keyword still counts toward finishing the level.
                    spawnObjectSetting.objectSpawned = true;

                    if (spawnObjectSetting.objectToSpawn)
                    {
                        // In Hardcore mode, an object whose name is exactly "Loot - Heart - Flyer"
                        // is skipped but still counted as spawned.
                        if (!(GameController.gameMode == GameController.GameMode.Hardcore && spawnObjectSetting.objectToSpawn.name.Equals("Loot - Heart - Flyer")))
                        {
                            Instantiate(spawnObjectSetting.objectToSpawn, GetSpawnPosition(spawnObjectSetting.spawnPosition) + spawnObjectSetting.spawnPositionOffset, Quaternion.identity);
                        }
                    }

                    // The level advances from the last entry to spawn. An empty list never enters
                    // this loop, so changeLevel is never set for it.
                    if (AllObjectsSpawned(spawnObjectSettings) && currentLevel < 4)
                    {
                        changeLevel = true;
                        timeLeftBeforeChangeLevel = timeBeforeChangeLevel;
                    }
                }
            }
        }
    }

    private Vector2 GetSpawnPosition(SpawnObjectSettings.SpawnPosition spawnPosition)
    {
        switch (spawnPosition)
        {
            case SpawnObjectSettings.SpawnPosition.TopLeft:
                return spawnPositionTopLeft;

            case SpawnObjectSettings.SpawnPosition.TopRight:
                return spawnPositionTopRight;

            case SpawnObjectSettings.SpawnPosition.MiddleLeft:
                return spawnPositionMiddleLeft;

            case SpawnObjectSettings.SpawnPosition.MiddleRight:
                return spawnPositionMiddleRight;

            case SpawnObjectSettings.SpawnPosition.BottomLeft:
                return spawnPositionBottomLeft;

            case SpawnObjectSettings.SpawnPosition.BottomRight:
                return spawnPositionBottomRight;

            case SpawnObjectSettings.SpawnPosition.Bottom1:
                return spawnPositionBottom1;

            case SpawnObjectSettings.SpawnPosition.Bottom2:
                return spawnPositionBottom2;

            case SpawnObjectSettings.SpawnPosition.Bottom3:
                return spawnPositionBottom3;

            case SpawnObjectSettings.SpawnPosition.Bottom4:
                return spawnPositionBottom4;

            case SpawnObjectSettings.SpawnPosition.Bottom5:
                return spawnPositionBottom5;

            case SpawnObjectSettings.SpawnPosition.Bottom6:
                return spawnPositionBottom6;

            default:
                // Positions not listed here spawn at the world origin.
                return Vector2.zero;
        }
    }

    /// <summary>
    /// Returns true for an empty list, because the loop finds no unspawned entry.
    /// </summary>
    private bool AllObjectsSpawned(List<SpawnObjectSettings> spawnObjectSettings)
    {
        foreach (SpawnObjectSettings spawnObjectSetting in spawnObjectSettings)
        {
            if (!spawnObjectSetting.objectSpawned)
                return false;
        }

        return true;
    }

    private void LoadLevel(int levelIndex)
    {
        if (levelIndex == 1)
            spawnObjectSettingsLevel1.Clear();
        else if (levelIndex == 2)
            spawnObjectSettingsLevel2.Clear();
        else if (levelIndex == 3)
            spawnObjectSettingsLevel3.Clear();

        // For levelIndex 2 this loads the resource "Stage 06-05/Stage_06_05_02".
        string levelFileName = "Stage_06_05_0" + levelIndex;

        // Splitting on both '\r' and '\n' and dropping empty entries handles either line ending
        // and blank lines.
        string[] lines = Resources.Load<TextAsset>("Stage 06-05/" + levelFileName).text.Split(new char[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);

        if (lines != null)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                // Each line is "time;keyword;position". Extra fields are ignored, while fewer than
                // three fields makes the index reads below fail.
                string[] data = lines[i].Split(new char[] { ';' });

                GameObject objectToSpawn = null;
                Vector2 spawnPositionOffset = Vector2.zero;

                // A keyword not matched here leaves objectToSpawn null, so that entry spawns
                // nothing. The offset is never read from the file and stays zero.
                if (data[1] == "weapon2")
                    objectToSpawn = itemWeapon2.gameObject;
                else if (data[1] == "weapon3")
                    objectToSpawn = itemWeapon3.gameObject;
                else if (data[1] == "weapon4")
                    objectToSpawn = itemWeapon4.gameObject;
                else if (data[1] == "weapon5")
                    objectToSpawn = itemWeapon5.gameObject;
                else if (data[1] == "health")
                    objectToSpawn = itemHealth.gameObject;
                else if (data[1] == "life")
                    objectToSpawn = itemLife.gameObject;
                else if (data[1] == "flyer")
                    objectToSpawn = enemyBaloonFlyerPrefab.gameObject;
                else if (data[1] == "bat")
                    objectToSpawn = enemyFlyerBatPrefab.gameObject;
                else if (data[1] == "bomb")
                    objectToSpawn = enemyFlyerBombPrefab.gameObject;
                else if (data[1] == "ghost")
                    objectToSpawn = enemyFlyerGhostPrefab.gameObject;
                else if (data[1] == "fish")
                    objectToSpawn = enemyCatfishPrefab.gameObject;

                // Commas are turned into dots before an invariant-culture parse, so "1,5" and
                // "1.5" both give 1.5. The position must match a SpawnPosition name exactly, since
                // Enum.Parse here is case-sensitive.
                SpawnObjectSettings spawnObjectSettings = new SpawnObjectSettings()
                {
                    timeToSpawn = float.Parse(data[0].Replace(",", "."), CultureInfo.InvariantCulture),
                    objectToSpawn = objectToSpawn,
                    spawnPosition = (SpawnObjectSettings.SpawnPosition)System.Enum.Parse(typeof(SpawnObjectSettings.SpawnPosition), data[2]),
                    spawnPositionOffset = spawnPositionOffset
                };

                if (levelIndex == 1)
                    spawnObjectSettingsLevel1.Add(spawnObjectSettings);
                else if (levelIndex == 2)
                    spawnObjectSettingsLevel2.Add(spawnObjectSettings);
                else if (levelIndex == 3)
                    spawnObjectSettingsLevel3.Add(spawnObjectSettings);
            }
        }
    }

    /// <summary>
    /// Character indexes 1 to 3 map to the three prefabs; any other value returns null.
    /// </summary>
    private Player GetPlayerPrefab(int selectedCharIndex)
    {
        if (selectedCharIndex == 1)
            return player01Prefab;
        else if (selectedCharIndex == 2)
            return player02Prefab;
        else if (selectedCharIndex == 3)
            return player03Prefab;

        return null;
    }

    /// <summary>
    /// The public overload only schedules the parameterless one by name, so the music starts
    /// delayTime seconds later.
    /// </summary>
    public void PlayStageMusic(float delayTime)
    {
        Invoke("PlayStageMusic", delayTime);
    }

    private void PlayStageMusic()
    {
        if (Music.instance && Globals.musicMasterVolume > 0)
            Music.instance.Play(Music.AudioClipType.Stage06, true);
    }
}
