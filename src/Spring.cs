/*
 * Stores a jump velocity and fires the animator's Jump trigger when activated.
 */
using UnityEngine;

public class Spring : MonoBehaviour {

    public float jumpVelocity = 32;
    public Animator animator;

    public void ActivateSpring() {
        animator.SetTrigger ("Jump");
    }

}
