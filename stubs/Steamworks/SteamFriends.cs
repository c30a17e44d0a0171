// Stand-in for Facepunch.Steamworks' SteamFriends: the overlay event, which never comes, as this
// local client has no overlay.
using System;

namespace Steamworks
{
	public static class SteamFriends
	{
		public static event Action<bool> OnGameOverlayActivated { add { } remove { } }
	}
}
