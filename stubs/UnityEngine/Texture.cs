// Stand-in for the Unity engine: textures as plain pixel holders, never sent to a GPU.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		readonly Color[] pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			this.width = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		public void Apply()
		{
		}
	}

	public class RenderTexture : Texture
	{
	}
}
