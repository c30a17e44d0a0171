/*
 * Registers the leaderboards scene builder, which runs only when that scene is built. It builds
 * one row prefab first, then four tables that all reference it, under the controller's container.
 * Each table is appended to the controller's list in loop order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene_05_Leaderboards: the four tables side by side, 32 units apart in LeaderboardType's order,
/// in the container that LeaderboardsController slides; each fills with rows from the Steam stand-in.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// This only stores a lambda under the scene name, so nothing is created at this point.
	/// </summary>
	static partial void Leaderboards()
	{
		builders["Scene_05_Leaderboards"] = () =>
		{
			Common();
			Add<ColorScheme>("Color Scheme");

			// All four tables receive this same prefab reference.
			LeaderboardEntry entryPrefab = Prefab<LeaderboardEntry>("Leaderboard Entry");
			entryPrefab.spriteRenderer = entryPrefab.gameObject.AddComponent<SpriteRenderer>();
			entryPrefab.portraitPlayer01Renderer = Add<SpriteRenderer>("Portrait Player 01", entryPrefab.transform);
			entryPrefab.portraitPlayer02Renderer = Add<SpriteRenderer>("Portrait Player 02", entryPrefab.transform);
			entryPrefab.portraitPlayer01ColorSwap = ColorSwapOn(entryPrefab.portraitPlayer01Renderer);
			entryPrefab.portraitPlayer02ColorSwap = ColorSwapOn(entryPrefab.portraitPlayer02Renderer);
			// James, Lulu and Dominika: blank portraits.
			entryPrefab.portraitSprites = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
			// The rank, player and score texts share one row at x of -8, -4 and 6. They are blank,
			// so Text attaches no StringLocalization, since it only does that for text starting
			// with "[".
			entryPrefab.textRank = Text("", entryPrefab.transform, -8f, 0f, "Rank");
			entryPrefab.textPlayer = Text("", entryPrefab.transform, -4f, 0f, "Player");
			entryPrefab.textScore = Text("", entryPrefab.transform, 6f, 0f, "Score");

			LeaderboardsController controller = Add<LeaderboardsController>("Leaderboards Controller");
			controller.leaderboardsContainer = Add<Transform>("Leaderboards Container", controller.transform);
			// These arrays run parallel to the loop index: tables 0 and 1 are normal and 2 and 3
			// are hardcore, alternating between 1P and 2P.
			string[] modes = { "[NORMAL]", "[NORMAL]", "[HARDCORE]", "[HARDCORE]" };
			string[] players = { "[PLAY_1P]", "[PLAY_2P]", "[PLAY_1P]", "[PLAY_2P]" };
			// The index i becomes the LeaderboardType and sets x = 32 * i, so table 3, for
			// example, sits at x 96.
			for (int i = 0; i < 4; i++)
			{
				LeaderboardTable table = Add<LeaderboardTable>(((LeaderboardTable.LeaderboardType)i).ToString(), controller.leaderboardsContainer);
				table.transform.localPosition = new Vector3(32f * i, 0f, 0f);
				table.leaderboardType = (LeaderboardTable.LeaderboardType)i;
				table.leaderboardEntryPrefab = entryPrefab;
				table.leaderboardEntriesContainer = Add<Transform>("Entries", table.transform);
				table.leaderboardEntriesContainer.localPosition = Vector3.zero;
				Text(modes[i], table.transform, -4f, 7f, "Mode");
				Text(players[i], table.transform, 4f, 7f, "Players");
				// Because tables are appended in index order, each one's list position equals its
				// type's value.
				controller.leaderboardTables.Add(table);
			}
		};
	}
}
