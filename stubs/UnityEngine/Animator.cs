// Stand-in for the Unity engine: an animator that keeps its parameters and state, and sends its clips' events at their times.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal = 0,
		AnimatePhysics = 1,
		UnscaledTime = 2
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}

	public class Animator : Behaviour
	{
		// A state with its clip: a length in seconds and events, each a method name at a time, with the value
		// the event carries or null.
		class State
		{
			internal string name;
			internal float length;
			internal (float time, string method, object value)[] events;
		}

		readonly List<State> states = new List<State>();
		readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
		[NonSerialized] State current;
		[NonSerialized] float stateTime;

		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }

		// Not Unity's: the scene gives what the controller asset holds. The first state is the default one.
		public void AddState(string name, float length, params (float time, string method)[] events)
		{
			states.Add(new State { name = name, length = length, events = Array.ConvertAll(events, e => (e.time, e.method, (object)null)) });
		}

		// Not Unity's: an event of the state's clip that carries a value, as a clip event's parameter does.
		public void AddEvent(string stateName, float time, string method, object value)
		{
			State state = states.Find(found => found.name == stateName);
			Array.Resize(ref state.events, state.events.Length + 1);
			state.events[state.events.Length - 1] = (time, method, value);
		}

		// Not Unity's: setting the trigger, or the bool of that name to true, enters the state.
		public void AddTransition(string trigger, string toState)
		{
			transitions[trigger] = toState;
		}

		// A state the scene did not give plays as a one-second clip with no events.
		public void Play(string stateName, int layer, float normalizedTime)
		{
			Enter(states.Find(state => state.name == stateName) ?? new State { name = stateName, length = 1f, events = Array.Empty<(float, string, object)>() }, normalizedTime);
		}

		// Only hash 0, the current state, is known here.
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			if (stateNameHash == 0)
			{
				Enter(current, normalizedTime);
			}
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			parameters[name] = value;
		}

		// Kept until a transition takes it.
		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { normalizedTime = current != null && current.length > 0f ? stateTime / current.length : 0f };
		}

		void Enter(State state, float normalizedTime)
		{
			if (state != null)
			{
				current = state;
				stateTime = normalizedTime * state.length;
			}
		}

		// Enabling starts over from the default state.
		internal override void Enabled()
		{
			current = null;
			triggers.Clear();
		}

		// Takes a trigger, or a true bool, that has a transition, then moves the clip on and sends the events it passed.
		internal override void Tick()
		{
			foreach (KeyValuePair<string, string> transition in transitions)
			{
				if (triggers.Remove(transition.Key) || parameters.TryGetValue(transition.Key, out object on) && on is true && current?.name != transition.Value)
				{
					Enter(states.Find(state => state.name == transition.Value), 0f);
					break;
				}
			}
			if (current == null)
			{
				Enter(states.Count > 0 ? states[0] : null, 0f);
			}
			if (current == null)
			{
				return;
			}
			State playing = current;
			float from = stateTime;
			stateTime += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			foreach ((float time, string method, object value) in playing.events)
			{
				if (current != playing || !live)
				{
					break;
				}
				if (time >= from && time < stateTime)
				{
					if (value != null)
					{
						gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						gameObject.SendMessage(method, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
}
