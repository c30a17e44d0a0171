// Stand-in for the Unity engine: the base of data assets.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
