// Stand-in for Facepunch.Steamworks' SteamClient: a local Steam client that always starts, whose
// user is this machine's user. It has no overlay, store or licence part.
using System;

namespace Steamworks
{
	public static class SteamClient
	{
		public static bool IsValid { get; private set; }
		public static string Name { get { return Environment.UserName; } }

		public static void Init(uint appid, bool asyncCallbacks = true)
		{
			IsValid = true;
		}

		public static void Shutdown()
		{
			IsValid = false;
		}

		// Nothing here posts a callback, so none is ever pending.
		public static void RunCallbacks()
		{
		}
	}
}
