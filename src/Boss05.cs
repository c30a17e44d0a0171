/*
 * Runs a boss fight as a state machine ticked from Update: an 8-second arrival with colliders off,
 * then a cannon volley at three angles, an idle pause, and an animator-driven second attack whose
 * end (FinishAttack02) restarts the volley. Timers are plain float fields counted down by
 * Time.deltaTime, and each state resets the ones it used before handing off. Hit keeps the health
 * bar in step, and Die switches to a scripted sequence of explosions, a white flash and a summary
 * before the object destroys itself. A sine bob on the head runs in every state, with its
 * amplitude eased per state.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss05 : Enemy {
    /// <summary>
    /// The Attack01 states are the three cannon stops of one volley, taken in order 0, 15, 30, then
    /// Idle; the angles actually used come from rotateAngle1..3, which can differ from the names
    /// once health is low.
    /// </summary>
    public enum State {
        Arrive, 
        Idle, 
        Attack01Degrees0, 
        Attack01Degrees15, 
        Attack01Degrees30, 
        Attack02, 
        Die
    }

    [Header("Boss 05 Settings")]
    public State state;

    [Header("References")]
    public Animator animator;
    public HealthBar healthBar;
    public MoveGameObject moveGameObject;

    [Header("Head Settings")]
    public Transform head;

    [Header("Hand Settings")]
    public Transform handTransform;

    [Header("Attack 01 Settings")]
    public Transform cannon;
    public Transform bulletSpawnPosition;
    public EnemyBullet enemyBulletPrefab;
    public MyAnimator enemyBulletFire;

    [Header("Head Sin() Settings")]
    private float headSin;

    [Header("Arrive Settings")]
    private float arriveTime = 8f;

    [Header("Idle Settings")]
    private float idleTime = 2f;
    /// <summary>
    /// Idle waits idleTimeLeft, lets the bob settle, then waits timeLeftAfterIdle before Attack02;
    /// both are refilled from the matching fields.
    /// </summary>
    private float idleTimeLeft = 2f;
    private float timeAfterIdle = 0.5f;
    private float timeLeftAfterIdle = 0.5f;

    public float percentIncreaseHealth2PlayersGame = 30f;

    public Vector3 headPositionOffset = new Vector3(0f, 1f, 0f);
    private float headSinAmplitude = 0.5f;
    private float headSinSpeed = 5f;
    /// <summary>
    /// One full sine cycle; at headSinSpeed 5 rad/s the head bobs about once every 1.26 s.
    /// </summary>
    private float headSinPeriod = 2f * Mathf.PI;

    [Header("Colliders")]
    public List<Collider2D> colliders = new List<Collider2D>();

    [Header("Explosion Spawners")]
    public ExplosionSpawner bossExplosionSpawner16x16;
    public ExplosionSpawner bossExplosionSpawner32x32;
    public ExplosionSpawner screenExplosionSpawner;

    [Header("Other Prefabs")]
    public GameObject explosion01Prefab;

    [Header("Explosion Sound Settings")]
    public float timeBetweenExplosionSounds = 0.125f;
    private float timeForNextExplosionSound;

    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;

    /// <summary>
    /// Death timeline: the white fade-in starts 2 s after Die, and the fade-out that ends the fight
    /// comes 4 s after that, at 6 s.
    /// </summary>
    private float timeBeforeWhiteFadeIn = 2f;
    private float timeBeforeWhiteFadeOut = 4f;
    private bool whiteFadedIn;
    private bool whiteFadedOut; 

    private float zRotation;

    
    private bool shoot = true;
    private float timeBeforeShoot = 0.5f;
    /// <summary>
    /// Starts at 2 rather than timeBeforeShoot, so the very first shot waits 2 s after the cannon
    /// reaches its angle; after each stop it is reset to 0.5.
    /// </summary>
    private float timeLeftBeforeShoot = 2f;
    private float timeAfterShoot = 1f;
    private float timeLeftAfterShoot = 1f;
    
    /// <summary>
    /// Cannon turn rate in degrees per second; turning from 0 to 15 degrees at 24 takes 0.625 s.
    /// Raised to 32 at half health.
    /// </summary>
    private float rotateSpeed = 24f;
    /// <summary>
    /// Volley stop angles, 0, 15 and 30 by default; FinishAttack02 re-rolls them at low health.
    /// </summary>
    private float rotateAngle1;
    private float rotateAngle2 = 15f;
    private float rotateAngle3 = 30f;

    public override void Start() {
        if (GameController.twoPlayersGame) {
            // Two-player boost, applied before base.Start: a maximum of 100 becomes 100 + 30 =
            // 130.
            maxHealthCount += (int)(maxHealthCount * percentIncreaseHealth2PlayersGame / 100f);
        }

        base.Start();

        // Colliders stay off through the arrival so the boss can't be struck before the fight
        // starts.
        EnableDisableColliders(false);

        Invoke("FadeOutMusic", 2f);
    }

    private void FadeOutMusic() {
        if (Music.instance && Music.instance.IsPlaying()) {
            Music.instance.FadeOut(4f);
        }
    }

    private void Update() {
        if (state == State.Arrive) {
            canHurt = false;

            if (arriveTime > 0f) {
                arriveTime -= Time.deltaTime;
            } else {
                // Arrival over: the fight opens with the first volley stop, damage is allowed,
                // boss music starts and the colliders come on.
                state = State.Attack01Degrees0;

                canHurt = true;

                if (healthBar) {
                    healthBar.Show();
                    healthBar.SetHealth(healthCount / maxHealthCount, false);
                }

                Music.instance.Play(Music.AudioClipType.BossFight, true);

                EnableDisableColliders(true);
            }
        } else if (state == State.Idle) {
            if (idleTimeLeft > 0f) {
                idleTimeLeft -= Time.deltaTime;
            } else {
                // After the idle wait the bob fades out at 0.5 per second, going from 0.5 to 0 in
                // one second; the post-idle wait only starts once MoveTowards lands on exactly
                // zero.
                headSinAmplitude = Mathf.MoveTowards(headSinAmplitude, 0f, 0.5f * Time.deltaTime);
                if (headSinAmplitude == 0f) {
                    if (timeLeftAfterIdle > 0f) {
                        timeLeftAfterIdle -= Time.deltaTime;
                    } else {                        
                        idleTimeLeft = idleTime;

                        // Timers are refilled before Attack02 so the next Idle runs its full
                        // length; the enabled animator drives Attack02 and its sound is delayed by
                        // 0.25 s.
                        state = State.Attack02;
                        timeLeftAfterIdle = timeAfterIdle;

                        EnableDisableAnimator(true);                        

                        Invoke("PlayAttack02Sound", 0.25f);
                    }
                }
            }

            // The one-argument overload only turns the cannon back to 0 without shooting, so the
            // next volley starts from level.
            RotateCannon(0f);
        } else if (state == State.Attack01Degrees0) {            
            RotateCannon(rotateAngle1, State.Attack01Degrees15);
        } else if (state == State.Attack01Degrees15 ) {
            RotateCannon(rotateAngle2, State.Attack01Degrees30);
        } else if (state == State.Attack01Degrees30) {
            RotateCannon(rotateAngle3, State.Idle);
        } else if (state == State.Die) {
            // During death the drift speed eases to zero at 0.5 per second.
            if (moveGameObject.speed != 0f) {
                moveGameObject.speed = Mathf.MoveTowards(moveGameObject.speed, 0f, 0.5f * Time.deltaTime);       
            }

            if (timeForNextExplosionSound > 0f) {
                timeForNextExplosionSound -= Time.deltaTime;
            } else {
                // Adding the interval rather than assigning it keeps the average rate at one sound
                // and shake every 0.125 s even when a frame overshoots.
                timeForNextExplosionSound += timeBetweenExplosionSounds;

                CameraFollow.Shake(0.35f);

                Sound.instance.PlayShortExplosion01Sound(true);
            }

            if (timeBeforeWhiteFadeIn > 0f) {
                timeBeforeWhiteFadeIn -= Time.deltaTime;
            } else {
                // The flags make each fade step fire once, since the timers stay at or below zero
                // on later frames.
                if (!whiteFadedIn) {
                    whiteFadedIn = true;

                    if (Stage0506.instance) {
                        Stage0506.instance.WhiteFadeIn();
                    }
                }

                // This timer only counts once the fade-in timer has run out, so the fade-out comes
                // 6 s after death.
                if (timeBeforeWhiteFadeOut > 0f) {
                    timeBeforeWhiteFadeOut -= Time.deltaTime;
                } else {
                    if (!whiteFadedOut) {
                        whiteFadedOut = true;

                        CameraFollow.Shake(0.5f);

                        if (healthBar) {
                            healthBar.Hide(1f, false);
                        }

                        if (Stage0506.instance) {
                            Stage0506.instance.WhiteFadeOut();
                        }

                        if (Music.instance && Music.instance.IsPlaying()) {
                            Music.instance.FadeOut(2f);
                        }

                        if (UserInterface.instance) {
                            UserInterface.instance.InstantiateSummary(2f);
                        }

                        if (screenExplosionSpawner) {
                            screenExplosionSpawner.gameObject.SetActive(false);
                        }

                        SteamAchievements.TriggerAchievement1(5);

                        // Final step of the death sequence; Die left the object alive until here.
                        Destroy(gameObject);
                    }
                }
            }
        }

        // Outside Idle and Attack02 the bob amplitude eases back toward 0.5 at 1 per second.
        if (state != State.Idle && state != State.Attack02) {
            if (state == State.Idle || state == State.Attack02) {
                headSinAmplitude = UnityEngine.Mathf.MoveTowards(headSinAmplitude, 0f, 0.25f * Time.deltaTime);
            } else {
                headSinAmplitude = Mathf.MoveTowards(headSinAmplitude, 0.5f, 1f * Time.deltaTime);
            }            
        }

        // The phase wraps after one period to keep it small; the head sits at headPositionOffset
        // plus sin(phase) times amplitude on the y axis.
        headSin += headSinSpeed * Time.deltaTime;
        if (headSin > headSinPeriod) {
            headSin -= headSinPeriod;
        }

        head.transform.localPosition = headPositionOffset + new Vector3(0f, Mathf.Sin(headSin) * headSinAmplitude, 0f);
    }

    /// <summary>
    /// Turns toward the target until zRotation equals it exactly, then waits timeLeftBeforeShoot,
    /// fires once (the shoot flag blocks repeats on later frames), waits timeLeftAfterShoot and
    /// moves to nextState, restoring all three values for the next stop.
    /// </summary>
    private void RotateCannon(float targetZRotation, State nextState) {
        if (zRotation == targetZRotation) {
            if (timeLeftBeforeShoot > 0f) {
                timeLeftBeforeShoot -= Time.deltaTime;
            } else {
                if (shoot) {
                    shoot = false;

                    Shoot();
                }

                if (timeLeftAfterShoot > 0f) {
                    timeLeftAfterShoot -= Time.deltaTime;
                } else {
                    state = nextState;

                    shoot = true;
                    timeLeftBeforeShoot = timeBeforeShoot;
                    timeLeftAfterShoot = timeAfterShoot;
                }
            }
        } else {
            RotateCannon(targetZRotation);
        }
        
    }

    /// <summary>
    /// zRotation advances at rotateSpeed degrees per second, while the cannon transform follows it
    /// by at most 1 degree per frame.
    /// </summary>
    private void RotateCannon(float targetZRotation) {
        zRotation = Mathf.MoveTowards(zRotation, targetZRotation, rotateSpeed * Time.deltaTime);

        cannon.rotation = Quaternion.RotateTowards(cannon.rotation, Quaternion.Euler(0f, 0f, zRotation), 1f);
    }

    private void Shoot() {
        if (enemyBulletPrefab) {
            EnemyBullet newEnemyBullet = Instantiate(enemyBulletPrefab, bulletSpawnPosition.position, Quaternion.identity);
            // The direction is the right axis rotated by the cannon's current rotation; the boss's
            // local scale is passed along as given.
            newEnemyBullet.SetBulletDirection(cannon.rotation * Vector2.right, transform.localScale);

            // The quaternion's z component is zero only when there is no z rotation, so the level
            // shot flies straight and angled shots fall.
            newEnemyBullet.useGravity = cannon.rotation.z == 0f ? false : true;            

            if (enemyBulletFire) {
                enemyBulletFire.ChangeAnimationClip(0, -1);
            }
            
            PlayCannonShotSound();
        }        
    }

    /// <summary>
    /// Ends Attack02: turns off the animator and restarts the volley with a 0.5 s first wait,
    /// unless death has already taken over.
    /// </summary>
    private void FinishAttack02() {
        EnableDisableAnimator(false);

        if (state != State.Die) {
            state = State.Attack01Degrees0;
        
            timeLeftBeforeShoot = 0.5f;

            if ((healthCount / maxHealthCount) <= 0.5f) {  // is half health or below
                rotateSpeed = 32f;

                // Range(0, 12) yields 0 to 11, and each branch takes two values, so each of the
                // six orders of the three angle bands has a 1 in 6 chance. For example, rand 3
                // gives stops in band order 3, 1, 2.
                int rand = Random.Range(0, 12);
                if (rand == 0 || rand == 5) {
                    rotateAngle1 = GetAngle1();
                    rotateAngle2 = GetAngle2();
                    rotateAngle3 = GetAngle3();
                } else if (rand == 1 || rand == 6) {
                    rotateAngle1 = GetAngle1();
                    rotateAngle3 = GetAngle2();
                    rotateAngle2 = GetAngle3();
                } else if (rand == 2 || rand == 7) {
                    rotateAngle2 = GetAngle1();
                    rotateAngle1 = GetAngle2();
                    rotateAngle3 = GetAngle3();
                } else if (rand == 3 || rand == 8) {
                    rotateAngle2 = GetAngle1();
                    rotateAngle3 = GetAngle2();
                    rotateAngle1 = GetAngle3();
                } else if (rand == 4 || rand == 9) {
                    rotateAngle3 = GetAngle1();
                    rotateAngle1 = GetAngle2();
                    rotateAngle2 = GetAngle3();
                } else {
                    rotateAngle3 = GetAngle1();
                    rotateAngle2 = GetAngle2();
                    rotateAngle1 = GetAngle3();
                }
            }
        }
    }

    /// <summary>
    /// Three adjacent 15-degree bands, 0–15, 15–30 and 30–45, one per volley stop.
    /// </summary>
    private float GetAngle1() {
        return Random.Range(0f, 15f);
    }

    private float GetAngle2() {
        return Random.Range(15f, 30f);
    }

    private float GetAngle3() {
        return Random.Range(30f, 45f);
    }

    private void EnableDisableAnimator(bool value) {
        if (animator) {
            animator.enabled = value;
        }
    }

    /// <summary>
    /// After the base hit the bar is refreshed; a killing Special attack also triggers an
    /// achievement.
    /// </summary>
    public override void Hit(PlayerHit playerHit) {
        base.Hit(playerHit);

        if (healthBar) {
            healthBar.SetHealth(healthCount / maxHealthCount, false);
        }

        if (healthCount <= 0f) {
            if (playerHit.attackType == PlayerHit.AttackType.Special) {
                SteamAchievements.TriggerAchievement0(2);
            }
        }
    }

    public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber) {
        // Keeps the boss object alive so Update can play out the Die sequence and destroy it
        // itself.
        enemyDeathArgs.destroyGameObject = false;
        base.Die(enemyDeathArgs, playerNumber);

        state = State.Die;
                
        if (bossExplosionSpawner16x16) {
            bossExplosionSpawner16x16.gameObject.SetActive(true);
        }

        if (bossExplosionSpawner32x32) {
            bossExplosionSpawner32x32.gameObject.SetActive(true);
        }

        if (screenExplosionSpawner) {
            screenExplosionSpawner.gameObject.SetActive(true);
        }

        // Every EnemyBullet in the scene, not only this boss's, is replaced by an explosion.
        EnemyBullet[] enemyBullets = FindObjectsOfType<EnemyBullet>();
        foreach (EnemyBullet enemyBullet in enemyBullets) {
            if (enemyBullet) {
                Instantiate(explosion01Prefab, enemyBullet.transform.position, Quaternion.identity);
                Destroy(enemyBullet.gameObject);
            }
        }

        // Colliders go off so the dying boss takes no further hits.
        EnableDisableColliders(false);
    }

    private void EnableDisableColliders(bool value) {
        foreach (Collider2D collider in colliders) {
            collider.enabled = value;
        }
    }

    /// <summary>
    /// Sets off every Explosion component found under the hand transform.
    /// </summary>
    private void DestroyExplosions() {
        Explosion[] explosions = handTransform.GetComponentsInChildren<Explosion>();
        foreach (Explosion explosion in explosions) {
            explosion.Explode();
        }
    }

    private void PlayCannonShotSound() {
        if (sfxrSynthController) {
            sfxrSynthController.PlayAudioClip("CannonShot");
        }
    }

    private void PlayAttack02Sound() {
        if (sfxrSynthController) {
            sfxrSynthController.PlayAudioClip("Attack02");
        }
    }
}
