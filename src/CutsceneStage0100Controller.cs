/*
 * Runs the opening cutscene as a state machine driven from Update: a countdown, the car driving
 * in, scrolling, two dialog passes, car movement, a boss approach that fires bullets, and a
 * burning-car sequence that fades to the first level. Start picks the driver and hitchhiker
 * sprites from the players' selections, builds the dialog localization key and creates a dialog
 * box parked on the camera. Each timed state counts its own field down, so every timer is spent
 * once. The dialog states hand typing to the ShowText coroutine and share displayingText,
 * displayNext, skipText and dialogIndex with it. Cancel skips to the level from any state.
 */
using System.Collections.Generic;
using UnityEngine;

public class CutsceneStage0100Controller : MonoBehaviour {
    /// <summary>
    /// Cutscene phases; Update handles one per frame, and each branch sets the following phase once
    /// its own condition is met.
    /// </summary>
    public enum CutsceneState {
        Intro,
        CarArrive,
        RunOver,
        Dialog01,
        CarMove01,
        Dialog02,
        CarMove02,
        BossAttack,
        CarHit,
    }

    public CutsceneState cutsceneState;

    [Header("State 'Intro' Settings")]
    public float introTime = 4f;

    [Header("Background")]
    public ScrollerLayered scrollerLayered;

    [Header("Car")]
    public Transform carTransform;
    public ExplosionSpawner carExplosionSpawner;

    [Header("State 'CarArrive' Settings")]
    public float carMoveSpeed = 32f;

    [Header("State 'RunOver' Settings")]
    public float runOverTime = 4f;

    [Header("State 'Dialog01' Settings")]
    public float timeToBeginDialog01 = 1f;

    [Header("State 'CarMove01' Settings")]
    public float carMove01Time = 4f;

    [Header("State 'Dialog02' Settings")]
    public float timeToBeginDialog02 = 1f;

    [Header("State 'CarMove02' Settings")]
    public float carMove02Time = 4f;

    [Header("State 'BossAttack' Settings")]
    public float bossMoveSpeed = 2f;
    public float timeToAttack = 4f;

    [Header("State 'CarHit' Settings")]
    public float carHitTime = 4f;
    public float timeBeforeBossGoAway = 2f;
    public float timeBetweenExplosions = 0.125f;
    public float timeBetweenExplosionFragments = 0.25f;

    [Header("Boss")]
    public Transform bossTransform;
    public Transform bossAttackSpawnPosition;

    [Header("Drivers")]
    public ColorSwap player01Driver;
    public ColorSwap player02Driver;
    public ColorSwap player03Driver;

    [Header("Hitchhikers")]
    public ColorSwap player01Hitchhiker;
    public ColorSwap player02Hitchhiker;
    public ColorSwap player03Hitchhiker;

    [Header("Dialog Control")]
    public List<DialogMessage> dialogMessages = new List<DialogMessage>();
    /// <summary>
    /// Localization key template; Start fills the first slot with the character name and writes a
    /// literal {0} into the second, so a dialog state can add the pass number, e.g.
    /// [NAME_DIALOG_{0}] and then [NAME_DIALOG_01].
    /// </summary>
    private string _dialogText = "[{0}_DIALOG_{1}]";

    /// <summary>
    /// Set when the player asks for the next message; a dialog state starts ShowText only while
    /// this is set and no text is typing, and clears it at that moment.
    /// </summary>
    public bool displayNext = true;

    [HideInInspector]
    public Vector3 carStartPosition;

    public Vector3 carTargetPosition;

    public Vector3 bossStartPosition;

    public Vector3 bossTargetPosition;

    public Boss01Bullet bossBulletPrefab;

    private bool hasAttacked;

    public GameObject explosion32x32Prefab;
    /// <summary>
    /// Starts at zero, so the first CarHit frame shakes the camera and plays the explosion sound at
    /// once.
    /// </summary>
    private float timeForNextExplosion;

    public GameObject explosion16x16Prefab;
    private float timeForNextExplosionFragment;

    private TextMesh activeTextMesh;
    private WalkerDancer[] walkerDancers;
    private Vector3 carCurrentVelocity;
    private Vector3 bossCurrentVelocity;

    /// <summary>
    /// Count of finished ShowText runs in the current dialog pass; a pass ends once it reaches
    /// dialogMessages.Count. Only that count is read, and each run shows text from the same key.
    /// </summary>
    public int dialogIndex;
    /// <summary>
    /// True from the frame ShowText is started until it finishes typing; while it is set, Confirm
    /// sets skipText instead of advancing.
    /// </summary>
    public bool displayingText;

    /// <summary>
    /// Read and cleared by ShowText on its next step, which then jumps to the whole string.
    /// </summary>
    public bool skipText;

    [Header("Controller Instructions")]
    public ControllerInstruction controllerInstructionSkip;
    public ControllerInstruction controllerInstructionNext;

    /// <summary>
    /// Latches once the Next instruction reports isDone, so Update stops checking it.
    /// </summary>
    private bool instructionsHidden;

    public float timeBetweenShots = 0.5f;
    public int shotsPerAttack = 3;
    /// <summary>
    /// Shot countdown and remaining shots for BossAttack, both filled from the settings in Start.
    /// </summary>
    public float timeForNextShot;
    public int shotsLeft;

    public Dialog dialogPrefab;
    private Dialog dialogInstance;

    private void Start() {
        // Swap player 01's driver skin color.
        if (GameController.player01SelectedChar == 1) {
            _dialogText = string.Format(_dialogText, "JAMES", "{0}");
            player01Driver.gameObject.SetActive(true);
            ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player01SelectedChar, GameController.player01SelectedColorScheme, player01Driver);
        } else if (GameController.player01SelectedChar == 2) {
            _dialogText = string.Format(_dialogText, "LULU", "{0}");
            player02Driver.gameObject.SetActive(true);
            ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player01SelectedChar, GameController.player01SelectedColorScheme, player02Driver);

        } else if (GameController.player01SelectedChar == 3) {
            _dialogText = string.Format(_dialogText, "DOMINIKA", "{0}");
            player03Driver.gameObject.SetActive(true);
            ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player01SelectedChar, GameController.player01SelectedColorScheme, player03Driver);
        }

        // Swap player 02's hitchhiker skin color.
        if (GameController.twoPlayersGame) {
            if (GameController.player02SelectedChar == 1) {
                player01Hitchhiker.gameObject.SetActive(true);
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player02SelectedChar, GameController.player02SelectedColorScheme, player01Hitchhiker);

            } else if (GameController.player02SelectedChar == 2) {
                player02Hitchhiker.gameObject.SetActive(true);
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player02SelectedChar, GameController.player02SelectedColorScheme, player02Hitchhiker);

            } else if (GameController.player02SelectedChar == 3) {
                player03Hitchhiker.gameObject.SetActive(true);
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player02SelectedChar, GameController.player02SelectedColorScheme, player03Hitchhiker);

            }
        }

        // Replaces whatever intro length the field held, so the Intro state waits about 3 seconds.
        introTime = 3f;

        // Recorded before anything moves; the boss's start later anchors its fly-away point, and
        // the car's is mirrored in CarMove02.
        carStartPosition = carTransform.position;
        bossStartPosition = bossTransform.position;
        // Collected once here and set walking in StartScroll.
        walkerDancers = FindObjectsOfType<WalkerDancer>();

        dialogInstance = Instantiate(dialogPrefab);
        // Selections start at 1 and the names array at 0, so selection 2 reads charactersNames[1];
        // the name color is the swap color of the first entry in the player's swap table.
        dialogInstance.SetCharacterInfo(Globals.charactersNames[GameController.player01SelectedChar - 1], ColorScheme.instance.GetColorSwapTable(ColorScheme.ColorSwapTableType.Player, GameController.player01SelectedChar, GameController.player01SelectedColorScheme)[0].swapColor);
        dialogInstance.textDialogMessage.text = string.Empty;
        dialogInstance.textNextIndicator.gameObject.SetActive(false);
        // Parented to the main camera at local (0, 5.5, 10) so the box keeps a fixed place on
        // screen; it stays hidden until RunOver ends.
        dialogInstance.transform.parent = Camera.main.transform;
        dialogInstance.transform.localPosition = new Vector3(0f, 5.5f, 10f);
        dialogInstance.gameObject.SetActive(false);

        Music.instance.Play(Music.AudioClipType.ProloguePart01, false);

        timeForNextShot = timeBetweenShots;
        shotsLeft = shotsPerAttack;
    }

    private void Update() {

        // Once the Next instruction reports isDone it is hidden, and this check is skipped for the
        // rest of the scene.
        if (!instructionsHidden) {
            if (controllerInstructionNext.isDone) {
                instructionsHidden = true;

                if (controllerInstructionNext.gameObject.activeSelf) {
                    controllerInstructionNext.gameObject.SetActive(false);
                }
            }
        }

        if (cutsceneState == CutsceneState.Intro) {
            // Each timed state subtracts frame time from its own field and switches on the first
            // frame the field is at or below zero.
            if (introTime > 0) {
                introTime -= Time.deltaTime;
            } else {
                cutsceneState = CutsceneState.CarArrive;
            }

        } else if (cutsceneState == CutsceneState.CarArrive) {

            // MoveTowards never overshoots, so the car lands exactly on the target and this test
            // passes; on that frame the background starts scrolling and the looping second music
            // part begins.
            if (carTransform.position == carTargetPosition) {
                carTransform.position = carTargetPosition;
                cutsceneState = CutsceneState.RunOver;

                StartScroll();
                Music.instance.Play(Music.AudioClipType.ProloguePart02, true);
            } else {
                carTransform.position = Vector3.MoveTowards(carTransform.position, carTargetPosition, carMoveSpeed * Time.deltaTime);
            }

        } else if (cutsceneState == CutsceneState.RunOver) {
            if (runOverTime > 0) {
                runOverTime -= Time.deltaTime;
            } else {
                cutsceneState = CutsceneState.Dialog01;

                // The box appears now, but typing waits for timeToBeginDialog01.
                dialogInstance.gameObject.SetActive(true);
            }

        } else if (cutsceneState == CutsceneState.Dialog01) {

            if (timeToBeginDialog01 > 0) {
                timeToBeginDialog01 -= Time.deltaTime;
            } else {
                if (!controllerInstructionSkip.gameObject.activeSelf) {
                    controllerInstructionSkip.gameObject.SetActive(true);
                }

                if (!controllerInstructionNext.gameObject.activeSelf) {
                    controllerInstructionNext.gameObject.SetActive(true);
                }

                // Show the next dialog string message.
                if (dialogIndex < dialogMessages.Count) {
                    if (!displayingText) {
                        if (displayNext) {
                            displayingText = true;
                            displayNext = false;
                            activeTextMesh = dialogInstance.textDialogMessage;
                            dialogInstance.textNextIndicator.gameObject.SetActive(false);

                            // For pass 01 the key reads like [NAME_DIALOG_01]; the resulting text
                            // then goes through GetLocalizedString again and is wrapped to the
                            // mesh's maxCharCountPerRow when a TextMeshController is present.
                            activeTextMesh.text = StringLocalization.GetLocalizedString(string.Format(_dialogText, "01"), StringLocalization.CharacterCasing.Normal);

                            TextMeshController textMeshController = activeTextMesh.GetComponent<TextMeshController>();
                            if (textMeshController) {
                                activeTextMesh.text = TextMeshController.ResolveTextSize(StringLocalization.GetLocalizedString(activeTextMesh.text, StringLocalization.CharacterCasing.Normal), textMeshController.maxCharCountPerRow);
                            }
                            // Started by name with the final wrapped string; ShowText clears the
                            // mesh and types it out again.
                            StartCoroutine("ShowText", activeTextMesh.text);
                        }
                    }
                }

                // Hide the dialog.
                if (dialogIndex >= dialogMessages.Count) {
                    if (displayNext) {
                        dialogInstance.gameObject.SetActive(false);

                        if (controllerInstructionNext) {
                            controllerInstructionNext.gameObject.SetActive(false);
                        }
                    }
                }

                // Proceeds to next dialog message when 'CONFIRM' key is pressed.
                if (Globals.ConfirmKeyDown()) {
                    // If all messages are already displayed, begin the next cutscene state.
                    if (dialogIndex >= dialogMessages.Count) {
                        // Resets the shared dialog fields so the next dialog state begins a fresh
                        // pass from message zero.
                        cutsceneState = CutsceneState.CarMove01;

                        dialogIndex = 0;
                        displayingText = false;
                        displayNext = true;

                        dialogInstance.textDialogMessage.text = string.Empty;

                        dialogInstance.gameObject.SetActive(false);

                        if (controllerInstructionNext.gameObject.activeSelf) {
                            controllerInstructionNext.gameObject.SetActive(false);
                        }

                    // If player wants to skip the current message, make the text fill out completely.
                    } else if (displayingText) {
                        skipText = true;                                //Display whole string all at once 

                    // Display the next dialog string message only if the message are already displayed.
                    } else {
                        displayNext = true;
                    }

                }
            }

        } else if (cutsceneState == CutsceneState.CarMove01) {

            if (carMove01Time > 0) {
                carMove01Time -= Time.deltaTime;
            } else {
                cutsceneState = CutsceneState.Dialog02;

                dialogInstance.gameObject.SetActive(true);
            }

        } else if (cutsceneState == CutsceneState.Dialog02) {
            if (timeToBeginDialog02 > 0) {
                timeToBeginDialog02 -= Time.deltaTime;
            } else {
                if (!controllerInstructionSkip.gameObject.activeSelf) {
                    controllerInstructionSkip.gameObject.SetActive(true);
                }

                if (!controllerInstructionNext.gameObject.activeSelf) {
                    controllerInstructionNext.gameObject.SetActive(true);
                }

                // Show the next dialog string message.
                if (dialogIndex < dialogMessages.Count) {
                    if (!displayingText) {
                        if (displayNext) {
                            displayingText = true;
                            displayNext = false;
                            activeTextMesh = dialogInstance.textDialogMessage;
                            dialogInstance.textNextIndicator.gameObject.SetActive(false);

                            // Same flow as Dialog01, with the key's open slot filled with 02.
                            activeTextMesh.text = StringLocalization.GetLocalizedString(string.Format(_dialogText, "02"), StringLocalization.CharacterCasing.Normal);

                            TextMeshController textMeshController = activeTextMesh.GetComponent<TextMeshController>();
                            if (textMeshController) {
                                activeTextMesh.text = TextMeshController.ResolveTextSize(StringLocalization.GetLocalizedString(activeTextMesh.text, StringLocalization.CharacterCasing.Normal), textMeshController.maxCharCountPerRow);
                            }
                            StartCoroutine("ShowText", activeTextMesh.text);
                        }
                    }
                }

                // Hide the dialog.
                if (dialogIndex >= dialogMessages.Count) {
                    if (displayNext) {
                        dialogInstance.gameObject.SetActive(false);

                        if (controllerInstructionNext) {
                            controllerInstructionNext.gameObject.SetActive(false);
                        }
                    }
                }

                // Proceeds to next dialog message when 'CONFIRM' key is pressed.
                if (Globals.ConfirmKeyDown()) {
                    // If all messages are already displayed, begin the next cutscene state.
                    if (dialogIndex >= dialogMessages.Count) {
                        // Resets the shared dialog fields so any later pass starts from zero.
                        cutsceneState = CutsceneState.CarMove02;

                        dialogIndex = 0;
                        displayingText = false;
                        displayNext = true;

                        dialogInstance.textDialogMessage.text = string.Empty;

                        dialogInstance.gameObject.SetActive(false);

                        if (controllerInstructionNext.gameObject.activeSelf) {
                            controllerInstructionNext.gameObject.SetActive(false);
                        }

                    // If player wants to skip the current message, make the text fill out completely.
                    } else if (displayingText) {
                        skipText = true;                            //Display whole string all at once 

                    // Display the next dialog string message only if the message are already displayed.
                    } else {
                        displayNext = true;
                    }

                }
            }

        } else if (cutsceneState == CutsceneState.CarMove02) {

            if (carMove02Time > 0) {
                carMove02Time -= Time.deltaTime;
            } else {
                cutsceneState = CutsceneState.BossAttack;

                // Mirrors the car's recorded start across x = 0, e.g. a start x of -20 becomes 20;
                // BossAttack and CarHit ease the car toward this point.
                carStartPosition.x *= -1;
            }

        } else if (cutsceneState == CutsceneState.BossAttack) {
            // Lerp by bossMoveSpeed times frame time covers a fixed share of the remaining gap
            // each frame, e.g. 2 × 0.016, about 3 percent at 60 fps, so the boss slows as it nears
            // and never lands exactly; hence the four-pixel tolerance below.
            bossTransform.position = Vector3.Lerp(bossTransform.position, bossTargetPosition, bossMoveSpeed * Time.deltaTime);

            // Once boss reached target position.
            if (Utils.Vector3IsAlmostEqual(bossTransform.position, bossTargetPosition, PixelArtUtils.pixelSize * 4)) {
                // After the boss settles it waits timeToAttack, then fires shotsPerAttack bullets,
                // one per timeBetweenShots; with 3 and 0.5 the shots come roughly 0.5, 1 and 1.5
                // seconds after the wait.
                if (timeToAttack > 0) {
                    timeToAttack -= Time.deltaTime;
                } else {
                    if (shotsLeft > 0) {
                        if (timeForNextShot > 0) {
                            timeForNextShot -= Time.deltaTime;
                        } else {
                            timeForNextShot = timeBetweenShots;

                            if (bossBulletPrefab) {
                                Boss01Bullet bullet = Instantiate(bossBulletPrefab, bossAttackSpawnPosition.position, Quaternion.identity);
                                // Sends the bullet toward positive x.
                                bullet.direction.x = 1f;

                                Sound.instance.PlayBoss01ShotSound();
                            }

                            // Counted even when no bullet prefab is set, so the volley still ends.
                            shotsLeft--;
                        }
                    }
                }

                // Move backwards.
                carTransform.position = Vector3.SmoothDamp(carTransform.position, carStartPosition, ref carCurrentVelocity, 4f);
            }

        } else if (cutsceneState == CutsceneState.CarHit) {
            if (carHitTime > 0) {
                carHitTime -= Time.deltaTime;
            } else {
                if (!Globals.fading) {
                    // Once carHitTime is spent, the music and the screen fade over 2 seconds
                    // toward the first level.
                    Music.instance.FadeOut(fadeOutTime: 2f);
                    UserInterface.instance.FadeOut(Globals.SceneName.Level_01_01, fadeTime: 2f);
                }
            }

            // Make boss fly away.
            if (timeBeforeBossGoAway > 0) {
                timeBeforeBossGoAway -= Time.deltaTime;
            } else {
                // The boss eases toward a point 128 units (8 × 16) right of where it started, with
                // a 3 second smooth time.
                bossTransform.position = Vector3.SmoothDamp(bossTransform.position, bossStartPosition + Vector3.right * (8f * 16f), ref bossCurrentVelocity, smoothTime: 3f);
            }

            // Shares carCurrentVelocity with BossAttack, so the car's easing carries on without a
            // jump in speed.
            carTransform.position = Vector3.SmoothDamp(carTransform.position, carStartPosition, ref carCurrentVelocity, 4f);

            // Spawn explosions.
            if (timeForNextExplosion > 0) {
                timeForNextExplosion -= Time.deltaTime;
            } else {
                // By default every 0.125 seconds the camera shakes and the explosion sound plays.
                timeForNextExplosion = timeBetweenExplosions;
                CameraFollow.Shake(0.35f);

                Sound.instance.PlayShortExplosion01Sound(true);
            }

            // Spawn explosion fragments.
            if (timeForNextExplosionFragment > 0) {
                timeForNextExplosionFragment -= Time.deltaTime;
            } else {
                timeForNextExplosionFragment = timeBetweenExplosionFragments;

                // Offsets fall within ±4.5 on x and 0 to 2 on y around the car; parenting to the
                // car keeps each explosion on it as it moves, and the fragment trails left at 32
                // units, the speed StartScroll gives existing effects.
                GameObject spawnedExplosion = Instantiate(explosion16x16Prefab, carTransform.position + new Vector3(UnityEngine.Random.Range(-4.5f, 4.5f), UnityEngine.Random.Range(0f, 2f), 0), Quaternion.identity);
                spawnedExplosion.transform.parent = carTransform;

                ObjectSpawner.instance.InstantiateExplosion16x16Fragment01(spawnedExplosion.transform.position, trailDirection: Vector2.left, 8f * 4f);
            }
        }

        // Allow cancel to skip cutscene at any state.
        if (!FacepunchSteamworks.overlayActive && !Globals.fading && Globals.CancelKeyDown()) {
            FadeOut();
        }

    }

    /// <summary>
    /// Skips to the first level: with a UserInterface it fades the music over 0.49 seconds, just
    /// under the 0.5 second screen fade, and otherwise it loads the scene by its enum name at once.
    /// </summary>
    private void FadeOut() {
        if (UserInterface.instance) {

            if (Music.instance) {
                Music.instance.FadeOut(0.49f);
            }

            UserInterface.instance.FadeOut(Globals.SceneName.Level_01_01, true, false, fadeTime: 0.5f);

        } else {
            UnityEngine.SceneManagement.SceneManager.LoadScene(Globals.SceneName.Level_01_01.ToString());
        }
    }

    private void StartScroll() {
        // Flips the scroller's active flag, so a scroller that was off starts scrolling the
        // background.
        scrollerLayered.isActive = !scrollerLayered.isActive;

        // Make walkers walk and dance.
        foreach (WalkerDancer walkerDancer in walkerDancers) {
            walkerDancer.BeginScroll();
        }

        // Effects already in the scene are pushed left by 32 units (8 × 4) to drift with the
        // scrolling background: fragments lose 32 from their x velocity, and explosions are set to
        // move left at 32.
        ExplosionFragment[] explosionFragments = FindObjectsOfType<ExplosionFragment>();
        foreach (ExplosionFragment explosionFragment in explosionFragments) {
            explosionFragment.velocity.x -= 8f * 4;
        }

        ExplosionEffect[] explosions = FindObjectsOfType<ExplosionEffect>();
        foreach (ExplosionEffect explosion in explosions) {
            explosion.baseMoveDirection = Vector2.left;
            explosion.baseMoveSpeed = (8f * 4f);
            explosion.SetBaseMovement();
        }
    }

    /// <summary>
    /// Types textToShow into the active mesh after a half-second pause, one character per 0.05
    /// seconds, then shows the next indicator, clears displayingText and increments dialogIndex so
    /// Update can move on.
    /// </summary>
    System.Collections.IEnumerator ShowText(string textToShow) {
        activeTextMesh.text = "";

        yield return new WaitForSeconds(0.5f);

        // Runs Length + 1 steps because step n shows the first n characters; for "Hi yo" (5
        // characters) step 0 shows nothing and step 5 shows the whole string.
        for (int charIndex = 0; charIndex < textToShow.Length + 1; charIndex++) {
            // A skip jumps to the last step with no wait, showing the full text, and the loop ends
            // after that step; a skip set during the opening pause takes effect on the first step.
            if (skipText) {
                skipText = false;
                charIndex = textToShow.Length;

            } else {
                yield return new WaitForSeconds(0.05f);
            }

            activeTextMesh.text = textToShow.Substring(0, charIndex);

            // Blips for the character just shown, unless it is a space.
            if (charIndex > 0 && textToShow.Substring(charIndex - 1, 1) != " ") {
                Sound.instance.PlayBlipSound();
            }
        }

        dialogInstance.textNextIndicator.gameObject.SetActive(true);
        displayingText = false;
        dialogIndex++;
    }
}
