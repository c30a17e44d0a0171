// Stand-in for the Unity engine: a sprite with no art, a blank square of one unit.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
	}
}
