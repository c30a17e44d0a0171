// Stand-in for the Unity engine: a camera that holds its settings and renders nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public RenderTexture targetTexture { get; set; }

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.enabled && camera.gameObject.activeInHierarchy && camera.CompareTag("MainCamera"))
					{
						return camera;
					}
				}
				return null;
			}
		}
	}
}
