using UnityEngine;

/// <summary>
/// The witch taxi at the end of 01-04 and the wave stages: 01-05 on the broom, 06-05 by the water
/// and 07-01 in the car. A wave stage is a fixed arena around the origin whose stage script reads
/// its wave lists, spawns the players, the enemies and items they name, then its mini-boss.
/// </summary>
public static partial class Scenes
{
	static partial void WaveStages()
	{
		builders["Level_01_04"] = () =>
		{
			Level("Level_01_04");
			// Past the exit: the player's exit sends her three units left to talk.
			Vector3 exit = GameObject.Find("Level Exit").transform.position;
			WitchTaxi witchTaxi = Solid("Witch Taxi", null, exit.x + 4f, 1f, 2f, 2f, 0, "Untagged", true).gameObject.AddComponent<WitchTaxi>();
			witchTaxi.dialogPrefab = DialogBox();
			witchTaxi.dialogMessages = Lines((DialogMessage.Character.WitchTaxi, "[DIALOG_WITCH_01]"));
			witchTaxi.controllerInstructionSkip = Instructions(out witchTaxi.controllerInstructionNext);
		};

		builders["Level_01_05"] = () =>
		{
			Arena("Level_01_05");
			Stage0105 stage = Add<Stage0105>("Stage 01-05");
			stage.loadObjectsFromFile = true;
			stage.playerBroom01Prefab = stage.playerBroom02Prefab = stage.playerBroom03Prefab = Broom();
			stage.player01SpawnPosition = new Vector2(-8f, 2f);
			stage.player02SpawnPosition = new Vector2(-8f, -2f);
			FlyerItems(out stage.itemWeapon2, out stage.itemWeapon3, out stage.itemWeapon4, out stage.itemWeapon5, out stage.itemHealth, out stage.itemLife);
			stage.itemSpecial = Item("Loot - Special - Flyer", Collectable.CollectableType.PlayerSubWeapon, 5, 4f);

			stage.enemyFlyerPrefab = Flyer<EnemyFlyer>("Enemy - Flyer");
			stage.enemyFlyerPrefab.timeBetweenShots = 0.1f;
			stage.enemyFlyerBatPrefab = Bat();
			stage.enemyFlyerBombPrefab = Bomb();
			stage.enemyFlyerGhostPrefab = Airborne<EnemyFlyerGhost>("Enemy - Flyer Ghost", 1.5f);
			stage.enemyFlyerGhostPrefab.enemyFlyerGhostPrefab = Airborne<EnemyFlyerGhost>("Enemy - Flyer Ghost Child", 0.5f);
			stage.enemyFlyerGhostPrefab.enemyFlyerGhostPrefab.ghostType = EnemyFlyerGhost.GhostType.Children;
			stage.enemyFlyerGhostPrefab.enemyFlyerGhostPrefab.maxHealthCount = 1f;
			stage.enemyFlyerGhostPrefab.enemyFlyerGhostSpawnCount = 3;

			stage.enemyMiniBoss0105Prefab = Flyer<EnemyMiniBoss0105>("Mini Boss 01-05");
			stage.enemyMiniBoss0105Prefab.maxHealthCount = 40f;
			stage.enemyMiniBoss0105Prefab.shotsPerAttack = 3;
			stage.enemyMiniBoss0105Prefab.timeBetweenShots = 0.5f;
			stage.enemyMiniBoss0105Prefab.explosionEffectPrefab = Explosion("Mini Boss Explosion").GetComponent<ExplosionEffect>();
			stage.miniBossHealthBar = BossHealthBar(true);
			// After the fight Boss 01 crosses the sky and the players follow it out.
			stage.bossTransform = Add<SpriteRenderer>("Boss 01").transform;
			stage.bossTransform.position = new Vector3(16f, 4f, 0f);
			stage.bossMoveSpeed = 8f;
		};

		builders["Level_06_05"] = () =>
		{
			GameController gameController = Arena("Level_06_05", PlayerPrefab<Player>("Player"));
			// The pier the players stand on at -6.5, over the water the fish and the mini-boss come from:
			// the mini-boss leaps up through it from the bed.
			Solid("Pier", null, 0f, -7.5f, 32f, 2f, LayerMask.NameToLayer("Platform"), "Through");
			Solid("Water", null, 0f, -12f, 40f, 2f, 0, "Death", true);
			Solid("Water Bed", null, 0f, -17f, 40f, 2f, LayerMask.NameToLayer("Ground"));
			Stage0605 stage = Add<Stage0605>("Stage 06-05");
			stage.loadObjectsFromFile = true;
			// The stage spawns the players; the GameController respawns them.
			stage.player01Prefab = stage.player02Prefab = stage.player03Prefab = gameController.playerChar01Prefab;
			stage.player01SpawnPosition = new Vector2(-8f, 0f);
			stage.player02SpawnPosition = new Vector2(-6f, 0f);
			FlyerItems(out stage.itemWeapon2, out stage.itemWeapon3, out stage.itemWeapon4, out stage.itemWeapon5, out stage.itemHealth, out stage.itemLife);

			stage.enemyBaloonFlyerPrefab = Foe<EnemyBaloonFlyer>("Enemy - Baloon Flyer", 1f, 2f);
			stage.enemyBaloonFlyerPrefab.baloonRendererTransform = Add<SpriteRenderer>("Baloon", stage.enemyBaloonFlyerPrefab.transform).transform;
			stage.enemyBaloonFlyerPrefab.enemyRendererTransform = stage.enemyBaloonFlyerPrefab.spriteRenderer.transform;
			stage.enemyBaloonFlyerPrefab.bulletPrefab = EnemyShot(players);
			stage.enemyBaloonFlyerPrefab.bulletFirePrefab = Prefab<Transform>("Enemy Bullet Fire").gameObject;
			stage.enemyBaloonFlyerPrefab.shotsPerAttack = 3;
			stage.enemyBaloonFlyerPrefab.timeBetweenShots = 0.25f;
			stage.enemyFlyerBatPrefab = Bat();
			stage.enemyFlyerBombPrefab = Bomb();
			stage.enemyFlyerGhostPrefab = Airborne<EnemyFlyerGhost>("Enemy - Flyer Ghost", 1.5f);
			stage.enemyCatfishPrefab = Foe<EnemyCatfish>("Enemy - Catfish", 2f, 2f);
			stage.enemyCatfishPrefab.waterSplash = Add<SpriteRenderer>("Water Splash", stage.enemyCatfishPrefab.transform).gameObject;
			stage.enemyCatfishPrefab.explosionEffectPrefab = Explosion("Catfish Explosion").GetComponent<ExplosionEffect>();

			stage.enemyMiniBoss0605Prefab = FishMan();
			BossHealthBar(true);
		};

		builders["Level_07_01"] = () =>
		{
			Arena("Level_07_01");
			Stage0701 stage = Add<Stage0701>("Stage 07-01");
			stage.loadObjectsFromFile = true;
			stage.playerCar01Prefab = stage.playerCar02Prefab = stage.playerCar03Prefab = Car();
			stage.player01SpawnPosition = new Vector2(-8f, -1.25f);
			stage.player02SpawnPosition = new Vector2(-8f, -5.25f);
			stage.itemHealth = Item("Loot - Heart (Move Left - Speed 24)", Collectable.CollectableType.Health, 1, 24f);
			stage.itemSpecial = Item("Loot - Car Special (Move Left - Speed 24)", Collectable.CollectableType.CarSubWeapon, 3, 24f);
			stage.obstacleBarrelPrefab = Obstacle("Obstacle - Barrel");
			stage.obstacleEaselPrefab = Obstacle("Obstacle - Easel");

			stage.enemyCar01Prefab = EnemyCar<EnemyCar01>("Enemy - Car 01");
			stage.enemyCar01Prefab.explosionEffectPrefab = Explosion("Car Explosion").GetComponent<ExplosionEffect>();
			stage.enemyCar01Prefab.explosionFragmentPrefab = Fragment("Explosion Fragment");
			stage.enemyCar02Prefab = EnemyCar<EnemyCar02>("Enemy - Car 02");
			stage.enemyCar02Prefab.explosionEffectPrefab = stage.enemyCar01Prefab.explosionEffectPrefab;
			stage.enemyCar02Prefab.explosionFragmentPrefab = stage.enemyCar01Prefab.explosionFragmentPrefab;
			stage.enemyCar03Prefab = EnemyCar<EnemyCar03>("Enemy - Car 03");
			stage.enemyCar03Prefab.barrelPrefab = stage.obstacleBarrelPrefab;
			stage.enemyCar03Prefab.myAnimatorDoors = Clips(Add<SpriteRenderer>("Doors", stage.enemyCar03Prefab.transform), null, Frames("Closed", 1, false), Frames("Open", 1, false));
			stage.enemyCar03Prefab.explosionEffectPrefab = stage.enemyCar01Prefab.explosionEffectPrefab;
			stage.enemyCar03Prefab.explosionFragmentPrefab = stage.enemyCar01Prefab.explosionFragmentPrefab;
			stage.enemyCar04Prefab = EnemyCar<EnemyCar04>("Enemy - Car 04");
			stage.enemyCar04Prefab.explosionEffectPrefab = stage.enemyCar01Prefab.explosionEffectPrefab;
			stage.enemyCar04Prefab.explosionFragmentPrefab = stage.enemyCar01Prefab.explosionFragmentPrefab;

			stage.enemyCarMiniBossPrefab = EnemyCar<EnemyCarMiniBoss>("Mini Boss - Car");
			stage.enemyCarMiniBossPrefab.maxHealthCount = 40f;
			stage.enemyCarMiniBossPrefab.bulletPrefab = EnemyShot(players);
			stage.enemyCarMiniBossPrefab.bulletFirePrefab = Prefab<Transform>("Enemy Bullet Fire").gameObject;
			stage.enemyCarMiniBossPrefab.barrelPrefab = stage.obstacleBarrelPrefab;
			stage.enemyCarMiniBossPrefab.explosionEffectPrefab = stage.enemyCar01Prefab.explosionEffectPrefab;
			stage.miniBossHealthBar = BossHealthBar(true);
		};
	}

	/// <summary>
	/// A wave stage's frame: the level's, with the camera held at the origin and an ObjectSpawner with
	/// no markers (the stage spawns the players).
	/// </summary>
	static GameController Arena(string sceneName, Player player = null)
	{
		GameController gameController = LevelFrame(sceneName, player);
		Camera.main.GetComponent<CameraFollow>().playerCanEnableCamera = false;
		Add<ObjectSpawner>("Object Spawner");
		return gameController;
	}

	/// <summary>
	/// The characters on the broom: they fly in the box around the origin and fire right or left.
	/// </summary>
	static PlayerFlying Broom()
	{
		PlayerFlying player = PlayerBody<PlayerFlying>("Player - Broom", 1f, 1.5f);
		player.moveSpeed = 10f;
		player.bulletSpawnPositionHorizontalRight = new Vector2(1f, 0.25f);
		player.bulletSpawnPositionHorizontalLeft = new Vector2(-1f, 0.25f);
		Arms(player);
		player.bulletType03Prefab = Body<PlayerBulletGhost>("Bullet Ghost", 0f, 0.5f, 0.5f, 0, "Player Bullet");
		player.playerDeathNormalPrefab = Wreck(PlayerDeath.DeathType.Flying);
		return player;
	}

	/// <summary>
	/// The car: it drives in the box around the origin, fires two shots right and launches its special.
	/// </summary>
	static PlayerCar Car()
	{
		PlayerCar player = PlayerBody<PlayerCar>("Player - Car", 3f, 1.5f);
		player.upperBodySpriteRenderer = Add<SpriteRenderer>("Driver", player.transform);
		player.moveSpeed = 8f;
		player.accelerationTimeGrounded = 60f;
		player.spawnPositionOffset1 = new Vector2(2f, 0.25f);
		player.spawnPositionOffset2 = new Vector2(2f, -0.25f);
		player.playerCarSpecialPrefab = Body<PlayerCarSpecial>("Car Special", 0f, 1f, 1f, 0, "Player Bullet");
		player.playerDeathNormalPrefab = Wreck(PlayerDeath.DeathType.Car);
		return player;
	}

	/// <summary>
	/// A broom or car going down in explosions.
	/// </summary>
	static PlayerDeath Wreck(PlayerDeath.DeathType deathType)
	{
		PlayerDeath wreck = Prefab<PlayerDeath>("Player Death");
		wreck.spriteRenderer = wreck.gameObject.AddComponent<SpriteRenderer>();
		wreck.deathType = deathType;
		wreck.explosionEffectPrefab = Explosion("Player Explosion").GetComponent<ExplosionEffect>();
		return wreck;
	}

	/// <summary>
	/// A pickup that drifts left across the arena, gone once it leaves the camera's Activator.
	/// </summary>
	static Collectable Item(string name, Collectable.CollectableType collectableType, float amount, float speed)
	{
		Collectable item = Pickup(name, collectableType, amount);
		MoveGameObject move = item.gameObject.AddComponent<MoveGameObject>();
		move.direction = Vector2.left;
		move.speed = speed;
		move.destroyWhenExitActivator = true;
		return item;
	}

	/// <summary>
	/// The drifting pickups of the flying stages: the four weapons, a heart and an extra life.
	/// </summary>
	static void FlyerItems(out Collectable weapon2, out Collectable weapon3, out Collectable weapon4, out Collectable weapon5, out Collectable health, out Collectable life)
	{
		weapon2 = Item("Loot - Bullet Type 02 - Flyer", Collectable.CollectableType.BulletType02, 50, 4f);
		weapon3 = Item("Loot - Bullet Type 03 - Flyer", Collectable.CollectableType.BulletType03, 50, 4f);
		weapon4 = Item("Loot - Bullet Type 04 - Flyer", Collectable.CollectableType.BulletType04, 50, 4f);
		weapon5 = Item("Loot - Bullet Type 05 - Flyer", Collectable.CollectableType.BulletType05, 50, 4f);
		health = Item("Loot - Heart - Flyer", Collectable.CollectableType.Health, 1, 4f);
		life = Item("Loot - Extra Life - Flyer", Collectable.CollectableType.ExtraLife, 1, 4f);
	}

	/// <summary>
	/// A barrel or easel on the road: it comes at the car and hurts on contact.
	/// </summary>
	static GameObject Obstacle(string name)
	{
		MoveGameObject obstacle = Body<MoveGameObject>(name, 0f, 1f, 1f, LayerMask.NameToLayer("Trap"), "Trap");
		obstacle.direction = Vector2.left;
		obstacle.speed = 8f;
		obstacle.destroyWhenExitActivator = true;
		return obstacle.gameObject;
	}

	/// <summary>
	/// An enemy's bullet, stopped by what the mask holds.
	/// </summary>
	static EnemyBullet EnemyShot(int mask, string name = "Enemy Bullet", float size = 0.25f)
	{
		EnemyBullet bullet = Body<EnemyBullet>(name, 0f, size, size, 0, "Enemy Bullet");
		bullet.mainCollisionMask = mask;
		return bullet;
	}

	/// <summary>
	/// An enemy that flies to the player's height and fires bursts, each shot with its flash and casing.
	/// </summary>
	static T Flyer<T>(string name) where T : EnemyFlyer
	{
		T flyer = Airborne<T>(name, 2f);
		flyer.bulletPrefab = EnemyShot(players);
		flyer.bulletFirePrefab = Prefab<Transform>("Enemy Bullet Fire").gameObject;
		flyer.bulletCapsulePrefab = Fragment("Explosion Fragment");
		return flyer;
	}

	/// <summary>
	/// An enemy of the air, its box around its centre.
	/// </summary>
	static T Airborne<T>(string name, float size) where T : Enemy
	{
		T enemy = Foe<T>(name, size, size);
		enemy.GetComponent<BoxCollider2D>().offset = Vector2.zero;
		return enemy;
	}

	static EnemyFlyerBat Bat()
	{
		EnemyFlyerBat bat = Airborne<EnemyFlyerBat>("Enemy - Flyer Bat", 1f);
		bat.animator = bat.spriteRenderer.gameObject.AddComponent<Animator>();
		bat.spriteTrail = bat.spriteRenderer.gameObject.AddComponent<SpriteTrailStandAlone>();
		bat.spriteTrail.active = false;
		return bat;
	}

	/// <summary>
	/// A bomb that drifts left and, touching a player, plays its Explode clip, which ends in the explosion.
	/// </summary>
	static EnemyFlyerBomb Bomb()
	{
		EnemyFlyerBomb bomb = Airborne<EnemyFlyerBomb>("Enemy - Flyer Bomb", 1f);
		bomb.explosionPrefab = Explosion("Bomb Explosion");
		bomb.animator = Clip(bomb, "Fly", 1f);
		bomb.animator.AddState("Explode", 0.25f, (0.25f, "InstantiateExplosion"));
		bomb.animator.AddTransition("Explode", "Explode");
		return bomb;
	}

	/// <summary>
	/// A fragment or casing that flies off and is gone after a second.
	/// </summary>
	static ExplosionFragment Fragment(string name)
	{
		ExplosionFragment fragment = Prefab<ExplosionFragment>(name);
		fragment.gameObject.AddComponent<SpriteRenderer>();
		fragment.moveWithController2D = false;
		fragment.destroyTimer = true;
		fragment.timeToDestroy = 1f;
		fragment.objectsToInstantiateOnDestroy = new GameObject[0];
		return fragment;
	}

	static T EnemyCar<T>(string name) where T : Enemy
	{
		T car = Foe<T>(name, 3f, 1.5f);
		car.useAreaActivators = false;
		return car;
	}

	/// <summary>
	/// The fish man of 06-05: it leaps from the water onto the pier, fires its lasers, dives and comes
	/// out on the other side; its death loads the next level.
	/// </summary>
	static EnemyMiniBoss0605 FishMan()
	{
		EnemyMiniBoss0605 boss = Foe<EnemyMiniBoss0605>("Mini Boss 06-05", 2f, 3f);
		boss.transform.position = new Vector3(-14f, -16f, 0f);
		boss.maxHealthCount = 40f;
		boss.loadNextLevel = true;
		// High enough to clear the pier from under the water.
		boss.maxJumpHeight = 12f;
		boss.timeToJumpApex = 0.8f;
		boss.colliderGeneral = boss.GetComponent<BoxCollider2D>();
		boss.colliderAttack02 = boss.gameObject.AddComponent<PolygonCollider2D>();
		boss.controller = boss.gameObject.AddComponent<Controller2D>();
		boss.controller.collisionMask = ground | LayerMask.GetMask("Platform");
		boss.waterSplashPrefab = Prefab<Transform>("Water Splash").gameObject;
		boss.myAnimator = Clips(boss.spriteRenderer, null, Frames("Idle", 1, false), Frames("Attack 01 Start", 1, false, (0, "Attack01")), Frames("Attack 01", 1, false), Frames("Jump", 1, false),
			Frames("Fall", 1, false), Frames("Attack 02 Start", 1, false, (0, "Attack02")), Frames("Attack 02", 1, false), Frames("Death", 1, false));
		boss.landingEffect = Clips(Add<SpriteRenderer>("Landing Effect", boss.transform), null, Frames("None", 1, false), Frames("Land", 1, false));
		boss.attack01Laser = Laser(boss, "Attack 01 Laser", new Vector3(8f, 1.5f, 0f), new Vector2(16f, 0.5f));
		boss.attack01LaserImpactEffect = Clips(Add<SpriteRenderer>("Attack 01 Laser Impact", boss.transform), null, Frames("Impact", 1, false));
		boss.attack01LaserShotEffect = Clips(Add<SpriteRenderer>("Attack 01 Laser Shot", boss.transform), null, Frames("Shot", 1, false));
		boss.attack02Laser = Laser(boss, "Attack 02 Laser", new Vector3(0f, 8f, 0f), new Vector2(1f, 16f));
		boss.attack02LaserShotEffect = Clips(Add<SpriteRenderer>("Attack 02 Laser Shot", boss.transform), null, Frames("Shot", 1, false));
		boss.explosionSpawnerLoop = Add<ExplosionSpawner>("Explosions", boss.transform);
		boss.explosionSpawnerLoop.explosionPrefab = Explosion("Mini Boss Explosion");
		boss.explosionSpawnerLoop.enabled = false;
		boss.explosionSpawnerBurst = Add<ExplosionSpawner>("Explosions Burst", boss.transform);
		boss.explosionSpawnerBurst.explosionPrefab = boss.explosionSpawnerLoop.explosionPrefab;
		boss.explosionSpawnerBurst.enabled = false;
		return boss;
	}

	/// <summary>
	/// A laser beam: a trigger that hurts the player while it shows.
	/// </summary>
	static MyAnimator Laser(Enemy boss, string name, Vector3 position, Vector2 size)
	{
		BoxCollider2D beam = Solid(name, boss.transform, position.x, position.y, size.x, size.y, 0, "Trap", true);
		return Clips(beam, null, Frames("Laser", 1, false));
	}
}
