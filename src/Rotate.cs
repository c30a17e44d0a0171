using UnityEngine;

/// <summary>
/// Spins the object around its Z axis by rotateAmount degrees per second; a negative amount turns
/// it clockwise.
/// </summary>
public class Rotate : MonoBehaviour
{
    [Header("Rotate Settings")]
    public float rotateAmount = 90f;

    void Update()
    {
        transform.Rotate(Vector3.forward, rotateAmount * Time.deltaTime, Space.World);
    }
}
