/*
 * Starts the Animator's named state at a random normalized point, so copies of the same object
 * play out of step.
 */
using UnityEngine;

public class StartAnimationAtRandomTime : MonoBehaviour
{
	public Animator animator;
	public string stateNameHash;

	void Start ()
	{
		if (!animator) animator = GetComponent<Animator>();
		if (animator)
		{
			animator.Play(stateNameHash, -1, Random.Range(0.0f, 1.0f));
		}
	}
}
