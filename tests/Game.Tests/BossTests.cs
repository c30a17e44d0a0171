using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The boss stages from the start, through the same scene code as the host: the entrance, the
// health bar under the players' hits, the death and the Summary, and the achievements on the way.
public class BossTests : IDisposable
{
	// Boss04's own Awake leaves it out of Enemy.enemyCount while its OnDestroy still counts it
	// down, so the count is set back for the tests that follow.
	public void Dispose()
	{
		Engine.Reset();
		Enemy.enemyCount = 0;
	}

	static void Begin(string sceneName)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
		Engine.Reset();
		GameController.twoPlayersGame = false;
		GameController.player01SelectedChar = 1;
		GameController.player01Stats = null;
		GameController.restartingScene = false;
		GameController.gameMode = GameController.GameMode.Normal;
		GameController.noDeathStage = true;
		Scenes.Start(sceneName);
	}

	// Runs frames until the condition holds, for at most the given seconds.
	static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (float time = 0f; time < seconds && !condition(); time += Time.deltaTime)
		{
			Engine.Step();
		}
		return condition();
	}

	static void Hit(Enemy boss, float damage, PlayerHit.AttackType attackType = PlayerHit.AttackType.Bullet)
	{
		boss.Hit(new PlayerHit { damage = damage, playerNumber = Player.PlayerNumber.One, attackType = attackType, direction = Vector2.right });
	}

	[Theory]
	[InlineData("Level_01_06", "Level_02_01")]
	[InlineData("Level_03_06", "Level_04_01")]
	[InlineData("Level_04_06", "Level_05_01")]
	[InlineData("Level_05_06", "Level_06_01")]
	[InlineData("Level_06_06", "Level_07_01")]
	public void ABossArrivesLosesHealthToHitsAndItsDeathLeadsThroughTheSummaryToTheNextStage(string sceneName, string nextScene)
	{
		Begin(sceneName);
		PersistentData.InitializeData();
		int stage = sceneName[7] - '0';
		Globals.levels[stage].unlocked = false;

		// The entrance runs, then the boss can be hurt and shows its bar.
		Enemy boss = null;
		Assert.True(RunUntil(() => (boss = UnityEngine.Object.FindObjectsOfType<Enemy>().FirstOrDefault(enemy => enemy.name.StartsWith("Boss 0") && !enemy.name.Contains("("))) && boss.canHurt, 30f));
		HealthBar healthBar = UnityEngine.Object.FindObjectsOfType<HealthBar>().Single(bar => bar.name == "Boss Health Bar");
		Engine.Run(1f);
		Assert.Equal(1f, healthBar.bar.localScale.x);

		Hit(boss, boss.maxHealthCount / 2f);
		Engine.Run(1f);
		Assert.Equal(0.5f, healthBar.bar.localScale.x, 2);

		Hit(boss, boss.maxHealthCount);
		Assert.True(RunUntil(() => Summary.instance, 20f));
		Engine.Step();
		Assert.False(boss);
		int score = GameController.player01Stats.score;
		Assert.True(score >= boss.scoreBonus);
		Assert.Equal(score, Globals.highscoreArcadeSinglePlayer);
		Assert.True(Globals.levels[stage].unlocked);
		Steamworks.Data.Leaderboard? leaderboard = Steamworks.SteamUserStats.FindLeaderboardAsync(SteamLeaderboards.leaderboardIdNormalSinglePlayer).Result;
		Assert.Equal(score, leaderboard.Value.GetScoresAsync(10).Result[0].Score);

		Program.Run(new[] { "press", "C" });
		Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == nextScene, 2f));
	}

	[Fact]
	public void KillsAmmoAndAStageWithoutDyingUnlockTheirAchievementsOnce()
	{
		Begin("Level_03_06");
		Engine.Run(1f);

		// Ammo counts by its total: 200, then 400.
		for (int i = 0; i < 2; i++)
		{
			Collectable ammo = Scenes.Add<BoxCollider2D>("Loot - Bullet Type 02", null).gameObject.AddComponent<Collectable>();
			ammo.GetComponent<BoxCollider2D>().isTrigger = true;
			ammo.tag = "Collectable";
			ammo.collectableType = Collectable.CollectableType.BulletType02;
			ammo.collectableAmount = 200;
			ammo.transform.position = Player.player01Instance.transform.position + Vector3.up;
			Engine.Run(0.5f);
		}

		// A killing blow by a special attack, the third boss, and the stage with no death.
		Boss03 boss = UnityEngine.Object.FindObjectOfType<Boss03>();
		Assert.True(RunUntil(() => boss.canHurt, 10f));
		Hit(boss, 1000f, PlayerHit.AttackType.Special);
		Assert.True(RunUntil(() => Summary.instance, 20f));
		Engine.Step();

		// The mini-boss of 05-03, killed in its room.
		SceneManager.LoadScene("Level_05_03");
		Engine.Run(1f);
		EnemyMiniBoss0503 miniBoss = UnityEngine.Object.FindObjectOfType<EnemyMiniBoss0503>();
		miniBoss.Hit(new PlayerHit { damage = 1000f, dealDamageWhenInactive = true, playerNumber = Player.PlayerNumber.One });
		Engine.Run(5f);

		string[] unlocked = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "achievements.txt"));
		Assert.Equal(new[] { "1st_kill", "200_bullets", "400_bullets", "special_kill", "kill_3rd_boss", "no_death_stage", "kill_miniboss_garlic" }.OrderBy(id => id), unlocked.OrderBy(id => id));
	}
}
