using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The flow from one screen to the next: fades and the end-of-stage summary, through the game's own classes.
public class ScreenFlowTests
{
	string loadedScene;

	void Begin()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
		Engine.SceneBuilder = name => loadedScene = name;
	}

	[Fact]
	public void AFadeOutFromThePausedGameLoadsItsSceneAndEndsTheFade()
	{
		Begin();
		UserInterface ui = Scenes.Common();
		Time.timeScale = 0f;

		ui.FadeOut(Globals.SceneName.Scene_03_TitleScreen);
		Engine.Step();
		Assert.True(Globals.fading);
		Assert.Null(loadedScene);

		// The fade runs on unscaled time, then restores the time scale and loads the scene.
		Engine.Run(0.6f);
		Assert.Equal("Scene_03_TitleScreen", loadedScene);
		Assert.False(Globals.fading);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ASummaryAfterABossKeepsTheHighScoreUnlocksTheNextStageAndSubmitsTheScore()
	{
		Begin();
		Engine.SceneBuilder = name =>
		{
			loadedScene = name;
			if (name == "Level_01_06")
			{
				GameObject persistent = new GameObject("Persistent");
				persistent.AddComponent<MyInputManager>();
				persistent.AddComponent<FacepunchSteamworks>();
				Scenes.Common();
				Scenes.Add<GameController>("Game Controller").sceneToLoad = Globals.SceneName.Level_02_01;
			}
		};
		SceneManager.LoadScene("Level_01_06");
		// The stage card and the fade in.
		Engine.Run(3f);

		PersistentData.InitializeData();
		Globals.highscoreArcadeSinglePlayer = 100;
		GameController.twoPlayersGame = false;
		GameController.gameMode = GameController.GameMode.Normal;
		GameController.noDeathStage = true;
		GameController.player01Stats = new PlayerStats { score = 12345 };

		// A boss's death asks for the summary two seconds later.
		UserInterface.instance.InstantiateSummary(2f);
		Engine.Run(2.1f);

		Assert.True(Summary.instance);
		Assert.Equal(12345, Globals.highscoreArcadeSinglePlayer);
		Assert.False(LevelUtils.IsLevelLocked(2));
		Steamworks.Data.Leaderboard? leaderboard = Steamworks.SteamUserStats.FindLeaderboardAsync(SteamLeaderboards.leaderboardIdNormalSinglePlayer).Result;
		Assert.Equal(12345, leaderboard.Value.GetScoresAsync(10).Result[0].Score);
		Assert.True(new Steamworks.Data.Achievement("no_death_stage").State);

		// Confirm goes on to the next stage, saving the progress first.
		Engine.SetKey(KeyCode.Return, true);
		Engine.Step();
		Engine.SetKey(KeyCode.Return, false);
		Engine.Run(1f);
		Assert.Equal("Level_02_01", loadedScene);
		PersistentData.InitializeData();
		Persistence.Load("ScreenFlowTests");
		Assert.False(LevelUtils.IsLevelLocked(2));
	}
}
