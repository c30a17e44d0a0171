using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls a method after a delay in real time, so it also runs while the game is paused. The
/// calls belong to the scene: a scene change drops those still waiting, and a call whose object
/// has been destroyed is skipped, as with MonoBehaviour.Invoke.
/// </summary>
public class Invoker : MonoBehaviour
{
    private static Invoker instance;

    private class DelayedCall
    {
        public Action action;
        public float timeLeft;
    }

    private List<DelayedCall> delayedCalls = new List<DelayedCall>();

    public static void InvokeDelayed(Action a, float delay)
    {
        if (!instance)
        {
            instance = new GameObject("Invoker").AddComponent<Invoker>();
        }

        instance.delayedCalls.Add(new DelayedCall { action = a, timeLeft = delay });
    }

    void Update()
    {
        // Copied first, because a call may add another.
        foreach (DelayedCall delayedCall in delayedCalls.ToArray())
        {
            delayedCall.timeLeft -= Time.unscaledDeltaTime;

            if (delayedCall.timeLeft <= 0f)
            {
                delayedCalls.Remove(delayedCall);

                UnityEngine.Object target = delayedCall.action.Target as UnityEngine.Object;
                if ((object)target == null || target)
                {
                    delayedCall.action();
                }
            }
        }
    }
}
