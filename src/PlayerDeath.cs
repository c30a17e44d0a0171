/*
 * Plays out a player's death as a standalone object. The chosen death type sets the launch
 * velocity in Start, and Update then runs that type's motion: an arc that lands and lies still, a
 * rise or drop off screen, or a sideways run that trails explosions until a timed blast removes
 * it. SetPlayerNumber, SetHorizontalDirection and SwapColor configure it from outside. The
 * horizontal direction survives Start only for Normal, Fall and Smash, because the other types
 * overwrite the whole velocity. A Normal death stays in place until DestroyPlayerDeath is called.
 */
using UnityEngine;

public class PlayerDeath : MonoBehaviour {

    public enum DeathType {Normal, Fall, Smash, Flying, Penguim, Car}

    /// <summary>
    /// Last death object registered for each player by SetPlayerNumber; a later registration for
    /// the same player replaces the earlier one.
    /// </summary>
    public static PlayerDeath player01DeathInstance;
    public static PlayerDeath player02DeathInstance;

    // PUBLIC
    public DeathType deathType;
    public ColorSwap colorSwap;
    public SpriteRenderer spriteRenderer;

    [Header("Normal Death Settings")]
    public Controller2D controller;
    public Sprite spriteGoingUp;
    public Sprite spriteGoingDown;
    public Sprite spriteLaying;
    public GameObject normalDeathDestroyEffectPrefab;

    // PRIVATE
    private float normalDeathHorizontalVelocity = 8f;
    /// <summary>
    /// Gravity for the Normal arc; with a launch speed of 16, the body peaks after about 16 / 58.86
    /// ≈ 0.27 s.
    /// </summary>
    private float normalDeathGravity = -58.86f;



    // PUBLIC
    [Header("Fall Death Settings")]
    private float fallDeathMoveSpeed = 2f;

    [Header("Smash Death Settings")]
    private float smashDeathGravity = -58.86f;
    /// <summary>
    /// Seconds a Smash death waits before moving; counted down in Update and never reset.
    /// </summary>
    private float timeBeforeMove = 0.5f;

    [Header("Flying Death Settings")]
    public ParticleSystem myParticleSystem;
    /// <summary>
    /// Weaker gravity than the other types, so a Flying death launched up at 6 keeps rising for
    /// about 6 / 19.62 ≈ 0.31 s before falling away.
    /// </summary>
    private float flyingDeathGravity = -19.62f;

    [Header("Penguim Death Settings")]
    private float timeToDestroyPenguim = 1f;

    [Header("Car Death Settings")]
    private float moveSpeed;
    /// <summary>
    /// A Car death starts at rest and gains 4 units/s each second toward 16, but its 2 s timer
    /// fires first, so it reaches at most about 8 units/s.
    /// </summary>
    private float maxMoveSpeed = 16f;
    private float acceleration = 4f;
    private float timeToDestroyCar = 2f;

    [Header("Explosion Settings")]
    public ExplosionEffect explosionEffectPrefab;
    /// <summary>
    /// HandleExplosions spawns one effect per interval, about eight per second.
    /// </summary>
    private float timeBetweenExplosions = 0.125f;
    /// <summary>
    /// Explosion effects appear at a random offset inside the box from min to max, relative to this
    /// object's position.
    /// </summary>
    public Vector2 minExplosionPosition;
    public Vector2 maxExplosionPosition;

    // PRIVATE

    private float timeForNextExplosion;
    /// <summary>
    /// Set once a Normal death touches the ground; Update then does nothing more, and the lying
    /// sprite stays until DestroyPlayerDeath is called.
    /// </summary>
    private bool idle = false;
    private Player.PlayerNumber playerNumber;
    /// <summary>
    /// Velocity in units per second; x comes from SetHorizontalDirection, y from Start and the
    /// gravity half steps.
    /// </summary>
    private Vector2 velocity;

    /// <summary>
    /// Sets the launch velocity per type. Normal, Fall and Smash touch only y and keep any x
    /// already set by SetHorizontalDirection. Flying, Penguim and Car replace the whole vector, so
    /// they move straight up, straight right or from rest.
    /// </summary>
    void Start () {
        if (deathType == DeathType.Normal) {
            velocity.y = normalDeathHorizontalVelocity * 2f;
        } else {
            if (deathType == DeathType.Fall) {
                velocity.y = fallDeathMoveSpeed;
            } else {
                if (deathType == DeathType.Smash) {
                    velocity.y = normalDeathHorizontalVelocity * 4f;
                } else {
                    if (deathType == DeathType.Flying) {
                        velocity = Vector2.up * 6f;
                    } else {
                        if (deathType == DeathType.Penguim) {
                            velocity = Vector2.right * normalDeathHorizontalVelocity * 2f;
                        } else {
                            if (deathType == DeathType.Car) {
                                velocity = Vector2.zero;
                            }
                        }
                    }
                }
            }
        }
    }

    void Update () {
        if (!idle) {
            if (deathType == DeathType.Normal) {
                // Gravity is applied in two halves around the move, so the step uses the mid-frame
                // velocity while the full gravity * dt is still added each frame; at 60 fps each
                // half adds about -0.49 to y.
                CalculateVelocityY(deathType);
                controller.Move(velocity * Time.deltaTime);
                CalculateVelocityY(deathType);
                // A wall stops the sideways motion and a ceiling stops the upward motion, so from
                // there the body drops straight down.
                if (controller.collisions.left || controller.collisions.right) {
                    velocity.x = 0f;
                }
                if (controller.collisions.above) {
                    velocity.y = 0;
                }
                // Landing ends the animation for good, because the idle flag stops every later
                // update.
                if (controller.collisions.below) {
                    velocity = Vector2.zero;
                    spriteRenderer.sprite = spriteLaying;
                    idle = true;
                } else {
                    // The sprite follows the sign of the vertical speed, so it switches to the
                    // falling frame at the peak of the arc.
                    if (velocity.y > 0) {
                        spriteRenderer.sprite = spriteGoingUp;
                    } else {
                        spriteRenderer.sprite = spriteGoingDown;
                    }
                }
            } else {
                if (deathType == DeathType.Fall) {
                    // Fall rises at 2 units/s and speeds up by 0.0625 per frame, not per second;
                    // at 60 fps that adds 3.75 units/s every second.
                    transform.Translate(velocity * Time.deltaTime);
                    velocity.y += 0.0625f;
                    // Removed once its y exceeds the camera's y plus mainCameraHeight + 2.
                    if (transform.position.y > CameraFollow.instance.transform.position.y + (Globals.mainCameraHeight + 2f)) {
                        Destroy(gameObject);
                    }
                } else {
                    if (deathType == DeathType.Smash) {
                        // Smash holds still for timeBeforeMove seconds, then starts from the
                        // upward speed of 32 set in Start and arcs down under full gravity.
                        if (timeBeforeMove > 0f) {
                            timeBeforeMove -= Time.deltaTime;
                        } else {
                            CalculateVelocityY(DeathType.Smash);
                            transform.Translate(velocity * Time.deltaTime);
                            CalculateVelocityY(DeathType.Smash);
                            // Removed once it is more than mainCameraHeight + 2 below the camera's
                            // y.
                            if (transform.position.y < CameraFollow.instance.transform.position.y - (Globals.mainCameraHeight + 2f)) {
                               Destroy(gameObject);
                            }
                        }
                    } else {
                        if (deathType == DeathType.Flying) {
                            CalculateVelocityY(DeathType.Flying);
                            transform.Translate(velocity * Time.deltaTime);
                            CalculateVelocityY(DeathType.Flying);
                            if (transform.position.y < CameraFollow.instance.transform.position.y - (Globals.mainCameraHeight + 2f)) {
                                // Unparenting the particle system first lets it outlive this
                                // object, since Unity destroys children along with their parent.
                                DetachParticleSystem(myParticleSystem);
                                Destroy(gameObject);
                            }
                            // This still runs on the frame the object is destroyed, because
                            // Destroy only takes effect after the current update.
                            HandleExplosions();
                        } else {
                            if (deathType == DeathType.Penguim) {
                                // Penguim slides right at 16 units/s while trailing explosions,
                                // and blows up after timeToDestroyPenguim seconds.
                                transform.Translate(velocity * Time.deltaTime);
                                HandleExplosions();
                                timeToDestroyPenguim -= Time.deltaTime;
                                if (timeToDestroyPenguim <= 0f) {
                                    // The final blast shakes the camera and spawns four effects in
                                    // the same random box, each drifting up and to the left at 24
                                    // units/s.
                                    CameraFollow.Shake(0.5f);
                                    for (int i = 0; i < 4; i++) {
                                        ExplosionEffect explosion = Instantiate(explosionEffectPrefab, transform.position + new Vector3(Random.Range(minExplosionPosition.x, maxExplosionPosition.x), Random.Range(minExplosionPosition.y, maxExplosionPosition.y)), Quaternion.identity);
                                        explosion.animationMoveSpeed = 6f * 4f;
                                        explosion.animationMoveDirection = (Vector2.left + (Vector2.up * 0.25f)).normalized;
                                    }

                                    // Sound is optional: the singleton and its synth controller
                                    // are both checked before playing.
                                    if (Sound.instance && Sound.instance.sfxrSynthController) {
                                        Sound.instance.sfxrSynthController.PlayAudioClip("ShortExplosion01");
                                    }

                                    Destroy(gameObject);
                                }
                            } else {
                                if (deathType == DeathType.Car) {
                                    // MoveTowards never overshoots maxMoveSpeed; after 1 s the car
                                    // moves at 4 units/s, after 2 s at 8.
                                    moveSpeed = Mathf.MoveTowards(moveSpeed, maxMoveSpeed, acceleration * Time.deltaTime);
                                    velocity = Vector2.left * moveSpeed;
                                    transform.Translate(velocity * Time.deltaTime);
                                    // Passing more than mainCameraWidth + 2 left of the camera
                                    // removes it, even before the timed blast.
                                    if (transform.position.x < CameraFollow.instance.transform.position.x - (Globals.mainCameraWidth + 2f)) {
                                        Destroy(gameObject);
                                    }
                                    HandleExplosions();
                                    timeToDestroyCar -= Time.deltaTime;
                                    // Same final blast as Penguim: shake, four up-left effects,
                                    // sound, then removal.
                                    if (timeToDestroyCar <= 0f) {
                                        CameraFollow.Shake(0.5f);
                                        for (int i = 0; i < 4; i++) {
                                            ExplosionEffect explosion = Instantiate(explosionEffectPrefab, transform.position + new Vector3(Random.Range(minExplosionPosition.x, maxExplosionPosition.x), Random.Range(minExplosionPosition.y, maxExplosionPosition.y)), Quaternion.identity);
                                            explosion.animationMoveSpeed = 6f * 4f;
                                            explosion.animationMoveDirection = (Vector2.left + (Vector2.up * 0.25f)).normalized;
                                        }

                                        if (Sound.instance && Sound.instance.sfxrSynthController) {
                                            Sound.instance.sfxrSynthController.PlayAudioClip("ShortExplosion01");
                                        }

                                        Destroy(gameObject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds half a frame of the given type's gravity to velocity.y; callers run it before and after
    /// each move to split gravity around the step. Fall, Penguim and Car have no case here and are
    /// left unchanged.
    /// </summary>
    private void CalculateVelocityY(DeathType deathType) {
        if (deathType == DeathType.Normal) {
            velocity.y += normalDeathGravity * Time.deltaTime / 2f;
        } else {
            if (deathType == DeathType.Smash) {
                velocity.y += smashDeathGravity * Time.deltaTime / 2f;
            } else {
                if (deathType == DeathType.Flying) {
                    velocity.y += flyingDeathGravity * Time.deltaTime / 2f;
                }
            }
        }
    }

    private void HandleExplosions() {
        // The timer starts at 0, so the first call spawns at once. After that it counts down, and
        // each spawn adds the interval to the leftover rather than resetting it.
        if (timeForNextExplosion > 0f) {
            timeForNextExplosion -= Time.deltaTime;
        } else {
            timeForNextExplosion += timeBetweenExplosions;
            ExplosionEffect explosion = Instantiate(explosionEffectPrefab, transform.position + new Vector3(Random.Range(minExplosionPosition.x, maxExplosionPosition.x), Random.Range(minExplosionPosition.y, maxExplosionPosition.y)), Quaternion.identity);
            explosion.animationMoveSpeed = 6f * 4f;
            // These trailing effects drift straight left, unlike the up-left effects of the final
            // blast.
            explosion.animationMoveDirection = Vector2.left;
            if (Sound.instance && Sound.instance.sfxrSynthController) {
                Sound.instance.sfxrSynthController.PlayAudioClip("ShortExplosion01");
            }
        }
    }

    /// <summary>
    /// Turns off looping and new emission, then unparents the system so particles already emitted
    /// can finish after the owner is destroyed. Does nothing when the system is null.
    /// </summary>
    private void DetachParticleSystem(ParticleSystem _particleSystem) {
        if (_particleSystem) {
            ParticleSystem.MainModule main = _particleSystem.main;
            main.loop = false;

            ParticleSystem.EmissionModule emission = _particleSystem.emission;
            emission.enabled = false;

            _particleSystem.transform.SetParent(null);
        }
    }
    

    /// <summary>
    /// Registers this object in the static slot for player One or Two; any other number is stored
    /// but registers nothing.
    /// </summary>
    public void SetPlayerNumber (Player.PlayerNumber playerNumber) {
        this.playerNumber = playerNumber;
        if (this.playerNumber == Player.PlayerNumber.One) {
            player01DeathInstance = this;
        } else {
            if (this.playerNumber == Player.PlayerNumber.Two) {
                player02DeathInstance = this;
            }
        }
    }

    /// <summary>
    /// With 1, velocity.x becomes 8 and localScale.x -1; with -1, they become -8 and 1. With 0 the
    /// velocity is 0, and Mathf.Sign(0) returns 1, so scale.x becomes -1.
    /// </summary>
    public void SetHorizontalDirection (int direction) {
        velocity.x = normalDeathHorizontalVelocity * direction;
        transform.localScale = new Vector3(-Mathf.Sign(velocity.x), transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// Car deaths take the Car colour table and every other type takes the Player table; nothing
    /// happens without a ColorSwap.
    /// </summary>
    public void SwapColor (int playerSelectedChar, int playerSelectedColorScheme) {
        if (colorSwap) {
            if (deathType == DeathType.Car) {
                colorSwap.colorSwapTables = ColorScheme.instance.GetColorSwapTable(ColorScheme.ColorSwapTableType.Car, playerSelectedChar, playerSelectedColorScheme);
            } else {
                colorSwap.colorSwapTables = ColorScheme.instance.GetColorSwapTable(ColorScheme.ColorSwapTableType.Player, playerSelectedChar, playerSelectedColorScheme);
            }
            colorSwap.ApplyColors();
        }
    }

    /// <summary>
    /// Only a Normal death responds: it spawns the optional effect and removes the object. Every
    /// other type ignores the call and ends on its own timer or off screen.
    /// </summary>
    public void DestroyPlayerDeath () {
        if (deathType == DeathType.Normal) {
            if (normalDeathDestroyEffectPrefab) {
                Instantiate(normalDeathDestroyEffectPrefab, transform.position, Quaternion.identity);
            }
            Destroy(gameObject);
        }
    }
    
}
