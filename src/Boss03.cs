/*
 * Runs a boss fight as a small state machine. Start hides the sprite and disables its colliders.
 * Update fades the boss in during Arrive, then enables hits, the health bar and boss music, and
 * turns on the dripping goo object after a delay. Hit updates the health bar and, once health
 * drops below half, switches every registered arm into phase two. Die keeps the object alive and
 * disables its colliders, then starts explosions and a sprite shake. The FadeOut branch of Update
 * ends the stage and destroys the boss.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss03 : Enemy
{
    public enum State
    {
        Arrive,
        Idle,
        FadeOut
    }

    public State state;

    /// <summary>
    /// These colliders are disabled in Start and Die and enabled only when the arrival completes,
    /// so the boss cannot be hit while it is invisible or dying.
    /// </summary>
    public List<Collider2D> colliders = new List<Collider2D>();
    public Animator drippingGooAnimator;
    public MyAnimator myAnimator;
    public MoveTowards drippingGooPrefab;
    public Vector3 drippingGooSpawnPosition;
    public HealthBar healthBar;

    public float timeBeforeArrive = 4f;
    public float arriveSpeed = 0.5f;
    public float timeToEnableDrippingGoo = 4f;

    /// <summary>
    /// rendererColor carries the sprite colour whose alpha is written each frame. rendererAlpha is
    /// the smooth alpha, and the colour receives a snapped copy of it.
    /// </summary>
    private Color rendererColor;
    private float rendererAlpha;

    public List<Boss03Arm> boss03Arms = new List<Boss03Arm>();
    private bool armsNotified;

    /// <summary>
    /// Computed once in Start. For example, maxHealthCount 100 gives 50, and phase two starts when
    /// health falls below 50, not at exactly 50.
    /// </summary>
    private float halfMaxHealthCount;

    [Header("Shake Settings")]
    public float shakeFrequency = 30f;
    /// <summary>
    /// Set in Die to 1 / shakeFrequency, so the default 30 gives about 0.033 s between sprite
    /// offsets.
    /// </summary>
    private float timeBetweenShakes;
    private float timeForNextShake;
    public float maxShakeAmount;
    /// <summary>
    /// Starts at 0 and grows toward maxShakeAmount at 1/16 unit per second. Reaching a maximum of
    /// 0.5 therefore takes 8 seconds.
    /// </summary>
    private float shakeAmount;
    private bool shake;

    [Header("Explosion Sound Settings")]
    public float timeBetweenExplosionSounds = 0.125f;

    [Header("Explosion Spawners")]
    public ExplosionSpawner bossExplosionSpawner16x16;
    public ExplosionSpawner bossExplosionSpawner32x32;
    public ExplosionSpawner screenExplosionSpawner;

    private float timeForNextExplosionSound;

    /// <summary>
    /// Ensures WhiteFadeIn is called once, on the first fade-out frame where alpha is below 0.5.
    /// </summary>
    private bool whiteFaderEnabled;

    public override void Start()
    {
        base.Start();

        // The sprite starts fully transparent to match rendererAlpha's initial 0.
        rendererColor = spriteRenderer.color;
        rendererColor.a = 0f;
        spriteRenderer.color = rendererColor;

        foreach (Collider2D collider in colliders)
        {
            collider.enabled = false;
        }

        halfMaxHealthCount = maxHealthCount / 2f;

        // With defaults, the current track starts fading at 2 s over 4 s. The boss begins fading
        // in at 4 s and is fully visible at 6 s, when the boss music starts.
        Invoke("FadeOutMusic", 2f);
    }

    private void FadeOutMusic()
    {
        if (Music.instance && Music.instance.IsPlaying())
        {
            Music.instance.FadeOut(4f);
        }
    }

    private void Update()
    {
        if (state == State.Arrive)
        {
            // Reasserted every arrival frame so the boss takes no damage until fully visible.
            canHurt = false;

            if (timeBeforeArrive > 0f)
            {
                timeBeforeArrive -= Time.deltaTime;
            }
            else
            {
                // Exact equality is reliable because Mathf.MoveTowards returns the target exactly
                // once it is within one step.
                if (rendererAlpha == 1f)
                {
                    state = State.Idle;
                    canHurt = true;
                    foreach (Collider2D collider in colliders)
                    {
                        collider.enabled = true;
                    }

                    if (healthBar)
                    {
                        healthBar.enabled = true;
                        healthBar.SetHealth(healthCount / maxHealthCount, false);
                        healthBar.Show();
                    }

                    // This block runs on a single frame, because state leaves Arrive here. The
                    // music and the goo Invoke are therefore started only once.
                    Music.instance.Play(Music.AudioClipType.BossFight, true);

                    Invoke("EnableDrippingGoo", timeToEnableDrippingGoo);
                }
                else
                {
                    // Alpha rises at arriveSpeed per second, so the default 0.5 takes 2 s. The
                    // shown alpha goes through NearestPoint with a step of twice pixelSize, giving
                    // a stepped fade.
                    rendererAlpha = Mathf.MoveTowards(rendererAlpha, 1f, arriveSpeed * Time.deltaTime);
                    rendererColor.a = PixelArtUtils.NearestPoint(rendererAlpha, PixelArtUtils.pixelSize * 2f);
                    spriteRenderer.color = rendererColor;
                }
            }
        }
        else if (state == State.FadeOut)
        {
            // The fade-out ends here. State changes and the object is destroyed, so none of these
            // calls repeat.
            if (rendererAlpha == 0f)
            {
                state = State.Idle;
                CameraFollow.Shake(0.5f);

                if (healthBar)
                {
                    healthBar.Hide(1f, false);
                }

                if (Stage0306.instance)
                {
                    Stage0306.instance.WhiteFadeOut();
                }

                if (Music.instance && Music.instance.IsPlaying())
                {
                    Music.instance.FadeOut(2f);
                }

                if (UserInterface.instance)
                {
                    UserInterface.instance.InstantiateSummary(2f);
                }

                if (screenExplosionSpawner)
                {
                    screenExplosionSpawner.gameObject.SetActive(false);
                }

                SteamAchievements.TriggerAchievement1(3);

                Destroy(gameObject);
            }
            else
            {
                // At 0.125 per second, a full fade from 1 to 0 takes 8 s. The white fade-in starts
                // about 4 s in, when alpha crosses 0.5.
                rendererAlpha = Mathf.MoveTowards(rendererAlpha, 0f, 0.125f * Time.deltaTime);
                rendererColor.a = PixelArtUtils.NearestPoint(rendererAlpha, PixelArtUtils.pixelSize);
                spriteRenderer.color = rendererColor;

                if (rendererAlpha < 0.5f && !whiteFaderEnabled)
                {
                    whiteFaderEnabled = true;

                    if (Stage0306.instance)
                    {
                        Stage0306.instance.WhiteFadeIn();
                    }
                }
            }
        }

        // shake is only set in Die. Offsets are applied relative to the boss's own position, so
        // they do not accumulate across frames.
        if (shake)
        {
            if (timeForNextShake > 0f)
            {
                timeForNextShake -= Time.deltaTime;
            }
            else
            {
                // Adding the interval instead of resetting it keeps the average offset rate close
                // to shakeFrequency when frames are longer than the interval.
                timeForNextShake += timeBetweenShakes;
                spriteRenderer.transform.position = transform.position + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
            }

            shakeAmount = Mathf.MoveTowards(shakeAmount, maxShakeAmount, (Time.deltaTime / 16f));

            // Separate timer, starting at 0, so the first explosion sound and camera shake happen
            // on the first shaking frame and then every 0.125 s by default.
            if (timeForNextExplosionSound > 0f)
            {
                timeForNextExplosionSound -= Time.deltaTime;
            }
            else
            {
                timeForNextExplosionSound += timeBetweenExplosionSounds;

                CameraFollow.Shake(0.35f);
                Sound.instance.PlayShortExplosion01Sound(true);
            }
        }
    }

    private void EnableDrippingGoo()
    {
        if (drippingGooAnimator)
        {
            drippingGooAnimator.gameObject.SetActive(true);
        }
    }

    private void InstantiateDrippingGoo()
    {
        MoveTowards moveTowards = Instantiate(drippingGooPrefab, drippingGooSpawnPosition, Quaternion.identity);
        // Forces the target's x to the spawn x, keeping the goo's movement vertical.
        moveTowards.targetPosition.x = drippingGooSpawnPosition.x;
    }

    private void FadeOut()
    {
        state = State.FadeOut;
    }

    public override void Hit(PlayerHit playerHit)
    {
        base.Hit(playerHit);

        if (healthBar)
        {
            healthBar.SetHealth(healthCount / maxHealthCount, false);
        }

        // armsNotified makes the phase switch happen once, even though many later hits are also
        // below half.
        if (!armsNotified && healthCount < halfMaxHealthCount)
        {
            armsNotified = true;

            foreach (Boss03Arm boss03Arm in boss03Arms)
            {
                boss03Arm.phase02 = true;
            }
        }

        // Health is read after base.Hit, so this matches the special attack that deals the killing
        // blow.
        if (healthCount <= 0f && playerHit.attackType == PlayerHit.AttackType.Special)
        {
            SteamAchievements.TriggerAchievement0(2);
        }
    }

    public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
    {
        // Set before base.Die so the base death handling is asked not to destroy the boss. The
        // FadeOut branch of Update destroys it later.
        enemyDeathArgs.destroyGameObject = false;
        base.Die(enemyDeathArgs, playerNumber);

        foreach (Collider2D collider in colliders)
        {
            collider.enabled = false;
        }

        if (myAnimator)
        {
            myAnimator.ChangeAnimationClip("Dying");
        }

        Destroy(drippingGooAnimator.gameObject);

        // Arms are destroyed at the top of their next climb rather than immediately.
        foreach (Boss03Arm boss03Arm in boss03Arms)
        {
            boss03Arm.destroyOnReachTargetPosition = true;
            boss03Arm.EnableExplosionSpawner();
        }

        // Every mini frank in the scene is killed, awarding no score.
        foreach (Boss03MiniFrank boss03MiniFrank in FindObjectsOfType<Boss03MiniFrank>())
        {
            boss03MiniFrank.Die(new EnemyDeathArgs
            {
                countScore = false,
                destroyGameObject = true,
                enemyDeathType = EnemyDeathArgs.EnemyDeathType.Normal
            }, Player.PlayerNumber.None);
        }

        if (bossExplosionSpawner16x16)
        {
            bossExplosionSpawner16x16.gameObject.SetActive(true);
        }

        if (bossExplosionSpawner32x32)
        {
            bossExplosionSpawner32x32.gameObject.SetActive(true);
        }

        if (screenExplosionSpawner)
        {
            screenExplosionSpawner.gameObject.SetActive(true);
        }

        shake = true;
        // The shake begins one interval after death.
        timeBetweenShakes = 1f / shakeFrequency;
        timeForNextShake = timeBetweenShakes;
    }
}
