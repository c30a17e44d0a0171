// Stand-in for Facepunch.Steamworks' Leaderboard: the board keeps one entry per user, as Steam's do,
// in leaderboard_NAME.txt in the persistent data folder (a line: user, score, details), and returns
// them best first with their rank.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Steamworks.Data
{
	public struct Leaderboard
	{
		public string Name { get; private set; }

		internal Leaderboard(string name)
		{
			Name = name;
		}

		public Task<LeaderboardEntry[]> GetScoresAsync(int count, int offset = 1)
		{
			return Task.FromResult(Entries().Skip(offset - 1).Take(count).ToArray());
		}

		// Keeps the user's best score.
		public Task<LeaderboardUpdate?> SubmitScoreAsync(int score, int[] details = null)
		{
			return Submit(score, details, false);
		}

		// Replaces the user's score even with a lower one.
		public Task<LeaderboardUpdate?> ReplaceScore(int score, int[] details = null)
		{
			return Submit(score, details, true);
		}

		Task<LeaderboardUpdate?> Submit(int score, int[] details, bool replace)
		{
			List<LeaderboardEntry> entries = Entries();
			// The user is matched by SteamClient.Name here, while Steam keys entries by account.
			int oldRank = entries.FindIndex(entry => entry.User.Name == SteamClient.Name) + 1;
			bool changed = oldRank == 0 || replace || score > entries[oldRank - 1].Score;

			if (changed)
			{
				entries.RemoveAll(entry => entry.User.Name == SteamClient.Name);
				entries.Add(new LeaderboardEntry { User = new Friend(SteamClient.Name), Score = score, Details = details ?? new int[0] });
				File.WriteAllLines(DataFile(), entries.Select(entry => entry.User.Name + "\t" + entry.Score + "\t" + string.Join(",", entry.Details)));
			}

			int newRank = Entries().FindIndex(entry => entry.User.Name == SteamClient.Name) + 1;
			return Task.FromResult<LeaderboardUpdate?>(new LeaderboardUpdate { Score = score, Changed = changed, OldGlobalRank = oldRank, NewGlobalRank = newRank });
		}

		List<LeaderboardEntry> Entries()
		{
			string file = DataFile();
			string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
			// Entries always sort highest first here; a real Steam board sorts by its own
			// ascending or descending method.
			List<LeaderboardEntry> entries = lines.Select(line => line.Split('\t')).Select(fields => new LeaderboardEntry
			{
				User = new Friend(fields[0]),
				Score = int.Parse(fields[1], CultureInfo.InvariantCulture),
				Details = fields[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(detail => int.Parse(detail, CultureInfo.InvariantCulture)).ToArray()
			}).OrderByDescending(entry => entry.Score).ToList();

			for (int i = 0; i < entries.Count; i++)
			{
				LeaderboardEntry entry = entries[i];
				entry.GlobalRank = i + 1;
				entries[i] = entry;
			}
			return entries;
		}

		string DataFile()
		{
			return SteamUserStats.DataFile("leaderboard_" + Name + ".txt");
		}
	}
}
