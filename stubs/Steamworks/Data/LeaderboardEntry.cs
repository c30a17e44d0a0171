// Stand-in for Facepunch.Steamworks' LeaderboardEntry: one user's place on a leaderboard.
namespace Steamworks.Data
{
	public struct LeaderboardEntry
	{
		public Friend User;
		public int GlobalRank;
		public int Score;
		public int[] Details;
	}
}
