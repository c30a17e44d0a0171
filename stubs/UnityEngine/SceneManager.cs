// Stand-in for the Unity engine: scene loading, which the host's scene builder carries out.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		// Done at the end of the current frame.
		public static void LoadScene(string sceneName)
		{
			Engine.pendingScene = sceneName;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = Engine.activeScene };
		}
	}
}
