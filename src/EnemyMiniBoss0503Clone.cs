/*
 * Drives one clone of the mini-boss through a wait, a wind-up and a dash across the camera point,
 * after which it removes itself. Start picks a point 20 units past the camera on the far side and
 * 14 below, flipping the clone when it starts on the right. The Teleport state idles until Attack
 * is invoked from outside Update, then SetMovePermission releases movement, enables the listed
 * colliders and plays the boss's attack sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMiniBoss0503Clone : MonoBehaviour
{
    public enum State   { Teleport, Attack }

    public State                                state                                                         ;

    public List<Collider2D>                     colliders                    = new List<Collider2D>()         ;
    public MyAnimator                           myAnimator                                                    ;

    private bool                                canMove                                                       ;
    private Vector3                             currentVelocity                                               ;

    private Vector3                             targetPosition                                                ;
    private Vector3                             relativePosition                                              ;

    private void Start()
    {
        relativePosition = CameraFollow.instance.transform.position;
        relativePosition.z = 0;

        if (transform.position.x <  relativePosition.x)
        {
            // A clone starting left dashes right and down; with the camera at x 0, the boss's
            // clone at -10 heads for x 20.
            targetPosition = relativePosition + new Vector3(20, -14, 0);
        }
        else if (transform.position.x >  relativePosition.x)
        {
            targetPosition = relativePosition + new Vector3(-20, -14, 0);
            FlipX();
        }

        if (EnemyMiniBoss0503.instance != null)
        {
            EnemyMiniBoss0503.instance.PlayTeleportSound();
        }
    }

    private void Update()
    {
        if (state == State.Teleport)
        {
            // Expecting Attack() from the animator
        }

        else if (state == State.Attack)
        {
            if (Utils.FloatIsAlmostEqual(transform.position.x, targetPosition.x, PixelArtUtils.pixelSize))
            {
                Destroy(gameObject);
            }
            else
            {
                if (canMove)
                {
                    // Speed is capped at 20 units per second; reaching the target x within a
                    // pixel, or leaving an Activator-tagged trigger, destroys the clone.
                    transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref currentVelocity, 0.5f, 20);
                }
            }
        }
    }

    private void Attack()
    {
        state = State.Attack;
        myAnimator.ChangeAnimationClip("PreAttack");
    }

    private void SetMovePermission(string value)
    {
        // bool.Parse throws on anything but True or False in any case; the colliders switch on
        // either way.
        canMove = bool.Parse(value);
        myAnimator.ChangeAnimationClip("Attack");
        if (EnemyMiniBoss0503.instance != null)
        {
            EnemyMiniBoss0503.instance.PlayAttack01Sound();
        }
        EnableColliders();
    }

    private void EnableColliders()
    {
        foreach(Collider2D collider in colliders)
        {
            collider.enabled = true;
        }
    }

    private void FlipX()
    {
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            Destroy(gameObject);
        }
    }
}
