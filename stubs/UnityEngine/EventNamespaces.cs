// Stand-in for the Unity engine: the event namespaces that scripts import; nothing in them is used.
namespace UnityEngine.Events
{
	public class UnityEvent
	{
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
	}
}
