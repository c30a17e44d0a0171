using UnityEngine;

/// <summary>
/// Swings the local position between pos1 and pos2 along a sine wave. The time offset shifts the
/// phase, so objects started together don't move together.
/// </summary>
public class PingPong : MonoBehaviour
{
    [Header("Sin() Settings")]
    public Vector2 pos1 = Vector2.up * 0.5f;
    public Vector2 pos2 = Vector2.down * 0.5f;
    public float speed = 2f;
    public bool useTimeOffset;
    public float timeOffset;

    void Update()
    {
        float time = Time.time + (useTimeOffset ? timeOffset : 0f);

        // Sin runs from -1 to 1; remapped to 0..1 it lerps from pos1 to pos2 and back.
        transform.localPosition = Vector2.Lerp(pos1, pos2, (Mathf.Sin(time * speed) + 1f) / 2f);
    }
}
