/*
 * Drives the flying form of the player: free movement on both axes inside fixed bounds,
 * horizontal-only shooting and the same specials as the base player. Start marks it invincible and
 * flying, then builds its pools, stats, colours and HUD. Update first runs an arrival phase that
 * waits, glides to arriveTargetPosition and only then drops invincibility. After arrival, each
 * frame moves and clamps the player, turns a hit into a timed blinking recovery, ticks the
 * cooldowns and reads the fire and special buttons. SetDirectionalInput feeds the movement and the
 * facing that Shoot uses to pick spawn offsets.
 */
using UnityEngine;

public class PlayerFlying : Player {

    // PUBLIC
    [Header("Screen Limit Offset")]
    public bool checkCameraLimits = true;
    /// <summary>
    /// These offsets shrink the clamp box. As Update applies them, screenOffsetTop raises the lower
    /// y bound and screenOffsetBottom lowers the upper one.
    /// </summary>
    public float screenOffsetTop;
    public float screenOffsetBottom;
    public float screenOffsetLeft;
    public float screenOffsetRight;

    [Header("Bullet Spawn Positions")]
    public Vector2 bulletSpawnPositionHorizontalLeft;
    public Vector2 bulletSpawnPositionHorizontalRight;

    [Header("Bullet Capsule Spawn Positions")]
    public Vector2 bulletCapsuleSpawnPositionOffsetLeft;
    public Vector2 bulletCapsuleSpawnPositionOffsetRight;

    [HideInInspector]
    public bool arriving = false;

    [HideInInspector]
    public float timeToArrive = 0f;

    [HideInInspector]
    public Vector3 arriveTargetPosition;

    
    [HideInInspector]
    public bool setAsRecovering = false;
    

    /// <summary>
    /// The player stays invincible until the arrival phase ends. The fire direction starts to the
    /// right, and the animator is set to face right to match.
    /// </summary>
    public override void Start () {
        invincible = true;
        isFlying = true;

        // Set the direction to right in the beggining
        directionalInputFire = Vector2.right;
        
        SetupObjectPools();
        SetupPlayerStats();
        SetupColor(ColorScheme.ColorSwapTableType.Player);
        SetupHUD(false, false);

        if (animator) {
            animator.SetBool("Facing Right", true);
        }
    }

    public override void Update () {
        if (arriving) {
            if (timeToArrive > 0f) {
                timeToArrive -= Time.deltaTime;
            } else {
                // A lerp factor of 0.25 * moveSpeed * dt covers a fixed share of the remaining gap
                // each frame, so the glide slows as it nears; with moveSpeed 8 at 60 fps, that is
                // about 3.3 % of the gap per frame.
                transform.position = Vector3.Lerp(transform.position, arriveTargetPosition, 0.25f * moveSpeed * Time.deltaTime);
                // The glide ends once within four pixels, since an eased lerp only creeps toward
                // exact equality.
                if (Utils.Vector3IsAlmostEqual(transform.position, arriveTargetPosition, PixelArtUtils.pixelSize * 4f)) {
                    arriving = false;
                    invincible = false;
                    if (setAsRecovering) {
                        recovering = true;
                        recoveringTimeLeft = recoveringTime;
                    }
                    if (HUDController.instance) {
                        // The health bar is refreshed only when the arrival completes, as
                        // healthCount divided by maxHealthCount.
                        HUDController.instance.SetPlayerHealth(playerNumber, healthCount / maxHealthCount, false);
                    }
                }
            }
        } else {
            // A dead player neither moves nor reads input, but the animator facing below is still
            // updated.
            if (isAlive) {
                transform.Translate(directionalInput * moveSpeed * Time.deltaTime);
                // z copies y, so depth order follows screen height.
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);

                if (checkCameraLimits) {
                    // Camera limits
                    if (transform.position.x < -Globals.MAIN_CAMERA_WIDTH + screenOffsetLeft) {
                        transform.position = new Vector3(-Globals.MAIN_CAMERA_WIDTH + screenOffsetLeft, transform.position.y, transform.position.z);
                    } else {
                        if (transform.position.x > Globals.MAIN_CAMERA_WIDTH - screenOffsetRight) {
                            transform.position = new Vector3(Globals.MAIN_CAMERA_WIDTH - screenOffsetRight, transform.position.y, transform.position.z);
                        }
                    }

                    if (transform.position.y < -Globals.MAIN_CAMERA_HEIGHT + screenOffsetTop) {
                        transform.position = new Vector3(transform.position.x, -Globals.MAIN_CAMERA_HEIGHT + screenOffsetTop, transform.position.z);
                    } else {
                        if (transform.position.y > Globals.MAIN_CAMERA_HEIGHT - screenOffsetBottom) {
                            transform.position = new Vector3(transform.position.x, Globals.MAIN_CAMERA_HEIGHT - screenOffsetBottom, transform.position.z);
                        }
                    }
                }

                // Handle immunity from taking a hit
                if (takingDamage) {
                    // A hit flagged since the last frame is consumed once and restarts the full
                    // recovery timer.
                    takingDamage = false;
                    recovering = true;
                    recoveringTimeLeft = recoveringTime;
                }
                if (recovering) {
                    // Visibility toggles every timeBetweenBlinks to make the sprite blink; the
                    // interval is added to the leftover, so the rhythm holds across frames.
                    if (timeForNextBlink > 0f) {
                        timeForNextBlink -= Time.deltaTime;
                    } else {
                        timeForNextBlink += timeBetweenBlinks;
                        spriteRenderer.enabled = !spriteRenderer.enabled;
                    }
                    if (recoveringTimeLeft > 0f) {
                        recoveringTimeLeft -= Time.deltaTime;
                    } else {
                        // The sprite is forced visible at the end, so an odd number of toggles
                        // never leaves it hidden.
                        recovering = false;
                        spriteRenderer.enabled = true;
                    }
                }

                // Handle the firing state manager
                if (timeForNextShot > 0f) {
                    // Cooldowns run below zero without clamping, and Shoot adds its interval to
                    // the leftover: -0.01 plus 0.1 puts the next shot 0.09 s away.
                    timeForNextShot -= Time.deltaTime;
                }

                // Handle the special attack
                if (timeForNextSpecialAttack > 0f) {
                    timeForNextSpecialAttack -= Time.deltaTime;
                }

                // Only if we are not on the fade in or fade out state we can handle inputs for player movement/actions
                if (Globals.fading == false) {
                    // Each player reads only its own buttons, and only until that player completes
                    // the level. The selected character picks the special: 1 throws a grenade, 2
                    // uses the paw attack with the fire facing as x scale, 3 sends the bat; any
                    // other value does nothing.
                    if (playerNumber == PlayerNumber.One && GameController.player01CompletedLevel == false) {
                        if (MyInputManager.instance.GetSpecialButtonPressed(playerNumber)) {
                            if (GameController.player01SelectedChar == 1) {
                                SpecialThrowGrenade();
                            } else {
                                if (GameController.player01SelectedChar == 2) {
                                    SpecialPawOfFury(player02SpecialPrefab, new Vector3(directionalInputFire.x, transform.localScale.y, transform.localScale.z));
                                } else {
                                    if (GameController.player01SelectedChar == 3) {
                                        SpecialVampireBat(player03SpecialPrefab);
                                    }
                                }
                            }
                        }
                        if (MyInputManager.instance.GetFireButtonPressed(playerNumber)) {
                            Shoot();
                        }
                    } else {
                        if (playerNumber == PlayerNumber.Two && GameController.player02CompletedLevel == false) {
                            if (MyInputManager.instance.GetSpecialButtonPressed(playerNumber)) {
                                if (GameController.player02SelectedChar == 1) {
                                    SpecialThrowGrenade();
                                } else {
                                    if (GameController.player02SelectedChar == 2) {
                                        SpecialPawOfFury(player02SpecialPrefab, new Vector3(directionalInputFire.x, transform.localScale.y, transform.localScale.z));
                                    } else {
                                        if (GameController.player02SelectedChar == 3) {
                                            SpecialVampireBat(player03SpecialPrefab);
                                        }
                                    }
                                }
                            }
                            if (MyInputManager.instance.GetFireButtonPressed(playerNumber)) {
                                Shoot();
                            }
                        }
                    }
                } 
            }
            if (animator) {
                // This runs whether or not the player is alive, but not while arriving; any fire x
                // other than exactly 1, including analog values, shows as not facing right.
                animator.SetBool("Facing Right", directionalInputFire == Vector2.right);
            }
        }
        
    }

    /// <summary>
    /// Stores the movement input. The horizontal fire facing follows input.x only when it is
    /// nonzero and aim lock is not held, so stopping or moving vertically keeps the last facing.
    /// </summary>
    public override void SetDirectionalInput (Vector2 input) {
        directionalInput = input;

        if (input.x != 0f) {
            if (!MyInputManager.instance.GetAimLockButtonPressed(playerNumber)) {
                // input.x is copied unchanged, so an analog value such as 0.5 becomes the fire x
                // and matches neither offset branch in Shoot.
                directionalInputFire.x = input.x;
            }
        }
    }

    /// <summary>
    /// Fires the equipped bullet type along the horizontal facing when not taking damage and the
    /// cooldown has run out. Type01 only restarts its cooldown, while Types 02 to 05 go through
    /// DecrementBulletAmount with their ammo count and interval.
    /// </summary>
    public override void Shoot () {
        // We want to lock the bullets in 4 directions 
        // (up and down are for later not to shoot when looking forward and there is an enemy above / below)
        directionalInputFire.y = 0f;
    
        // Set the correct bullet prefab spawn position
        if (directionalInputFire == Vector2.left) {
            // When the facing is neither exactly left nor right, the offsets from the previous
            // shot stay in effect.
            bulletSpawnPositionOffset = new Vector3(bulletSpawnPositionHorizontalLeft.x, bulletSpawnPositionHorizontalLeft.y);
            bulletCapsuleSpawnPositionOffset = bulletCapsuleSpawnPositionOffsetLeft;
        } else {
            if (directionalInputFire == Vector2.right) {
                bulletSpawnPositionOffset = new Vector3(bulletSpawnPositionHorizontalRight.x, bulletSpawnPositionHorizontalRight.y);
                bulletCapsuleSpawnPositionOffset = bulletCapsuleSpawnPositionOffsetRight;
            }
        }

        // Don't shoot while taking damage
        if (!takingDamage) {

            // If we can shoot, then shoot!
            if (timeForNextShot <= 0f) {
                
                if (bulletType == PlayerBullet.BulletType.Type01) {
                    Utils.PlayAudioSource(audioSourceBulletType01Shot, 0.1f);
                    // Type01 passes a fresh random value in [-3, 3] with each shot; scale x
                    // mirrors the bullet to the facing.
                    ShootBullet(bulletType, bulletType01Prefab, directionalInputFire, UnityEngine.Random.Range(-3f, 3f), true, false, new Vector3(directionalInputFire.x, 1f, 1f));
                    InstantiateBulletCapsule(bulletCapsuleSpawnPositionOffset);
                    timeForNextShot += timeBetweenType01Shots;
                } else {
                    if (bulletType == PlayerBullet.BulletType.Type02) {
                        Utils.PlayAudioSource(audioSourceBulletType02Shot, 0.1f);
                        // Type02 fires five bullets per shot with the values 25, 12.5, 0, -12.5
                        // and -25, symmetric around the facing; only the centre bullet passes true
                        // as its first flag.
                        ShootBullet(bulletType, bulletType02Prefab, directionalInputFire, 25f, false, false, new Vector3(directionalInputFire.x, 1f, 1f));
                        ShootBullet(bulletType, bulletType02Prefab, directionalInputFire, 12.5f, false, false, new Vector3(directionalInputFire.x, 1f, 1f));
                        ShootBullet(bulletType, bulletType02Prefab, directionalInputFire, 0f, true, false, new Vector3(directionalInputFire.x, 1f, 1f));
                        ShootBullet(bulletType, bulletType02Prefab, directionalInputFire, -12.5f, false, false, new Vector3(directionalInputFire.x, 1f, 1f));
                        ShootBullet(bulletType, bulletType02Prefab, directionalInputFire, -25f, false, false, new Vector3(directionalInputFire.x, 1f, 1f));
                        InstantiateBulletCapsule(bulletCapsuleSpawnPositionOffset);
                        DecrementBulletAmount(ref bulletType02Amount, timeBetweenType02Shots);
                    } else {
                        if (bulletType == PlayerBullet.BulletType.Type03) {
                            Utils.PlayAudioSource(audioSourceBulletType03Shot, 0.1f);
                            ShootBulletGhost(bulletType, bulletType03Prefab, directionalInputFire, true, false);
                            InstantiateBulletCapsule(bulletCapsuleSpawnPositionOffset);
                            DecrementBulletAmount(ref bulletType03Amount, timeBetweenType03Shots);
                        } else {
                            if (bulletType == PlayerBullet.BulletType.Type04) {
                                // Types 04 and 05 play their sound through the other
                                // PlayAudioSource overload, passing false instead of 0.1.
                                Utils.PlayAudioSource(audioSourceBulletType04Shot, false);
                                ShootBulletFrog(bulletType, bulletType04Prefab, 0f, true, false, new Vector3(directionalInputFire.x, 1f, 1f));
                                InstantiateBulletCapsule(bulletCapsuleSpawnPositionOffset);
                                DecrementBulletAmount(ref bulletType04Amount, timeBetweenType04Shots);
                            } else {
                                if (bulletType == PlayerBullet.BulletType.Type05) {
                                    Utils.PlayAudioSource(audioSourceBulletType05Shot, false);
                                    ShootBullet(bulletType, bulletType05Prefab, directionalInputFire, 0f, true, false, new Vector3(directionalInputFire.x, 1f, 1f));
                                    InstantiateBulletCapsule(bulletCapsuleSpawnPositionOffset);
                                    DecrementBulletAmount(ref bulletType05Amount, timeBetweenType05Shots);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns the optional capsule at the player's position plus the given offset and clears its
    /// moveWithController2D flag; does nothing without a prefab.
    /// </summary>
    private void InstantiateBulletCapsule (Vector2 spawnPositionOffset) {
        if (bulletCapsulePrefab) {
            ExplosionFragment explosionFragment = Instantiate(bulletCapsulePrefab, transform.position + (Vector3)spawnPositionOffset, Quaternion.identity);
            explosionFragment.moveWithController2D = false;
        }
    }

}
