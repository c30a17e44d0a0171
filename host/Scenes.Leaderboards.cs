using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene_05_Leaderboards: the four tables side by side, 32 units apart in LeaderboardType's order,
/// in the container that LeaderboardsController slides; each fills with rows from the Steam stand-in.
/// </summary>
public static partial class Scenes
{
	static partial void Leaderboards()
	{
		builders["Scene_05_Leaderboards"] = () =>
		{
			Common();
			Add<ColorScheme>("Color Scheme");

			LeaderboardEntry entryPrefab = Prefab<LeaderboardEntry>("Leaderboard Entry");
			entryPrefab.spriteRenderer = entryPrefab.gameObject.AddComponent<SpriteRenderer>();
			entryPrefab.portraitPlayer01Renderer = Add<SpriteRenderer>("Portrait Player 01", entryPrefab.transform);
			entryPrefab.portraitPlayer02Renderer = Add<SpriteRenderer>("Portrait Player 02", entryPrefab.transform);
			entryPrefab.portraitPlayer01ColorSwap = LeaderboardPortrait(entryPrefab.portraitPlayer01Renderer);
			entryPrefab.portraitPlayer02ColorSwap = LeaderboardPortrait(entryPrefab.portraitPlayer02Renderer);
			// James, Lulu and Dominika: blank portraits.
			entryPrefab.portraitSprites = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
			entryPrefab.textRank = LeaderboardText("Rank", entryPrefab.transform, -8f, 0f, "");
			entryPrefab.textPlayer = LeaderboardText("Player", entryPrefab.transform, -4f, 0f, "");
			entryPrefab.textScore = LeaderboardText("Score", entryPrefab.transform, 6f, 0f, "");

			LeaderboardsController controller = Add<LeaderboardsController>("Leaderboards Controller");
			controller.leaderboardsContainer = new GameObject("Leaderboards Container").transform;
			controller.leaderboardsContainer.SetParent(controller.transform);
			string[] modes = { "[NORMAL]", "[NORMAL]", "[HARDCORE]", "[HARDCORE]" };
			string[] players = { "[PLAY_1P]", "[PLAY_2P]", "[PLAY_1P]", "[PLAY_2P]" };
			for (int i = 0; i < 4; i++)
			{
				LeaderboardTable table = Add<LeaderboardTable>(((LeaderboardTable.LeaderboardType)i).ToString(), controller.leaderboardsContainer);
				table.transform.localPosition = new Vector3(32f * i, 0f, 0f);
				table.leaderboardType = (LeaderboardTable.LeaderboardType)i;
				table.leaderboardEntryPrefab = entryPrefab;
				table.leaderboardEntriesContainer = new GameObject("Entries").transform;
				table.leaderboardEntriesContainer.SetParent(table.transform, false);
				LeaderboardText("Mode", table.transform, -4f, 7f, modes[i]).gameObject.AddComponent<StringLocalization>();
				LeaderboardText("Players", table.transform, 4f, 7f, players[i]).gameObject.AddComponent<StringLocalization>();
				controller.leaderboardTables.Add(table);
			}
		};
	}

	static ColorSwap LeaderboardPortrait(SpriteRenderer portrait)
	{
		ColorSwap colorSwap = portrait.gameObject.AddComponent<ColorSwap>();
		colorSwap.spriteRenderers.Add(portrait);
		return colorSwap;
	}

	static TextMesh LeaderboardText(string name, Transform parent, float x, float y, string text)
	{
		TextMesh textMesh = Add<TextMesh>(name, parent);
		textMesh.transform.localPosition = new Vector3(x, y, 0f);
		textMesh.text = text;
		return textMesh;
	}
}
