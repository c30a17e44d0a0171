using SuperTiled2Unity;
using UnityEngine;

/// <summary>
/// The scripted stages: the mini-boss rooms of 02-05 and 05-03, whose doors close behind the player
/// and hold the camera on the arena until the mini-boss dies; the penguins of 02-03; the wick of
/// 05-02 burning towards the TNT that holds the door shut; the DJ of 07-06 rising before the boss;
/// the respawn search of 04-05.
/// Each is a plain level with its stage script and the pieces the script moves.
/// </summary>
public static partial class Scenes
{
	static partial void ScriptedStages()
	{
		builders["Level_02_03"] = () =>
		{
			GameController gameController = Level("Level_02_03");
			// The stage spawns the players itself, as penguins.
			foreach (SuperObject marker in PlayerMarkers())
			{
				marker.gameObject.SetActive(false);
			}
			PlayerPenguim penguin = PlayerPrefab<PlayerPenguim>("Player - Penguin");
			gameController.playerChar01Prefab = gameController.playerChar02Prefab = gameController.playerChar03Prefab = penguin;

			Stage0203 stage = Add<Stage0203>("Stage 02-03");
			stage.playerPenguim01Prefab = stage.playerPenguim02Prefab = stage.playerPenguim03Prefab = penguin;
			stage.player01SpawnPosition = new Vector2(2f, 0f);
			stage.player02SpawnPosition = new Vector2(3f, 0f);
			stage.playerParentTransform = Add<Transform>("Players");

			// The giant penguin sleeps behind the players until a hit or a touch wakes it; then it fires
			// from its Idle clip, and each clip sends it back to Idle.
			EnemyGiantPenguin giant = Foe<EnemyGiantPenguin>("Enemy - Giant Penguin", 3f, 3f);
			giant.maxHealthCount = 20f;
			giant.timeBetweenShots = 2f;
			giant.bulletSpawnPositionOffset = new Vector2(1.5f, 1.5f);
			giant.bulletPrefab = EnemyShot(players);
			giant.sfxrSynthController = Add<SfxrSynthController>("Sfxr Synth", giant.transform);
			Animator animator = Clip(giant, "Sleep", 1f);
			animator.AddState("WakeUp", 1f);
			animator.AddEvent("WakeUp", 1f, "SetState", EnemyGiantPenguin.State.Idle);
			animator.AddState("Idle", 1f);
			animator.AddState("Attack", 0.5f, (0.25f, "Shoot"));
			animator.AddEvent("Attack", 0.5f, "SetState", EnemyGiantPenguin.State.Idle);
			animator.AddTransition("sleep", "Sleep");
			animator.AddTransition("wakeUp", "WakeUp");
			animator.AddTransition("idle", "Idle");
			animator.AddTransition("attack", "Attack");
			Object.FindObjectOfType<ObjectSpawner>().enemyGiantPenguinPrefab = giant;
			Marker("Enemy - Giant Penguin", "", -8f, 0f);
		};

		builders["Level_02_05"] = () =>
		{
			Level("Level_02_05");
			Stage0205 stage = Add<Stage0205>("Stage 02-05");
			MiniBossRoom(stage, new Vector2(205f, -39.5f), -45f, 9f, out stage.sfxrSynthController, out stage.miniBossEntryDoor, out stage.miniBossExitDoor);

			// It floats in the arena until the doors close, lands, then shoots, throws grenades that
			// drop runners, fires volleys and jumps to the other side.
			EnemyMiniBoss0205 boss = MiniBoss<EnemyMiniBoss0205>("Mini Boss 02-05", new Vector3(212f, -41f, 0f));
			stage.enemyMiniBoss0205 = boss;
			MiniBossParts(boss, out boss.healthBar, out boss.sfxrSynthController, out boss.explosionEffectPrefab, out boss.explosionSpawner);
			boss.controller = boss.gameObject.AddComponent<Controller2D>();
			boss.controller.collisionMask = ground;
			boss.myAnimator = Clips(boss, boss.spriteRenderer, Frames("Idle", 1, true), Frames("Activate", 6, false, (0, "PlayActivateSound"), (5, "SetStateIdle")),
				Frames("PreAttack01", 6, false), Frames("Attack01", 9, false, (2, "ShootAttack01Bullet"), (4, "ShootAttack01Bullet"), (6, "ShootAttack01Bullet"), (8, "SetStatePreAttack02")),
				Frames("Attack02", 2, true), Frames("Attack03", 2, true), Frames("Jump", 2, false), Frames("Death", 24, false, (23, "MiniBossDestroy")));
			boss.myAnimator.enabled = false;
			boss.bulletFirePrefab = Prefab<Transform>("Bullet Fire").gameObject;
			boss.attack01BulletPrefab = boss.attack03BulletPrefab = EnemyShot(players);
			boss.attack01BulletSpawnPositionOffset = boss.attack03BulletSpawnPositionOffset = new Vector2(1.25f, 1.5f);
			boss.attack02GrenadeSpawnPositionOffset = new Vector2(1f, 2.5f);

			EnemyMiniBoss0205Attack02Grenade grenade = Hazard<EnemyMiniBoss0205Attack02Grenade>("Grenade", 0.5f);
			grenade.controller = grenade.gameObject.AddComponent<Controller2D>();
			grenade.controller.collisionMask = ground;
			grenade.explosionPrefab = boss.explosionEffectPrefab.gameObject;
			grenade.sfxrSynthController = boss.sfxrSynthController;
			grenade.enemyMiniBoss0205Attack02MinionPrefab = Hazard<EnemyMiniBoss0205Attack02Minion>("Minion", 1f);
			grenade.enemyMiniBoss0205Attack02MinionPrefab.controller = grenade.enemyMiniBoss0205Attack02MinionPrefab.gameObject.AddComponent<Controller2D>();
			grenade.enemyMiniBoss0205Attack02MinionPrefab.controller.collisionMask = ground;
			grenade.enemyMiniBoss0205Attack02MinionPrefab.explosionPrefab = grenade.explosionPrefab;
			boss.enemyMiniBoss0205Attack02GrenadePrefab = grenade;
		};

		builders["Level_05_03"] = () =>
		{
			Level("Level_05_03");
			Stage0503 stage = Add<Stage0503>("Stage 05-03");
			MiniBossRoom(stage, new Vector2(229f, -52f), -59f, 4f, out stage.sfxrSynthController, out stage.miniBossEntryDoor, out stage.miniBossExitDoor);

			// It comes down, teleports to the other side and kicks across, slams down the debris,
			// sends its two clones charging and starts over.
			EnemyMiniBoss0503 boss = MiniBoss<EnemyMiniBoss0503>("Mini Boss 05-03", new Vector3(239f, -52f, 0f));
			stage.enemyMiniBoss0503 = boss;
			MiniBossParts(boss, out boss.healthBar, out boss.sfxrSynthController, out boss.explosionEffectPrefab, out boss.explosionSpawner);
			boss.rendererTransform = boss.spriteRenderer.transform;
			boss.defaultCollider = boss.GetComponent<BoxCollider2D>();
			// The kick's collider is on a child that hands its hits to the boss.
			boss.flyingKickCollider = Add<PolygonCollider2D>("Flying Kick", boss.transform);
			boss.flyingKickCollider.gameObject.AddComponent<EnemySendMessageHitParent>();
			boss.flyingKickCollider.tag = "Enemy";
			boss.flyingKickCollider.gameObject.layer = boss.gameObject.layer;
			boss.flyingKickCollider.isTrigger = true;
			boss.flyingKickCollider.points = new[] { new Vector2(-1.5f, 0.5f), new Vector2(1.5f, 1f), new Vector2(1.5f, 2f), new Vector2(-1.5f, 2.5f) };
			boss.myAnimator = Clips(boss, boss.spriteRenderer, Frames("Idle", 1, true), Frames("Teleport >>", 6, false, (5, "SetStateAttack01ATeleportB")),
				Frames("Teleport <<", 6, false, (5, "SetStateAttack01B")), Frames("PreAttack01", 6, false, (5, "SetMovePermission true")), Frames("Attack01", 2, true),
				Frames("Attack02", 2, true), Frames("Attack03", 2, true), Frames("Death", 24, false, (23, "MiniBossDestroy")));
			boss.cloneDeathPrefab = boss.explosionEffectPrefab.gameObject;

			boss.enemyMiniBoss0503DebrisPrefab = Hazard<EnemyMiniBoss0503Debris>("Debris", 1f);
			boss.enemyMiniBoss0503DebrisPrefab.explosionPrefab = boss.explosionEffectPrefab.gameObject;

			EnemyMiniBoss0503Clone clone = Hazard<EnemyMiniBoss0503Clone>("Mini Boss 05-03 Clone", 3f);
			clone.colliders.Add(clone.GetComponent<BoxCollider2D>());
			clone.colliders[0].enabled = false;
			clone.myAnimator = Clips(clone, clone.GetComponent<SpriteRenderer>(), Frames("Teleport", 6, false, (5, "Attack")), Frames("PreAttack", 6, false, (5, "SetMovePermission true")), Frames("Attack", 2, true));
			boss.enemyMiniBoss0503ClonePrefab = clone;
		};

		// The stage that finds where a fallen player comes back.
		builders["Level_04_05"] = () =>
		{
			Level("Level_04_05");
			Add<Stage0405>("Stage 04-05");
		};

		builders["Level_05_02"] = () =>
		{
			Level("Level_05_02");
			Stage0502 stage = Add<Stage0502>("Stage 05-02");
			stage.sfxrSynthController = stage.gameObject.AddComponent<SfxrSynthController>();
			stage.whiteFader = WhiteFader();
			stage.whiteFader.gameObject.SetActive(false);
			GameObject explosion = Explosion("Explosion");
			stage.screenExplosionSpawner = ScreenExplosions(explosion);
			stage.miniBossExitDoor = Solid("Exit Door", null, 11f, 3.5f, 1f, 7f, LayerMask.NameToLayer("Ground")).transform;

			// The wick runs over the players' heads and down to the TNT that holds the door.
			stage.wickCheckpointsHolder = Add<Transform>("Wick Checkpoints");
			foreach (Vector2 checkpoint in new[] { new Vector2(20f, 9f), new Vector2(20f, 5f), new Vector2(8f, 5f), new Vector2(8f, 1f) })
			{
				Add<Transform>("Wick Checkpoint", stage.wickCheckpointsHolder).position = checkpoint;
			}
			WickFlame wickFlame = Add<WickFlame>("Wick Flame");
			wickFlame.transform.position = new Vector3(-20f, 9f, 0f);
			wickFlame.particleSystem1 = Add<ParticleSystem>("Sparks", wickFlame.transform);
			wickFlame.particleSystem2 = Add<ParticleSystem>("Smoke", wickFlame.transform);

			EnemyTnt tnt = Foe<EnemyTnt>("Enemy - TNT", 1.5f, 1.5f);
			tnt.gameObject.SetActive(true);
			tnt.transform.position = new Vector3(8f, 0f, 0f);
			tnt.explosionEffectPrefab = explosion.GetComponent<ExplosionEffect>();
		};

		builders["Level_07_06"] = () =>
		{
			Level("Level_07_06");
			Stage0706 stage = Add<Stage0706>("Stage 07-06");
			stage.whiteFader = WhiteFader();
			stage.djTransform = Add<SpriteRenderer>("DJ").transform;
			stage.djTransform.position = new Vector3(12f, 0f, 0f);
			stage.boss07 = Foe<Boss07>("Boss 07", 2f, 4f);
			stage.boss07.transform.position = new Vector3(12f, 0f, 0f);
			stage.boss07.maxHealthCount = 60f;
			stage.bossHealthBar = BossHealthBar();
		};
	}

	/// <summary>
	/// The level's markers where ObjectSpawner puts the players.
	/// </summary>
	static SuperObject[] PlayerMarkers()
	{
		return new[] { GameObject.Find("Player 01").GetComponent<SuperObject>(), GameObject.Find("Player 02").GetComponent<SuperObject>() };
	}

	/// <summary>
	/// A mini-boss room around the camera point the stage holds, with the stage's sound: a floor at floorY, walls over the
	/// doors, the entry door (entryDoorHeight tall) and the 3-unit exit door where they close, and
	/// the trigger past the entry door that sends CloseMiniBossDoors. The players start outside.
	/// </summary>
	static void MiniBossRoom(MonoBehaviour stage, Vector2 centre, float floorY, float entryDoorHeight, out SfxrSynthController sfxrSynthController, out Transform entryDoor, out Transform exitDoor)
	{
		sfxrSynthController = stage.gameObject.AddComponent<SfxrSynthController>();
		SuperObject[] markers = PlayerMarkers();
		for (int i = 0; i < markers.Length; i++)
		{
			markers[i].m_X = (centre.x - 22f - i) * 16f;
			markers[i].m_Y = -floorY * 16f;
		}
		float top = centre.y + 10f;
		int layer = LayerMask.NameToLayer("Ground");
		Solid("Floor", null, centre.x - 10f, floorY - 1f, 60f, 2f, layer);
		Solid("Wall", null, centre.x - 13.5f, (top + floorY + entryDoorHeight) / 2f, 1f, top - floorY - entryDoorHeight, layer);
		Solid("Wall", null, centre.x + 13.5f, (top + floorY + 3f) / 2f, 1f, top - floorY - 3f, layer);
		entryDoor = Solid("Entry Door", null, centre.x - 13.5f, floorY + entryDoorHeight / 2f, 1f, entryDoorHeight, layer).transform;
		exitDoor = Solid("Exit Door", null, centre.x + 13.5f, floorY + 1.5f, 1f, 3f, layer).transform;
		TriggerEvent trigger = Solid("Mini Boss Trigger", null, centre.x - 11f, floorY + 4f, 4f, 8f, 0, "Untagged", true).gameObject.AddComponent<TriggerEvent>();
		trigger.tagToTriggerEvent = "Player";
		trigger.actionHolder = stage.gameObject;
		trigger.actionName = "CloseMiniBossDoors";
	}

	/// <summary>
	/// A mini-boss placed in the scene, on the right of its arena and facing left.
	/// </summary>
	static T MiniBoss<T>(string name, Vector3 position) where T : Enemy
	{
		T boss = Foe<T>(name, 2f, 3f);
		boss.gameObject.SetActive(true);
		boss.transform.position = position;
		boss.transform.localScale = new Vector3(-1f, 1f, 1f);
		boss.maxHealthCount = 40f;
		return boss;
	}

	/// <summary>
	/// A mini-boss's bar, off until its room closes, its sound, and its explosion with the spawner
	/// around it that its death switches on.
	/// </summary>
	static void MiniBossParts(Enemy boss, out HealthBar healthBar, out SfxrSynthController sfxrSynthController, out ExplosionEffect explosion, out ExplosionSpawner explosionSpawner)
	{
		healthBar = BossHealthBar(true);
		healthBar.gameObject.SetActive(false);
		sfxrSynthController = boss.gameObject.AddComponent<SfxrSynthController>();
		explosion = Explosion("Mini Boss Explosion").GetComponent<ExplosionEffect>();
		explosionSpawner = Add<ExplosionSpawner>("Explosion Spawner", boss.transform);
		explosionSpawner.explosionPrefab = explosion.gameObject;
		explosionSpawner.enabled = false;
	}

	/// <summary>
	/// A prefab that hurts a player it touches and that the players' shots pass through.
	/// </summary>
	static T Hazard<T>(string name, float size) where T : Component
	{
		T hazard = Body<T>(name, 0f, size, size, 0, "Enemy");
		hazard.GetComponent<BoxCollider2D>().offset = new Vector2(0f, size / 2f);
		return hazard;
	}
}
