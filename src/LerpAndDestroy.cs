/*
 * Eases the object 1.5 units up from its starting point and toward a 2×2 scale, covering 10 ×
 * deltaTime of the remaining gap each frame.
 */
using UnityEngine;

public class LerpAndDestroy : MonoBehaviour
{
    private Vector3 targetPosition;
    private Vector3 targetScale;

    private void Start()
    {
        targetPosition = transform.position + Vector3.up * 1.5f;
        targetScale = new Vector3(2.0f, 2.0f, 1.0f);
    }

    private void Update()
    {
        transform.position = Vector3.Lerp(transform.position, targetPosition, 10.0f * Time.deltaTime);
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, 10.0f * Time.deltaTime);
    }
}
