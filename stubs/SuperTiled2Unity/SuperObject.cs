// Stand-in for SuperTiled2Unity's SuperObject: one object of a Tiled map as it reaches the scene,
// with its name, type and position in the map.
using UnityEngine;

namespace SuperTiled2Unity
{
	public class SuperObject : MonoBehaviour
	{
		public string m_TiledName;
		public string m_Type;
		public float m_X;
		public float m_Y;
	}
}
