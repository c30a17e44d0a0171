using UnityEngine;

/// <summary>
/// A blood stain left on the floor by a hurt player. It stays for a while, fades, and then waits
/// in Player.bloodTrailPool to be placed again.
/// </summary>
public class BloodTrail : MonoBehaviour
{
    [Header("Blood Trail Settings")]
    public SpriteRenderer spriteRenderer;
    public float lifetime = 2f;
    public float fadeOutTime = 1f;
    private float timeLeft;

    void Start()
    {
        Setup();
    }

    /// <summary>
    /// Called again each time the stain is taken from the pool.
    /// </summary>
    public void Setup()
    {
        if (!spriteRenderer)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        // Set sprite flip
        spriteRenderer.flipX = Random.value < 0.5f;
        spriteRenderer.color = Color.white;
        timeLeft = lifetime;
    }

    void Update()
    {
        if (timeLeft > 0f)
        {
            timeLeft -= Time.deltaTime;
        }
        else
        {
            Color color = spriteRenderer.color;
            color.a = Mathf.MoveTowards(color.a, 0f, Time.deltaTime / fadeOutTime);
            spriteRenderer.color = color;

            if (color.a == 0f)
            {
                transform.SetParent(null);
                AddToBloodTrailPool();
            }
        }
    }

    public void AddToBloodTrailPool()
    {
        gameObject.SetActive(false);
        Player.bloodTrailPool.Add(this);
    }
}
