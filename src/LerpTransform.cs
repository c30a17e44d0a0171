/*
 * Singleton that eases its transform toward the target set by SetTargetPosition. The 2D target
 * puts z at 0, and it starts at the origin until the first call.
 */
using UnityEngine;

public class LerpTransform : MonoBehaviour
{
    public static LerpTransform instance;
    public float moveSpeed;
    private Vector2 targetPosition;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        transform.position = Vector3.Lerp(transform.position, targetPosition, moveSpeed * Time.deltaTime);
    }

    public void SetTargetPosition(Vector2 targetPosition)
    {
        this.targetPosition = targetPosition;
    }
}
