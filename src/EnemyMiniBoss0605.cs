/*
 * Drives a mini boss through a fixed loop of jumps and two laser attacks, switching between the
 * Left and Right sides. Update applies gravity and moves through Controller2D each frame, then
 * runs one branch of the State switch. Idle is the hub: it waits idleTimeLeft and then starts
 * whichever action nextState names. Each landing or attack-end branch returns to Idle and queues
 * the next step, in the order JumpFromWater, Attack01, JumpFromIdle, Attack02, JumpToWater, then
 * back. Hit stores the last bullet direction and player, which Die uses to knock the boss away
 * before it falls, explodes and is destroyed on landing.
 */
using UnityEngine;

public class EnemyMiniBoss0605 : Enemy
{
    [Header("Mini Boss 06-05 Settings")]
    public State state = State.Arrive;
    public State nextState = State.JumpFromWater;
    /// <summary>
    /// Side the boss currently occupies; the JumpToWater landing flips it and teleports the boss to
    /// x = -14 for Left or 14 for Right.
    /// </summary>
    public AttackSide attackSide;

    [Header("References")]
    public GameObject waterSplashPrefab;
    public HealthBar healthBar;

    [Header("Movement Control")]
    public Controller2D controller;
    public float moveSpeed = 4;

    [Header("Jump & Fall Control")]
    public float maxJumpHeight = 4;
    public float minJumpHeight = 1;
    public float timeToJumpApex = .4f;
    /// <summary>
    /// Terminal vertical speed; MoveVertically pins velocity.y here once it reaches or drops below
    /// this value.
    /// </summary>
    public float maxFallSpeed = -62.5f;

    [Header("MyAnimators - Main")]
    public MyAnimator myAnimator;
    public MyAnimator landingEffect;

    [Header("MyAnimators - Attack 01")]
    public MyAnimator attack01Laser;
    public MyAnimator attack01LaserImpactEffect;
    public MyAnimator attack01LaserShotEffect;

    [Header("MyAnimators - Attack 02")]
    public MyAnimator attack02Laser;
    public MyAnimator attack02LaserShotEffect;

    [Header("Colliders")]
    public BoxCollider2D colliderGeneral;
    /// <summary>
    /// Enabled in place of colliderGeneral only from the Attack02 wind-up until that attack ends;
    /// both colliders are off after death.
    /// </summary>
    public PolygonCollider2D colliderAttack02;

    [Header("Explosion Spawners")]
    public ExplosionSpawner explosionSpawnerLoop;
    public ExplosionSpawner explosionSpawnerBurst;

    [Header("Other Settings")]
    public bool loadNextLevel;

    [Header("Explosion Sound Settings")]
    public float timeBetweenExplosionSounds = 0.125f;
    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;
    /// <summary>
    /// Counts down between explosion sounds while Dying; because it starts at 0, the first sound
    /// plays on the first Dying frame.
    /// </summary>
    private float timeForNextExplosionSound;

    private bool jumped;
    private bool grounded;

    private float gravity;
    private float maxJumpVelocity;
    private float minJumpVelocity;

    private Vector2 input;
    private Vector2 velocity;

    /// <summary>
    /// Length of the next Idle wait; each Idle exit sets it for the following Idle, so the wait
    /// after JumpToWater is 3 s and every other wait is 1 s.
    /// </summary>
    private float idleTimeLeft = 1;
    private float attackTimeLeft = 2;
    private float arriveTimeLeft;

    /// <summary>
    /// Recorded by Hit and read by Die to choose the knock-back direction.
    /// </summary>
    private float playerBulletHorizontalDirection;
    private Player.PlayerNumber lastHitPlayerNumber;

    public override void Start()
    {
        base.Start();

        // Derives the physics from jump height and time to apex: with the defaults, gravity =
        // -(2*4)/0.4² = -50, maxJumpVelocity = 50*0.4 = 20 and minJumpVelocity = √(2*50*1) = 10.
        gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);

        // The Attack01 laser and its effects start hidden until Attack01 shows them; only
        // colliderGeneral is active outside Attack02.
        attack01Laser.gameObject.SetActive(false);
        attack01LaserImpactEffect.gameObject.SetActive(false);
        attack01LaserShotEffect.gameObject.SetActive(false);

        colliderGeneral.enabled = true;
        colliderAttack02.enabled = false;
    }

    void Update()
    {
        // grounded is rebuilt every frame from the collision result after the move.
        grounded = false;

        CalculateVelocity();
        // Gravity is applied half before and half after the move, so the displacement uses the
        // average of the frame's start and end vertical speeds.
        MoveVertically();
        controller.Move(velocity * Time.deltaTime);
        MoveVertically();

        // Zeroing velocity.y on contact stops gravity from accumulating while the boss stands.
        if (controller.collisions.below)
        {
            grounded = true;
            velocity.y = 0;
        }

        // Leaving Arrive reveals the health bar and starts the boss music, but the music only
        // plays when the master music volume is above zero.
        if (state == State.Arrive)
        {
            if (arriveTimeLeft > 0)
            {
                arriveTimeLeft -= Time.deltaTime;
            }
            else
            {
                state = State.Idle;

                if (healthBar)
                {
                    healthBar.enabled = true;
                    healthBar.SetHealth(healthCount / maxHealthCount);
                    healthBar.Show();
                }

                if (Music.instance && Globals.musicMasterVolume > 0)
                {
                    Music.instance.Play(Music.AudioClipType.BossFight);
                }
            }
        }
        else if (state == State.JumpFromWater)
        {
            // The jump velocity is set in the Idle branch before the next frame's move, so the
            // boss has already left the ground when this landing check first runs.
            if (grounded)
            {
                state = State.Idle;
                nextState = State.Attack01;
                attackTimeLeft = 2;
                input.x = 0;
                myAnimator.ChangeAnimationClip("Idle");
                landingEffect.ChangeAnimationClip(1, -1);
                PlayLandSound();
            }
            else if (myAnimator.currentClip == 3 && velocity.y < 0)
            {
                myAnimator.ChangeAnimationClip("Fall");
            }
        }
        else if (state == State.Idle)
        {
            if (idleTimeLeft > 0)
            {
                idleTimeLeft -= Time.deltaTime;
            }
            else
            {
                // Each branch here only starts the action's animation or motion; the state
                // switches below, and nextState resets to Idle, so the action's own branch must
                // queue the step after it.
                if (nextState == State.Attack01)
                {
                    idleTimeLeft = 1;
                    myAnimator.ChangeAnimationClip(1, 2);
                }
                else if (nextState == State.Attack02)
                {
                    idleTimeLeft = 1;
                    myAnimator.ChangeAnimationClip(5, 6);
                    // Swapping colliders during the wind-up gives the boss its Attack02 hit shape
                    // before the attack state begins.
                    colliderGeneral.enabled = false;
                    colliderAttack02.enabled = true;
                }
                else if (nextState == State.JumpFromWater)
                {
                    idleTimeLeft = 1;
                    // Jumps toward x = 0: a boss on the Left side, placed at -14, moves in +x.
                    input.x = attackSide == AttackSide.Left ? 1 : -1;
                    velocity.y = maxJumpVelocity;
                    myAnimator.ChangeAnimationClip("Jump");
                }
                else if (nextState == State.JumpFromIdle)
                {
                    idleTimeLeft = 1;
                    // With the defaults this is a lower, faster hop: 2.25*4 = 9 units/s sideways
                    // and 20/2 = 10 units/s upward. On level ground it lands after 20/50 = 0.4 s,
                    // about 3.6 units away.
                    input.x = attackSide == AttackSide.Left ? 2.25f : -2.25f;
                    velocity.y = maxJumpVelocity / 2;
                    myAnimator.ChangeAnimationClip("Jump");
                    PlayJumpSound();
                }
                else if (nextState == State.JumpToWater)
                {
                    // This 3 s becomes the wait in the Idle that follows the landing in the water.
                    idleTimeLeft = 3;
                    input.x = attackSide == AttackSide.Left ? 1 : -1;
                    velocity.y = maxJumpVelocity / 2;
                    transform.localScale = new Vector3(attackSide == AttackSide.Left ? 1 : -1, 1, 1);
                    myAnimator.ChangeAnimationClip("Jump");
                    PlayJumpSound();
                }

                state = nextState;
                nextState = State.Idle;
            }
        }
        else if (state == State.Attack01)
        {
            if (attackTimeLeft > 0)
            {
                attackTimeLeft -= Time.deltaTime;
            }
            else
            {
                // Attack time is reset here, but every landing that comes before an attack sets it
                // to 2, so each attack lasts 2 s.
                attackTimeLeft = 4;
                state = State.Idle;
                nextState = State.JumpFromIdle;
                myAnimator.ChangeAnimationClip(0, -1);
                attack01Laser.gameObject.SetActive(false);
                attack01LaserImpactEffect.gameObject.SetActive(false);
                attack01LaserShotEffect.gameObject.SetActive(false);
            }
        }
        else if (state == State.JumpFromIdle)
        {
            if (grounded)
            {
                state = State.Idle;
                nextState = State.Attack02;
                attackTimeLeft = 2;
                input.x = 0;
                // The scale is set opposite to the direction of travel, so after this hop the boss
                // turns back toward the side it jumped from before Attack02.
                transform.localScale = new Vector3(attackSide == AttackSide.Left ? -1 : 1, 1, 1);
                myAnimator.ChangeAnimationClip("Idle");
                landingEffect.ChangeAnimationClip(1, -1);
                PlayLandSound();
            }
            else if (myAnimator.currentClip == 3 && velocity.y < 0)
            {
                myAnimator.ChangeAnimationClip("Fall");
            }
        }
        else if (state == State.Attack02)
        {
            if (attackTimeLeft > 0)
            {
                attackTimeLeft -= Time.deltaTime;
            }
            else
            {
                attackTimeLeft = 4;
                state = State.Idle;
                nextState = State.JumpToWater;
                myAnimator.ChangeAnimationClip(0, -1);
                attack02Laser.gameObject.SetActive(false);
                attack02LaserShotEffect.gameObject.SetActive(false);
                colliderGeneral.enabled = true;
                colliderAttack02.enabled = false;
            }
        }
        else if (state == State.JumpToWater)
        {
            if (grounded)
            {
                state = State.Idle;
                nextState = State.JumpFromWater;
                attackTimeLeft = 2;
                input.x = 0;
                // The boss switches sides here: after landing it is placed at the opposite edge at
                // y = -16, with the same side-based scale used when jumping into the water.
                attackSide = attackSide == AttackSide.Left ? AttackSide.Right : AttackSide.Left;
                transform.position = new Vector2(attackSide == AttackSide.Left ? -14 : 14, -16);
                transform.localScale = new Vector3(attackSide == AttackSide.Left ? 1 : -1, 1, 1);
                myAnimator.ChangeAnimationClip("Idle");
                landingEffect.ChangeAnimationClip(1, -1);
            }
            else if (myAnimator.currentClip == 3 && velocity.y < 0)
            {
                myAnimator.ChangeAnimationClip("Fall");
            }
        }
        else if (state == State.Dying)
        {
            // The Dying fall ends on the first grounded frame.
            if (grounded)
            {
                explosionSpawnerLoop.enabled = false;
                explosionSpawnerBurst.enabled = true;
                // Detaching the burst spawner keeps it alive when the boss GameObject is destroyed
                // at the end of this branch.
                explosionSpawnerBurst.transform.SetParent(null);

                if (loadNextLevel)
                {
                    GameController.instance.LoadNextLevel(4);
                }

                if (Music.instance)
                {
                    Music.instance.FadeOut(2);
                }

                if (Stage0605.instance)
                {
                    Stage0605.instance.PlayStageMusic(2);
                }

                if (healthBar)
                {
                    healthBar.Hide(1);
                }

                CameraFollow.Shake(0.5f);
                SteamAchievements.TriggerAchievement5(6);
                Destroy(gameObject);
            }

            // Until landing, a short explosion sound and a camera shake repeat every
            // timeBetweenExplosionSounds. Adding the interval instead of assigning it keeps
            // leftover time, so 0.125 s gives about eight per second.
            if (timeForNextExplosionSound > 0)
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

    private void CalculateVelocity()
    {
        // Horizontal speed is input.x times moveSpeed, e.g. 1*4 = 4 units/s for the water jumps.
        velocity.x = input.x * moveSpeed;
    }

    private void MoveVertically()
    {
        // Each call adds half of one frame's gravity, and Update calls it twice.
        if (velocity.y > maxFallSpeed)
        {
            velocity.y += gravity * Time.deltaTime / 2;
        }
        else
        {
            velocity.y = maxFallSpeed;
        }
    }

    /// <summary>
    /// Sets full jump speed only when grounded is true from this frame's collision check.
    /// </summary>
    private void Jump()
    {
        if (grounded)
        {
            grounded = false;
            velocity.y = maxJumpVelocity;
        }
    }

    private void PlayJumpSound()
    {
        if (sfxrSynthController)
        {
            sfxrSynthController.PlayAudioClip("Jump");
        }
    }

    private void PlayLandSound()
    {
        if (sfxrSynthController)
        {
            sfxrSynthController.PlayAudioClip("Land");
        }
    }

    private void PlayLaserShotSound()
    {
        if (sfxrSynthController)
        {
            sfxrSynthController.PlayAudioClip("LaserShot");
        }
    }

    private void Attack01()
    {
        attack01Laser.gameObject.SetActive(true);
        attack01Laser.ChangeAnimationClip(0, -1);
        attack01LaserImpactEffect.gameObject.SetActive(true);
        attack01LaserImpactEffect.ChangeAnimationClip(0, -1);
        attack01LaserShotEffect.gameObject.SetActive(true);
        attack01LaserShotEffect.ChangeAnimationClip(0, -1);
    }

    private void Attack02()
    {
        attack02Laser.gameObject.SetActive(true);
        attack02Laser.ChangeAnimationClip(0, -1);
        attack02LaserShotEffect.gameObject.SetActive(true);
        attack02LaserShotEffect.ChangeAnimationClip(0, -1);
    }

    /// <summary>
    /// Records the bullet's horizontal direction and the shooter for Die, then refreshes the health
    /// bar.
    /// </summary>
    public override void Hit(PlayerHit playerHit)
    {
        base.Hit(playerHit);
        playerBulletHorizontalDirection = playerHit.direction.x;
        lastHitPlayerNumber = playerHit.playerNumber;

        if (healthBar)
        {
            healthBar.SetHealth(healthCount / maxHealthCount);
        }
    }

    public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
    {
        // destroyGameObject is cleared before base.Die; the Dying branch of Update destroys the
        // GameObject once the boss lands.
        enemyDeathArgs.destroyGameObject = false;

        base.Die(enemyDeathArgs, playerNumber);

        state = State.Dying;

        colliderGeneral.enabled = false;
        colliderAttack02.enabled = false;

        // Knock-back goes along the last bullet's travel, else away from the last player who hit
        // it, else away from the camera. For example, a boss at x = 3 with player one at x = 5
        // gets input.x = -1.
        if (playerBulletHorizontalDirection != 0)
        {
            input.x = Mathf.Sign(playerBulletHorizontalDirection);
        }
        else if (lastHitPlayerNumber == Player.PlayerNumber.One && Player.player01Instance)
        {
            input.x = transform.position.x < Player.player01Instance.transform.position.x ? -1 : 1;
        }
        else if (lastHitPlayerNumber == Player.PlayerNumber.Two && Player.player02Instance)
        {
            input.x = transform.position.x < Player.player02Instance.transform.position.x ? -1 : 1;
        }
        else
        {
            input.x = transform.position.x < CameraFollow.instance.transform.position.x ? -1 : 1;
        }

        // With the defaults this is a 10 units/s hop; localScale.x = -input.x makes the boss face
        // against the direction it is thrown.
        velocity.y = maxJumpVelocity / 2;
        transform.localScale = new Vector3(-input.x, transform.localScale.y, transform.localScale.z);

        attack01Laser.gameObject.SetActive(false);
        attack01LaserImpactEffect.gameObject.SetActive(false);
        attack01LaserShotEffect.gameObject.SetActive(false);
        attack02Laser.gameObject.SetActive(false);
        attack02LaserShotEffect.gameObject.SetActive(false);
        explosionSpawnerLoop.enabled = true;

        myAnimator.ChangeAnimationClip("Death");
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);

        if (collision.CompareTag("Water Splash Trigger"))
        {
            // The splash snaps to the nearest pixel column of the boss at the trigger's height;
            // WaterSplash plays when the boss is moving up, WaterSplash2 otherwise.
            Instantiate(waterSplashPrefab, new Vector3(PixelArtUtils.NearestPoint(transform.position.x), collision.transform.position.y), Quaternion.identity);

            if (sfxrSynthController)
            {
                if (velocity.y > 0)
                {
                    sfxrSynthController.PlayAudioClip("WaterSplash");
                }
                else
                {
                    sfxrSynthController.PlayAudioClip("WaterSplash2");
                }
            }
        }
    }

    public enum AttackSide { Left, Right }

    /// <summary>
    /// Only Die enters Dying; the other values form the loop driven from Idle.
    /// </summary>
    public enum State { Arrive, JumpFromWater, Idle, Attack01, JumpFromIdle, Attack02, JumpToWater, Dying }
}
