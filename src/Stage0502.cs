/*
 * Handles a stage's TNT blast, its exit door and player deaths. WhiteFadeIn turns on a white
 * screen sprite and an explosion spawner. Update raises the alpha over 2 s with camera shakes and
 * explosion sounds, then calls WhiteFadeOut at full white, which switches the spawner off and
 * fades back over 1 s. OpenMiniBossDoor, called directly or after 2 s, raises the exit door 7
 * units. HandlePlayerDeath chooses between a scene reload, a continue prompt and game over. Awake
 * also collects wick checkpoints.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;

public class Stage0502 : MonoBehaviour
{
    public static Stage0502 instance;

    [Header("Wick Settings")]
    public Transform wickCheckpointsHolder;
    public List<Transform> wickCheckpoints;

    public enum WhiteFaderState { Idle, FadingIn, FadingOut };
    [Header("TNT Explosion Settings")]
    public WhiteFaderState whiteFaderState;
    public SpriteRenderer whiteFader;
    public ExplosionSpawner screenExplosionSpawner;
    [Header("Explosion Sound Settings")]
    public float timeBetweenExplosionSounds = 0.125f;
    private float timeForNextExplosionSound;

    public enum MiniBossDoorState { Opening, Idle };

    [Header("Exit Door")]
    public Transform miniBossExitDoor;
    private Vector3 miniBossExitDoorClosedPosition;
    private Vector3 miniBossExitDoorOpenedPosition;
    public MiniBossDoorState miniBossExitDoorState = MiniBossDoorState.Idle;

    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;
    private float timeBetweenDoorSoundPlay = 0.125f;
    private float timeForNextDoorSoundPlay;

    private float whiteFaderFadeInTime = 2.0f;
    private float whiteFaderFadeOutTime = 1.0f;

    private Color fadeColor;
    private float fadeColorAlpha;


    void Awake()
    {
        instance = this;

        if (wickCheckpointsHolder)
        {
            // GetComponentsInChildren returns the holder's own Transform first, then all of its
            // descendants. Removing index 0 keeps only the descendants.
            wickCheckpoints = new List<Transform>(wickCheckpointsHolder.GetComponentsInChildren<Transform>());
            wickCheckpoints.RemoveAt(0);
        }
    }

    private void Start()
    {
        // fadeColor keeps the sprite's RGB; only its alpha changes after this. whiteFader must be
        // assigned here.
        fadeColor = whiteFader.color;

        if (miniBossExitDoor)
        {
            miniBossExitDoorClosedPosition = miniBossExitDoor.position;
            // The door rises 7 units at 1/0.75 units/s, which takes 5.25 s.
            miniBossExitDoorOpenedPosition = miniBossExitDoorClosedPosition + (Vector3.up * 7.0f);
        }
    }

    private void Update()
    {
        switch (whiteFaderState)
        {
            case WhiteFaderState.FadingIn:
                // The check comes before the step, so the fade-out begins on the frame after the
                // alpha reaches 1.
                if (fadeColorAlpha == 1.0f)
                {
                    WhiteFadeOut();
                }
                else
                {
                    fadeColorAlpha = Mathf.MoveTowards(fadeColorAlpha, 1.0f, Time.deltaTime / whiteFaderFadeInTime);
                    fadeColor.a = fadeColorAlpha;
                    whiteFader.color = fadeColor;

                    // This uses the same carry-over throttle as PlayDoorSound, giving one shake
                    // and explosion sound about every 0.125 s, roughly 16 over the 2-second rise.
                    if (timeForNextExplosionSound > 0.0f)
                    {
                        timeForNextExplosionSound -= Time.deltaTime;
                    }
                    else
                    {
                        timeForNextExplosionSound += timeBetweenExplosionSounds;

                        CameraFollow.Shake(0.35f);
                        // Sound.instance is used without a check, so a Sound object must exist
                        // during the blast.
                        Sound.instance.PlayShortExplosion01Sound(true);
                    }
                }
                break;
            case WhiteFaderState.FadingOut:
                if (fadeColorAlpha == 0.0f)
                {
                    // The sprite stays active but fully transparent.
                    whiteFaderState = WhiteFaderState.Idle;
                }
                else
                {
                    fadeColorAlpha = Mathf.MoveTowards(fadeColorAlpha, 0.0f, Time.deltaTime / whiteFaderFadeOutTime);
                    fadeColor.a = fadeColorAlpha;
                    whiteFader.color = fadeColor;
                }
                break;
        }

        switch (miniBossExitDoorState)
        {
            case MiniBossDoorState.Opening:
                // Start allows a missing door, but opening it reads miniBossExitDoor unchecked, so
                // the door must be assigned.
                if (miniBossExitDoor.position == miniBossExitDoorOpenedPosition)
                {
                    miniBossExitDoorState = MiniBossDoorState.Idle;
                    miniBossExitDoor.gameObject.SetActive(false);
                }
                else
                {
                    miniBossExitDoor.position = Vector3.MoveTowards(miniBossExitDoor.position, miniBossExitDoorOpenedPosition, (1.0f / 0.75f) * Time.deltaTime);
                    CameraFollow.Shake(0.125f);

                    PlayDoorSound();
                }
                break;
        }
    }

    public void WhiteFadeIn()
    {
        if (whiteFader)
        {
            // Resetting the alpha to 0 makes a repeated call restart the flash from clear.
            fadeColorAlpha = 0.0f;
            fadeColor.a = fadeColorAlpha;
            whiteFaderState = WhiteFaderState.FadingIn;
            whiteFader.color = fadeColor;
            whiteFader.gameObject.SetActive(true);
            if (screenExplosionSpawner)
                screenExplosionSpawner.gameObject.SetActive(true);
        }
    }

    public void WhiteFadeOut()
    {
        if (whiteFader)
        {
            // Starting at full white means the fade-out always lasts the full 1 s, wherever the
            // fade-in stood.
            fadeColorAlpha = 1.0f;
            fadeColor.a = fadeColorAlpha;
            whiteFaderState = WhiteFaderState.FadingOut;
            whiteFader.color = fadeColor;
            whiteFader.gameObject.SetActive(true);
            if (screenExplosionSpawner)
                screenExplosionSpawner.gameObject.SetActive(false);
        }
    }

    public void HandlePlayerDeath()
    {
        if (GameController.twoPlayersGame)
        {
            // In a two-player game, any remaining life on either player reloads the scene.
            if (GameController.player01Stats.lifeCount > 0 || GameController.player02Stats.lifeCount > 0)
            {
                GameController.instance.ReloadSceneAndFadeOutMusic(2.0f);
            }
            else if (GameController.player01Stats.lifeCount == 0 && GameController.player02Stats.lifeCount == 0)
            {
                // Both out of lives: a continue prompt is offered for whichever players still have
                // continues, else the game is over. The flag is false only when both can continue.
                if (GameController.player01Stats.continueCount > 0 && GameController.player02Stats.continueCount > 0)
                    UserInterface.instance.InstantiateGameOverContinue(2.0f, false, Player.PlayerNumber.Both, true);
                else if (GameController.player01Stats.continueCount > 0 && GameController.player02Stats.continueCount == 0)
                    UserInterface.instance.InstantiateGameOverContinue(2.0f, true, Player.PlayerNumber.One, true);
                else if (GameController.player01Stats.continueCount == 0 && GameController.player02Stats.continueCount > 0)
                    UserInterface.instance.InstantiateGameOverContinue(2.0f, true, Player.PlayerNumber.Two, true);
                else
                    UserInterface.instance.InstantiateGameOver(2.0f);
            }
        }
        else
        {
            // With one player, the scene reloads while lives remain. After that comes a continue
            // prompt while continues remain, and otherwise game over.
            if (GameController.player01Stats.lifeCount > 0)
                GameController.instance.ReloadSceneAndFadeOutMusic(2.0f);
            else if (GameController.player01Stats.continueCount > 0)
                UserInterface.instance.InstantiateGameOverContinue(2.0f, true, Player.PlayerNumber.One, true);
            else
                UserInterface.instance.InstantiateGameOver(2.0f);
        }
    }

    public void OpenMiniBossDoorDelayed()
    {
        // Invoke finds the method by its name string, so renaming OpenMiniBossDoor breaks this
        // delay silently.
        Invoke("OpenMiniBossDoor", 2.0f);
    }

    public void OpenMiniBossDoor()
    {
        miniBossExitDoorState = MiniBossDoorState.Opening;
    }

    private void PlayDoorSound()
    {
        if (timeForNextDoorSoundPlay > 0.0f)
        {
            timeForNextDoorSoundPlay -= Time.deltaTime;
            return;
        }
        // After each play the countdown restarts at 0.125 s, and any overshoot carries over.
        timeForNextDoorSoundPlay += timeBetweenDoorSoundPlay;

        if (sfxrSynthController)
            sfxrSynthController.PlayAudioClip("DoorSound");
    }
}
