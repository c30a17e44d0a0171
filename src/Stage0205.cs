/*
 * Drives two mini-boss doors as small per-frame state machines. Start records each door's closed
 * position, raises the door above it and hides it. CloseMiniBossDoors shows both doors and sets
 * them Closing, and Update slides them down. When the entry door shuts, the camera is pinned to a
 * fixed point, the mini boss is told to arrive and the music fades. OpenMiniBossDoors, called
 * directly or after a 2-second Invoke, reverses this: the raised entry door hides, the camera
 * follows the living players again and the stage music restarts. Only the entry door shakes the
 * camera and plays the throttled door sound.
 */
using UnityEngine;
using Rewired;

public class Stage0205 : MonoBehaviour
{
    /// <summary>
    /// Awake sets this, so other code reaches whichever Stage0205 woke last.
    /// </summary>
    public static Stage0205 instance;

    public EnemyMiniBoss0205 enemyMiniBoss0205;

    public enum MiniBossDoorState { Opening, Closing, Idle };

    [Header("Enter Door")]
    public Transform miniBossEntryDoor;
    private Vector3 miniBossEntryDoorClosedPosition;
    private Vector3 miniBossEntryDoorOpenedPosition;
    /// <summary>
    /// While Idle, Update leaves the door alone. Opening and Closing each continue until the door
    /// sits exactly on its target position.
    /// </summary>
    public MiniBossDoorState miniBossEntryDoorState = MiniBossDoorState.Idle;

    [Header("Exit Door")]
    public Transform miniBossExitDoor;
    private Vector3 miniBossExitDoorClosedPosition;
    private Vector3 miniBossExitDoorOpenedPosition;
    public MiniBossDoorState miniBossExitDoorState = MiniBossDoorState.Idle;

    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;
    private float timeBetweenDoorSoundPlay = 0.125f;
    /// <summary>
    /// PlayDoorSound counts this down. No sound plays while it is above zero.
    /// </summary>
    private float timeForNextDoorSoundPlay;


    void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if (miniBossEntryDoor)
        {
            miniBossEntryDoorClosedPosition = miniBossEntryDoor.position;
            // The entry door travels 9 units. At 16 units/s it closes in about 0.56 s, and at 4
            // units/s it opens in 2.25 s.
            miniBossEntryDoorOpenedPosition = miniBossEntryDoorClosedPosition + (Vector3.up * 9.0f);
            miniBossEntryDoor.position = miniBossEntryDoorOpenedPosition;
            // The door waits hidden in its open spot, so the way stays clear until
            // CloseMiniBossDoors activates it.
            miniBossEntryDoor.gameObject.SetActive(false);
        }

        if (miniBossExitDoor)
        {
            miniBossExitDoorClosedPosition = miniBossExitDoor.position;
            // The exit door travels only 3 units.
            miniBossExitDoorOpenedPosition = miniBossExitDoorClosedPosition + (Vector3.up * 3.0f);
            miniBossExitDoor.position = miniBossExitDoorOpenedPosition;
            miniBossExitDoor.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Update reads the door transforms without null checks. A door may be left unassigned only
        // while its state stays Idle.
        switch (miniBossEntryDoorState)
        {
            case MiniBossDoorState.Opening:
                // Exact equality is reached because MoveTowards returns the target itself once the
                // remaining distance fits in one step.
                if (miniBossEntryDoor.position == miniBossEntryDoorOpenedPosition)
                {
                    miniBossEntryDoorState = MiniBossDoorState.Idle;
                    miniBossEntryDoor.gameObject.SetActive(false);

                    // Only living players become camera targets again. A dead player's slot keeps
                    // whatever it held.
                    if (Player.player01Instance && Player.player01Instance.isAlive)
                        CameraFollow.instance.targetTransform01 = Player.player01Instance.transform;

                    if (Player.player02Instance && Player.player02Instance.isAlive)
                        CameraFollow.instance.targetTransform02 = Player.player02Instance.transform;

                    CameraFollow.instance.playerCanEnableCamera = true;

                    // The stage music restarts only when the master music volume is above zero.
                    if (Music.instance && Globals.musicMasterVolume > 0)
                        Music.instance.Play(Music.AudioClipType.Stage02, true);
                }
                else
                {
                    miniBossEntryDoor.position = Vector3.MoveTowards(miniBossEntryDoor.position, miniBossEntryDoorOpenedPosition, 4.0f * Time.deltaTime);
                    CameraFollow.Shake(0.125f);

                    PlayDoorSound();
                }
                break;
            case MiniBossDoorState.Closing:
                if (miniBossEntryDoor.position == miniBossEntryDoorClosedPosition)
                {
                    miniBossEntryDoorState = MiniBossDoorState.Idle;
                    // Clearing both targets and blocking player control pins the camera at the
                    // fixed arena point for the fight.
                    CameraFollow.instance.targetTransform01 = null;
                    CameraFollow.instance.targetTransform02 = null;
                    CameraFollow.instance.playerCanEnableCamera = false;
                    CameraFollow.instance.targetPosition = new Vector2(205.0f, -39.5f);
                    // The mini boss starts its arrival only once the door has fully shut.
                    if (enemyMiniBoss0205)
                        enemyMiniBoss0205.state = EnemyMiniBoss0205.State.ArriveA;

                    if (Music.instance)
                    {
                        Music.instance.FadeOut(4.0f);
                    }
                }
                else
                {
                    miniBossEntryDoor.position = Vector3.MoveTowards(miniBossEntryDoor.position, miniBossEntryDoorClosedPosition, 16.0f * Time.deltaTime);
                    CameraFollow.Shake(0.125f);

                    PlayDoorSound();
                }
                break;
        }

        switch (miniBossExitDoorState)
        {
            case MiniBossDoorState.Opening:
                if (miniBossExitDoor.position == miniBossExitDoorOpenedPosition)
                {
                    miniBossExitDoorState = MiniBossDoorState.Idle;
                    miniBossExitDoor.gameObject.SetActive(false);
                }
                else
                {
                    // The speed is 1/0.75 ≈ 1.33 units/s, so the 3-unit door opens in 2.25 s, the
                    // same time the entry door takes for 9 units at 4 units/s.
                    miniBossExitDoor.position = Vector3.MoveTowards(miniBossExitDoor.position, miniBossExitDoorOpenedPosition, (1.0f / 0.75f) * Time.deltaTime);
                }
                break;
            case MiniBossDoorState.Closing:
                if (miniBossExitDoor.position == miniBossExitDoorClosedPosition)
                {
                    miniBossExitDoorState = MiniBossDoorState.Idle;
                }
                else
                {
                    // The speed is 4/0.75 ≈ 5.33 units/s, so the door closes 3 units in about 0.56
                    // s, matching the entry door's 9 units at 16 units/s.
                    miniBossExitDoor.position = Vector3.MoveTowards(miniBossExitDoor.position, miniBossExitDoorClosedPosition, (4.0f / 0.75f) * Time.deltaTime);
                }
                break;
        }
    }

    public void OpenMiniBossDoorsDelayed()
    {
        // Invoke finds the method by its name string, so renaming OpenMiniBossDoors stops this
        // call without any error.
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
        // Activation makes the door visible again after Start or a finished opening hid it.
        miniBossEntryDoor.gameObject.SetActive(true);
        miniBossExitDoorState = MiniBossDoorState.Closing;
        miniBossExitDoor.gameObject.SetActive(true);
    }

    private void PlayDoorSound()
    {
        // After a play, the timer holds 0.125. At a deltaTime of 1/60 it runs out after about 8
        // frames, so the sound repeats roughly every 0.13 s while the door moves. Adding rather
        // than assigning carries any negative remainder into the next interval.
        if (timeForNextDoorSoundPlay > 0.0f)
        {
            timeForNextDoorSoundPlay -= Time.deltaTime;
            return;
        }
        timeForNextDoorSoundPlay += timeBetweenDoorSoundPlay;

        if (sfxrSynthController)
            sfxrSynthController.PlayAudioClip("DoorSound");
    }
}
