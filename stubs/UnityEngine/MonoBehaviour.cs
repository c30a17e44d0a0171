// Stand-in for the Unity engine: the base of the game's scripts, with Invoke and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		// Calls the method after time seconds of scaled time, even if the behaviour is disabled by then.
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Engine.time + time));
		}

		// Runs the routine at once up to its first yield; the frame loop resumes it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			Engine.Call(this, methodName, value != null, value, out object routine);
			return routine is IEnumerator enumerator ? StartCoroutine(enumerator, methodName) : null;
		}

		// Only coroutines started by this name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in Engine.coroutines)
			{
				if (coroutine.owner == this && coroutine.methodName == methodName)
				{
					coroutine.done = true;
				}
			}
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine { owner = this, methodName = methodName };
			coroutine.stack.Push(routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Resume();
			return coroutine;
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// A running coroutine: a stack of routines, as a routine may yield another one to run inside it.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		int yieldFrame;
		double resumeTime;
		Coroutine waitFor;

		internal bool Ready
		{
			get { return Engine.frame > yieldFrame && Engine.time >= resumeTime && (waitFor == null || waitFor.done); }
		}

		internal void Resume()
		{
			while (stack.Count > 0 && !done)
			{
				IEnumerator routine = stack.Peek();
				bool more;
				try
				{
					more = routine.MoveNext();
				}
				catch (System.Exception exception)
				{
					Debug.LogError(exception.ToString());
					break;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object current = routine.Current;
				if (current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				yieldFrame = Engine.frame;
				resumeTime = current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
				waitFor = current as Coroutine;
				return;
			}
			done = true;
		}
	}
}
