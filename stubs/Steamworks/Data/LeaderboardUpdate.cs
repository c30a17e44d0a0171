// Stand-in for Facepunch.Steamworks' LeaderboardUpdate: the answer to a submitted score.
namespace Steamworks.Data
{
	public struct LeaderboardUpdate
	{
		public int Score;
		public bool Changed;
		public int OldGlobalRank;
		public int NewGlobalRank;
	}
}
