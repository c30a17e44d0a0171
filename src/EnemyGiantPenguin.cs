/*
 * Stationary shooter whose four-state machine is mirrored into animator bools. It sleeps until a
 * player touches its trigger or hits it. While Idle and allowed to attack, it raises the attack
 * flag once per interval. Leaving an Activator trigger puts it back to sleep and disables
 * attacking.
 */
using UnityEngine;

public class EnemyGiantPenguin : Enemy
{
	public enum State
	{
		Sleep = 0,
		WakeUp = 1,
		Idle = 2,
		Attack = 3
	}

	public State state;

	[Header("Attack Settings")]
	public EnemyBullet bulletPrefab;

	public Vector2 bulletSpawnPositionOffset;

	public float timeBetweenShots;

	private float timeForNextShot;

	[Header("Audio Settings")]
	public SfxrSynthController sfxrSynthController;

	private Animator animator;

	/// <summary>
	/// These four flags mirror the animator bools of the same names, and UpdateAnimatorParams
	/// pushes them all together.
	/// </summary>
	private bool sleep;

	private bool wakeUp;

	private bool idle;

	private bool attack;

	public override void Start()
	{
		base.Start();
		animator = GetComponent<Animator>();
		// Starting at half the interval makes the first attack come sooner than later ones.
		timeForNextShot = timeBetweenShots / 2f;
	}

	private void Update()
	{
		if (isAlive && state != State.Attack && state == State.Idle && canAttack)
		{
			if (timeForNextShot > 0f)
			{
				timeForNextShot -= Time.deltaTime;
				return;
			}
			// Adding instead of assigning keeps the overshoot: with an interval of 2 and the timer
			// at -0.01, the next attack comes 1.99 seconds later.
			timeForNextShot += timeBetweenShots;
			sleep = false;
			wakeUp = false;
			idle = false;
			attack = true;
			UpdateAnimatorParams();
		}
	}

	private void UpdateAnimatorParams()
	{
		animator.SetBool("sleep", sleep);
		animator.SetBool("wakeUp", wakeUp);
		animator.SetBool("idle", idle);
		animator.SetBool("attack", attack);
	}

	public override void Hit(PlayerHit playerHit)
	{
		base.Hit(playerHit);
		WakeUp();
	}

	public override void OnTriggerEnter2D(Collider2D collision)
	{
		base.OnTriggerEnter2D(collision);
		if (collision.CompareTag("Player"))
		{
			WakeUp();
		}
	}

	public override void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.CompareTag("Activator"))
		{
			SetState(State.Sleep);
			sleep = true;
			wakeUp = false;
			idle = false;
			attack = false;
			UpdateAnimatorParams();
			canAttack = false;
			timeForNextShot = timeBetweenShots / 2f;
		}
	}

	private void WakeUp()
	{
		// Only a living, sleeping enemy that may attack wakes; after an Activator exit it stays
		// asleep until canAttack is true again.
		if (isAlive && canAttack && state == State.Sleep)
		{
			SetState(State.WakeUp);
			sleep = false;
			wakeUp = true;
			idle = false;
			attack = false;
			UpdateAnimatorParams();
		}
	}

	private void Shoot()
	{
		if (bulletPrefab)
		{
			Vector2 spawnOffset = bulletSpawnPositionOffset;
			spawnOffset.x *= Mathf.Sign(base.transform.localScale.x);
			EnemyBullet enemyBullet = Object.Instantiate(bulletPrefab, base.transform.position + (Vector3)spawnOffset, Quaternion.identity);
			// The direction is right times localScale.x, so its sign follows the facing and its
			// length follows the horizontal scale.
			enemyBullet.SetBulletDirection(Vector2.right * base.transform.localScale.x, base.transform.localScale);
			if (sfxrSynthController)
			{
				sfxrSynthController.PlayAudioClip("Attack");
			}
		}
	}

	private void SetState(State state)
	{
		this.state = state;
		sleep = state == State.Sleep;
		wakeUp = state == State.WakeUp;
		idle = state == State.Idle;
		attack = state == State.Attack;
		UpdateAnimatorParams();
	}
}
