// Stand-in for the Unity engine: the display and window settings, held without a window.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		static readonly Resolution[] displayResolutions =
		{
			new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1600, height = 900, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 }
		};

		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;

		// The display's own mode; the list runs from the lowest to the highest.
		public static Resolution currentResolution { get { return displayResolutions[displayResolutions.Length - 1]; } }
		public static Resolution[] resolutions { get { return (Resolution[])displayResolutions.Clone(); } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}
}
