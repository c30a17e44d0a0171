using UnityEngine;

/// <summary>
/// Fades the object's sprite out over fadeOutTime seconds, then destroys the object.
/// </summary>
public class FadeOutAndDestroy : MonoBehaviour
{
    [Header("Fade Settings")]
    public float fadeOutTime = 0.25f;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        // Taken here, not in Awake: a sprite trail adds its renderer after this component.
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        Color color = spriteRenderer.color;
        color.a = Mathf.MoveTowards(color.a, 0f, Time.deltaTime / fadeOutTime);
        spriteRenderer.color = color;

        if (color.a == 0f)
        {
            Destroy(gameObject);
        }
    }
}
