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

		// The window's mode and size are kept in PlayerPrefs, as Unity keeps them, so they outlast the program.
		public static int width { get { return PlayerPrefs.GetInt("Screenmanager Resolution Width", 1920); } }
		public static int height { get { return PlayerPrefs.GetInt("Screenmanager Resolution Height", 1080); } }

		static bool? fullScreenChange;

		// A change takes effect at the end of the frame, as Unity's does: until then the old mode is read.
		public static bool fullScreen
		{
			get { return PlayerPrefs.GetInt("Screenmanager Fullscreen mode", 1) == 1; }
			set { fullScreenChange = value; }
		}

		// Called by the engine at the end of each frame; Reset drops a change not yet made.
		internal static void EndFrame(bool apply = true)
		{
			if (apply && fullScreenChange.HasValue)
			{
				PlayerPrefs.SetInt("Screenmanager Fullscreen mode", fullScreenChange.Value ? 1 : 0);
			}
			fullScreenChange = null;
		}

		// The display's own mode; the list runs from the lowest to the highest.
		public static Resolution currentResolution { get { return displayResolutions[displayResolutions.Length - 1]; } }
		public static Resolution[] resolutions { get { return (Resolution[])displayResolutions.Clone(); } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			PlayerPrefs.SetInt("Screenmanager Resolution Width", width);
			PlayerPrefs.SetInt("Screenmanager Resolution Height", height);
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
