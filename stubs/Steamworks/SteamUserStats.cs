// Stand-in for Facepunch.Steamworks' SteamUserStats: achievements and leaderboards kept as files in
// the persistent data folder, in place of Steam's servers.
using System.IO;
using System.Threading.Tasks;
using Steamworks.Data;

namespace Steamworks
{
	public static class SteamUserStats
	{
		// Steam's leaderboards are set up beside the game; here every name finds its board.
		public static Task<Leaderboard?> FindLeaderboardAsync(string name)
		{
			return Task.FromResult<Leaderboard?>(new Leaderboard(name));
		}

		// Each unlock is written as it happens, so nothing is left to send.
		public static bool StoreStats()
		{
			return true;
		}

		internal static string DataFile(string fileName)
		{
			return Path.Combine(UnityEngine.Application.persistentDataPath, fileName);
		}
	}
}
