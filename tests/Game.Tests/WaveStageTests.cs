/*
 * Tests the witch taxi and the wave stages by loading scenes and stepping the engine until the
 * level changes. Begin resets the engine, the static game settings and each wave stage's static
 * currentLevel. The wave test kills every hittable enemy before each step, so only the stage's own
 * sequencing decides when the level ends.
 */
using System;
using System.IO;
using System.Linq;
using Steamworks.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The witch taxi at the end of 01-04 and the wave stages, built and played through the host's scenes.
public class WaveStageTests
{
	void Begin(string sceneName)
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
		GameController.twoPlayersGame = false;
		GameController.gameMode = GameController.GameMode.Normal;
		GameController.player01SelectedChar = 1;
		GameController.player01Stats = null;
		GameController.restartingScene = false;
		// These static level counters survive between tests, so a previous run would otherwise
		// start the stage mid-sequence.
		Stage0105.currentLevel = Stage0605.currentLevel = Stage0701.currentLevel = 0;
		Scenes.Start(sceneName);
	}

	[Fact]
	public void TheWitchTaxiAtTheExitTalksAndReturnTakesThePlayerToTheNextLevel()
	{
		Begin("Level_01_04");
		Engine.Run(3f);
		// Set down just before the exit.
		Player.player01Instance.transform.position = GameObject.Find("Level Exit").transform.position + new Vector3(0f, -2f, 0f);
		Engine.Run(8f);
		Assert.Contains("text \"Witch\"", Scenes.Screen());
		Assert.Contains("text \"Need a ride? Hop in!\"", Scenes.Screen());

		// The key press goes through the program's command entry rather than Engine.SetKey.
		Program.Run(new[] { "press", "Return" });
		Engine.Run(2f);
		Assert.Equal("Level_01_05", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData("Level_01_05", "Level_01_06", "kill_miniboss_ghost")]
	[InlineData("Level_06_05", "Level_06_06", "kill_miniboss_fishman")]
	[InlineData("Level_07_01", "Level_07_02", "kill_miniboss_big_skull")]
	public void AWaveStageGoesThroughItsWavesAndItsMiniBossToTheNextLevel(string sceneName, string nextSceneName, string achievement)
	{
		Begin(sceneName);
		int checkpoints = 0;
		bool showing = false;
		// The loop stops when the scene changes or after 5400 steps, whichever comes first.
		for (int frame = 0; frame < 60 * 90 && SceneManager.GetActiveScene().name == sceneName; frame++)
		{
			// Each enemy that comes into reach is shot down at once.
			foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>().Where(enemy => enemy.isAlive && enemy.canHurt))
			{
				enemy.SendMessage("Hit", new PlayerHit { damage = 100f, playerNumber = Player.PlayerNumber.One });
			}
			Engine.Step();
			// The balloon flyers bob in height only.
			Assert.All(UnityEngine.Object.FindObjectsOfType<EnemyBaloonFlyer>(), flyer => Assert.Equal(0f, flyer.transform.position.z));
			bool shown = UnityEngine.Object.FindObjectsOfType<TextMesh>().Any(text => text.text == "Checkpoint!");
			// Only the step where the text first appears counts, so a message lasting many frames
			// counts once; the stage must show it exactly twice.
			checkpoints += shown && !showing ? 1 : 0;
			showing = shown;
		}

		Assert.Equal(nextSceneName, SceneManager.GetActiveScene().name);
		Assert.Equal(2, checkpoints);
		Assert.True(new Achievement(achievement).State);
	}

	[Fact]
	public void TheCarMiniBossExplodesAndGoesAlsoWhereNoStageEndsTheLevel()
	{
		Begin("Level_07_01");
		Engine.Run(1f);
		EnemyCarMiniBoss prefab = Stage0701.instance.enemyCarMiniBossPrefab;
		// As in a scene that has no stage.
		UnityEngine.Object.Destroy(Stage0701.instance);
		Stage0701.instance = null;
		EnemyCarMiniBoss boss = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		Engine.Step();
		boss.Die(new EnemyDeathArgs { countScore = true }, Player.PlayerNumber.One);
		Engine.Run(5f);
		Assert.True(boss == null);
		// The scene stays the same, so a death without a stage does not move on to the next level.
		Assert.Equal("Level_07_01", SceneManager.GetActiveScene().name);
	}
}
