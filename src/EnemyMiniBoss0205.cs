/*
 * Runs a mini boss as a per-frame state machine in Update. It bobs in place on arrival, then
 * cycles through Idle and a timed single-shot attack. Next it jumps to a side wall to lob
 * grenades, hops back to fire triple-bullet volleys, and jumps across the arena before idling
 * again. Movement uses jump physics derived in Start and shared through velocity, input and the
 * grounded flags. Attacks aim and offset by the sign of localScale.x, which FlipX mirrors. Die
 * keeps the object alive so a looping explosion state plays before MiniBossDestroy removes it.
 */
using UnityEngine;

public class EnemyMiniBoss0205 : Enemy
{
    /// <summary>
    /// Update tests these in one if/else chain each frame. Arrive, ArriveB and Attack01 have no
    /// exit inside Update, so they move on only when state is set elsewhere, such as by
    /// SetStateIdle or SetStatePreAttack02.
    /// </summary>
    public enum State
    {
        Arrive,
        ArriveA,
        ArriveB,
        Idle,
        PreAttack01,
        Attack01,
        PreAttack02,
        Attack02,
        PreAttack03,
        Attack03,
        ChangingSideA,
        ChangingSideB,
        Death,
    }

    [Header("Mini Boss 02-05 Settings")]
    public State state;
    public HealthBar healthBar;
    public MyAnimator myAnimator;
    [Header("Movement Control")]
    public Controller2D controller;
    /// <summary>
    /// Multiplied by input.x in CalculateVelocity, so an input of 2 gives 8 units per second and an
    /// input of 5 gives 20.
    /// </summary>
    public float moveSpeed = 4f;
    [Header("Jump & Fall Control")]
    public float maxJumpHeight = 4f;
    public float minJumpHeight = 1f;
    public float timeToJumpApex = .4f;
    /// <summary>
    /// Evaluates to -62.5. MoveVertically stops adding gravity at this speed and clamps anything
    /// faster back to it.
    /// </summary>
    public float maxFallSpeed = -25 * 2.5f;
    [Header("Arrive Settings")]
    private Vector3 startPosition;
    /// <summary>
    /// ArriveA counts this down before the bob starts to shrink.
    /// </summary>
    private float timeLeftBeforeArrive = 4f;
    /// <summary>
    /// Phase of the bob in radians. A sinSpeed of 2 per second completes one cycle in about 3.14
    /// seconds, and sinPeriod keeps the phase within one cycle.
    /// </summary>
    private float sin;
    private float sinAmplitude = 0.25f;
    private float sinSpeed = 2f;
    private float sinPeriod = 2f * Mathf.PI;
    [Header("Idle Settings")]
    private float idleTime = 1f;
    [Header("Idle Settings")]
    private float idleTimeLeft;
    [Header("Attack Common Settings")]
    public GameObject bulletFirePrefab;
    [Header("Attack 01 Settings")]
    public EnemyBullet attack01BulletPrefab;
    public Vector2 attack01BulletSpawnPositionOffset;
    private float timeBeforeAttack01 = 1f;
    private float timeLeftBeforeAttack01;
    /// <summary>
    /// Raised when Attack01 begins and cleared by the first ShootAttack01Bullet, so only the first
    /// shot of each Attack01 spawns muzzle fire.
    /// </summary>
    private bool instantiateBulletFire;
    [Header("Attack 02 Settings")]
    public EnemyMiniBoss0205Attack02Grenade enemyMiniBoss0205Attack02GrenadePrefab;
    public Vector2 attack02GrenadeSpawnPositionOffset;
    private float preAttack02Time = 1f;
    private float preAttack02TimeLeft;
    private float timeBeforeAttack02 = 1f;
    private float timeLeftBeforeAttack02;
    /// <summary>
    /// Counts shot slots, not grenades. Attack02 fires only while more than one slot is left, so 4
    /// slots give 3 grenades 0.25 seconds apart, followed by one silent 0.25-second wait.
    /// </summary>
    private int attack02ShotsPerAttack = 4;
    private int attack02ShotsLeft;
    private float timeBetweenAttack02Shots = 0.25f;
    private float timeForNextAttack02Shot;
    [Header("Attack 03 Settings")]
    public EnemyBullet attack03BulletPrefab;
    public Vector2 attack03BulletSpawnPositionOffset;
    private float timeBeforeAttack03 = 1f;
    private float timeLeftBeforeAttack03;
    /// <summary>
    /// Uses the same slot scheme as Attack02: 11 slots give 10 volleys of three bullets, 0.15
    /// seconds apart, then one empty slot.
    /// </summary>
    private int attack03ShotsPerAttack = 11;
    private int attack03ShotsLeft;
    private float timeBetweenAttack03Shots = 0.15f;
    private float timeForNextAttack03Shot;
    [Header("Changing Side Settings")]
    private float timeBeforeChangingSide = 0.5f;
    private float timeLeftBeforeChangingSide;
    [Header("Death Settings")]
    public ExplosionSpawner explosionSpawner;
    public ExplosionEffect explosionEffectPrefab;
    /// <summary>
    /// In Death, an explosion sound repeats at this interval until the object is destroyed.
    /// </summary>
    private float timeBetweenExplosions = 0.25f;
    private float timeForNextExplosion;
    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;

    private bool jumped;
    /// <summary>
    /// grounded comes from the controller's below collision after each Move. groundedBefore copies
    /// it at the end of Update, so comparing the two detects a takeoff or a landing during this
    /// frame.
    /// </summary>
    private bool grounded;
    private bool groundedBefore;
    /// <summary>
    /// Set once in Start from the jump settings.
    /// </summary>
    private float gravity;
    private float maxJumpVelocity;
    private float minJumpVelocity;
    /// <summary>
    /// Only x is used, as a speed multiplier. Jumping states set it, and several landings reset it
    /// to 0.
    /// </summary>
    private Vector2 input;
    private Vector2 velocity;

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();

        // Disable boss fight collider
        GetComponent<BoxCollider2D>().enabled = false;

        // Calculate movement stuff
        gravity = -(2f * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        // The apex speed is |g| * t = 50 * 0.4 = 20. The short hop uses sqrt(2 * |g| * hMin) =
        // sqrt(100) = 10. The gravity line above gives -2 * 4 / 0.16 = -50.
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        minJumpVelocity = Mathf.Sqrt(2f * Mathf.Abs(gravity) * minJumpHeight);

        // Anchor for SineWave, which places myAnimator's transform relative to it on every arrival
        // frame.
        startPosition = transform.position;
    }

    private void Update()
    {
        // Arrive only bobs and has no exit inside Update.
        if (state == State.Arrive)
        {
            SineWave();
        }
        else if (state == State.ArriveA)
        {
            // After the 4-second wait, the 0.25 amplitude shrinks at 0.25 per second, so the bob
            // flattens one second later. MoveTowards lands exactly on 0, which keeps the equality
            // test below reliable.
            if (timeLeftBeforeArrive > 0f)
            {
                timeLeftBeforeArrive -= Time.deltaTime;
            }
            else
            {
                sinAmplitude =
                    Mathf.MoveTowards(sinAmplitude, 0f, 0.25f * Time.deltaTime);
                if (sinAmplitude == 0f)
                {
                    state = State.ArriveB;
                    myAnimator.enabled = true;
                    myAnimator.ChangeAnimationClip(
                        (int) MiniBoss0205Animations.PreAttack01,
                        (int) MiniBoss0205Animations.Activate);
                    // Boss music starts only when a Music instance exists and the master volume is
                    // above zero.
                    if (Music.instance && Globals.musicMasterVolume > 0f)
                    {
                        Music.instance.Play(
                            Music.AudioClipType.BossFight, true);
                    }
                }
            }
            // SineWave keeps running through the wait and the shrink, so the bob fades out
            // gradually rather than stopping at once.
            SineWave();
        }
        else if (state == State.ArriveB)
        {
            // Do nothing
        }
        else if (state == State.Idle)
        {
            // After idleTime (1 second) the boss enters PreAttack01 with a fresh timer. Move still
            // runs on every Idle frame, so gravity keeps acting.
            if (idleTimeLeft > 0f)
            {
                idleTimeLeft -= Time.deltaTime;
            }
            else
            {
                state = State.PreAttack01;
                timeLeftBeforeAttack01 = timeBeforeAttack01;
            }

            Move();

            // Comparing with the previous frame's grounded value catches takeoffs and landings
            // while idle, switching between the jump and idle clips.
            if (groundedBefore && ! grounded)
            {
                // jumped
                myAnimator.ChangeAnimationClip(
                    (int) MiniBoss0205Animations.Jump);
            }
            if (! groundedBefore && grounded)
            {
                // landed
                myAnimator.ChangeAnimationClip(
                    (int) MiniBoss0205Animations.Idle);
                PlayLandSound();
            }
        }
        else if (state == State.PreAttack01)
        {
            // Waits 1 second, then sets the Attack01 clip and the bullet-fire flag together, so
            // the first shot of this attack spawns muzzle fire.
            if (timeLeftBeforeAttack01 > 0f)
            {
                timeLeftBeforeAttack01 -= Time.deltaTime;
            }
            else
            {
                state = State.Attack01;
                instantiateBulletFire = true;
                myAnimator.ChangeAnimationClip(
                    (int) MiniBoss0205Animations.Attack01);
            }
        }
        else if (state == State.Attack01)
        {
        }
        else if (state == State.PreAttack02)
        {
            // The jump is set up in the same frame the timer crosses zero, so input and velocity
            // are ready when Move runs on the next frame.
            if (preAttack02TimeLeft > 0f)
            {
                preAttack02TimeLeft -= Time.deltaTime;

                if (preAttack02TimeLeft <= 0f)
                {
                    // jump
                    input.x = transform.position.x >
                        CameraFollow.instance.transform.position.x ?
                        2f : -2f;
                    // input.x is 2 when the boss is right of the camera and -2 otherwise, carrying
                    // it away from the centre at 8 units per second, with the full 20 units per
                    // second vertical launch.
                    grounded = false;
                    velocity.y = maxJumpVelocity;
                    myAnimator.ChangeAnimationClip(
                        (int) MiniBoss0205Animations.Jump);
                    PlayJumpSound();
                }
            }
            else
            {
                // Once the timer has run out, Move carries the jump until the controller reports a
                // wall on the side the boss is moving toward.
                Move();

                if ((input.x < 0f && controller.collisions.left) ||
                    (input.x > 0f && controller.collisions.right))
                {
                    // is on stage
                    state = State.Attack02;
                    timeLeftBeforeAttack02 = timeBeforeAttack02;
                    myAnimator.ChangeAnimationClip(
                        (int) MiniBoss0205Animations.Attack02);
                    PlayLandSound();
                }
            }
        }
        else if (state == State.Attack02)
        {
            // The slots are loaded in the frame the timer drops below zero. The schedule starts at
            // the current time, so the first grenade fires on the next frame.
            if (timeLeftBeforeAttack02 > 0f)
            {
                timeLeftBeforeAttack02 -= Time.deltaTime;
                
                if (timeLeftBeforeAttack02 < 0f)
                {
                    attack02ShotsLeft = attack02ShotsPerAttack;
                    timeForNextAttack02Shot = Time.time;
                }
            }
            else if (attack02ShotsLeft > 0)
            {
                // Adding the interval to the scheduled time, rather than to Time.time, keeps the
                // 0.25-second spacing from drifting with frame length.
                if (Time.time >= timeForNextAttack02Shot)
                {
                    if (attack02ShotsLeft > 1)
                    {
                        ShootAttack02Grenade();
                    }
                    attack02ShotsLeft--;

                    if (attack02ShotsLeft > 0)
                    {
                        timeForNextAttack02Shot += timeBetweenAttack02Shots;
                    }
                }
            }
            else
            {
                // Negating and halving input.x turns 2 into -1, so the hop back moves 4 units per
                // second sideways with the 10 units per second short jump.
                state = State.PreAttack03;

                // jump
                input.x = -input.x / 2f;
                grounded = false;
                velocity.y = minJumpVelocity;
                myAnimator.ChangeAnimationClip(
                    (int) MiniBoss0205Animations.Jump);
                PlayJumpSound();
            }
        }
        else if (state == State.PreAttack03)
        {
            // Move runs until the hop lands. input.x is reset to 0 on landing so the boss stands
            // still during Attack03.
            Move();

            if (groundedBefore && ! grounded)
            {
                // jumped
                myAnimator.ChangeAnimationClip(
                    (int) MiniBoss0205Animations.Jump);
            }
            if (! groundedBefore && grounded)
            {
                // landed
                state = State.Attack03;
                timeLeftBeforeAttack03 = timeBeforeAttack03;
                input.x = 0f;
                myAnimator.ChangeAnimationClip(
                    (int) MiniBoss0205Animations.Idle);
                PlayLandSound();
            }
        }
        else if (state == State.Attack03)
        {
            // Loads its slots and starts its clip when the timer drops below zero, then fires on
            // the same scheduled spacing as Attack02.
            if (timeLeftBeforeAttack03 > 0f)
            {
                timeLeftBeforeAttack03 -= Time.deltaTime;
                
                if (timeLeftBeforeAttack03 < 0f)
                {
                    attack03ShotsLeft = attack03ShotsPerAttack;
                    timeForNextAttack03Shot = Time.time;
                    myAnimator.ChangeAnimationClip(
                        (int) MiniBoss0205Animations.Attack03);
                }
            }
            else if (attack03ShotsLeft > 0)
            {
                if (Time.time >= timeForNextAttack03Shot)
                {
                    if (attack03ShotsLeft > 1)
                    {
                        ShootAttack03Bullet();
                    }
                    attack03ShotsLeft--;

                    if (attack03ShotsLeft > 0)
                    {
                        timeForNextAttack03Shot += timeBetweenAttack03Shots;
                    }
                }
            }
            else
            {
                // After the last slot, the boss waits 0.5 seconds in the idle clip before jumping
                // sides.
                state = State.ChangingSideA;
                timeLeftBeforeChangingSide = timeBeforeChangingSide;
                myAnimator.ChangeAnimationClip(
                    (int) MiniBoss0205Animations.Idle);
            }
        }
        else if (state == State.ChangingSideA)
        {
            if (timeLeftBeforeChangingSide > 0f)
            {
                timeLeftBeforeChangingSide -= Time.deltaTime;
            }
            else
            {
                state = State.ChangingSideB;

                // The sign is reversed from PreAttack02: input.x is -5 when the boss is right of
                // the camera. The boss therefore crosses the centre at 20 units per second on a
                // full-height jump.
                input.x = transform.position.x >
                    CameraFollow.instance.transform.position.x ?
                    -5f : 5f;
                grounded = false;
                velocity.y = maxJumpVelocity;
                myAnimator.ChangeAnimationClip(
                    (int) MiniBoss0205Animations.Jump);
                PlayJumpSound();
            }
        }
        else if (state == State.ChangingSideB)
        {
            Move();

            // This landing checks grounded alone, without groundedBefore. FlipX then mirrors
            // localScale.x, which the attack methods read for spawn offsets and aim.
            if (grounded)
            {
                state = State.Idle;
                idleTimeLeft = idleTime;
                input.x = 0f;
                FlipX();
                myAnimator.ChangeAnimationClip(
                    (int) MiniBoss0205Animations.Idle);
                PlayLandSound();
            }
        }
        else if (state == State.Death)
        {
            // timeForNextExplosion starts at 0, so the first sound plays on the first Death frame.
            // Adding the interval to the leftover keeps the sounds 0.25 seconds apart.
            if (timeForNextExplosion > 0f)
            {
                timeForNextExplosion -= Time.deltaTime;
            }
            else
            {
                timeForNextExplosion += timeBetweenExplosions;
                if (Sound.instance)
                {
                    Sound.instance.PlayShortExplosion01Sound();
                }
            }
        }

        // Stored last so the next frame can compare against this frame's grounded value.
        groundedBefore = grounded;
    }

    private void SineWave()
    {
        sin += sinSpeed * Time.deltaTime;
        // Subtracting one period, instead of resetting to 0, keeps the phase continuous, so the
        // bob does not jump at the wrap.
        if (sin > sinPeriod)
        {
            sin -= sinPeriod;
        }
        myAnimator.transform.position =
            startPosition + new Vector3(
                0f, Mathf.Sin(sin) * sinAmplitude, 0f);
    }

    /// <summary>
    /// Gravity is applied in two halves around controller.Move, so the displacement uses velocity
    /// after half the frame's gravity. velocity.y still changes by the full gravity * deltaTime.
    /// grounded is read from the controller after the move.
    /// </summary>
    private void Move()
    {
        CalculateVelocity();
        MoveVertically();

        controller.Move(velocity * Time.deltaTime);

        MoveVertically();

        grounded = controller.collisions.below;
    }

    private void CalculateVelocity()
    {
        velocity.x = input.x * moveSpeed;
    }

    /// <summary>
    /// A half step can overshoot below -62.5, and the next call clamps it back. At exactly the cap
    /// neither branch runs, so the fall speed holds.
    /// </summary>
    private void MoveVertically()
    {
        if (velocity.y > maxFallSpeed)
        {
            velocity.y += gravity * Time.deltaTime / 2f;
        }

        else if (velocity.y < maxFallSpeed) // enemy got faster for some reason
        {
            velocity.y = maxFallSpeed;
        }
    }

    /// <summary>
    /// Negating localScale.x mirrors the boss. The shoot methods and InstantiateBulletFirePrefab
    /// read its sign for offsets and aim.
    /// </summary>
    private void FlipX()
    {
        transform.localScale =
            new Vector3(-transform.localScale.x,
            transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// Ends the arrival. It re-enables the collider that Start disabled so hits register, shows the
    /// health bar at the current ratio, and resets Idle's 1-second countdown.
    /// </summary>
    private void SetStateIdle()
    {
        state = State.Idle;
        idleTimeLeft = idleTime;
        GetComponent<BoxCollider2D>().enabled = true;
        if (healthBar)
        {
            healthBar.gameObject.SetActive(true);
            healthBar.SetHealth(healthCount / maxHealthCount);
            healthBar.Show();
        }
        myAnimator.ChangeAnimationClip(
            (int) MiniBoss0205Animations.Jump);
    }
    
    /// <summary>
    /// Starts the grenade attack's 1-second countdown, after which Update launches the jump toward
    /// the wall.
    /// </summary>
    private void SetStatePreAttack02()
    {
        state = State.PreAttack02;
        preAttack02TimeLeft = preAttack02Time;
    }

    /// <summary>
    /// The x offset is mirrored by the sign of localScale.x so the bullet spawns on the facing
    /// side. The bullet is aimed along localScale.x and receives the boss's scale.
    /// </summary>
    private void ShootAttack01Bullet()
    {
        if (attack01BulletPrefab)
        {
            Vector2 offset = attack01BulletSpawnPositionOffset;
            offset.x *= Mathf.Sign(transform.localScale.x);

            EnemyBullet enemyBullet = Instantiate(
                attack01BulletPrefab, transform.position + (Vector3) offset,
                Quaternion.identity);
            enemyBullet.SetBulletDirection(
                Vector2.right * transform.localScale.x, transform.localScale);
            
            if (instantiateBulletFire)
            {
                instantiateBulletFire = false;
                InstantiateBulletFirePrefab(offset);
            }
            
            PlayAttack01Sound();
        }
    }

    /// <summary>
    /// Spawns one grenade at the mirrored offset, passing 4 as its sideways speed and the facing
    /// direction. The grenade then launches upward at that same speed.
    /// </summary>
    private void ShootAttack02Grenade()
    {
        if (enemyMiniBoss0205Attack02GrenadePrefab)
        {
            Vector2 offset = attack02GrenadeSpawnPositionOffset;
            offset.x *= Mathf.Sign(transform.localScale.x);

            EnemyMiniBoss0205Attack02Grenade grenade =
                Instantiate(
                enemyMiniBoss0205Attack02GrenadePrefab,
                transform.position + (Vector3) offset,
                Quaternion.identity);
            grenade.SetBulletDirection(
                4f, Vector2.right * transform.localScale.x);
            
            PlayAttack02Sound();
        }
    }

    /// <summary>
    /// Fires three bullets from one point, rotated 20 degrees, straight ahead and 340 degrees (-20)
    /// about the Z axis. This gives a symmetric spread around the facing direction, with muzzle
    /// fire spawned on every volley.
    /// </summary>
    private void ShootAttack03Bullet()
    {
        if (attack03BulletPrefab)
        {
            Vector2 offset = attack03BulletSpawnPositionOffset;
            offset.x *= Mathf.Sign(transform.localScale.x);

            EnemyBullet enemyBullet = Instantiate(
                attack03BulletPrefab, transform.position + (Vector3) offset,
                Quaternion.identity);
            enemyBullet.SetBulletDirection(
                Quaternion.AngleAxis(20f, Vector3.forward) * 
                (Vector3) (Vector2.right * transform.localScale.x),
                transform.localScale);

            enemyBullet = Instantiate(
                attack03BulletPrefab, transform.position + (Vector3) offset,
                Quaternion.identity);
            enemyBullet.SetBulletDirection(
                Vector2.right * transform.localScale.x, transform.localScale);
            
            enemyBullet = Instantiate(
                attack03BulletPrefab, transform.position + (Vector3) offset,
                Quaternion.identity);
            enemyBullet.SetBulletDirection(
                Quaternion.AngleAxis(340f, Vector3.forward) * 
                (Vector3) (Vector2.right * transform.localScale.x),
                transform.localScale);

            InstantiateBulletFirePrefab(offset);
            
            PlayAttack03Sound();
        }
    }

    /// <summary>
    /// The flash copies the boss's scale so it faces the same way, then is parented to the boss so
    /// it follows it.
    /// </summary>
    private void InstantiateBulletFirePrefab(Vector2 spawnPositionOffset)
    {
        if (bulletFirePrefab)
        {
            GameObject bulletFire = Instantiate(
                bulletFirePrefab, transform.position +
                (Vector3) spawnPositionOffset, Quaternion.identity);
            bulletFire.transform.localScale = transform.localScale;
            bulletFire.transform.SetParent(transform);
        }
    }

    public override void Hit(PlayerHit playerHit)
    {
        // After base.Hit runs, the bar is refreshed from healthCount over maxHealthCount.
        base.Hit(playerHit);
        
        if (healthBar)
        {
            healthBar.SetHealth(healthCount / maxHealthCount);
        }
    }

    public override void Die(
        EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
    {
        // need to set it before base.Die
        enemyDeathArgs.destroyGameObject = false;
        
        // With destroyGameObject false, the object survives base.Die so Update can run the Death
        // state until MiniBossDestroy removes it. The collider is then turned off so no further
        // hits land.
        base.Die(enemyDeathArgs, playerNumber);

        if (healthBar)
        {
            healthBar.Hide(2f);
        }
        
        state = State.Death;

        GetComponent<BoxCollider2D>().enabled = false;
        
        myAnimator.ChangeAnimationClip(
            (int) MiniBoss0205Animations.Death);

        if (explosionSpawner)
        {
            explosionSpawner.enabled = true;
        }
    }

    /// <summary>
    /// Spawns eight explosions, one toward each neighbour in a 3x3 grid, 1.5 units above the boss.
    /// Directions are normalized, so (1,1) becomes about (0.71,0.71), and all eight share speed 16.
    /// </summary>
    private void InstantiateFinalExplosion()
    {
        if (explosionEffectPrefab)
        {
            for (float x = (-1f); x <= 1f; ++x)
            {
                for (float y = (-1f); y <= 1f; ++y)
                {
                    if (x == 0f && y == 0f)
                    {
                        continue;
                    }

                    ExplosionEffect explosionEffect =
                        Instantiate(
                        explosionEffectPrefab, transform.position +
                        Vector3.up * 1.5f, Quaternion.identity);
                    explosionEffect.baseMoveDirection = (
                        new Vector2(x, y)).normalized;
                    explosionEffect.baseMoveSpeed = 16f;
                    explosionEffect.SetBaseMovement();
                }
            }
            
            CameraFollow.Shake(.5f);
        }
    }

    /// <summary>
    /// Final step of the death sequence. It opens the mini boss doors after a delay, fades the
    /// music over 4 seconds, spawns the final burst, calls the achievement trigger with 2, then
    /// destroys the boss.
    /// </summary>
    private void MiniBossDestroy()
    {
        if (Stage0205.instance)
        {
            Stage0205.instance.OpenMiniBossDoorsDelayed();
        }
        
        if (Music.instance)
        {
            Music.instance.FadeOut(4f);
        }
        
        InstantiateFinalExplosion();
        
        SteamAchievements.TriggerAchievement5(2);
        
        Destroy(gameObject);
    }

    private void PlayActivateSound()
    {
        PlaySfxrSynth("Activate");
    }

    private void PlayJumpSound()
    {
        PlaySfxrSynth("Jump");
    }

    private void PlayLandSound()
    {
        PlaySfxrSynth("Land");
    }

    private void PlayAttack01Sound()
    {
        PlaySfxrSynth("Attack01");
    }

    private void PlayAttack02Sound()
    {
        PlaySfxrSynth("Attack02");
    }

    private void PlayAttack03Sound()
    {
        PlaySfxrSynth("Attack03");
    }

    /// <summary>
    /// Every Play*Sound helper routes through here, so a missing synth controller silences them all
    /// instead of throwing.
    /// </summary>
    private void PlaySfxrSynth(string clipName)
    {
        if (sfxrSynthController)
        {
            sfxrSynthController.PlayAudioClip(clipName);
        }
    }
}
