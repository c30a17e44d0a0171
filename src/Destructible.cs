/*
 * A breakable object with health: Start picks a random sprite and remembers its material, and each
 * Hit lowers health, flashing the sprite while it survives. At zero it spawns the destroy
 * animation and fragments, plays the break sound, shakes the camera and destroys itself, and
 * OnDestroy passes any child blood trails to their pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class Destructible : MonoBehaviour {
    [Header("Health Settings")]
    public float maxHeathCount = 4;
    public float healthCount;

    [Header("Render Settings")]
    public List<Sprite> sprites = new List<Sprite>();

    [Header("Hit Flash Settings")]
    public SpriteRenderer spriteRenderer;
    protected Material defaultMaterial;
    public Material flashMaterial;
    public float flashDuration = 0.05f;

    [Header("Prefabs")]
    public List<ExplosionFragment> explosionFragmentPrefab = new List<ExplosionFragment>();
    public GameObject destroyAnimation;

    [Header("Destroy Settings")]
    public float cameraShakeAmount = 0.25f;

    private void Start() {
        if (!spriteRenderer) {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if (spriteRenderer) {
            spriteRenderer.sprite = sprites[UnityEngine.Random.Range(0, sprites.Count)];
            // Saved so StopFlash can restore it after the flash material has been swapped in.
            defaultMaterial = spriteRenderer.material;
        }

        healthCount = maxHeathCount;
    }

    public void Hit(float damage) {
        // A block already broken this frame, waiting for its Destroy, breaks only once.
        if (healthCount == 0) {
            return;
        }

        // Clamped at exactly zero so the float equality tests hold, e.g. health 4 hit for 6
        // becomes 0, not -2.
        healthCount = Mathf.Max(0, healthCount - damage);

        if (healthCount == 0) {
            if (destroyAnimation) {
                Instantiate(destroyAnimation, transform.position, Quaternion.identity);
            }

            // Spawn explosion fragment prefabs.
            foreach (ExplosionFragment explosionFragment in explosionFragmentPrefab) {
                if (explosionFragment) {
                    // One fragment per sprite in each prefab's list, each told its sprite index;
                    // IndexOf returns the first match, so repeated sprites share an index.
                    foreach (Sprite sprite in explosionFragment.sprites) {
                        GameObject explosionFragmentSpawned = Instantiate(explosionFragment, transform.position, Quaternion.identity).gameObject;
                        explosionFragmentSpawned.GetComponent<ExplosionFragment>().spriteIndex = explosionFragment.sprites.IndexOf(sprite);

                    }
                }
            }

            Sound.instance.PlayBlockBreakSound();
            CameraFollow.Shake(cameraShakeAmount);
            Destroy(gameObject);
            return;
        }

        Flash();
    }

    private void Flash() {
        if (spriteRenderer && flashMaterial) {
            spriteRenderer.material = flashMaterial;
            // StopFlash runs after flashDuration seconds and puts back the default material.
            Invoke("StopFlash", flashDuration);
        }
    }

    private void StopFlash() {
        if (spriteRenderer && defaultMaterial) {
            spriteRenderer.material = defaultMaterial;
        }
    }

    private void OnDestroy() {
        BloodTrail[] bloodTrails = GetComponentsInChildren<BloodTrail>();

        foreach (BloodTrail bloodTrail in bloodTrails) {
            // Unparented before pooling, so the trail no longer belongs to the block being
            // destroyed.
            bloodTrail.transform.SetParent(null);
            bloodTrail.AddToBloodTrailPool();
        }
    }

}
