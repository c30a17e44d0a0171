// Stand-in for the Unity engine: the base of every engine object, with Unity's null rule, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;

		internal readonly int id = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object counts as null, as in Unity.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a;
			bool bNull = !b;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return (other == null || other is Object) && this == (Object)other;
		}

		public override int GetHashCode()
		{
			return id;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		// Takes effect at the end of the frame, or the first frame end after t seconds of scaled time.
		public static void Destroy(Object obj, float t)
		{
			if (obj)
			{
				Engine.pendingDestroys.Add((obj, Engine.time + t));
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = target is Component component ? component.gameObject : target as GameObject;
			if (gameObject)
			{
				gameObject.keepOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		// Only objects whose GameObject is active in the hierarchy, as Unity's default.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject gameObject in Engine.objects)
			{
				if (gameObject.destroyed || !gameObject.activeInHierarchy)
				{
					continue;
				}
				if (gameObject is T self)
				{
					found.Add(self);
				}
				foreach (Component component in gameObject.components)
				{
					if (component is T match && !component.destroyed)
					{
						found.Add(match);
					}
				}
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = RootOf(original);
			return Instantiate(original, source.transform.position, source.transform.rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return Clone(original, clone =>
			{
				clone.transform.SetParent(parent, false);
				clone.transform.position = position;
				clone.transform.rotation = rotation;
			});
		}

		// The clone keeps the original's local position and rotation under its new parent.
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return Clone(original, clone => clone.transform.SetParent(parent, false));
		}

		static GameObject RootOf(Object original)
		{
			return original is Component component ? component.gameObject : (GameObject)original;
		}

		// Copies the original's GameObject with its children and every component's fields; references
		// that lead inside the copied hierarchy point at their copies. The copy's root is made active.
		static T Clone<T>(T original, Action<GameObject> place) where T : Object
		{
			Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(RootOf(original), copies, true);
			root.name += "(Clone)";
			foreach (KeyValuePair<object, object> pair in copies)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), copies);
				}
			}
			place(root);
			root.isActive = true;
			Engine.RefreshTree(root);
			return (T)copies[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> copies, bool root)
		{
			GameObject copy = new GameObject(source.name);
			// The root stays inactive until every field is copied, so nothing wakes early.
			copy.isActive = !root && source.isActive;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component component in source.components)
			{
				if (component is Transform || component.destroyed)
				{
					continue;
				}
				Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
				if (component is Behaviour behaviour)
				{
					((Behaviour)componentCopy).isEnabled = behaviour.isEnabled;
				}
				copy.Attach(componentCopy);
				copies[component] = componentCopy;
			}
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, copies, false).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		// Instance fields of the type and its bases, down to the engine's own bookkeeping classes.
		static void CopyFields(object source, object copy, Type type, Dictionary<object, object> copies)
		{
			for (; type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsDefined(typeof(NonSerializedAttribute), false))
					{
						field.SetValue(copy, CopyValue(field.GetValue(source), copies));
					}
				}
			}
		}

		// Arrays, lists and serializable classes are copied as Unity's serializer does; other values stay as they are.
		static object CopyValue(object value, Dictionary<object, object> copies)
		{
			if (value == null || value is string)
			{
				return value;
			}
			if (value is Object)
			{
				return copies.TryGetValue(value, out object copy) ? copy : value;
			}
			Type type = value.GetType();
			if (value is Array array)
			{
				Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					arrayCopy.SetValue(CopyValue(array.GetValue(i), copies), i);
				}
				return arrayCopy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList listCopy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					listCopy.Add(CopyValue(item, copies));
				}
				return listCopy;
			}
			if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
			{
				object instance = RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, instance, type, copies);
				return instance;
			}
			return value;
		}
	}
}
