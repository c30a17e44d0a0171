/*
 * Drives a boss enemy as a state machine stepped once per frame from Update. It descends above one
 * side of the arena, idles, fires waves of bullets, rises, dashes across the arena twice, then
 * reappears above the opposite side and repeats. If a player stays inside the boss's triggers for
 * timeToAttackDetectedPlayer seconds, the waiting gaps of the shooting state can turn into a slam
 * onto that player's x, which then leads straight into the dashes. Idle picks the next attack
 * through nextAttackState, and each change of state sets the collider offsets, facing and timers
 * that the next state relies on. Hit moves the boss into Dying, which spawns explosions until
 * Destroy removes the boss and its scene effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss01 : Enemy
{
	public enum State
	{
		Arrive,
		Idle,
		Attack01,
		PreAttack02,
		Attack02A,
		Attack02B,
        Attack03,
		Dying
    }

    public enum BossCurrentSide
    {
        Left,
        Right
    }

    [Header("Boss 01 Settings")]
	public State state;

    /// <summary>
    /// Selects which half of the arena the boss works from. Positions use x = -8 or -22 for Left
    /// and +8 or +22 for Right, and the x scale is 1 for Left and -1 for Right. StateAttack02B
    /// flips the side after every dash cycle.
    /// </summary>
    public BossCurrentSide bossCurrentSide = BossCurrentSide.Right;

    public float percentIncreaseHealth2PlayersGame = 30f;

    [Header("Circle Colliders")]
	public CircleCollider2D circleColliderTop;
    public Vector2 circleColliderTopOffset;
    public Vector2 circleColliderTopOffsetAttack;
    public CircleCollider2D circleColliderBottom;
    public Vector2 circleColliderBottomOffset;
    public Vector2 circleColliderBottomOffsetAttack;

    [Header("Other Components")]
	public Boss01BabyMinionSpawner boss01BabyMinionSpawner;
	public GameObject groundDust;
	public HealthBar healthBar;
	public MyAnimator myAnimator;
	/// <summary>
	/// Its transform anchors the dying explosions. The component is disabled, with its local
	/// position zeroed, for the dashes, and it is enabled again when the boss goes back to Arrive.
	/// </summary>
	public PingPong pingPong;

    [Header("State 'Arrive' Settings")]
	public float moveSpeedArrive = 1f;
	public float timeBeforeArrive = 2f;
	private float timeLeftBeforeArrive;
	private Vector3 targetPositionArrive;

    [Header("State 'Idle' Settings")]
	public float idleTime = 2f;
	private float idleTimeLeft;

	public float timeBeforeAttack01 = 2f;
	public float timeBetweenAttacks = 2f;
	public int attacksPerWave = 3;
	public float timeBetweenShots = 0.5f;
	public int shotsPerAttack = 3;

	[Header("State 'Attack01' Settings")]
	public Boss01Bullet boss01BulletPrefab;
	public Vector2 bulletSpawnPositionOffset;

	private float timeLeftBeforeAttack01;
	private float timeForNextAttack;
	private int attacksLeft;

	private float timeForNextShot;
	private int shotsLeft;

	[Header("State 'PreAttack02' Settings")]
	public float moveSpeedPreAttack02 = 4f;
	public float timeBeforePreAttack02 = 2f;
	private float timeLeftBeforePreAttack02;
	private Vector3 targetPositionPreAttack02;
    
    [Header("State 'Attack02' Settings")]
    public float moveSpeedAttack02 = 16f;
    public float timeBeforeAttack02 = 2f;
    private float timeLeftBeforeAttack02;

    [Header("State 'Attack02A' Settings")]

	[Header("State 'Attack03' Settings")]
    public List<GameObject> playersBelow = new List<GameObject>();
    public float timeToAttackDetectedPlayer = 2f;
    public float timeLeftToAttackDetectedPlayer;
    private float timeAfterAttack03 = 1f;
    /// <summary>
    /// Target of the slam. The y stays at -11.75 while CheckAttack03 overwrites x with the nearest
    /// player's x. It is compared against the world position, not the local position.
    /// </summary>
    private Vector3 attack03Position = new Vector3(0, -11.75f, 0);

    [Header("Explosion Spawners")]
    public ExplosionSpawner explosionSpawnerFullscreen;
    public ExplosionSpawner explosion32x32Spawner;

    [Header("Audio Sources")]
	public AudioSource audioSourceWingsSound;
	public AudioSource audioSourceShotSound;

    [Header("Audio Settings")]
	public SfxrSynthController sfxrSynthController;

    /// <summary>
    /// The state Idle enters next. It alternates between Attack01 and PreAttack02.
    /// </summary>
    private State nextAttackState;

    private Vector3 targetPosition;

	private bool shakeScreen;

    private float timeLeftAfterAttack03;

    private bool playerAlive;

    [Header("Explosion 16x16")]
	public GameObject explosion16x16Prefab;

	private int dying01LoopCountLeft = 15;

	public float timeBetweenExplosion16x16 = 0.25f;

	private float timeForNextExplosion16x16;

    [Header("Explosion 32x32")]
	public GameObject explosion32x32Prefab;

	public float timeBetweenExplosion32x32 = 0.125f;

	private float timeForNextExplosion32x32;

	public override void Start()
	{
        if (GameController.twoPlayersGame)
        {
            // The increase is an integer: with maxHealthCount 100 and 30 percent, 100 * 30 / 100 =
            // 30, giving 130, and the cast drops any fraction. It is applied before base.Start, so
            // base.Start already sees the raised maximum.
            maxHealthCount += (int)(maxHealthCount * percentIncreaseHealth2PlayersGame / 100f);
        }

        base.Start();

		timeLeftBeforeArrive = timeBeforeArrive;

		idleTimeLeft = idleTime;
        
		timeLeftBeforeAttack01 = timeBeforeAttack01;
		timeForNextAttack = timeBetweenAttacks;
		attacksLeft = attacksPerWave;
		timeForNextShot = timeBetweenShots;
		shotsLeft = shotsPerAttack;

		timeLeftBeforePreAttack02 = timeBeforePreAttack02;

        timeLeftToAttackDetectedPlayer = timeToAttackDetectedPlayer;

        targetPositionArrive = new Vector3(bossCurrentSide == BossCurrentSide.Left ? -8 : 8, 0);
        // The boss starts 16 units up at x = 8 whatever the side, and StateArrive lerps it down to
        // targetPositionArrive.
        transform.localPosition = new Vector3(8, 16);

        transform.localScale = new Vector3(bossCurrentSide == BossCurrentSide.Left ? 1 : -1, 1);
    }

    private void Update()
	{
		switch (state)
		{
			case State.Arrive:
				StateArrive();
				break;
			case State.Idle:
				StateIdle();
				break;
			case State.Attack01:
				StateAttack01();
				break;
			case State.PreAttack02:
				StatePreAttack02();
				break;
			case State.Attack02A:
				StateAttack02A();
				break;
			case State.Attack02B:
				StateAttack02B();
				break;
            case State.Attack03:
                StateAttack03();
                break;
            case State.Dying:
				StateDying();
				break;
		}

		// The dust follows the sprite horizontally every frame. ShowGroundDust and HideGroundDust
		// set its height separately.
		groundDust.transform.position = new Vector3(spriteRenderer.transform.position.x, groundDust.transform.position.y, groundDust.transform.position.z);

        // MoveTowards stops at exactly 0, which CheckAttack03 tests with ==. An empty list
        // restores the full delay, so the slam needs an unbroken stay.
        if (playersBelow.Count > 0)
        {
            timeLeftToAttackDetectedPlayer = Mathf.MoveTowards(timeLeftToAttackDetectedPlayer, 0, Time.deltaTime);
        }
        else
        {
            timeLeftToAttackDetectedPlayer = timeToAttackDetectedPlayer;
        }
    }

    private void StateArrive()
	{
		if (timeLeftBeforeArrive > 0)
		{
			timeLeftBeforeArrive -= Time.deltaTime;
		}
		else
		{
			// Lerp by moveSpeedArrive * deltaTime covers a fixed fraction of the remaining
			// distance each frame (about 1.7% at 1 unit/s and 60 fps). It never lands exactly, so
			// the arrival test allows four pixels of tolerance.
			transform.localPosition = Vector2.Lerp(transform.localPosition, targetPositionArrive, moveSpeedArrive * Time.deltaTime);

			if (Utils.Vector3IsAlmostEqual(transform.localPosition, targetPositionArrive, PixelArtUtils.pixelSize * 4))
			{
				state = State.Idle;

				idleTimeLeft = idleTime;

                nextAttackState = State.Attack01;

				myAnimator.ChangeAnimationClip("Idle");

                circleColliderTop.offset = circleColliderTopOffset;
                circleColliderBottom.offset = circleColliderBottomOffset;

                transform.localScale = new Vector3(bossCurrentSide == BossCurrentSide.Left ? 1 : -1, 1);

                // Runs on the first arrival: becoming hurtable also starts the health bar, the
                // minion spawner and the boss music. Later arrivals skip it while canHurt stays
                // true.
                if (!canHurt)
				{
					canHurt = true;

					if (healthBar)
					{
						healthBar.enabled = true;
						healthBar.SetHealth(healthCount / maxHealthCount);

						healthBar.Show();
					}

					if (boss01BabyMinionSpawner)
					{
						boss01BabyMinionSpawner.isActive = true;
					}

					Music.instance.Play(Music.AudioClipType.BossFight, true);
				}
			}
        }

		// Dust rises only while the boss is below y = 2, near the end of its descent.
		if (transform.localPosition.y < 2)
		{
			ShowGroundDust();
		}
		else
		{
			HideGroundDust();
		}
    }

	private void StateIdle()
	{
		if (idleTimeLeft > 0)
		{
			idleTimeLeft -= Time.deltaTime;
		}
		else
		{
			// The state switches first, and then nextAttackState is flipped for the following
			// idle. Entering Attack01 also stores the rise target straight above the current side
			// at y = 16 for the later PreAttack02.
			state = nextAttackState;

			if (nextAttackState == State.Attack01)
			{
				nextAttackState = State.PreAttack02;

				targetPositionPreAttack02 = new Vector3(bossCurrentSide == BossCurrentSide.Left ? -8 : 8, 16);
			}
			else
			{
				nextAttackState = State.Attack01;
			}

			// Every idle exit resets all Attack01 counters, so a shooting state cut short by the
			// slam starts fresh next time.
			timeLeftBeforeAttack01 = timeBeforeAttack01;
			timeForNextAttack = timeBetweenAttacks;
			attacksLeft = attacksPerWave;
			timeForNextShot = timeBetweenShots;
			shotsLeft = shotsPerAttack;
		}

		ShowGroundDust();
    }

	private void StateAttack01()
	{
		// The order is an initial delay, then attacksPerWave attacks. Each attack follows a
		// timeBetweenAttacks gap and fires shotsPerAttack shots spaced timeBetweenShots apart.
		// With the defaults that is 3 attacks of 3 shots, 9 bullets in all, and each attack's
		// first shot comes 0.5 s after its 2 s gap.
		if (timeLeftBeforeAttack01 > 0)
		{
			timeLeftBeforeAttack01 -= Time.deltaTime;
		}
		else if (attacksLeft > 0)
		{
			if (timeForNextAttack > 0)
			{
				timeForNextAttack -= Time.deltaTime;

                // The slam can interrupt only during these gaps and right after an attack's last
                // shot.
                CheckAttack03();
            }
			else
			{
				if (timeForNextShot > 0)
				{
					timeForNextShot -= Time.deltaTime;
				}
				else
				{
					timeForNextShot = timeBetweenShots;

					// The attack clip starts only on the first shot of each attack.
					if (shotsLeft == shotsPerAttack)
					{
						myAnimator.ChangeAnimationClip("Attack01");
					}

                    Shoot();

                    shotsLeft -= 1;

					if (shotsLeft == 0)
					{
						timeForNextAttack = timeBetweenAttacks;

						shotsLeft = shotsPerAttack;

						attacksLeft -= 1;

                        CheckAttack03();
                    }
				}
			}
		}
		else
		{
			// Once every attack is spent, the boss returns to Idle with the dashes queued and its
			// normal colliders and facing restored.
			state = State.Idle;

			idleTimeLeft = idleTime;

			nextAttackState = State.PreAttack02;

			myAnimator.ChangeAnimationClip("Idle");

            circleColliderTop.offset = circleColliderTopOffset;
            circleColliderBottom.offset = circleColliderBottomOffset;

            transform.localScale = new Vector3(bossCurrentSide == BossCurrentSide.Left ? 1 : -1, 1);
        }

		ShowGroundDust();
	}

	private void StatePreAttack02()
	{
		// timeLeftBeforePreAttack02 is set only in Start and in StateAttack03 (to 0), so only the
		// first rise waits and later rises begin at once.
		if (timeLeftBeforePreAttack02 > 0)
		{
			timeLeftBeforePreAttack02 -= Time.deltaTime;
		}
		else
		{
			// MoveTowards moves at a fixed speed and lands exactly on the target, so the equality
			// check below is reached.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPositionPreAttack02, moveSpeedPreAttack02 * Time.deltaTime);

			if (transform.localPosition == targetPositionPreAttack02)
			{
				state = State.Attack02A;

                timeLeftBeforeAttack02 = timeBeforeAttack02;

                myAnimator.ChangeAnimationClip("Attack02");

                circleColliderTop.offset = circleColliderTopOffsetAttack;
                circleColliderBottom.offset = circleColliderBottomOffsetAttack;

                if (pingPong.enabled)
				{
					pingPong.transform.localPosition = Vector3.zero;
					pingPong.enabled = false;
				}

                // At the top the boss jumps to its own side at x = ±22, y = -4, and then dashes to
                // the opposite edge. For Right it starts at (22, -4) and targets (-22, -4).
                transform.localPosition = new Vector3(bossCurrentSide == BossCurrentSide.Left ? -22 : 22, -4);
				transform.localScale = new Vector3(bossCurrentSide == BossCurrentSide.Left ? 1 : -1, 1);

				targetPosition = new Vector3(bossCurrentSide == BossCurrentSide.Left ? 22 : -22, -4);
            }

			HideGroundDust();
		}
    }

	private void StateAttack02A()
	{
		if (timeLeftBeforeAttack02 > 0)
		{
            timeLeftBeforeAttack02 -= Time.deltaTime;

            // The sound plays in the frame the countdown crosses zero, and movement starts on the
            // next frame.
            if (timeLeftBeforeAttack02 <= 0)
            {
                if (sfxrSynthController)
                {
                    sfxrSynthController.PlayAudioClip("Attack02");
                }
            }
		}
		else
		{
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, moveSpeedAttack02 * Time.deltaTime);

            if (transform.localPosition == targetPosition)
            {
                state = State.Attack02B;

                timeLeftBeforeAttack02 = timeBeforeAttack02;

                myAnimator.ChangeAnimationClip("Attack02");

                circleColliderTop.offset = circleColliderTopOffsetAttack;
                circleColliderBottom.offset = circleColliderBottomOffsetAttack;

                if (pingPong.enabled)
                {
                    pingPong.transform.localPosition = Vector3.zero;
                    pingPong.enabled = false;
                }

                // The second dash runs at y = -3 from the far edge back toward the boss's side,
                // with facing flipped. For Right it starts at (-22, -3) and targets (22, -3).
                transform.localPosition = new Vector3(bossCurrentSide == BossCurrentSide.Left ? 22 : -22, -3);
                transform.localScale = new Vector3(bossCurrentSide == BossCurrentSide.Left ? -1 : 1, 1);

                targetPosition = new Vector3(bossCurrentSide == BossCurrentSide.Left ? -22 : 22, -3);
            }
        }

		HideGroundDust();
	}

    private void StateAttack02B()
    {
        if (timeLeftBeforeAttack02 > 0)
        {
            timeLeftBeforeAttack02 -= Time.deltaTime;

            if (timeLeftBeforeAttack02 <= 0)
            {
                if (sfxrSynthController)
                {
                    sfxrSynthController.PlayAudioClip("Attack02");
                }
            }
        }
        else
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, moveSpeedAttack02 * Time.deltaTime);
            
            if (transform.localPosition == targetPosition)
            {
			    state = State.Arrive;

			    timeLeftBeforeArrive = timeBeforeArrive;

                // The side flips here, so the boss reappears above the opposite side. A Right boss
                // becomes Left, is placed at (-8, 16) and arrives at (-8, 0) after the
                // timeBeforeArrive wait again.
                bossCurrentSide = bossCurrentSide == BossCurrentSide.Left ? BossCurrentSide.Right : BossCurrentSide.Left;

                myAnimator.ChangeAnimationClip("Idle");

                circleColliderTop.offset = circleColliderTopOffset;
                circleColliderBottom.offset = circleColliderBottomOffset;

                if (!pingPong.enabled)
				{
                    pingPong.enabled = true;
                }

                targetPositionArrive = new Vector3(bossCurrentSide == BossCurrentSide.Left ? -8 : 8, 0);
                transform.localPosition = new Vector3(bossCurrentSide == BossCurrentSide.Left ? -8 : 8, 16);

                transform.localScale = new Vector3(bossCurrentSide == BossCurrentSide.Left ? 1 : -1, 1);
            }
        }

        HideGroundDust();
    }

    private void CheckAttack03()
    {
        // Fires only when the player-below timer is exactly 0. The timer is reset first, so a new
        // detection period begins after the slam.
        if (timeLeftToAttackDetectedPlayer == 0)
        {
            timeLeftToAttackDetectedPlayer = timeToAttackDetectedPlayer;

            attack03Position.x = Player.GetNearestPlayerPosition(transform.position, ref playerAlive).x;

            state = State.Attack03;

            myAnimator.ChangeAnimationClip("Attack03");

            shakeScreen = true;

            timeLeftAfterAttack03 = timeAfterAttack03;
        }
    }

    private void StateAttack03()
    {
        // The boss moves in world space at 12 units per second until it sits exactly on
        // attack03Position. The shakeScreen flag makes the shake and sound happen once, on the
        // first frame there.
        if (transform.position != attack03Position)
        {
            transform.position = Vector3.MoveTowards(transform.position, attack03Position, 12 * Time.deltaTime);
        }
        else
        {
            if (shakeScreen)
            {
                shakeScreen = false;

                CameraFollow.Shake(1);

                if (sfxrSynthController)
                {
                    sfxrSynthController.PlayAudioClip("Attack03");
                }
            }

            // After timeAfterAttack03 (1 s) on the ground it enters PreAttack02 with no delay. It
            // rises to the targetPositionPreAttack02 stored at the last idle exit and then
            // performs the dashes.
            timeLeftAfterAttack03 = Mathf.MoveTowards(timeLeftAfterAttack03, 0, Time.deltaTime);

            if (timeLeftAfterAttack03 == 0)
            {
                state = State.PreAttack02;
                timeLeftBeforePreAttack02 = 0;

                myAnimator.ChangeAnimationClip("Idle");
            }
        }
    }

    private void StateDying()
	{
		InstantiateExplosions();

		HideGroundDust();
	}

	/// <summary>
	/// The count starts at 15. The white fade-in begins when it reaches 10 (after five calls), and
	/// the Dying02 clip when it reaches 0 (after fifteen).
	/// </summary>
	private void DecrementDying01LoopCountLeft()
	{
		dying01LoopCountLeft -= 1;

		if (dying01LoopCountLeft == 0)
		{
			myAnimator.ChangeAnimationClip("Dying02");
		}

		if (dying01LoopCountLeft == 10)
		{
			if (Stage0106.instance)
			{
				Stage0106.instance.WhiteFadeIn();
			}
		}
	}

	private void Shoot()
	{
		if (boss01BulletPrefab)
		{
			Vector2 spawnPositionOffset = bulletSpawnPositionOffset;
			// The offset and the bullet direction are mirrored by facing: with offset (2, 1) and x
			// scale -1, the bullet spawns at (-2, 1) from the sprite. Changing direction right
			// after Instantiate takes effect because Boss01Bullet reads it in Start, which runs
			// later.
			spawnPositionOffset.x *= Mathf.Sign(transform.localScale.x);

			Boss01Bullet boss01Bullet = Instantiate(boss01BulletPrefab, spriteRenderer.transform.position + (Vector3)spawnPositionOffset, Quaternion.identity);
			boss01Bullet.direction.x *= Mathf.Sign(transform.localScale.x);

			Utils.PlayAudioSource(audioSourceShotSound);
		}
	}

	private void ShowGroundDust()
	{
		// Moves the dust toward y = -14 at 2 units per second. HideGroundDust uses the same speed
		// toward -15, so switching between them eases the dust instead of jumping it.
		float posY = Mathf.MoveTowards(groundDust.transform.position.y, -14, 2 * Time.deltaTime);
		groundDust.transform.position = new Vector3(groundDust.transform.position.x, posY, groundDust.transform.position.z);
	}

	private void HideGroundDust()
	{
		float posY = Mathf.MoveTowards(groundDust.transform.position.y, -15, 2 * Time.deltaTime);
		groundDust.transform.position = new Vector3(groundDust.transform.position.x, posY, groundDust.transform.position.z);
	}

	public override void Hit(PlayerHit playerHit)
	{
		base.Hit(playerHit);

		if (healthBar)
		{
			healthBar.SetHealth(healthCount / maxHealthCount);
		}

		// At zero health the boss enters Dying. Its hit colliders are disabled, minion spawning
		// stops, every live baby minion is killed and destroyed with no player credited, and both
		// explosion spawners are activated.
		if (healthCount <= 0)
		{
			state = Boss01.State.Dying;

			myAnimator.ChangeAnimationClip("Dying01");

			circleColliderTop.enabled = false;
			circleColliderBottom.enabled = false;

			if (boss01BabyMinionSpawner)
			{
				boss01BabyMinionSpawner.isActive = false;
			}

			Boss01BabyMinion[] boss01BabyMinions = FindObjectsOfType<Boss01BabyMinion>();
			foreach (Boss01BabyMinion boss01BabyMinion in boss01BabyMinions)
			{
				boss01BabyMinion.Die(new EnemyDeathArgs { destroyGameObject = true }, Player.PlayerNumber.None);
			}

			if (explosion32x32Spawner)
			{
				explosion32x32Spawner.gameObject.SetActive(true);
			}

            if (explosionSpawnerFullscreen)
            {
                explosionSpawnerFullscreen.gameObject.SetActive(true);
            }

            if (playerHit.attackType == PlayerHit.AttackType.Special)
            {
                SteamAchievements.TriggerAchievement0(2);
            }
        }
	}

	public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
	{
		// Forces destroyGameObject to false whatever the caller passed, so base.Die always
		// receives false. The GameObject is removed by Destroy() instead.
		enemyDeathArgs.destroyGameObject = false;

		base.Die(enemyDeathArgs, playerNumber);
	}

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (!playersBelow.Contains(collision.gameObject))
            {
                playersBelow.Add(collision.gameObject);
            }
        }
    }

    public override void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (playersBelow.Contains(collision.gameObject))
            {
                playersBelow.Remove(collision.gameObject);
            }
        }
    }

    /// <summary>
    /// Tears the fight down: it hides the health bar, fades out the white screen and the music,
    /// opens the summary, and turns off the explosion spawners. It then destroys the separate
    /// ground dust object and finally the boss itself.
    /// </summary>
    public void Destroy()
	{
		CameraFollow.Shake(0.5f);

		if (healthBar)
		{
			healthBar.Hide(1, false);
		}

		if (Stage0106.instance)
		{
			Stage0106.instance.WhiteFadeOut();
		}

		if (Music.instance)
		{
			if (Music.instance.IsPlaying())
			{
                Music.instance.FadeOut(2);
            }
        }

        if (UserInterface.instance)
        {
            UserInterface.instance.InstantiateSummary(2);
        }

        if (explosion32x32Spawner)
		{
			explosion32x32Spawner.gameObject.SetActive(false);
		}

        if (explosionSpawnerFullscreen)
        {
            explosionSpawnerFullscreen.gameObject.SetActive(false);
        }

        if (groundDust)
        {
            Destroy(groundDust.gameObject);
        }

        SteamAchievements.TriggerAchievement1(1);

        Destroy(gameObject);
	}

	private void PlayWingsSound()
	{
		Utils.PlayAudioSource(audioSourceWingsSound);
	}

	private void InstantiateExplosions()
	{
        // Two independent accumulators. Adding the interval instead of assigning it carries any
        // overshoot forward: a timer at -0.05 becomes 0.20 with a 0.25 interval. Both start at 0,
        // so the first explosion and the first shake happen on the first Dying frame.
        if (timeForNextExplosion16x16 > 0)
		{
			timeForNextExplosion16x16 -= Time.deltaTime;
		}
		else
		{
			timeForNextExplosion16x16 += timeBetweenExplosion16x16;

            // Each 16x16 explosion appears at a random offset of -2..2 in x and -4..3 in y around
            // the pingPong transform, with a fragment spawned at the same spot.
            GameObject explosion16x16 = Instantiate(explosion16x16Prefab, pingPong.transform.position + new Vector3(Random.Range(-2f, 2f), Random.Range(-4f, 3f)), Quaternion.identity);
			ObjectSpawner.instance.InstantiateExplosion16x16Fragment01(explosion16x16.transform.position);
		}

		if (timeForNextExplosion32x32 > 0)
		{
			timeForNextExplosion32x32 -= Time.deltaTime;
		}
		else
		{
			// The 32x32 timer only shakes the camera and plays a short explosion sound, every
			// 0.125 s by default.
			timeForNextExplosion32x32 += timeBetweenExplosion32x32;

			CameraFollow.Shake(0.35f);
			Sound.instance.PlayShortExplosion01Sound(true);
		}
	}
}
