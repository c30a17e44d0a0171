/*
 * Runs a boss fight as one state machine in Update. The boss drops in, then loops through Idle, a
 * SmoothDamp dash, a jump and slam that lowers two punching bags, two punches that launch the bags
 * as projectiles, and a diagonal dive punch, before returning to Idle. The boss half and the bag
 * half of Update share state. The left bag reaching its lowered position moves the boss from
 * PreAttack03 into Attack03A, and PunchBag picks a bag by the sign of the boss's scale. Hit
 * records the last hitter for Die, which starts a bouncing fall that ends in a white fade, a
 * summary and self-destruction.
 */
using Rewired;
using System;
using UnityEngine;

public class Boss06 : Enemy
{
  [Header("Boss 06 Settings")]
  public Boss06.State state;
  public Boss06.PunchingBagState punchingBagLeftState;
  public Boss06.PunchingBagState punchingBagRightState;
  [Header("MyAnimators")]
  public MyAnimator myAnimator;
  public MyAnimator myAnimatorAttack01Effect;
  [Header("Explosion Spawners")]
  public ExplosionSpawner bossExplosionSpawner16x16;
  public ExplosionSpawner bossExplosionSpawner32x32;
  public ExplosionSpawner screenExplosionSpawner;
  [Header("Explosion Effect")]
  public ExplosionEffect explosionEffectPrefab;
  /// <summary>
  /// Interval between landing explosion effects. timeForNextExplosionEffectSpawn counts down toward
  /// it and is zeroed before each slam, so the first effect spawns on the landing frame.
  /// </summary>
  private float timeBetweenExplosionEffectSpawns = 0.1f;
  private float timeForNextExplosionEffectSpawn;
  [Header("Other References")]
  public HealthBar healthBar;
  public Transform handPositionTransform;
  public SpriteTrailStandAlone spriteTrail;
  [Header("Explosion Sound Settings")]
  public float timeBetweenExplosionSounds = 0.125f;
  private float timeForNextExplosionSound;
  /// <summary>
  /// Seconds of shake and explosions after the drop before the fight starts. It is counted down in
  /// place and never reset, so the arrival runs once.
  /// </summary>
  private float arriveTime = 0.5f;
  /// <summary>
  /// The floor height of -6 is also the Attack02B slam target, the Attack04 target height and the
  /// Die bounce floor.
  /// </summary>
  private Vector3 targetPositionArrive = new Vector3(10f, -6f, 0.0f);
  private float idleTime = 1f;
  private float idleTimeLeft;
  /// <summary>
  /// With jumpVelocity 32 and this gravity, a jump peaks about 1024 / 58.86 ≈ 17.4 units up. From
  /// the floor at -6 it therefore passes the height of 10 that Attack02A and Attack04A wait for,
  /// after about 0.78 s. Die replaces this gravity with -19.62.
  /// </summary>
  private float gravity = -29.43f;
  private float jumpVelocity = 32f;
  /// <summary>
  /// Maximum speed passed to SmoothDamp during the Attack01B dash.
  /// </summary>
  private float attack01MoveSpeed = 24f;
  /// <summary>
  /// Only x carries over between dashes. Each Idle exit negates it, so dashes alternate to x -10,
  /// then 10, and so on, with y and z taken from the boss.
  /// </summary>
  private Vector3 targetPositionAttack01 = new Vector3(10f, -6f, 0.0f);
  /// <summary>
  /// Shared by the arrival fall, both jumps and the death fall. Attack02A and Attack04A overwrite
  /// it on take-off, and Die sets it again.
  /// </summary>
  private Vector2 velocity;
  /// <summary>
  /// The ref velocity that SmoothDamp keeps between frames of the dash.
  /// </summary>
  private Vector3 currentVelocity;
  private float timeBeforeAttack02 = 0.5f;
  private float timeAfterAttack02 = 0.5f;
  /// <summary>
  /// Attack02A snaps to this whole position, x included, so the slam always starts from x 0 at
  /// height 10.
  /// </summary>
  private Vector3 targetPositionAttack02A = new Vector3(0.0f, 10f, 0.0f);
  private Vector3 targetPositionAttack02B = new Vector3(0.0f, -6f, 0.0f);
  private float timeLeftBeforeAttack02;
  private float timeLeftAfterAttack02;
  public Boss06PunchingBag punchingBagPrefab;
  public MoveGameObject punchingBagHopePrefab;
  private float timeBeforeAttack03 = 0.5f;
  private float timeAfterAttack03 = 1f;
  /// <summary>
  /// Bags descend at 8 units/s, taking 14 / 8 = 1.75 s, and rise at a quarter of that speed, taking
  /// 7 s.
  /// </summary>
  private float punchingBagMoveSpeed = 8f;
  private float timeLeftBeforeAttack03;
  private float timeLeftAfterAttack03;
  /// <summary>
  /// Besides being a bag, the left one drives the boss: its arrival at the lowered position starts
  /// Attack03A.
  /// </summary>
  public Transform punchingBagLeft;
  private Vector3 punchingBagLeftStartPosition;
  private Vector3 punchingBagLeftTargetPosition;
  public Transform punchingBagRight;
  private Vector3 punchingBagRightStartPosition;
  private Vector3 punchingBagRightTargetPosition;
  public GameObject attack04Arm;
  private float timeBeforeAttack04 = 1f;
  private float timeAfterAttack04 = 0.5f;
  /// <summary>
  /// Both x values are rewritten on each Attack04A take-off, so each dive crosses the arena
  /// diagonally from one side to the other.
  /// </summary>
  private Vector3 startPositionAttack04 = new Vector3(-10f, 10f, 0.0f);
  private Vector3 targetPositionAttack04 = new Vector3(10f, -6f, 0.0f);
  private float timeLeftBeforeAttack04;
  private float timeLeftAfterAttack04;
  [Header("Audio Settings")]
  public SfxrSynthController sfxrSynthController;
  [Header("Fragment Spawner Prefab")]
  public DebrisSpawner fragmentSpawnerPrefab;
  /// <summary>
  /// Death timeline: the white fade-in starts 2 s into Die, and the fade-out, summary and Destroy
  /// come 4 s after that. The bools make each of these fire once.
  /// </summary>
  private bool whiteFadedIn;
  private float timeBeforeWhiteFadeIn = 2f;
  private bool whiteFadedOut;
  private float timeBeforeWhiteFadeOut = 4f;
  /// <summary>
  /// Set by Hit and read by Die to choose the knockback direction.
  /// </summary>
  private Player.PlayerNumber lastHitPlayerNumber;
  private Vector2 lastHitDirection;
  /// <summary>
  /// Gates the one-time sound, debris and trail stop of each landing. It is re-armed before each
  /// slam.
  /// </summary>
  private bool playLandSound = true;
  public float percentIncreaseHealth2PlayersGame = 30f;

  public override void Start()
  {
    // This must run before base.Start, which fills health from maxHealthCount. The cast
    // truncates, so 101 at 30% gives 131, not 131.3.
    if (GameController.twoPlayersGame)
      this.maxHealthCount += (int) ((double) this.maxHealthCount * (double) this.percentIncreaseHealth2PlayersGame / 100.0);
    base.Start();
    // The first Idle countdown starts at the full idle time.
    this.idleTimeLeft = this.idleTime;
    this.punchingBagLeftStartPosition = this.punchingBagLeft.transform.position;
    // Each lowered position sits 14 units below where that bag is placed in the scene.
    this.punchingBagLeftTargetPosition = this.punchingBagLeftStartPosition + Vector3.down * 14f;
    this.punchingBagRightStartPosition = this.punchingBagRight.transform.position;
    this.punchingBagRightTargetPosition = this.punchingBagRightStartPosition + Vector3.down * 14f;
    this.myAnimator.ChangeAnimationClip("Fall");
  }

  private void Update()
  {
    // Arrive: the boss falls under gravity to the floor, then shakes and spawns effects for
    // arriveTime before the fight starts. canHurt stays false throughout.
    if (this.state == Boss06.State.Arrive)
    {
      this.canHurt = false;
      if (this.transform.position.y <= this.targetPositionArrive.y)
      {
        // Snapping removes any overshoot past the floor from the last fall step.
        this.transform.position = this.targetPositionArrive;
        if (this.arriveTime > 0.0f)
        {
          this.arriveTime -= Time.deltaTime;
          CameraFollow.Shake(0.5f);
          if (this.playLandSound)
          {
            this.playLandSound = false;
            this.PlayLandSound();
            if (this.fragmentSpawnerPrefab)
              UnityEngine.Object.Instantiate<DebrisSpawner>(this.fragmentSpawnerPrefab, this.transform.position, Quaternion.identity);
          }
          if (this.timeForNextExplosionEffectSpawn > 0.0f)
          {
            this.timeForNextExplosionEffectSpawn -= Time.deltaTime;
          }
          else
          {
            // Adding the interval instead of assigning it carries over any time the countdown went
            // below zero, which keeps spawns about 0.1 s apart on average.
            this.timeForNextExplosionEffectSpawn += this.timeBetweenExplosionEffectSpawns;
            // Effects scatter within ±2 horizontally and ±0.5 vertically around the boss.
            UnityEngine.Object.Instantiate<ExplosionEffect>(this.explosionEffectPrefab, this.transform.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-0.5f, 0.5f), 0.0f), Quaternion.identity);
            if (Sound.instance && Sound.instance.sfxrSynthController)
              Sound.instance.sfxrSynthController.PlayAudioClip("ShortExplosion01");
          }
        }
        else
        {
          this.state = Boss06.State.Idle;
          this.idleTime = this.idleTimeLeft;
          this.canHurt = true;
          if (this.healthBar)
          {
            this.healthBar.enabled = true;
            this.healthBar.SetHealth(this.healthCount / this.maxHealthCount, false);
            this.healthBar.Show();
          }
          Music.instance.Play(Music.AudioClipType.BossFight, true);
          this.myAnimator.ChangeAnimationClip(0, -1);
        }
      }
      else
      {
        // Half the gravity is added before the move and half after, so the step uses the mid-frame
        // velocity. Under constant gravity this gives the same arc at any frame rate. Every jump
        // and the death fall use the same pattern.
        this.velocity.y += this.gravity * Time.deltaTime / 2f;
        this.transform.Translate((Vector3) (this.velocity * Time.deltaTime));
        this.velocity.y += this.gravity * Time.deltaTime / 2f;
      }
    }
    else if (this.state == Boss06.State.Idle)
    {
      if (this.idleTimeLeft > 0.0f)
      {
        this.idleTimeLeft -= Time.deltaTime;
      }
      else
      {
        this.state = Boss06.State.Attack01A;
        // Negating the old x alternates the dash between the two sides. y stays at the current
        // height, so the dash is horizontal.
        this.targetPositionAttack01 = new Vector3(-this.targetPositionAttack01.x, this.transform.position.y, this.transform.position.z);
        this.myAnimator.ChangeAnimationClip(1, 2);
        this.spriteTrail.ActivateTrail();
      }
    }
    else if (this.state != Boss06.State.Attack01A)
    {
      if (this.state == Boss06.State.Attack01B)
      {
        // The dash ends once the boss is within one pixel, because SmoothDamp slows near the
        // target and would take long to reach the exact point.
        if (Utils.Vector3IsAlmostEqual(this.transform.position, this.targetPositionAttack01, PixelArtUtils.pixelSize))
        {
          this.state = Boss06.State.Attack02A;
          this.timeLeftBeforeAttack02 = this.timeBeforeAttack02;
          this.myAnimator.ChangeAnimationClip(0, -1);
          this.DisableAttack01Effect();
          this.spriteTrail.DeactivateTrail();
          // The scale sign is set from the side. At x -10 it is 1, so Attack02A's take-off
          // velocity.x = 1 × 12 = 12 heads toward x 0. Attack03 later reads this sign to pick a
          // bag.
          this.transform.localScale = new Vector3(this.transform.position.x >= 0.0f ? -1f : 1f, 1f, 1f);
        }
        else
          this.transform.position = Vector3.SmoothDamp(this.transform.position, this.targetPositionAttack01, ref this.currentVelocity, 0.5f, this.attack01MoveSpeed);
      }
      else if (this.state == Boss06.State.Attack02A)
      {
        if (this.timeLeftBeforeAttack02 > 0.0f)
        {
          this.timeLeftBeforeAttack02 -= Time.deltaTime;
          // Take-off happens on the frame the wait runs out, and later frames climb until y
          // reaches 10.
          if (this.timeLeftBeforeAttack02 <= 0.0f)
          {
            this.myAnimator.ChangeAnimationClip("Jump");
            this.PlayJumpSound();
            this.velocity.x = this.transform.localScale.x * 12f;
            this.velocity.y = this.jumpVelocity;
          }
        }
        else if (this.transform.position.y >= this.targetPositionAttack02A.y)
        {
          this.state = Boss06.State.Attack02B;
          this.playLandSound = true;
          // Zeroing the timer lets the first slam explosion spawn on the landing frame.
          this.timeForNextExplosionEffectSpawn = 0.0f;
          // Reused as Attack02B's hang time at the top before the slam.
          this.timeLeftBeforeAttack02 = this.timeBeforeAttack02;
          this.timeLeftAfterAttack02 = this.timeAfterAttack02;
          this.transform.position = this.targetPositionAttack02A;
          this.myAnimator.ChangeAnimationClip("Fall");
          this.spriteTrail.ActivateTrail();
        }
        else
        {
          this.velocity.y += this.gravity * Time.deltaTime / 2f;
          this.transform.Translate((Vector3) (this.velocity * Time.deltaTime));
          this.velocity.y += this.gravity * Time.deltaTime / 2f;
        }
      }
      else if (this.state == Boss06.State.Attack02B)
      {
        if (this.timeLeftBeforeAttack02 > 0.0f)
        {
          this.timeLeftBeforeAttack02 -= Time.deltaTime;
        }
        else if (this.transform.position == this.targetPositionAttack02B)
        {
          if (this.timeLeftAfterAttack02 > 0.0f)
          {
            // This is set on each frame of the 0.5 s landing window. The bags' 1.75 s descent
            // outlasts the window, so the boss reaches PreAttack03 and waits there for the left
            // bag.
            this.punchingBagLeftState = Boss06.PunchingBagState.Descending;
            this.punchingBagRightState = Boss06.PunchingBagState.Descending;
            this.timeLeftAfterAttack02 -= Time.deltaTime;
            CameraFollow.Shake(0.5f);
            if (this.playLandSound)
            {
              this.playLandSound = false;
              this.PlayLandSound();
              if (this.fragmentSpawnerPrefab)
                UnityEngine.Object.Instantiate<DebrisSpawner>(this.fragmentSpawnerPrefab, this.transform.position, Quaternion.identity);
              this.spriteTrail.DeactivateTrail();
            }
            if (this.timeForNextExplosionEffectSpawn > 0.0f)
            {
              this.timeForNextExplosionEffectSpawn -= Time.deltaTime;
            }
            else
            {
              this.timeForNextExplosionEffectSpawn += this.timeBetweenExplosionEffectSpawns;
              UnityEngine.Object.Instantiate<ExplosionEffect>(this.explosionEffectPrefab, this.transform.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-0.5f, 0.5f), 0.0f), Quaternion.identity);
              if (Sound.instance && Sound.instance.sfxrSynthController)
                Sound.instance.sfxrSynthController.PlayAudioClip("ShortExplosion01");
            }
          }
          else
          {
            // PreAttack03 changes nothing in the state chain. The left bag's arrival, in the bag
            // section below, moves the boss on to Attack03A.
            this.state = Boss06.State.PreAttack03;
            this.myAnimator.ChangeAnimationClip(0, -1);
          }
        }
        else
          this.transform.position = Vector3.MoveTowards(this.transform.position, this.targetPositionAttack02B, 32f * Time.deltaTime);
      }
      else if (this.state != Boss06.State.PreAttack03)
      {
        if (this.state == Boss06.State.Attack03A)
        {
          if (this.timeLeftBeforeAttack03 > 0.0f)
          {
            this.timeLeftBeforeAttack03 -= Time.deltaTime;
          }
          else
          {
            this.state = Boss06.State.Attack03B;
            // Fixed wind up before the punch, timed to the punch animation that calls
            // PunchBag.
            this.timeLeftBeforeAttack03 = 0.75f;
            this.myAnimator.ChangeAnimationClip(3, 0);
          }
        }
        else if (this.state == Boss06.State.Attack03B)
        {
          if (this.timeLeftBeforeAttack03 > 0.0f)
          {
            this.timeLeftBeforeAttack03 -= Time.deltaTime;
          }
          else
          {
            this.state = Boss06.State.PosAttack03;
            this.timeLeftAfterAttack03 = this.timeAfterAttack03;
            // Flipping before the punch clip replays turns the boss to the other side. PunchBag
            // picks the bag by scale sign, so this punch hits the other bag.
            this.FlipX();
            this.myAnimator.ChangeAnimationClip(3, 0);
          }
        }
        else if (this.state == Boss06.State.PosAttack03)
        {
          if (this.timeLeftAfterAttack03 > 0.0f)
          {
            this.timeLeftAfterAttack03 -= Time.deltaTime;
          }
          else
          {
            this.state = Boss06.State.Attack04A;
            this.timeLeftBeforeAttack04 = this.timeBeforeAttack04;
          }
        }
        else if (this.state == Boss06.State.Attack04A)
        {
          if (this.timeLeftBeforeAttack04 > 0.0f)
          {
            this.timeLeftBeforeAttack04 -= Time.deltaTime;
            if (this.timeLeftBeforeAttack04 <= 0.0f)
            {
              this.myAnimator.ChangeAnimationClip("Jump");
              this.PlayJumpSound();
              this.velocity.x = -this.transform.localScale.x * 12f;
              this.velocity.y = this.jumpVelocity;
              // The first take-off turns start x from -10 to 10 and target x to -10. The next
              // take-off turns them back.
              this.startPositionAttack04 = new Vector3(-this.startPositionAttack04.x, this.startPositionAttack04.y, this.startPositionAttack04.z);
              this.targetPositionAttack04 = new Vector3(-this.startPositionAttack04.x, this.targetPositionAttack04.y, this.targetPositionAttack04.z);
              this.FlipX();
            }
          }
          else if (this.transform.position.y >= this.startPositionAttack04.y)
          {
            this.state = Boss06.State.Attack04B;
            this.playLandSound = true;
            this.timeForNextExplosionEffectSpawn = 0.0f;
            this.timeLeftBeforeAttack04 = this.timeBeforeAttack04;
            this.timeLeftAfterAttack04 = this.timeAfterAttack04;
            // The snap puts the boss at the dive's start corner, whatever x the climb reached.
            this.transform.position = this.startPositionAttack04;
            if (this.transform.position.x < 0.0f)
              this.myAnimator.ChangeAnimationClip("Attack 04 Right");
            else
              this.myAnimator.ChangeAnimationClip("Attack 04 Left");
            if (this.attack04Arm)
              this.attack04Arm.SetActive(true);
          }
          else
          {
            this.velocity.y += this.gravity * Time.deltaTime / 2f;
            this.transform.Translate((Vector3) (this.velocity * Time.deltaTime));
            this.velocity.y += this.gravity * Time.deltaTime / 2f;
          }
        }
        else if (this.state == Boss06.State.Attack04B)
        {
          if (this.timeLeftBeforeAttack04 > 0.0f)
          {
            this.timeLeftBeforeAttack04 -= Time.deltaTime;
            if (this.timeLeftBeforeAttack04 <= 0.0f)
            {
              // The dive begins only after the 1 s hang, with its sound and trail.
              this.PlayDescendPunchSound();
              this.spriteTrail.ActivateTrail();
            }
          }
          else if (this.transform.position == this.targetPositionAttack04)
          {
            if (this.timeLeftAfterAttack04 > 0.0f)
            {
              this.timeLeftAfterAttack04 -= Time.deltaTime;
              CameraFollow.Shake(0.5f);
              if (this.playLandSound)
              {
                this.playLandSound = false;
                this.PlayLandSound();
                if (this.fragmentSpawnerPrefab)
                  UnityEngine.Object.Instantiate<DebrisSpawner>(this.fragmentSpawnerPrefab, this.handPositionTransform.position, Quaternion.identity);
                this.spriteTrail.DeactivateTrail();
              }
              if (this.timeForNextExplosionEffectSpawn > 0.0f)
              {
                this.timeForNextExplosionEffectSpawn -= Time.deltaTime;
              }
              else
              {
                this.timeForNextExplosionEffectSpawn += this.timeBetweenExplosionEffectSpawns;
                UnityEngine.Object.Instantiate<ExplosionEffect>(this.explosionEffectPrefab, this.handPositionTransform.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-0.5f, 0.5f), 0.0f), Quaternion.identity);
                if (Sound.instance && Sound.instance.sfxrSynthController)
                  Sound.instance.sfxrSynthController.PlayAudioClip("ShortExplosion01");
              }
            }
            else
            {
              // Closes the loop: back to Idle with a fresh countdown, and the next cycle dashes to
              // the other side.
              this.state = Boss06.State.Idle;
              this.idleTimeLeft = this.idleTime;
              this.myAnimator.ChangeAnimationClip(0, -1);
              if (this.attack04Arm)
                this.attack04Arm.SetActive(false);
            }
          }
          else
            this.transform.position = Vector3.MoveTowards(this.transform.position, this.targetPositionAttack04, 32f * Time.deltaTime);
        }
        else if (this.state == Boss06.State.Die)
        {
          this.velocity.y += this.gravity * Time.deltaTime / 2f;
          this.transform.Translate((Vector3) (this.velocity * Time.deltaTime));
          this.velocity.y += this.gravity * Time.deltaTime / 2f;
          // Horizontal motion reverses only when moving outward past the camera centre ±
          // (mainCameraWidth - 2), so a body already heading back is not flipped again.
          if ((double) this.velocity.x < 0.0 && (double) this.transform.position.x < (double) CameraFollow.instance.transform.position.x - ((double) Globals.mainCameraWidth - 2.0) || (double) this.velocity.x > 0.0 && (double) this.transform.position.x > (double) CameraFollow.instance.transform.position.x + ((double) Globals.mainCameraWidth - 2.0))
          {
            this.velocity.x *= -1f;
            this.FlipX();
          }
          // Each floor bounce keeps 75% of both speeds, so an impact at -16 rebounds at 12, then
          // 9, and so on.
          if (this.velocity.y < 0.0f && this.transform.position.y <= -6.0f)
          {
            this.velocity.x *= 0.75f;
            this.velocity.y *= -0.75f;
          }
          // The clamp keeps the body from resting below the floor between bounces.
          if (this.transform.position.y < -6.0f)
            this.transform.position = new Vector3(this.transform.position.x, -6f, this.transform.position.z);
          if (this.timeBeforeWhiteFadeIn > 0.0f)
          {
            this.timeBeforeWhiteFadeIn -= Time.deltaTime;
          }
          else
          {
            if (!this.whiteFadedIn)
            {
              this.whiteFadedIn = true;
              if (Stage0606.instance)
                Stage0606.instance.WhiteFadeIn();
            }
            if (this.timeBeforeWhiteFadeOut > 0.0f)
            {
              this.timeBeforeWhiteFadeOut -= Time.deltaTime;
            }
            else if (!this.whiteFadedOut)
            {
              this.whiteFadedOut = true;
              CameraFollow.Shake(0.5f);
              if (this.healthBar)
                this.healthBar.Hide(1f, false);
              if (Stage0606.instance)
                Stage0606.instance.WhiteFadeOut();
              if (Music.instance && Music.instance.IsPlaying())
                Music.instance.FadeOut(2f);
              if (UserInterface.instance)
                UserInterface.instance.InstantiateSummary(2f);
              if (this.screenExplosionSpawner)
                this.screenExplosionSpawner.gameObject.SetActive(false);
              SteamAchievements.TriggerAchievement1(6);
              // The object is destroyed only here, about 6 s after Die, because Die asked the base
              // not to destroy it.
              UnityEngine.Object.Destroy(this.gameObject);
            }
          }
          if (this.timeForNextExplosionSound > 0.0f)
          {
            this.timeForNextExplosionSound -= Time.deltaTime;
          }
          else
          {
            // Same accumulator pattern as the effect timer, giving an explosion sound and a small
            // shake about every 0.125 s for the whole death.
            this.timeForNextExplosionSound += this.timeBetweenExplosionSounds;
            CameraFollow.Shake(0.35f);
            Sound.instance.PlayShortExplosion01Sound(true);
          }
        }
      }
    }
    // Bag movement runs after the boss logic on every frame and in every state, Die included.
    if (this.punchingBagLeftState == Boss06.PunchingBagState.Descending)
    {
      if (this.punchingBagLeft.position == this.punchingBagLeftTargetPosition)
      {
        // Only the left bag changes the boss state: its arrival starts Attack03A with the 0.5 s
        // wait. The right bag changes only its own state.
        this.punchingBagLeftState = Boss06.PunchingBagState.WaitingToBePunched;
        this.state = Boss06.State.Attack03A;
        this.timeLeftBeforeAttack03 = this.timeBeforeAttack03;
      }
      else
        this.punchingBagLeft.position = Vector3.MoveTowards(this.punchingBagLeft.position, this.punchingBagLeftTargetPosition, this.punchingBagMoveSpeed * Time.deltaTime);
    }
    else if (this.punchingBagLeftState == Boss06.PunchingBagState.Ascending)
    {
      // Ascending is set only by Die, and the bag rises at a quarter of the descent speed.
      if (this.punchingBagLeft.position == this.punchingBagLeftStartPosition)
        this.punchingBagLeftState = Boss06.PunchingBagState.Idle;
      else
        this.punchingBagLeft.position = Vector3.MoveTowards(this.punchingBagLeft.position, this.punchingBagLeftStartPosition, this.punchingBagMoveSpeed / 4f * Time.deltaTime);
    }
    if (this.punchingBagRightState == Boss06.PunchingBagState.Descending)
    {
      if (this.punchingBagRight.position == this.punchingBagRightTargetPosition)
        this.punchingBagRightState = Boss06.PunchingBagState.WaitingToBePunched;
      else
        this.punchingBagRight.position = Vector3.MoveTowards(this.punchingBagRight.position, this.punchingBagRightTargetPosition, this.punchingBagMoveSpeed * Time.deltaTime);
    }
    else
    {
      // This return only skips the rest of the last block in Update.
      if (this.punchingBagRightState != Boss06.PunchingBagState.Ascending)
        return;
      if (this.punchingBagRight.position == this.punchingBagRightStartPosition)
        this.punchingBagRightState = Boss06.PunchingBagState.Idle;
      else
        this.punchingBagRight.position = Vector3.MoveTowards(this.punchingBagRight.position, this.punchingBagRightStartPosition, this.punchingBagMoveSpeed / 4f * Time.deltaTime);
    }
  }

  /// <summary>
  /// Switches from Attack01A, which Update leaves unchanged, into the dash and shows the dash
  /// effect.
  /// </summary>
  private void Attack01B()
  {
    this.state = Boss06.State.Attack01B;
    this.EnableAttack01Effect();
  }

  private void EnableAttack01Effect()
  {
    if (!this.myAnimatorAttack01Effect)
      return;
    this.myAnimatorAttack01Effect.gameObject.SetActive(true);
    this.myAnimatorAttack01Effect.ChangeAnimationClip(0, -1);
  }

  private void DisableAttack01Effect()
  {
    if (!this.myAnimatorAttack01Effect)
      return;
    this.myAnimatorAttack01Effect.gameObject.SetActive(false);
  }

  private void PunchBag()
  {
    // Negative scale means the left bag. That bag's explosions go off, it resets at once to its
    // raised position, and a projectile is launched outward from 0.5 below the lowered position.
    // An explosion effect appears 5 below the lowered position.
    if (this.transform.localScale.x < 0.0f)
    {
      this.DetonateExplosions(this.punchingBagLeft.gameObject);
      this.punchingBagLeftState = Boss06.PunchingBagState.Idle;
      this.punchingBagLeft.position = this.punchingBagLeftStartPosition;
      if (this.punchingBagPrefab)
      {
        // direction is set right after Instantiate, which is before the projectile's Start turns
        // it into velocity.
        UnityEngine.Object.Instantiate<Boss06PunchingBag>(this.punchingBagPrefab, this.punchingBagLeftTargetPosition + Vector3.down * 0.5f, Quaternion.identity).direction = (Vector2) Vector3.left;
        if (this.punchingBagHopePrefab)
          UnityEngine.Object.Instantiate<MoveGameObject>(this.punchingBagHopePrefab, this.punchingBagLeftTargetPosition + Vector3.down * 0.5f, Quaternion.identity);
      }
      UnityEngine.Object.Instantiate<ExplosionEffect>(this.explosionEffectPrefab, this.punchingBagLeftTargetPosition + Vector3.down * 5f, Quaternion.identity);
    }
    else
    {
      this.DetonateExplosions(this.punchingBagRight.gameObject);
      this.punchingBagRightState = Boss06.PunchingBagState.Idle;
      this.punchingBagRight.position = this.punchingBagRightStartPosition;
      if (this.punchingBagPrefab)
      {
        UnityEngine.Object.Instantiate<Boss06PunchingBag>(this.punchingBagPrefab, this.punchingBagRightTargetPosition + Vector3.down * 0.5f, Quaternion.identity).direction = (Vector2) Vector3.right;
        if (this.punchingBagHopePrefab)
          UnityEngine.Object.Instantiate<MoveGameObject>(this.punchingBagHopePrefab, this.punchingBagRightTargetPosition + Vector3.down * 0.5f, Quaternion.identity);
      }
      UnityEngine.Object.Instantiate<ExplosionEffect>(this.explosionEffectPrefab, this.punchingBagRightTargetPosition + Vector3.down * 5f, Quaternion.identity);
    }
    this.PlayBagPunchSound();
  }

  private void DetonateExplosions(GameObject punchingBag)
  {
    // Triggers each Explosion on the bag and its children at any depth. Inactive ones are skipped
    // by default.
    foreach (Explosion explosion in punchingBag.GetComponentsInChildren<Explosion>())
      explosion.Explode();
  }

  private void FlipX()
  {
    this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
  }

  public override void Hit(PlayerHit playerHit)
  {
    // base.Hit runs first, then the hitter's number and direction are saved for the knockback in
    // Die.
    base.Hit(playerHit);
    this.lastHitPlayerNumber = playerHit.playerNumber;
    this.lastHitDirection = playerHit.direction;
    if (this.healthBar)
      this.healthBar.SetHealth(this.healthCount / maxHealthCount, false);
    // The achievement fires only when health is at or below zero after a Special attack.
    if (this.healthCount > 0.0f || playerHit.attackType != PlayerHit.AttackType.Special)
      return;
    SteamAchievements.TriggerAchievement0(2);
  }

  public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
  {
    // Keeps the object alive for the death fall. Update destroys it after the white fade.
    enemyDeathArgs.destroyGameObject = false;
    base.Die(enemyDeathArgs, playerNumber);
    this.state = Boss06.State.Die;
    if (this.bossExplosionSpawner16x16)
      this.bossExplosionSpawner16x16.gameObject.SetActive(true);
    if (this.bossExplosionSpawner32x32)
      this.bossExplosionSpawner32x32.gameObject.SetActive(true);
    if (this.screenExplosionSpawner)
      this.screenExplosionSpawner.gameObject.SetActive(true);
    this.gravity = -19.62f;
    // The knockback follows the sign of the last hit's x direction. If that is zero, the boss
    // moves away from the last hitting player, or away from the camera centre if that player is
    // missing. E.g. a boss at x 2 hit by player one at x 5 with no x direction gets -1, then -8
    // units/s.
    if (this.lastHitDirection.x != 0.0f)
      this.velocity.x = Mathf.Sign(this.lastHitDirection.x);
    else if (this.lastHitPlayerNumber == Player.PlayerNumber.One && Player.player01Instance)
      this.velocity.x = this.transform.position.x < Player.player01Instance.transform.position.x ? -1f : 1f;
    else if (this.lastHitPlayerNumber == Player.PlayerNumber.Two && Player.player02Instance)
      this.velocity.x = this.transform.position.x < Player.player02Instance.transform.position.x ? -1f : 1f;
    else
      this.velocity.x = this.transform.position.x < CameraFollow.instance.transform.position.x ? -1f : 1f;
    this.velocity.x *= 8f;
    this.velocity.y = 16f;
    // Scale x is set opposite to the travel sign, the convention the bounce FlipX then keeps.
    this.transform.localScale = new Vector3(-Mathf.Sign(this.velocity.x), this.transform.localScale.y, this.transform.localScale.z);
    // Both bags rise back at 2 units/s while the boss falls.
    this.punchingBagLeftState = Boss06.PunchingBagState.Ascending;
    this.punchingBagRightState = Boss06.PunchingBagState.Ascending;
    // Disabling these colliders stops contact with the boss and the lowered bags during the death.
    this.GetComponent<BoxCollider2D>().enabled = false;
    this.punchingBagLeft.GetComponent<BoxCollider2D>().enabled = false;
    this.punchingBagRight.GetComponent<BoxCollider2D>().enabled = false;
    this.attack04Arm.SetActive(false);
    this.myAnimator.ChangeAnimationClip("Death");
  }

  public void PlayLandSound()
  {
    bool flag = (bool) (UnityEngine.Object) this.sfxrSynthController;
  }

  public void PlayGroundPunchSound()
  {
    if (!this.sfxrSynthController)
      return;
    this.sfxrSynthController.PlayAudioClip("GroundPunch");
  }

  public void PlayBagPunchSound()
  {
    if (!this.sfxrSynthController)
      return;
    this.sfxrSynthController.PlayAudioClip("BagPunch");
  }

  public void PlayJumpSound()
  {
    if (!this.sfxrSynthController)
      return;
    this.sfxrSynthController.PlayAudioClip("Jump");
  }

  public void PlayDescendPunchSound()
  {
    if (!this.sfxrSynthController)
      return;
    this.sfxrSynthController.PlayAudioClip("DescendPunch");
  }

  /// <summary>
  /// Only Descending and Ascending move a bag. Idle and WaitingToBePunched leave it where it is.
  /// </summary>
  public enum PunchingBagState
  {
    Idle,
    Descending,
    WaitingToBePunched,
    Ascending,
  }

  /// <summary>
  /// The fight loops from Idle through Attack04B and back to Idle. Arrive runs once at the start,
  /// and Die ends the fight.
  /// </summary>
  public enum State
  {
    Arrive,
    Idle,
    Attack01A,
    Attack01B,
    Attack02A,
    Attack02B,
    PreAttack03,
    Attack03A,
    Attack03B,
    PosAttack03,
    Attack04A,
    Attack04B,
    Die,
  }
}
