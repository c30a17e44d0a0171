using UnityEngine;

/// <summary>
/// A water current. A player inside its trigger is pushed towards targetVelocity (Player reads it on
/// enter and exit); bubbleFlowSize sizes the trigger.
/// </summary>
public class BubbleFlow : MonoBehaviour
{
    [Header("Bubble Flow Settings")]
    public Vector2 targetVelocity;
    public Vector2 bubbleFlowSize = Vector2.one;

    void Start()
    {
        GetComponent<BoxCollider2D>().size = bubbleFlowSize;
    }
}
