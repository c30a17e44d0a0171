using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameController : MonoBehaviour
{
    #region Fields
    
    public static GameController instance;
    [Header("Scene Settings")]
    public Globals.SceneName currentScene;
    public Globals.SceneName sceneToLoad;
    public static bool levelCompleted = false;
    public static bool restartingScene = false;
    public bool fadeOutMusic = false;

    [Header("Pause Menu Settings")]
    public MenuPause menuPausePrefab;
    public MenuPause menuPauseInstance;
    private Menu menuPause;

    public static bool twoPlayersGame = false;
    public static bool friendlyFire = false;

    public static bool player01CompletedLevel = false;
    public static bool player02CompletedLevel = false;

    public static bool player01DiedOnStage = false;
    public static bool player02DiedOnStage = false;

    public static PlayerStats player01Stats = null;
    public static PlayerStats player01StatsRestart = null;
    public static PlayerStats player02Stats = null;
    public static PlayerStats player02StatsRestart = null;

    public static PlayerSafePosition player01SafePosition = null;
    public static PlayerSafePosition player02SafePosition = null;

    public static bool player01WaitingToContinue = false;
    public static bool player02WaitingToContinue = false;

    [Header("Achievements Control")]
    public static bool noDeathStage = false;
    public static bool noDeathGame = false;
    public static bool playthrough = false;

    public enum GameMode
    {
        Normal,
        Hardcore,
        Both
    }

    [Header("Music Settings 01")]
    public bool fadeOutMusicAtStart = false;
    public float fadeOutTime = 0;
    [Header("Music Settings 02")]
    public Music.AudioClipType musicToPlay = Music.AudioClipType.Stage01;

    [Header("Player Spawn Settings")]
    public bool spawnPlayer = false;
    public bool checkForSmash = false;
    public Player playerChar01Prefab;
    public Player playerChar02Prefab;
    public Player playerChar03Prefab;
    public static int player01SelectedChar = 1;
    public static int player02SelectedChar = 3;
    public static int player01SelectedColorScheme = 1;
    public static int player02SelectedColorScheme = 1;
    public Vector2 player01SpawnPosition;
    public Vector2 player02SpawnPosition;

    public static GameMode gameMode = GameMode.Normal;

    [Header("Audio Sources")]
    public AudioSource audioSourcePauseSound;
    public AudioSource audioSourceResumeSound;

    private bool pauseMenuIsLoadingEntry;

    // DO NOT EDIT
    [HideInInspector]
    public bool player01Respawning = false;
    [HideInInspector]
    public bool player02Respawning = false;
    private bool player01PausedUnpaused = false;
    private bool player02PausedUnpaused = false;

    #endregion
    /* ----------------------------------------- */
    /* ----------------------------------------- */
    /* ----------------------------------------- */
    /* ---------- UNITY FUNCTIONS -------------- */

    #region Unity Functions

    void Awake()
    {
        // DO NOT EDIT
        instance = this;

        // If necessary, spawn player(s) and initialize values
        if (spawnPlayer)
        {
            // Create player 01
            if (player01Stats == null || (player01Stats != null && player01Stats.lifeCount > 0))
            {
                if (player01SelectedChar == 1 && playerChar01Prefab)
                {
                    Player player = Instantiate(playerChar01Prefab, player01SpawnPosition, Quaternion.identity);
                    player.playerNumber = Player.PlayerNumber.One;
                    player.checkForSmash = checkForSmash;
                }
                else if (player01SelectedChar == 2 && playerChar02Prefab)
                {
                    Player player = Instantiate(playerChar02Prefab, player01SpawnPosition, Quaternion.identity);
                    player.playerNumber = Player.PlayerNumber.One;
                    player.checkForSmash = checkForSmash;
                }
                else if (player01SelectedChar == 3 && playerChar03Prefab)
                {
                    Player player = Instantiate(playerChar03Prefab, player01SpawnPosition, Quaternion.identity);
                    player.playerNumber = Player.PlayerNumber.One;
                    player.checkForSmash = checkForSmash;
                }
            }

            // Create player 02
            if (twoPlayersGame)
            {
                if (player02Stats == null || (player02Stats != null && player02Stats.lifeCount > 0))
                {
                    if (player02SelectedChar == 1 && playerChar01Prefab)
                    {
                        Player player = Instantiate(playerChar01Prefab, player02SpawnPosition, Quaternion.identity);
                        player.playerNumber = Player.PlayerNumber.Two;
                        player.checkForSmash = checkForSmash;
                    }
                    else if (player02SelectedChar == 2 && playerChar02Prefab)
                    {
                        Player player = Instantiate(playerChar02Prefab, player02SpawnPosition, Quaternion.identity);
                        player.playerNumber = Player.PlayerNumber.Two;
                        player.checkForSmash = checkForSmash;
                    }
                    else if (player02SelectedChar == 3 && playerChar03Prefab)
                    {
                        Player player = Instantiate(playerChar03Prefab, player02SpawnPosition, Quaternion.identity);
                        player.playerNumber = Player.PlayerNumber.Two;
                        player.checkForSmash = checkForSmash;
                    }
                }
            }
        }
    }

    void Start()
    {
        // Get current scene name
        currentScene =
            (Globals.SceneName) System.Enum.Parse(typeof(Globals.SceneName), SceneManager.GetActiveScene().name);
        
        // Initialize values
        levelCompleted = false;

        // If this stage wasn't accessed by pressing the continue button...
        if (!restartingScene)
        {
            player01StatsRestart = null;
            player02StatsRestart = null;
        }

        // Initialize values
        player01CompletedLevel = false;
        player02CompletedLevel = false;
        
        player01WaitingToContinue = false;
        player02WaitingToContinue = false;

        // If persistent data isn't initialized yet, load it
        if (!PersistentData.isDataInitialized)
        {
            PersistentData.InitializeData();
            Persistence.Load("GameController.Start()");
        }

        // Play "stage" music
        if (Music.instance != null)
        {
            if (!Music.instance.IsPlaying() || Music.instance.audioClipType != musicToPlay)
            {
                Music.instance.Play(musicToPlay, true);
            }

            if (fadeOutMusicAtStart && Music.instance.IsPlaying())
            {
                Music.instance.FadeOut(fadeOutTime);
            }
        }

        // If it's a level..
        if (currentScene.ToString().Contains("Level_"))
        {
            string[] tokens = currentScene.ToString().Split('_');

            if (tokens[1].Equals("01") && tokens[2].Equals("05"))
            {
                if (restartingScene)
                {
                    // Set this value to false, so we'll be able to load scene again later
                    restartingScene = false;
                    
                    UserInterface.instance.InstantiateSceneTransition(int.Parse(tokens[1]), int.Parse(tokens[2]), Stage0105.currentLevel);
                }
                else
                {
                    UserInterface.instance.InstantiateFadeIn();        
                }
            }
            else if (tokens[1].Equals("06") && tokens[2].Equals("05"))
            {
                if (restartingScene)
                {
                    // Set this value to false, so we'll be able to load scene again later
                    restartingScene = false;
                    
                    UserInterface.instance.InstantiateSceneTransition(int.Parse(tokens[1]), int.Parse(tokens[2]), Stage0605.currentLevel);
                }
                else
                {
                    UserInterface.instance.InstantiateFadeIn();        
                }
            }
            else if (tokens[1].Equals("07") && tokens[2].Equals("01"))
            {
                // Set this value to false, so we'll be able to load scene again later
                restartingScene = false;
                
                UserInterface.instance.InstantiateSceneTransition(int.Parse(tokens[1]), int.Parse(tokens[2]), Stage0701.currentLevel);
            }
            else if (tokens[2].Equals("01") || tokens[2].Equals("06") || restartingScene)
            {
                // Set this value to false, so we'll be able to load scene again later
                restartingScene = false;
                
                UserInterface.instance.InstantiateSceneTransition(int.Parse(tokens[1]), int.Parse(tokens[2]), 0);
            }
            else
            {
                UserInterface.instance.InstantiateFadeIn();                
            }
        }
    }

    void Update()
    {
        if (!Globals.fading && !levelCompleted)
        {
            if (Summary.instance == null && GameOverContinue.instance == null)
            {
                PauseUnpause();
            }
        }

        if (!Globals.fading && menuPauseInstance == null && GameOver.instance == null && GameOverContinue.instance == null)
        {
            if (twoPlayersGame)
            {
                // Players can respawn when they have continues but don't have lives
                if (player01Stats != null)
                {
                    if (Player.player02Instance != null)
                    {
                        if (player01Stats.lifeCount == 0 && player01Stats.continueCount > 0)
                        {
                            if (MyInputManager.instance.GetConfirmButtonDown(Player.PlayerNumber.One))
                            {
                                // Respawn player 01 (in the next attempt)
                                player01Stats.lifeCount = player01Stats.maxLifeCount;
                                player01Stats.continueCount--;

                                if (currentScene == Globals.SceneName.Level_02_03)
                                {
                                    player01WaitingToContinue = true;
                                    HUDController.instance.textPlayer01Continue.text = "Aguarde...";
                                }
                                else
                                {
                                    this.Respawn(Player.PlayerNumber.One);
                                }
                            }
                        }
                    }
                }

                // Players can respawn when they have continues but don't have lives
                if (player02Stats != null)
                {
                    if (Player.player01Instance != null)
                    {
                        if (player02Stats.lifeCount == 0 && player02Stats.continueCount > 0)
                        {
                            if (MyInputManager.instance.GetConfirmButtonDown(Player.PlayerNumber.Two))
                            {
                                // Respawn player 02 (in the next attempt)
                                player02Stats.lifeCount = player02Stats.maxLifeCount;
                                player02Stats.continueCount--;

                                if (currentScene == Globals.SceneName.Level_02_03)
                                {
                                    player02WaitingToContinue = true;
                                    HUDController.instance.textPlayer02Continue.text = "Aguarde...";
                                }
                                else
                                {
                                    this.Respawn(Player.PlayerNumber.Two);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /* ----------------------------------------- */
    /* ----------- PLAYER RELATED -------------- */

    // DO NOT EDIT
    private void Respawn(Player.PlayerNumber playerNumber)
    {
        // If it's Stage0105...
        if (Stage0105.instance != null)
        {
            if (playerNumber == Player.PlayerNumber.One)
            {
                Stage0105.instance.SpawnPlayer01(2, true);
            }
            else if (playerNumber == Player.PlayerNumber.Two)
            {
                Stage0105.instance.SpawnPlayer02(2, true);
            }
        }
        else if (Stage0701.instance != null)
        {
            if (playerNumber == Player.PlayerNumber.One)
            {
                Stage0701.instance.SpawnPlayer01(2, true);
            }
            else if (playerNumber == Player.PlayerNumber.Two)
            {
                Stage0701.instance.SpawnPlayer02(2, true);
            }
        }
        else
        {
            if (playerNumber == Player.PlayerNumber.One)
            {
                if (player01SafePosition != null)
                {
                    player01SafePosition.playerNumber = playerNumber;
                }
                this.RespawnPlayer(0, player01SafePosition);
            }
            else if (playerNumber == Player.PlayerNumber.Two)
            {
                if (player02SafePosition != null)
                {
                    player02SafePosition.playerNumber = playerNumber;
                }
                this.RespawnPlayer(0, player02SafePosition);
            }
        }
    }

    // Players can respawn when they have continues but don't have lives
    public void ContinuePlayer01(bool reloadScene)
    {
        if (player01Stats != null)
        {
            player01Stats.lifeCount = player01Stats.maxLifeCount;
            player01Stats.continueCount--;

            if (!reloadScene)
            {
                this.Respawn(Player.PlayerNumber.One);                
            }
        }
    }

    // Players can respawn when they have continues but don't have lives
    public void ContinuePlayer02(bool reloadScene)
    {
        if (player02Stats != null)
        {
            player02Stats.lifeCount = player02Stats.maxLifeCount;
            player02Stats.continueCount--;

            if (!reloadScene)
            {
                this.Respawn(Player.PlayerNumber.Two);
            }
        }
    }

    /* ----------------------------------------- */
    /* ---------- GAME PAUSE RELATED ----------- */

    private void PauseAllAudioSources()
    {
        AudioSource[] audioSourcesArray = FindObjectsOfType<AudioSource>();

        for (var i = 0; i < audioSourcesArray.Length; i++)
        {
            if (audioSourcesArray[i] != null)
            {
                if (audioSourcesArray[i].isPlaying)
                {
                    audioSourcesArray[i].Pause();
                }
            }
        }
    }

    private void UnPauseAllAudioSources()
    {
        AudioSource[] audioSourcesArray = FindObjectsOfType<AudioSource>();

        for (var i = 0; i < audioSourcesArray.Length; i++)
        {
            if (audioSourcesArray[i] != null)
            {
                if (!audioSourcesArray[i].isPlaying && audioSourcesArray[i].time != 0)
                {
                    audioSourcesArray[i].UnPause();
                }
            }
        }
    }

    public void Pause()
    {
        if (twoPlayersGame)
        {
            if (Player.player01Instance == null && Player.player02Instance == null)
            {
                return;
            }
        }
        else
        {
            if (Player.player01Instance == null)
            {
                return;
            }
        }

        // Pause the game
        Time.timeScale = 0;

        // Fix audio sources..
        this.PauseAllAudioSources();

        // Play sound effect
        Utils.PlayAudioSource(audioSourcePauseSound, false);

        // Hide HUD
        if (HUDController.instance)
        {
            HUDController.instance.HideHUD();
        }

        // Instantiate Pause Menu
        if (menuPauseInstance == null)
        {
            menuPauseInstance = Instantiate(menuPausePrefab, this.transform);
            menuPauseInstance.transform.position = Vector3.zero;
            menuPause = menuPauseInstance.GetComponent<Menu>();
        }
    }

    public void Unpause()
    {
        // Unpause the game
        Time.timeScale = 1;

        // Fix audio sources..
        this.UnPauseAllAudioSources();

        // Play sound effect
        Utils.PlayAudioSource(audioSourceResumeSound, false);

        // Show HUD
        if (HUDController.instance)
        {
            HUDController.instance.ShowHUD();
        }

        // Destroy Pause Menu instance
        if (menuPauseInstance != null)
        {
            Destroy(menuPauseInstance.gameObject);
        }
    }

    public void PauseUnpause()
    {
        if (FacepunchSteamworks.overlayActive) return;

        player01PausedUnpaused = false;
        player02PausedUnpaused = false;

        if (MyInputManager.instance.GetPauseButtonDown(Player.PlayerNumber.One))
        {
            player01PausedUnpaused = true;
        }

        if (MyInputManager.instance.GetPauseButtonDown(Player.PlayerNumber.Two))
        {
            player02PausedUnpaused = true;
        }

        if (Input.GetKeyDown(KeyCode.Escape) || player01PausedUnpaused || player02PausedUnpaused ||
            (Time.timeScale == 0 && (player01PausedUnpaused || player02PausedUnpaused)))
        {
            if (menuPause != null)
            {
                if (menuPause.loading)
                {
                    return;
                }
            }

            if (Time.timeScale > 0)
            {
                this.Pause();
            }
            else
            {
                this.Unpause();
            }
        }
    }

    /* ----------------------------------------- */
    /* ----------- HELPER FUNCTIONS ------------ */
    /* ----------------------------------------- */

    /* ----------------------------------------- */
    /* ----------- PLAYER RELATED -------------- */

    public static void ResetPlayerStats(bool resetPlayer01Stats, bool resetPlayer02Stats)
    {
        if (resetPlayer01Stats)
        {
            if (player01Stats != null)
            {
                player01Stats.bulletType = PlayerBullet.BulletType.Type01;
                player01Stats.bulletType02Amount = 0;
                player01Stats.bulletType03Amount = 0;
                player01Stats.bulletType04Amount = 0;
                player01Stats.bulletType05Amount = 0;
                player01Stats.carSubWeaponAmount = 0;
                player01Stats.continueCount = player01Stats.maxContinueCount;
                player01Stats.healthCount = player01Stats.maxHealthCount;
                player01Stats.isInitialized = true;
                player01Stats.lifeCount = player01Stats.maxLifeCount;
                player01Stats.playerSubWeaponAmount = 0;
                player01Stats.score = 0;
            }
        }

        if (resetPlayer02Stats)
        {
            if (player02Stats != null)
            {
                player02Stats.bulletType = PlayerBullet.BulletType.Type01;
                player02Stats.bulletType02Amount = 0;
                player02Stats.bulletType03Amount = 0;
                player02Stats.bulletType04Amount = 0;
                player02Stats.bulletType05Amount = 0;
                player02Stats.carSubWeaponAmount = 0;
                player02Stats.continueCount = player02Stats.maxContinueCount;
                player02Stats.healthCount = player02Stats.maxHealthCount;
                player02Stats.isInitialized = true;
                player02Stats.lifeCount = player02Stats.maxLifeCount;
                player02Stats.playerSubWeaponAmount = 0;
                player02Stats.score = 0;
            }
        }
    }

    /* ----------------------------------------- */
    /* ---------- LEVEL CHANGE RELATED --------- */

    public void LoadNextLevel(float delayTime)
    {
        this.Invoke("LoadNextLevel", delayTime);
    }

    public void LoadNextLevel()
    {
        this.LoadScene(sceneToLoad);
    }

    public void ReloadScene(float delayTime)
    {
        // Set variable so the scene will know that it's loading for the second time
        restartingScene = true;
        this.Invoke("ReloadScene", delayTime);
    }

    public void ReloadSceneAndFadeOutMusic(float delayTime)
    {
        // Set variable so the scene will know that it's loading for the second time
        restartingScene = true;
        this.Invoke("ReloadSceneAndFadeOutMusic", delayTime);
    }

    public void ReloadScene()
    {
        this.LoadScene(currentScene);
    }

    public void ReloadSceneAndFadeOutMusic()
    {
        if (Music.instance != null && Music.instance.IsPlaying())
        {
            Music.instance.FadeOut(0.49f);
        }
        this.LoadScene(currentScene);
    }

    public void LoadTitleScreen(float delayTime)
    {
        sceneToLoad = Globals.SceneName.Scene_03_TitleScreen;
        this.Invoke("LoadNextLevel", delayTime);
    }

    public void LoadTitleScreen()
    {
        this.LoadScene(Globals.SceneName.Scene_03_TitleScreen);
    }

    private void LoadScene(Globals.SceneName sceneName)
    {
        if (Music.instance != null && fadeOutMusic)
        {
            Music.instance.FadeOut(0.5f);
        }

        UserInterface.instance.FadeOut(sceneName, true, false, false, 0.5f);
    }

    public void LevelExit()
    {
        // Collect Extra Lives
        if (ObjectSpawner.instance)
        {
            ObjectSpawner.instance.COLLECTExtraLives();
        }

        // If player 01 is in the game...
        if (player01Stats != null)
        {
            player01CompletedLevel = true;

            // Make sure this value stays correct
            if (Player.player01Instance)
            {
                Player.player01Instance.InitializePlayerStats();
            }
        }
        
        // If player 02 is in the game...
        if (player02Stats != null)
        {
            player02CompletedLevel = true;

            // Make sure this value stays correct
            if (Player.player02Instance)
            {
                Player.player02Instance.InitializePlayerStats();
            }
        }

        // Reset safe positions
        ResetPlayer01SafePosition();
        ResetPlayer02SafePosition();

        // Load level
        this.LoadNextLevel();
    }

    public static void ResetPlayer01SafePosition()
    {
        if (player01Stats == null || player02Stats == null)
        {
            return;
        }

        if (player01Stats.lifeCount == 0 && player01Stats.continueCount > 0 && player02Stats.lifeCount > 0)
        {
            player01SafePosition = new PlayerSafePosition();
            player01SafePosition.playerNumber = Player.PlayerNumber.One;
        }
    }

    public static void ResetPlayer02SafePosition()
    {
        if (player01Stats == null || player02Stats == null)
        {
            return;
        }

        if (player02Stats.lifeCount == 0 && player02Stats.continueCount > 0 && player01Stats.lifeCount > 0)
        {
            player02SafePosition = new PlayerSafePosition();
            player02SafePosition.playerNumber = Player.PlayerNumber.Two;
        }
    }

    public void RespawnPlayer(float delayTime, PlayerSafePosition playerSafePosition)
    {
        if (playerSafePosition.playerNumber == Player.PlayerNumber.One)
        {
            StartCoroutine(RespawnPlayer1(delayTime, playerSafePosition));
        }
        else if (playerSafePosition.playerNumber == Player.PlayerNumber.Two)
        {
            StartCoroutine(RespawnPlayer2(delayTime, playerSafePosition));
        }
    }

    private Vector2 GetLastSafePosition(Player.PlayerNumber playerNumber)
    {
        Vector2 position = Vector2.zero;
        
        if (playerNumber == Player.PlayerNumber.One)
        {
            // If it's Stage0303...
            if (currentScene == Globals.SceneName.Level_03_03)
            {
                position = Stage0303.instance.GetSpawnPosition(playerNumber);
            }
            // If it's Stage0405...
            else if (currentScene == Globals.SceneName.Level_04_05)
            {
                position = Stage0405.instance.GetSpawnPosition();
            }
            // If it's Stage0506...
            else if (currentScene == Globals.SceneName.Level_05_06)
            {
                position = new Vector3(CameraFollow.instance.transform.position.x + 11, -6, 0);
            }
            // If it's Stage0605...
            else if (currentScene == Globals.SceneName.Level_06_05)
            {
                position = Stage0605.instance.player01SpawnPosition;
            }
            else if (player01SafePosition.lastSafeGroundPosition != Vector2.zero)
            {
                position = player01SafePosition.lastSafeGroundPosition;
                player01SafePosition.lastGrabbedLadder = null;
            }
            else if (player01SafePosition.lastSafeLadderPosition != Vector2.zero && player01SafePosition.lastGrabbedLadder)
            {
                position = player01SafePosition.lastSafeLadderPosition;
            }
            else if (player01SafePosition.lastSafeMovingPlatform != null)
            {
                position = player01SafePosition.lastSafeMovingPlatform.position;
                player01SafePosition.lastSafeMovingPlatform.gameObject.SendMessage("SetCastRaysEnabled",
                    SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (playerNumber == Player.PlayerNumber.Two)
        {
            // If it's Stage0303...
            if (currentScene == Globals.SceneName.Level_03_03)
            {
                position = Stage0303.instance.GetSpawnPosition(playerNumber);
            }
            // If it's Stage0405...
            else if (currentScene == Globals.SceneName.Level_04_05)
            {
                position = Stage0405.instance.GetSpawnPosition();
            }
            // If it's Stage0506...
            else if (currentScene == Globals.SceneName.Level_05_06)
            {
                position = new Vector3(CameraFollow.instance.transform.position.x + 9, -6, 0);
            }
            // If it's Stage0605...
            else if (currentScene == Globals.SceneName.Level_06_05)
            {
                position = Stage0605.instance.player02SpawnPosition;
            }
            else if (player02SafePosition.lastSafeGroundPosition != Vector2.zero)
            {
                position = player02SafePosition.lastSafeGroundPosition;
                player02SafePosition.lastGrabbedLadder = null;
            }
            else if (player02SafePosition.lastSafeLadderPosition != Vector2.zero && player02SafePosition.lastGrabbedLadder)
            {
                position = player02SafePosition.lastSafeLadderPosition;
            }
            else if (player02SafePosition.lastSafeMovingPlatform != null)
            {
                position = player02SafePosition.lastSafeMovingPlatform.position;
                player02SafePosition.lastSafeMovingPlatform.gameObject.SendMessage("SetCastRaysEnabled",
                    SendMessageOptions.DontRequireReceiver);
            }
        }

        return position;
    }

    IEnumerator RespawnPlayer1(float delayTime, PlayerSafePosition playerSafePosition)
    {
        player01Respawning = true;
        yield return new WaitForSeconds(delayTime);

        if (player01CompletedLevel)
        {
            player01Respawning = false;
            yield break;
        }

        Vector3 spawnPosition = GetLastSafePosition(playerSafePosition.playerNumber);

        // If it's a 2 players game AND player 02 has lives...
        if (twoPlayersGame && player02Stats.lifeCount > 0)
        {
            Vector3 otherPlayerSpawnPosition = GetLastSafePosition(Player.PlayerNumber.Two);
            
            // If spawn position is visible..
            if (IsSpawnPositionVisible(spawnPosition))
            {
                SpawnPlayer01(spawnPosition, playerSafePosition, Vector2.zero);
                player01Respawning = false;
            }
            else if (IsSpawnPositionVisible(otherPlayerSpawnPosition))
            {
                StartCoroutine(RespawnPlayer1(0, player02SafePosition));
            }
            else if (Player.player02Instance != null && Player.player02Instance.isAlive)
            {
                SpawnPlayer01(Player.player02Instance.transform.position, playerSafePosition, Player.player02Instance.velocity);
                player01Respawning = false;
            }
            else
            {
                SpawnPlayer01(spawnPosition, playerSafePosition, Vector2.zero);
                player01Respawning = false;
            }
        }
        // Otherwise...
        else
        {
            SpawnPlayer01(spawnPosition, playerSafePosition, Vector2.zero);
            player01Respawning = false;
        }
    }

    IEnumerator RespawnPlayer2(float delayTime, PlayerSafePosition playerSafePosition)
    {
        player02Respawning = true;
        yield return new WaitForSeconds(delayTime);

        if (player02CompletedLevel)
        {
            player02Respawning = false;
            yield break;
        }

        Vector3 spawnPosition = GetLastSafePosition(playerSafePosition.playerNumber);

        // If it's a 2 players game AND player 01 has lives...
        if (twoPlayersGame && player01Stats.lifeCount > 0)
        {
            Vector3 otherPlayerSpawnPosition = GetLastSafePosition(Player.PlayerNumber.One);
            
            // If spawn position is visible..
            if (IsSpawnPositionVisible(spawnPosition))
            {
                SpawnPlayer02(spawnPosition, playerSafePosition, Vector2.zero);
                player02Respawning = false;
            }
            else if (IsSpawnPositionVisible(otherPlayerSpawnPosition))
            {
                StartCoroutine(RespawnPlayer2(0, player01SafePosition));
            }
            else if (Player.player01Instance != null && Player.player01Instance.isAlive)
            {
                SpawnPlayer02(Player.player01Instance.transform.position, playerSafePosition, Player.player01Instance.velocity);
                player02Respawning = false;
            }
            else
            {
                SpawnPlayer02(spawnPosition, playerSafePosition, Vector2.zero);
                player02Respawning = false;
            }
        }
        // Otherwise...
        else
        {
            SpawnPlayer02(spawnPosition, playerSafePosition, Vector2.zero);
            player02Respawning = false;
        }
    }

    private void SpawnPlayer01(Vector2 spawnPosition, PlayerSafePosition playerSafePosition, Vector2 playerVelocity)
    {
        Player player = null;
        
        // Create player
        if (player01SelectedChar == 1)
        {
            player = Instantiate(playerChar01Prefab, spawnPosition, Quaternion.identity);
        }
        else if (player01SelectedChar == 2)
        {
            player = Instantiate(playerChar02Prefab, spawnPosition, Quaternion.identity);
        }
        else if (player01SelectedChar == 3)
        {
            player = Instantiate(playerChar03Prefab, spawnPosition, Quaternion.identity);
        }

        // Initialize player values..
        if (player != null)
        {
            player.playerNumber = Player.PlayerNumber.One;
            player.checkForSmash = playerSafePosition.checkForSmash;
            player.footIsUnderwater = currentScene != Globals.SceneName.Level_06_05 &&
                                      playerSafePosition.isFootUnderwater;
            player.isSwimming = playerSafePosition.isSwimming;
            player.recovering = true;
            player.recoveringTimeLeft = player.recoveringTime;

            if (playerSafePosition.lastGrabbedLadder)
            {
                player.isOnLadder = true;
                player.currentLadder = playerSafePosition.lastGrabbedLadder;
            }
            else
            {
                player.velocity = playerVelocity;
            }
        }

        // Enable camera follow
        if (!player02Respawning)
        {
            CameraFollow.instance.isActive = true;
        }

        // Destroy player death transform
        if (PlayerDeath.player01DeathInstance)
        {
            PlayerDeath.player01DeathInstance.DestroyPlayerDeath();
        }
    }

    private void SpawnPlayer02(Vector2 spawnPosition, PlayerSafePosition playerSafePosition, Vector2 playerVelocity)
    {
        Player player = null;
        
        // Create player
        if (player02SelectedChar == 1)
        {
            player = Instantiate(playerChar01Prefab, spawnPosition, Quaternion.identity);
        }
        else if (player02SelectedChar == 2)
        {
            player = Instantiate(playerChar02Prefab, spawnPosition, Quaternion.identity);
        }
        else if (player02SelectedChar == 3)
        {
            player = Instantiate(playerChar03Prefab, spawnPosition, Quaternion.identity);
        }

        // Initialize player values..
        if (player != null)
        {
            player.playerNumber = Player.PlayerNumber.Two;
            player.checkForSmash = playerSafePosition.checkForSmash;
            player.footIsUnderwater = currentScene != Globals.SceneName.Level_06_05 && playerSafePosition.isFootUnderwater;
            player.isSwimming = playerSafePosition.isSwimming;
            player.recovering = true;
            player.recoveringTimeLeft = player.recoveringTime;

            if (playerSafePosition.lastGrabbedLadder)
            {
                player.isOnLadder = true;
                player.currentLadder = playerSafePosition.lastGrabbedLadder;
            }
            else
            {
                player.velocity = playerVelocity;
            }
        }

        // Enable camera follow
        if (!player01Respawning)
        {
            CameraFollow.instance.isActive = true;
        }

        // Destroy player death transform
        if (PlayerDeath.player02DeathInstance)
        {
            PlayerDeath.player02DeathInstance.DestroyPlayerDeath();
        }
    }

    private bool IsSpawnPositionVisible(Vector2 spawnPosition)
    {
        return spawnPosition.x > CameraFollow.instance.transform.position.x - Globals.MAIN_CAMERA_WIDTH &&
               spawnPosition.x < CameraFollow.instance.transform.position.x + Globals.MAIN_CAMERA_WIDTH &&
               spawnPosition.y < CameraFollow.instance.transform.position.y + Globals.MAIN_CAMERA_HEIGHT &&
               spawnPosition.y > CameraFollow.instance.transform.position.y - Globals.MAIN_CAMERA_HEIGHT;
    }

    public void ReleaseCameraFollowTarget(int targetTransformId)
    {
        if (targetTransformId == 1)
        {
            StartCoroutine(ReleaseCameraFollowTargetTransform01(1));
        }
        else if (targetTransformId == 2)
        {
            StartCoroutine(ReleaseCameraFollowTargetTransform02(1));
        }
    }

    IEnumerator ReleaseCameraFollowTargetTransform01(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (CameraFollow.instance)
        {
            CameraFollow.instance.isActive = true;
        }
    }

    IEnumerator ReleaseCameraFollowTargetTransform02(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (CameraFollow.instance)
        {
            CameraFollow.instance.isActive = true;
        }
    }

    public static PlayerStats GetPlayerStats(PlayerStats from, PlayerStats defaultValue = null)
    {
        return from == null
            ? defaultValue
            : new PlayerStats
            {
                bulletType = from.bulletType,
                bulletType02Amount = from.bulletType02Amount,
                bulletType03Amount = from.bulletType03Amount,
                bulletType04Amount = from.bulletType04Amount,
                bulletType05Amount = from.bulletType05Amount,
                carSubWeaponAmount = from.carSubWeaponAmount,
                continueCount = from.continueCount,
                healthCount = from.healthCount,
                isInitialized = from.isInitialized,
                lifeCount = from.lifeCount,
                maxContinueCount = from.maxContinueCount,
                maxHealthCount = from.maxHealthCount,
                maxLifeCount = from.maxLifeCount,
                playerSubWeaponAmount = from.playerSubWeaponAmount,
                score = from.score
            };
    }

    #endregion
}
