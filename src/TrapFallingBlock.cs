/*
 * Runs a ceiling trap that drops when the player stands in its trigger, then returns and waits
 * before it can drop again. Start measures the gap below with a downward raycast and sizes the
 * trigger collider and an optional support sprite to fit it. Update steps a four-state cycle: Fall
 * moves the controller down until it reports ground contact, Rearm waits and then slides back to
 * the recorded start, and CollDown waits again before Idle. The impact plays a camera shake, an
 * optional material flash, a sound and a debris spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrapFallingBlock : MonoBehaviour
{
    public enum State { Idle, Fall, Rearm, CollDown }


    public State state;
    [Header("State 'Fall' Settings")]
    public float fallSpeed = 16f;
    public BoxCollider2D boxCollider;
    public Controller2D controller;
    public LayerMask raycastMask;
    /// <summary>
    /// Counts down the pause between impact and the climb back; reset from timeBeforeRearm on each
    /// impact.
    /// </summary>
    float timeLeftBeforeRearm;

    [Header("State 'Rearm' Settings")]
    public float rearmSpeed = 4f;
    public float timeBeforeRearm = 1f;
    float cooldownTimeLeft; 

    [Header("State 'CoolDown' Settings")]
    public float cooldownTime = 1f;

    [Header("Support Settings")]
    public SpriteRenderer supportRenderer;

    [Header("Flash Settings")]
    public bool flashWhenHittingGround;
    public SpriteRenderer rendererToFlash;
    public List<SpriteRenderer> extraRenderersToFlash = new List<SpriteRenderer>();
    protected Material defaultMaterial;
    public Material flashMaterial;
    public float flashDuration = 0.05f;

    [Header("Fragment Spawner Prefab")]
    public DebrisSpawner fragmentSpawnerPrefab;
    public Vector2 fragmentPositionOffset;

    /// <summary>
    /// Local position of the controller at Start, used as the exact target of the rearm climb.
    /// </summary>
    Vector3 startPosition;

    void Start()
    {
        // Stored as a local position because Rearm moves localPosition, so both sides use the same
        // space.
        startPosition = controller.transform.localPosition;

        // The default material is captured only here, so StopFlash restores nothing if
        // rendererToFlash was unset at Start.
        if (rendererToFlash)
            defaultMaterial = rendererToFlash.material;

        // Ajusta o collider e o renderer
        RaycastHit2D hit = Physics2D.Raycast(controller.transform.position, Vector2.down, 16, raycastMask);
        // With no hit within 16 units, the collider and support sprite keep their authored sizes.
        if (hit)
        {
            // Ajusta o collider
            boxCollider.size = new Vector2(boxCollider.size.x, PixelArtUtils.NearestPoint(hit.distance, .25f));
            // A negative offset of half the height places the collider entirely below the pivot,
            // covering the gap between block and floor.
            boxCollider.offset = new Vector2(boxCollider.offset.x, -boxCollider.size.y / 2f);

            // Ajusta o renderer
            if (supportRenderer)
            {
                // The support sprite spans the measured gap below plus the distance to whatever
                // lies above, so it fills from ceiling to floor.
                hit = Physics2D.Raycast(controller.transform.position, Vector2.up, 16, raycastMask);
                if (hit)
                    supportRenderer.size = new Vector2(supportRenderer.size.x, boxCollider.size.y + PixelArtUtils.NearestPoint(hit.distance, .25f));
                else
                    supportRenderer.size = new Vector2(supportRenderer.size.x, boxCollider.size.y);
            }
        }
    }

    void Update()
    {
        if(state != State.Idle)
        {
            if(state == State.Fall)
            {
                // Falls at a constant speed with no acceleration; Controller2D performs the
                // collision-aware movement.
                controller.Move(Vector2.down * fallSpeed * Time.deltaTime);

                if(controller.collisions.below)
                {
                    state = State.Rearm;
                    // With the defaults, the block rests 1 second on the ground before it climbs
                    // at 4 units per second.
                    timeLeftBeforeRearm = timeBeforeRearm;

                    CameraFollow.Shake(.5f);

                    if (flashWhenHittingGround)
                        Flash();

                    if (Sound.instance && Sound.instance.sfxrSynthController)
                        Sound.instance.sfxrSynthController.PlayAudioClip("TrapFallingBlockImpact");

                    if (fragmentSpawnerPrefab)
                        Instantiate(fragmentSpawnerPrefab, controller.transform.position + (Vector3)fragmentPositionOffset, Quaternion.identity);
                }
            }
            else if(state == State.Rearm)
            {
                if(timeLeftBeforeRearm > 0f)
                {
                    timeLeftBeforeRearm -= Time.deltaTime;
                }
                else
                {
                    // MoveTowards lands exactly on the target once within one step, so the
                    // equality test below does end the climb.
                    controller.transform.localPosition = Vector3.MoveTowards(controller.transform.localPosition, startPosition, rearmSpeed * Time.deltaTime);

                    if(controller.transform.localPosition == startPosition)
                    {
                        state = State.CollDown;
                        cooldownTimeLeft = cooldownTime;
                    }
                }
            }
            else if (state == State.CollDown)
            {
                // Only after this wait does OnTriggerStay2D accept the player again, so a player
                // who stays inside triggers a new drop as soon as Idle returns.
                if (cooldownTimeLeft > 0f)
                    cooldownTimeLeft -= Time.deltaTime;
                else
                    state = State.Idle;
            }
        }
    }

    private void Flash()
    {
        if(rendererToFlash && flashMaterial)
        {
            rendererToFlash.material = flashMaterial;

            foreach(SpriteRenderer rend in extraRenderersToFlash)
                rend.material = flashMaterial;

            // The extra renderers are restored to the main renderer's default material, not to
            // their own.
            Invoke("StopFlash", flashDuration);
        }
    }

    private void StopFlash()
    {
        if (rendererToFlash && defaultMaterial)
        {
            rendererToFlash.material = defaultMaterial;

            foreach (SpriteRenderer rend in extraRenderersToFlash)
                rend.material = defaultMaterial;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // The Idle check stops a player contact from restarting a fall, rearm or cooldown already
        // in progress.
        if (collision.CompareTag("Player") && state == State.Idle)
            state = State.Fall;
    }
}
