using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The cutscenes from their start, through the host's scenes and the game's own controllers.
public class CutsceneTests
{
	static void Begin(string sceneName, SystemLanguage language = SystemLanguage.English)
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
		// The first look-up reads both files and takes the system's language; the test then sets its own.
		StringLocalization.GetLocalizedString("[SKIP]");
		StringLocalization.systemLanguage = language;
		// Globals.fading is static, so it is cleared here rather than carried over from an earlier
		// test.
		Globals.fading = false;
		Scenes.Start(sceneName);
	}

	static void Press(string key)
	{
		// Sends the key through the host's command entry, the same as running the program with the
		// arguments press and the key.
		Program.Run(new[] { "press", key });
	}

	static string Scene()
	{
		return SceneManager.GetActiveScene().name;
	}

	[Fact]
	public void ThePrologueTypesItsLinesMovesOnWithReturnAndEscapeSkipsToTheTitle()
	{
		Begin("Scene_02_Prologue_Part1");
		CutscenePrologueControllerPart1 part1 = UnityEngine.Object.FindObjectOfType<CutscenePrologueControllerPart1>();
		Engine.Run(2f);
		// Two seconds in, the first line is only partly typed; by four it is whole. Line breaks
		// from wrapping are turned into spaces before the text is compared.
		Assert.StartsWith("At last", part1.vampireText.text);
		Engine.Run(2f);
		Assert.Equal("At last, Halloween night has come.", part1.vampireText.text.Replace("\n", " "));

		Press("Return");
		Engine.Run(3f);
		Assert.Equal("Rise, my creatures! This town is ours!", part1.vampireText.text.Replace("\n", " "));
		Press("Return");
		// The second Return ends part one, and 5.5 seconds gives the change to Part2 time to
		// finish.
		Engine.Run(5.5f);
		Assert.Equal("Scene_02_Prologue_Part2", Scene());

		Engine.Run(4f);
		Assert.Equal("Did you hear that? Something is wrong in town.", UnityEngine.Object.FindObjectOfType<CutscenePrologueControllerPart2>().jamesText.text.Replace("\n", " "));
		Press("Escape");
		Engine.Run(1f);
		Assert.Equal("Scene_03_TitleScreen", Scene());
	}

	[Fact]
	public void TheStageOneOpeningRunsToTheCarHitAndFadesToTheFirstLevel()
	{
		// Begin leaves GameController alone, so the one-player game with character 1 is set first.
		GameController.player01SelectedChar = 1;
		GameController.twoPlayersGame = false;
		Begin("Level_01_00");
		CutsceneStage0100Controller cutscene = UnityEngine.Object.FindObjectOfType<CutsceneStage0100Controller>();
		Engine.Run(11f);
		Assert.Equal("Who goes there?", UnityEngine.Object.FindObjectOfType<Dialog>().textDialogMessage.text);

		CutsceneStage0100Controller.CutsceneState state = cutscene.cutsceneState;
		// Presses Return once a second for at most 40 seconds while the opening lasts. state is
		// read before each press, so once the scene has changed it holds the last state the
		// cutscene was in, which must be CarHit.
		for (int second = 0; second < 40 && Scene() == "Level_01_00"; second++)
		{
			state = cutscene.cutsceneState;
			Press("Return");
			Engine.Run(1f);
		}
		Assert.Equal(CutsceneStage0100Controller.CutsceneState.CarHit, state);
		Assert.Equal("Level_01_01", Scene());

		// A fresh start, where Escape alone reaches the first level within a second.
		Begin("Level_01_00");
		Press("Escape");
		Engine.Run(1f);
		Assert.Equal("Level_01_01", Scene());
	}

	[Fact]
	public void TheEpilogueShowsItsDialogThenTheCreditsThenTheTitle()
	{
		Begin("Scene_99_Epilogue");
		CutsceneEpilogueController cutscene = UnityEngine.Object.FindObjectOfType<CutsceneEpilogueController>();
		Engine.Run(25f);
		Assert.Equal("It's over. The town is safe again.", cutscene.jamesText.text.Replace("\n", " "));
		Assert.Equal("Created by\nGame design\nProgramming\nArt\nMusic by\nSpecial thanks", cutscene.textTitles.text);

		// Four Returns three seconds apart step through the rest of the dialog into the credits,
		// which then run out to the title within 45 seconds.
		for (int press = 0; press < 4; press++)
		{
			Press("Return");
			Engine.Run(3f);
		}
		Assert.Equal(CutsceneEpilogueController.CutsceneState.Credits, cutscene.cutsceneState);
		Engine.Run(45f);
		Assert.Equal("Scene_03_TitleScreen", Scene());

		Begin("Scene_99_Epilogue");
		Press("Escape");
		Engine.Run(6f);
		Assert.Equal("Scene_03_TitleScreen", Scene());
	}

	[Fact]
	public void TheNextHintShiftsPastTheSkipHintOnceAndAResetLaysItOutTheSameWay()
	{
		Begin("Scene_02_Prologue_Part1");
		new GameObject("Glyphs").AddComponent<ShowControllerGlyphs>();
		CutscenePrologueControllerPart1 part1 = UnityEngine.Object.FindObjectOfType<CutscenePrologueControllerPart1>();
		ControllerInstruction skip = part1.controllerInstructionSkip, next = part1.controllerInstructionNext;
		// Skip has neither glyph nor label; next has a one-unit glyph and sits one unit higher.
		skip.textLabel = null;
		// The stub Sprite's bounds are one unit square, which gives next its one-unit glyph.
		next.spriteRenderer = next.textLabel.gameObject.AddComponent<SpriteRenderer>();
		next.spriteRenderer.sprite = new Sprite();
		next.offSet = new Vector2(0f, 1f);
		Engine.Run(4f);
		// The inset 7.125, less next's row (glyph and gap 1.25) and skip's row with the gap (0.5).
		Assert.True(next.isDone);
		Assert.Equal(new Vector3(5.375f, -6f, 10f), next.transform.localPosition);

		// Laid out again by pixel after a reset, next lands on the same spot within a tenth of a
		// second.
		next.alignBy = ControllerInstruction.AlignBy.Pixel;
		next.ResetControllerInstruction();
		Engine.Run(0.1f);
		Assert.Equal(new Vector3(5.375f, -6f, 10f), next.transform.localPosition);
	}

	[Fact]
	public void ThePrologueReadsInPortugueseWhenTheMachineDoes()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		try
		{
			Environment.SetEnvironmentVariable("LANG", "pt_BR.UTF-8");
			// Application.systemLanguage is read after LANG changes and is given to Begin in place
			// of English.
			Begin("Scene_02_Prologue_Part1", Application.systemLanguage);
			Engine.Run(4f);
			Assert.Equal("Finalmente chegou a noite das bruxas.", UnityEngine.Object.FindObjectOfType<CutscenePrologueControllerPart1>().vampireText.text.Replace("\n", " "));
		}
		finally
		{
			// LANG and the static language are put back even when an assert fails, so later tests
			// read English.
			Environment.SetEnvironmentVariable("LANG", lang);
			StringLocalization.systemLanguage = SystemLanguage.English;
		}
	}
}
