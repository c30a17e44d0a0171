/*
 * Plays Level_01_01 as the host builds it, covering movement, weapons, enemies, traps, HUD, pause,
 * death and continue, two-player play, cages, signs and the exit. Begin clears the static
 * GameController state that otherwise carries from test to test, resets the engine and waits out
 * the level's opening. Do feeds key commands to Program.Run, Place teleports a player and lets
 * half a second pass, and Engine.Run or SetKey covers finer timing. Assertions read public fields
 * of the game's components and the active scene name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Playing a plain level, built by the host's own scene code: one test a job.
public class LevelTests
{
	/// <summary>
	/// Static GameController fields outlive a scene, so stats and safe positions are nulled,
	/// characters fixed at 1 and 3, and restartingScene cleared before the level starts. twoPlayers
	/// decides whether a second player is spawned. Player one is returned after three seconds, once
	/// it can be steered.
	/// </summary>
	static Player Begin(bool twoPlayers = false)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
		Engine.Reset();
		GameController.twoPlayersGame = twoPlayers;
		GameController.player01Stats = GameController.player02Stats = null;
		GameController.player01SafePosition = GameController.player02SafePosition = null;
		GameController.player01SelectedChar = 1;
		GameController.player02SelectedChar = 3;
		GameController.restartingScene = false;
		Scenes.Start("Level_01_01");
		// The stage card and the fade in.
		Engine.Run(3f);
		return Player.player01Instance;
	}

	/// <summary>
	/// Words go straight to Program.Run, for example ("hold", "RightArrow", "0.5") or ("press",
	/// "C"). A hold's duration elapses inside the call, as the assertions right after each hold
	/// rely on.
	/// </summary>
	static void Do(params string[] command)
	{
		Program.Run(command);
	}

	/// <summary>
	/// Writes the transform directly, skipping the controller's own movement, then runs half a
	/// second so the player lands or touches whatever is there before the caller asserts.
	/// </summary>
	static void Place(Player player, float x, float y)
	{
		player.transform.position = new Vector3(x, y, 0f);
		Engine.Run(0.5f);
	}

	[Fact]
	public void ThePlayerMovesJumpsShootsSwitchesWeaponsThrowsClimbsSwimsAndBounces()
	{
		Player player = Begin();
		Do("hold", "RightArrow", "0.5");
		Assert.True(player.transform.position.x > 3f);
		// Five is the sub-weapon count the grenade throw below takes down to 4.
		Assert.Equal(5, player.playerSubWeaponAmount);
		Do("press", "C");
		Do("press", "C");
		// Two presses in a row count as the double jump. Height is checked only after another 0.2
		// s of rise.
		Assert.Equal(2, player.jumpCount);
		Engine.Run(0.2f);
		Assert.True(player.transform.position.y > 1f);
		// A second more brings the player down again before firing.
		Engine.Run(1f);
		Do("hold", "X", "0.2");
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<PlayerBullet>());
		Do("press", "S");
		Assert.Equal(4, player.playerSubWeaponAmount);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<PlayerGrenade>());

		// Down crouches on a platform that can be passed from below, and down with jump drops through it.
		Place(player, 16f, 4.5f);
		// SetKey keeps Down held through the jump press, which a single Do press could not.
		Engine.SetKey(KeyCode.DownArrow, true);
		Engine.Run(0.3f);
		// Placed at y 4.5, the crouching player settles on the platform at y 4.
		Assert.Equal(4f, player.transform.position.y, 2);
		Do("press", "C");
		Engine.Run(0.3f);
		Engine.SetKey(KeyCode.DownArrow, false);
		// Below 3 means the player went down through the platform instead of jumping up.
		Assert.True(player.transform.position.y < 3f);

		// The loot box breaks under fire and drops fan ammo, which A and D switch from and to.
		Place(player, -2f, 0f);
		// Turning left first aims the held fire at the box, and the walk left afterwards collects
		// the dropped ammo.
		Do("press", "LeftArrow");
		Do("hold", "X", "1");
		Do("hold", "LeftArrow", "0.3");
		// Collecting the 50 rounds also selects Type02.
		Assert.Equal(50, player.bulletType02Amount);
		Assert.Equal(PlayerBullet.BulletType.Type02, player.bulletType);
		Do("press", "A");
		Assert.Equal(PlayerBullet.BulletType.Type01, player.bulletType);
		Do("press", "D");
		Assert.Equal(PlayerBullet.BulletType.Type02, player.bulletType);

		// At x 14 holding Up grabs the ladder, and the climb ends at y 4. Jump then lets go.
		Place(player, 14f, 0f);
		Do("hold", "UpArrow", "1");
		Assert.True(player.isOnLadder);
		Assert.Equal(4f, player.transform.position.y, 2);
		Do("press", "C");

		// The first placement settles the player. Moving to (28, 0.5) drops it on what bounces it
		// past y 5 within 0.3 s.
		Place(player, 26f, 0f);
		player.transform.position = new Vector3(28f, 0.5f, 0f);
		Engine.Run(0.3f);
		Assert.True(player.transform.position.y > 5f);

		// Dropped at x -17 into the pool, the player is swimming after 1.5 s more.
		Place(player, -17f, 1f);
		Engine.Run(1.5f);
		Assert.True(player.isSwimming);
	}

	[Fact]
	public void TheOtherCharactersSpecialsAreThePiercingShotAndTheBats()
	{
		Begin();
		// The special reads the selected character on GameController when S is pressed, so
		// switching it between throws tries both. Two sub-weapons allow two throws.
		GameController.player01SelectedChar = 2;
		Player player = Player.player01Instance;
		player.playerSubWeaponAmount = 2;
		Do("press", "S");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<PlayerBullet2>());
		GameController.player01SelectedChar = 3;
		Engine.Run(1f);
		Do("press", "S");
		// Character 3's special brings the count of PlayerBullet2 objects to six.
		Assert.Equal(6, UnityEngine.Object.FindObjectsOfType<PlayerBullet2>().Length);
	}

	[Fact]
	public void EnemiesSpawnHurtThePlayerAndDieForScoreTrapsHurtAndBlocksBreak()
	{
		Player player = Begin();
		// The level starts with four enemies.
		Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<Enemy>().Length);
		// The shooter holds its fire until its bullets are what is tried.
		EnemyWalker02 shooter = UnityEngine.Object.FindObjectOfType<EnemyWalker02>();
		EnemyBullet bullet = shooter.bulletPrefab;
		shooter.bulletPrefab = null;
		EnemyWalker01 walker = UnityEngine.Object.FindObjectOfType<EnemyWalker01>();
		// Frozen, the walker stays three units in front of the player while it is shot.
		walker.canMove = false;
		Place(player, walker.transform.position.x - 3f, 0f);
		Do("hold", "X", "0.6");
		Engine.Run(0.5f);
		Assert.Null(UnityEngine.Object.FindObjectOfType<EnemyWalker01>());
		Assert.Equal(100, player.score);
		// The walker is worth 100. The HUD pads the score to eight digits, with the leading zeros
		// inside a colour tag.
		Assert.Equal("<color=#808080>00000</color>100", HUDController.instance.player01Score.text);

		Place(player, UnityEngine.Object.FindObjectOfType<EnemyBat>().transform.position.x, 2f);
		// Health stands one below full here. The hits that follow take it down one at a time: 3
		// from the shooter, 2 from the spikes.
		Assert.Equal(4f, player.healthCount);
		// Away from the gap, which the recoil would reach.
		player.transform.position = new Vector3(46f, 0f, 0f);
		Engine.Run(3.5f);
		shooter.bulletPrefab = bullet;
		// Stands three units ahead of the shooter, using the sign of its x scale as its facing,
		// but never left of x 33. For example, a shooter at 32 facing left gives 29, and the Max
		// raises it to 33.
		Place(player, Mathf.Max(33f, shooter.transform.position.x + Mathf.Sign(shooter.transform.localScale.x) * 3f), 0f);
		Engine.Run(2f);
		// The prefab is removed again after two seconds so no further shots follow.
		shooter.bulletPrefab = null;
		Assert.Equal(3f, player.healthCount);
		Engine.Run(3.5f);
		// The spike trap's marker "0;1;1" gives its start delay, then its show and hide times.
		Assert.Equal(1f, UnityEngine.Object.FindObjectOfType<TrapSpike>().timeToHide);
		Place(player, 24f, 3f);
		// Standing on the spikes at (24, 3) costs one more point.
		Assert.Equal(2f, player.healthCount);

		Place(player, -5f, 0f);
		Do("press", "LeftArrow");
		Do("hold", "X", "2");
		// Two seconds of fire facing left leave no Destructible in the scene.
		Assert.Null(UnityEngine.Object.FindObjectOfType<Destructible>());
	}

	[Fact]
	public void EnemyShotsArcOntoThinLedgesHitOnceAndTheSpiderShooterFansDownwardFacingLeft()
	{
		Player player = Begin();
		EnemyBullet prefab = UnityEngine.Object.FindObjectOfType<EnemyWalker02>().bulletPrefab;
		// Falling in an arc onto a thin ledge below its launch line.
		BoxCollider2D ledge = Scenes.Add<BoxCollider2D>("Ledge");
		ledge.size = new Vector2(10f, 0.0625f);
		ledge.transform.position = new Vector3(12f, 3f, 0f);
		ledge.gameObject.layer = LayerMask.NameToLayer("Ground");
		EnemyBullet arc = UnityEngine.Object.Instantiate(prefab, new Vector3(6f, 5f, 0f), Quaternion.identity);
		arc.SetBulletDirection(Vector2.right, Vector3.one);
		arc.useGravity = true;
		Engine.Run(0.8f);
		// A destroyed Unity object converts to false, so the shot must have struck the ledge
		// within 0.8 s.
		Assert.False(arc);

		// Over the player's head, with both kinds of extra ray reaching into it.
		EnemyBullet shot = UnityEngine.Object.Instantiate(prefab, new Vector3(0.5f, 2.5f, 0f), Quaternion.identity);
		shot.SetBulletDirection(Vector2.right, Vector3.one);
		shot.bulletImpactPrefab = Scenes.Prefab<SpriteRenderer>("Impact").gameObject;
		shot.enemyBulletExtraRaycasts.Add(new BulletExtraRaycast { originPositionOffset = Vector2.down, extraRaycastCollisionsMask = LayerMask.GetMask("Player 01") });
		shot.enemyBulletExtraRaycasts2.Add(Scenes.Add<Transform>("Ray", shot.transform));
		shot.enemyBulletExtraRaycasts2[0].localPosition = Vector3.down;
		shot.extraRaycastCollisionMask2 = LayerMask.GetMask("Player 01");
		Engine.Run(0.5f);
		// Health falls only to 4, one below the full 5 implied by the HUD test's 0.8 bar after one
		// damage. So the shot and both rays together hit once and left a single impact.
		Assert.Equal(4f, player.healthCount);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), renderer => renderer.name == "Impact(Clone)");

		// Facing left, the spider's fan still points down.
		EnemySpiderShooter spider = Scenes.Add<EnemySpiderShooter>("Spider Shooter");
		// The spider gets only the renderer and bullet prefab its attack uses. An x scale of -1
		// turns it left.
		spider.spriteRenderer = Scenes.Add<SpriteRenderer>("Sprite", spider.transform);
		spider.enemyBulletPrefab = prefab;
		spider.transform.position = new Vector3(6f, 6f, 0f);
		spider.transform.localScale = new Vector3(-1f, 1f, 1f);
		// SendMessage runs Attack at once, without the spider's own trigger.
		spider.gameObject.SendMessage("Attack");
		Engine.Run(0.1f);
		// Three bullets must lie below the spider's y of 6 and within two units of its x after 0.1
		// s. A fan aimed sideways or up would fail this.
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<EnemyBullet>().Count(bullet => bullet.transform.position.y < 6f && Mathf.Abs(bullet.transform.position.x - 6f) < 2f));
	}

	[Fact]
	public void AFishThatTouchesTheWaterWaitsTwoSecondsBeforeItAttacksAgain()
	{
		// By the pool, out of the patrolling fish's reach.
		Player player = Begin();
		Place(player, -8f, 0f);
		// Four seconds at x -8 let the level settle before the fish is moved.
		Engine.Run(4f);
		// It leaves the water and comes back in, then sees the player.
		EnemyFish fish = UnityEngine.Object.FindObjectOfType<EnemyFish>();
		fish.transform.position = new Vector3(-17f, 0f, 0f);
		// One step with the fish out of the water, then back in at y -4, is the re-entry the wait
		// starts from.
		Engine.Step();
		fish.transform.position = new Vector3(-17f, -4f, 0f);
		// The player is two units from the fish at its depth, where it can see them.
		player.transform.position = new Vector3(-15f, -4f, 0f);
		Engine.Run(1f);
		Assert.Equal(EnemyFish.State.Patrol, fish.state);
		Engine.Run(2f);
		// Still patrolling after 1 s, attacking once 3 s have passed, which brackets the
		// two-second wait.
		Assert.Equal(EnemyFish.State.Attack, fish.state);
	}

	[Fact]
	public void AShotWhoseTwoKindsOfExtraRaysBothReachAnEnemyHitsItOnce()
	{
		Player player = Begin();
		PlayerBullet bullet = player.bulletType01Prefab;
		// The rays go on the prefab, so every later player bullet carries them. Offsets of 4 and
		// 4.5 units down reach the walker on the ground while the shot flies over it from the
		// platform.
		bullet.playerBulletExtraRaycasts.Add(new BulletExtraRaycast { originPositionOffset = new Vector2(0f, -4f), extraRaycastCollisionsMask = LayerMask.GetMask("Enemy") });
		bullet.playerBulletExtraRaycasts2.Add(Scenes.Add<Transform>("Extra Ray", bullet.transform));
		bullet.playerBulletExtraRaycasts2[0].localPosition = new Vector3(0f, -4.5f, 0f);
		bullet.extraRaycastCollisionMask2 = LayerMask.GetMask("Enemy");
		EnemyWalker01 walker = UnityEngine.Object.FindObjectOfType<EnemyWalker01>();
		walker.canMove = false;
		// From the platform the shot itself flies over the enemy.
		Place(player, 16f, 4.5f);
		walker.transform.position = new Vector3(20f, 0f, 0f);
		Do("press", "X");
		Engine.Run(0.5f);
		// Exactly one point of damage shows both ray kinds counted as a single hit.
		Assert.Equal(walker.maxHealthCount - 1f, walker.healthCount);
	}

	[Fact]
	public void AnExplosionWithNoFuseGoesOffAtOnceWhereItLandsAndKillsTheEnemyThere()
	{
		Begin();
		EnemyWalker01 walker = UnityEngine.Object.FindObjectOfType<EnemyWalker01>();
		Explosion explosion = Scenes.Prefab<Explosion>("Explosion");
		// The prefab's timer is zeroed and given a trigger collider before instantiating. The copy
		// starts as the walker's child and must end up at the scene root, with the walker gone,
		// within 0.1 s.
		explosion.timer = 0f;
		explosion.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
		explosion = UnityEngine.Object.Instantiate(explosion, walker.transform.position, Quaternion.identity, walker.transform);
		Engine.Run(0.1f);
		Assert.True(explosion && explosion.transform.parent == null);
		Assert.Null(UnityEngine.Object.FindObjectOfType<EnemyWalker01>());
	}

	[Fact]
	public void TheHudFollowsLivesAmmoSubWeaponAndHealth()
	{
		Player player = Begin();
		HUDController hud = HUDController.instance;
		// At score 0 all eight digits are inside the colour tag.
		Assert.Equal("<color=#808080>00000000</color>", hud.player01Score.text);
		Assert.Equal("<color=#808080>x</color>3", hud.textPlayer01LifeCount.text);
		Do("hold", "RightArrow", "1");
		// A second of walking right takes lives from 3 to 4.
		Assert.Equal("<color=#808080>x</color>4", hud.textPlayer01LifeCount.text);
		Assert.Equal("005", hud.textPlayer01PlayerSubWeaponAmount.text);
		Do("press", "S");
		Assert.Equal("004", hud.textPlayer01PlayerSubWeaponAmount.text);
		player.Hit(new EnemyHit { damage = 1f });
		Engine.Run(1f);
		// One damage leaves the bar at 0.8 of its width, which matches 4 of 5.
		Assert.Equal(0.8f, hud.player01HealthBar.bar.localScale.x, 2);
	}

	[Fact]
	public void PauseStopsTimeAndItsMenuResumesOrExitsToTheTitle()
	{
		Begin();
		Do("press", "Escape");
		// A time scale of 0 is the pause itself. The menu keeps working while time is stopped.
		Assert.Equal(0f, Time.timeScale);
		MenuPause menu = UnityEngine.Object.FindObjectOfType<MenuPause>();
		Assert.Equal(new[] { "Resume", "Restart", "Controls", "Exit" }, menu.textMenuEntries.ConvertAll(text => text.text).ToArray());
		// Return on Resume closes the menu, and 1.2 s covers its closing before time runs at 1
		// again.
		Do("press", "Return");
		Engine.Run(1.2f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(UnityEngine.Object.FindObjectOfType<MenuPause>());

		Do("press", "Escape");
		// Two downs reach Controls, which opens the control mapper.
		Do("press", "DownArrow", "DownArrow", "Return");
		Engine.Run(1.2f);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Rewired.UI.ControlMapper.ControlMapper>());
		Do("press", "Escape");
		Do("press", "Escape");
		// After the two Escapes, three downs from the top reach Exit, the fourth entry.
		Do("press", "DownArrow", "DownArrow", "DownArrow", "Return");
		Engine.Run(2f);
		Assert.Equal("Scene_03_TitleScreen", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void DeathRespawnsAtSafeGroundThenTheContinuePromptReloadsAndGameOverEnds()
	{
		Player player = Begin();
		// Walking left first lets a safe ground position be recorded. Placing at x -30 then kills
		// the player.
		Do("hold", "LeftArrow", "0.5");
		Place(player, -30f, 0f);
		Engine.Run(1f);
		// One death takes lives from 3 to 2.
		Assert.Equal(2, GameController.player01Stats.lifeCount);
		Engine.Run(2f);
		Assert.True(Player.player01Instance.isAlive);
		// The respawn lands at the recorded safe ground x, to one decimal.
		Assert.Equal(GameController.player01SafePosition.lastSafeGroundPosition.x, Player.player01Instance.transform.position.x, 1);

		// With one life left, the next death opens the continue prompt and stops time.
		Player.player01Instance.lifeCount = 1;
		Place(Player.player01Instance, -30f, 0f);
		Engine.Run(2f);
		Assert.NotNull(GameOverContinue.instance);
		Assert.Equal(0f, Time.timeScale);
		Do("press", "Return");
		Engine.Run(3f);
		// Accepting the continue restores 3 lives, leaves continueCount at 2 and reloads the same
		// level with a new player.
		Assert.Equal(3, GameController.player01Stats.lifeCount);
		Assert.Equal(2, GameController.player01Stats.continueCount);
		Assert.Equal("Level_01_01", SceneManager.GetActiveScene().name);
		Assert.NotNull(Player.player01Instance);

		Engine.Run(3f);
		Player.player01Instance.lifeCount = 1;
		// With no continues left, death shows game over, which returns to the title within the
		// next four seconds.
		Player.player01Instance.continueCount = 0;
		Place(Player.player01Instance, -30f, 0f);
		Engine.Run(3f);
		Assert.NotNull(GameOver.instance);
		Engine.Run(4f);
		Assert.Equal("Scene_03_TitleScreen", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TwoPlayersMoveAndShootAndOneOutOfLivesDropsBackIn()
	{
		Begin(true);
		Player two = Player.player02Instance;
		float start = two.transform.position.x;
		// Keypad6 and M move and fire for player two, who is checked separately from player one.
		Do("hold", "Keypad6", "0.5");
		Assert.True(two.transform.position.x > start + 1f);
		Do("hold", "M", "0.2");
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<PlayerBullet>(), bullet => bullet.playerNumber == Player.PlayerNumber.Two);

		Player.player01Instance.lifeCount = 1;
		// At y -13 the fall kills. With one life, player one is removed and its stats keep 0
		// lives.
		Place(Player.player01Instance, Player.player01Instance.transform.position.x, -13f);
		Engine.Run(2f);
		Assert.False(Player.player01Instance);
		Assert.Equal(0, GameController.player01Stats.lifeCount);
		// Pressing jump brings player one back in, spending a continue.
		Do("press", "C");
		Engine.Run(0.5f);
		Assert.NotNull(Player.player01Instance);
		Assert.Equal(2, GameController.player01Stats.continueCount);
	}

	[Fact]
	public void ACageThatComesIntoViewHoldsTheFallenPlayerWhoHasLivesLeft()
	{
		Begin(true);
		Player.player01Instance.lifeCount = 1;
		Place(Player.player01Instance, Player.player01Instance.transform.position.x, -13f);
		Place(Player.player02Instance, Player.player02Instance.transform.position.x, -13f);
		Assert.Equal(0, GameController.player01Stats.lifeCount);
		// Player two, whose lives were left as they were, is gone after the fall just like player
		// one.
		Assert.False(Player.player02Instance);

		// The prefab gets the parts the cage uses, and all three caged images share one object.
		PlayerCage cage = Scenes.Prefab<PlayerCage>("Player Cage");
		cage.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
		cage.spriteRenderer = cage.gameObject.AddComponent<SpriteRenderer>();
		cage.indicatorRenderer = Scenes.Add<SpriteRenderer>("Indicator", cage.transform);
		cage.player01Caged = cage.player02Caged = cage.player03Caged = Scenes.Add<ColorSwap>("Caged", cage.transform);
		// Placed at the camera, the cage is in view on the first step.
		cage = UnityEngine.Object.Instantiate(cage, Camera.main.transform.position, Quaternion.identity);
		Engine.Step();
		// It takes player two, the fallen player with lives left, and not player one, who has
		// none.
		Assert.Equal(Player.PlayerNumber.Two, cage.cagedPlayerNumber);
		Assert.True(cage.spriteRenderer.enabled);
	}

	[Fact]
	public void AnInfoSignShowsItsTextAndTheExitLoadsTheNextLevelKeepingTheScore()
	{
		Player player = Begin();
		// At x 56 the player stands by the info sign.
		Place(player, 56f, 0f);
		Engine.Run(2f);
		Assert.Equal("Press jump twice to double jump", UnityEngine.Object.FindObjectOfType<InfoSignDialog>().textDialogMessage.text);
		player.score = 300;
		// At x 64 the player reaches the exit. The score set just before must carry into
		// Level_01_02.
		Place(player, 64f, 0f);
		Engine.Run(2f);
		Assert.Equal("Level_01_02", SceneManager.GetActiveScene().name);
		Assert.Equal(300, Player.player01Instance.score);
	}
}
