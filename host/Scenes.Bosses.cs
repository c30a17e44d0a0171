using UnityEngine;

/// <summary>
/// The boss stages: an arena at the height the boss's script flies, walks and lands at, the
/// stage script with its entrance and white fader, and the boss with its health bar, attacks and
/// explosions. Each death ends in the Summary.
/// </summary>
public static partial class Scenes
{
	static partial void BossStages()
	{
		builders["Level_01_06"] = () =>
		{
			// The broom riders glide down onto the floor at y -14, and the boss hovers above it.
			GameController gameController = Arena("Level_01_06", new Vector2(0f, -6f));
			gameController.spawnPlayer = false;
			Ground(-14f);

			Stage0106 stage = Add<Stage0106>("Stage 01-06");
			stage.player01Prefab = stage.player02Prefab = stage.player03Prefab = gameController.playerChar01Prefab;
			stage.player01Char01 = Broom("Player 01 Char 01", -20f);
			stage.player01Char02 = Broom("Player 01 Char 02", -20f);
			stage.player01Char03 = Broom("Player 01 Char 03", -20f);
			stage.player02Char01 = Broom("Player 02 Char 01", -24f);
			stage.player02Char02 = Broom("Player 02 Char 02", -24f);
			stage.player02Char03 = Broom("Player 02 Char 03", -24f);
			stage.whiteFader = WhiteFader();

			Boss01 boss = Boss<Boss01>("Boss 01", Add<Transform>("Boss 01 Arena").transform, 45f);
			boss.transform.parent.position = new Vector3(0f, -10.5f, 0f);
			stage.boss01 = boss;
			boss.gameObject.SetActive(false);
			boss.pingPong = boss.spriteRenderer.gameObject.AddComponent<PingPong>();
			// The body's circles pass their hits on to the boss, whose own trigger below it finds
			// the players standing underneath.
			boss.tag = "Untagged";
			boss.gameObject.layer = 0;
			boss.circleColliderTop = Circle(Part(boss, "Circle Collider Top"), 2f, boss.circleColliderTopOffset = new Vector2(0f, 1f));
			boss.circleColliderBottom = Circle(Part(boss, "Circle Collider Bottom"), 2f, boss.circleColliderBottomOffset = new Vector2(0f, -1f));
			Box(boss, 3f, 10f, -7f);
			boss.circleColliderTopOffsetAttack = new Vector2(1f, 0f);
			boss.circleColliderBottomOffsetAttack = new Vector2(-1f, 0f);
			boss.groundDust = Add<SpriteRenderer>("Ground Dust").gameObject;
			boss.groundDust.transform.position = new Vector3(0f, -15f, 0f);
			boss.healthBar = BossHealthBar();
			boss.myAnimator = Clips(boss, boss.spriteRenderer, Frames("Idle", 4, true, (0, "PlayWingsSound")), Frames("Attack01", 4, false), Frames("Attack02", 4, true), Frames("Attack03", 4, false),
				Frames("Dying01", 4, true, (0, "DecrementDying01LoopCountLeft")), Frames("Dying02", 8, false, (7, "Destroy")));
			boss.audioSourceWingsSound = Add<AudioSource>("Wings Sound", boss.transform);
			boss.audioSourceShotSound = Add<AudioSource>("Shot Sound", boss.transform);
			boss.sfxrSynthController = Add<SfxrSynthController>("Sfxr Synth", boss.transform);
			boss.explosion16x16Prefab = Explosion("Explosion 16x16");
			boss.explosion32x32Prefab = Explosion("Explosion 32x32");
			boss.explosion32x32Spawner = Explosions("Explosion 32x32 Spawner", boss.transform, boss.explosion32x32Prefab, new Vector2(4f, 4f));
			boss.explosionSpawnerFullscreen = Explosions("Explosion Spawner Fullscreen", Camera.main.transform, boss.explosion32x32Prefab, new Vector2(28f, 16f));

			// Three volleys of bullets thrown in an arc, falling to the floor.
			boss.boss01BulletPrefab = Body<Boss01Bullet>("Boss 01 Bullet", 0f, 0.5f, 0.5f, 0, "Enemy Bullet");
			boss.boss01BulletPrefab.gameObject.AddComponent<Controller2D>().collisionMask = ground;
			boss.boss01BulletPrefab.throwForce = 16f;
			boss.boss01BulletPrefab.direction = new Vector2(1f, 0.5f);
			boss.boss01BulletPrefab.bulletImpactPrefab = Explosion("Boss 01 Bullet Impact");
			boss.bulletSpawnPositionOffset = new Vector2(1f, 0f);

			// The baby minions drop in from above the screen and walk the floor.
			boss.boss01BabyMinionSpawner = stage.boss01BabyMinionSpawner = Add<Boss01BabyMinionSpawner>("Boss 01 Baby Minion Spawner");
			boss.boss01BabyMinionSpawner.minXSpawnPosition = -12f;
			boss.boss01BabyMinionSpawner.maxXSpawnPosition = 12f;
			boss.boss01BabyMinionSpawner.ySpawnPosition = 3f;
			Boss01BabyMinion minion = Foe<Boss01BabyMinion>("Boss 01 Baby Minion", 1f, 1f);
			minion.gameObject.AddComponent<Controller2D>().collisionMask = ground;
			minion.myAnimator = Clips(minion, minion.spriteRenderer, Frames("Falling", 2, true), Frames("Moving", 2, true));
			minion.enemyDeathPrefab = boss.explosion16x16Prefab;
			boss.boss01BabyMinionSpawner.boss01BabyMinionPrefab = minion;
		};

		builders["Level_03_06"] = () =>
		{
			// The boss fades in at the centre; an arm on each side lets down the mini Franks.
			Arena("Level_03_06", Vector2.zero);
			Ground(-6f);
			Add<Stage0306>("Stage 03-06").whiteFader = WhiteFader();

			Boss03 boss = Boss<Boss03>("Boss 03", null, 100f);
			boss.transform.position = new Vector3(0f, -2f, 0f);
			boss.colliders.Add(Box(boss, 6f, 8f, 0f));
			boss.healthBar = BossHealthBar();
			boss.myAnimator = Clips(boss, boss.spriteRenderer, Frames("Idle", 4, true), Frames("Dying", 24, false, (23, "FadeOut")));
			boss.drippingGooAnimator = Add<Animator>("Dripping Goo", boss.transform);
			boss.drippingGooAnimator.gameObject.SetActive(false);
			boss.maxShakeAmount = 0.5f;
			GameObject explosion = BossExplosions(boss, new Vector2(6f, 6f), out boss.bossExplosionSpawner16x16, out boss.bossExplosionSpawner32x32, out boss.screenExplosionSpawner);

			Boss03MiniFrank miniFrank = Foe<Boss03MiniFrank>("Boss 03 Mini Frank", 1f, 2f);
			miniFrank.controller = miniFrank.gameObject.AddComponent<Controller2D>();
			miniFrank.controller.collisionMask = ground;
			miniFrank.myAnimator = Clips(miniFrank, miniFrank.spriteRenderer, Frames("Mouth Open", 2, true), Frames("Mouth Closed", 2, true), Frames("Stop", 2, false), Frames("Stopped", 2, true), Frames("Start", 2, false), Frames("Shocking", 2, true));
			miniFrank.myAnimatorAttack = Clips(Add<SpriteRenderer>("Shock", miniFrank.transform), null, Frames("Shock", 2, true, (0, "PlayShockSound")));
			miniFrank.explosionEffectPrefab = Explosion("Explosion Effect").GetComponent<ExplosionEffect>();
			foreach (float x in new[] { -8.5f, 8.5f })
			{
				Boss03Arm arm = Add<Boss03Arm>("Boss 03 Arm", null);
				arm.transform.position = new Vector3(x, 4f, 0f);
				arm.facingDir = x < 0f ? Boss03Arm.FacingDir.Right : Boss03Arm.FacingDir.Left;
				arm.xPositionPhase01 = x;
				arm.xPositionPhase02 = Mathf.Sign(x) * 11f;
				arm.boss03MiniFrankPrefab = miniFrank;
				arm.explosionSpawner = Explosions("Explosion Spawner", arm.transform, explosion, new Vector2(2f, 4f));
				boss.boss03Arms.Add(arm);
			}
		};

		builders["Level_04_06"] = () =>
		{
			// The boss drops in behind the door, shoots, throws grenades, jumps onto the middle
			// platform and opens the side doors for the rock to roll along the floor.
			Arena("Level_04_06", Vector2.zero);
			Ground(-6f);
			Solid("Platform", null, 0f, -3.25f, 15f, 0.5f, LayerMask.NameToLayer("Platform"), "Through");
			Stage0406 stage = Add<Stage0406>("Stage 04-06");
			stage.whiteFader = WhiteFader();
			stage.arriveDoor = Add<SpriteRenderer>("Arrive Door").transform;
			stage.arriveDoor.position = new Vector3(12f, 2f, 0f);
			stage.sfxrSynthController = Add<SfxrSynthController>("Sfxr Synth", stage.transform);

			Boss04 boss = stage.boss04 = Boss<Boss04>("Boss 04", null, 100f);
			boss.transform.position = new Vector3(9.5f, 4f, 0f);
			boss.gameObject.SetActive(false);
			boss.controller = boss.gameObject.AddComponent<Controller2D>();
			boss.controller.collisionMask = ground | LayerMask.GetMask("Platform");
			Box(boss, 2f, 3f, 1.5f);
			boss.healthBar = BossHealthBar();
			boss.myAnimator = Clips(boss, boss.spriteRenderer, Frames("Idle", 2, true), Frames("Jump", 2, true), Frames("Walk", 4, true, (0, "PlayFootstepSound")), Frames("Attack 01", 2, false), Frames("Attack 02", 2, false), Frames("Attack 03", 4, false), Frames("Death", 4, true));
			boss.sfxrSynthController = Add<SfxrSynthController>("Sfxr Synth", boss.transform);
			boss.enemyBulletAttack01Prefab = EnemyShot(ground | players, "Boss 04 Bullet", 0.5f);
			boss.enemyBulletAttack01Prefab.bulletImpactPrefab = Explosion("Boss 04 Bullet Impact");
			boss.bulletAttack01SpawnPositionOffset = boss.bulletCapsuleAttack01SpawnPositionOffset = new Vector2(1f, 1.5f);
			boss.bulletAttack02SpawnPositionOffset = boss.bulletCapsuleAttack02SpawnPositionOffset = new Vector2(0.5f, 2.5f);
			boss.bulletCapsulePrefab = Fragment("Bullet Capsule");

			GameObject explosion = BossExplosions(boss, new Vector2(2f, 3f), out boss.bossExplosionSpawner16x16, out boss.bossExplosionSpawner32x32, out boss.screenExplosionSpawner);
			Rotate spin;
			boss.boss04Attack02GrenadePrefab = Thrown<Boss04Attack02Grenade>("Boss 04 Grenade", out spin);
			boss.boss04Attack02GrenadePrefab.rotate = spin;
			boss.boss04Attack02GrenadePrefab.controller = boss.boss04Attack02GrenadePrefab.GetComponent<Controller2D>();
			boss.boss04Attack02GrenadePrefab.explosion1Prefab = boss.boss04Attack02GrenadePrefab.explosion2Prefab = explosion;
			boss.boss04DeathWeaponPrefab = Thrown<Boss04DeathWeapon>("Boss 04 Death Weapon", out spin);
			boss.boss04DeathWeaponPrefab.rotate = spin;
			boss.boss04DeathWeaponPrefab.controller = boss.boss04DeathWeaponPrefab.GetComponent<Controller2D>();
			boss.boss04DeathWeaponPrefab.explosionPrefab = explosion;

			// The rock waits off the right edge; each door that finishes opening sets it rolling.
			Boss04Attack03Rock rock = Add<Boss04Attack03Rock>("Boss 04 Rock");
			rock.tag = "Trap";
			rock.transform.position = new Vector3(18f, -4.5f, 0f);
			Circle(rock, 1.5f, Vector2.zero);
			Add<Rotate>("Sprite", rock.transform);
			foreach (float x in new[] { -14f, 14f })
			{
				Add<SpriteRenderer>("Boss 04 Door", null).gameObject.AddComponent<Boss04Attack03Door>().transform.position = new Vector3(x, -4.5f, 0f);
			}
		};

		builders["Level_05_06"] = () =>
		{
			// The boss stands at the right: its cannon aims at three angles, then its hand attacks.
			Arena("Level_05_06", Vector2.zero);
			Ground(-6f);
			Add<Stage0506>("Stage 05-06").whiteFader = WhiteFader();

			Boss05 boss = Boss<Boss05>("Boss 05", null, 100f);
			boss.transform.position = new Vector3(9f, -6f, 0f);
			boss.transform.localScale = new Vector3(-1f, 1f, 1f);
			boss.colliders.Add(Box(boss, 6f, 8f, 4f));
			// This boss only shows its bar, so the bar is on from the start, hidden.
			boss.healthBar = BossHealthBar();
			boss.healthBar.enabled = true;
			boss.moveGameObject = boss.gameObject.AddComponent<MoveGameObject>();
			boss.head = Add<SpriteRenderer>("Head", boss.transform).transform;
			boss.handTransform = Add<SpriteRenderer>("Hand", boss.transform).transform;
			boss.cannon = Add<SpriteRenderer>("Cannon", boss.transform).transform;
			boss.cannon.localPosition = new Vector3(3f, 2f, 0f);
			boss.bulletSpawnPosition = Add<Transform>("Bullet Spawn Position", boss.cannon);
			boss.bulletSpawnPosition.localPosition = new Vector3(1f, 0f, 0f);
			boss.enemyBulletPrefab = EnemyShot(ground | players, "Boss 05 Bullet", 0.5f);
			boss.enemyBulletPrefab.bulletImpactPrefab = Explosion("Boss 05 Bullet Impact");
			boss.enemyBulletFire = Clips(Add<SpriteRenderer>("Bullet Fire", boss.bulletSpawnPosition), null, Frames("Fire", 2, false));
			// The hand's attack is the Animator's clip, which ends the attack with its last event.
			boss.animator = Clip(boss, "Attack 02", 2f, (1.5f, "DestroyExplosions"), (2f, "FinishAttack02"));
			boss.animator.enabled = false;
			boss.sfxrSynthController = Add<SfxrSynthController>("Sfxr Synth", boss.transform);
			GameObject explosion = BossExplosions(boss, new Vector2(6f, 8f), out boss.bossExplosionSpawner16x16, out boss.bossExplosionSpawner32x32, out boss.screenExplosionSpawner);
			boss.explosion01Prefab = explosion;
		};

		builders["Level_06_06"] = () =>
		{
			// The players ride a trunk down the river until the boxing ring slides in under them.
			Arena("Level_06_06", Vector2.zero);
			Stage0606 stage = Add<Stage0606>("Stage 06-06");
			stage.whiteFader = WhiteFader();
			stage.sfxrSynthController = Add<SfxrSynthController>("Sfxr Synth", stage.transform);
			stage.boxingRing = Add<SpriteRenderer>("Boxing Ring").gameObject;
			stage.boxingRing.transform.position = new Vector3(12f, 0f, 0f);
			stage.boxingRingGroundCollider = Solid("Boxing Ring Floor", stage.boxingRing.transform, 0f, -7f, 30f, 2f, LayerMask.NameToLayer("Ground"));
			stage.boxingRingGroundCollider.enabled = false;
			stage.followingPlatform = Solid("Following Platform", null, 12f, -6.25f, 6f, 0.5f, LayerMask.NameToLayer("Ground")).gameObject.AddComponent<FollowingPlatform>();
			stage.followingPlatform.target = stage.boxingRing.transform;
			stage.followingPlatform.passengerMask = players;
			stage.trunk = Solid("Trunk", null, -6f, -6.5f, 8f, 1f, LayerMask.NameToLayer("Ground")).gameObject;
			stage.animatedWater = Solid("Animated Water", null, 0f, -9f, 40f, 2f, 0, "Death", true).gameObject;
			stage.scrollerLayered = Add<ScrollerLayered>("Background");
			stage.scrollerLayered.isActive = true;
			stage.scrollerLayered.scrollerLayers.Add(new ScrollerLayered.ScrollerLayer { layerTransform = Add<SpriteRenderer>("Forest", stage.scrollerLayered.transform).transform, speed = 2f, width = 32f });
			stage.scrollerLayered.scrollerLayers.Add(new ScrollerLayered.ScrollerLayer { layerTransform = stage.animatedWater.transform, speed = 8f, width = 32f });

			Boss06 boss = stage.boss06 = Boss<Boss06>("Boss 06", null, 100f);
			boss.transform.position = new Vector3(10f, 12f, 0f);
			boss.transform.localScale = new Vector3(-1f, 1f, 1f);
			boss.gameObject.SetActive(false);
			Box(boss, 3f, 4f, 2f);
			boss.healthBar = BossHealthBar();
			// The dash moves on at the end of its wind-up clip, and the punch clip hits the bag.
			boss.myAnimator = Clips(boss, boss.spriteRenderer, Frames("Idle", 2, true), Frames("Attack 01 A", 4, false, (3, "Attack01B")), Frames("Attack 01 B", 2, true), Frames("Punch", 6, false, (3, "PunchBag")),
				Frames("Fall", 2, true), Frames("Jump", 2, true), Frames("Attack 04 Right", 2, true), Frames("Attack 04 Left", 2, true), Frames("Death", 2, true));
			boss.myAnimatorAttack01Effect = Clips(Add<SpriteRenderer>("Attack 01 Effect", boss.transform), null, Frames("Effect", 4, false));
			boss.myAnimatorAttack01Effect.gameObject.SetActive(false);
			boss.spriteTrail = boss.spriteRenderer.gameObject.AddComponent<SpriteTrailStandAlone>();
			boss.spriteTrail.active = false;
			boss.handPositionTransform = Add<Transform>("Hand Position", boss.transform);
			boss.handPositionTransform.localPosition = new Vector3(2f, 0.5f, 0f);
			boss.attack04Arm = Solid("Attack 04 Arm", boss.transform, 2f, 0.5f, 2f, 1f, 0, "Enemy", true).gameObject;
			boss.attack04Arm.SetActive(false);
			boss.sfxrSynthController = Add<SfxrSynthController>("Sfxr Synth", boss.transform);
			GameObject explosion = BossExplosions(boss, new Vector2(3f, 4f), out boss.bossExplosionSpawner16x16, out boss.bossExplosionSpawner32x32, out boss.screenExplosionSpawner);
			boss.explosionEffectPrefab = explosion.GetComponent<ExplosionEffect>();

			// The bags hang above the screen and drop 14 units after the slam.
			boss.punchingBagLeft = Solid("Punching Bag Left", null, -10f, 15f, 1f, 3f, 0, "Trap", true).transform;
			boss.punchingBagRight = Solid("Punching Bag Right", null, 10f, 15f, 1f, 3f, 0, "Trap", true).transform;
			boss.punchingBagPrefab = Body<Boss06PunchingBag>("Boss 06 Punching Bag", 0f, 1f, 3f, 0, "Trap");
		};
	}

	/// <summary>
	/// The base of a boss stage: the level's screens, HUD and player, with the camera held on the
	/// arena's centre. The floor is the stage's own, at the height its boss expects.
	/// </summary>
	static GameController Arena(string sceneName, Vector2 centre)
	{
		GameController gameController = LevelFrame(sceneName, PlayerPrefab<Player>("Player"), centre);
		CameraFollow cameraFollow = Camera.main.GetComponent<CameraFollow>();
		cameraFollow.playerCanEnableCamera = false;
		cameraFollow.minPosition = cameraFollow.maxPosition = centre;
		gameController.spawnPlayer = true;
		gameController.player01SpawnPosition = centre + new Vector2(-8f, 0f);
		gameController.player02SpawnPosition = centre + new Vector2(-10f, 0f);
		Add<ObjectSpawner>("Object Spawner").explosion16x16Fragment01Prefab = Fragment("Explosion 16x16 Fragment 01");
		return gameController;
	}

	/// <summary>
	/// The boss, tagged Enemy on the Enemy layer, its sprite on a child; stages and doors switch it on.
	/// </summary>
	static T Boss<T>(string name, Transform parent, float health) where T : Enemy
	{
		T boss = Add<T>(name, parent);
		boss.tag = "Enemy";
		boss.gameObject.layer = LayerMask.NameToLayer("Enemy");
		boss.maxHealthCount = health;
		boss.spriteRenderer = Add<SpriteRenderer>("Sprite", boss.transform);
		return boss;
	}

	/// <summary>
	/// The arena's floor, its top at the height given, with a wall at each edge of the screen.
	/// </summary>
	static void Ground(float top)
	{
		Solid("Floor", null, 0f, top - 1f, 40f, 2f, LayerMask.NameToLayer("Ground"));
		Solid("Wall", null, -14.6f, top + 8f, 2f, 20f, LayerMask.NameToLayer("Ground"));
		Solid("Wall", null, 14.6f, top + 8f, 2f, 20f, LayerMask.NameToLayer("Ground"));
	}

	static BoxCollider2D Box(Component holder, float width, float height, float offsetY)
	{
		BoxCollider2D box = holder.GetComponent<BoxCollider2D>() ?? holder.gameObject.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(width, height);
		box.offset = new Vector2(0f, offsetY);
		return box;
	}

	/// <summary>
	/// Something thrown that bounces off the ground, spinning.
	/// </summary>
	static T Thrown<T>(string name, out Rotate rotate) where T : Component
	{
		T thrown = Prefab<T>(name);
		thrown.gameObject.AddComponent<Controller2D>().collisionMask = ground;
		thrown.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		thrown.GetComponent<BoxCollider2D>().isTrigger = true;
		rotate = Add<Rotate>("Sprite", thrown.transform);
		rotate.rotateAmount = 360f;
		return thrown;
	}

	/// <summary>
	/// A part of the boss's body that takes hits for it.
	/// </summary>
	static EnemySendMessageHitParent Part(Component boss, string name)
	{
		EnemySendMessageHitParent part = Add<EnemySendMessageHitParent>(name, boss.transform);
		part.transform.localPosition = Vector3.zero;
		part.tag = "Enemy";
		part.gameObject.layer = LayerMask.NameToLayer("Enemy");
		return part;
	}

	static CircleCollider2D Circle(Component holder, float radius, Vector2 offset)
	{
		CircleCollider2D circle = holder.gameObject.AddComponent<CircleCollider2D>();
		circle.isTrigger = true;
		circle.radius = radius;
		circle.offset = offset;
		return circle;
	}

	/// <summary>
	/// A boss's bar under the camera, hidden until its boss shows it: a boss's own is also switched off
	/// until the boss has arrived, a mini-boss's is on.
	/// </summary>
	static HealthBar BossHealthBar(bool mini = false)
	{
		HealthBar healthBar = Add<HealthBar>(mini ? "Mini Boss Health Bar" : "Boss Health Bar", Camera.main.transform);
		healthBar.transform.localPosition = new Vector3(0f, -7f, 10f);
		healthBar.bar = Add<SpriteRenderer>("Bar", healthBar.transform).transform;
		healthBar.startHidden = true;
		healthBar.enabled = mini;
		return healthBar;
	}

	/// <summary>
	/// An explosion spawner, off until the boss dies.
	/// </summary>
	static ExplosionSpawner Explosions(string name, Transform parent, GameObject explosionPrefab, Vector2 area)
	{
		ExplosionSpawner spawner = Add<ExplosionSpawner>(name, parent);
		spawner.transform.localPosition = Vector3.zero;
		spawner.explosionPrefab = explosionPrefab;
		spawner.spawnAreaSize = area;
		spawner.gameObject.SetActive(false);
		return spawner;
	}

	/// <summary>
	/// The explosions of a boss's death over its body and over the screen; returns their explosion.
	/// </summary>
	static GameObject BossExplosions(Enemy boss, Vector2 area, out ExplosionSpawner body16x16, out ExplosionSpawner body32x32, out ExplosionSpawner screen)
	{
		GameObject explosion = Explosion("Explosion 32x32");
		body16x16 = Explosions("Explosion 16x16 Spawner", boss.transform, Explosion("Explosion 16x16"), area);
		body32x32 = Explosions("Explosion 32x32 Spawner", boss.transform, explosion, area);
		screen = ScreenExplosions(explosion);
		return explosion;
	}

	static ExplosionSpawner ScreenExplosions(GameObject explosion)
	{
		return Explosions("Screen Explosion Spawner", Camera.main.transform, explosion, new Vector2(28f, 16f));
	}

	static SpriteRenderer WhiteFader()
	{
		SpriteRenderer whiteFader = Add<SpriteRenderer>("White Fader", Camera.main.transform);
		whiteFader.transform.localPosition = new Vector3(0f, 0f, 10f);
		whiteFader.color = new Color(1f, 1f, 1f, 0f);
		return whiteFader;
	}

	/// <summary>
	/// A character riding in on the broom, swapped for a Player when it lands.
	/// </summary>
	static ColorSwap Broom(string name, float x)
	{
		ColorSwap broom = Rider(name, null);
		broom.transform.position = new Vector3(x, 6f, 0f);
		Clips(broom, broom.spriteRenderers[0], Frames("With Player", 2, true), Frames("Without Player", 2, true));
		return broom;
	}

	/// <summary>
	/// The game's sprite animator with its clips, on the object that takes their frame events;
	/// without a renderer it draws on its object's own.
	/// </summary>
	static MyAnimator Clips(Component holder, SpriteRenderer spriteRenderer, params MyAnimator.Clip[] clips)
	{
		MyAnimator myAnimator = holder.gameObject.AddComponent<MyAnimator>();
		myAnimator.spriteRenderer = spriteRenderer;
		myAnimator.clips.AddRange(clips);
		return myAnimator;
	}

	/// <summary>
	/// A clip of blank frames at 12 a second, sending each event when its frame shows.
	/// </summary>
	static MyAnimator.Clip Frames(string name, int frames, bool loop, params (int frame, string method)[] events)
	{
		MyAnimator.Clip clip = new MyAnimator.Clip { name = name, frames = new Sprite[frames], loop = loop, frameEvents = new string[frames] };
		foreach ((int frame, string method) in events)
		{
			clip.frameEvents[frame] = method;
		}
		return clip;
	}
}
