// Stand-in for the Unity engine: the frame loop, messages by name, and the control surface the host and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		internal const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object target, double time)> pendingDestroys = new List<(Object, double)>();
		internal static readonly List<(MonoBehaviour target, string methodName, double time)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();
		static bool building;

		internal static int frame;
		internal static double time;
		internal static float deltaTime = FrameTime;
		internal static float timeScale = 1f;
		internal static string activeScene = "";
		internal static string pendingScene;

		// Builds the named scene; SceneManager.LoadScene calls it at the end of the frame. Set by the host.
		public static Action<string> SceneBuilder;

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// The key state that Input reads; a key set down between two frames is "down" during the next one.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down && Input.held.Add(key))
			{
				Input.pressed.Add(key);
			}
			else if (!down && Input.held.Remove(key))
			{
				Input.released.Add(key);
			}
		}

		// Ends every object and clears time, input, timers and pending loads.
		public static void Reset()
		{
			foreach (GameObject gameObject in Roots())
			{
				DestroyNow(gameObject);
			}
			objects.Clear();
			pendingDestroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			touching.Clear();
			frame = 0;
			time = 0;
			deltaTime = FrameTime;
			timeScale = 1f;
			activeScene = "";
			pendingScene = null;
			building = false;
			Input.held.Clear();
			Input.EndFrame();
			Screen.EndFrame(false);
			QuitRequested = false;
			Random.Restart();
		}

		public static void Run(float seconds)
		{
			for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0; frames--)
			{
				Step();
			}
		}

		// Where an awaited task goes on, as on Unity's main thread: in the frame after Update.
		sealed class MainThread : SynchronizationContext
		{
			internal readonly System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback, object)> posted = new System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback, object)>();

			public override void Post(SendOrPostCallback callback, object state)
			{
				posted.Enqueue((callback, state));
			}
		}

		static readonly MainThread mainThread = new MainThread();

		// One frame of 1/60 s, in Unity's order.
		public static void Step()
		{
			SynchronizationContext outer = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(mainThread);
			try
			{
				Frame();
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(outer);
			}
		}

		static void Frame()
		{
			frame++;
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			List<MonoBehaviour> starting;
			while ((starting = Running<MonoBehaviour>().FindAll(script => !script.started)).Count > 0)
			{
				foreach (MonoBehaviour script in starting)
				{
					if (script.live && !script.started)
					{
						script.started = true;
						Message(script, "Start");
					}
				}
			}
			// Physics comes before Update, as in Unity: bodies move, then the trigger messages.
			foreach (Rigidbody2D body in Running<Rigidbody2D>())
			{
				body.Move(deltaTime);
			}
			Triggers();
			Broadcast("Update");
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
				{
					coroutine.done = true;
				}
				else if (!coroutine.done && coroutine.Ready)
				{
					coroutine.Resume();
				}
			}
			coroutines.RemoveAll(coroutine => coroutine.done);
			for (int count = mainThread.posted.Count; count > 0 && mainThread.posted.TryDequeue(out var post); count--)
			{
				post.Item1(post.Item2);
			}
			List<(MonoBehaviour target, string methodName, double time)> due = invokes.FindAll(invoke => invoke.time <= time);
			invokes.RemoveAll(invoke => invoke.time <= time);
			foreach (var (target, methodName, _) in due)
			{
				if (target)
				{
					Call(target, methodName, false, null, out _);
				}
			}
			foreach (Behaviour behaviour in Running<Behaviour>())
			{
				if (!(behaviour is MonoBehaviour) && behaviour.live)
				{
					behaviour.Tick();
				}
			}
			Broadcast("LateUpdate");
			for (int i = 0; i < pendingDestroys.Count;)
			{
				if (pendingDestroys[i].time <= time)
				{
					Object target = pendingDestroys[i].target;
					pendingDestroys.RemoveAt(i);
					DestroyNow(target);
				}
				else
				{
					i++;
				}
			}
			if (pendingScene != null)
			{
				LoadScene();
			}
			objects.RemoveAll(gameObject => gameObject.destroyed);
			Input.EndFrame();
			Screen.EndFrame();
		}

		// Components on active objects; behaviours only while live.
		internal static List<T> Running<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject gameObject in objects)
			{
				if (gameObject.destroyed || !gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Component component in gameObject.components)
				{
					if (component is T match && (!(component is Behaviour behaviour) || behaviour.live))
					{
						found.Add(match);
					}
				}
			}
			return found;
		}

		static List<GameObject> Roots()
		{
			return objects.FindAll(gameObject => !gameObject.destroyed && gameObject.transform.parent == null);
		}

		static void Broadcast(string methodName)
		{
			foreach (MonoBehaviour script in Running<MonoBehaviour>())
			{
				if (script.live && script.started)
				{
					Message(script, methodName);
				}
			}
		}

		// Enter, stay and exit messages for overlapping colliders where one is a trigger. Colliders under
		// the same root count as one body and do not touch each other.
		static void Triggers()
		{
			List<Collider2D> colliders = Running<Collider2D>();
			List<Physics2D.Shape> shapes = colliders.ConvertAll(collider => collider.WorldShape());
			List<Transform> roots = colliders.ConvertAll(collider => Root(collider.transform));
			Dictionary<(int, int), (Collider2D, Collider2D)> now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i];
					Collider2D b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && Physics2D.Overlap(shapes[i], shapes[j]) && !ReferenceEquals(roots[i], roots[j]))
					{
						now[(Math.Min(a.id, b.id), Math.Max(a.id, b.id))] = (a, b);
					}
				}
			}
			foreach (KeyValuePair<(int, int), (Collider2D, Collider2D)> pair in now)
			{
				Touch(pair.Value, touching.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			}
			foreach (KeyValuePair<(int, int), (Collider2D, Collider2D)> pair in touching)
			{
				if (!now.ContainsKey(pair.Key))
				{
					Touch(pair.Value, "OnTriggerExit2D");
				}
			}
			touching = now;
		}

		static Transform Root(Transform transform)
		{
			while (transform.parent != null)
			{
				transform = transform.parent;
			}
			return transform;
		}

		static void Touch((Collider2D a, Collider2D b) pair, string methodName)
		{
			Send(pair.a.gameObject, methodName, true, pair.b, SendMessageOptions.DontRequireReceiver);
			Send(pair.b.gameObject, methodName, true, pair.a, SendMessageOptions.DontRequireReceiver);
		}

		// Every script of an active object answers, enabled or not.
		internal static void Send(GameObject target, string methodName, bool hasValue, object value, SendMessageOptions options)
		{
			bool answered = false;
			if (target && target.activeInHierarchy)
			{
				foreach (Component component in target.components.ToArray())
				{
					if (component is MonoBehaviour script && script)
					{
						answered |= Message(script, methodName, hasValue, value);
					}
				}
			}
			if (!answered && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// A message method that returns IEnumerator runs as a coroutine.
		static bool Message(MonoBehaviour script, string methodName, bool hasValue = false, object value = null)
		{
			bool found = Call(script, methodName, hasValue, value, out object result);
			if (result is IEnumerator routine)
			{
				script.StartCoroutine(routine);
			}
			return found;
		}

		// Finds the method by name, private ones and those of base classes too, taking the value or none;
		// an exception in it is logged and the frame goes on.
		internal static bool Call(MonoBehaviour script, string methodName, bool hasValue, object value, out object result)
		{
			result = null;
			MethodInfo[] candidates = Methods(script.GetType(), methodName);
			MethodInfo method = Array.Find(candidates, candidate => Fits(candidate, hasValue, value))
				?? Array.Find(candidates, candidate => candidate.GetParameters().Length == (hasValue ? 0 : 1));
			if (method == null)
			{
				return false;
			}
			ParameterInfo[] parameters = method.GetParameters();
			object[] arguments = null;
			if (parameters.Length == 1)
			{
				Type type = parameters[0].ParameterType;
				arguments = new object[] { hasValue ? value : type.IsValueType ? Activator.CreateInstance(type) : null };
			}
			try
			{
				result = method.Invoke(script, arguments);
			}
			catch (TargetInvocationException exception)
			{
				Debug.LogError(exception.InnerException.ToString());
			}
			return true;
		}

		static bool Fits(MethodInfo method, bool hasValue, object value)
		{
			ParameterInfo[] parameters = method.GetParameters();
			if (!hasValue)
			{
				return parameters.Length == 0;
			}
			return parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value));
		}

		// The most derived first; an override stands for the method it overrides.
		static MethodInfo[] Methods(Type type, string methodName)
		{
			if (!methods.TryGetValue((type, methodName), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type current = type; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
				{
					foreach (MethodInfo method in current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (method.Name == methodName && !method.ContainsGenericParameters && !list.Exists(known => known.GetBaseDefinition().MethodHandle == method.GetBaseDefinition().MethodHandle))
						{
							list.Add(method);
						}
					}
				}
				methods[(type, methodName)] = found = list.ToArray();
			}
			return found;
		}

		internal static void RefreshTree(GameObject gameObject)
		{
			if (building)
			{
				return;
			}
			// The engine's own components first, so scripts that wake find them ready.
			foreach (Component component in gameObject.components.FindAll(component => !(component is MonoBehaviour)).Concat(gameObject.components.FindAll(component => component is MonoBehaviour)))
			{
				Refresh(component);
			}
			foreach (Transform child in gameObject.transform.children.ToArray())
			{
				RefreshTree(child.gameObject);
			}
		}

		// Awake once the object is active; OnEnable and OnDisable as the behaviour goes live or stops;
		// a script's coroutines stop when its object goes inactive.
		internal static void Refresh(Component component)
		{
			if (building || component.destroyed)
			{
				return;
			}
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null && !script.awoken && component.gameObject.activeInHierarchy)
			{
				script.awoken = true;
				Message(script, "Awake");
			}
			if (component is Behaviour behaviour)
			{
				bool live = behaviour.isEnabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
				if (live != behaviour.live)
				{
					behaviour.live = live;
					if (script != null)
					{
						Message(script, live ? "OnEnable" : "OnDisable");
					}
					else if (live)
					{
						behaviour.Enabled();
					}
				}
			}
			if (script != null && !script.gameObject.activeInHierarchy)
			{
				coroutines.ForEach(coroutine => coroutine.done |= ReferenceEquals(coroutine.owner, script));
			}
		}

		// OnDisable for the live behaviours, then OnDestroy for the scripts that woke.
		static void DestroyNow(Object target)
		{
			if (!target || target is Transform)
			{
				return;
			}
			if (target is GameObject gameObject)
			{
				Disable(gameObject);
				Destroyed(gameObject);
				gameObject.transform.Detach();
			}
			else if (target is Component component)
			{
				Disable(component);
				Destroyed(component);
				component.gameObject.components.Remove(component);
			}
			else
			{
				target.destroyed = true;
			}
		}

		static void Disable(GameObject gameObject)
		{
			foreach (Component component in gameObject.components.ToArray())
			{
				Disable(component);
			}
			foreach (Transform child in gameObject.transform.children.ToArray())
			{
				Disable(child.gameObject);
			}
		}

		static void Disable(Component component)
		{
			if (component is Behaviour behaviour && behaviour.live)
			{
				behaviour.live = false;
				if (component is MonoBehaviour script)
				{
					Message(script, "OnDisable");
				}
			}
		}

		static void Destroyed(GameObject gameObject)
		{
			foreach (Component component in gameObject.components.ToArray())
			{
				Destroyed(component);
			}
			gameObject.destroyed = true;
			foreach (Transform child in gameObject.transform.children.ToArray())
			{
				Destroyed(child.gameObject);
			}
		}

		static void Destroyed(Component component)
		{
			if (component is MonoBehaviour script && script.awoken)
			{
				Message(script, "OnDestroy");
			}
			component.destroyed = true;
		}

		// Ends the scene's objects except those kept with DontDestroyOnLoad, then builds the next one;
		// its objects wake once it is whole, as a loaded scene's do.
		static void LoadScene()
		{
			string scene = pendingScene;
			pendingScene = null;
			foreach (GameObject gameObject in Roots())
			{
				if (!gameObject.keepOnLoad)
				{
					DestroyNow(gameObject);
				}
			}
			activeScene = scene;
			building = true;
			try
			{
				SceneBuilder?.Invoke(scene);
			}
			finally
			{
				building = false;
			}
			foreach (GameObject gameObject in Roots())
			{
				RefreshTree(gameObject);
			}
		}
	}
}
