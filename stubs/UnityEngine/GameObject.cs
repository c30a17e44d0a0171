// Stand-in for the Unity engine: a scene object with its name, tag, layer, active state and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isActive = true;
		internal bool keepOnLoad;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return isActive; } }

		public bool activeInHierarchy
		{
			get { return isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (isActive != value)
			{
				isActive = value;
				Engine.RefreshTree(this);
			}
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		// A class's [RequireComponent] types are added first, as Unity does.
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			// An object has one Transform: asking for another gives it.
			if (componentType == typeof(Transform))
			{
				return transform;
			}
			foreach (RequireComponent requirement in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(requirement.m_Type0) == null)
				{
					AddComponent(requirement.m_Type0);
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			Engine.Refresh(component);
			return component;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		Component GetComponent(Type type)
		{
			return components.Find(component => type.IsInstanceOfType(component));
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T match)
				{
					return match;
				}
			}
			return default(T);
		}

		// Depth first, over this object and its children that are active.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		internal void Collect<T>(List<T> found)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component component in components)
			{
				if (component is T match)
				{
					found.Add(match);
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Collect(found);
			}
		}

		/// <summary>
		/// Compares the whole name only. Unity reads a name containing '/' as a path through the
		/// hierarchy, and this stub does not.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(gameObject => !gameObject.destroyed && gameObject.name == name && gameObject.activeInHierarchy);
		}

		public void SendMessage(string methodName)
		{
			Engine.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.Send(this, methodName, false, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(this, methodName, true, value, options);
		}
	}
}
