using UnityEngine;

/// <summary>
/// Moves the object straight to targetPosition at moveSpeed units per second and stops there.
/// </summary>
public class MoveTowards : MonoBehaviour
{
    [Header("Move Settings")]
    public Vector3 targetPosition;
    public float moveSpeed = 8f;

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);
    }
}
