/*
 * Builds a level's dynamic content at scene start from the objects of an imported Tiled map. Start
 * reads every SuperObject and spawns the players in a first pass. A second pass matches each
 * object's name, and sometimes its type string, to a prefab, places it through GetRelativePosition
 * and configures it from values packed into m_Type. Other scripts reach the component through the
 * static instance to spawn explosions, fragments or a delayed tree-trunk platform. Extra lives are
 * tracked across scene loads in a static list with a two-step flag: CollectExtraLife marks a
 * pickup, COLLECTExtraLives makes the mark permanent and RemoveNotCollectedExtraLife drops the
 * rest, and Start skips only extra lives whose entry was made permanent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using SuperTiled2Unity;

public class ObjectSpawner : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it holds the most recently awakened spawner and is null until one has
	/// woken; code running in another object's Awake may still see null.
	/// </summary>
	public static ObjectSpawner instance;

	public enum PlayerFacingDirection { Left, Right }
	[Header("Player")]
	public PlayerFacingDirection playerFacingDirection = PlayerFacingDirection.Right;
	/// <summary>
	/// Copied unchanged to Player.checkForSmash on each player spawned here.
	/// </summary>
	public bool checkForSmash;
	/// <summary>
	/// Copied to Player.isSwimming and, when true, also activates the new player's bubble spawner.
	/// </summary>
	public bool startSwimming;
	/// <summary>
	/// Chosen by GameController.player01SelectedChar or player02SelectedChar values 1, 2 and 3; any
	/// other value spawns no player for that marker.
	/// </summary>
	public Player player01Prefab;
	public Player player02Prefab;
	public Player player03Prefab;
	
	[Header("Player Cage")]
	public PlayerCage playerCagePrefab;

	[Header("Bubble Flow")]
	public BubbleFlow bubbleFlowUpPrefab;
	public BubbleFlow bubbleFlowDownPrefab;
	public BubbleFlow bubbleFlowLeftPrefab;
	public BubbleFlow bubbleFlowRightPrefab;
	
	[Header("Clown Car")]
	public ClownCar clownCarPrefab;

	[Header("Collectable")]
	public Collectable lootExtraLifePrefab;
	public Collectable lootHeartPrefab;
	public Collectable lootSpecialPrefab;
	public Collectable lootFollowerHealthPrefab;
	
	[Header("Delimiter")]
	public GameObject enemyDelimiterPrefab;
	
	[Header("Destructible Block")]
	public Destructible destructibleBlock01Prefab;
	public Destructible destructibleBlock02Prefab;
	
	[Header("Enemy")]
	public EnemyAxeThrower enemyAxeThrowerPrefab;
	public EnemyAxeThrower enemyBoneThrowerPrefab;
	public EnemyBat enemyBatPrefab;
	public EnemyCrab enemyCrabGroundPrefab;
	public EnemyCrab enemyCrabRoofPrefab;
	public EnemyCrab enemyCrabWallLeftPrefab;
	public EnemyCrab enemyCrabWallRightPrefab;
	public EnemyFallingBat enemyFallingBatPrefab;
	public EnemyFish enemyFishPrefab;
	public EnemyFrank enemyFrankPhase01Prefab;
	public EnemyFrank enemyFrankPhase02Prefab;
	public EnemyGiantPenguin enemyGiantPenguinPrefab;
	public EnemyKillerSanta enemyKillerSantaPrefab;
	public EnemyMonkey enemyMonkeyPrefab;
	public EnemyKillerSanta enemyShooter01Prefab;
	public EnemyShooter02 enemyShooter02Prefab;
	public EnemySpider enemySpiderPrefab;
	public EnemySpiderShooter enemySpiderShooterPrefab;
	public EnemyWalker01 enemyWalker01Prefab;
	public EnemyWalker01 enemyWalker01IcePrefab;
	public EnemyWalker01 enemyWalker01GreenPrefab;
	public EnemyWalker01 enemyWalker01YellowPrefab;
	public EnemyWalker01 enemyWalker01VampirePrefab;
	public EnemyWalker01 enemyWalker01ClownPrefab;
	public EnemyWalker01 enemyWalker01PigPrefab;
	public EnemyWalker02 enemyWalker02Prefab;

	[Header("Enemy Spawner")]
	public EnemySpawner enemySpawnerFlyingSkullPrefab;
	public EnemySpawner enemySpawnerFlyingSkullBatPrefab;
	public EnemySpawner enemySpawnerFlyingSkullClownPrefab;
	public EnemySpawner enemySpawnerParrotPrefab;
	
	[Header("Ladder")]
	public Ladder ladder01Prefab;
	
	[Header("Loot Box")]
	public LootBox lootBoxBulletType02Prefab;
	public LootBox lootBoxBulletType03Prefab;
	public LootBox lootBoxBulletType04Prefab;
	public LootBox lootBoxBulletType05Prefab;
	
	[Header("Moving Platform")]
	public PlatformController movingPlatform01Player01Prefab;

	[Header("Platform Elevator")]
	public PlatformElevator platformElevator01Player01Prefab;
	
	[Header("Unstable Platform")]
	public UnstablePlatform01 unstablePlatform01Player01Prefab;
	public UnstablePlatform01 unstablePlatformTreeTrunkPlayer01Prefab;

	[Header("Other Platforms")]
	public Rotate rotatingPlatform01Prefab;
	public Rotate rotatingPlatform02Prefab;
	
	[Header("Spring")]
	public Spring springPrefab;
	
	[Header("Stage 02-03")]
	public GameObject stage0203Obstacle01Prefab;
	public GameObject stage0203Obstacle02Prefab;
	public GameObject stage0203Obstacle03Prefab;
	
	[Header("Trap")]
	public TrapFallingBlock trapFallingBlockPrefab;
	public EnemyFallingBat trapFallingChandelierPrefab;
	public TrapFallingBlock trapFallingClownBoxPrefab;
	public TrapFallingBlock trapFallingSpikeMacePrefab;
	public TrapFallingBlock trapFallingTowerPrefab;
	public TriggerAnimatorEvent trapFlameThrowerHorizontalPrefab;
	public TrapFireball trapFireballPrefab;
	public TrapGargoyle trapGargoylePrefab;
	public TrapGargoyle trapLionGargoylePrefab;
	public TrapGargoyle trapMaskPrefab;
	public TrapSpike trapSpikePrefab;
	public TrapSpikeShooter trapSpikeShooterPrefab;
	
	[Header("Trigger")]
	public GameObject waterTriggerPrefab;
	
	[Header("Wick Path")]
	public GameObject wickPathCorner11Prefab;
	public GameObject wickPathCorner13Prefab;
	public GameObject wickPathCorner31Prefab;
	public GameObject wickPathCorner33Prefab;
	public GameObject wickPathHorizontalPrefab;
	public GameObject wickPathVerticalPrefab;

	[Header("Generic Game Objects")]
	public GameController.GameMode gameModeToInstantiateGenericGameObjects = GameController.GameMode.Both;
	public GameObject genericGameObject01;

	[Header("Explosions")]
	public GameObject explosion16x16Prefab;
	public GameObject explosion32x32Prefab;

	[Header("Explosion Fragments")]
	public ExplosionFragment explosion16x16Fragment01Prefab;

	/// <summary>
	/// Static, so it survives scene loads and Start never clears it; each entry records one extra
	/// life by scene and world position, with the two flags described on ExtraLifeCollected.
	/// </summary>
	public static List<ExtraLifeCollected> extraLivesCollected = new List<ExtraLifeCollected>();
	/// <summary>
	/// Replaced with an empty list in every Start, so it holds only the generic objects spawned for
	/// the current scene.
	/// </summary>
	public static List<GameObject> genericGameObjects01 = new List<GameObject>();
	/// <summary>
	/// Set in Start from the active scene name and used as the scene key of extra-life entries.
	/// </summary>
	Globals.SceneName currentScene;

	void Awake(){
		// Assigned in Awake so it is set before any Start runs, this spawner's own included.
		instance = this;
	}

	void Start(){
		// Enum.Parse throws if the active scene's name is not a member of Globals.SceneName, which
		// ends Start before anything is spawned.
		currentScene = (Globals.SceneName)System.Enum.Parse(typeof(Globals.SceneName), SceneManager.GetActiveScene().name);
		genericGameObjects01 = new List<GameObject>();

		// Fetched once and walked by both passes and by the moving-platform search; the order of
		// objects is whatever FindObjectsOfType returns.
		var objectsFromLevel = FindObjectsOfType<SuperObject>();
		
		// The first pass spawns only players, so both exist before any other map object is
		// instantiated.
		foreach(var tiledObject in objectsFromLevel)
		{
			if(tiledObject.m_TiledName == "Player 01"){
				// A player spawns when no stats exist yet (null) or its stats still have lives
				// left; with lifeCount 0 the marker is ignored, and the Player 02 branch applies
				// the same rule.
				if(GameController.player01Stats == null || (GameController.player01Stats != null && GameController.player01Stats.lifeCount > 0)){
					if(GameController.player01SelectedChar == 1){
						//Instatiate Player 01
						InstantiatePlayer(player01Prefab, new Vector2(tiledObject.m_X, tiledObject.m_Y), Player.PlayerNumber.One);
					}else if(GameController.player01SelectedChar == 2){
						//Instatiate Player 02
						InstantiatePlayer(player02Prefab, new Vector2(tiledObject.m_X, tiledObject.m_Y), Player.PlayerNumber.One);
					}else if(GameController.player01SelectedChar == 3){
						//Instatiate Player 03
						InstantiatePlayer(player03Prefab, new Vector2(tiledObject.m_X, tiledObject.m_Y), Player.PlayerNumber.One);
					}
				}
			}else if(tiledObject.m_TiledName == "Player 02" && GameController.twoPlayersGame){
				// Player 02 markers are ignored entirely unless GameController.twoPlayersGame is
				// set.
				if(GameController.player02Stats == null || (GameController.player02Stats != null && GameController.player02Stats.lifeCount > 0)){
					if(GameController.player02SelectedChar == 1){
						//Instatiate Player 01
						InstantiatePlayer(player01Prefab, new Vector2(tiledObject.m_X, tiledObject.m_Y), Player.PlayerNumber.Two);
					}else if(GameController.player02SelectedChar == 2){
						//Instatiate Player 02
						InstantiatePlayer(player02Prefab, new Vector2(tiledObject.m_X, tiledObject.m_Y), Player.PlayerNumber.Two);
					}else if(GameController.player02SelectedChar == 3){
						//Instatiate Player 03
						InstantiatePlayer(player03Prefab, new Vector2(tiledObject.m_X, tiledObject.m_Y), Player.PlayerNumber.Two);
					}
				}
			}
		}

		// Second pass. Two separate if-chains run on each object: the first handles Bubble Flow
		// and Clown Car, the second everything else, so a name can match one branch in each.
		// Within a chain the first match wins. A broad Contains test (Ladder, Enemy - Crab, Stage
		// 02-03 - Obstacle) therefore catches every later name holding that text, and the m_Type
		// test for moving platforms is reached only by objects that no name test took.
		foreach(var tiledObject in objectsFromLevel){
			//Bubble Flow
			if(tiledObject.m_TiledName.Contains("Bubble Flow")){
				// m_Type holds 'speed|width|height'; commas become dots and are parsed
				// invariantly, so '1,5|2|3' gives 1.5, 2 and 3. A missing part throws
				// IndexOutOfRangeException and a non-number throws FormatException, and either
				// ends Start. The values are parsed before the direction is checked.
				float[] values = new float[] {
					float.Parse(tiledObject.m_Type.Split('|')[0].Replace(",", "."), CultureInfo.InvariantCulture),
					float.Parse(tiledObject.m_Type.Split('|')[1].Replace(",", "."), CultureInfo.InvariantCulture),
					float.Parse(tiledObject.m_Type.Split('|')[2].Replace(",", "."), CultureInfo.InvariantCulture) };
				// Stays null when the name has none of the four direction suffixes, and then
				// nothing is spawned or configured.
				BubbleFlow bubbleFlow = null;

				if(tiledObject.m_TiledName.Contains(" - Up")){
					bubbleFlow = Instantiate(bubbleFlowUpPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				}else if(tiledObject.m_TiledName.Contains(" - Down")){
					bubbleFlow = Instantiate(bubbleFlowDownPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				}else if(tiledObject.m_TiledName.Contains(" - Left")){
					bubbleFlow = Instantiate(bubbleFlowLeftPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				}else if(tiledObject.m_TiledName.Contains(" - Right")){
					bubbleFlow = Instantiate(bubbleFlowRightPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				}
				
				if(bubbleFlow){
					// Scales the prefab's velocity rather than replacing it, so 1 keeps the prefab
					// speed, 2 doubles it and -1 negates it.
					bubbleFlow.targetVelocity *= values[0];
					bubbleFlow.bubbleFlowSize = new Vector2(values[1], values[2]);
				}

			}else if(tiledObject.m_TiledName.Contains("Clown Car")){
				// The name must also contain Player 01, or Player 02 in a two-player game; both
				// names spawn the same prefab.
				if(tiledObject.m_TiledName.Contains("Player 01") ||
				(tiledObject.m_TiledName.Contains("Player 02") && GameController.twoPlayersGame)){
					Instantiate(clownCarPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				}
			}

			//Collectable
			if(tiledObject.m_TiledName.Equals("Loot - Extra Life") ||
			(GameController.twoPlayersGame && tiledObject.m_TiledName.Equals("Loot - Extra Life - 2P"))){
				// A pickup is skipped only when an entry for the same scene and position carries
				// the permanent COLLECTED flag; a pickup only marked collected spawns again.
				bool instantiateExtraLife = true;
				// The position is stored in world units, the same value the loot spawns at, so
				// CollectExtraLife must be given that spawn position to find the entry.
				var el = new ExtraLifeCollected{
					sceneName = currentScene,
					position = GetRelativePosition(tiledObject.m_X, tiledObject.m_Y),
					collected = false,
					COLLECTED = false
				};

				foreach(var exl in extraLivesCollected){
					if(el.sceneName == exl.sceneName &&
					el.position == exl.position &&
					exl.COLLECTED){
						instantiateExtraLife = false;
						break;
					}
				}

				if(instantiateExtraLife){
					// Every spawn appends a fresh entry, even when unconfirmed entries for the
					// same spot remain from an earlier load; CollectExtraLife then marks all of
					// them.
					extraLivesCollected.Add(el);

					var loot = Instantiate(lootExtraLifePrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				
					if(currentScene == Globals.SceneName.Level_02_03){
						// In Level_02_03 every loot type gets a 1 by 2 box collider; the heart and
						// special loot branches apply the same resize.
						loot.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
					}
				}
			}else if(tiledObject.m_TiledName.Equals("Loot - Heart") ||
			(GameController.twoPlayersGame && tiledObject.m_TiledName.Equals("Loot - Heart - 2P"))){
				// Hearts appear only in a single-player game, whatever the marker name says.
				if(!GameController.twoPlayersGame){
					var loot = Instantiate(lootHeartPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
					
					if(currentScene == Globals.SceneName.Level_02_03){
						loot.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
					}
				}
			}else if(tiledObject.m_TiledName == "Loot - Special" ||
			(GameController.twoPlayersGame && tiledObject.m_TiledName.Equals("Loot - Special - 2P"))){
				// Special loot, like the 2P loot boxes below, has no single-player check; its 2P
				// variant appears only when twoPlayersGame is set.
				var loot = Instantiate(lootSpecialPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);

				if(currentScene == Globals.SceneName.Level_02_03){
					loot.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
				}
			}else if(tiledObject.m_TiledName == "Enemy Delimiter"){
				Instantiate(enemyDelimiterPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName == "Destructible Block 01"){
				Instantiate(destructibleBlock01Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName == "Destructible Block 02"){
				Instantiate(destructibleBlock02Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Axe Thrower")){
				Instantiate(enemyAxeThrowerPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Bone Thrower")){
				Instantiate(enemyBoneThrowerPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Bat")){
				var enemy = Instantiate(enemyBatPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				// Called after Instantiate, so the value passed is the bat's own world x position.
				enemy.SetSinStartTime(enemy.transform.position.x);
			}else if(tiledObject.m_TiledName.Contains("Enemy - Crab")){
				// The crab's placement comes from m_Type, matched exactly and case-sensitively;
				// any other type spawns no crab.
				if(tiledObject.m_Type.Equals("Ground")){
					Instantiate(enemyCrabGroundPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				}else if(tiledObject.m_Type.Equals("Roof")){
					Instantiate(enemyCrabRoofPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				}else if(tiledObject.m_Type.Equals("Wall Left")){
					Instantiate(enemyCrabWallLeftPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				}else if(tiledObject.m_Type.Equals("Wall Right")){
					Instantiate(enemyCrabWallRightPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				}
			}else if(tiledObject.m_TiledName.Equals("Enemy - Falling Bat")){
				Instantiate(enemyFallingBatPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Fish")){
				Instantiate(enemyFishPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Contains("Enemy - Frank - Phase 01")){
				var enemy = Instantiate(enemyFrankPhase01Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				// m_Type 'left' mirrors the enemy, and any other text, 'Left' included, leaves it
				// unmirrored; the prefab's own scale is overwritten with magnitude 1.
				enemy.transform.localScale = GetEnemyLocalScale(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Contains("Enemy - Frank - Phase 02")){
				var enemy = Instantiate(enemyFrankPhase02Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				enemy.transform.localScale = GetEnemyLocalScale(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Giant Penguin")){
				Instantiate(enemyGiantPenguinPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Killer Santa")){
				Instantiate(enemyKillerSantaPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Monkey")){
				Instantiate(enemyMonkeyPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Shooter 01")){
				Instantiate(enemyShooter01Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Shooter 02 (Left)") ||
			tiledObject.m_TiledName.Equals("Enemy - Shooter 02 (Right)")){
				// The (Left)/(Right) suffix in the name only selects this branch; the facing
				// itself comes from m_Type.
				var enemy = Instantiate(enemyShooter02Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				enemy.transform.localScale = GetEnemyLocalScale(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Spider")){
				Instantiate(enemySpiderPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Spider Shooter")){
				Instantiate(enemySpiderShooterPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Walker 01 (Left)") ||
			tiledObject.m_TiledName.Equals("Enemy - Walker 01 (Right)")){
				var enemy = Instantiate(enemyWalker01Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				enemy.transform.localScale = GetEnemyLocalScale(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Walker 01 - Ice (Left)") ||
			tiledObject.m_TiledName.Equals("Enemy - Walker 01 - Ice (Right)")){
				var enemy = Instantiate(enemyWalker01IcePrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				enemy.transform.localScale = GetEnemyLocalScale(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Walker 01 - Green (Left)") ||
			tiledObject.m_TiledName.Equals("Enemy - Walker 01 - Green (Right)")){
				var enemy = Instantiate(enemyWalker01GreenPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				enemy.transform.localScale = GetEnemyLocalScale(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Walker 01 - Yellow (Left)") ||
			tiledObject.m_TiledName.Equals("Enemy - Walker 01 - Yellow (Right)")){
				var enemy = Instantiate(enemyWalker01YellowPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				enemy.transform.localScale = GetEnemyLocalScale(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Walker 01 - Vampire")){
				// The Vampire, Clown and Pig walkers each have a single name; their facing
				// likewise comes from m_Type.
				var enemy = Instantiate(enemyWalker01VampirePrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				enemy.transform.localScale = GetEnemyLocalScale(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Walker 02 (Left)") ||
			tiledObject.m_TiledName.Equals("Enemy - Walker 02 (Right)")){
				var enemy = Instantiate(enemyWalker02Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				enemy.transform.localScale = GetEnemyLocalScale(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Walker 01 - Clown")){
				var enemy = Instantiate(enemyWalker01ClownPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				enemy.transform.localScale = GetEnemyLocalScale(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Equals("Enemy - Walker 01 - Pig")){
				var enemy = Instantiate(enemyWalker01PigPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				enemy.transform.localScale = GetEnemyLocalScale(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Equals("Enemy Spawner - Flying Skull")){
				Instantiate(enemySpawnerFlyingSkullPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy Spawner - Flying Skull (Bat)")){
				Instantiate(enemySpawnerFlyingSkullBatPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy Spawner - Flying Skull (Clown)")){
				Instantiate(enemySpawnerFlyingSkullClownPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Enemy Spawner - Parrot")){
				Instantiate(enemySpawnerParrotPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Contains("Ladder")){
				var ladder = Instantiate(ladder01Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				// Any ladder name containing '(Auto Detach)' sets dettachFromTop; other ladder
				// names leave it false.
				ladder.dettachFromTop = tiledObject.m_TiledName.Contains("(Auto Detach)");
				// int.Parse uses the current culture and accepts only a whole number, so '4' works
				// while '4,5' or '4.5' throws and ends Start.
				ladder.ladderHeight = int.Parse(tiledObject.m_Type);
			}else if(tiledObject.m_TiledName.Equals("LootBox - Bullet Type 02") ||
			(GameController.twoPlayersGame && tiledObject.m_TiledName.Equals("LootBox - Bullet Type 02 - 2P"))){
				Instantiate(lootBoxBulletType02Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("LootBox - Bullet Type 03") ||
			(GameController.twoPlayersGame && tiledObject.m_TiledName.Equals("LootBox - Bullet Type 03 - 2P"))){
				Instantiate(lootBoxBulletType03Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("LootBox - Bullet Type 04") ||
			(GameController.twoPlayersGame && tiledObject.m_TiledName.Equals("LootBox - Bullet Type 04 - 2P"))){
				Instantiate(lootBoxBulletType04Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("LootBox - Bullet Type 05") ||
			(GameController.twoPlayersGame && tiledObject.m_TiledName.Equals("LootBox - Bullet Type 05 - 2P"))){
				Instantiate(lootBoxBulletType05Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_Type.StartsWith("mp")){	// Moving Platform
				string[] startTypeParts = tiledObject.m_Type.Split('_');
				if(startTypeParts.Length == 4 && startTypeParts[2] == "start"){
					//Player 01
					var mp01 = Instantiate(movingPlatform01Player01Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
					// For example, a type whose fourth part is '2,5' gives speed 2.5.
					mp01.speed = float.Parse(startTypeParts[3].Replace(",", "."), CultureInfo.InvariantCulture);

					// Searches all map objects for the finish marker whose first two parts equal
					// the start's. The first match wins, and without one localWaypoints[1] keeps
					// its prefab value.
					foreach (SuperObject tiledObject_02 in objectsFromLevel)
					{
						string[] finishTypeParts = tiledObject_02.m_Type.Split('_');
						if(finishTypeParts.Length == 3 && startTypeParts[0] == finishTypeParts[0] && startTypeParts[1] == finishTypeParts[1] && finishTypeParts[2] == "finish"){
							// The waypoint is local, so it is the finish-minus-start offset run
							// through GetRelativePosition: start (32,48) and finish (96,16) give
							// (64,-32) and then (4,2), four units right and two up. The prefab's
							// localWaypoints must have an index 1.
							mp01.localWaypoints[1] = GetRelativePosition(tiledObject_02.m_X - tiledObject.m_X, tiledObject_02.m_Y - tiledObject.m_Y);
							break;
						}
					}
				}
			}else if(tiledObject.m_TiledName.Equals("Platform Elevator 01")){
				// The sign of m_Type picks the direction and its size the distance: '3' moves down
				// 3, '-2,5' moves up 2.5, and '0' counts as Up with distance 0.
				float moveDistance = float.Parse(tiledObject.m_Type.Replace(",","."), CultureInfo.InvariantCulture);

				var platformElevator = Instantiate(platformElevator01Player01Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y) + Vector2.up * 0.00001f, Quaternion.identity);
				platformElevator.moveDirection = (moveDistance > 0 ? PlatformElevator.MoveDirection.Down : PlatformElevator.MoveDirection.Up);
				platformElevator.moveDistance = Mathf.Abs(moveDistance);
			}else if(tiledObject.m_TiledName.Equals("Rotating Platform 01")){
				// m_Type is 'rotateAmount|startAngle': '90|45' spawns the platform turned 45
				// degrees about z with rotateAmount 90. Rotating Platform 02 reads the same
				// format.
				float[] values = new float[] {
					float.Parse(tiledObject.m_Type.Split('|')[0].Replace(",", "."), CultureInfo.InvariantCulture),
					float.Parse(tiledObject.m_Type.Split('|')[1].Replace(",", "."), CultureInfo.InvariantCulture) };

				var rotatingPlatform01 = Instantiate(rotatingPlatform01Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y),
				Quaternion.Euler(0, 0, values[1]));
				rotatingPlatform01.rotateAmount = values[0];
			}else if(tiledObject.m_TiledName.Equals("Rotating Platform 02")){
				float[] values = new float[] {
					float.Parse(tiledObject.m_Type.Split('|')[0].Replace(",", "."), CultureInfo.InvariantCulture),
					float.Parse(tiledObject.m_Type.Split('|')[1].Replace(",", "."), CultureInfo.InvariantCulture) };
				
				var rotatingPlatform02 = Instantiate(rotatingPlatform02Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.Euler(0, 0, values[1]));
				rotatingPlatform02.rotateAmount = values[0];
			}else if(tiledObject.m_TiledName.Equals("Unstable Platform 01")){
				Instantiate(unstablePlatform01Player01Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Unstable Platform - Tree Trunk")){
				// With a single Vector2 argument this resolves to the private overload, which
				// spawns at once; the public two-argument coroutine is for delayed spawns.
				InstantiateUnstablePlatformTreeTrunk(new Vector2(tiledObject.m_X, tiledObject.m_Y));
			}else if(tiledObject.m_TiledName.Equals("Spring")){
				var spring = Instantiate(springPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				// m_Type is a single number for jumpVelocity, with a comma accepted as the decimal
				// separator.
				spring.jumpVelocity = float.Parse(tiledObject.m_Type.Replace(",", "."), CultureInfo.InvariantCulture);
			}else if(tiledObject.m_TiledName.Contains("Stage 02-03 - Obstacle")){
				if(tiledObject.m_TiledName.Equals("Stage 02-03 - Obstacle 01")){
					var obstacle = Instantiate(stage0203Obstacle01Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
					// An exact float comparison of the spawned world y against -14. A marker at
					// map y 224 gives 224 / -16 = -14 exactly, which moves the obstacle onto the
					// Ground sorting layer at order 0; any other y keeps the prefab's sorting.
					if(obstacle.transform.position.y == -14){
						var sprtRndr = obstacle.GetComponent<SpriteRenderer>();
						sprtRndr.sortingLayerName = "Ground";
						sprtRndr.sortingOrder = 0;
					}
				}else if(tiledObject.m_TiledName.Equals("Stage 02-03 - Obstacle 02")){
					var obstacle = Instantiate(stage0203Obstacle02Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
					if(obstacle.transform.position.y == -14){
						var sprtRndr = obstacle.GetComponent<SpriteRenderer>();
						sprtRndr.sortingLayerName = "Ground";
						sprtRndr.sortingOrder = 0;
					}
				}else if(tiledObject.m_TiledName.Equals("Stage 02-03 - Obstacle 03")){
					Instantiate(stage0203Obstacle03Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				}
			}else if(tiledObject.m_TiledName.Equals("Trap - Falling Block")){
				Instantiate(trapFallingBlockPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Trap - Falling Chandelier")){
				// The marker y is increased by 16 before conversion, so the chandelier sits one
				// world unit lower than the marker: y 32 gives -3 instead of -2.
				Instantiate(trapFallingChandelierPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y + 16), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Trap - Falling Clown Box")){
				Instantiate(trapFallingClownBoxPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Trap - Falling Spike Mace")){
				Instantiate(trapFallingSpikeMacePrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Trap - Falling Tower")){
				Instantiate(trapFallingTowerPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Contains("Trap Flamethrower Horizontal")){
				// m_Type is 'direction|timeToActivate|timeToTrigger'; 'left|1,5|3' mirrors the
				// flamethrower and sets 1.5 and 3. The direction goes through GetEnemyLocalScale,
				// so only lowercase 'left' mirrors it.
				var dir_timeToActivate_timeToTrigger = tiledObject.m_Type.Split('|');
				string direction = dir_timeToActivate_timeToTrigger[0];
				float timeToActivate = float.Parse(dir_timeToActivate_timeToTrigger[1].Replace(",", "."), CultureInfo.InvariantCulture);
				float timeToTrigger = float.Parse(dir_timeToActivate_timeToTrigger[2].Replace(",", "."), CultureInfo.InvariantCulture);

				var trapFlame = Instantiate(trapFlameThrowerHorizontalPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				trapFlame.transform.localScale = GetEnemyLocalScale(direction);
				trapFlame.timeToActivate = timeToActivate;
				trapFlame.timeToTrigger = timeToTrigger;
			}else if(tiledObject.m_TiledName.Equals("Trap - Fireball")){
				// The fireball and spike traps split m_Type on ';', not '|': '2;1,5;-8' gives
				// timeToActivate 2, timeBetweenJumps 1.5 and splashEffectYPosition -8.
				float[] values = new float[] {
					float.Parse(tiledObject.m_Type.Split(';')[0].Replace(",", "."), CultureInfo.InvariantCulture),
					float.Parse(tiledObject.m_Type.Split(';')[1].Replace(",", "."), CultureInfo.InvariantCulture),
					float.Parse(tiledObject.m_Type.Split(';')[2].Replace(",", "."), CultureInfo.InvariantCulture) };
				
				var fireball = Instantiate(trapFireballPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				fireball.timeToActivate = values[0];
				fireball.timeBetweenJumps = values[1];
				fireball.splashEffectYPosition = values[2];
			}else if(tiledObject.m_TiledName.Contains("Trap - Gargoyle")){
				// The gargoyle, lion gargoyle and mask traps share the layout
				// 'direction|timeToActivate|timeBetweenShots', each with its own prefab.
				var dir_timeToActivate_timeBetweenShots = tiledObject.m_Type.Split('|');
				string direction = dir_timeToActivate_timeBetweenShots[0];
				float timeToActivate = float.Parse(dir_timeToActivate_timeBetweenShots[1].Replace(",", "."), CultureInfo.InvariantCulture);
				float timeBetweenShots = float.Parse(dir_timeToActivate_timeBetweenShots[2].Replace(",", "."), CultureInfo.InvariantCulture);

				var trapGargoyle = Instantiate(trapGargoylePrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				trapGargoyle.transform.localScale = GetEnemyLocalScale(direction);
				trapGargoyle.timeToActivate = timeToActivate;
				trapGargoyle.timeBetweenShots = timeBetweenShots;
			}else if(tiledObject.m_TiledName.Contains("Trap - Lion Gargoyle")){
				var dir_timeToActivate_timeBetweenShots = tiledObject.m_Type.Split('|');
				string direction = dir_timeToActivate_timeBetweenShots[0];
				float timeToActivate = float.Parse(dir_timeToActivate_timeBetweenShots[1].Replace(",", "."), CultureInfo.InvariantCulture);
				float timeBetweenShots = float.Parse(dir_timeToActivate_timeBetweenShots[2].Replace(",", "."), CultureInfo.InvariantCulture);

				var trapGargoyle = Instantiate(trapLionGargoylePrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				trapGargoyle.transform.localScale = GetEnemyLocalScale(direction);
				trapGargoyle.timeToActivate = timeToActivate;
				trapGargoyle.timeBetweenShots = timeBetweenShots;
			}else if(tiledObject.m_TiledName.Contains("Trap - Mask")){
				var dir_timeToActivate_timeBetweenShots = tiledObject.m_Type.Split('|');
				string direction = dir_timeToActivate_timeBetweenShots[0];
				float timeToActivate = float.Parse(dir_timeToActivate_timeBetweenShots[1].Replace(",", "."), CultureInfo.InvariantCulture);
				float timeBetweenShots = float.Parse(dir_timeToActivate_timeBetweenShots[2].Replace(",", "."), CultureInfo.InvariantCulture);

				var trapGargoyle = Instantiate(trapMaskPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				trapGargoyle.transform.localScale = GetEnemyLocalScale(direction);
				trapGargoyle.timeToActivate = timeToActivate;
				trapGargoyle.timeBetweenShots = timeBetweenShots;
			}else if(tiledObject.m_TiledName.Equals("Trap - Spike")){
				// The layout is 'timeToActivate;timeToShow;timeToHide'. The Spike Shooter test
				// that follows still matches, because 'Trap - Spike Shooter' does not equal 'Trap
				// - Spike'.
				float[] values = new float[] {
					float.Parse(tiledObject.m_Type.Split(';')[0].Replace(",", "."), CultureInfo.InvariantCulture),
					float.Parse(tiledObject.m_Type.Split(';')[1].Replace(",", "."), CultureInfo.InvariantCulture),
					float.Parse(tiledObject.m_Type.Split(';')[2].Replace(",", "."), CultureInfo.InvariantCulture) };
				
				var trapSpike = Instantiate(trapSpikePrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				trapSpike.timeToActivate = values[0];
				trapSpike.timeToShow = values[1];
				trapSpike.timeToHide = values[2];
			}else if(tiledObject.m_TiledName.Contains("Trap - Spike Shooter")){
				var spikeShooter = Instantiate(trapSpikeShooterPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				// Only the exact type 'up' keeps the shooter upright; anything else flips it
				// vertically with y scale -1.
				spikeShooter.transform.localScale = new Vector3(1, (tiledObject.m_Type == "up" ? 1 : -1), 1);
			}else if(tiledObject.m_TiledName.Equals("Water Trigger")){
				var water = Instantiate(waterTriggerPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
				// m_Type sets only the x scale, so '10' stretches the trigger to ten times its
				// unscaled width while y and z keep the prefab values.
				water.transform.localScale = new Vector3(float.Parse(tiledObject.m_Type.Replace(",", "."), CultureInfo.InvariantCulture), water.transform.localScale.y, water.transform.localScale.z);
			}else if(tiledObject.m_TiledName.Equals("Wick Path - Corner 11")){
				Instantiate(wickPathCorner11Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Wick Path - Corner 13")){
				Instantiate(wickPathCorner13Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Wick Path - Corner 31")){
				Instantiate(wickPathCorner31Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Wick Path - Corner 33")){
				Instantiate(wickPathCorner33Prefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Wick Path - Horizontal")){
				Instantiate(wickPathHorizontalPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Wick Path - Vertical")){
				Instantiate(wickPathVerticalPrefab, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity);
			}else if(tiledObject.m_TiledName.Equals("Generic Game Object 01")){
				// With the field at Both the object always spawns; otherwise it spawns only when
				// the field equals GameController.gameMode.
				if(gameModeToInstantiateGenericGameObjects == GameController.gameMode ||
				gameModeToInstantiateGenericGameObjects == GameController.GameMode.Both){
					// Recorded in the public static list, so other code can reach this scene's
					// generic objects after Start.
					genericGameObjects01.Add(Instantiate(genericGameObject01, GetRelativePosition(tiledObject.m_X, tiledObject.m_Y), Quaternion.identity));
				}
			}
		}
	}

	/// <summary>
	/// Receives raw map coordinates, unlike the Instantiate calls in Start, and converts them
	/// itself with GetRelativePosition before copying this spawner's inspector settings onto the
	/// new player.
	/// </summary>
	void InstantiatePlayer(Player playerPrefab, Vector2 position, Player.PlayerNumber playerNumber){
		var player = Instantiate(playerPrefab, GetRelativePosition(position.x, position.y), Quaternion.identity);
		player.playerNumber = playerNumber;
		player.checkForSmash = checkForSmash;
		player.isSwimming = startSwimming;

		// Either choice overwrites the prefab's scale with magnitude 1, and x -1 mirrors the
		// player.
		if(playerFacingDirection == PlayerFacingDirection.Left){
			player.transform.localScale = new Vector3(-1, 1, 1);
		}else if(playerFacingDirection == PlayerFacingDirection.Right){
			player.transform.localScale = new Vector3(1, 1, 1);
		}

		if(startSwimming){
			// Requires the player prefab's bubbleSpawner to be set whenever startSwimming is true.
			player.bubbleSpawner.Activate();
		}
	}

	/// <summary>
	/// Converts Tiled map coordinates to world units by dividing both by 16 and negating y, since
	/// the map's y grows downward: (32, 48) becomes (2, -3). The Vector3 built here is narrowed to
	/// a Vector2 on return, which drops z.
	/// </summary>
	Vector2 GetRelativePosition(float x, float y){
		return new Vector3(x / 16, y / -16, 0);
	}

	/// <summary>
	/// Returns x scale -1 only for the exact lowercase string 'left'; 'right', 'Left', empty text
	/// and anything else give 1.
	/// </summary>
	Vector3 GetEnemyLocalScale(string direction){
		return new Vector3((direction == "left" ? -1 : 1), 1, 1);
	}

	/// <summary>
	/// A coroutine, so it must be run with StartCoroutine: calling it directly only creates the
	/// iterator and spawns nothing. After timeDelay seconds of scaled time it spawns a tree-trunk
	/// platform at spawnPosition, given in map coordinates like a Tiled marker.
	/// </summary>
	public IEnumerator InstantiateUnstablePlatformTreeTrunk(Vector2 spawnPosition, float timeDelay){
		yield return new WaitForSeconds(timeDelay);
		InstantiateUnstablePlatformTreeTrunk(spawnPosition);
	}

	void InstantiateUnstablePlatformTreeTrunk(Vector2 spawnPosition){
		Instantiate(unstablePlatformTreeTrunkPlayer01Prefab, GetRelativePosition(spawnPosition.x, spawnPosition.y), Quaternion.identity);
	}

	/// <summary>
	/// Marks every entry of the current scene at this world position as picked up without making
	/// the mark permanent. Entries of other scenes are untouched, and a position that matches
	/// nothing changes nothing.
	/// </summary>
	public void CollectExtraLife(Vector2 position){
		foreach(var el in extraLivesCollected){
			if(el.sceneName == currentScene && el.position == position){
				el.collected = true;
			}
		}
	}

	/// <summary>
	/// Promotes each picked-up entry, in every scene, to the permanent COLLECTED flag that Start
	/// checks before spawning an extra life.
	/// </summary>
	public void COLLECTExtraLives(){
		foreach(var el in extraLivesCollected){
			if(el.collected){
				el.COLLECTED = true;
			}
		}
	}

	/// <summary>
	/// Drops every entry not made permanent, including those marked only collected; walking
	/// backwards keeps RemoveAt from shifting entries still to be checked.
	/// </summary>
	public void RemoveNotCollectedExtraLife(){
		for (int i = extraLivesCollected.Count - 1; i >= 0; i--) {
			if(!extraLivesCollected[i].COLLECTED){
				extraLivesCollected.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// One extra life known to the spawner. collected is the tentative mark set by
	/// CollectExtraLife, COLLECTED is the permanent one set by COLLECTExtraLives, and only
	/// COLLECTED stops the pickup from spawning again. It is a class, so setting a flag inside a
	/// foreach changes the entry stored in the list.
	/// </summary>
	public class ExtraLifeCollected {
		public Globals.SceneName sceneName;
		public Vector2 position;
		public bool collected;
		public bool COLLECTED;
	}

	/// <summary>
	/// The explosion helpers spawn at the given world position as is; no GetRelativePosition
	/// conversion is applied.
	/// </summary>
	public void InstantiateExplosion16x16(Vector3 position){
		Instantiate(explosion16x16Prefab, position, Quaternion.identity);
	}
	
	public void InstantiateExplosion32x32(Vector3 position){
		Instantiate(explosion32x32Prefab, position, Quaternion.identity);
	}

	/// <summary>
	/// With the defaults the fragment gets a zero trail direction and speed 0. Both values are set
	/// after Instantiate returns, so the fragment's Awake sees the prefab values.
	/// </summary>
	public void InstantiateExplosion16x16Fragment01(Vector3 position, Vector2 trailDirection = default(Vector2), float trailMoveSpeed = 0){
		var explosion = Instantiate(explosion16x16Fragment01Prefab, position, Quaternion.identity);
		explosion.trailDirection = trailDirection;
		explosion.trailMoveSpeed = trailMoveSpeed;
	}
}
