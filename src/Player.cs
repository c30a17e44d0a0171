/*
 * Runs one player character each frame. It reads input, applies gravity and smoothing to velocity,
 * and moves the body through Controller2D. It also handles ladders, water, hovering, springs,
 * bubble flows, pooled shooting, damage, death and level exit. Start derives the jump physics from
 * heights and times, then loads or seeds this player's stats in GameController, so values carry
 * across respawns. Trigger callbacks set flags that Update reads on later frames. Die writes the
 * stats back before destroying the object, so the next spawn resumes from them. Both players share
 * the static pools and instance references.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One instance per player, told apart by playerNumber. Every countdown field here decreases by
/// Time.deltaTime inside Update.
/// </summary>
public class Player : MonoBehaviour
{
	/// <summary>
	/// Static, so both players share these pools. Shooters take entry 0, remove it, and call
	/// Instantiate when a list is empty; SetupObjectPools replaces every list on each Start.
	/// </summary>
	public static List<PlayerBullet> bulletType01Pool = new List<PlayerBullet>();
	public static List<PlayerBullet> bulletType02Pool = new List<PlayerBullet>();
	public static List<PlayerBulletGhost> bulletType03Pool = new List<PlayerBulletGhost>();
	public static List<PlayerBulletFrog> bulletType04Pool = new List<PlayerBulletFrog>();
	public static List<PlayerBullet> bulletType05Pool = new List<PlayerBullet>();
	public static List<PlayerBullet> bulletType06Pool = new List<PlayerBullet>();
	/// <summary>
	/// Entries can refer to destroyed objects, so InstantiateBloodTrail tests entry 0 before
	/// reusing it.
	/// </summary>
	public static List<BloodTrail> bloodTrailPool = new List<BloodTrail>();

	/// <summary>
	/// Both appears only when Die opens a continue prompt covering both players at once.
	/// </summary>
	public enum PlayerNumber
    {
		None,
		One,
		Two,
		Both
    }
	/// <summary>
	/// Chooses this instance's GameController stats slot, stored position record, camera target
	/// slot, HUD slot and input queries. None matches no per-player branch.
	/// </summary>
	public PlayerNumber playerNumber = PlayerNumber.One;

	/// <summary>
	/// Assigned in SetupPlayerStats. Read by the camera clamp, LevelExit and
	/// GetNearestPlayerPosition, whose checks treat a destroyed instance as absent.
	/// </summary>
	public static Player player01Instance;
	public static Player player02Instance;

	[Header("Move Settings")]
	public float moveSpeed = 7.5f;
	/// <summary>
	/// Smoothing times for Mathf.SmoothDamp on velocity.x, in the air and on the ground. Lower
	/// values reach the target speed sooner.
	/// </summary>
	public float accelerationTimeAirborne = 0.2f;
	public float accelerationTimeGrounded = 0.1f;
	/// <summary>
	/// Negative floor for velocity.y, applied after each half gravity step. With the default, falls
	/// never exceed 100 units per second.
	/// </summary>
	public float maxFallSpeed = -100;

	[Header("Swim Settings")]
	public float moveSpeedSwimming = 4f;
	public float maxFallSpeedSwimming = -100;

	/// <summary>
	/// Start turns these into gravity and launch speeds. With 4 and 0.4, gravity is -50 and
	/// maxJumpVelocity is 20; minJumpHeight 1 gives minJumpVelocity 10, the speed a released jump
	/// is cut to.
	/// </summary>
	[Header("Jump Settings")]
	public float maxJumpHeight = 4f;
	public float minJumpHeight = 1f;
	public float timeToJumpApex = .4f;
	/// <summary>
	/// Jumps allowed before landing: with 2, one air jump follows a ground jump. Hover can start
	/// only when jumpCount equals this value.
	/// </summary>
	public int maxJumpCount = 2;
	/// <summary>
	/// Incremented by Jump and zeroed on landing, ladder grab and vertical bubble flow entry.
	/// Leaving water sets it to 1; springs set it above the maximum, which blocks air jumps.
	/// </summary>
	public int jumpCount;

	[Header("Jump Settings (Swimming)")]
	public float jumpHeightSwimming = 2.5f;
	public float timeToJumpApexSwimming = 0.7f;

	/// <summary>
	/// A jump pressed in the air is remembered for jumpBufferTime seconds. Update performs it on
	/// the first grounded frame while jumpBufferTimer is still positive.
	/// </summary>
	[Header("Jump Buffer Settings")]
	public float jumpBufferTime;
	public float jumpBufferTimer;

	/// <summary>
	/// After walking off a ledge, jumpGraceTimer keeps a ground jump available for jumpGraceTime
	/// seconds.
	/// </summary>
	[Header("Jump Grace Settings")]
	public float jumpGraceTime;
	public float jumpGraceTimer;

	/// <summary>
	/// hoverTimeLeft refills to hoverTime on the ground and on ladder grab. Hover(false) zeroes it,
	/// so each airtime allows one hover at most.
	/// </summary>
	[Header("Hover Settings")]
	public bool canHover = false;
	public float hoverTime = 2f;
	private float hoverTimeLeft;
	private bool isHovering;

	[Header("Hover Wings Renderers")]
	public SpriteRenderer hoverWing1;
	public SpriteRenderer hoverWing2;

	[Header("Ladder Settings")]
	public bool canGrabLadder = false;
	public bool isOnLadder = false;
	/// <summary>
	/// Set when a special fires. While it runs on a ladder, climbing and sprite updates are
	/// skipped, and further fire and special presses are ignored.
	/// </summary>
	private float ladderFreezeTime = 0.25f;
	private float ladderFreezeTimeLeft;
	public Ladder currentLadder = null;
	/// <summary>
	/// True only for the jump press that took the player off a ladder, so OnJumpInputDown can jump
	/// from mid-air.
	/// </summary>
	private bool detachedFromLadder;
	/// <summary>
	/// Both lists are indexed by ladderAnimationFrameIndex, so each needs an entry for every index
	/// passed to UpdateLadderAnimationFrameIndex.
	/// </summary>
	public List<Sprite> ladderIdleSprites = new List<Sprite>();
	public List<Sprite> ladderAttackSprites = new List<Sprite>();

	[Header("Bubble Flow Settings")]
	protected bool isOnHorizontalBubbleFlow = false;
	protected bool isOnVerticalBubbleFlow = false;
	/// <summary>
	/// Sum of targetVelocity over the bubble flows currently entered. Enter adds and exit
	/// subtracts, so overlapping flows combine.
	/// </summary>
	protected Vector2 bubbleFlowVelocity = Vector2.zero;

	/// <summary>
	/// After standing timeBeforeCheckForSmash seconds (0.125 by default), if the last frame moved
	/// the player up and smashCollisionMask geometry lies within smashRaycastLength above either
	/// top corner, the player dies by Smash.
	/// </summary>
	[Header("Smash Settings")]
	public bool checkForSmash;
	public float timeBeforeCheckForSmash = 0.125f;
	public float timeLeftBeforeCheckForSmash;
	public LayerMask smashCollisionMask;
	public float smashRaycastLength = PixelArtUtils.pixelSize;

	[Header("Continue Settings")]
	public int maxContinueCount = 3;
	public int continueCount;

	[Header("Life Settings")]
	public bool isAlive = true;
	public int maxLifeCount = 3;
	public int lifeCount;

	[Header("Health Settings")]
	public float maxHealthCount = 5f;
	public float healthCount;

	[Header("Bullet Settings")]
	public GameObject bulletFirePrefab;
	public PlayerBullet bulletType01Prefab;
	public float timeBetweenType01Shots;
	public PlayerBullet bulletType02Prefab;
	public float timeBetweenType02Shots;
	public PlayerBulletGhost bulletType03Prefab;
	public float timeBetweenType03Shots;
	public PlayerBulletFrog bulletType04Prefab;
	public float timeBetweenType04Shots;
	public Vector2 bulletType04SpawnPositionCrouchedOffset;
	public float timeBetweenType05Shots;
	public PlayerBullet bulletType05Prefab;
	/// <summary>
	/// Shot cooldown; positive means waiting. Shots add their interval instead of assigning it, so
	/// overshoot carries over: at -0.02 with a 0.1 interval, the next wait is 0.08.
	/// </summary>
	protected float timeForNextShot;

	[Header("Bullet Spawn Positions")]
	public Vector2 bulletSpawnPosition0Degress;
	public Vector2 bulletSpawnPosition45Degress;
	public Vector2 bulletSpawnPosition90Degress;
	public Vector2 bulletSpawnPosition270Degress;
	public Vector2 bulletSpawnPosition315Degress;
	public Vector2 bulletSpawnPositionCrouched;
	public Vector2 bulletSpawnPositionSwimming;
	public Vector2 bulletSpawnPositionLadder;
	/// <summary>
	/// Muzzle offset chosen by SetShootPositionOffset, given for facing right. Each shooter flips
	/// its x by the sign of localScale.x before use.
	/// </summary>
	protected Vector3 bulletSpawnPositionOffset;

	[Header("Bullet Spawn Position Check")]
	public bool checkGunTip;
	public LayerMask bulletObstacleRaycastMask;
	/// <summary>
	/// Start of the obstacle ray cast by GetGunTipPositionOffset, relative to the player position.
	/// </summary>
	public Vector2 bulletObstacleCheckRaycastOrigin = Vector2.up;

	[Header("Bullet Capsule Settings")]
	public ExplosionFragment bulletCapsulePrefab;
	public Vector2 bulletCapsuleSpawnPositionOffset;
	public Vector2 bulletCapsuleSpawnPositionCrouchedOffset;
	public Vector2 bulletCapsuleSpawnPositionLadderOffset;

	[Header("Player Special Attack Settings")]
	public PlayerGrenade player01SpecialPrefab;
	public PlayerBullet2 player02SpecialPrefab;
	public PlayerBullet2 player03SpecialPrefab;
	public float timeBetweenSpecialAttacks = 1f;
	/// <summary>
	/// One cooldown shared by all three special attacks; each adds timeBetweenSpecialAttacks when
	/// it fires.
	/// </summary>
	protected float timeForNextSpecialAttack = 0f;

	[Header("Score Settings")]
	public int score;

	[Header("Damage Settings")]
	public bool takingDamage = false;
	public float takingDamageTime = 1f;
	/// <summary>
	/// Knockback phase length. When it reaches zero, Update switches to recovering.
	/// </summary>
	public float takingDamageTimeLeft;
	public Vector2 damageRecoil;

	[Header("Recovery Settings")]
	public bool recovering = false;
	public float recoveringTime = 2f;
	public float recoveringTimeLeft;
	[Header("Blink Settings")]
	public float timeBetweenBlinks = 0.05f;
	/// <summary>
	/// Grows by timeBetweenBlinks at each toggle, like the shot cooldown, so the average blink rate
	/// does not depend on frame rate.
	/// </summary>
	public float timeForNextBlink;

	[Header("Death Settings")]
	public PlayerDeath playerDeathNormalPrefab;
	public PlayerDeath playerDeathFallPrefab;
	public PlayerDeath playerDeathSmashPrefab;

	[Header("Particle System Settings")]
	public ParticleSystem dustJump;
	public ParticleSystem dustLand;
	public ParticleSystem dustWalk;

	[Header("Other Prefab")]
	public BloodTrail bloodTrailPrefab;
	public GameObject waterSplashPrefab;

	protected bool grounded = false;
	/// <summary>
	/// Last frame's grounded value; Update compares it with grounded to detect a landing.
	/// </summary>
	private bool groundedOld = false;
	/// <summary>
	/// Set when both bottom-corner rays hit. fullyGroundedTransform is the object under both feet
	/// when the two rays hit the same one, otherwise null.
	/// </summary>
	private bool fullyGrounded;
	private Transform fullyGroundedTransform;
	[HideInInspector]
	public bool crouched;
	public bool stuck;
	public bool footIsUnderwater;
	/// <summary>
	/// Passed to controller.Move. True only on the frame the jump button went down, and only while
	/// this player's level is not completed.
	/// </summary>
	private bool jumpKeyDown;

	/// <summary>
	/// Internal state of Mathf.SmoothDamp. It must persist between frames; GrabOnLadder resets it.
	/// </summary>
	protected float velocityXSmoothing;

	/// <summary>
	/// Derived in Start and negative, so adding gravity pulls velocity.y down.
	/// </summary>
	protected float gravity;
	protected float maxJumpVelocity;
	protected float minJumpVelocity;

	/// <summary>
	/// With the defaults 2.5 and 0.7, gravitySwimming is about -10.2 and maxJumpVelocitySwimming
	/// about 7.14.
	/// </summary>
	protected float gravitySwimming;
	protected float maxJumpVelocitySwimming;

	/// <summary>
	/// gravitySpring ignores inspector values: -4.5 / 0.09 = -50.
	/// </summary>
	protected float gravitySpring;
	protected float maxJumpVelocitySpring;

	[Header("Lower Body Render Settings")]
	public Animator animator;
	public Animator upperBodyAnimator;
	public SpriteRenderer spriteRenderer;
	public SpriteRenderer upperBodySpriteRenderer;

	[Header("Swim Settings")]
	public bool isSwimming;
	public BubbleSpawner bubbleSpawner;

	[Header("Audio Sources - Movement Sounds")]
	public AudioSource audioSourceFootstepSound;
	private bool playFootstepSound;
	public AudioSource audioSourceJumpSound;
	public AudioSource audioSourceLandingSound;

	[Header("Audio Sources - Shooting Sounds")]
	public AudioSource audioSourceBulletType01Shot;
	public AudioSource audioSourceBulletType02Shot;
	public AudioSource audioSourceBulletType03Shot;
	public AudioSource audioSourceBulletType04Shot;
	public AudioSource audioSourceBulletType05Shot;
	public AudioSource audioSourceSpecialShot;

	[Header("Audio Sources - Other Sounds")]
	public AudioSource audioSourceHeadBumpSound;
	public AudioSource audioSourceHurtSound;
	public AudioSource audioSourceWaterSplashSound;
	public AudioSource audioSourceWingsSound;

	[Header("Death Sound Settings")]
	public bool playNormalDeathSound;
	public bool playFallDeathSound;
	public bool playSmashDeathSound;

	protected bool isFlying;
	protected bool isOnCar;
	protected bool springJump;

	/// <summary>
	/// Drives movement; aim lock and knockback keep it from following input. directionalInputFire
	/// receives every input and is later reshaped by SetDirectionalInputFire.
	/// </summary>
	protected Vector2 directionalInput;
	[HideInInspector]
	public Vector2 directionalInputFire;

	protected Controller2D controller;
	[HideInInspector]
	public Vector2 velocity;
	/// <summary>
	/// Refreshed in LateUpdate, so Update reads the previous frame's whole motion. Only the smash
	/// check uses it.
	/// </summary>
	Vector3 oldPosition;
	Vector2 frameDisplacement;

	[HideInInspector]
	public PlayerBullet.BulletType bulletType = PlayerBullet.BulletType.Type01;
	[HideInInspector]
	public int bulletType02Amount = 0;
	[HideInInspector]
	public int bulletType03Amount = 0;
	[HideInInspector]
	public int bulletType04Amount = 0;
	[HideInInspector]
	public int bulletType05Amount = 0;
	[HideInInspector]
	public int playerSubWeaponAmount;
	[HideInInspector]
	public int carSubWeaponAmount;

	/// <summary>
	/// True while inside a Trap-tagged trigger. No ground position is stored during that time.
	/// </summary>
	bool overTrap = false;
	/// <summary>
	/// Set by UpdateLadderAnimationFrameIndex and used to index the ladder sprite lists.
	/// </summary>
	int ladderAnimationFrameIndex = 0;
	protected bool godMode = false;
	protected bool invincible = false;
	bool shootingBullet;
	bool shootingSpecial;
	/// <summary>
	/// Counts landings. The landing sound plays only from the second one on, so the first touchdown
	/// is silent.
	/// </summary>
	int landCount;
	/// <summary>
	/// Raised by TrapHit and consumed by the next Update that does not take the ladder branch,
	/// which then calls Hit.
	/// </summary>
	bool takeDamage = false;
	/// <summary>
	/// Recorded on every Hit call, even ignored ones. Its x sets the direction the normal death
	/// effect falls.
	/// </summary>
	Vector2 lastHitDirection;
	Vector2 bloodTrailSpawnPosition;

	/// <summary>
	/// The record for this player's stored position is created only when none exists, so one record
	/// persists across respawns. Stats load before SetupHUD, so the HUD shows the loaded values.
	/// </summary>
	public virtual void Start()
    {
		if (playerNumber == PlayerNumber.One)
        {
			if (GameController.player01SafePosition == null)
            {
				GameController.player01SafePosition = new PlayerSafePosition
				{
					playerNumber = playerNumber,
				};
            }
        }
        else if (playerNumber == PlayerNumber.Two)
        {
			if (GameController.player02SafePosition == null)
			{
				GameController.player02SafePosition = new PlayerSafePosition
				{
					playerNumber = playerNumber,
				};
			}
        }

		controller = GetComponent<Controller2D>();

		// From h = ½·g·t², g = 2h/t², and v = g·t reaches the apex in t. Defaults: -8/0.16 = -50
		// and 50·0.4 = 20. The minimum uses v = √(2gh) = √100 = 10.
		gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
		maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
		minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);

		gravitySwimming = -(2 * jumpHeightSwimming) / Mathf.Pow(timeToJumpApexSwimming, 2);
		maxJumpVelocitySwimming = Mathf.Abs(gravitySwimming) * timeToJumpApexSwimming;

		// By the same formula, the numerator 4.5 is 2h for a height of 2.25, reached in 0.3
		// seconds.
		gravitySpring = -(4.5f) / Mathf.Pow(0.3f, 2);


		SetupCameraFollowTarget();
		SetupObjectPools();

		SetupPlayerStats();

		SetupColor(ColorScheme.ColorSwapTableType.Player);

		SetupHUD(true, true);

		// Adjust player sorting layer if it's player number 2
		if (playerNumber == PlayerNumber.Two)
		{
			// Player two draws on its own sorting layer. The wing renderers are optional, hence
			// the null checks.
			spriteRenderer.sortingLayerName = "Player 02";
			upperBodySpriteRenderer.sortingLayerName = "Player 02";
			if (hoverWing1)
				hoverWing1.sortingLayerName = "Player 02";
			if (hoverWing2)
				hoverWing2.sortingLayerName = "Player 02";
		}

		if (isSwimming)
			bubbleSpawner.Activate();

		// Starts with the wings hidden and hoverTimeLeft at zero; the first grounded frame refills
		// it when hovering is allowed.
		Hover(false);
	}

	/// <summary>
	/// Claims a camera target slot only when the camera permits it and the slot is empty, so an
	/// existing target is kept.
	/// </summary>
	protected void SetupCameraFollowTarget()
	{
		if (CameraFollow.instance && CameraFollow.instance.playerCanEnableCamera)
		{
			if (playerNumber == PlayerNumber.One)
			{
				if (!CameraFollow.instance.targetTransform01)
					CameraFollow.instance.targetTransform01 = transform;
			}
			else
			{
				if (playerNumber == PlayerNumber.Two)
				{
					if (!CameraFollow.instance.targetTransform02)
						CameraFollow.instance.targetTransform02 = transform;
				}
			}
		}
	}

	/// <summary>
	/// The pools are static, so any Player's Start empties them for both players.
	/// </summary>
	protected void SetupObjectPools()
    {
		bulletType01Pool = new List<PlayerBullet>();
		bulletType02Pool = new List<PlayerBullet>();
		bulletType03Pool = new List<PlayerBulletGhost>();
		bulletType04Pool = new List<PlayerBulletFrog>();
		bulletType05Pool = new List<PlayerBullet>();
		bulletType06Pool = new List<PlayerBullet>();
		bloodTrailPool = new List<BloodTrail>();
	}

	/// <summary>
	/// Resets everything to defaults and registers the static instance. It then loads the
	/// GameController stats when they are marked initialized, or seeds them from the defaults. The
	/// restart snapshot comes from GameController.GetPlayerStats, only the first time, when none
	/// exists yet.
	/// </summary>
	protected void SetupPlayerStats()
    {
		score = 0;
		continueCount = maxContinueCount;
		lifeCount = maxLifeCount;
		healthCount = maxHealthCount;

		bulletType = PlayerBullet.BulletType.Type01;
		bulletType02Amount = 0;
		bulletType03Amount = 0;
		bulletType04Amount = 0;
		bulletType05Amount = 0;
		playerSubWeaponAmount = 0;
		carSubWeaponAmount = 0;

		if (playerNumber == PlayerNumber.One)
		{
			player01Instance = this;

			if (GameController.player01Stats == null)
			{
				InitializePlayerStats(ref GameController.player01Stats);
			}
			else
			{
				if (GameController.player01Stats.isInitialized)
				{
					LoadPlayerStats(GameController.player01Stats);
				}
				else
				{
					InitializePlayerStats(ref GameController.player01Stats);
				}
			}

			if (GameController.player01StatsRestart == null)
			{
				GameController.player01StatsRestart = GameController.GetPlayerStats(GameController.player01Stats);
			}
		}
		else
		{
			if (playerNumber == PlayerNumber.Two)
			{
				player02Instance = this;

				if (GameController.player02Stats == null)
				{
					InitializePlayerStats(ref GameController.player02Stats);
				}
				else
				{
					if (GameController.player02Stats.isInitialized)
					{
						LoadPlayerStats(GameController.player02Stats);
					}
					else
					{
						InitializePlayerStats(ref GameController.player02Stats);
					}
				}

				if (GameController.player02StatsRestart == null)
				{
					GameController.player02StatsRestart = GameController.GetPlayerStats(GameController.player02Stats);
				}
			}
		}
	}

	/// <summary>
	/// Applies the color swap table for the character and color scheme this player selected,
	/// through the ColorSwap on this object.
	/// </summary>
	protected void SetupColor(ColorScheme.ColorSwapTableType colorSwapTableType)
	{
		if (playerNumber == PlayerNumber.One)
		{
			ColorScheme.instance.SwapColor(colorSwapTableType, GameController.player01SelectedChar, GameController.player01SelectedColorScheme, GetComponent<ColorSwap>());
		}
		else
		{
			if (playerNumber == PlayerNumber.Two)
			{
				ColorScheme.instance.SwapColor(colorSwapTableType, GameController.player02SelectedChar, GameController.player02SelectedColorScheme, GetComponent<ColorSwap>());
			}
		}
	}

	/// <summary>
	/// Sends this player's values to the HUD. Health is set to 0 first, then to the fraction: 3 of
	/// 5 gives 0.6, and executionAtStart goes only with the zero call. On a car only the car
	/// sub-weapon count is shown; otherwise every bullet count is.
	/// </summary>
	protected void SetupHUD(bool updateHealthCount = true, bool executionAtStart = true)
	{
		if (HUDController.instance)
		{
			HUDController.instance.ShowGameplay(playerNumber);

			HUDController.instance.SetPlayerScore(playerNumber, score);
			HUDController.instance.SetPlayerPortrait(playerNumber, GameController.player01SelectedChar, GameController.player02SelectedChar);
			if (updateHealthCount)
			{
				HUDController.instance.SetPlayerHealth(playerNumber, 0, executionAtStart);
				HUDController.instance.SetPlayerHealth(playerNumber, healthCount / maxHealthCount);
			}
			HUDController.instance.SetPlayerLifeCount(playerNumber, lifeCount);
			if (isOnCar)
			{
				HUDController.instance.SetCarSubWeaponBulletAmount(playerNumber, carSubWeaponAmount);
			}
			else
			{
				HUDController.instance.SetSelectedBulletType(playerNumber, bulletType);
				HUDController.instance.SetBulletAmount(playerNumber, PlayerBullet.BulletType.Type02, bulletType02Amount);
				HUDController.instance.SetBulletAmount(playerNumber, PlayerBullet.BulletType.Type03, bulletType03Amount);
				HUDController.instance.SetBulletAmount(playerNumber, PlayerBullet.BulletType.Type04, bulletType04Amount);
				HUDController.instance.SetBulletAmount(playerNumber, PlayerBullet.BulletType.Type05, bulletType05Amount);
				HUDController.instance.SetPlayerSubWeaponBulletAmount(playerNumber, playerSubWeaponAmount);
			}

			// Either instance recolors player one's portrait; player two's portrait is recolored
			// only by its own instance in a two-player game.
			ColorSwap player01ColorSwap = HUDController.instance.player01PortraitIconRenderer.GetComponent<ColorSwap>();
			ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player01SelectedChar, GameController.player01SelectedColorScheme, player01ColorSwap);

			if (GameController.twoPlayersGame)
			{
				if (playerNumber == PlayerNumber.One)
				{
					// When the partner has no lives left, its last stored score is shown from
					// GameController.
					if (GameController.player01Stats != null && GameController.player01Stats.lifeCount > 0 && GameController.player02Stats != null && GameController.player02Stats.lifeCount == 0)
					{
						HUDController.instance.SetPlayerScore(PlayerNumber.Two, GameController.player02Stats.score);
					}
				}
				else
				{
					if (playerNumber == PlayerNumber.Two)
					{
						ColorSwap player02ColorSwap = HUDController.instance.player02PortraitIconRenderer.GetComponent<ColorSwap>();
						ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player02SelectedChar, GameController.player02SelectedColorScheme, player02ColorSwap);

						if (GameController.player02Stats != null && GameController.player02Stats.lifeCount > 0 && GameController.player01Stats != null && GameController.player01Stats.lifeCount == 0)
						{
							HUDController.instance.SetPlayerScore(PlayerNumber.One, GameController.player01Stats.score);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Writes this instance's current values into its own GameController slot.
	/// </summary>
	public void InitializePlayerStats()
    {
		if (playerNumber == PlayerNumber.One)
			InitializePlayerStats(ref GameController.player01Stats);
		else
        {
			if (playerNumber == PlayerNumber.Two)
				InitializePlayerStats(ref GameController.player02Stats);
		}
    }

	/// <summary>
	/// ref lets this method replace the static field itself with a new PlayerStats marked
	/// initialized, holding a snapshot of the current values.
	/// </summary>
	protected void InitializePlayerStats(ref PlayerStats playerStats)
    {
		playerStats = new PlayerStats
		{
			playerNumber = playerNumber,
			isInitialized = true,

			score = score,
			continueCount = continueCount,
			maxContinueCount = maxContinueCount,
			lifeCount = lifeCount,
			maxLifeCount = maxLifeCount,
			healthCount = healthCount,
			maxHealthCount = maxHealthCount,

			bulletType = bulletType,
			bulletType02Amount = bulletType02Amount,
			bulletType03Amount = bulletType03Amount,
			bulletType04Amount = bulletType04Amount,
			bulletType05Amount = bulletType05Amount,
			playerSubWeaponAmount = playerSubWeaponAmount,
			carSubWeaponAmount = carSubWeaponAmount,
		};
	}

	/// <summary>
	/// Copies the stored values over the defaults; the max counts come from this component's own
	/// fields.
	/// </summary>
	protected void LoadPlayerStats(PlayerStats playerStats)
    {
		score = playerStats.score;
		continueCount = playerStats.continueCount;
		lifeCount = playerStats.lifeCount;
		healthCount = playerStats.healthCount;
		bulletType = playerStats.bulletType;
		bulletType02Amount = playerStats.bulletType02Amount;
		bulletType03Amount = playerStats.bulletType03Amount;
		bulletType04Amount = playerStats.bulletType04Amount;
		bulletType05Amount = playerStats.bulletType05Amount;
		playerSubWeaponAmount = playerStats.playerSubWeaponAmount;
		carSubWeaponAmount = playerStats.carSubWeaponAmount;
	}

	/// <summary>
	/// Gameplay runs only while alive: aim first, then either the ladder branch or movement, then
	/// cooldowns and landing. Recovery blinking, input, walk dust, camera clamp and animator
	/// updates run whether or not isAlive is set.
	/// </summary>
	public virtual void Update()
	{
		if (isAlive)
		{
			SetDirectionalInputFire();

			if (isOnLadder)
			{
				// While climbing, the current spot is stored every frame.
				StoreSafePositionOnLadder();

				upperBodySpriteRenderer.enabled = false;

				// During the freeze after a special on a ladder, facing, sprite and climbing
				// updates are all skipped.
				if (ladderFreezeTimeLeft > 0)
                {
					ladderFreezeTimeLeft -= Time.deltaTime;
				}
				else
				{
					if (directionalInputFire.x != 0)
						transform.localScale = new Vector3(directionalInputFire.x, transform.localScale.y, transform.localScale.z);

					// Shooting cancels climbing input for this frame and shows the attack frame
					// matching the current climb frame.
					if (shootingBullet)
					{
						directionalInput.y = 0f;
						spriteRenderer.sprite = ladderAttackSprites[ladderAnimationFrameIndex];
					}
					else if (shootingSpecial)
					{
						if (playerSubWeaponAmount > 0 && timeForNextSpecialAttack <= 0)
						{
							directionalInput.y = 0f;
							spriteRenderer.sprite = ladderAttackSprites[ladderAnimationFrameIndex];
						}
					}
					else
					{
						spriteRenderer.sprite = ladderIdleSprites[ladderAnimationFrameIndex];
					}

					if (directionalInput.y < 0)
					{
						if (!animator.enabled)
							animator.enabled = true;

						// Climbs at moveSpeed toward the ladder's bottom point and lets go within
						// one pixel of it.
						transform.position = Vector3.MoveTowards(transform.position, currentLadder.bottomPosition.position, moveSpeed * Time.deltaTime);

						if (Utils.Vector3IsAlmostEqual(transform.position, currentLadder.bottomPosition.position, PixelArtUtils.pixelSize))
						{
							DetachFromLadder();
						}
					}
					else if (directionalInput.y > 0)
					{
						if (!animator.enabled)
							animator.enabled = true;

						transform.position = Vector3.MoveTowards(transform.position, currentLadder.topPosition.position, moveSpeed * Time.deltaTime);

						if (Utils.Vector3IsAlmostEqual(transform.position, currentLadder.topPosition.position, PixelArtUtils.pixelSize))
						{
							// At the top the player stays attached unless the ladder allows
							// detaching there.
							if (currentLadder.dettachFromTop)
								DetachFromLadder();
						}
					}
					else
					{
						// With no vertical input, the animator is disabled so the climb pose
						// holds, and the idle frame is shown.
						if (animator.enabled)
                        {
							animator.enabled = false;
							spriteRenderer.sprite = ladderIdleSprites[ladderAnimationFrameIndex];
						}
					}
				}
			}
			else
			{
				// canGrabLadder and currentLadder come from the Ladder trigger. Holding down grabs
				// only above the bottom point and holding up only below the top, both while not
				// rising. y is rounded to an integer before the comparison.
				if (canGrabLadder && !isOnLadder && !takingDamage)
				{
					if (directionalInput.y < 0)
					{
						if (velocity.y <= 0)
						{
							if (Mathf.RoundToInt(transform.position.y) > currentLadder.bottomPosition.position.y)
							{
								GrabOnLadder(new Vector3(currentLadder.transform.position.x, transform.position.y, transform.position.z));
								// Leaves Update at once, so on the grab frame cooldowns, input,
								// dust and animator updates do not run.
								return;
							}
						}
					}
					else
					{
						if (directionalInput.y > 0)
						{
							if (velocity.y <= 0)
							{
								if (Mathf.RoundToInt(transform.position.y) < currentLadder.topPosition.position.y)
								{
									GrabOnLadder(new Vector3(currentLadder.transform.position.x, transform.position.y, transform.position.z));
									return;
								}
							}
						}
					}
				}

				// A trap contact from an earlier frame becomes a one-damage hit with no direction,
				// so the recoil pushes against facing.
				if (takeDamage)
                {
					takeDamage = false;
					Hit(new EnemyHit { damage = 1f, direction = Vector2.zero });
				}
				else
				{
					// Trap and platform rays run only on frames with no pending hit.
					CheckTrapsAndMovingPlatforms(false);

					// CheckTrapsAndMovingPlatforms stores ground positions only while standing, so
					// while swimming the spot is stored here every frame instead.
					if (isSwimming && !overTrap)
					{
						StoreSafePositionOnGround();
					}
				}

				// Knockback: input is ignored and the body slides opposite to facing, with half a
				// frame of gravity applied before and after the move.
				if (takingDamage)
				{
					if (takingDamageTimeLeft > 0)
					{
						takingDamageTimeLeft -= Time.deltaTime;

						velocity.y += gravity * Time.deltaTime / 2f;

						controller.Move(velocity * Time.deltaTime, new Vector2(-transform.localScale.x, 0), false);

						velocity.y += gravity * Time.deltaTime / 2f;

						// If we hit a wall or the ceilling, stop what we're doing and update the state
						if (controller.collisions.above || controller.collisions.below)
						{
							velocity.y = 0;
						}
					}
					else
					{
						// Knockback is over; recovery blinking starts.
						takingDamage = false;
						recovering = true;
						recoveringTimeLeft = recoveringTime;
					}
				}
				else
				{
					// Aim lock stops movement only; directionalInputFire still changes, so the
					// player can aim in place.
					if (MyInputManager.instance.GetAimLockButtonPressed(playerNumber))
					{
						directionalInput = Vector2.zero;
					}

					jumpKeyDown = false;
					if (playerNumber == PlayerNumber.One && GameController.player01CompletedLevel == false || playerNumber == PlayerNumber.Two && GameController.player02CompletedLevel == false)
						if (MyInputManager.instance.GetJumpButtonDown(playerNumber))
							jumpKeyDown = true;

					// Integrates velocity and moves through Controller2D; see Move for the order
					// of steps.
					Move(velocity * Time.deltaTime, directionalInput, jumpKeyDown);

					// Horizontal speed is zeroed only when blocked on the side the player faces.
					if (controller.collisions.left && transform.localScale.x < 0 || controller.collisions.right && transform.localScale.x > 0)
					{
						velocity.x = 0;
					}

					if (controller.collisions.above || controller.collisions.below)
					{
						velocity.y = 0;

						// Bump into ceiling
						if (controller.collisions.above)
						{
							Utils.PlayAudioSource(audioSourceHeadBumpSound);
						}

						// Stepped on ground
						if (controller.collisions.below)
						{
							// Landing restores every jump and ends spring gravity.
							jumpCount = 0;
							springJump = false;
						}
					}

					// Inside a vertical bubble flow the player never counts as grounded, so there
					// is no crouch, grace time or hover refill.
					if (isOnVerticalBubbleFlow)
						grounded = false;
					else
						grounded = controller.collisions.below;
					crouched = (grounded && directionalInput.x == 0f && directionalInput.y < 0f);

					if (grounded)
					{
						jumpGraceTimer = jumpGraceTime;

						if (canHover)
							hoverTimeLeft = hoverTime;
					}
                    else
                    {
						// Off the ground the grace timer drains, and MoveTowards stops it at
						// exactly zero.
						jumpGraceTimer = Mathf.MoveTowards(jumpGraceTimer, 0f, Time.deltaTime);
					}

					jumpBufferTimer = Mathf.MoveTowards(jumpBufferTimer, 0f, Time.deltaTime);

					if (checkForSmash && !godMode)
					{
						// Smash check
						if (grounded)
						{
							// The timer drains only while grounded and resets in the air.
							// MoveTowards lands exactly on 0, which makes the == 0 test below
							// reliable.
							timeLeftBeforeCheckForSmash = Mathf.MoveTowards(timeLeftBeforeCheckForSmash, 0f, Time.deltaTime);
						}
						else
						{
							timeLeftBeforeCheckForSmash = timeBeforeCheckForSmash;
						}

						// frameDisplacement.y above zero means the previous frame moved the player
						// up, for example on a rising platform pressing it into a ceiling.
						if (timeLeftBeforeCheckForSmash == 0f && frameDisplacement.y > 0.00001f)
						{
							RaycastHit2D hit01 = Physics2D.Raycast(controller.raycastOrigins.topLeft, Vector2.up, smashRaycastLength, smashCollisionMask);
							RaycastHit2D hit02 = Physics2D.Raycast(controller.raycastOrigins.topRight, Vector2.up, smashRaycastLength, smashCollisionMask);

							if (hit01 || hit02)
							{
								Die(PlayerDeath.DeathType.Smash);
							}
						}
					}

					if (canHover && isHovering)
					{
						// Hover time drains only while hovering. At zero, Hover(false) ends it and
						// the time stays 0 until refilled.
						hoverTimeLeft = Mathf.MoveTowards(hoverTimeLeft, 0f, Time.deltaTime);
						if (hoverTimeLeft == 0)
						{
							Hover(false);
						}
					}

					// Facing follows the aim: localScale.x takes directionalInputFire.x whenever
					// that is non-zero.
					if (directionalInputFire.x != 0)
						transform.localScale = new Vector3(directionalInputFire.x, transform.localScale.y, transform.localScale.z);
				}
			}

			// Bullet
			if (timeForNextShot > 0f)
			{
				// Both cooldowns tick on every living frame, including on ladders and during
				// knockback.
				timeForNextShot -= Time.deltaTime;
			}

			if (timeForNextSpecialAttack > 0f)
			{
				timeForNextSpecialAttack -= Time.deltaTime;
			}

			// Landing edge. The sound plays from the second landing on, outside fades and water;
			// dust spawns; footsteps are muted for the next PlayFootstepSound call.
			if (groundedOld == false && grounded == true)
			{
				landCount++;

				if (!footIsUnderwater && !isSwimming)
				{
					if (!Globals.fading && landCount > 1)
						Utils.PlayAudioSource(audioSourceLandingSound);

					Instantiate(dustLand, transform.position, Quaternion.identity);
					playFootstepSound = false;
				}
			}

			groundedOld = grounded;
		}

		// Blinking toggles the lower body and shows or hides the upper body object to match. When
		// recovery ends, both are forced visible.
		if (recovering)
		{
			if (timeForNextBlink > 0)
			{
				timeForNextBlink -= Time.deltaTime;
			}
			else
			{
				timeForNextBlink += timeBetweenBlinks;

				spriteRenderer.enabled = !spriteRenderer.enabled;
				upperBodySpriteRenderer.gameObject.SetActive(spriteRenderer.enabled);
			}

			if (recoveringTimeLeft > 0)
			{
				recoveringTimeLeft -= Time.deltaTime;
			}
			else
			{
				recovering = false;
				spriteRenderer.enabled = true;
				upperBodySpriteRenderer.gameObject.SetActive(spriteRenderer.enabled);
			}
		}

		// Player input - Keyboard and mouse stuff
		if (Time.timeScale > 0f && !Globals.fading)
		{
			// A press stored in jumpBufferTimer fires on the first grounded frame, after the foot
			// rays run with refreshed origins, as in OnJumpInputDown.
			if (grounded && jumpBufferTimer > 0f)
			{
				CheckTrapsAndMovingPlatforms(true);
				Jump();
			}

			if (playerNumber == PlayerNumber.One && GameController.player01CompletedLevel == false || playerNumber == PlayerNumber.Two && GameController.player02CompletedLevel == false)
			{
				// Buttons are read as held, so holding fire repeats at the cooldown rate.
				// Releasing clears the flags the ladder branch reads for its attack sprite.
				if (MyInputManager.instance.GetSpecialButtonPressed(playerNumber))
				{
					HandleSpecialKeyDown();
				}
				else
				{
					shootingSpecial = false;
				}

				if (MyInputManager.instance.GetFireButtonPressed(playerNumber))
				{
					HandleFireKeyDown();
				} 
				else
                {
					shootingBullet = false;
                }

				// Jump presses and releases are ignored inside vertical bubble flows.
				if (!isOnVerticalBubbleFlow)
				{
					if (MyInputManager.instance.GetJumpButtonDown(playerNumber))
					{
						HandleJumpKeyDown();
					}

					if (MyInputManager.instance.GetJumpButtonUp(playerNumber))
					{
						HandleJumpKeyUp();
					}
				}
			}
		}

		// Walk dust plays while moving on dry ground. It stops when speed is within one pixel of
		// zero, in the air, or while swimming.
		if (dustWalk)
		{
			if (!footIsUnderwater)
			{
				if (velocity.x != 0f && grounded && !isSwimming)
				{
					if (dustWalk.isStopped)
						dustWalk.Play();
				}
				if (Utils.FloatIsAlmostEqual(velocity.x, 0f, PixelArtUtils.pixelSize) || !grounded || isSwimming)
				{
					if (dustWalk.isPlaying)
						dustWalk.Stop();
				}
			}
		}

		// These run last, so they see this frame's final position and state.
		CheckCameraHorizontalLimits();

		SetAnimatorParameters();
	}

	/// <summary>
	/// LateUpdate runs after every Update, so the displacement includes motion caused by other
	/// objects this frame.
	/// </summary>
	private void LateUpdate()
	{
		frameDisplacement = transform.position - oldPosition;
		oldPosition = transform.position;
	}

	/// <summary>
	/// Blocked only by the ladder freeze. When ammo and cooldown allow, it sets shootingSpecial and
	/// restarts the freeze. Dispatch by selected character 1, 2 or 3 runs on every held frame, and
	/// each special method checks ammo and cooldown again itself.
	/// </summary>
	void HandleSpecialKeyDown()
	{
		if (!isOnLadder || !(isOnLadder && ladderFreezeTimeLeft > 0))
		{
			if (playerSubWeaponAmount > 0 && timeForNextSpecialAttack <= 0f)
			{
				shootingSpecial = true;
				ladderFreezeTimeLeft = ladderFreezeTime;

				if (isOnLadder)
				{
					if (directionalInputFire.x != 0)
						transform.localScale = new Vector3(directionalInputFire.x, transform.localScale.y, transform.localScale.z);

					if (animator.enabled)
						animator.enabled = false;

					spriteRenderer.sprite = ladderAttackSprites[ladderAnimationFrameIndex];
				}
			}
			else
			{
				shootingSpecial = false;
			}

			if (playerNumber == PlayerNumber.One)
			{
				if (GameController.player01SelectedChar == 1)
				{
					SpecialThrowGrenade();
				}
				else
				{
					if (GameController.player01SelectedChar == 2)
					{
						SpecialPawOfFury(player02SpecialPrefab, transform.localScale);
					}
					else
					{
						if (GameController.player01SelectedChar == 3)
						{
							SpecialVampireBat(player03SpecialPrefab);
						}
					}
				}
			} 
			else
            {
				if (playerNumber == PlayerNumber.Two)
				{
					if (GameController.player02SelectedChar == 1)
					{
						SpecialThrowGrenade();
					}
					else
					{
						if (GameController.player02SelectedChar == 2)
						{
							SpecialPawOfFury(player02SpecialPrefab, transform.localScale);
						}
						else
						{
							if (GameController.player02SelectedChar == 3)
							{
								SpecialVampireBat(player03SpecialPrefab);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// On a ladder the player turns toward the aim before shooting. shootingBullet is set even when
	/// the freeze blocks the shot.
	/// </summary>
	void HandleFireKeyDown()
	{
		if (!isOnLadder || !(isOnLadder && ladderFreezeTimeLeft > 0))
		{
			if (isOnLadder && directionalInputFire.x != 0)
				transform.localScale = new Vector3(directionalInputFire.x, transform.localScale.y, transform.localScale.z);

			Shoot();
		}

		shootingBullet = true;
	}

	/// <summary>
	/// While swimming, every press raises vertical speed to at least maxJumpVelocitySwimming, with
	/// no limit on presses. Otherwise a press hovers once all jumps are spent and hover time
	/// remains; any other press goes to OnJumpInputDown.
	/// </summary>
	void HandleJumpKeyDown()
	{
		if (isSwimming)
		{
			velocity.y = Mathf.Max(velocity.y, maxJumpVelocitySwimming);
			Utils.PlayAudioSource(audioSourceWaterSplashSound);
		}
		else
		{
			if (canHover && !isHovering && jumpCount == maxJumpCount && hoverTimeLeft > 0)
			{
				Hover(true);
			}
			else
			{
				OnJumpInputDown();
			}
		}
	}

	/// <summary>
	/// Releasing jump ends a hover and may then cut a rising jump short.
	/// </summary>
	void HandleJumpKeyUp()
	{
		if (isHovering)
		{
			Hover(false);
		}

		OnJumpInputUp();
	}

	/// <summary>
	/// Each of the three store methods writes one kind of position into this player's record and
	/// clears the other kinds. This one also clears lastGrabbedLadder.
	/// </summary>
	void StoreSafePositionOnGround()
	{
		if (playerNumber == PlayerNumber.One)
		{
			GameController.player01SafePosition.lastSafeGroundPosition = transform.position;
			GameController.player01SafePosition.lastSafeLadderPosition = Vector2.zero;
			GameController.player01SafePosition.lastGrabbedLadder = null;
			GameController.player01SafePosition.lastSafeMovingPlatform = null;
		}
		else
        {
			if (playerNumber == PlayerNumber.Two)
			{
				GameController.player02SafePosition.lastSafeGroundPosition = transform.position;
				GameController.player02SafePosition.lastSafeLadderPosition = Vector2.zero;
				GameController.player02SafePosition.lastGrabbedLadder = null;
				GameController.player02SafePosition.lastSafeMovingPlatform = null;
			}
		}
	}

	/// <summary>
	/// lastGrabbedLadder is left as GrabOnLadder set it, so the record holds both the ladder and
	/// the spot on it.
	/// </summary>
	void StoreSafePositionOnLadder()
	{
		if (playerNumber == PlayerNumber.One)
		{
			GameController.player01SafePosition.lastSafeGroundPosition = Vector2.zero;
			GameController.player01SafePosition.lastSafeLadderPosition = transform.position;
			GameController.player01SafePosition.lastSafeMovingPlatform = null;
		}
		else
		{
			if (playerNumber == PlayerNumber.Two)
			{
				GameController.player02SafePosition.lastSafeGroundPosition = Vector2.zero;
				GameController.player02SafePosition.lastSafeLadderPosition = transform.position;
				GameController.player02SafePosition.lastSafeMovingPlatform = null;
			}
		}
	}

	/// <summary>
	/// Stores the platform's transform rather than a world position.
	/// </summary>
	void StoreSafePositionOnMovingPlatform(RaycastHit2D hit)
    {
		if (playerNumber == PlayerNumber.One)
		{
			GameController.player01SafePosition.lastSafeGroundPosition = Vector2.zero;
			GameController.player01SafePosition.lastSafeLadderPosition = Vector2.zero;
			GameController.player01SafePosition.lastGrabbedLadder = null;
			GameController.player01SafePosition.lastSafeMovingPlatform = hit.collider.transform;
		}
		else
		{
			if (playerNumber == PlayerNumber.Two)
			{
				GameController.player02SafePosition.lastSafeGroundPosition = Vector2.zero;
				GameController.player02SafePosition.lastSafeLadderPosition = Vector2.zero;
				GameController.player02SafePosition.lastGrabbedLadder = null;
				GameController.player02SafePosition.lastSafeMovingPlatform = hit.collider.transform;
			}
		}
	}

	/// <summary>
	/// Copies the current movement flags into the stored position record before a respawn. The
	/// parameter hides the field of the same name, and the parameter's value is what gets written.
	/// </summary>
	void SetPlayerSafePositionData(PlayerNumber playerNumber)
	{
		if (playerNumber == PlayerNumber.One)
		{
			if (GameController.player01SafePosition != null)
			{
				GameController.player01SafePosition.checkForSmash = checkForSmash;
				GameController.player01SafePosition.isFootUnderwater = footIsUnderwater;
				GameController.player01SafePosition.isOnLadder = isOnLadder;
				GameController.player01SafePosition.isSwimming = isSwimming;
				GameController.player01SafePosition.playerNumber = playerNumber;
			}
		}
		else
        {
			if (playerNumber == PlayerNumber.Two)
			{
				if (GameController.player02SafePosition != null)
				{
					GameController.player02SafePosition.checkForSmash = checkForSmash;
					GameController.player02SafePosition.isFootUnderwater = footIsUnderwater;
					GameController.player02SafePosition.isOnLadder = isOnLadder;
					GameController.player02SafePosition.isSwimming = isSwimming;
					GameController.player02SafePosition.playerNumber = playerNumber;
				}
			}
		}
	}

	/// <summary>
	/// Runs only while grounded and not rising. It casts one pixel down from each bottom corner
	/// using the controller's mask and handles each hit on its own. Matching both feet then decides
	/// whether to store a ground position and which object is underfoot.
	/// </summary>
	void CheckTrapsAndMovingPlatforms(bool updateRaycastOrigins)
	{
		RaycastHit2D hitLeft, hitRight;

		if (grounded && velocity.y <= 0)
		{
			// The jump paths pass true so the corners are recomputed from the current collider
			// position.
			if (updateRaycastOrigins)
				controller.UpdateRaycastOrigins();

			hitLeft = Physics2D.Raycast(controller.raycastOrigins.bottomLeft, Vector2.down, PixelArtUtils.pixelSize, controller.collisionMask);
			if (hitLeft)
			{
				// A layer 12 collider tagged Platform Elevator or Through stores a moving-platform
				// position.
				if ((hitLeft.collider.gameObject.layer == 12))
					if (hitLeft.collider.CompareTag("Platform Elevator") || hitLeft.collider.CompareTag("Through"))
						StoreSafePositionOnMovingPlatform(hitLeft);

				// A Trap queues deferred damage. Elevators and unstable platforms instead receive
				// an Activate message, which a missing receiver silently ignores.
				if (hitLeft.collider.CompareTag("Trap"))
				{
					TrapHit();
				}
				else
				{
					if (hitLeft.collider.CompareTag("Platform Elevator"))
					{
						hitLeft.collider.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						if (hitLeft.collider.CompareTag("Unstable Platform"))
							hitLeft.collider.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
					}
				}
			}

			hitRight = Physics2D.Raycast(controller.raycastOrigins.bottomRight, Vector2.down, PixelArtUtils.pixelSize, controller.collisionMask);
			if (hitRight)
			{
				if ((hitRight.collider.gameObject.layer == 12))
					if (hitRight.collider.CompareTag("Platform Elevator") || hitRight.collider.CompareTag("Through"))
						StoreSafePositionOnMovingPlatform(hitRight);

				if (hitRight.collider.CompareTag("Trap"))
				{
					TrapHit();
				}
				else
				{
					if (hitRight.collider.CompareTag("Platform Elevator"))
					{
						hitRight.collider.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						if (hitRight.collider.CompareTag("Unstable Platform"))
							hitRight.collider.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
					}
				}
			}

			// RaycastHit2D converts to true only when a collider was hit.
			fullyGrounded = hitLeft && hitRight;

			if (grounded && fullyGrounded)
			{
				// A ground position is stored only when both feet stand on layer 8, or both on
				// layer 13, and the player is not over a trap.
				if ((hitLeft.collider.gameObject.layer == 8 && hitRight.collider.gameObject.layer == 8) ||
					hitLeft.collider.gameObject.layer == 13 && hitRight.collider.gameObject.layer == 13)
				{
					if (!overTrap)
						StoreSafePositionOnGround();
				}

				// One object under both feet becomes the parent for blood trails; feet on
				// different objects leave it null.
				if (hitLeft.transform.gameObject == hitRight.transform.gameObject)
					fullyGroundedTransform = hitLeft.transform;
				else
					fullyGroundedTransform = null;
			}
			else
			{
				fullyGroundedTransform = null;
			}
		}
		else
		{
			fullyGroundedTransform = null;
		}
	}

	/// <summary>
	/// Hover(true) zeroes vertical speed, and CalculateVelocityY then skips gravity, so height
	/// holds while horizontal movement goes on. Hover(false) zeroes the remaining time, so a hover
	/// cannot resume until the time refills.
	/// </summary>
	void Hover(bool value)
	{
		isHovering = value;

		if (value)
			velocity.y = 0f;
		else
			hoverTimeLeft = 0f;

		if (hoverWing1)
			hoverWing1.gameObject.SetActive(value);

		if (hoverWing2)
			hoverWing2.gameObject.SetActive(value);
	}

	/// <summary>
	/// During knockback, movement input keeps its last value while the aim still updates.
	/// </summary>
	public virtual void SetDirectionalInput(Vector2 input)
	{
		if (!takingDamage)
		{
			directionalInput = input;
		}

		directionalInputFire = input;
	}

	/// <summary>
	/// Only with both players present and not fading: a visible player's x is clamped to the
	/// camera's x plus or minus MAIN_CAMERA_WIDTH. Half the collider width is taken off, so the
	/// collider's edge, not its centre, meets the limit.
	/// </summary>
	void CheckCameraHorizontalLimits()
	{
		if (GameController.twoPlayersGame)
		{
			if (player01Instance && player02Instance)
			{
				if (!Globals.fading)
                {
					if (spriteRenderer.isVisible)
					{
						float halfColliderWidth = (controller.boxCollider.size.x / 2);

						if (transform.position.x <= CameraFollow.instance.transform.position.x - Globals.MAIN_CAMERA_WIDTH + halfColliderWidth)
						{
							transform.position = new Vector3(CameraFollow.instance.transform.position.x - Globals.MAIN_CAMERA_WIDTH + halfColliderWidth, transform.position.y, transform.position.z);
						}
						else
						{
							if (transform.position.x >= CameraFollow.instance.transform.position.x + Globals.MAIN_CAMERA_WIDTH - halfColliderWidth)
							{
								transform.position = new Vector3(CameraFollow.instance.transform.position.x + Globals.MAIN_CAMERA_WIDTH - halfColliderWidth, transform.position.y, transform.position.z);
							}
						}
					}
                }
			}
		}
	}

	/// <summary>
	/// Holding down on a ladder ignores the press. Otherwise the player detaches, the press is
	/// buffered, and the jump happens now when grounded, mid multi-jump, just detached, or within
	/// grace time. Walking off a ledge leaves jumpCount at 0, so only grace time allows that jump.
	/// </summary>
	public virtual void OnJumpInputDown()
	{
		if (isOnLadder && directionalInput.y < 0f)
			return;

		DetachFromLadder();

		jumpBufferTimer = jumpBufferTime;

		if (controller.collisions.below || (jumpCount > 0 && jumpCount < maxJumpCount) || detachedFromLadder || jumpGraceTimer > 0f)
		{
			CheckTrapsAndMovingPlatforms(true);
			Jump();
		}
	}

	/// <summary>
	/// The checks run only while the controller component exists. Fading, knockback or falling
	/// through a platform cancels the jump. Both timers clear so a buffered press fires once;
	/// launch speed is maxJumpVelocity, a third of it when stuck.
	/// </summary>
	public void Jump()
	{
		if (controller) // Also checking for componets after destroying the object
		{
			if (Globals.fading || takingDamage || controller.collisions.fallingThroughPlatform)
				return;
		}

		jumpBufferTimer = 0f;
		jumpGraceTimer = 0f;

		Utils.PlayAudioSource(audioSourceJumpSound);

		jumpCount++;
		velocity.y = (stuck) ? maxJumpVelocity / 3f : maxJumpVelocity;

		if (!stuck &&!footIsUnderwater && !isSwimming)
			Instantiate(dustJump, transform.position, Quaternion.identity);
	}

	/// <summary>
	/// Cuts upward speed to minJumpVelocity for short hops, but only while jumpCount is below
	/// maxJumpCount. With 2, the ground jump can be cut, but the air jump and a spring bounce
	/// (count 3) cannot.
	/// </summary>
	public virtual void OnJumpInputUp()
	{
		jumpBufferTimer = 0f;

		if (velocity.y > minJumpVelocity && jumpCount < maxJumpCount)
		{
			velocity.y = minJumpVelocity;
		}
	}

	/// <summary>
	/// In a horizontal bubble flow, speed eases toward the flow's speed at 32 units/s². Otherwise
	/// the target is input times speed (1 when stuck, the swim speed in water, 0 while crouched),
	/// smoothed with the grounded or airborne time.
	/// </summary>
	void CalculateVelocityX()
    {
		if (isOnHorizontalBubbleFlow)
		{
			velocity.x = Mathf.MoveTowards(velocity.x, bubbleFlowVelocity.x, 2 * 16 * Time.deltaTime);
		}
		else
		{
			// Horizontal Movement
			float targetVelocityX = 0;
			if (!crouched)
			{
				targetVelocityX = directionalInput.x * ((stuck) ? 1f : (isSwimming) ? moveSpeedSwimming : moveSpeed);
			}

			// Smoothing the velocity value
			velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);
		}
	}

	/// <summary>
	/// Adds half a frame of the matching gravity and applies the fall cap. Move calls this before
	/// and after moving, so each frame gets full gravity while the move uses the midpoint velocity.
	/// In a vertical flow it eases toward the flow's speed instead; while hovering it does nothing.
	/// </summary>
	void CalculateVelocityY()
	{
		if (isHovering)
			return;

		if (isOnVerticalBubbleFlow)
		{
			velocity.y = Mathf.MoveTowards(velocity.y, bubbleFlowVelocity.y, 2 * 16 * Time.deltaTime / 2);
			velocity.y = (velocity.y < maxFallSpeed) ? maxFallSpeed : velocity.y;
		}
		else
		{
			// Vertical Movement (While swimming)
			if (isSwimming)
			{
				velocity.y += gravitySwimming * Time.deltaTime / 2f;
				velocity.y = (velocity.y < maxFallSpeedSwimming) ? maxFallSpeedSwimming : velocity.y;
			}
			else
			{
				if (springJump)
				{
					velocity.y += gravitySpring * Time.deltaTime / 2f;
					velocity.y = (velocity.y < maxFallSpeed) ? maxFallSpeed : velocity.y;
				}
				// Vertical Movement (Normal)
				else
				{
					velocity.y += gravity * Time.deltaTime / 2f;
					velocity.y = (velocity.y < maxFallSpeed) ? maxFallSpeed : velocity.y;
				}
			}
		}
	}

	/// <summary>
	/// Frames with zero deltaTime, for example while paused, are skipped. The order is X, half
	/// gravity, controller move, then half gravity. The controller is given the fields velocity and
	/// directionalInput.
	/// </summary>
	void Move(Vector2 moveAmount, Vector2 input, bool jumpKeyDown)
	{
		if (Time.deltaTime == 0)
			return;

		CalculateVelocityX();

		CalculateVelocityY();
		controller.Move(velocity * Time.deltaTime, directionalInput, jumpKeyDown);
		CalculateVelocityY();
	}

	/// <summary>
	/// Raises takeDamage, so the damage lands in a later Update rather than in the middle of the
	/// ray checks.
	/// </summary>
	public void TrapHit()
	{
		if (isAlive && !takingDamage && !recovering)
        {
			takeDamage = true;
        }
	}

	/// <summary>
	/// Records the direction and ignores hits once this player has completed the level. Any hit
	/// ends a hover. Without invincibility and while vulnerable, Normal mode subtracts damage
	/// (never below 0) and Hardcore sets health to 0; other modes keep health. Example: 5 health, 1
	/// damage gives 4, shown as 0.8.
	/// </summary>
	public void Hit(EnemyHit enemyHit)
	{
		lastHitDirection = enemyHit.direction;

		if (playerNumber == PlayerNumber.One)
        {
			if (GameController.player01CompletedLevel)
				return;
		} 
		else
        {
			if (playerNumber == PlayerNumber.Two)
            {
				if (GameController.player02CompletedLevel)
					return;
			}	
		}

		if (isHovering)
		{
			Hover(false);
		}

		if (!invincible)
		{
			if (isAlive && !takingDamage && !recovering)
			{
				DetachFromLadder();

				if (GameController.gameMode == GameController.GameMode.Normal)
				{
					healthCount = Mathf.Max(0, healthCount - enemyHit.damage);
				}
				else
				{
					if (GameController.gameMode == GameController.GameMode.Hardcore)
					{
						healthCount = 0;
					}
				}

				HUDController.instance.SetPlayerHealth(playerNumber, healthCount / maxHealthCount);

				if (healthCount > 0)
				{
					Utils.PlayAudioSource(audioSourceHurtSound);

					// A hit while swimming skips knockback and starts recovery at once.
					if (isSwimming)
                    {
						recovering = true;
						recoveringTimeLeft = recoveringTime;
					} 
                    else
                    {
						takingDamage = true;
						takingDamageTimeLeft = takingDamageTime;
					}
						

					// Hits with no direction push against facing. Otherwise the push follows the
					// hit's x, and the player turns toward the source unless flying.
					if (!isSwimming && !isOnCar)
					{
						if (enemyHit.direction == Vector2.zero)
                        {
							velocity = new Vector2(damageRecoil.x * -transform.localScale.x, damageRecoil.y);
						}
						else
                        {
							velocity = new Vector2(damageRecoil.x * enemyHit.direction.x, damageRecoil.y);

							if (!isFlying)
								transform.localScale = new Vector3(-Mathf.Sign(enemyHit.direction.x), transform.localScale.y, transform.localScale.z);
						}
					}
				}
				else
				{
					Die(PlayerDeath.DeathType.Normal);
				}
			}
			else
			{
				// During recovery, and out of water, a hit deals no damage but adds direction × 5
				// × damage to velocity.
				if (recovering && !isSwimming)
				{
					velocity += enemyHit.direction * 5 * enemyHit.damage;
				}
			}
		}
	}

	/// <summary>
	/// Sets the caged flag only when at least one PlayerCage exists.
	/// </summary>
	void SetPlayerCaged()
	{
		if (PlayerCage.playerCages.Count > 0)
        {
			PlayerCage.playerCaged = true;
        }
	}

	/// <summary>
	/// Same death as Normal, but the respawn and game-over handling below is skipped.
	/// </summary>
	public void DieFromTnt()
	{
		Die(PlayerDeath.DeathType.Normal, true);
	}

	/// <summary>
	/// The isAlive check makes repeat calls do nothing. A life is taken if any remain and an empty
	/// health bar is shown. Health is then refilled and stats written to GameController before
	/// Destroy, so the next spawn loads full health with one life fewer.
	/// </summary>
	protected virtual void Die(PlayerDeath.DeathType deathType, bool killedByTnt = false)
	{
		if (isAlive)
		{
			isAlive = false;

			// Life
			healthCount = 0;
			if (lifeCount > 0)
			{
				lifeCount--;
				HUDController.instance.SetPlayerLifeCount(playerNumber, lifeCount);
			}

			SetupHUD(true, false);

			healthCount = maxHealthCount;

			InitializePlayerStats();

			// DEATH //
			if (deathType == PlayerDeath.DeathType.Normal)
			{
				if (playerDeathNormalPrefab)
				{
					PlayerDeath playerDeathNormal = Instantiate(playerDeathNormalPrefab, transform.position, Quaternion.identity);
					playerDeathNormal.SetPlayerNumber(playerNumber);

					// The effect falls along the hit's x, or backward against facing when the hit
					// had no horizontal part.
					if (lastHitDirection.x == 0f)
						playerDeathNormal.SetHorizontalDirection(-(int)Mathf.Sign(transform.localScale.x));
					else
						playerDeathNormal.SetHorizontalDirection((int)Mathf.Sign(lastHitDirection.x));


					if (playerNumber == PlayerNumber.One)
						playerDeathNormal.SwapColor(GameController.player01SelectedChar, GameController.player01SelectedColorScheme);
					else
					{
						if (playerNumber == PlayerNumber.Two)
							playerDeathNormal.SwapColor(GameController.player02SelectedChar, GameController.player02SelectedColorScheme);
					}
				}
				if (playNormalDeathSound && Sound.instance && Sound.instance.sfxrSynthController)
				{
					Sound.instance.sfxrSynthController.PlayAudioClip("PlayerNormalDeath");
				}
			}
			else
			{
				if (deathType == PlayerDeath.DeathType.Fall)
				{
					if (playerDeathFallPrefab)
					{
						// The fall effect appears 9 units below the camera's y, at the player's x.
						PlayerDeath playerDeathFall = Instantiate(playerDeathFallPrefab, new Vector3(transform.position.x, CameraFollow.instance.transform.position.y - 9f, transform.position.z), Quaternion.identity);
						playerDeathFall.SetPlayerNumber(playerNumber);
					}
					if (playFallDeathSound && Sound.instance && Sound.instance.sfxrSynthController)
					{
						Sound.instance.sfxrSynthController.PlayAudioClip("PlayerFallDeath");
					}
				}
				else
				{
					if (deathType == PlayerDeath.DeathType.Smash)
					{
						if (playerDeathSmashPrefab)
						{
							PlayerDeath playerDeathSmash = Instantiate(playerDeathSmashPrefab, transform.position + Vector3.up, Quaternion.identity);
							playerDeathSmash.SetPlayerNumber(playerNumber);

							if (playerNumber == PlayerNumber.One)
								playerDeathSmash.SwapColor(GameController.player01SelectedChar, GameController.player01SelectedColorScheme);
							else
							{
								if (playerNumber == PlayerNumber.Two)
									playerDeathSmash.SwapColor(GameController.player02SelectedChar, GameController.player02SelectedColorScheme);
							}
						}
						if (playSmashDeathSound && Sound.instance && Sound.instance.sfxrSynthController)
						{
							Sound.instance.sfxrSynthController.PlayAudioClip("PlayerSmashDeath");
						}
					}
				}
			}

			// Any death clears both no-death flags.
			GameController.noDeathStage = false;
			GameController.noDeathGame = false;

			if (!killedByTnt)
            {
				// With lives left, the player respawns after 2 seconds: Level_01_05 and
				// Level_07_01 use their stage spawners, other scenes the stored position. With
				// none left, the outcome depends on this player's continues and the partner's
				// lives and continues.
				if (GameController.twoPlayersGame)
				{
					if (playerNumber == PlayerNumber.One)
					{
						GameController.player01DiedOnStage = true;
						SetPlayerSafePositionData(playerNumber);

						// Player 01 Died
						if (lifeCount > 0)
						{
							if (GameController.instance.currentScene == Globals.SceneName.Level_01_05)
							{
								Stage0105.instance.SpawnPlayer01(2f);
							}
							else
							{
								if (GameController.instance.currentScene == Globals.SceneName.Level_07_01)
								{
									Stage0701.instance.SpawnPlayer01(2f);
								}
								else
								{
									// The camera stops following only when this player was its
									// target, was grounded and was not spring-jumping.
									if (springJump == false && grounded && CameraFollow.instance.targetTransform01 == transform)
										CameraFollow.instance.isActive = false;
									GameController.instance.ReleaseCameraFollowTarget(1);
									GameController.instance.RespawnPlayer(2f, GameController.player01SafePosition);
								}
							}
						}
						else
						{
							// Out of lives but with continues: if the partner is also out of
							// lives, a prompt appears for this player alone when the partner has
							// no continues, otherwise for both. A partner still playing leaves
							// only this player's HUD showing game over.
							if (continueCount > 0)
							{
								if (GameController.player02Stats.lifeCount == 0)
								{
									if (GameController.player02Stats.continueCount == 0)
									{
										UserInterface.instance.InstantiateGameOverContinue(2f, true, PlayerNumber.One, (GameController.instance.currentScene == Globals.SceneName.Level_02_03));
									}
									else
									{
										UserInterface.instance.InstantiateGameOverContinue(2f, false, PlayerNumber.Both, (GameController.instance.currentScene == Globals.SceneName.Level_02_03));
									}
								}
								else
								{
									HUDController.instance.ShowGameOver(playerNumber);
								}
							}
							else
							{
								// No lives and no continues: the game ends only when the partner
								// has neither. A partner with continues gets the prompt; a living
								// partner plays on.
								if (GameController.player02Stats.lifeCount == 0)
								{
									if (GameController.player02Stats.continueCount == 0)
									{
										UserInterface.instance.InstantiateGameOver(2f);
									}
									else
									{
										UserInterface.instance.InstantiateGameOverContinue(2f, true, PlayerNumber.Two, (GameController.instance.currentScene == Globals.SceneName.Level_02_03));
									}
								}
								else
								{
									HUDController.instance.ShowGameOver(playerNumber);
								}
							}
						}
					}
					else
					{
						if (playerNumber == PlayerNumber.Two)
						{
							GameController.player02DiedOnStage = true;
							SetPlayerSafePositionData(playerNumber);

							// Player 02 Died
							if (lifeCount > 0)
							{
								if (GameController.instance.currentScene == Globals.SceneName.Level_01_05)
								{
									Stage0105.instance.SpawnPlayer02(2f);
								}
								else
								{
									if (GameController.instance.currentScene == Globals.SceneName.Level_07_01)
									{
										Stage0701.instance.SpawnPlayer02(2f);
									}
									else
									{
										if (springJump == false && grounded && CameraFollow.instance.targetTransform02 == transform)
											CameraFollow.instance.isActive = false;
										GameController.instance.ReleaseCameraFollowTarget(2);
										GameController.instance.RespawnPlayer(2f, GameController.player02SafePosition);
									}
								}
							}
							else
							{
								if (continueCount > 0)
								{
									if (GameController.player01Stats.lifeCount == 0)
									{
										if (GameController.player01Stats.continueCount == 0)
										{
											UserInterface.instance.InstantiateGameOverContinue(2f, true, PlayerNumber.Two, (GameController.instance.currentScene == Globals.SceneName.Level_02_03));
										}
										else
										{
											UserInterface.instance.InstantiateGameOverContinue(2f, false, PlayerNumber.Both, (GameController.instance.currentScene == Globals.SceneName.Level_02_03));
										}
									}
									else
									{
										HUDController.instance.ShowGameOver(playerNumber);
									}
								}
								else
								{
									if (GameController.player01Stats.lifeCount == 0)
									{
										if (GameController.player01Stats.continueCount == 0)
										{
											UserInterface.instance.InstantiateGameOver(2f);
										}
										else
										{
											UserInterface.instance.InstantiateGameOverContinue(2f, true, PlayerNumber.One, (GameController.instance.currentScene == Globals.SceneName.Level_02_03));
										}
									}
									else
									{
										HUDController.instance.ShowGameOver(playerNumber);
									}
								}
							}
						}
					}
				}
				else
				{
					// Single player always uses slot one and the stage spawners' player one
					// entries.
					GameController.player01DiedOnStage = true;
					SetPlayerSafePositionData(playerNumber);

					// Single Player
					if (lifeCount > 0)
					{
						if (GameController.instance.currentScene == Globals.SceneName.Level_01_05)
						{
							Stage0105.instance.SpawnPlayer01(2f);
						}
						else
						{
							if (GameController.instance.currentScene == Globals.SceneName.Level_07_01)
							{
								Stage0701.instance.SpawnPlayer01(2f);
							}
							else
							{
								GameController.instance.RespawnPlayer(2f, GameController.player01SafePosition);
							}
						}
					}
					else
					{
						if (continueCount > 0)
						{
							UserInterface.instance.InstantiateGameOverContinue(2f, true, PlayerNumber.One, (GameController.instance.currentScene == Globals.SceneName.Level_02_03));
						}
						else
						{
							UserInterface.instance.InstantiateGameOver(2f);
						}
					}
				}
			}

			// The object is destroyed last, after every respawn input has been written to
			// GameController.
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Animator parameters are left unchanged while the game is paused.
	/// </summary>
	void SetAnimatorParameters()
	{
		if (Time.timeScale > 0f)
		{
			animator.SetFloat("MoveSpeedX", Mathf.Abs(velocity.x));
			animator.SetBool("Grounded", grounded);
			animator.SetBool("Crouched", crouched);
			animator.SetBool("OnLadder", isOnLadder);
			animator.SetBool("TakingDamage", takingDamage);
			animator.SetBool("Swimming", isSwimming);

			SetUpperBodyAnimatorParameters();
		}
	}

	void SetUpperBodyAnimatorParameters()
	{
		if (upperBodyAnimator.gameObject.activeSelf)
		{
			upperBodyAnimator.SetFloat("HorizontalInput", Mathf.Abs(directionalInputFire.x));
			upperBodyAnimator.SetFloat("VerticalInput", directionalInputFire.y);

			// Replays the upper body's current state on its first layer at the lower body's
			// normalized time each frame, so both halves animate in step.
			upperBodyAnimator.Play(0, -1, animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
		}
	}

	/// <summary>
	/// Reshapes the aim for the current posture. On a ladder it is horizontal only, defaulting to
	/// facing. Swimming in open water drops the vertical part. In the air, no input means facing.
	/// Grounded cases go to SetDirectionalInputFireGrounded.
	/// </summary>
	private void SetDirectionalInputFire()
	{
		// Calculate player normalized direction
		if (isOnLadder)
		{
			if (directionalInputFire.x == 0f && directionalInputFire.y == 0f)
			{
				directionalInputFire.x = Mathf.Sign(transform.localScale.x);
			}

			directionalInputFire.y = 0f;
		}
		else
		{
			if (isSwimming)
			{
				if (grounded)
				{
					SetDirectionalInputFireGrounded();
				}
				else
				{
					directionalInputFire.y = 0f;
				}
			}
			else
			{
				if (grounded)
				{
					SetDirectionalInputFireGrounded();
				}
				else
				{
					if (directionalInputFire.x == 0f && directionalInputFire.y == 0f)
					{
						directionalInputFire.x = Mathf.Sign(transform.localScale.x);
					}
				}
			}
		}
	}

	/// <summary>
	/// Crouched shots always go straight ahead. Standing, with no horizontal aim and not aiming up,
	/// gets the facing x: no input becomes forward, and straight down becomes a forward-down
	/// diagonal.
	/// </summary>
	private void SetDirectionalInputFireGrounded()
	{
		if (crouched)
		{
			directionalInputFire.x = Mathf.Sign(transform.localScale.x);
			directionalInputFire.y = 0f;
		}
		else
		{
			if (directionalInputFire.x == 0f && directionalInputFire.y <= 0f)
			{
				directionalInputFire.x = Mathf.Sign(transform.localScale.x);
			}
		}
	}

	/// <summary>
	/// Picks the facing-right muzzle offset, by posture first (crouch, open water, ladder) and then
	/// by aim. Straight down uses the 315° offset on the ground and 270° in the air; the Frog
	/// bullet adds its own crouched offset.
	/// </summary>
	private void SetShootPositionOffset()
	{
		if (crouched)
		{
			if (bulletType == PlayerBullet.BulletType.Type04)
				bulletSpawnPositionOffset = bulletSpawnPositionCrouched + bulletType04SpawnPositionCrouchedOffset;
			else
				bulletSpawnPositionOffset = bulletSpawnPositionCrouched;
		}
		else
		{
			if (isSwimming && !grounded)
				bulletSpawnPositionOffset = bulletSpawnPositionSwimming;
			else
			{
				if (isOnLadder)
				{
					bulletSpawnPositionOffset = bulletSpawnPositionLadder;
				}
				else
				{
					if (directionalInputFire.x == 0f)
					{
						if (directionalInputFire.y < 0f)
						{
							if (grounded)
								bulletSpawnPositionOffset = bulletSpawnPosition315Degress;
							else
								bulletSpawnPositionOffset = bulletSpawnPosition270Degress;
						}
						else
						{
							if (directionalInputFire.y > 0f)
								bulletSpawnPositionOffset = bulletSpawnPosition90Degress;
							else
								bulletSpawnPositionOffset = bulletSpawnPosition0Degress; // Just for safety
						}
					}
					else
					{
						if (directionalInputFire.y < 0f)
							bulletSpawnPositionOffset = bulletSpawnPosition315Degress;
						else if (directionalInputFire.y > 0f)
							bulletSpawnPositionOffset = bulletSpawnPosition45Degress;
						else
							bulletSpawnPositionOffset = bulletSpawnPosition0Degress;
					}
				}
			}
		}
	}

	// Shoot bullet (Typedef)
	public virtual void Shoot()
	{
		// Reshapes the aim and picks the offset, then fires the selected type unless in knockback
		// or cooling down. Type01 has unlimited ammo and a random spread of ±3°. Type02 fires five
		// bullets 12.5° apart; only the centre one spawns muzzle fire and a casing, and the volley
		// costs one ammo.
		SetDirectionalInputFire();
		SetShootPositionOffset();

		if (isSwimming && !grounded && directionalInputFire.x == 0f)
			directionalInputFire.x = Mathf.Sign(transform.localScale.x);

		if (!takingDamage && timeForNextShot <= 0f)
		{
			// NORMAL BULLET
			if (bulletType == PlayerBullet.BulletType.Type01)
			{
				Utils.PlayAudioSource(audioSourceBulletType01Shot, 0.1f);

				ShootBullet(bulletType, bulletType01Prefab, directionalInputFire, Random.Range(-3f, 3f), true, true, transform.localScale);

				// Type01 adds its interval here; every other type adds it through
				// DecrementBulletAmount.
				timeForNextShot += timeBetweenType01Shots;
			}
			else
			{
				// FAN BULLET
				if (bulletType == PlayerBullet.BulletType.Type02)
				{
					Utils.PlayAudioSource(audioSourceBulletType02Shot, 0.1f);

					ShootBullet(bulletType, bulletType02Prefab, directionalInputFire, 25f, false, false, transform.localScale);
					ShootBullet(bulletType, bulletType02Prefab, directionalInputFire, 12.5f, false, false, transform.localScale);
					ShootBullet(bulletType, bulletType02Prefab, directionalInputFire, 0f, true, true, transform.localScale);
					ShootBullet(bulletType, bulletType02Prefab, directionalInputFire, -12.5f, false, false, transform.localScale);
					ShootBullet(bulletType, bulletType02Prefab, directionalInputFire, -25f, false, false, transform.localScale);

					DecrementBulletAmount(ref bulletType02Amount, timeBetweenType02Shots);
				}
				else
				{
					// GHOST BULLET
					if (bulletType == PlayerBullet.BulletType.Type03)
					{
						Utils.PlayAudioSource(audioSourceBulletType03Shot, 0.1f);

						ShootBulletGhost(bulletType, bulletType03Prefab, directionalInputFire, true, true);

						DecrementBulletAmount(ref bulletType03Amount, timeBetweenType03Shots);
					}
					else
					{
						// FROG BULLET
						if (bulletType == PlayerBullet.BulletType.Type04)
						{
							Utils.PlayAudioSource(audioSourceBulletType04Shot);

							ShootBulletFrog(bulletType, bulletType04Prefab, 0f, true, true, transform.localScale);

							DecrementBulletAmount(ref bulletType04Amount, timeBetweenType04Shots);
						}
						else
						{
							if (bulletType == PlayerBullet.BulletType.Type05)
							{
								Utils.PlayAudioSource(audioSourceBulletType05Shot);

								ShootBullet(bulletType, bulletType05Prefab, directionalInputFire, 0f, true, true, transform.localScale);

								DecrementBulletAmount(ref bulletType05Amount, timeBetweenType05Shots);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// When enabled, casts from the check origin to the intended muzzle point. On an obstacle, the
	/// returned offset is the hit point, which keeps the bullet from spawning inside it.
	/// Debug.DrawRay only draws in the editor.
	/// </summary>
	private Vector2 GetGunTipPositionOffset(Vector2 spawnPositionOffset)
	{
		if (checkGunTip)
		{
			Vector2 gunTipOrigin = (Vector2)transform.position + bulletObstacleCheckRaycastOrigin;
			Vector2 newRayPosition = (Vector2)transform.position + spawnPositionOffset;
			Vector2 directionToTarget = newRayPosition - gunTipOrigin;

			float distanceToTarget = Vector2.Distance(gunTipOrigin, newRayPosition);

			RaycastHit2D hit = Physics2D.Raycast(gunTipOrigin, directionToTarget, distanceToTarget, bulletObstacleRaycastMask);
			Debug.DrawRay(gunTipOrigin, directionToTarget * distanceToTarget, Color.green);

			if (hit)
			{
				return hit.point - (Vector2)transform.position;
			}
		}

		return spawnPositionOffset;
	}

	/// <summary>
	/// Flips the offset to match facing and clips it at obstacles. A pooled bullet of the type is
	/// activated, placed, aimed along the direction turned by angle about z, given velocity, owner
	/// and layer mask, then removed from the pool. A new instance gets only direction and owner.
	/// </summary>
	protected void ShootBullet(PlayerBullet.BulletType pBulletType, PlayerBullet playerBulletPrefab, Vector2 direction, float angle, bool instantiateBulletFire, bool instantiateBulletCapsule, Vector2 localScale)
	{
		Vector2 shootPositionOffset = bulletSpawnPositionOffset;
		shootPositionOffset.x *= Mathf.Sign(transform.localScale.x);

		shootPositionOffset = GetGunTipPositionOffset(shootPositionOffset);

		if (pBulletType == PlayerBullet.BulletType.Type01 & bulletType01Pool.Count > 0)
		{
			bulletType01Pool[0].gameObject.SetActive(true);

			bulletType01Pool[0].transform.position = transform.position + (Vector3)shootPositionOffset;
			bulletType01Pool[0].SetBulletDirection((Quaternion.AngleAxis(angle, Vector3.forward) * direction), localScale);
			bulletType01Pool[0].SetVelocityAndLocalScale();
			bulletType01Pool[0].playerNumber = playerNumber;
			bulletType01Pool[0].SetLayerMask();

			bulletType01Pool.RemoveAt(0);
		} 
		else
		{
			if (pBulletType == PlayerBullet.BulletType.Type02 & bulletType02Pool.Count > 0)
			{
				bulletType02Pool[0].gameObject.SetActive(true);

				bulletType02Pool[0].transform.position = transform.position + (Vector3)shootPositionOffset;
				bulletType02Pool[0].SetBulletDirection((Quaternion.AngleAxis(angle, Vector3.forward) * direction), localScale);
				bulletType02Pool[0].SetVelocityAndLocalScale();
				bulletType02Pool[0].playerNumber = playerNumber;
				bulletType02Pool[0].SetLayerMask();

				bulletType02Pool.RemoveAt(0);
			}
			else
			{
				if (pBulletType == PlayerBullet.BulletType.Type05 & bulletType05Pool.Count > 0)
				{
					bulletType05Pool[0].gameObject.SetActive(true);

					bulletType05Pool[0].transform.position = transform.position + (Vector3)shootPositionOffset;
					bulletType05Pool[0].SetBulletDirection((Quaternion.AngleAxis(angle, Vector3.forward) * direction), localScale);
					bulletType05Pool[0].SetVelocityAndLocalScale();
					bulletType05Pool[0].playerNumber = playerNumber;
					bulletType05Pool[0].SetLayerMask();

					bulletType05Pool.RemoveAt(0);
				}
				else
				{
					// Also handles types with no pool here, so any PlayerBullet prefab can be
					// fired.
					PlayerBullet playerBulletInstance = Instantiate(playerBulletPrefab, transform.position + (Vector3)shootPositionOffset, Quaternion.identity);
					playerBulletInstance.SetBulletDirection((Quaternion.AngleAxis(angle, Vector3.forward) * direction), localScale);
					playerBulletInstance.playerNumber = playerNumber;
				}
			}
        }

		if (instantiateBulletFire)
        {
			InstantiateBulletFire(directionalInputFire, shootPositionOffset);
		}

		if (instantiateBulletCapsule)
        {
			InstantiateBulletCapsule(bulletCapsuleSpawnPositionOffset, bulletCapsuleSpawnPositionCrouchedOffset, bulletCapsuleSpawnPositionLadderOffset);
		}
	}

	/// <summary>
	/// Unlike the other shooters, there is no obstacle clipping; ResetBullet receives both the
	/// position and the aim.
	/// </summary>
	protected void ShootBulletGhost(PlayerBullet.BulletType pBulletType, PlayerBulletGhost playerBulletPrefab, Vector2 direction, bool instantiateBulletFire, bool instantiateBulletCapsule)
	{
		Vector2 shootPositionOffset = bulletSpawnPositionOffset;
		shootPositionOffset.x *= Mathf.Sign(transform.localScale.x);

		if (pBulletType == PlayerBullet.BulletType.Type03 && bulletType03Pool.Count > 0)
		{
			bulletType03Pool[0].gameObject.SetActive(true);
			bulletType03Pool[0].ResetBullet(transform.position + (Vector3)shootPositionOffset, directionalInputFire);
			bulletType03Pool[0].playerNumber = playerNumber;
			bulletType03Pool.RemoveAt(0);
		}
		else
		{
			PlayerBulletGhost playerBulletInstanceGhost = Instantiate(playerBulletPrefab, transform.position + (Vector3)shootPositionOffset, Quaternion.identity);
			playerBulletInstanceGhost.ResetBullet(transform.position + (Vector3)shootPositionOffset, directionalInputFire);
			playerBulletInstanceGhost.playerNumber = playerNumber;
		}

		if (instantiateBulletFire)
        {
			InstantiateBulletFire(directionalInputFire, shootPositionOffset);
		}

		if (instantiateBulletCapsule)
        {
			InstantiateBulletCapsule(bulletCapsuleSpawnPositionOffset, bulletCapsuleSpawnPositionCrouchedOffset, bulletCapsuleSpawnPositionLadderOffset);
		}
	}

	/// <summary>
	/// ResetBullet receives the aim, the given scale and whether the player is grounded.
	/// </summary>
	protected void ShootBulletFrog(PlayerBullet.BulletType pBulletType, PlayerBulletFrog playerBulletPrefab, float angle, bool instantiateBulletFire, bool instantiateBulletCapsule, Vector2 localScale)
	{
		Vector2 shootPositionOffset = bulletSpawnPositionOffset;
		shootPositionOffset.x *= Mathf.Sign(transform.localScale.x);

		shootPositionOffset = GetGunTipPositionOffset(shootPositionOffset);

		if (pBulletType == PlayerBullet.BulletType.Type04 && bulletType04Pool.Count > 0)
		{
			bulletType04Pool[0].gameObject.SetActive(true);

			bulletType04Pool[0].transform.position = transform.position + (Vector3)shootPositionOffset;
			bulletType04Pool[0].ResetBullet(directionalInputFire, localScale, grounded);
			bulletType04Pool[0].playerNumber = playerNumber;

			bulletType04Pool.RemoveAt(0);
		}
		else
		{
			PlayerBulletFrog playerBulletInstance = Instantiate(playerBulletPrefab, transform.position + (Vector3)shootPositionOffset, Quaternion.identity);
			playerBulletInstance.ResetBullet(directionalInputFire, localScale, grounded);
			playerBulletInstance.playerNumber = playerNumber;
		}

		if (instantiateBulletFire)
        {
			InstantiateBulletFire(directionalInputFire, shootPositionOffset);
		}

		if (instantiateBulletCapsule)
        {
			InstantiateBulletCapsule(bulletCapsuleSpawnPositionOffset, bulletCapsuleSpawnPositionCrouchedOffset, bulletCapsuleSpawnPositionLadderOffset);
		}
	}

    /// <summary>
    /// Muzzle fire is parented to the player so it moves with it. Its rotation is atan2 of the aim,
    /// minus 180° when facing left, because the copied negative scale already mirrors it: aim
    /// (-1,0) gives 180°, minus 180 is 0°, drawn facing left.
    /// </summary>
    protected void InstantiateBulletFire(Vector2 direction, Vector2 spawnPositionOffset)
    {
		if (bulletFirePrefab)
		{
			GameObject bulletFireInstance = Instantiate(bulletFirePrefab, transform.position + (Vector3)spawnPositionOffset, Quaternion.identity);

			// Calculate bullet fire rotation
			float rotationZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

			if (transform.localScale.x < 0f)
				rotationZ = rotationZ - 180f;

			bulletFireInstance.transform.localScale = transform.localScale;
			bulletFireInstance.transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);
			bulletFireInstance.transform.SetParent(transform);
		}
	}

	/// <summary>
	/// Crouching and swimming share one casing offset, ladders use another, and other postures the
	/// default. Each is flipped to match facing.
	/// </summary>
	void InstantiateBulletCapsule(Vector2 spawnPositionOffset, Vector2 spawnPositionCrouchedOffset, Vector2 spawnPositionLadderOffset)
    {
		if (bulletCapsulePrefab)
		{
			Vector2 offset;

			if (crouched || isSwimming)
				offset = spawnPositionCrouchedOffset;
			else
			{
				if (isOnLadder)
					offset = spawnPositionLadderOffset;
				else
					offset = spawnPositionOffset;
			}

			offset.x *= Mathf.Sign(transform.localScale.x);

			Instantiate(bulletCapsulePrefab, transform.position + (Vector3)offset, Quaternion.identity);
		}
	}

	/// <summary>
	/// Spends one ammo, updates the HUD, returns to Type01 when ammo is empty, and adds the
	/// cooldown. Callers must pass the ammo field of the selected type, because the HUD update uses
	/// bulletType.
	/// </summary>
	protected void DecrementBulletAmount(ref int bulletAmount, float timeBetweenShots)
	{
		bulletAmount--;
		HUDController.instance.SetBulletAmount(playerNumber, bulletType, bulletAmount);

		if (bulletAmount == 0)
		{
			bulletType = PlayerBullet.BulletType.Type01;
			HUDController.instance.SetSelectedBulletType(playerNumber, bulletType);
		}

		timeForNextShot += timeBetweenShots;
	}

	/// <summary>
	/// Checks prefab, ammo and cooldown, aims as Shoot does, then throws along the normalized aim,
	/// marked underwater while swimming. One sub-weapon ammo is spent, with muzzle fire and casing.
	/// </summary>
	protected void SpecialThrowGrenade()
	{
		if (player01SpecialPrefab)
		{
			if (playerSubWeaponAmount > 0)
			{
				if (timeForNextSpecialAttack <= 0f)
				{
					timeForNextSpecialAttack += timeBetweenSpecialAttacks;

					SetDirectionalInputFire();
					SetShootPositionOffset();

					if (isSwimming && !grounded && directionalInputFire.x == 0f) 
						directionalInputFire.x = Mathf.Sign(transform.localScale.x);

					Vector2 shootPositionOffset = bulletSpawnPositionOffset;
					shootPositionOffset.x *= Mathf.Sign(transform.localScale.x);

					PlayerGrenade playerSpecial = Instantiate(player01SpecialPrefab, transform.position + (Vector3)shootPositionOffset, Quaternion.identity);
					playerSpecial.underwater = isSwimming;
					playerSpecial.direction = directionalInputFire.normalized;
					playerSpecial.playerNumber = playerNumber;

					Utils.PlayAudioSource(audioSourceSpecialShot);

					playerSubWeaponAmount--;
					HUDController.instance.SetPlayerSubWeaponBulletAmount(playerNumber, playerSubWeaponAmount);

					InstantiateBulletFire(directionalInputFire, shootPositionOffset);

					InstantiateBulletCapsule(bulletCapsuleSpawnPositionOffset, bulletCapsuleSpawnPositionCrouchedOffset, bulletCapsuleSpawnPositionLadderOffset);
				}
			}
		}
	}

	/// <summary>
	/// Flips the offset with the given scale; there is no obstacle clipping and no muzzle effect.
	/// </summary>
	protected void SpecialPawOfFury(PlayerBullet2 playerBullet2Prefab, Vector3 localScale)
	{
		if (playerBullet2Prefab)
		{
			if (playerSubWeaponAmount > 0)
			{
				if (timeForNextSpecialAttack <= 0f)
				{
					timeForNextSpecialAttack += timeBetweenSpecialAttacks;

					SetDirectionalInputFire();
					SetShootPositionOffset();

					Vector2 shootPositionOffset = bulletSpawnPositionOffset;
					shootPositionOffset.x *= Mathf.Sign(localScale.x);

					PlayerBullet2 playerSpecial = Instantiate(playerBullet2Prefab, transform.position + (Vector3)shootPositionOffset, Quaternion.identity);
					playerSpecial.SetBulletDirection(directionalInputFire, localScale);
					playerSpecial.playerNumber = playerNumber;

					Utils.PlayAudioSource(audioSourceSpecialShot);

					playerSubWeaponAmount--;
					HUDController.instance.SetPlayerSubWeaponBulletAmount(playerNumber, playerSubWeaponAmount);
				}
			}
		}
	}

	/// <summary>
	/// Six projectiles start one unit above the player, 60° apart, for a single ammo.
	/// </summary>
	protected void SpecialVampireBat(PlayerBullet2 playerBullet2Prefab)
	{
		if (playerBullet2Prefab)
		{
			if (playerSubWeaponAmount > 0)
			{
				if (timeForNextSpecialAttack <= 0f)
				{
					timeForNextSpecialAttack += timeBetweenSpecialAttacks;

					// Up_Left
					PlayerBullet2 playerSpecial;

					playerSpecial = Instantiate(playerBullet2Prefab, transform.position + Vector3.up, Quaternion.identity);
					playerSpecial.SetBulletDirection(120f, transform.localScale);
					playerSpecial.playerNumber = playerNumber;

					// Left
					playerSpecial = Instantiate(playerBullet2Prefab, transform.position + Vector3.up, Quaternion.identity);
					playerSpecial.SetBulletDirection(180f, transform.localScale);
					playerSpecial.playerNumber = playerNumber;

					// Down_Left
					playerSpecial = Instantiate(playerBullet2Prefab, transform.position + Vector3.up, Quaternion.identity);
					playerSpecial.SetBulletDirection(240f, transform.localScale);
					playerSpecial.playerNumber = playerNumber;

					// Up_Right
					playerSpecial = Instantiate(playerBullet2Prefab, transform.position + Vector3.up, Quaternion.identity);
					playerSpecial.SetBulletDirection(60f, transform.localScale);
					playerSpecial.playerNumber = playerNumber;

					// Right
					playerSpecial = Instantiate(playerBullet2Prefab, transform.position + Vector3.up, Quaternion.identity);
					playerSpecial.SetBulletDirection(0f, transform.localScale);
					playerSpecial.playerNumber = playerNumber;

					// Down_Right
					playerSpecial = Instantiate(playerBullet2Prefab, transform.position + Vector3.up, Quaternion.identity);
					playerSpecial.SetBulletDirection(300f, transform.localScale);
					playerSpecial.playerNumber = playerNumber;

					Utils.PlayAudioSource(audioSourceSpecialShot);

					playerSubWeaponAmount--;
					HUDController.instance.SetPlayerSubWeaponBulletAmount(playerNumber, playerSubWeaponAmount);
				}
			}
		}
	}

	/// <summary>
	/// Spawns only with both feet on one object and out of water, at an x snapped to the pixel
	/// grid. The first pooled trail is reused if it still exists; a destroyed entry is dropped and
	/// a new trail created. Trails are parented to the object underfoot, except in Level_05_06.
	/// </summary>
	private void InstantiateBloodTrail()
	{
		if (bloodTrailPrefab)
		{
			if (fullyGroundedTransform)
			{
				if (footIsUnderwater || isSwimming)
					return;

				bloodTrailSpawnPosition = transform.position;
				bloodTrailSpawnPosition.x = PixelArtUtils.NearestPoint(bloodTrailSpawnPosition.x);

				if (grounded && fullyGrounded)
				{
					if (bloodTrailPool.Count > 0)
					{
						if (bloodTrailPool[0])
						{
							bloodTrailPool[0].gameObject.SetActive(true);
							bloodTrailPool[0].transform.position = bloodTrailSpawnPosition;

							if (GameController.instance.currentScene != Globals.SceneName.Level_05_06)
								bloodTrailPool[0].transform.SetParent(fullyGroundedTransform);

							// Set sprite flip and setup object
							bloodTrailPool[0].Setup();

							// Remove from pool
							bloodTrailPool.RemoveAt(0);
						}
						else
						{
							bloodTrailPool.RemoveAt(0);
							Instantiate(bloodTrailPrefab, bloodTrailSpawnPosition, Quaternion.identity, (GameController.instance.currentScene != Globals.SceneName.Level_05_06) ? fullyGroundedTransform : null);
						}
					}
					else
					{
						Instantiate(bloodTrailPrefab, bloodTrailSpawnPosition, Quaternion.identity, (GameController.instance.currentScene != Globals.SceneName.Level_05_06) ? fullyGroundedTransform : null);
					}
				}
			}
		}
	}

    /// <summary>
    /// Any tag containing "Collectable" counts as a pickup. Pickups add amounts, select weapons and
    /// update the HUD; every pickup adds its score bonus and destroys itself. Other tags set the
    /// flags that Update and the movement methods read.
    /// </summary>
    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
		if (collision.transform.tag.Contains("Collectable"))
		{
			Collectable collectable;

			// Patch for the flyer
			if (collision.CompareTag("Collectable/Flyer"))
				collectable = collision.GetComponentInParent<Collectable>();
			else
				collectable = collision.GetComponent<Collectable>();

			if (collectable)
			{
				// Special health bar blink
				if (collectable.blinkHealthBarWhenCollecting)
				{
					if (playerNumber == PlayerNumber.One)
					{
						HUDController.instance.BlinkPlayer01HealthBar();
					}
					else
					{
						if (playerNumber == PlayerNumber.Two)
						{
							HUDController.instance.BlinkPlayer02HealthBar();
						}
					}
				}

				// Bullet - Fan
				if (collectable.collectableType == Collectable.CollectableType.BulletType02)
				{
					// Ammo pickups select their weapon at once. The amount is truncated to an
					// integer, and the new total goes to the achievement call.
					bulletType02Amount += (int)collectable.collectableAmount;
					bulletType = PlayerBullet.BulletType.Type02;
					HUDController.instance.SetSelectedBulletType(playerNumber, bulletType);
					HUDController.instance.SetBulletAmount(playerNumber, bulletType, bulletType02Amount);
					SteamAchievements.TriggerAchievement2(bulletType02Amount);
				}
				else
				{
					// Bullet - Ghost
					if (collectable.collectableType == Collectable.CollectableType.BulletType03)
					{
						bulletType03Amount += (int)collectable.collectableAmount;
						bulletType = PlayerBullet.BulletType.Type03;
						HUDController.instance.SetSelectedBulletType(playerNumber, bulletType);
						HUDController.instance.SetBulletAmount(playerNumber, bulletType, bulletType03Amount);
						SteamAchievements.TriggerAchievement2(bulletType03Amount);
					}
					else
					{
						// Bullet - Frog
						if (collectable.collectableType == Collectable.CollectableType.BulletType04)
						{
							bulletType04Amount += (int)collectable.collectableAmount;
							bulletType = PlayerBullet.BulletType.Type04;
							HUDController.instance.SetSelectedBulletType(playerNumber, bulletType);
							HUDController.instance.SetBulletAmount(playerNumber, bulletType, bulletType04Amount);
							SteamAchievements.TriggerAchievement2(bulletType04Amount);
						}
						else
						{
							if (collectable.collectableType == Collectable.CollectableType.BulletType05)
							{
								bulletType05Amount += (int)collectable.collectableAmount;
								bulletType = PlayerBullet.BulletType.Type05;
								HUDController.instance.SetSelectedBulletType(playerNumber, bulletType);
								HUDController.instance.SetBulletAmount(playerNumber, bulletType, bulletType05Amount);
								SteamAchievements.TriggerAchievement2(bulletType05Amount);
							}
							else
							{
								// Health
								if (collectable.collectableType == Collectable.CollectableType.Health)
								{
									// Health is capped at the maximum: 4 plus 2, with a maximum of
									// 5, gives 5.
									healthCount = Mathf.Min(healthCount + collectable.collectableAmount, maxHealthCount);
									HUDController.instance.SetPlayerHealth(playerNumber, healthCount / maxHealthCount);
								}
								else
								{
									// Extra Life
									if (collectable.collectableType == Collectable.CollectableType.ExtraLife)
									{
										// Extra lives have no upper limit here.
										lifeCount += (int)collectable.collectableAmount;
										ObjectSpawner.instance.CollectExtraLife(collectable.startPosition);
										HUDController.instance.SetPlayerLifeCount(playerNumber, lifeCount);
									}
									else
									{
										// Player Sub Weapon
										if (collectable.collectableType == Collectable.CollectableType.PlayerSubWeapon)
										{
											playerSubWeaponAmount += (int)collectable.collectableAmount;
											HUDController.instance.SetPlayerSubWeaponBulletAmount(playerNumber, playerSubWeaponAmount);
										}
										else
										{
											// Car Sub Weapon
											if (collectable.collectableType == Collectable.CollectableType.CarSubWeapon)
											{
												carSubWeaponAmount += (int)collectable.collectableAmount;
												HUDController.instance.SetCarSubWeaponBulletAmount(playerNumber, carSubWeaponAmount);
											}
										}
									}
								}
							}
						}
					}
				}

				// Score
				score += collectable.scoreBonus;
				HUDController.instance.SetPlayerScore(playerNumber, score);
				collectable.Destroy();
			}
		}
		else
		{
			if (collision.CompareTag("Ladder"))
			{
				// Touching a ladder only enables grabbing; Update grabs when vertical input allows
				// it.
				canGrabLadder = true;
				currentLadder = collision.gameObject.GetComponent<Ladder>();
			}
			else
			{
				if (collision.CompareTag("Level Exit"))
				{
					LevelExit();
				}
				else
				{
					if (collision.CompareTag("Level Exit 02"))
					{
						if (playerNumber == PlayerNumber.Two)
						{
							LevelExit();
						}
					}
					else
					{
						if (collision.CompareTag("Secret"))
						{
							collision.SendMessage("AddPlayer", this);
							collision.SendMessage("SetState", Secret.State.FadingOut);
						}
						else
						{
							if (collision.CompareTag("Stuck"))
							{
								// Stuck slows both animators to a fifth and limits walking to 1
								// unit per second, until the trigger is left.
								stuck = true;
								animator.speed = 0.2f;
								upperBodyAnimator.speed = 0.2f;
							}
							else
							{
								if (collision.CompareTag("Bubble Flow/Horizontal"))
								{
									isOnHorizontalBubbleFlow = true;
									// Flow velocities add up, so stacked flows push harder.
									bubbleFlowVelocity += collision.GetComponent<BubbleFlow>().targetVelocity;
								} 
								else
                                {
									if (collision.CompareTag("Bubble Flow/Vertical"))
									{
										isOnVerticalBubbleFlow = true;
										bubbleFlowVelocity += collision.GetComponent<BubbleFlow>().targetVelocity;
										// Entering a vertical flow restores every jump for use
										// after leaving it.
										jumpCount = 0;
									}
									else
									{
										if (collision.CompareTag("Water Trigger"))
										{
											// Enter on water
											if (velocity.y < 0f)
											{
												isSwimming = true;
												bubbleSpawner.Activate();
											}
										}
										else
										{
											if (collision.CompareTag("Water Splash Trigger"))
											{
												// Underwater spalsh - Enter
												if (velocity.y < 0f)
												{
													footIsUnderwater = true;
													Instantiate(this.waterSplashPrefab, new Vector3(PixelArtUtils.NearestPoint(transform.position.x), collision.transform.position.y, 0f), Quaternion.identity);
													Utils.PlayAudioSource(audioSourceWaterSplashSound);
												}
											}
											else
											{
												if (collision.CompareTag("Spring"))
												{
													// Bouncing from spring - Enter
													springJump = true;
													// Launch speed comes from the spring, and spring
													// gravity applies until landing. jumpCount above the
													// maximum blocks air jumps, hovering and the jump
													// cut.
													Spring s = collision.GetComponent<Spring>();
													s.ActivateSpring();
													velocity.y = s.jumpVelocity;
													jumpCount = maxJumpCount + 1;
													
													if (Sound.instance && Sound.instance.sfxrSynthController)
													{
														Sound.instance.sfxrSynthController.PlayAudioClip("SpringJump");
													}
												} 
												else
                                                {
													if (collision.CompareTag("Hurt All"))
													{
														Hit(new EnemyHit { damage = 1f, direction = Vector2.zero });
													}
													else
													{
														if (collision.CompareTag("Clown Car Trigger"))
														{
															// A car is claimed only while its playerNumber is
															// None. The driver index is the selected character
															// minus one, so characters are numbered from 1. The
															// camera follows the car and this object is
															// deactivated.
															ClownCar clownCar = collision.GetComponentInParent<ClownCar>();
															if (clownCar.playerNumber == PlayerNumber.None)
															{
																clownCar.playerNumber = playerNumber;

																if (playerNumber == PlayerNumber.One)
																{
																	clownCar.drivers[GameController.player01SelectedChar - 1].SetActive(true);
																	CameraFollow.instance.targetTransform01 = clownCar.transform;
																	clownCar.UpdateSortingLayerName("Clown Car Player 01");
																	ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player01SelectedChar, GameController.player01SelectedColorScheme, clownCar.drivers[GameController.player01SelectedChar - 1].GetComponent<ColorSwap>());
																}
																else
																{
																	if (playerNumber == PlayerNumber.Two)
																	{
																		clownCar.drivers[GameController.player02SelectedChar - 1].SetActive(true);
																		CameraFollow.instance.targetTransform02 = clownCar.transform;
																		clownCar.UpdateSortingLayerName("Clown Car Player 02");
																		ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player02SelectedChar, GameController.player02SelectedColorScheme, clownCar.drivers[GameController.player02SelectedChar - 1].GetComponent<ColorSwap>());
																	}
																}

																UserInterface.instance.FlashScreen(0.125f);
																gameObject.SetActive(false);
															}
														}
														else
														{
															if (collision.CompareTag("Trap"))
															{
																// Cleared in OnTriggerExit2D; while it is set,
																// standing stores no ground position.
																overTrap = true;
															}
															else
															{
																if (collision.CompareTag("Rock of Death"))
                                                                {
																	// This death effect always falls to the right.
																	lastHitDirection = Vector2.right;
																	Die(PlayerDeath.DeathType.Normal);
																}
															}
														}
													}
												}
											}
										}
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
	/// Called on every physics step of overlap. Death zones kill by Fall, except during fades,
	/// after completing the level, or while recovering and not falling. Enemy and Trap contact
	/// deals 1 damage whenever vulnerable, so staying in contact hurts again when recovery ends.
	/// </summary>
	public virtual void OnTriggerStay2D(Collider2D collision)
	{
		if (collision.CompareTag("Death") || collision.CompareTag("Death All"))
		{
			if (Globals.fading)
				return;

			if (playerNumber == PlayerNumber.One && GameController.player01CompletedLevel)
				return;

			if (playerNumber == PlayerNumber.Two && GameController.player02CompletedLevel)
				return;

			if (recovering && velocity.y >= 0)
				return;

			Die(PlayerDeath.DeathType.Fall);
		}
		else
		{
			if (collision.CompareTag("Enemy") || collision.CompareTag("Trap"))
			{
				if (isAlive && !takingDamage && !recovering)
				{
					Hit(new EnemyHit { damage = 1f, direction = Vector2.zero });
				}
			}
		}
	}

	/// <summary>
	/// Reverses the entry effects. Leaving water upward stops swimming and launches the player out
	/// at maxJumpVelocity with jumpCount 1, so with the default maximum one air jump remains.
	/// </summary>
	void OnTriggerExit2D(Collider2D collision)
    {
		if (collision.CompareTag("Ladder"))
		{
			// Leaving the ladder trigger clears currentLadder, which the grab checks in Update
			// read.
			canGrabLadder = false;
			currentLadder = null;
		}
		else
		{
			if (collision.CompareTag("Secret"))
			{
				collision.SendMessage("RemovePlayer", this);
				collision.SendMessage("SetState", Secret.State.FadingIn);
			}
			else
			{
				if (collision.CompareTag("Stuck"))
				{
					stuck = false;
					animator.speed = 1f;
					upperBodyAnimator.speed = 1f;
				}
				else
				{
					if (collision.CompareTag("Bubble Flow/Horizontal"))
					{
						isOnHorizontalBubbleFlow = false;
						bubbleFlowVelocity -= collision.GetComponent<BubbleFlow>().targetVelocity;
					}
					else
					{
						if (collision.CompareTag("Bubble Flow/Vertical"))
						{
							isOnVerticalBubbleFlow = false;
							bubbleFlowVelocity -= collision.GetComponent<BubbleFlow>().targetVelocity;
						}
						else
						{
							if (collision.CompareTag("Water Trigger"))
							{
								// Exit on water
								if (velocity.y > 0f)
								{
									isSwimming = false;
									bubbleSpawner.Deactivate();
									jumpCount = 1;
									velocity.y = maxJumpVelocity;
								}
							}
							else
							{
								if (collision.CompareTag("Water Splash Trigger"))
								{
									// Underwater spalsh - Exit
									if (velocity.y > 0f)
									{
										footIsUnderwater = false;
										Instantiate(this.waterSplashPrefab, new Vector3(PixelArtUtils.NearestPoint(transform.position.x), collision.transform.position.y, 0f), Quaternion.identity);
										Utils.PlayAudioSource(audioSourceWaterSplashSound);
									}
								} 
								else
                                {
									if (collision.CompareTag("Trap"))
									{
										overTrap = false;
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
	/// Collects extra lives, then marks the level completed and saves stats. In two-player games,
	/// either exit completes the level for both present players and clears both stored positions.
	/// Level_01_04 sends the taxi to its talk position instead of loading the next level.
	/// </summary>
	private void LevelExit()
    {
		ObjectSpawner.instance.COLLECTExtraLives();

		if (GameController.twoPlayersGame)
        {
			if (playerNumber == PlayerNumber.One)
            {
				GameController.player01CompletedLevel = true;
				InitializePlayerStats();

				// Passed level by mistake
				if (player02Instance)
                {
					GameController.player02CompletedLevel = true;
					player02Instance.InitializePlayerStats();
				}
			} 
            else
            {
				if (playerNumber == PlayerNumber.Two)
                {
					GameController.player02CompletedLevel = true;
					InitializePlayerStats();

					// Passed level by mistake
					if (player01Instance)
					{
						GameController.player01CompletedLevel = true;
						player01Instance.InitializePlayerStats();
					}
				}
			}

            GameController.ResetPlayer01SafePosition();
			GameController.ResetPlayer02SafePosition();

			if (GameController.instance.currentScene == Globals.SceneName.Level_01_04)
			{
				WitchTaxi witchTaxi = FindObjectOfType<WitchTaxi>();
				if (witchTaxi)
                {
					witchTaxi.GoToTalkPosition();
				}
			}
			else
			{
				GameController.instance.LoadNextLevel();
			}
		} else
        {
			GameController.player01CompletedLevel = true;
			InitializePlayerStats();

			if (GameController.instance.currentScene == Globals.SceneName.Level_01_04)
			{
				WitchTaxi witchTaxi = FindObjectOfType<WitchTaxi>();
				if (witchTaxi)
				{
					witchTaxi.GoToTalkPosition();
				}
			}
			else
			{
				GameController.instance.LoadNextLevel();
			}
		}
    }

    /// <summary>
    /// Snaps to the given position, stops motion and smoothing, restores jumps and records the
    /// ladder. It cancels any hover and refills its time. The freeze is cleared so climbing starts
    /// at once.
    /// </summary>
    void GrabOnLadder(Vector3 position)
    {
		if (!isOnLadder)
		{
			isOnLadder = true;
			ladderFreezeTimeLeft = 0f;
			crouched = false;

			jumpCount = 0;
			transform.position = position;
			velocity = Vector2.zero;
			velocityXSmoothing = 0f;

			if (playerNumber == PlayerNumber.One)
            {
				GameController.player01SafePosition.lastGrabbedLadder = currentLadder;
			} else
            {
				if (playerNumber == PlayerNumber.Two)
					GameController.player02SafePosition.lastGrabbedLadder = currentLadder;
			}

			if (canHover)
            {
				if (isHovering)
				{
					Hover(false);
				}

				hoverTimeLeft = hoverTime;
			}
		}
    }

	/// <summary>
	/// Detaching turns the animator back on, since standing still on a ladder disables it.
	/// detachedFromLadder is true only right after a detach and false after any call made while off
	/// a ladder.
	/// </summary>
	void DetachFromLadder()
    {
		if (isOnLadder)
		{
			isOnLadder = false;
			animator.enabled = true;
			detachedFromLadder = true;
		}
		else
		{
			detachedFromLadder = false;
		}
	}

	/// <summary>
	/// Returns the closer existing player's position and its isAlive; on equal distance player two
	/// wins. In single player only player one is considered. With no instance, it returns
	/// referencePosition and playerAlive false.
	/// </summary>
	public static Vector3 GetNearestPlayerPosition(Vector3 referencePosition, ref bool playerAlive)
	{
		if (GameController.twoPlayersGame)
		{
			if (player01Instance && player02Instance)
			{
				if (Vector3.Distance(player01Instance.transform.position, referencePosition) < Vector3.Distance(player02Instance.transform.position, referencePosition))
				{
					playerAlive = player01Instance.isAlive;
					return player01Instance.transform.position;
				}
				else
				{
					playerAlive = player02Instance.isAlive;
					return player02Instance.transform.position;
				}
			}
			else
			{
				if (player01Instance)
                {
					playerAlive = player01Instance.isAlive;
					return player01Instance.transform.position;
				}
				else
				{
					if (player02Instance)
					{
						playerAlive = player02Instance.isAlive;
						return player02Instance.transform.position;
					}
				}
			}
		}
		else
		{
			if (player01Instance)
			{
				playerAlive = player01Instance.isAlive;
				return player01Instance.transform.position;
			}
		}

		playerAlive = false;
		return referencePosition;
	}

	/// <summary>
	/// The first call after a landing only re-arms the flag; later calls play the sound unless in
	/// water.
	/// </summary>
	private void PlayFootstepSound()
	{
		if (playFootstepSound)
		{
			if (!footIsUnderwater && !isSwimming)
			{
				Utils.PlayAudioSource(audioSourceFootstepSound, 0.1f);
			}
		}
		else
		{
			playFootstepSound = true;
		}
	}

	private void PlayWingsSound()
    {
		Utils.PlayAudioSource(audioSourceWingsSound);
	}

	/// <summary>
	/// Stores the frame index used to pick ladder idle and attack sprites.
	/// </summary>
	void UpdateLadderAnimationFrameIndex(int animationFrameIndex)
    {
		ladderAnimationFrameIndex = animationFrameIndex;
	} 
}
