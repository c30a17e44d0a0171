// Stand-in for Facepunch.Steamworks' Achievement: unlocked achievements are kept, one name a line, in
// achievements.txt in the persistent data folder, and printed when first unlocked.
using System;
using System.IO;

namespace Steamworks.Data
{
	public struct Achievement
	{
		private readonly string identifier;

		public Achievement(string name)
		{
			identifier = name;
		}

		public bool State
		{
			get
			{
				string file = SteamUserStats.DataFile("achievements.txt");
				return File.Exists(file) && Array.IndexOf(File.ReadAllLines(file), identifier) >= 0;
			}
		}

		public bool Trigger(bool apply = true)
		{
			if (!State)
			{
				File.AppendAllLines(SteamUserStats.DataFile("achievements.txt"), new[] { identifier });
				Console.WriteLine("Achievement unlocked: " + identifier);
			}
			return true;
		}
	}
}
