// Stand-in for the Unity engine: immediate-mode GUI calls, which draw nothing here.
namespace UnityEngine
{
	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style)
		{
		}
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();

		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}
}
