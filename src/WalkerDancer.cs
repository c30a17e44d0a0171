/*
 * Obstacle that sits still until BeginScroll starts it sliding left at moveSpeed, and that removes
 * itself either after passing positionXLimit or on touching the Player, in which case the camera
 * shakes. Removal spawns the optional death animation, four explosion fragments and an optional
 * sound before destroying the object.
 */
using UnityEngine;

public class WalkerDancer : MonoBehaviour
{
    [Header("Movement Settings")]
    public float moveSpeed = 32;
    public float positionXLimit = -20;

    [Header("Destroy Settings")]
    public bool playDeathSound;
    public GameObject deathAnimationPrefab;

    private bool scrolling;

    // Update is called once per frame
    void Update()
    {
        if (scrolling)
        {
            transform.Translate(Vector3.left * moveSpeed * Time.deltaTime);

            if (transform.position.x < positionXLimit)
            {
                Destroy();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            CameraFollow.Shake(0.35f);
            Destroy();
        }
    }

    public void BeginScroll()
    {
        scrolling = true;
    }

    private void Destroy()
    {
        if (deathAnimationPrefab)
        {
            GameObject spriteRendererHolderGameObject = GameObject.Instantiate(deathAnimationPrefab, transform.position, Quaternion.identity);
            MoveGameObject moveGameObject = spriteRendererHolderGameObject.GetComponent<MoveGameObject>();
            // The animation keeps moving with the scroll only if this object was scrolling when it
            // was removed.
            moveGameObject.enabled = scrolling;
        }

        for (int i = 0; i < 4; i++)
        {
            if (scrolling)
            {
                ObjectSpawner.instance.InstantiateExplosion16x16Fragment01(transform.position + Vector3.up, Vector2.left, 32.0f);
            }
            else
            {
                ObjectSpawner.instance.InstantiateExplosion16x16Fragment01(transform.position + Vector3.up);
            }
        }

        if (playDeathSound)
        {
            Sound.instance.PlayEnemyDeathSound();
        }

        // The argument makes this resolve to Unity's Object.Destroy, not the parameterless private
        // method.
        Destroy(gameObject);
    }
}
