/*
 * Leaves a trail of copies of a sprite. While active, a coroutine spawns a new object every
 * timeBetweenSpawns seconds carrying the current sprite, flips, sorting layer, pixel-snapped
 * position and rotation, plus a FadeOutAndDestroy component. Start finds the source renderer and
 * launches the coroutine; ActivateTrail and DeactivateTrail restart or stop it by name.
 */
using UnityEngine;
using System.Collections;

public class SpriteTrailStandAlone : MonoBehaviour {

    public bool active = true;

    public Transform useThisLocalScale;

    public bool applyLocalScale = true;

    public bool randomizeFirstSpawnTime;

    public float timeBetweenSpawns = 0.25f;
    public int sortingOrder;

    private SpriteRenderer spriteRenderer;

    [Header ("Material & Color")]
    public Material material;
    public Color color = Color.white;

    void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (!spriteRenderer) { //search childs        
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }
        // Spawning only starts when the component is enabled; a random first delay staggers the
        // first spawn across several trails.
        if (enabled) {
            if (randomizeFirstSpawnTime) {
                Invoke("DrawTrailDelayed", Random.Range(0.0f, timeBetweenSpawns));
            } else {
                StartCoroutine("DrawTrail");
            }
        }
    }

    void DrawTrailDelayed() {
        StartCoroutine("DrawTrail");
    }

    /// <summary>
    /// Calling this while a trail is already running restarts it, so only one coroutine spawns.
    /// </summary>
    public void ActivateTrail() {
        active = true;
        // Starting and stopping by the string name is what lets StopCoroutine find the running
        // loop.
        StopCoroutine("DrawTrail");
        StartCoroutine("DrawTrail");
    }

    public void DeactivateTrail() {
        active = false;
        // Stopping here ends spawning at once; clearing active alone would only end the loop after
        // the current wait.
        StopCoroutine("DrawTrail");
    }

    private IEnumerator DrawTrail() {

        while (active) {

            GameObject trailPart = new GameObject ("New Sprite Trail");
            trailPart.transform.position = Utils.SnapPixelVector3(transform.position);
            trailPart.transform.rotation = transform.rotation;
            if (applyLocalScale) {
                trailPart.transform.localScale = useThisLocalScale ? useThisLocalScale.localScale : transform.localScale;
            }
            trailPart.AddComponent<FadeOutAndDestroy>();
            trailPart.AddComponent<SpriteRenderer> ();
            SpriteRenderer trailPartSpriteRenderer = trailPart.GetComponent<SpriteRenderer> ();
            if (applyLocalScale) {
                // flipX follows the source only when scale is applied; flipY is always copied.
                trailPartSpriteRenderer.flipX = spriteRenderer.flipX;
            }
            trailPartSpriteRenderer.flipY = spriteRenderer.flipY;
            trailPartSpriteRenderer.sprite = spriteRenderer.sprite;
            trailPartSpriteRenderer.sortingLayerName = spriteRenderer.sortingLayerName;
            trailPartSpriteRenderer.sortingOrder = sortingOrder;
            if (material) {
                trailPartSpriteRenderer.material = material;
            }
            trailPartSpriteRenderer.color = color;

            // Each part sorts one below the previous, so newer copies draw behind older ones;
            // reaching int.MinValue resets the order to -1.
            sortingOrder--;
            if (sortingOrder == int.MinValue) {
                sortingOrder = -1;
            }
            
            yield return new WaitForSeconds (timeBetweenSpawns);
        }

    }

}
