/*
 * Stages the boss arena entrance. After a 4-second wait, a boxing ring rises to the world origin
 * with camera shake and sound. Once it arrives, its ground collider turns on, the boss activates,
 * the following platform is destroyed and a trunk starts sinking. When the trunk reaches its
 * target, the last scroller layer is removed and the trunk and water are destroyed. A white
 * full-screen fader and a delayed music fade run alongside.
 */
using UnityEngine;

public class Stage0606 : MonoBehaviour
{
    public static Stage0606 instance;

    public enum BoxingRingState
    {
        Idle,
        Showing
    }

    public enum TrunkState
    {
        Idle,
        Hiding
    }

    public GameObject boxingRing;
    public BoxCollider2D boxingRingGroundCollider;

    [Header("Boxing Ring Settings")]
    public BoxingRingState boxingRingState = BoxingRingState.Showing;
    /// <summary>
    /// The ring stays still for these seconds, then moves toward boxingRingTargetPosition, the
    /// world origin, at 2 units per second.
    /// </summary>
    private float timeLeftBeforeShowBoxingRing = 4.0f;
    private Vector3 boxingRingTargetPosition = Vector3.zero;

    [Header("Trunk Settings")]
    public TrunkState trunkState = TrunkState.Idle;
    public GameObject trunk;
    /// <summary>
    /// The trunk sinks to this world position at 2 units per second before it is removed.
    /// </summary>
    private Vector3 trunkTargetPosition = new Vector3(0.0f, -8.0f, 0.0f);

    [Header("Other References")]
    public FollowingPlatform followingPlatform;
    public GameObject animatedWater;
    public ScrollerLayered scrollerLayered;
    public Boss06 boss06;

    private Color whiteFadeColor = Color.white;
    private enum WhiteFadeState
    {
        Idle,
        FadeIn,
        FadeOut
    }
    private WhiteFadeState whiteFadeState = WhiteFadeState.Idle;
    private float whiteFadeAlpha = 0;
    [Header("White Fader")]
    public SpriteRenderer whiteFader;

    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;
    private float timeBetweenDoorSoundPlay = 0.125f;
    private float timeForNextDoorSoundPlay;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Schedules a music fade that starts after 4 seconds and itself lasts 4 seconds.
        FadeOutMusic(4.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (boxingRingState == BoxingRingState.Showing)
        {
            if (timeLeftBeforeShowBoxingRing > 0)
                timeLeftBeforeShowBoxingRing -= Time.deltaTime;
            else if (boxingRing.transform.position == boxingRingTargetPosition)
            {
                boxingRingState = BoxingRingState.Idle;

                // The trunk block below runs later in the same Update, so the trunk starts sinking
                // on the same frame the ring stops.
                trunkState = TrunkState.Hiding;

                boxingRingGroundCollider.enabled = true;
                boss06.gameObject.SetActive(true);

                Destroy(followingPlatform.gameObject);
            }
            else
            {
                boxingRing.transform.position = Vector3.MoveTowards(boxingRing.transform.position, boxingRingTargetPosition, 2.0f * Time.deltaTime);

                CameraFollow.Shake(0.125f);

                PlayDoorSound();
            }
        }

        if (trunkState == TrunkState.Hiding)
        {
            if (trunk.transform.position == trunkTargetPosition)
            {
                trunkState = TrunkState.Idle;

                // The last entry of scrollerLayers is removed before the trunk and water objects
                // are destroyed.
                scrollerLayered.scrollerLayers.RemoveAt(scrollerLayered.scrollerLayers.Count - 1);

                Destroy(trunk.gameObject);
                Destroy(animatedWater.gameObject);
            }
            else
            {
                trunk.transform.position = Vector3.MoveTowards(trunk.transform.position, trunkTargetPosition, 2.0f * Time.deltaTime);
            }
        }

        if (whiteFadeState == WhiteFadeState.FadeIn)
        {
            // Same fade rates as the fade-out below: in about 3.3 seconds from 0 at 0.3 per
            // second, out in 0.5 seconds at 2 per second.
            whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 1.0f, 0.3f * Time.deltaTime);

            if (whiteFadeAlpha == 1.0f)
            {
                whiteFadeState = WhiteFadeState.Idle;
            }

            whiteFadeColor.a = whiteFadeAlpha;
            whiteFader.color = whiteFadeColor;
        }
        else if (whiteFadeState == WhiteFadeState.FadeOut)
        {
            whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 0.0f, 2.0f * Time.deltaTime);

            if (whiteFadeAlpha == 0)
            {
                whiteFadeState = WhiteFadeState.Idle;
            }

            whiteFadeColor.a = whiteFadeAlpha;
            whiteFader.color = whiteFadeColor;
        }
    }

    public void WhiteFadeIn()
    {
        whiteFadeState = WhiteFadeState.FadeIn;
    }

    public void WhiteFadeOut()
    {
        whiteFadeState = WhiteFadeState.FadeOut;
    }

    private void FadeOutMusic(float delayTime)
    {
        Invoke("FadeOutMusic", delayTime);
    }

    private void FadeOutMusic()
    {
        if (Music.instance)
            Music.instance.FadeOut(4.0f);
    }

    private void PlayDoorSound()
    {
        if (timeForNextDoorSoundPlay > 0)
            timeForNextDoorSoundPlay -= Time.deltaTime;
        else
        {
            // Adding the gap rather than assigning it keeps any overshoot below zero, so sounds
            // stay close to one every 0.125 seconds while the ring moves.
            timeForNextDoorSoundPlay += timeBetweenDoorSoundPlay;

            if (sfxrSynthController)
                sfxrSynthController.PlayAudioClip("DoorSound");
        }
    }
}
