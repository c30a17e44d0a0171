/// <summary>
/// Picks one of four leaderboards from the player count and game mode and submits the score. Each
/// score carries detail values in pairs of selected character and colour scheme: one pair in single
/// player, two in a two-player game. Only the presence of FacepunchSteamworks.instance is checked
/// here, not whether it is initialized. Any game mode other than Normal or Hardcore submits
/// nothing.
/// </summary>
public static class SteamLeaderboards
{
	public const string leaderboardIdNormalSinglePlayer = "arcade_normal_single_player";
	public const string leaderboardIdNormalMultiplayer = "arcade_normal_multiplayer";
	public const string leaderboardIdHardcoreSinglePlayer = "arcade_hardcore_single_player";
	public const string leaderboardIdHardcoreMultiplayer = "arcade_hardcore_multiplayer";

	public static void SubmitScore (bool twoPlayersGame, GameController.GameMode gameMode, int score)
	{
		if (FacepunchSteamworks.instance)
		{
			if (twoPlayersGame)
			{
				if (gameMode == GameController.GameMode.Normal)
				{
					// The details are player one's character and scheme, followed by player two's.
					FacepunchSteamworks.instance.SubmitScore(leaderboardIdNormalMultiplayer, score, new int[] { GameController.player01SelectedChar, GameController.player01SelectedColorScheme, GameController.player02SelectedChar, GameController.player02SelectedColorScheme });
				}
				else if (gameMode == GameController.GameMode.Hardcore)
				{
					FacepunchSteamworks.instance.SubmitScore(leaderboardIdHardcoreMultiplayer, score, new int[] { GameController.player01SelectedChar, GameController.player01SelectedColorScheme, GameController.player02SelectedChar, GameController.player02SelectedColorScheme });
				}
			}
			else
			{
				if (gameMode == GameController.GameMode.Normal)
				{
					FacepunchSteamworks.instance.SubmitScore(leaderboardIdNormalSinglePlayer, score, new int[] { GameController.player01SelectedChar, GameController.player01SelectedColorScheme });
				}
				else if (gameMode == GameController.GameMode.Hardcore)
				{
					FacepunchSteamworks.instance.SubmitScore(leaderboardIdHardcoreSinglePlayer, score, new int[] { GameController.player01SelectedChar, GameController.player01SelectedColorScheme });
				}
			}
		}
	}
}
