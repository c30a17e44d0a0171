/*
 * Scripts a boss arrival. After a wait, a door slides 6 units left, the boss is activated once the
 * door is fully open, and after a second wait the door slides shut again. Music that is already
 * playing fades out 2 s after Start. Update also runs a white full-screen fade controlled by
 * WhiteFadeIn and WhiteFadeOut. Door movement shakes the camera and plays a throttled door sound.
 */
using UnityEngine;
using Rewired;

public class Stage0406 : MonoBehaviour
{
    public static Stage0406 instance;

    [Header("Boss 04")]
    public Boss04 boss04;

    public enum ArriveDoorState { Opening, Closing, Idle };

    [Header("Arrive Door")]
    public ArriveDoorState arriveDoorState;
    public Transform arriveDoor;
    private Vector3 arriveDoorClosedPosition;
    private Vector3 arriveDoorOpenedPosition;
    /// <summary>
    /// This counts down only during Opening. With 4 s here and 6 units at 2 units/s, the door is
    /// fully open about 7 s after start.
    /// </summary>
    public float timeBeforeOpenArriveDoor = 4.0f;
    /// <summary>
    /// This counts down only once Closing begins, so the door stays open this long after the boss
    /// appears.
    /// </summary>
    public float timeBeforeCloseArriveDoor = 4.0f;

    [Header("White Fader")]
    public SpriteRenderer whiteFader;
    enum WhiteFadeState { Idle, FadeIn, FadeOut };
    WhiteFadeState whiteFadeState;
    float whiteFadeAlpha = 0.0f;
    Color whiteFadeColor = Color.white;

    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;
    private float timeBetweenDoorSoundPlay = 0.125f;
    private float timeForNextDoorSoundPlay;


    void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Start reads arriveDoor without a null check, so the door must be assigned.
        arriveDoorClosedPosition = arriveDoor.position;
        arriveDoorOpenedPosition = arriveDoorClosedPosition + (Vector3.left * 6.0f);

        // Invoke finds the method by its name string, so renaming FadeOutMusic would silently stop
        // the fade.
        Invoke("FadeOutMusic", 2.0f);
    }

    private void FadeOutMusic()
    {
        if (Music.instance)
        {
            // The fade runs only if music is playing at that moment.
            if (Music.instance.IsPlaying())
                Music.instance.FadeOut(4.0f);
        }
    }

    private void Update()
    {
        switch (arriveDoorState)
        {
            case ArriveDoorState.Opening:
                if (timeBeforeOpenArriveDoor > 0.0f)
                    timeBeforeOpenArriveDoor -= Time.deltaTime;
                else
                {
                    if (arriveDoor.position == arriveDoorOpenedPosition)
                    {
                        arriveDoorState = ArriveDoorState.Closing;
                        // The state leaves Opening on the same frame, so the boss is activated
                        // only once.
                        boss04.gameObject.SetActive(true);
                    }
                    else
                    {
                        arriveDoor.position = Vector3.MoveTowards(arriveDoor.position, arriveDoorOpenedPosition, 2.0f * Time.deltaTime);
                        CameraFollow.Shake(0.125f);

                        PlayDoorSound();
                    }
                }
                break;
            case ArriveDoorState.Closing:
                if (timeBeforeCloseArriveDoor > 0.0f)
                    timeBeforeCloseArriveDoor -= Time.deltaTime;
                else
                {
                    if (arriveDoor.position == arriveDoorClosedPosition)
                    {
                        arriveDoorState = ArriveDoorState.Idle;
                    }
                    else
                    {
                        // Closing over the same 6 units at 2 units/s takes 3 s.
                        arriveDoor.position = Vector3.MoveTowards(arriveDoor.position, arriveDoorClosedPosition, 2.0f * Time.deltaTime);
                        CameraFollow.Shake(0.125f);

                        PlayDoorSound();
                    }
                }
                break;
        }

        switch (whiteFadeState)
        {
            case WhiteFadeState.FadeIn:
                // The speeds match the other stages: about 3.3 s to full white and 0.5 s back to
                // clear.
                whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 1.0f, 0.3f * Time.deltaTime);
                if (whiteFadeAlpha == 1.0f)
                    whiteFadeState = WhiteFadeState.Idle;

                whiteFadeColor.a = whiteFadeAlpha;
                whiteFader.color = whiteFadeColor;
                break;
            case WhiteFadeState.FadeOut:
                whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 0.0f, (1.0f / 0.5f) * Time.deltaTime);
                if (whiteFadeAlpha == 0.0f)
                    whiteFadeState = WhiteFadeState.Idle;

                whiteFadeColor.a = whiteFadeAlpha;
                whiteFader.color = whiteFadeColor;
                break;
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

    private void PlayDoorSound()
    {
        if (timeForNextDoorSoundPlay > 0.0f)
        {
            timeForNextDoorSoundPlay -= Time.deltaTime;
            return;
        }
        // Adding the interval carries over any overshoot below zero, so the sound plays about
        // every 0.125 s while the door moves.
        timeForNextDoorSoundPlay += timeBetweenDoorSoundPlay;

        if (sfxrSynthController)
            sfxrSynthController.PlayAudioClip("DoorSound");
    }
}
