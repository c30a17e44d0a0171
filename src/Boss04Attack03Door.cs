/*
 * Slides a door 3 units up from its start position when Open is called and back down on Close,
 * moving at 4 units per second with MoveTowards. Reaching the top activates the scene's
 * Boss04Attack03Rock, and reaching the bottom shakes the camera.
 */
using UnityEngine;

public class Boss04Attack03Door : MonoBehaviour
{
    [Header("Opening Settings")]
    float openSpeed = 4f;

    [Header("Closing Settings")]
    float closeSpeed = 4f;

    enum State
    {
        Idle,
        Opening,
        Closing
    }

    State state;

    Boss04Attack03Rock boss04Attack03Rock;

    Vector3 closedPosition;
    Vector3 openedPosition;

    void Start()
    {
        closedPosition = transform.position;
        // Both end positions are fixed at Start from where the door was placed.
        openedPosition = closedPosition + Vector3.up * 3f;

        boss04Attack03Rock = FindObjectOfType<Boss04Attack03Rock>();
    }

    void Update()
    {
        if (state == State.Opening)
        {
            // MoveTowards lands exactly on the target, so equality ends the motion; 3 units at 4
            // units/s takes 0.75 s.
            if (transform.position == openedPosition)
            {
                state = State.Idle;
                // Each door that opens calls this, and the rock only sets a flag.
                boss04Attack03Rock.Activate();
            }
            else
                transform.position = Vector3.MoveTowards(transform.position, openedPosition, openSpeed * Time.deltaTime);
        }
        else if (state == State.Closing)
        {
            if (transform.position == closedPosition)
            {
                state = State.Idle;
                CameraFollow.Shake(0.25f);
            }
            else
                transform.position = Vector3.MoveTowards(transform.position, closedPosition, closeSpeed * Time.deltaTime);
        }
    }

    public void Open()
    {
        state = State.Opening;
    }

    public void Close()
    {
        state = State.Closing;
    }
}
