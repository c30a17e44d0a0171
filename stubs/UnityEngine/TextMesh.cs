// Stand-in for the Unity engine: a text mesh that holds its text and colour, drawn by the MeshRenderer beside it.
namespace UnityEngine
{
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}
}
