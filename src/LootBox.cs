/*
 * A breakable crate that takes damage through Hit. While health remains it briefly swaps in a
 * flash material. At zero it spawns a break animation that carries the loot and one fragment per
 * sprite, plays a sound, shakes the camera and destroys itself. On destruction it detaches any
 * child blood trails and returns them to their pool.
 */
using UnityEngine;

public class LootBox : MonoBehaviour
{
    public float healthCount;

    [Header("Loot Box Settings")]
    public float maxHeathCount = 3.0f;
    public float flashDuration = 0.05f;

    [Header("Hit Flash Settings")]
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Captured in Start so StopFlash can restore it; if no renderer is found it stays null and
    /// StopFlash does nothing.
    /// </summary>
    protected Material defaultMaterial;
    public Material flashMaterial;

    [Header("Prefabs")]
    public Collectable lootToSpawn;
    public LootBoxDestroy destroyAnimation;
    public ExplosionFragment explosionFragmentPrefab;

    void Start()
    {
        if (!spriteRenderer)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if (spriteRenderer)
        {
            defaultMaterial = spriteRenderer.material;
        }
        healthCount = maxHeathCount;
    }

    public void Hit(float damage)
    {
        // A box already broken this frame, waiting for its Destroy, breaks only once.
        if (healthCount == 0)
        {
            return;
        }

        // Clamping makes any overkill land exactly on 0, so the equality tests hold: 1.0 health
        // hit for 2.5 gives Max(0, -1.5) = 0 and the crate breaks.
        healthCount = Mathf.Max(0, healthCount - damage);

        if (healthCount == 0)
        {
            // The loot is handed to the break animation, so without a destroyAnimation prefab no
            // loot appears.
            if (lootToSpawn && destroyAnimation)
            {
                LootBoxDestroy lootBoxDestroy = Instantiate(destroyAnimation, transform.position, Quaternion.identity);
                lootBoxDestroy.lootToSpawn = lootToSpawn;
            }

            if (explosionFragmentPrefab)
            {
                foreach (Sprite sprite in explosionFragmentPrefab.sprites)
                {
                    ExplosionFragment explosionFragment = Instantiate(explosionFragmentPrefab, transform.position, Quaternion.identity);
                    // Every clone is built from the same prefab, so this index is what makes each
                    // fragment show a different sprite.
                    explosionFragment.spriteIndex = explosionFragmentPrefab.sprites.IndexOf(sprite);
                }
            }
            if (Sound.instance)
            {
                Sound.instance.PlayLootboxDestroySound(false);
            }
            CameraFollow.Shake(0.25f);
            Destroy(gameObject);
        }
        else
        {
            Flash();
        }
    }

    void Flash()
    {
        if (spriteRenderer && flashMaterial)
        {
            spriteRenderer.material = flashMaterial;
            // Each hit while health remains schedules another StopFlash, and each call restores
            // the default material.
            Invoke("StopFlash", flashDuration);
        }
    }

    void StopFlash()
    {
        if (spriteRenderer && defaultMaterial)
        {
            spriteRenderer.material = defaultMaterial;
        }
    }

    void OnDestroy()
    {
        BloodTrail[] bloodTrails = GetComponentsInChildren<BloodTrail>();

        foreach (BloodTrail bloodTrail in bloodTrails)
        {
            // Unparenting first keeps the trails alive when this object is destroyed, so they can
            // go back to the pool.
            bloodTrail.transform.SetParent(null);
            bloodTrail.AddToBloodTrailPool();
        }
    }
}
