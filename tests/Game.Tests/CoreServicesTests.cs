using System;
using System.IO;
using UnityEngine;
using Xunit;

// Saved progress, the two languages and a player's input, through the game's own classes.
public class CoreServicesTests
{
	static void Begin()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
	}

	[Fact]
	public void HighScoresAndUnlockedStagesSurviveASaveAndALoad()
	{
		Begin();
		PersistentData.InitializeData();
		Globals.levels[2].unlocked = true;
		Globals.highscoreArcadeSinglePlayer = 1234;
		Globals.highscoreArcade2PlayersCoop = 5678;
		Persistence.Save();

		// A new session starts from fresh data, then loads the save over it.
		PersistentData.InitializeData();
		Persistence.Load("CoreServicesTests");

		Assert.False(LevelUtils.IsLevelLocked(1));
		Assert.True(LevelUtils.IsLevelLocked(2));
		Assert.False(LevelUtils.IsLevelLocked(3));
		Assert.Equal(1234, Globals.highscoreArcadeSinglePlayer);
		Assert.Equal(5678, Globals.highscoreArcade2PlayersCoop);
	}

	[Fact]
	public void LocalizationAnswersInBothLanguages()
	{
		Begin();
		// The first look-up reads both files and takes the system's language.
		StringLocalization.GetLocalizedString("[CONTINUE]");

		StringLocalization.systemLanguage = SystemLanguage.Portuguese;
		Assert.Equal("Fase bloqueada", StringLocalization.GetLocalizedString("[STAGE_LOCKED]"));

		StringLocalization.systemLanguage = SystemLanguage.English;
		Assert.Equal("STAGE LOCKED", StringLocalization.GetLocalizedString("[STAGE_LOCKED]", StringLocalization.CharacterCasing.Upper));
	}

	[Fact]
	public void APlayersConfirmReadFollowsItsKey()
	{
		Begin();
		MyInputManager.rewiredPlayer01 = Rewired.ReInput.players.GetPlayer(0);
		MyInputManager.rewiredPlayer02 = Rewired.ReInput.players.GetPlayer(1);
		new GameObject("Input").AddComponent<MyInputManager>();

		// Player one confirms with its jump key, C; player two's is Comma.
		Engine.SetKey(KeyCode.C, true);

		Assert.True(MyInputManager.instance.GetConfirmButtonDown(Player.PlayerNumber.One));
		Assert.False(MyInputManager.instance.GetConfirmButtonDown(Player.PlayerNumber.Two));
		Assert.True(Globals.ConfirmKeyDown());
	}
}
