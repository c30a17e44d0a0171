// Stand-in for the Unity engine: a UI text that holds its text.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}
}
