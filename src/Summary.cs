using UnityEngine;

/// <summary>
/// The end-of-stage screen, shown after every boss. It shows each player's score, keeps the high
/// score, unlocks the next stage, submits the score and unlocks the no-death and playthrough
/// achievements. Confirm goes on to GameController.sceneToLoad, saving.
/// </summary>
public class Summary : MonoBehaviour
{
	public static Summary instance;

	[Header("Score Settings")]
	public TextMesh textPlayer01Score;
	public TextMesh textPlayer02Score;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		GameController.levelCompleted = true;

		// Scores are zero-padded to eight digits, as on the title screen.
		int score = GameController.player01Stats.score;
		textPlayer01Score.text = score.ToString("00000000");

		if (GameController.twoPlayersGame)
		{
			// A two-player game keeps the sum of both scores.
			textPlayer02Score.text = GameController.player02Stats.score.ToString("00000000");
			score += GameController.player02Stats.score;
			Globals.highscoreArcade2PlayersCoop = Mathf.Max(Globals.highscoreArcade2PlayersCoop, score);
		}
		else
		{
			Globals.highscoreArcadeSinglePlayer = Mathf.Max(Globals.highscoreArcadeSinglePlayer, score);
		}

		// Levels run from 100 for stage 1 to 706 for stage 7; Globals.levels[stage] is the next
		// stage, and the last stage has none.
		int stage = (int)GameController.instance.currentScene / 100;

		if (stage < Globals.levels.Count)
		{
			Globals.levels[stage].unlocked = true;
		}

		SteamLeaderboards.SubmitScore(GameController.twoPlayersGame, GameController.gameMode, score);

		if (GameController.noDeathStage)
		{
			SteamAchievements.TriggerAchievement3(1);
		}

		// The game ends when the epilogue comes next.
		if (GameController.instance.sceneToLoad == Globals.SceneName.Scene_99_Epilogue)
		{
			if (GameController.noDeathGame)
			{
				SteamAchievements.TriggerAchievement3(2);
			}

			if (GameController.playthrough)
			{
				// 1 normal, 2 hardcore, then 3 to 5 for the characters (1 to 3) who played it.
				SteamAchievements.TriggerAchievement4(GameController.gameMode == GameController.GameMode.Hardcore ? 2 : 1);
				SteamAchievements.TriggerAchievement4(GameController.player01SelectedChar + 2);

				if (GameController.twoPlayersGame)
				{
					SteamAchievements.TriggerAchievement4(GameController.player02SelectedChar + 2);
				}
			}
		}

		// Each stage starts a new no-death run.
		GameController.noDeathStage = true;
	}

	void Update()
	{
		if (!Globals.fading && Globals.ConfirmKeyDown())
		{
			UserInterface.instance.FadeOut(GameController.instance.sceneToLoad, true, true);
		}
	}
}
