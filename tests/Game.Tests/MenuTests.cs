/*
 * Plays the title screen's menus from the keyboard in the scene the host builds. Begin resets the
 * engine, the data folder and the statics the menus read, so one test's menu position or fade
 * can't leak into the next. Each test then steps through entries with Press, which also advances
 * time so blinks and fades can finish, and checks labels, prefs, game mode, selections and the
 * active scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The title screen's menus, played from the keyboard through the scene the host builds.
public class MenuTests
{
	/// <summary>
	/// Besides a fresh data folder, the active menu index and the fading and controller-mapping
	/// flags are reset. Persistent data is then initialized again.
	/// </summary>
	static string Begin()
	{
		Engine.Reset();
		string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Menu.activeMenuIndex = 0;
		Globals.fading = false;
		Globals.mappingController = false;
		PersistentData.InitializeData();
		return dataPath;
	}

	// Each key down for a frame and up for a frame, then the given time runs.
	static void Press(float seconds, params string[] keys)
	{
		Program.Run(new[] { "press" }.Concat(keys).ToArray());
		Engine.Run(seconds);
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	[Fact]
	public void TheMainMenuShowsTheSavedHighScoresOpensTheLeaderboardsAndQuits()
	{
		string dataPath = Begin();
		// The save is written before the title loads, and isDataInitialized is cleared so the
		// scene reads it afresh. Both scores show padded to eight digits.
		Directory.CreateDirectory(dataPath);
		File.WriteAllText(Path.Combine(dataPath, "savegame.json"), "{\"levels\":[],\"highscoreArcadeSinglePlayer\":1234,\"highscoreArcade2PlayersCoop\":56789}");
		PersistentData.isDataInitialized = false;
		Scenes.Start("Scene_03_TitleScreen");
		Assert.Equal("1P: 00001234", Find<MenuMain>().highscore1P.text);
		Assert.Equal("2P: 00056789", Find<MenuMain>().highscore2P.text);

		// The entry blinks for a second before its action runs.
		Press(0.5f, "DownArrow", "DownArrow", "DownArrow", "Return");
		Assert.Equal("Scene_03_TitleScreen", SceneManager.GetActiveScene().name);
		Engine.Run(1.5f);
		Assert.Equal("Scene_05_Leaderboards", SceneManager.GetActiveScene().name);

		Scenes.Start("Scene_03_TitleScreen");
		// Four downs reach Quit, which the engine records as a quit request.
		Press(2f, "DownArrow", "DownArrow", "DownArrow", "DownArrow", "Return");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void OptionsChangeTheirLabelsAndPrefsOpenTheControlMapperAndOutlastARestart()
	{
		Begin();
		Scenes.Start("Scene_03_TitleScreen");
		Press(1.5f, "DownArrow", "DownArrow", "Return");
		MenuOptions options = Find<MenuOptions>();
		Assert.Equal("On", options.textFullscreenValue.text);
		// Return turns fullscreen off, two downs and Return turn VSync off, and two downs and
		// three lefts take sounds from 10 to 7.
		Press(0.2f, "Return", "DownArrow", "DownArrow", "Return", "DownArrow", "DownArrow", "LeftArrow", "LeftArrow", "LeftArrow");
		Assert.Equal(new[] { "Off", "Off", "< 07 >" }, new[] { options.textFullscreenValue.text, options.textVSyncValue.text, options.textSoundsValue.text });
		// 10 is only the fallback if the key is missing, so 7 proves the value was stored.
		Assert.Equal(7, PlayerPrefs.GetInt("volume.sounds", 10));

		// The keyboard entry opens the control mapper: its first binding, player one's left, takes Q
		// (and then its key again), Escape closes it.
		Press(1.5f, "DownArrow", "DownArrow", "Return");
		Assert.NotNull(Find<Rewired.UI.ControlMapper.ControlMapper>());
		Rewired.Player player = Rewired.ReInput.players.GetPlayer(0);
		int horizontal = Rewired.ReInput.mapping.GetAction("Horizontal").id;
		Press(0.2f, "Return", "Q");
		Assert.Equal(KeyCode.Q, player.controllers.maps.GetFirstElementMapWithAction(player.controllers.Keyboard, horizontal, true).keyCode);
		Press(0.2f, "Return", "LeftArrow", "Escape");
		Assert.Null(Find<Rewired.UI.ControlMapper.ControlMapper>());
		Press(0.5f, "Escape");
		Assert.True(Find<MenuMain>().enabled);

		// A reset and a fresh title show the same Off, Off and 07, so the settings outlast the
		// restart.
		Engine.Reset();
		Menu.activeMenuIndex = 0;
		Scenes.Start("Scene_03_TitleScreen");
		Press(1.5f, "DownArrow", "DownArrow", "Return");
		options = Find<MenuOptions>();
		Assert.Equal(new[] { "Off", "Off", "< 07 >" }, new[] { options.textFullscreenValue.text, options.textVSyncValue.text, options.textSoundsValue.text });
	}

	[Fact]
	public void AMenuDisabledBelowAnOpenSubmenuLeavesTheSubmenuSteering()
	{
		Begin();
		Scenes.Start("Scene_03_TitleScreen");
		Engine.Run(1.5f);
		MenuMain main = Find<MenuMain>();
		main.menuOptions.enabled = true;
		main.menuMain.enabled = false;
		Press(0.2f, "DownArrow");
		// Down moves the enabled options menu from entry 0 to 1, even though main stays below it.
		Assert.Equal(1, main.menuOptions.GetActiveMenuEntryIndex());
	}

	[Fact]
	public void HardcoreSetsTheGameModeAndEscapeGoesBack()
	{
		Begin();
		Scenes.Start("Scene_03_TitleScreen");
		Press(1.5f, "Return");
		Press(0.2f, "Escape");
		// Escape removes difficulty select entirely and hands control back to the main menu.
		Assert.False(Find<MenuDifficultySelect>());
		Assert.True(Find<MenuMain>().enabled);

		Press(1.5f, "Return");
		// Down then Return picks Hardcore and moves on to character select.
		Press(1.5f, "DownArrow", "Return");
		Assert.Equal(GameController.GameMode.Hardcore, GameController.gameMode);
		Assert.True(Find<MenuCharacterSelect>().enabled);
	}

	[Fact]
	public void TwoPlayersOnOneCharacterGetDifferentSchemesAndEscapeWithdrawsAChoice()
	{
		Begin();
		Scenes.Start("Scene_03_TitleScreen");
		Press(1.5f, "DownArrow", "Return");
		Press(1.5f, "Return");
		// Player two moves from Dominika onto player one's James.
		Press(0.3f, "Keypad4");
		Press(0.3f, "Keypad4", "Return");
		Assert.Equal(1, GameController.player01SelectedChar);
		Press(0.2f, "Escape");
		Assert.Equal(-1, GameController.player01SelectedChar);

		// Player two took scheme 2 on the shared character, so player one's Up skips it to 3.
		Press(0.2f, "UpArrow", "Return", "Comma");
		Engine.Run(1.5f);
		// Both players end on character 1 with schemes 3 and 2, and stage select opens.
		Assert.Equal(new[] { 1, 3, 1, 2 }, new[] { GameController.player01SelectedChar, GameController.player01SelectedColorScheme, GameController.player02SelectedChar, GameController.player02SelectedColorScheme });
		Assert.True(Find<MenuStageSelect>().enabled);
	}

	[Fact]
	public void ALockedStageStaysAndAnUnlockedOneFadesToItsFirstLevel()
	{
		Begin();
		Scenes.Start("Scene_03_TitleScreen");
		Press(1.2f, "Return");
		Press(1.5f, "Return");
		Press(1.5f, "Return");
		// Three Returns reach stage select, and Right with Return tries the second stage, which is
		// locked.
		Press(1.5f, "RightArrow", "Return");
		Assert.Equal("Stage locked", Find<Notification>().notificationMessage);
		Assert.Equal("Scene_03_TitleScreen", SceneManager.GetActiveScene().name);

		// A summary has unlocked stage 2.
		Globals.levels[1].unlocked = true;
		Press(2f, "Return");
		Assert.Equal("Level_02_01", SceneManager.GetActiveScene().name);
	}
}
