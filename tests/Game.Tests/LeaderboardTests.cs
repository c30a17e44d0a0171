/*
 * Drives the leaderboards scene end to end. Scores for two table kinds are submitted before the
 * scene loads. The test then reads the rows the controller builds, presses keys through
 * Program.Run and advances time with Engine.Run. Begin must run first, so each test starts from a
 * reset engine and an empty data folder of its own.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The leaderboards scene, through the Steam stand-in.
public class LeaderboardTests
{
	/// <summary>
	/// Resets the engine first, then points GAME_DATA_PATH at a new folder under the temp path. The
	/// path is returned for callers that want to seed files there.
	/// </summary>
	static string Begin()
	{
		Engine.Reset();
		string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		return dataPath;
	}

	[Fact]
	public void TheTablesShowTheSubmittedScoresAndLeftWrapsToTheLastTable()
	{
		Begin();
		Scenes.Start("Scene_03_TitleScreen");
		// The chosen characters are set before submitting so the entries carry them. Player two's
		// character 3 is expected to show as portraitSprites[2], one below the character number.
		GameController.player01SelectedChar = 2;
		GameController.player01SelectedColorScheme = 3;
		GameController.player02SelectedChar = 3;
		GameController.player02SelectedColorScheme = 1;
		SteamLeaderboards.SubmitScore(false, GameController.GameMode.Normal, 1234);
		SteamLeaderboards.SubmitScore(true, GameController.GameMode.Hardcore, 5678);

		SceneManager.LoadScene("Scene_05_Leaderboards");
		// A tenth of a second fills the first table, while table 3 is still empty at this point.
		Engine.Run(0.1f);
		LeaderboardsController controller = LeaderboardsController.instance;
		LeaderboardEntry row = controller.leaderboardTables[0].leaderboardEntries.Single();
		Assert.Equal(new[] { "01", Environment.UserName, "00001234" }, new[] { row.textRank.text, row.textPlayer.text, row.textScore.text });
		Assert.Empty(controller.leaderboardTables[3].leaderboardEntries);

		// Left from the first table wraps to the hardcore two-player one, which loads on first view.
		Program.Run(new[] { "press", "LeftArrow" });
		Engine.Run(1f);
		row = controller.leaderboardTables[3].leaderboardEntries.Single();
		Assert.Equal("00005678", row.textScore.text);
		Assert.Same(row.portraitSprites[2], row.portraitPlayer02Renderer.sprite);
		// The container's x of -96 is where the last table sits. The precision 0 compares whole
		// units only.
		Assert.Equal(-96f, controller.leaderboardsContainer.position.x, 0);

		// Escape leaves for the title screen, and the second of run time lets the scene change
		// finish.
		Program.Run(new[] { "press", "Escape" });
		Engine.Run(1f);
		Assert.Equal("Scene_03_TitleScreen", SceneManager.GetActiveScene().name);
	}
}
