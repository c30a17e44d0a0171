using System;
using System.Reflection;
using SuperTiled2Unity;
using UnityEngine;

/// <summary>
/// The plain levels: a floor with a pit of water and a pit of death, a few platforms, a ladder, a
/// spring and the Tiled markers ObjectSpawner reads, with GameController, the HUD, the pause menu
/// and the game over screens. Every Level_XX_YY is built this way unless a stage builder (the
/// stage hooks, which run after this one) registers its own for it.
/// </summary>
public static partial class Scenes
{
	static readonly int ground = LayerMask.GetMask("Ground");
	static readonly int players = LayerMask.GetMask("Player 01", "Player 02");

	static partial void Levels()
	{
		foreach (string name in Enum.GetNames(typeof(Globals.SceneName)))
		{
			if (name.StartsWith("Level_") && !builders.ContainsKey(name))
			{
				builders[name] = () => Level(name);
			}
		}
	}

	/// <summary>
	/// Builds the level and returns its GameController, whose sceneToLoad is the next level.
	/// </summary>
	public static GameController Level(string sceneName)
	{
		Player player = PlayerPrefab<Player>("Player");
		GameController gameController = LevelFrame(sceneName, player);

		// The ground: a floor with a gap that the spring before it leaps, and past its left end a pit
		// of water, walled low on its far side, beyond which lies a fall to death.
		Solid("Floor", null, 9f, -1f, 42f, 2f, LayerMask.NameToLayer("Ground"));
		Solid("Floor", null, 56f, -1f, 48f, 2f, LayerMask.NameToLayer("Ground"));
		Solid("Pit Floor", null, -17f, -7f, 10f, 2f, LayerMask.NameToLayer("Ground"));
		Solid("Wall", null, -22.5f, -3.75f, 1f, 4.5f, LayerMask.NameToLayer("Ground"));
		Solid("Death", null, 0f, -14f, 300f, 2f, 0, "Death", true);
		Solid("Platform", null, 16f, 3.75f, 6f, 0.5f, LayerMask.NameToLayer("Platform"), "Through");
		Solid("Platform", null, 24f, 2.75f, 4f, 0.5f, LayerMask.NameToLayer("Ground"));
		Solid("Wall", null, 81f, 5f, 2f, 10f, LayerMask.NameToLayer("Ground"));

		ObjectSpawner spawner = Add<ObjectSpawner>("Object Spawner");
		spawner.player01Prefab = spawner.player02Prefab = spawner.player03Prefab = player;
		Marker("Player 01", "", 2f, 0f);
		Marker("Player 02", "", 3f, 0f);

		Collectable ammo = Pickup("Loot - Bullet Type 02", Collectable.CollectableType.BulletType02, 50);
		spawner.lootSpecialPrefab = Pickup("Loot - Special", Collectable.CollectableType.PlayerSubWeapon, 5);
		spawner.lootHeartPrefab = Pickup("Loot - Heart", Collectable.CollectableType.Health, 1);
		spawner.lootExtraLifePrefab = Pickup("Loot - Extra Life", Collectable.CollectableType.ExtraLife, 1);
		Marker("Loot - Special", "", 5f, 0.5f);
		Marker("Loot - Heart", "", 7f, 0.5f);
		Marker("Loot - Extra Life", "", 9f, 0.5f);

		spawner.lootBoxBulletType02Prefab = Body<LootBox>("Loot Box", 0f, 1f, 1f, LayerMask.NameToLayer("Destructible"), "Destructible", false);
		spawner.lootBoxBulletType02Prefab.lootToSpawn = ammo;
		spawner.lootBoxBulletType02Prefab.destroyAnimation = Prefab<LootBoxDestroy>("Loot Box Destroy");
		Clip(spawner.lootBoxBulletType02Prefab.destroyAnimation, "Destroy", 0.5f, (0.1f, "SpawnLoot"), (0.4f, "Destroy"));
		Marker("LootBox - Bullet Type 02", "", -4f, 1f);
		spawner.destructibleBlock01Prefab = Body<Destructible>("Destructible Block", 0f, 1f, 1f, LayerMask.NameToLayer("Destructible"), "Destructible", false);
		spawner.destructibleBlock01Prefab.sprites.Add(null);
		Marker("Destructible Block 01", "", -7f, 1f);

		spawner.springPrefab = Body<Spring>("Spring", 0.25f, 1f, 0.5f, 0, "Spring");
		spawner.springPrefab.animator = Clip(spawner.springPrefab, "Idle", 1f);
		spawner.springPrefab.animator.AddState("Jump", 0.25f);
		spawner.springPrefab.animator.AddTransition("Jump", "Jump");
		Marker("Spring", "32", 28f, 0f);

		spawner.ladder01Prefab = Body<Ladder>("Ladder", 0f, 1f, 1f, 0, "Ladder");
		spawner.ladder01Prefab.topPosition = Add<Transform>("Top", spawner.ladder01Prefab.transform);
		spawner.ladder01Prefab.bottomPosition = Add<Transform>("Bottom", spawner.ladder01Prefab.transform);
		Marker("Ladder", "4", 14f, 0f);

		spawner.waterTriggerPrefab = Body<Transform>("Water Trigger", 0f, 1f, 5f, LayerMask.NameToLayer("Water"), "Water Trigger").gameObject;
		Marker("Water Trigger", "10", -17f, -3.5f);

		Enemies(spawner);

		spawner.trapSpikePrefab = Body<TrapSpike>("Trap - Spike", 0.25f, 1f, 0.5f, LayerMask.NameToLayer("Trap"), "Trap");
		Clip(spawner.trapSpikePrefab, "Hidden", 1f, (0f, "SetStateToHidden"));
		spawner.trapSpikePrefab.GetComponent<Animator>().AddState("Show", 1f, (0f, "SetStateToVisible"), (0f, "PlaySpikeSound"));
		spawner.trapSpikePrefab.GetComponent<Animator>().AddTransition("Show", "Show");
		spawner.trapSpikePrefab.GetComponent<Animator>().AddTransition("Hide", "Hidden");
		Marker("Trap - Spike", "0;1;1", 24f, 3f);

		InfoSign(56f);
		Solid("Level Exit", null, 64f, 2f, 1f, 4f, 0, "Level Exit", true);
		return gameController;
	}

	/// <summary>
	/// What every level and arena holds: the user interface with the game over screens, the camera
	/// (starting over the centre given) following the players with its Activator and the HUD, and the
	/// GameController with the pause menu, the player prefab it respawns and the next level to load.
	/// </summary>
	static GameController LevelFrame(string sceneName, Player player, Vector2 centre = default)
	{
		UserInterface ui = Common();
		ui.gameOverPrefab = GameOverScreen();
		ui.gameOverContinuePrefab = ContinueScreen();
		Transform camera = Camera.main.transform;
		camera.position = new Vector3(centre.x, centre.y, camera.position.z);
		camera.gameObject.AddComponent<CameraFollow>();
		Solid("Activator", camera, 0f, 0f, 32f, 20f, 0, "Activator", true);
		Hud(camera);
		Add<ColorScheme>("Color Scheme");

		Globals.SceneName scene = (Globals.SceneName)Enum.Parse(typeof(Globals.SceneName), sceneName);
		GameController gameController = Add<GameController>("Game Controller");
		gameController.currentScene = scene;
		gameController.sceneToLoad = Array.Find((Globals.SceneName[])Enum.GetValues(typeof(Globals.SceneName)), next => next > scene && next.ToString().StartsWith("Level_"));
		gameController.menuPausePrefab = PauseMenu();
		gameController.playerChar01Prefab = gameController.playerChar02Prefab = gameController.playerChar03Prefab = player;
		return gameController;
	}

	/// <summary>
	/// One enemy of each family: walkers (one shoots), a flyer and a fish in the water.
	/// </summary>
	static void Enemies(ObjectSpawner spawner)
	{
		spawner.enemyWalker01Prefab = Foe<EnemyWalker01>("Enemy - Walker 01", 1f, 1.5f);
		spawner.enemyWalker01Prefab.gravityEnabled = true;
		spawner.enemyWalker01Prefab.collisionMask = spawner.enemyWalker01Prefab.GetComponent<Controller2D>().collisionMask = ground;
		Marker("Enemy - Walker 01 (Left)", "left", 34f, 0f);

		spawner.enemyWalker02Prefab = Foe<EnemyWalker02>("Enemy - Walker 02", 1f, 1.5f);
		spawner.enemyWalker02Prefab.gravityEnabled = true;
		spawner.enemyWalker02Prefab.collisionMask = spawner.enemyWalker02Prefab.GetComponent<Controller2D>().collisionMask = ground;
		spawner.enemyWalker02Prefab.timeBetweenShots = 2f;
		spawner.enemyWalker02Prefab.bulletSpawnPositionOffset = new Vector2(0.5f, 1f);
		spawner.enemyWalker02Prefab.bulletFirePrefab = Prefab<SpriteRenderer>("Enemy Bullet Fire").gameObject;
		spawner.enemyWalker02Prefab.bulletPrefab = EnemyShot(ground | players);
		Marker("Enemy - Walker 02 (Left)", "left", 44f, 0f);

		spawner.enemyBatPrefab = Foe<EnemyBat>("Enemy - Bat", 1f, 1f);
		spawner.enemyBatPrefab.sineWave = Add<PingPong>("Sprite", spawner.enemyBatPrefab.transform);
		Marker("Enemy - Bat", "", 38f, 3f);

		spawner.enemyFishPrefab = Foe<EnemyFish>("Enemy - Fish", 1f, 1f);
		spawner.enemyFishPrefab.spriteRenderer.gameObject.AddComponent<Animator>();
		spawner.enemyFishPrefab.moveSpeedPatrol = 2f;
		spawner.enemyFishPrefab.moveSpeedAttack = 6f;
		spawner.enemyFishPrefab.raycastDistance = 6f;
		spawner.enemyFishPrefab.timeBetweenRaycasts = 0.5f;
		spawner.enemyFishPrefab.raycastMask = ground | players;
		Marker("Enemy - Fish", "", -17f, -4f);
	}

	/// <summary>
	/// An enemy prefab: a trigger box tagged Enemy that moves, hurts once the camera's Activator
	/// reaches it and takes four shots.
	/// </summary>
	static T Foe<T>(string name, float width, float height) where T : Enemy
	{
		T enemy = Prefab<T>(name);
		enemy.tag = "Enemy";
		enemy.gameObject.layer = LayerMask.NameToLayer("Enemy");
		enemy.canMove = true;
		Box(enemy, width, height, height / 2f);
		enemy.spriteRenderer = Add<SpriteRenderer>("Sprite", enemy.transform);
		return enemy;
	}

	/// <summary>
	/// The player on foot, as T (a Player, or 02-03's PlayerPenguim). The three characters share one
	/// prefab: the selected character picks the special attack.
	/// </summary>
	static T PlayerPrefab<T>(string name) where T : Player
	{
		T player = PlayerBody<T>(name, 0.75f, 2f);
		player.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 1f);
		player.gameObject.AddComponent<Controller2D>().collisionMask = ground | LayerMask.GetMask("Platform");
		player.animator = player.gameObject.AddComponent<Animator>();
		player.upperBodySpriteRenderer = Add<SpriteRenderer>("Upper Body", player.transform);
		player.upperBodyAnimator = player.upperBodySpriteRenderer.gameObject.AddComponent<Animator>();
		player.bubbleSpawner = Add<BubbleSpawner>("Bubble Spawner", player.transform);
		player.ladderIdleSprites.Add(null);
		player.ladderAttackSprites.Add(null);
		player.dustJump = player.dustLand = Prefab<ParticleSystem>("Dust");
		player.jumpBufferTime = player.jumpGraceTime = 0.1f;
		player.damageRecoil = new Vector2(6f, 10f);
		player.bulletSpawnPosition0Degress = player.bulletSpawnPositionLadder = new Vector2(1f, 1.25f);
		player.bulletSpawnPosition45Degress = new Vector2(0.75f, 2f);
		player.bulletSpawnPosition90Degress = new Vector2(0f, 2.25f);
		player.bulletSpawnPosition315Degress = new Vector2(0.75f, 0.5f);
		player.bulletSpawnPositionCrouched = player.bulletSpawnPositionSwimming = new Vector2(1f, 0.75f);
		Arms(player);

		player.player01SpecialPrefab = Body<PlayerGrenade>("Grenade", 0f, 0.5f, 0.5f, 0, "Player Grenade");
		player.player01SpecialPrefab.throwForce = 12f;
		player.player01SpecialPrefab.explosionImpactPrefab = Prefab<ExplosionImpact>("Grenade Impact");
		player.player01SpecialPrefab.explosionImpactPrefab.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;

		player.playerDeathNormalPrefab = Prefab<PlayerDeath>("Player Death");
		player.playerDeathNormalPrefab.spriteRenderer = player.playerDeathNormalPrefab.gameObject.AddComponent<SpriteRenderer>();
		player.playerDeathNormalPrefab.controller = player.playerDeathNormalPrefab.gameObject.AddComponent<Controller2D>();
		player.playerDeathNormalPrefab.controller.collisionMask = ground;
		return player;
	}

	/// <summary>
	/// What every player prefab holds, on foot, on the broom or in the car: the Player tag and player
	/// one's layer, the keyboard's input, its box and sprite, and the plain shot.
	/// </summary>
	static T PlayerBody<T>(string name, float width, float height) where T : Player
	{
		T player = Prefab<T>(name);
		player.tag = "Player";
		player.gameObject.layer = LayerMask.NameToLayer("Player 01");
		player.gameObject.AddComponent<PlayerInput>();
		player.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		player.spriteRenderer = player.gameObject.AddComponent<SpriteRenderer>();
		player.timeBetweenType01Shots = 0.125f;
		player.bulletType01Prefab = Bullet("Bullet", PlayerBullet.BulletType.Type01);
		return player;
	}

	/// <summary>
	/// The fan shot, and the specials of the second and third characters.
	/// </summary>
	static void Arms(Player player)
	{
		player.timeBetweenType02Shots = 0.25f;
		player.bulletType02Prefab = Bullet("Bullet Fan", PlayerBullet.BulletType.Type02);
		player.player02SpecialPrefab = Special("Piercing Shot");
		player.player03SpecialPrefab = Special("Vampire Bat");
	}

	static PlayerBullet Bullet(string name, PlayerBullet.BulletType bulletType)
	{
		PlayerBullet bullet = Body<PlayerBullet>(name, 0f, 0.25f, 0.25f, 0, "Player Bullet");
		bullet.bulletType = bulletType;
		bullet.spriteRenderer = Add<SpriteRenderer>("Sprite", bullet.transform);
		bullet.mainCollisionMask = ground | LayerMask.GetMask("Enemy", "Destructible");
		return bullet;
	}

	static PlayerBullet2 Special(string name)
	{
		PlayerBullet2 special = Body<PlayerBullet2>(name, 0f, 1f, 1f, 0, "Player Bullet");
		special.spriteRenderer = Add<SpriteRenderer>("Sprite", special.transform);
		special.moveSpeed = 15f;
		special.damage = 2f;
		return special;
	}

	static Collectable Pickup(string name, Collectable.CollectableType collectableType, float amount)
	{
		Collectable pickup = Body<Collectable>(name, 0f, 1f, 1f, 0, "Collectable");
		pickup.collectableType = collectableType;
		pickup.collectableAmount = amount;
		return pickup;
	}

	/// <summary>
	/// A box collider (x, y its centre): ground or a trigger.
	/// </summary>
	static BoxCollider2D Solid(string name, Transform parent, float x, float y, float width, float height, int layer, string tag = "Untagged", bool trigger = false)
	{
		BoxCollider2D box = Add<BoxCollider2D>(name, parent);
		box.gameObject.AddComponent<SpriteRenderer>();
		box.transform.localPosition = new Vector3(x, y, 0f);
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		box.gameObject.layer = layer;
		box.tag = tag;
		return box;
	}

	/// <summary>
	/// A prefab holding T on a box collider (y its centre), inactive as prefabs are.
	/// </summary>
	static T Body<T>(string name, float y, float width, float height, int layer, string tag, bool trigger = true) where T : Component
	{
		T body = Solid(name, null, 0f, y, width, height, layer, tag, trigger).gameObject.AddComponent<T>();
		body.gameObject.SetActive(false);
		return body;
	}

	/// <summary>
	/// A Tiled map object at a world position (the map counts pixels, 16 a unit, y down).
	/// </summary>
	static void Marker(string tiledName, string type, float x, float y)
	{
		SuperObject marker = Add<SuperObject>(tiledName);
		marker.m_TiledName = tiledName;
		marker.m_Type = type;
		marker.m_X = x * 16f;
		marker.m_Y = -y * 16f;
	}

	/// <summary>
	/// Gives the object an Animator whose first state is the clip named, with its events.
	/// </summary>
	static Animator Clip(Component holder, string state, float length, params (float time, string method)[] events)
	{
		Animator animator = holder.GetComponent<Animator>() ?? holder.gameObject.AddComponent<Animator>();
		animator.AddState(state, length, events);
		return animator;
	}

	/// <summary>
	/// A text, named after itself unless given a name; a [KEY] is localized.
	/// </summary>
	static TextMesh Text(string text, Transform parent, float x, float y, string name = null)
	{
		TextMesh textMesh = Add<TextMesh>(name ?? text, parent);
		textMesh.text = text;
		textMesh.transform.localPosition = new Vector3(x, y, 0f);
		if (text.StartsWith("["))
		{
			textMesh.gameObject.AddComponent<StringLocalization>();
		}
		return textMesh;
	}

	/// <summary>
	/// The HUD under the camera: each player's texts, bars and icons in their gameplay container,
	/// the continue text in the game over one.
	/// </summary>
	static void Hud(Transform camera)
	{
		HUDController hud = Add<HUDController>("HUD", camera);
		hud.transform.localPosition = new Vector3(0f, 7f, 10f);
		hud.player01GameplayContainer = Add<Transform>("Player 01 Gameplay", hud.transform).gameObject;
		hud.player01GameOverContainer = Add<Transform>("Player 01 Game Over", hud.transform).gameObject;
		hud.player02GameplayContainer = Add<Transform>("Player 02 Gameplay", hud.transform).gameObject;
		hud.player02GameOverContainer = Add<Transform>("Player 02 Game Over", hud.transform).gameObject;
		foreach (GameObject container in new[] { hud.player01GameplayContainer, hud.player01GameOverContainer, hud.player02GameplayContainer, hud.player02GameOverContainer })
		{
			container.transform.localPosition = Vector3.zero;
		}
		int[] count = new int[2];
		foreach (FieldInfo field in typeof(HUDController).GetFields())
		{
			int player = field.Name.Contains("layer02") ? 1 : 0;
			string container = "player0" + (player + 1) + (field.Name.Contains("Continue") ? "GameOverContainer" : "GameplayContainer");
			Transform parent = ((GameObject)typeof(HUDController).GetField(container).GetValue(hud)).transform;
			float x = player * 16f - 13f + count[player] % 4 * 3f;
			float y = -(count[player] / 4) * 0.75f;
			if (field.FieldType == typeof(TextMesh))
			{
				field.SetValue(hud, Text("", parent, x, y));
				count[player]++;
			}
			else if (field.FieldType == typeof(SpriteRenderer))
			{
				field.SetValue(hud, Add<SpriteRenderer>(field.Name, parent));
			}
			else if (field.FieldType == typeof(HealthBar))
			{
				HealthBar bar = Add<HealthBar>(field.Name, parent);
				bar.bar = Add<SpriteRenderer>("Bar", bar.transform).transform;
				field.SetValue(hud, bar);
			}
			else if (field.FieldType == typeof(GameObject) && field.GetValue(hud) == null)
			{
				field.SetValue(hud, Add<Transform>(field.Name, parent).gameObject);
			}
		}
	}

	/// <summary>
	/// The pause menu: resume, restart, controls and exit, each calling its MenuPause action.
	/// </summary>
	static MenuPause PauseMenu()
	{
		MenuPause menuPause = Prefab<MenuPause>("Pause Menu");
		Menu menu = menuPause.gameObject.AddComponent<Menu>();
		menuPause.spriteRenderer = menuPause.gameObject.AddComponent<SpriteRenderer>();
		string[] keys = { "[RESUME]", "[RESTART]", "[CONTROLS]", "[EXIT]" };
		string[] actions = { "MenuResume", "MenuRestart", "MenuControls", "MenuExit" };
		for (int i = 0; i < keys.Length; i++)
		{
			menuPause.textMenuEntries.Add(Entry(menu, keys[i], menuPause.gameObject, actions[i]));
		}
		return menuPause;
	}

	/// <summary>
	/// A menu line: its localized text, the action its holder runs, linked under the line before.
	/// </summary>
	static TextMesh Entry(Menu menu, string key, GameObject actionHolder, string actionName)
	{
		TextMesh text = Text(key, menu.transform, -2f, 1.5f - menu.menuEntries.Count);
		MenuEntry entry = text.gameObject.AddComponent<MenuEntry>();
		entry.textMeshes = new[] { text };
		entry.activeColor = Color.white;
		entry.inactiveColor = Color.gray;
		entry.actionHolder = actionHolder;
		entry.actionName = actionName;
		if (menu.menuEntries.Count > 0)
		{
			entry.menuEntryUp = menu.menuEntries[menu.menuEntries.Count - 1];
			entry.menuEntryUp.menuEntryDown = entry;
		}
		menu.menuEntries.Add(entry);
		return text;
	}

	/// <summary>
	/// Game over: its clip, on unscaled time as the game stands still, ends in LoadTitleScreen.
	/// </summary>
	static GameOver GameOverScreen()
	{
		GameOver gameOver = Prefab<GameOver>("Game Over");
		Text("[GAME_OVER]", gameOver.transform, -2f, 0f);
		Clip(gameOver, "Game Over", 3f, (3f, "LoadTitleScreen")).updateMode = AnimatorUpdateMode.UnscaledTime;
		return gameOver;
	}

	/// <summary>
	/// The continue prompt: its clip counts down ten seconds and then quits; a choice plays the
	/// hide clip, whose end sends FinalAction.
	/// </summary>
	static GameOverContinue ContinueScreen()
	{
		GameOverContinue screen = Prefab<GameOverContinue>("Continue");
		screen.animator = Clip(screen, "Countdown", 10f, (10f, "Quit"));
		screen.animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		screen.animator.AddState("Hide", 0.5f, (0.5f, "FinalAction"));
		screen.animator.AddTransition("HideQuit", "Hide");

		screen.continue1PlayerGame = Add<Menu>("Continue 1P", screen.transform);
		screen.textContinue1PlayerGame = Entry(screen.continue1PlayerGame, "[CONTINUE]", screen.gameObject, "Continue");
		screen.textQuit1PlayerGame = Entry(screen.continue1PlayerGame, "[QUIT]", screen.gameObject, "Quit");
		screen.continue2PlayerGame = Add<Menu>("Continue 2P", screen.transform);
		screen.continue2PlayerGame.playerNumber = Player.PlayerNumber.Both;
		screen.textContinue2PlayerGame = Entry(screen.continue2PlayerGame, "[CONTINUE]", screen.gameObject, "Continue");
		screen.textContinue2PlayerGamePlayer1 = Entry(screen.continue2PlayerGame, "[CONTINUE]", screen.gameObject, "ContinuePlayer01");
		screen.textContinue2PlayerGamePlayer2 = Entry(screen.continue2PlayerGame, "[CONTINUE]", screen.gameObject, "ContinuePlayer02");
		screen.textQuit2PlayerGame = Entry(screen.continue2PlayerGame, "[QUIT]", screen.gameObject, "Quit");
		// SetActiveMenu turns on the one the game needs.
		screen.continue1PlayerGame.gameObject.SetActive(false);
		screen.continue2PlayerGame.gameObject.SetActive(false);
		return screen;
	}

	/// <summary>
	/// An info sign: standing in its trigger types out its localized message.
	/// </summary>
	static void InfoSign(float x)
	{
		InfoSignTrigger sign = Solid("Info Sign", null, x, 1.5f, 3f, 3f, 0, "Untagged", true).gameObject.AddComponent<InfoSignTrigger>();
		sign.infoSignDialog = Add<InfoSignDialog>("Info Sign Dialog", sign.transform);
		sign.infoSignDialog.transform.localPosition = new Vector3(0f, 3f, 0f);
		sign.infoSignDialog.mainActionName = "[INFO_DOUBLE_JUMP]";
		sign.infoSignDialog.dialogWindow = Add<SpriteRenderer>("Window", sign.infoSignDialog.transform);
		sign.infoSignDialog.textDialogMessage = Text("", sign.infoSignDialog.transform, 0f, 2f);
		sign.infoSignDialog.line02Container = Add<Transform>("Line 02", sign.infoSignDialog.transform);
	}
}
