// Stand-in for the Unity engine: a material that keeps the textures set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public void SetTexture(string name, Texture value)
		{
			textures[name] = value;
		}
	}
}
