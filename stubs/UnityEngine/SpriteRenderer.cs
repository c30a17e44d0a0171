// Stand-in for the Unity engine: a sprite renderer that holds its sprite, colour, flips and size.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Vector2 size { get; set; } = Vector2.one;

		protected override Vector3 BoundsSize()
		{
			return sprite ? sprite.bounds.size : Vector3.zero;
		}
	}
}
