/*
 * While activated, instantiates bubblePrefab at this object's position every timeBetweenBubbles
 * seconds; Activate and Deactivate switch it, and the countdown pauses while inactive, so the
 * first active frame with the timer at zero spawns at once.
 */
using UnityEngine;

/// <summary>
/// Lets out bubbles from its position while a swimming player keeps it active.
/// </summary>
public class BubbleSpawner : MonoBehaviour
{
    [Header("Bubble Settings")]
    public GameObject bubblePrefab;
    public float timeBetweenBubbles = 0.5f;
    private float timeForNextBubble;
    private bool isActive;

    void Update()
    {
        if (!isActive)
            return;

        if (timeForNextBubble > 0f)
        {
            timeForNextBubble -= Time.deltaTime;
        }
        else
        {
            // Adding keeps the overshoot: a timer at -0.02 becomes 0.48 with the default 0.5, so
            // the average spacing stays exact.
            timeForNextBubble += timeBetweenBubbles;

            if (bubblePrefab)
            {
                Instantiate(bubblePrefab, transform.position, Quaternion.identity);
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
}
