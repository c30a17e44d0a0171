/*
 * Runs the boss as a state machine in Update. After a timed arrival it repeats a loop: a bullet
 * burst, a walk and jump across the arena, a three-grenade volley, a hop back inward, opening the
 * Attack03 doors, and a walk back to one end. currentSide mirrors the route on each loop. Each
 * state only sets input, facing and timers; the shared tail of Update turns input and gravity into
 * velocity, moves through Controller2D, reads collisions into grounded and picks the animation
 * clip. Die keeps the object alive so Update's dead branch can run explosions, the white fade and
 * the summary before Destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss04 : Enemy
{

    /// <summary>
    /// Set in Awake and read by the grenade and rock scripts, which ask it whether the boss is
    /// alive and which doors to close.
    /// </summary>
    public static Boss04 instance;

    /// <summary>
    /// Names the end of the arena where the next Attack01 happens; GoToAttack03 flips it, so each
    /// loop runs mirrored from the one before.
    /// </summary>
    public enum CurrentSide
    {
        Left,
        Right
    }

    /// <summary>
    /// Arrive runs once; Attack01 through GoToStart then repeat, with GoToStart leading back to
    /// Attack01.
    /// </summary>
    public enum State
    {
        Arrive,
        Attack01,
        GoToAttack02,
        Attack02,
        GoToAttack03,
        Attack03,
        PosAttack03,
        GoToStart
    }

    [Header("Boss 04")]
    public State state;
    public HealthBar healthBar;
    public MyAnimator myAnimator;
    public CurrentSide currentSide = CurrentSide.Right;
    /// <summary>
    /// Horizontal speed in units per second; CalculateVelocity multiplies it by input.x every
    /// frame.
    /// </summary>
    public float moveSpeed = 4f;

    [Header("Movement Control")]
    public Controller2D controller;

    [Header("Jump & Fall Control")]
    public float maxJumpHeight = 4f;
    public float minJumpHeight = 1f;
    /// <summary>
    /// Together with maxJumpHeight this fixes gravity and the jump speed in Start; see the worked
    /// numbers there.
    /// </summary>
    public float timeToJumpApex = 0.4f;
    /// <summary>
    /// Floor for velocity.y; once reached, MoveVertically holds velocity.y there instead of adding
    /// gravity.
    /// </summary>
    public float maxFallSpeed = -62.5f;

    /// <summary>
    /// arriveTime counts down in place and nothing resets it, so the arrival phase happens once per
    /// boss.
    /// </summary>
    [Header("Arrive Settings")]
    float arriveTime = 5f;

    // Attack 01
    [Header("Attack 01 Settings")]
    float timeBeforeAttack01 = 0.5f;
    /// <summary>
    /// Each phase keeps a fixed duration plus a countdown; entering the phase copies the duration
    /// into the countdown, and only the countdowns change.
    /// </summary>
    float timeLeftBeforeAttack01;
    float timeBetweenAttack01Shots = 0.1f;
    /// <summary>
    /// Reloaded by adding the gap rather than assigning it, so time overshot on the firing frame
    /// carries into the next gap and shots keep an average spacing of 0.1 s.
    /// </summary>
    float timeForNextAttack01Shot;
    int shotsPerAttack01 = 8;
    int attack01ShotsLeft;
    float timeAfterAttack01 = 1f;
    float timeLeftAfterAttack01;
    public EnemyBullet enemyBulletAttack01Prefab;
    /// <summary>
    /// Offsets are given for facing right; the attack mirrors x by the sign of localScale.x at
    /// spawn time.
    /// </summary>
    public Vector2 bulletAttack01SpawnPositionOffset;
    /// <summary>
    /// Zero or less keeps the prefab's own damage (see Attack01).
    /// </summary>
    public float bulletAttack01Damage;

    // Attack 02
    [Header("Attack 02 Settings")]
    float timeBeforeAttack02 = 0.5f;
    float timeLeftBeforeAttack02;
    float timeBetweenAttack02Shots = 0.5f;
    float timeForNextAttack02Shot;
    /// <summary>
    /// Attack02 reads the remaining count (3, 2, 1) to choose each grenade's speed; for any other
    /// count it does not call SetBulletDirection, so the grenade keeps its own defaults.
    /// </summary>
    int shotsPerAttack02 = 3;
    int attack02ShotsLeft;
    float timeAfterAttack02 = 1f;
    float timeLeftAfterAttack02; 
    public Boss04Attack02Grenade boss04Attack02GrenadePrefab;
    public Vector2 bulletAttack02SpawnPositionOffset;
    public float bulletAttack02Damage;

    // Attack 03
    [Header("Attack 03 Settings")]
    public List<Boss04Attack03Door> boss04Attack03Doors = new List<Boss04Attack03Door>();
    float timeBeforeAttack03 = 1f;
    float timeLeftBeforeAttack03;
    float timeIdleOnPosAttack03 = 2f;
    float timeLeftIdleOnPosAttack03;

    [Header("Bullet Capsule Settings")] 
    public ExplosionFragment bulletCapsulePrefab;
    public Vector2 bulletCapsuleAttack01SpawnPositionOffset;
    public Vector2 bulletCapsuleAttack02SpawnPositionOffset;

    /// <summary>
    /// True between a traversal's jump and its stopping check, so each GoTo state jumps once and
    /// only then looks for its stopping x.
    /// </summary>
    bool jumped;
    /// <summary>
    /// Cleared each frame before the move and set again only by a downward collision, so the state
    /// logic always sees the previous frame's ground contact.
    /// </summary>
    bool grounded;
    /// <summary>
    /// Previous frame's grounded, kept so the landing sound plays once per touchdown.
    /// </summary>
    bool groundedOld;
    float gravity;
    float maxJumpVelocity;
    float minJumpVelocity;
    /// <summary>
    /// Only x is used: -1, 0 or 1 as the walking direction chosen by the states.
    /// </summary>
    Vector2 input;
    Vector2 velocity;
    /// <summary>
    /// One-frame request to drop through a platform, raised when PosAttack03 ends.
    /// </summary>
    bool passThroughPlatform;

    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;

    [Header("Death Weapon")]
    public Boss04DeathWeapon boss04DeathWeaponPrefab;

    [Header("Explosion Spawners")]
    public ExplosionSpawner bossExplosionSpawner16x16;
    public ExplosionSpawner bossExplosionSpawner32x32;
    public ExplosionSpawner screenExplosionSpawner;

    [Header("Explosion Sound Settings")] 
    public float timeBetweenExplosionSounds = 0.125f;
    /// <summary>
    /// Accumulator for the death explosion sounds, reloaded by adding the gap like the shot timers.
    /// </summary>
    float timeForNextExplosionSound;
    /// <summary>
    /// The fade-out countdown starts only after the fade-in delay runs out, so teardown comes about
    /// 2 + 4 = 6 s after death.
    /// </summary>
    float timeBeforeWhiteFadeIn = 2f;
    float timeBeforeWhiteFadeOut = 4f;
    bool whiteFadedIn;
    bool whiteFadedOut;

    void Awake()
    {
        // Each Boss04 that wakes overwrites the static reference.
        instance = this;
        // This Awake hides Enemy's, which counts the enemy that OnDestroy uncounts.
        enemyCount++;
    }

    public override void Start()
    {
        base.Start();

        // With the defaults: gravity = -(2·4)/0.4² = -50, maxJumpVelocity = 50·0.4 = 20, and the
        // peak is 20²/(2·50) = 4 units, reached after 0.4 s; minJumpVelocity = √(2·50·1) = 10.
        gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        minJumpVelocity = Mathf.Sqrt(2f * Mathf.Abs(gravity) * minJumpHeight);

        // Replaces the inspector list with every door in the scene, so OpenDoors and the rock's
        // closing both act on all placed doors.
        boss04Attack03Doors = new List<Boss04Attack03Door>(FindObjectsOfType<Boss04Attack03Door>());
    }

    void Update()
    {
        // A dead boss skips all movement and runs only the timed death sequence in the else
        // branch.
        if (isAlive)
        {
            if (state == State.Arrive)
            {
                // Held false on every arrival frame so the boss takes no damage while entering.
                canHurt = false;

                if (arriveTime > 0f)
                {
                    arriveTime -= Time.deltaTime;
                }
                else
                {
                    // Entering Attack01 resets all three of its counters; GoToStart repeats the
                    // same resets, and any new way into Attack01 must do so too.
                    state = State.Attack01;
                    timeLeftBeforeAttack01 = timeBeforeAttack01;
                    attack01ShotsLeft = shotsPerAttack01;
                    timeLeftAfterAttack01 = timeAfterAttack01;
                    canHurt = true;

                    // Health Bar
                    if (healthBar)
                    {
                        healthBar.enabled = true;
                        // Shows the fraction of health left.
                        healthBar.SetHealth(healthCount / maxHealthCount);
                        healthBar.Show();
                    }

                    // Music
                    Music.instance.Play(Music.AudioClipType.BossFight, true);
                }
            }
            else if (state == State.Attack01)
            {
                // A burst has three stages: wait timeLeftBeforeAttack01, fire whenever the shot
                // timer runs out, then spend timeLeftAfterAttack01. The count goes from 8 to 0
                // over eight firings; after that each frame fires nothing and only runs down the
                // after-delay.
                if (timeLeftBeforeAttack01 > 0)
                {
                    timeLeftBeforeAttack01 -= Time.deltaTime;
                }
                else if (timeForNextAttack01Shot > 0)
                {
                    timeForNextAttack01Shot -= Time.deltaTime;
                }
                else
                {
                    if (attack01ShotsLeft > 0)
                    {
                        Attack01();
                    }

                    // Decremented on every frame that reaches this branch, fired or not; after the
                    // burst only whether it is above zero matters.
                    attack01ShotsLeft--;

                    if (attack01ShotsLeft > 0)
                    {
                        timeForNextAttack01Shot += timeBetweenAttack01Shots;
                    }
                    else
                    {
                        if (timeLeftAfterAttack01 > 0)
                        {
                            timeLeftAfterAttack01 -= Time.deltaTime;
                        }
                        else
                        {
                            // Leaves Attack02's counters untouched; the walking state resets them
                            // when it arrives.
                            state = State.GoToAttack02;
                        }
                    }
                }
            }
            else if (state == State.GoToAttack02)
            {
                // From the left end: walk right, jump once x reaches 5, and after landing stop at
                // x ≥ 9.5 facing left, ready to throw grenades back across.
                if (currentSide == CurrentSide.Left)
                {
                    input = Vector2.right;

                    // Both the jump and the stop wait for last frame's ground contact, so neither
                    // happens mid-air.
                    if (grounded)
                    {
                        if (jumped)
                        {
                            if (transform.position.x >= 9.5f)
                            {
                                input = Vector2.zero;
                                // Facing is set here because the generic facing code below only
                                // acts while input.x is nonzero.
                                transform.localScale = new Vector3(-1, 1, 1);
                                myAnimator.ChangeAnimationClip(0);
                                state = State.Attack02;
                                timeLeftBeforeAttack02 = timeBeforeAttack02;
                                attack02ShotsLeft = shotsPerAttack02;
                                timeLeftAfterAttack02 = timeAfterAttack02;
                                // Cleared so the next GoTo state starts with its own jump.
                                jumped = false;
                            }
                        }
                        else
                        {
                            if (transform.position.x >= 5f)
                            {
                                Jump();
                                jumped = true;
                            }
                        }
                    }
                }
                else if (currentSide == CurrentSide.Right)
                {
                    // Mirror of the Left branch: walk left, jump at x ≤ -5, stop after landing at
                    // x ≤ -9.5 facing right.
                    input = Vector2.left;

                    if (grounded)
                    {
                        if (jumped)
                        {
                            if (transform.position.x <= -9.5f)
                            {
                                input = Vector2.zero;
                                transform.localScale = new Vector3(1, 1, 1);
                                myAnimator.ChangeAnimationClip(0);
                                state = State.Attack02;
                                timeLeftBeforeAttack02 = timeBeforeAttack02;
                                attack02ShotsLeft = shotsPerAttack02;
                                timeLeftAfterAttack02 = timeAfterAttack02;
                                jumped = false;
                            }
                        }
                        else
                        {
                            if (transform.position.x <= -5f)
                            {
                                Jump();
                                jumped = true;
                            }
                        }
                    }
                }
            }
            else if (state == State.Attack02)
            {
                // Same three-stage timing as Attack01: wait 0.5 s, throw grenades 0.5 s apart,
                // then wait 1 s.
                if (timeLeftBeforeAttack02 > 0)
                {
                    timeLeftBeforeAttack02 -= Time.deltaTime;
                }
                else if (timeForNextAttack02Shot > 0)
                {
                    timeForNextAttack02Shot -= Time.deltaTime;
                }
                else
                {
                    if (attack02ShotsLeft > 0)
                    {
                        // Called before the decrement, so Attack02 sees 3, 2 and 1 for the three
                        // grenades.
                        Attack02();
                    }

                    attack02ShotsLeft--;

                    if (attack02ShotsLeft > 0)
                    {
                        timeForNextAttack02Shot += timeBetweenAttack02Shots;
                    }
                    else
                    {
                        if (timeLeftAfterAttack02 > 0)
                        {
                            timeLeftAfterAttack02 -= Time.deltaTime;
                        }
                        else
                        {
                            // GoToAttack03 sets Attack03's countdown when it arrives.
                            state = State.GoToAttack03;
                        }
                    }
                }
            }
            else if (state == State.GoToAttack03)
            {
                // From the right end: walk left. The jump comes at once because x ≤ 9.5 already
                // holds there; after landing, stop at x ≤ 4.5 facing left.
                if (currentSide == CurrentSide.Left)
                {
                    input = Vector2.left;

                    if (grounded)
                    {
                        if (jumped)
                        {
                            if (transform.position.x <= 4.5f)
                            {
                                input = Vector2.zero;
                                transform.localScale = new Vector3(-1, 1, 1);
                                myAnimator.ChangeAnimationClip(0);
                                // With currentSide flipped, GoToStart walks to the right end, so
                                // the next loop starts at the opposite end from this one.
                                currentSide = CurrentSide.Right;
                                state = State.Attack03;
                                jumped = false;
                                timeLeftBeforeAttack03 = timeBeforeAttack03;
                            }
                        }
                        else
                        {
                            if (transform.position.x <= 9.5f)
                            {
                                Jump();
                                jumped = true;
                            }
                        }
                    }
                }
                else if (currentSide == CurrentSide.Right)
                {
                    // Mirror: walk right from the left end, jump at x ≥ -9.5, stop after landing
                    // at x ≥ -4.5 facing right.
                    input = Vector2.right;

                    if (grounded)
                    {
                        if (jumped)
                        {
                            if (transform.position.x >= -4.5f)
                            {
                                input = Vector2.zero;
                                transform.localScale = new Vector3(1, 1, 1);
                                myAnimator.ChangeAnimationClip(0);
                                currentSide = CurrentSide.Left;
                                state = State.Attack03;
                                jumped = false;
                                timeLeftBeforeAttack03 = timeBeforeAttack03;
                            }
                        }
                        else
                        {
                            if (transform.position.x >= -9.5f)
                            {
                                Jump();
                                jumped = true;
                            }
                        } 
                    }
                }
            }
            else if (state == State.Attack03)
            {
                if (timeLeftBeforeAttack03 > 0)
                {
                    timeLeftBeforeAttack03 -= Time.deltaTime;
                }
                else
                {
                    // The rest of this attack is driven by the doors, not the boss: each opened
                    // door activates the rock, and the rock closes the doors when it stops.
                    myAnimator.ChangeAnimationClip("Attack 03");
                    if (sfxrSynthController)
                        sfxrSynthController.PlayAudioClip("Attack03");

                    OpenDoors();

                    state = State.PosAttack03;
                    // The boss then stands for 2 s before heading back.
                    timeLeftIdleOnPosAttack03 = timeIdleOnPosAttack03;
                }
            }
            else if (state == State.PosAttack03)
            {
                if (timeLeftIdleOnPosAttack03 > 0)
                {
                    timeLeftIdleOnPosAttack03 -= Time.deltaTime;
                }
                else
                {
                    // The drop happens in this same frame's move; input is still zero from
                    // GoToAttack03, so the boss falls straight down.
                    state = State.GoToStart;

                    passThroughPlatform = true;
                }
            }
            else if (state == State.GoToStart)
            {
                if (currentSide == CurrentSide.Left)
                {
                    // Input is set only while grounded, so after dropping the boss starts walking
                    // only once it lands.
                    if (grounded)
                    {
                        input = Vector2.left;
                        // Reaching the left end restarts the burst with fresh counters;
                        // currentSide is already Left, and reassigning it keeps it that way.
                        if (transform.position.x <= -9.5f)
                        {
                            input = Vector2.zero;
                            transform.localScale = new Vector3(1, 1, 1);
                            myAnimator.ChangeAnimationClip(0);
                            state = State.Attack01;
                            timeLeftBeforeAttack01 = timeBeforeAttack01;
                            attack01ShotsLeft = shotsPerAttack01;
                            timeLeftAfterAttack01 = timeAfterAttack01;
                            currentSide = CurrentSide.Left;
                        }
                    }
                }
                else if (currentSide == CurrentSide.Right)
                {
                    if (grounded)
                    {
                        input = Vector2.right;
                        if (transform.position.x >= 9.5f)
                        {
                            input = Vector2.zero;
                            transform.localScale = new Vector3(-1, 1, 1);
                            myAnimator.ChangeAnimationClip(0);
                            state = State.Attack01;
                            timeLeftBeforeAttack01 = timeBeforeAttack01;
                            attack01ShotsLeft = shotsPerAttack01;
                            timeLeftAfterAttack01 = timeAfterAttack01;
                            currentSide = CurrentSide.Right;
                        }
                    }
                }
            }

            // The collision check below sets this again, so Jump and the state logic read the
            // previous frame's value.
            grounded = false;

            // velocity.x comes only from input each frame; velocity.y carries over between frames.
            CalculateVelocity();

            // Gravity is applied in two half-steps around the move, each adding gravity·Δt/2; with
            // gravity -50 at 60 fps each half-step adds about -0.42.
            MoveVertically();

            if (passThroughPlatform)
            {
                passThroughPlatform = false;
                // Uses the controller's pass-through call with a downward direction, for this
                // single frame only.
                controller.Move(velocity * Time.deltaTime, Vector2.down, true);
            }
            else
            {
                // While arriving above y = -3, raw Translate moves the boss and ignores
                // collisions, so it can descend into the arena; below that the controller takes
                // over and can land it.
                if (state == State.Arrive && transform.position.y > -3f)
                {
                    transform.Translate(velocity * Time.deltaTime);
                }
                else
                {
                    controller.Move(velocity * Time.deltaTime);
                }
            }
            MoveVertically();

            // A wall hit stops horizontal motion for the rest of the frame; next frame
            // CalculateVelocity rebuilds it from input.
            if (controller.collisions.left || controller.collisions.right)
            {
                velocity.x = 0f;
            }

            // Ceiling and floor contact both zero vertical speed, but only the floor counts as
            // grounded.
            if (controller.collisions.above || controller.collisions.below)
            {
                grounded = controller.collisions.below;
                velocity.y = 0f;
            }

            // The landing sound plays only on the frame grounded turns from false to true.
            if (!groundedOld && grounded)
            {
                if (sfxrSynthController)
                    sfxrSynthController.PlayAudioClip("Land");
            }
            groundedOld = grounded;

            // A nonzero input sets the facing by its sign and keeps the scale's magnitude; with
            // zero input the facing chosen by the states stays.
            if (input.x != 0)
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * Mathf.Sign(input.x), transform.localScale.y, transform.localScale.z);
            }

            // Attack01, Attack02 and PosAttack03 keep their own clips. Elsewhere clip 0 shows when
            // grounded and still, 2 when walking and 1 in the air.
            if ((state != State.Attack01) && (state != State.Attack02) && (state != State.PosAttack03))
            {
                if (grounded)
                {
                    if (input.x == 0)
                    {
                        myAnimator.ChangeAnimationClip(0);
                    }
                    else
                    {
                        myAnimator.ChangeAnimationClip(2);
                    }
                }
                else
                {
                    myAnimator.ChangeAnimationClip(1);
                }
            }
        }
        else
        {
            // Death timing: the white fade-in comes 2 s after death, then 4 s later the fade-out
            // and teardown.
            if (timeBeforeWhiteFadeIn > 0)
            {
                timeBeforeWhiteFadeIn -= Time.deltaTime;
            }
            else
            {
                if (whiteFadedIn == false)
                {
                    // The flag makes the fade-in request happen once.
                    whiteFadedIn = true;

                    if (Stage0406.instance)
                        Stage0406.instance.WhiteFadeIn();
                }

                if (timeBeforeWhiteFadeOut > 0)
                {
                    timeBeforeWhiteFadeOut -= Time.deltaTime;
                }
                else
                {
                    if (whiteFadedOut == false)
                    {
                        // This block runs once. Destroy removes the object at the end of the
                        // frame, which also ends the explosion sound loop below.
                        whiteFadedOut = true;

                        // Screen Shake
                        CameraFollow.Shake(0.5f);

                        // Health Bar
                        if (healthBar)
                            healthBar.Hide(1f);

                        // White Fade Out
                        if (Stage0406.instance)
                            Stage0406.instance.WhiteFadeOut();

                        // Music
                        if (Music.instance != null && Music.instance.IsPlaying()) 
                            Music.instance.FadeOut(2f);

                        // Summary
                        if (UserInterface.instance)
                            UserInterface.instance.InstantiateSummary(2f);

                        // Turned off before the destroy; Die turned it on.
                        if (screenExplosionSpawner)
                            screenExplosionSpawner.gameObject.SetActive(false);

                        // Destroy
                        SteamAchievements.TriggerAchievement1(4);
                        Destroy(gameObject);
                    }
                }
            }

            // Runs on every dead frame alongside the fade timers: one shake and one short
            // explosion sound every 0.125 s.
            if (timeForNextExplosionSound > 0)
            {
                timeForNextExplosionSound -= Time.deltaTime;
            }
            else
            {
                // Adding keeps the overshoot, so the sounds hold their average spacing at any
                // frame rate.
                timeForNextExplosionSound += timeBetweenExplosionSounds;

                CameraFollow.Shake(0.35f);
                Sound.instance.PlayShortExplosion01Sound(true);
            }
        }
    }

    void CalculateVelocity()
    {
        // Input is -1, 0 or 1, giving -4, 0 or 4 units per second with the default moveSpeed.
        velocity.x = input.x * moveSpeed;
    }

    void MoveVertically()
    {
        // While above maxFallSpeed, one half-step is added, which may dip just past the cap; the
        // next call then sets velocity.y to maxFallSpeed.
        if (velocity.y > maxFallSpeed)
        {
            velocity.y += gravity * Time.deltaTime / 2f;
        }
        else
        {
            velocity.y = maxFallSpeed;
        }
    }
   
    void Jump()
    {
        // Relies on last frame's grounded; clearing it blocks a second jump in the same frame.
        if (grounded)
        {
            grounded = false;
            // Always the full jump: 20 units per second with the defaults.
            velocity.y = maxJumpVelocity;
          
            if (sfxrSynthController)
                sfxrSynthController.PlayAudioClip("Jump");
        }
    }

    void Attack01()
    {
        myAnimator.ChangeAnimationClip(3, 0);

        if (enemyBulletAttack01Prefab)
        {
            Vector2 spawnPositionOffset = bulletAttack01SpawnPositionOffset;
            // localScale.x is ±1 here, so the offset's x is mirrored to the side the boss faces.
            spawnPositionOffset.x *= Mathf.Sign(transform.localScale.x);

            Vector2 bulletCapsuleSpawnPositionOffset = bulletCapsuleAttack01SpawnPositionOffset;
            bulletCapsuleSpawnPositionOffset.x *= Mathf.Sign(transform.localScale.x);

            // Bullet
            EnemyBullet enemyBullet = Instantiate(enemyBulletAttack01Prefab, transform.position + (Vector3)(spawnPositionOffset), Quaternion.identity);
            // The bullet flies straight left or right along the facing.
            enemyBullet.SetBulletDirection(Vector2.right * transform.localScale.x, transform.localScale);
            // Zero or negative configured damage keeps whatever damage the prefab carries.
            enemyBullet.damage = bulletAttack01Damage > 0f ? bulletAttack01Damage : enemyBullet.damage;

            // Bullet Capsule
            Instantiate(bulletCapsulePrefab, transform.position + (Vector3)(bulletCapsuleSpawnPositionOffset), Quaternion.identity);

            // The sound plays only when the prefab exists, like the rest of the attack.
            if (sfxrSynthController)
                sfxrSynthController.PlayAudioClip("Attack01");
        }
    }

    void Attack02()
    {
        myAnimator.ChangeAnimationClip(4, 0);

        if (boss04Attack02GrenadePrefab)
        {
            Vector2 spawnPositionOffset = bulletAttack02SpawnPositionOffset;
            spawnPositionOffset.x *= Mathf.Sign(transform.localScale.x);

            Vector2 bulletCapsuleSpawnPositionOffset = bulletCapsuleAttack02SpawnPositionOffset;
            bulletCapsuleSpawnPositionOffset.x *= Mathf.Sign(transform.localScale.x);

            // Bullet
            Boss04Attack02Grenade grenade = Instantiate(boss04Attack02GrenadePrefab, transform.position + (Vector3)(spawnPositionOffset), Quaternion.identity);

            // Speeds are 8, 12 and 16 for the first, second and third grenade. Up plus facing,
            // normalized, is about (±0.707, 0.707), so the first grenade starts near 5.66 units/s
            // both across and up.
            if (attack02ShotsLeft == 3)
            {
                grenade.SetBulletDirection(8f, (Vector2.up + new Vector2(transform.localScale.x, 0f)).normalized);
            }
            else if (attack02ShotsLeft == 2)
            {
                grenade.SetBulletDirection(12f, (Vector2.up + new Vector2(transform.localScale.x, 0f)).normalized);
            }
            else if (attack02ShotsLeft == 1)
            {
                grenade.SetBulletDirection(16f, (Vector2.up + new Vector2(transform.localScale.x, 0f)).normalized);
            }

            // Bullet Capsule
            Instantiate(bulletCapsulePrefab, transform.position + (Vector3)(bulletCapsuleSpawnPositionOffset), Quaternion.identity);

            if (sfxrSynthController)
                sfxrSynthController.PlayAudioClip("Attack02");
        }
    }

    void OpenDoors()
    {
        // Each door moves on its own and activates the rock when it reaches the top; several doors
        // activating it only set the same flag.
        foreach (Boss04Attack03Door boss04Attack03Door in boss04Attack03Doors)
        {
            boss04Attack03Door.Open();
        }
    }

    public override void Hit(PlayerHit playerHit)
    {
        // The bar is refreshed after base.Hit, so it shows the health left after this hit.
        base.Hit(playerHit);

        // Health Bar
        if (healthBar)
            healthBar.SetHealth(healthCount / maxHealthCount);

        // Achievement
        if (healthCount <= 0f && playerHit.attackType == PlayerHit.AttackType.Special)
        {
            // Granted only when this hit leaves health at zero or below and was a Special attack.
            SteamAchievements.TriggerAchievement0(2);
        }
    }

    public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
    {
        // Set before base.Die so the object survives; Update's dead branch destroys it after the
        // death sequence.
        enemyDeathArgs.destroyGameObject = false;

        base.Die(enemyDeathArgs, playerNumber);

        if (myAnimator)
            myAnimator.ChangeAnimationClip("Death");

        // Death Weapon
        if (boss04DeathWeaponPrefab)
        {
            // Spawned 2.5 units above the boss and thrown up and forward along the facing at speed
            // 16.
            Boss04DeathWeapon boss04DeathWeapon = Instantiate(boss04DeathWeaponPrefab, transform.position + (Vector3.up * 2.5f), Quaternion.identity);
            boss04DeathWeapon.SetBulletDirection(16f, (Vector2.up + new Vector2(transform.localScale.x, 0f)).normalized);
        }

        // Disable Collider
        GetComponent<BoxCollider2D>().enabled = false;

        // Boss04Attack02Grenades Detonate
        Boss04Attack02Grenade[] boss04Attack02Grenades = FindObjectsOfType<Boss04Attack02Grenade>();
        // Grenades still in flight explode now; Explode picks its prefab from
        // Boss04.instance.isAlive.
        foreach (Boss04Attack02Grenade boss04Attack02Grenade in boss04Attack02Grenades)
        {
            boss04Attack02Grenade.Explode();
        }

        // Rock Collider
        Boss04Attack03Rock boss04Attack03Rock = FindObjectOfType<Boss04Attack03Rock>();
        // Turns off the rock's circle collider while the death sequence plays.
        if (boss04Attack03Rock)
            boss04Attack03Rock.DisableCollider();

        // Explosions
        if (bossExplosionSpawner16x16)
            bossExplosionSpawner16x16.gameObject.SetActive(true);
        if (bossExplosionSpawner32x32)
            bossExplosionSpawner32x32.gameObject.SetActive(true);
        // The screen spawner stays on until the dead branch turns it off just before Destroy.
        if (screenExplosionSpawner)
            screenExplosionSpawner.gameObject.SetActive(true);
    }

    void PlayFootstepSound()
    {
        // Plays only when the Sound singleton and its footstep synth both exist.
        if (Sound.instance && Sound.instance.sfxrFootstepSounds)
            Sound.instance.sfxrFootstepSounds.PlayAudioClip("Footstep02");
    }
}
