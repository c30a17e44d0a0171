/*
 * Feeds timed spawn lists for three levels, then spawns a mini boss, then runs an exit sequence
 * that loads the next level. Awake can rebuild the three lists from text resources, and Start
 * spawns the players and fixes the boss path. Update then runs a state machine keyed on the static
 * currentLevel. SpawnObjects counts down the active list and raises changeLevel when its last
 * entry fires. Update then waits for Enemy.enemyCount to reach zero, advances the level and
 * snapshots player stats; at level 4 it fades the music, spawns the mini boss and switches to
 * BossFight.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Stage0105 : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the latest instance, so other components reach the stage through
    /// Stage0105.instance.
    /// </summary>
    public static Stage0105 instance;

    /// <summary>
    /// Starts at EnemyWaves, the first enum value. Update switches to BossFight itself right after
    /// spawning the mini boss.
    /// </summary>
    [HideInInspector]
    public Stage0105.State state;

    // -------------------- BOSS --------------------

    public float timeBeforeChangeLevel = 2.0f; // Quanto tempo inimigos nao spawnam antes de mudar de nivel
    private float timeToInstantiateBoss = 2.0f; // Quanto tempo antes do boss efetivamente spawnar e começar a luta
    /// <summary>
    /// Static, so it survives scene reloads. Start only replaces 0 with 1, so a nonzero value
    /// already present when the scene loads is kept and the stage resumes at that level.
    /// </summary>
    public static int currentLevel = 0; // Serve para saber qual lista usar para spawnar inimigos
    public static int currentLevelRestart = 0; // Mantem o valor de current level para quando ocorrer um restart no stage

    /// <summary>
    /// Set by SpawnObjects when the last entry of a list fires. Update clears it once the delay has
    /// passed with no enemies left.
    /// </summary>
    public bool changeLevel = false; // Trigger principal para mudar de nivel
    public float timeLeftBeforeChangeLevel = 0; // Serve como um timer para esperar e depois mudar o nivel

    /// <summary>
    /// One list per level, chosen by currentLevel. Entries are changed in place (timeToSpawn counts
    /// down, objectSpawned flips), so each list is used up once per scene. Awake replaces their
    /// Inspector contents when loadObjectsFromFile is set.
    /// </summary>
    public List<SpawnObjectSettings> spawnObjectSettingsLevel1 = new List<SpawnObjectSettings>();
    public List<SpawnObjectSettings> spawnObjectSettingsLevel2 = new List<SpawnObjectSettings>();
    public List<SpawnObjectSettings> spawnObjectSettingsLevel3 = new List<SpawnObjectSettings>();

    [Header("Player Prefab")]
    public PlayerFlying playerBroom01Prefab;

    public PlayerFlying playerBroom02Prefab;

    public PlayerFlying playerBroom03Prefab;

    [Header("Player Spawn Position")]
    public Vector2 player01SpawnPosition;
    /// <summary>
    /// Target and SmoothDamp velocity for player 01 during PosBossFight. The velocity must persist
    /// between frames because SmoothDamp reads and updates it through ref.
    /// </summary>
    Vector2 player01TargetPosition;
    Vector3 player01CurrentVelocity;

    public Vector2 player02SpawnPosition;
    Vector2 player02TargetPosition;
    Vector3 player02CurrentVelocity;

    /// <summary>
    /// When set, Awake clears the three Inspector lists and refills them from text resources
    /// through LoadLevel.
    /// </summary>
    [Header("Levels")]
    public bool loadObjectsFromFile;

    [Header("Item Prefabs")]
    public Collectable itemWeapon2;

    public Collectable itemWeapon3;

    public Collectable itemWeapon4;

    public Collectable itemWeapon5;

    public Collectable itemHealth;

    public Collectable itemLife;

    public Collectable itemSpecial;

    [Header("Enemy & Boss Prefabs")]
    public EnemyFlyer enemyFlyerPrefab;

    public EnemyFlyerBat enemyFlyerBatPrefab;

    public EnemyFlyerBomb enemyFlyerBombPrefab;

    public EnemyFlyerGhost enemyFlyerGhostPrefab;

    public EnemyMiniBoss0105 enemyMiniBoss0105Prefab;
    public HealthBar miniBossHealthBar;

    // Spawn Position
    [Header("Spawn Positions")]
    Vector2 spawnPositionTopLeft = new Vector2(-20.0f, 4.0f);

    /// <summary>
    /// The six spawn points sit at x = -20 or 20 and y = 4, 0 or -4. GetSpawnPosition maps the enum
    /// to them, and SpawnObjects adds each entry's offset.
    /// </summary>
    Vector2 spawnPositionTopRight = new Vector2(20.0f, 4.0f);

    Vector2 spawnPositionMiddleLeft = new Vector2(-20.0f, 0.0f);

    Vector2 spawnPositionMiddleRight = new Vector2(20.0f, 0.0f);

    Vector2 spawnPositionBottomLeft = new Vector2(-20.0f, -4.0f);

    Vector2 spawnPositionBottomRight = new Vector2(20.0f, -4.0f);



    // -------------------- BOSS --------------------
    [Header("Boss Settings")]
    public float timeToBossArrive = 2.0f;

    public float timeToLoadNextLevel = 2.0f;

    public Transform bossTransform;
    public float bossMoveSpeed;
    /// <summary>
    /// Guards the level 4 music fade so FadeOut is requested only on the first frame of the boss
    /// countdown.
    /// </summary>
    private bool fadeOutMusic = true;

    /// <summary>
    /// Start fills both: the boss moves in PosBossFight from its scene position to the point
    /// mirrored across x = 0, so a boss placed at (12, 3) travels to (-12, 3).
    /// </summary>
    Vector2 bossStartPosition;
    Vector2 bossTargetPosition;

    /// <summary>
    /// Runs before this component's Start and Update, so file-loaded lists are in place before
    /// SpawnObjects first reads them.
    /// </summary>
    private void Awake()
    {
        // Singleton
        instance = this;

        // Load Levels from file
        if (loadObjectsFromFile)
        {
            // Each call clears and rebuilds one list. A missing resource or a malformed line
            // throws inside LoadLevel and stops the later levels from loading.
            LoadLevel(1);
            LoadLevel(2);
            LoadLevel(3);
        }
    }

    private void Start()
    {
        // Boss Position
        bossStartPosition = bossTransform.position;
        bossTargetPosition = bossStartPosition;
        bossTargetPosition.x *= -1;

        // Spawn jogador 01
        SpawnPlayer01(1.0f, false);

        // Spawn jogador 02 se estiver num jogo de 2 jogadores
        if (GameController.twoPlayersGame)
        {
            SpawnPlayer02(1.0f, false);
        }

        // Initialize current level
        if (currentLevel == 0)
        {
            currentLevel = 1;
        }
    }

    /// <summary>
    /// Creates player 01 32 units left of player01SpawnPosition and lets PlayerFlying fly it in to
    /// that point over timeToArrive seconds. It spawns when no stats exist yet or lives remain;
    /// with stats at zero lives nothing is created. setAsRecovering defaults to true, and Start
    /// passes false.
    /// </summary>
    public void SpawnPlayer01(float timeToArrive, bool setAsRecovering = true)
    {
        if (GameController.player01Stats == null || (GameController.player01Stats != null && GameController.player01Stats.lifeCount > 0))
        {
            PlayerFlying player01 = Instantiate(GetPlayerPrefab(GameController.player01SelectedChar), player01SpawnPosition + Vector2.left * 32.0f, Quaternion.identity);
            player01.playerNumber = Player.PlayerNumber.One;
            player01.arriving = true;
            player01.timeToArrive = timeToArrive;
            player01.arriveTargetPosition = player01SpawnPosition;
            player01.setAsRecovering = setAsRecovering;
        }
    }

    /// <summary>
    /// Same as SpawnPlayer01 for player 02, using its own stats, character and spawn point. Start
    /// calls it only in two-player games.
    /// </summary>
    public void SpawnPlayer02(float timeToArrive, bool setAsRecovering = true)
    {
        if (GameController.player02Stats == null || (GameController.player02Stats != null && GameController.player02Stats.lifeCount > 0))
        {
            PlayerFlying player02 = Instantiate(GetPlayerPrefab(GameController.player02SelectedChar), player02SpawnPosition + Vector2.left * 32.0f, Quaternion.identity);
            player02.playerNumber = Player.PlayerNumber.Two;
            player02.arriving = true;
            player02.timeToArrive = timeToArrive;
            player02.arriveTargetPosition = player02SpawnPosition;
            player02.setAsRecovering = setAsRecovering;
        }
    }

    /// <summary>
    /// Each frame runs only the branch for the current state. The PosBossFight branch ends by
    /// disabling this component, which stops Update.
    /// </summary>
    void Update()
    {
        switch (state)
        {
            case State.EnemyWaves:
                {
                    // Spawn objects
                    if (currentLevel == 1)
                    {
                        // Only the list matching currentLevel advances, so a level's timers start
                        // counting when that level becomes current.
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
                    else if (currentLevel == 4)
                    {
                        // Level 4 has no spawn list. The boss countdown runs instead, and the
                        // music fades over the same duration so it ends as the boss appears (2 s
                        // by default).
                        if (timeToInstantiateBoss > 0.0f)
                        {
                            // Fade out music
                            if (fadeOutMusic)
                            {
                                fadeOutMusic = false;
                                if (Music.instance && Music.instance.IsPlaying())
                                {
                                    Music.instance.FadeOut(timeToInstantiateBoss);
                                }
                            }

                            // Count timer
                            timeToInstantiateBoss -= Time.deltaTime;
                        }
                        else
                        {
                            // With no prefab assigned, the state stays EnemyWaves and this check
                            // repeats every frame. Otherwise the switch to BossFight makes the
                            // boss spawn once.
                            if (enemyMiniBoss0105Prefab)
                            {
                                // Spawn boss
                                EnemyMiniBoss0105 enemyMiniBoss0105 = Instantiate(enemyMiniBoss0105Prefab, spawnPositionMiddleRight, Quaternion.identity);
                                // Set right after Instantiate, so the values are in place before
                                // the boss's Start and first Update run.
                                enemyMiniBoss0105.loadNextLevel = false;
                                enemyMiniBoss0105.healthBar = miniBossHealthBar;

                                // Change state
                                state = State.BossFight;
                            }
                        }
                    }

                    // Change level when all enemies are killed
                    if (changeLevel && Enemy.enemyCount == 0)
                    {
                        // The delay counts down only while changeLevel is set and no enemies
                        // remain. If an enemy is alive the timer pauses rather than resets, so
                        // with the default 2 s a level ends after 2 s of enemy-free time following
                        // its last spawn.
                        if (timeLeftBeforeChangeLevel > 0)
                        {
                            timeLeftBeforeChangeLevel -= Time.deltaTime;
                        }
                        else
                        {
                            changeLevel = false;
                            // Example: clearing level 3 makes currentLevel 4, so no checkpoint is
                            // shown and the boss countdown starts on the next frame. Clearing
                            // levels 1 and 2 shows the notification on entering levels 2 and 3.
                            currentLevel++;

                            if (UserInterface.instance && currentLevel < 4)
                            {
                                UserInterface.instance.ShowNotification("Checkpoint!", 2.0f);
                            }

                            // Each present player's stats are reinitialized, and GetPlayerStats
                            // applied to the current stats is stored in player01StatsRestart.
                            // Player 02 gets the same treatment below.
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

                    break;
                }

            // Nothing happens here; other components drive play until the state changes again.
            case State.BossFight:
                {
                    break;
                }

            // Exit sequence. Players move while the boss waits timeToBossArrive seconds and then
            // crosses to its mirrored target. Once it is there, timeToLoadNextLevel more seconds
            // pass before the next level loads.
            case State.PosBossFight:
                {

                    if (Player.player01Instance)
                    {
                        // While the boss is right of x = 8, the player eases toward
                        // player01TargetPosition with SmoothDamp (2 s smoothing, at most 32
                        // units/s). Once the boss passes x = 8, the player moves at its own
                        // moveSpeed back to player01SpawnPosition, and the target is set 1000
                        // units to its right.
                        if (Player.player01Instance && Player.player01Instance.isAlive)
                        {
                            // First Arrive
                            if (bossTransform.position.x > 8.0f)
                            {
                                // Player 01 position
                                Player.player01Instance.transform.position = Vector3.SmoothDamp(Player.player01Instance.transform.position, player01TargetPosition, ref player01CurrentVelocity, 2.0f, 32.0f);
                            }
                            // Second Arrive
                            else
                            {
                                // Player 01 position
                                Player.player01Instance.transform.position = Vector3.MoveTowards(Player.player01Instance.transform.position, player01SpawnPosition, Player.player01Instance.moveSpeed * Time.deltaTime);
                                player01TargetPosition = Player.player01Instance.transform.position + Vector3.right * 1000.0f;
                            }
                        }
                    }

                    // Same two-phase movement for player 02, run only in two-player games.
                    if (GameController.twoPlayersGame)
                    {
                        if (Player.player02Instance)
                        {
                            if (Player.player02Instance && Player.player02Instance.isAlive)
                            {
                                // First Arrive
                                if (bossTransform.position.x > 8.0f)
                                {
                                    // Player 02 position
                                    Player.player02Instance.transform.position = Vector3.SmoothDamp(Player.player02Instance.transform.position, player02TargetPosition, ref player02CurrentVelocity, 2.0f, 32.0f);
                                }
                                // Second Arrive
                                else
                                {
                                    // Player 02 position
                                    Player.player02Instance.transform.position = Vector3.MoveTowards(Player.player02Instance.transform.position, player02SpawnPosition, Player.player02Instance.moveSpeed * Time.deltaTime);
                                    player02TargetPosition = Player.player02Instance.transform.position + Vector3.right * 1000.0f;
                                }
                            }
                        }
                    }

                    // Time before boss arrive
                    if (timeToBossArrive > 0.0f)
                    {
                        timeToBossArrive -= Time.deltaTime;
                    }
                    else
                    {
                        // Exact equality can hold because Vector2.MoveTowards returns the target
                        // itself when it is within one step. Assigning that Vector2 to position
                        // sets z to 0, which matches the cast target.
                        if (bossTransform.position == (Vector3)bossTargetPosition)
                        {
                            if (timeToLoadNextLevel > 0.0f)
                            {
                                timeToLoadNextLevel -= Time.deltaTime;
                            }
                            else
                            {
                                if (Player.player01Instance)
                                {
                                    Player.player01Instance.InitializePlayerStats();
                                }

                                if (Player.player02Instance)
                                {
                                    Player.player02Instance.InitializePlayerStats();
                                }

                                // Stats are reinitialized before the next level loads. Disabling
                                // this component right after keeps LoadNextLevel from being called
                                // again on later frames.
                                GameController.instance.LoadNextLevel();
                                enabled = false;
                            }
                        }
                        else
                        {
                            // Move boss
                            bossTransform.position = Vector2.MoveTowards(bossTransform.position, bossTargetPosition, bossMoveSpeed * Time.deltaTime);
                        }
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// All pending entries count down together each frame, so timeToSpawn is measured from when the
    /// level became current, not from the previous spawn: entries at 1.5 and 3.0 fire 1.5 s and 3 s
    /// in. A fired entry counts as spawned even when its object is null or skipped. The firing that
    /// completes the list sets changeLevel with a fresh delay. An empty list never completes, so it
    /// never raises changeLevel.
    /// </summary>
    private void SpawnObjects(List<SpawnObjectSettings> spawnObjectSettings)
    {
        foreach (SpawnObjectSettings spawnObjectSetting in spawnObjectSettings)
        {
            if (!spawnObjectSetting.objectSpawned)
            {
                if (spawnObjectSetting.timeToSpawn > 0)
                {
                    spawnObjectSetting.timeToSpawn -= Time.deltaTime;
                }
                else
                {
                    spawnObjectSetting.objectSpawned = true;

                    if (spawnObjectSetting.objectToSpawn)
                    {
                        // The hardcore skip matches the prefab's exact name, so a renamed heart
                        // prefab would spawn in hardcore mode.
                        if (GameController.gameMode == GameController.GameMode.Hardcore && spawnObjectSetting.objectToSpawn.name.Equals("Loot - Heart - Flyer"))
                        {
                            // Don't spawn hearts on hardcore mode
                        }
                        else
                        {
                            // Position is the named edge point plus the entry's offset; for
                            // example, MiddleLeft with offset (0, 2) gives (-20, 2).
                            Instantiate(spawnObjectSetting.objectToSpawn, GetSpawnPosition(spawnObjectSetting.spawnPosition) + spawnObjectSetting.spawnPositionOffset, Quaternion.identity);
                        }
                    }

                    // Change level when all objects is spawned
                    if (AllObjectsSpawned(spawnObjectSettings))
                    {
                        if (currentLevel < 4)
                        {
                            changeLevel = true;
                            timeLeftBeforeChangeLevel = timeBeforeChangeLevel;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enum values without a case fall through to Vector2.zero.
    /// </summary>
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
        }

        return Vector2.zero;
    }

    /// <summary>
    /// Returns false at the first pending entry, so an empty list returns true.
    /// </summary>
    private bool AllObjectsSpawned(List<SpawnObjectSettings> pSpawnObjectSettings)
    {
        foreach (SpawnObjectSettings spawnObjectSetting in pSpawnObjectSettings)
        {
            if (!spawnObjectSetting.objectSpawned)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Builds one level's spawn list from a text resource; for level 2 the path is "Stage
    /// 01-05/Stage_01_05_02". Resources.Load returns null for a missing asset, so reading .text
    /// then throws. Splitting on both CR and LF with empty entries removed handles either line
    /// ending and drops blank lines. Each line is "time;kind;position", so "1,5;bat;TopRight" gives
    /// timeToSpawn 1.5, the bat prefab and TopRight.
    /// </summary>
    void LoadLevel(int levelIndex)
    {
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

        string path = "Stage_01_05_0" + levelIndex;
        TextAsset mytxtData = (TextAsset)Resources.Load("Stage 01-05/" + path);
        string txt = mytxtData.text;
        string[] txtLines = txt.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

        if (txtLines != null)
        {
            foreach (string line in txtLines)
            {
                string[] lineWords = line.Split(';');

                GameObject objectToSpawn = null;
                Vector2 spawnPositionOffset = Vector2.zero;

                // Item kinds with a _2p suffix match only in two-player games. In single-player
                // those lines, like any unknown kind, leave objectToSpawn null. The entry is still
                // added, and it later fires without spawning anything.
                if (lineWords[1].Equals("weapon2") || (GameController.twoPlayersGame && lineWords[1].Equals("weapon2_2p")))
                {
                    objectToSpawn = itemWeapon2.gameObject;
                }
                else if (lineWords[1].Equals("weapon3") || (GameController.twoPlayersGame && lineWords[1].Equals("weapon3_2p")))
                {
                    objectToSpawn = itemWeapon3.gameObject;
                }
                else if (lineWords[1].Equals("weapon4") || (GameController.twoPlayersGame && lineWords[1].Equals("weapon4_2p")))
                {
                    objectToSpawn = itemWeapon4.gameObject;
                }
                else if (lineWords[1].Equals("weapon5") || (GameController.twoPlayersGame && lineWords[1].Equals("weapon5_2p")))
                {
                    objectToSpawn = itemWeapon5.gameObject;
                }
                else if (lineWords[1].Equals("health") || (GameController.twoPlayersGame && lineWords[1].Equals("health_2p")))
                {
                    objectToSpawn = itemHealth.gameObject;
                }
                else if (lineWords[1].Equals("life") || (GameController.twoPlayersGame && lineWords[1].Equals("life_2p")))
                {
                    objectToSpawn = itemLife.gameObject;
                }
                else if (lineWords[1].Equals("special") || (GameController.twoPlayersGame && lineWords[1].Equals("special_2p")))
                {
                    objectToSpawn = itemSpecial.gameObject;
                }
                else if (lineWords[1] == "flyer")
                {
                    objectToSpawn = enemyFlyerPrefab.gameObject;
                }
                else if (lineWords[1] == "bat")
                {
                    objectToSpawn = enemyFlyerBatPrefab.gameObject;
                }
                else if (lineWords[1] == "bomb")
                {
                    objectToSpawn = enemyFlyerBombPrefab.gameObject;
                }
                else if (lineWords[1] == "ghost")
                {
                    objectToSpawn = enemyFlyerGhostPrefab.gameObject;
                }

                // Save configs in list
                SpawnObjectSettings spawnObjectSettings = new SpawnObjectSettings()
                {
                    timeToSpawn = float.Parse(lineWords[0].Replace(",", "."), CultureInfo.InvariantCulture.NumberFormat),

                    objectToSpawn = objectToSpawn,

                    spawnPosition = (SpawnObjectSettings.SpawnPosition)System.Enum.Parse(typeof(SpawnObjectSettings.SpawnPosition), lineWords[2]),
                    spawnPositionOffset = spawnPositionOffset
                };

                // Above, the comma is swapped for a dot and parsed with the invariant culture, so
                // "1,5" and "1.5" both give 1.5 under any system locale. Enum.Parse is
                // case-sensitive and throws on an unknown position name, and a line with fewer
                // than three fields throws IndexOutOfRangeException. The offset stays zero for
                // file-loaded entries.
                if (levelIndex == 1)
                {
                    spawnObjectSettingsLevel1.Add(spawnObjectSettings);
                }
                else if (levelIndex == 2)
                {
                    spawnObjectSettingsLevel2.Add(spawnObjectSettings);
                }
                else if (levelIndex == 3)
                {
                    spawnObjectSettingsLevel3.Add(spawnObjectSettings);
                }
            }
        }
    }

    /// <summary>
    /// Maps the selected character 1, 2 or 3 to the matching broom prefab; any other value returns
    /// null.
    /// </summary>
    PlayerFlying GetPlayerPrefab(int selectedCharIndex)
    {
        if (selectedCharIndex == 1)
        {
            return playerBroom01Prefab;
        }
        else if (selectedCharIndex == 2)
        {
            return playerBroom02Prefab;
        }
        else if (selectedCharIndex == 3)
        {
            return playerBroom03Prefab;
        }

        return null;
    }

    // Enums
    public enum State
    {
        /// <summary>
        /// Update moves from EnemyWaves to BossFight itself; PosBossFight runs the exit sequence
        /// whenever state is set to it.
        /// </summary>
        EnemyWaves,

        BossFight,

        PosBossFight
    }
}
