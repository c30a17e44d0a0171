/*
 * Rolls the Attack03 rock toward one end of the arena after a door activates it, switching between
 * left and right on each activation. While rolling it shakes the camera and plays a throttled rock
 * sound. On arrival it flips its stored direction and spin, stops, and closes every door in
 * Boss04.instance's list, which ends the door cycle.
 */
using UnityEngine;

public class Boss04Attack03Rock : MonoBehaviour
{
    float timeBetweenDoorSoundPlay = 0.125f;
    float timeForNextDoorSoundPlay;

    float speed = 16f;

    Vector2 direction = Vector2.right;

    Vector3 targetPositionLeft = new Vector3(-18f, -4.5f, 0f);
    Vector3 targetPositionRight = new Vector3(18f, -4.5f, 0f);

    bool isActive = false;

    Rotate rotate;

    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;

    void Start()
    {
        rotate = GetComponentInChildren<Rotate>();
        // The first activation rolls left.
        direction = Vector2.left;
        // Positive spin goes with leftward rolling, negative with rightward.
        rotate.rotateAmount = Mathf.Abs(rotate.rotateAmount);

        isActive = false;
    }

    void Update()
    {
        if (isActive)
        {
            if (direction == Vector2.left)
            {
                // MoveTowards reaches the target exactly, so equality is the arrival test; the
                // rock stays there until the next activation sends it the other way.
                if (transform.position == targetPositionLeft)
                {
                    direction = Vector2.right;
                    rotate.rotateAmount = -Mathf.Abs(rotate.rotateAmount);

                    isActive = false;

                    // Closing the doors ends the Attack03 cycle; the next Open call activates the
                    // rock again.
                    foreach (Boss04Attack03Door boss04Attack03Door in Boss04.instance.boss04Attack03Doors)
                    {
                        boss04Attack03Door.Close();
                    }
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, targetPositionLeft, speed * Time.deltaTime);

                    CameraFollow.Shake(0.125f);
                    PlayDoorSound();
                }
            }
            else if (direction == Vector2.right)
            {
                if (transform.position == targetPositionRight)
                {
                    direction = Vector2.left;
                    rotate.rotateAmount = Mathf.Abs(rotate.rotateAmount);

                    isActive = false;

                    foreach (Boss04Attack03Door boss04Attack03Door in Boss04.instance.boss04Attack03Doors)
                    {
                        boss04Attack03Door.Close();
                    }
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, targetPositionRight, speed * Time.deltaTime);

                    CameraFollow.Shake(0.125f);
                    PlayDoorSound();
                }
            }
        }
    }

    public void Activate()
    {
        isActive = true;
    }

    public void Deactivate()
    {
        isActive = false;
    }

    public void DisableCollider()
    {
        CircleCollider2D circleCollider2D = GetComponent<CircleCollider2D>();
        if (circleCollider2D)
            circleCollider2D.enabled = false;
    }

    void PlayDoorSound()
    {
        // Counts down only on rolling frames, so the sound repeats about every 0.125 s of rolling.
        if (timeForNextDoorSoundPlay > 0)
        {
            timeForNextDoorSoundPlay -= Time.deltaTime;
        }
        else
        {
            // Adding keeps the overshoot from the frame that played the sound.
            timeForNextDoorSoundPlay += timeBetweenDoorSoundPlay;

            if (sfxrSynthController)
                sfxrSynthController.PlayAudioClip("RockSound");
        }
    }
}
