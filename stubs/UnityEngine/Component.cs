// Stand-in for the Unity engine: a part of a GameObject, and Behaviour, the part that can be enabled.
namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return gameObject.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = gameObject.GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		// This object first, then each parent; only objects active in the hierarchy.
		public T GetComponentInParent<T>()
		{
			for (Transform current = transform; current != null; current = current.parent)
			{
				if (current.gameObject.activeInHierarchy)
				{
					foreach (Component component in current.gameObject.components)
					{
						if (component is T match)
						{
							return match;
						}
					}
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value)
		{
			gameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			gameObject.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		// Enabled and on an active object, with OnEnable called: what Update and the other frame steps need.
		internal bool live;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					Engine.Refresh(this);
				}
			}
		}

		// Called when the behaviour goes live, for the engine's own behaviours.
		internal virtual void Enabled()
		{
		}

		// Called each frame while live, for the engine's own behaviours.
		internal virtual void Tick()
		{
		}
	}
}
