/*
 * Runs the mini-boss room's two sliding doors and the camera and music changes tied to them. Start
 * records each door's closed position, parks the door above it in the open position and hides it.
 * CloseMiniBossDoors then OpenMiniBossDoors (directly or through OpenMiniBossDoorsDelayed) only
 * set state flags. Update moves each door a step per frame until it reaches its target, then
 * returns it to Idle. When the entry door finishes closing, the camera is locked and the mini boss
 * is told to arrive; when it finishes opening, the camera follows the players again and stage
 * music resumes.
 */
using UnityEngine;

public class Stage0503 : MonoBehaviour
{
    public static Stage0503 instance;

    public enum MiniBossDoorState
    {
        Opening,
        Closing,
        Idle
    }

    public EnemyMiniBoss0503 enemyMiniBoss0503;

    [Header("Enter Door")]
    public Transform miniBossEntryDoor;
    /// <summary>
    /// Update only moves a door in Opening or Closing, so Idle means the door stays where it is.
    /// </summary>
    public MiniBossDoorState miniBossEntryDoorState = MiniBossDoorState.Idle;
    private Vector3 miniBossEntryDoorClosedPosition;
    private Vector3 miniBossEntryDoorOpenedPosition;

    [Header("Exit Door")]
    public Transform miniBossExitDoor;
    public MiniBossDoorState miniBossExitDoorState = MiniBossDoorState.Idle;
    private Vector3 miniBossExitDoorClosedPosition;
    private Vector3 miniBossExitDoorOpenedPosition;

    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;
    /// <summary>
    /// Minimum gap in seconds between door sounds, counted down in timeForNextDoorSoundPlay by
    /// PlayDoorSound.
    /// </summary>
    private float timeBetweenDoorSoundPlay = 0.125f;
    private float timeForNextDoorSoundPlay;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (miniBossEntryDoor)
        {
            // The scene's placement is taken as the closed position, so the door must be placed
            // closed in the editor; the open position is 4 units higher for this door and 3 for
            // the exit door.
            miniBossEntryDoorClosedPosition = miniBossEntryDoor.position;
            miniBossEntryDoorOpenedPosition = miniBossEntryDoorClosedPosition + (Vector3.up * 4.0f);
            miniBossEntryDoor.position = miniBossEntryDoorOpenedPosition;
            miniBossEntryDoor.gameObject.SetActive(false);
        }

        if (miniBossExitDoor)
        {
            miniBossExitDoorClosedPosition = miniBossExitDoor.position;
            miniBossExitDoorOpenedPosition = miniBossExitDoorClosedPosition + (Vector3.up * 3.0f);
            miniBossExitDoor.position = miniBossExitDoorOpenedPosition;
            miniBossExitDoor.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (miniBossEntryDoorState == MiniBossDoorState.Opening)
        {
            // Vector3.MoveTowards returns the target exactly once it is within one step, so this
            // equality test is reached and ends the opening.
            if (miniBossEntryDoor.position == miniBossEntryDoorOpenedPosition)
            {
                miniBossEntryDoorState = MiniBossDoorState.Idle;

                miniBossEntryDoor.gameObject.SetActive(false);

                // Camera targets are restored only for players who still exist and are alive, so a
                // dead player is not followed.
                if (Player.player01Instance && Player.player01Instance.isAlive)
                    CameraFollow.instance.targetTransform01 = Player.player01Instance.transform;

                if (Player.player02Instance && Player.player02Instance.isAlive)
                    CameraFollow.instance.targetTransform02 = Player.player02Instance.transform;

                CameraFollow.instance.playerCanEnableCamera = true;

                if (Music.instance && Globals.musicMasterVolume > 0)
                    Music.instance.Play(Music.AudioClipType.Stage05, true);
            }
            else
            {
                // At 4 units per second the 4-unit rise takes about one second, with a camera
                // shake and a throttled sound on every frame of the motion.
                miniBossEntryDoor.position = Vector3.MoveTowards(miniBossEntryDoor.position, miniBossEntryDoorOpenedPosition, 4.0f * Time.deltaTime);
                CameraFollow.Shake(0.125f);

                PlayDoorSound();
            }
        }
        else if (miniBossEntryDoorState == MiniBossDoorState.Closing)
        {
            if (miniBossEntryDoor.position == miniBossEntryDoorClosedPosition)
            {
                miniBossEntryDoorState = MiniBossDoorState.Idle;

                // Clearing both targets and blocking the players from re-enabling the camera keeps
                // it on the fixed arena position for the fight.
                CameraFollow.instance.targetTransform01 = null;
                CameraFollow.instance.targetTransform02 = null;
                CameraFollow.instance.playerCanEnableCamera = false;
                CameraFollow.instance.targetPosition = new Vector2(229.0f, -52.0f);

                if (enemyMiniBoss0503)
                    enemyMiniBoss0503.state = EnemyMiniBoss0503.State.Arrive;

                if (Music.instance)
                    Music.instance.FadeOut(4.0f);
            }
            else
            {
                // Closing runs at 16 units per second, so the 4-unit drop takes about 0.25
                // seconds.
                miniBossEntryDoor.position = Vector3.MoveTowards(miniBossEntryDoor.position, miniBossEntryDoorClosedPosition, 16.0f * Time.deltaTime);
                CameraFollow.Shake(0.125f);

                PlayDoorSound();
            }
        }

        if (miniBossExitDoorState == MiniBossDoorState.Opening)
        {
            // The exit door moves without shake or sound, and only the opening path hides it again
            // on arrival.
            if (miniBossExitDoor.position == miniBossExitDoorOpenedPosition)
            {
                miniBossExitDoorState = MiniBossDoorState.Idle;
                miniBossExitDoor.gameObject.SetActive(false);
            }
            else
                miniBossExitDoor.position = Vector3.MoveTowards(miniBossExitDoor.position, miniBossExitDoorOpenedPosition, 3.0000074f * Time.deltaTime);
        }
        else if (miniBossExitDoorState == MiniBossDoorState.Closing)
        {
            if (miniBossExitDoor.position == miniBossExitDoorClosedPosition)
                miniBossExitDoorState = MiniBossDoorState.Idle;
            else
                miniBossExitDoor.position = Vector3.MoveTowards(miniBossExitDoor.position, miniBossExitDoorClosedPosition, 12.00003f * Time.deltaTime);
        }
    }

    public void OpenMiniBossDoorsDelayed()
    {
        // Invoke calls the method by its name string, so renaming OpenMiniBossDoors also requires
        // changing this string.
        Invoke("OpenMiniBossDoors", 2.0f);
    }

    public void OpenMiniBossDoors()
    {
        miniBossEntryDoorState = MiniBossDoorState.Opening;
        miniBossExitDoorState = MiniBossDoorState.Opening;
    }

    public void CloseMiniBossDoors()
    {
        miniBossEntryDoorState = MiniBossDoorState.Closing;
        // Start deactivated both doors, so they have to be shown again before they slide down into
        // view.
        miniBossEntryDoor.gameObject.SetActive(true);

        miniBossExitDoorState = MiniBossDoorState.Closing;
        miniBossExitDoor.gameObject.SetActive(true);
    }

    private void PlayDoorSound()
    {
        // The first call plays at once because the timer starts at 0. After that, 0.125 is added
        // and counted down; at 60 frames per second about 8 frames pass between sounds.
        if (timeForNextDoorSoundPlay > 0)
            timeForNextDoorSoundPlay -= Time.deltaTime;
        else
        {
            timeForNextDoorSoundPlay += timeBetweenDoorSoundPlay;

            if (sfxrSynthController)
                sfxrSynthController.PlayAudioClip("DoorSound");
        }
    }
}
