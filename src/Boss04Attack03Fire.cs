/*
 * Starts its animator on clip 1 and switches to clip 0 when it enters a trigger tagged Trap.
 */
using UnityEngine;

public class Boss04Attack03Fire : MonoBehaviour
{
    public MyAnimator myAnimator;

    void Start()
    {
        myAnimator.ChangeAnimationClip(1);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Trap"))
        {
            myAnimator.ChangeAnimationClip(0, 1);
        }
    }
}
