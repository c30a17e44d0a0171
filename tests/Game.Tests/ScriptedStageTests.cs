/*
 * Tests scripted set pieces by loading real scenes, driving time with the engine and checking the
 * resulting state. Each test starts from Begin, which resets the engine and the game's static
 * settings before loading a scene. Engine.Run then advances time and Engine.SetKey holds keys,
 * while SendMessage delivers hits. The second counts in Run calls are cumulative from scene start,
 * so several checks rely on totals: the TNT wick tests compare 11 and 13.5 seconds of burning
 * against 11.5 with the TNT shot first.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripted stages, built by the host's scenes: the mini-boss rooms, the penguins, the respawn search, the TNT wick and the DJ.
public class ScriptedStageTests
{
	/// <summary>
	/// GameController fields are static and outlive each test, so each one is set here before the
	/// scene loads; stats are cleared to null, and the 0502 tests read them after the scene has
	/// run.
	/// </summary>
	static void Begin(string sceneName, bool twoPlayers = false)
	{
		Engine.Reset();
		// A fresh temp directory per call keeps data saved by one test from being read by another.
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
		GameController.twoPlayersGame = twoPlayers;
		GameController.player01SelectedChar = GameController.player02SelectedChar = 1;
		GameController.player01Stats = GameController.player02Stats = null;
		GameController.restartingScene = false;
		Scenes.Start(sceneName);
	}

	// Walks the player from outside the room past the trigger that closes its doors.
	static void EnterMiniBossRoom(string sceneName)
	{
		Begin(sceneName);
		// Holding right for two seconds carries the player past the door trigger; the extra second
		// after release lets the room settle.
		Engine.SetKey(KeyCode.RightArrow, true);
		Engine.Run(2f);
		Engine.SetKey(KeyCode.RightArrow, false);
		Engine.Run(1f);
	}

	static void Hurt(Component enemy, float damage)
	{
		// The hit is credited to player one, whose kills the achievement checks count.
		enemy.SendMessage("Hit", new PlayerHit { damage = damage, playerNumber = Player.PlayerNumber.One });
	}

	[Fact]
	public void TheRoomOf0205ClosesAndHoldsTheCameraUntilItsMiniBossDiesThenOpens()
	{
		EnterMiniBossRoom("Level_02_05");
		Stage0205 stage = Stage0205.instance;
		EnemyMiniBoss0205 boss = stage.enemyMiniBoss0205;
		Assert.True(stage.miniBossEntryDoor.gameObject.activeSelf);
		// A null follow target plus a fixed position means the camera is parked on the room rather
		// than following the player.
		Assert.Null(CameraFollow.instance.targetTransform01);
		Assert.Equal(new Vector2(205f, -39.5f), CameraFollow.instance.targetPosition);

		// It arrives, lands and opens fire.
		Engine.Run(9f);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<EnemyBullet>());
		// Its grenades are lobbed: they rise before they fall.
		boss.gameObject.SendMessage("ShootAttack02Grenade");
		Transform grenade = UnityEngine.Object.FindObjectOfType<EnemyMiniBoss0205Attack02Grenade>().transform;
		float launchHeight = grenade.position.y;
		Engine.Run(0.1f);
		Assert.True(grenade.position.y > launchHeight);

		// Damage equal to maxHealthCount empties the boss's health in one hit.
		Hurt(boss, boss.maxHealthCount);
		Engine.Run(7f);
		// Unity overloads == so a destroyed object compares equal to null.
		Assert.True(boss == null);
		Assert.False(stage.miniBossEntryDoor.gameObject.activeSelf);
		Assert.False(stage.miniBossExitDoor.gameObject.activeSelf);
		Assert.Equal(Player.player01Instance.transform, CameraFollow.instance.targetTransform01);
		Assert.True(new Steamworks.Data.Achievement("kill_miniboss_skull").State);
	}

	[Fact]
	public void TheRoomOf0503ClosesAndHoldsTheCameraUntilItsMiniBossDiesThenOpens()
	{
		EnterMiniBossRoom("Level_05_03");
		Stage0503 stage = Stage0503.instance;
		EnemyMiniBoss0503 boss = stage.enemyMiniBoss0503;
		Assert.Null(CameraFollow.instance.targetTransform01);
		Assert.Equal(new Vector2(229f, -52f), CameraFollow.instance.targetPosition);

		// It comes down, teleports across and charges back to slam.
		Engine.Run(9f);
		// At 9 seconds the boss is in Attack01B; 1.5 seconds later it has moved to Attack02.
		Assert.Equal(EnemyMiniBoss0503.State.Attack01B, boss.state);

		Engine.Run(1.5f);
		Assert.Equal(EnemyMiniBoss0503.State.Attack02, boss.state);
		Hurt(boss, boss.maxHealthCount);
		Engine.Run(6f);
		Assert.True(boss == null);
		Assert.False(stage.miniBossEntryDoor.gameObject.activeSelf);
		Assert.Equal(Player.player01Instance.transform, CameraFollow.instance.targetTransform01);
		Assert.True(new Steamworks.Data.Achievement("kill_miniboss_garlic").State);
	}

	[Fact]
	public void ThePlayersOf0203ArePenguinsAndAHitWakesTheGiantPenguinWhichFires()
	{
		Begin("Level_02_03");
		Engine.Run(0.5f);
		Assert.IsType<PlayerPenguim>(Player.player01Instance);
		Assert.Equal("Players", Player.player01Instance.transform.parent.name);

		EnemyGiantPenguin giant = UnityEngine.Object.FindObjectOfType<EnemyGiantPenguin>();
		Hurt(giant, 1f);
		Assert.Equal(EnemyGiantPenguin.State.WakeUp, giant.state);
		Engine.Run(2.5f);
		Assert.Equal(EnemyGiantPenguin.State.Idle, giant.state);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<EnemyBullet>());
	}

	[Fact]
	public void APlayerWhoFallsIn0405WhereNoColumnAheadHoldsGroundComesBackAtTheOrigin()
	{
		Begin("Level_04_05");
		Engine.Run(3f);
		// Dropped at x = 31, the player has no ground to land on; after five seconds they must be
		// alive at x = 0 to two decimals.
		Player.player01Instance.transform.position = new Vector3(31f, 0f, 0f);
		Engine.Run(5f);
		// Unity's implicit bool is false for a destroyed player, which guards the isAlive read.
		Assert.True(Player.player01Instance && Player.player01Instance.isAlive);
		Assert.Equal(0f, Player.player01Instance.transform.position.x, 2);
	}

	[Fact]
	public void ShootingTheTntOf0502OpensTheDoorAndTheWickThenBurnsOutHarmlessly()
	{
		Begin("Level_05_02");
		Engine.Run(0.5f);
		// Four damage is enough to destroy the TNT here.
		Hurt(EnemyTnt.instance, 4f);
		Engine.Run(8f);
		Assert.True(EnemyTnt.instance == null);
		Assert.False(Stage0502.instance.miniBossExitDoor.gameObject.activeSelf);
		Engine.Run(3f);
		Assert.True(Player.player01Instance.isAlive);
	}

	[Fact]
	public void TheWickOf0502ReachingTheTntKillsThePlayerWhoLosesALife()
	{
		Begin("Level_05_02");
		Engine.Run(0.5f);
		int lives = GameController.player01Stats.lifeCount;
		// Eleven seconds in total without shooting the TNT lets the wick reach it.
		Engine.Run(10.5f);
		Assert.False(Player.player01Instance && Player.player01Instance.isAlive);
		Assert.Equal(lives - 1, GameController.player01Stats.lifeCount);
		// The exit door stays shut because the TNT was never shot.
		Assert.True(Stage0502.instance.miniBossExitDoor.gameObject.activeSelf);
	}

	[Fact]
	public void TheWickOf0502KillingTwoPlayersWithNoLivesOrContinuesLeftEndsTheGame()
	{
		Begin("Level_05_02", true);
		Engine.Run(0.5f);
		foreach (Player player in new[] { Player.player01Instance, Player.player02Instance })
		{
			// With one life and no continues each, a single wick blast per player leaves nothing
			// to respawn with.
			player.lifeCount = 1;
			player.continueCount = 0;
		}
		Engine.Run(13f);
		Assert.NotNull(GameOver.instance);
	}

	[Fact]
	public void TheDjOf0706RisesAndGivesWayToBoss07WithItsHealthBar()
	{
		Begin("Level_07_06");
		Stage0706 stage = Stage0706.instance;
		Engine.Run(8f);
		Assert.True(stage.djTransform.position.y > 0f);
		Assert.False(stage.boss07.gameObject.activeSelf);

		Engine.Run(4f);
		Assert.False(stage.djTransform.gameObject.activeSelf);
		// The DJ ends hidden at a height of 6 once boss07 is shown.
		Assert.Equal(6f, stage.djTransform.position.y, 3);
		Assert.True(stage.boss07.gameObject.activeSelf);
		Assert.True(stage.boss07.healthBar.enabled);
	}
}
