/*
 * Makes a ceiling enemy that drops projectiles on a player passing below it. Start casts a ray
 * down up to 16 units against raycastMask and stretches playerDetector to reach the hit. Trigger
 * contacts with Player-tagged colliders set playerInSight. While canAttack holds, Update fires the
 * "Attack" trigger whenever the cooldown has run out. Attack then spawns a fragment falling at
 * bulletFallSpeed.
 */
using System;
using UnityEngine;

public class EnemySpider : Enemy
{
	[Header("Player Detector Settings")]
	public LayerMask raycastMask;

	public BoxCollider2D playerDetector;

	[Header("Attack Settings")]
	public ExplosionFragment bulletPrefab;

	public Vector2 bulletSpawnPositionOffset;

	public float timeBetweenShots;

	protected float timeForNextShot;

	public float bulletFallSpeed = -8f;

	protected Animator animator;

	private bool playerInSight;

	public override void Start()
	{
		base.Start();
		animator = GetComponent<Animator>();
		// With no hit inside 16 units, the detector keeps its authored size.
		RaycastHit2D raycastHit2D = Physics2D.Raycast(transform.position, Vector2.down, 16, raycastMask);
		if (raycastHit2D)
		{
			playerDetector.size = new Vector2(playerDetector.size.x, PixelArtUtils.NearestPoint(raycastHit2D.distance, 0.25f));
			// Moving the centre down by half the height puts the box's top at the pivot, so it
			// reaches down to the hit: height 3 gives offset -1.5.
			playerDetector.offset = new Vector2(playerDetector.offset.x, (0f - playerDetector.size.y) / 2f);
		}
	}

	public virtual void Update()
	{
		if (canAttack)
		{
			if (playerInSight && timeForNextShot <= 0f)
			{
				// Adding rather than assigning keeps the frame's overshoot: at -0.02 with a 2 s
				// interval the timer becomes 1.98.
				timeForNextShot += timeBetweenShots;
				animator.SetTrigger("Attack");
			}
			// The timer only counts down while positive, and it stays frozen while canAttack is
			// false.
			if (timeForNextShot > 0f)
			{
				timeForNextShot -= Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// An animation event on the "Attack" clip; that timing
	/// sets when the goo spawns.
	/// </summary>
	private void Attack()
	{
		if (bulletPrefab != null)
		{
			Vector2 spawnOffset = bulletSpawnPositionOffset;
			// Mirrors the horizontal offset to the side the spider faces.
			spawnOffset.x *= Mathf.Sign(base.transform.localScale.x);
			ExplosionFragment explosionFragment = UnityEngine.Object.Instantiate(bulletPrefab, base.transform.position + (Vector3)spawnOffset, Quaternion.identity);
			// Setting both y limits to one value fixes the vertical speed.
			explosionFragment.minVelocity.y = bulletFallSpeed;
			explosionFragment.maxVelocity.y = bulletFallSpeed;
			if (Sound.instance != null && Sound.instance.sfxrSynthController != null)
			{
				Sound.instance.sfxrSynthController.PlayAudioClip("SpiderGooShot");
			}
		}
	}

	public override void OnTriggerEnter2D(Collider2D collision)
	{
		base.OnTriggerEnter2D(collision);
		if (collision.CompareTag("Player"))
		{
			playerInSight = true;
		}
	}

	public override void OnTriggerExit2D(Collider2D collision)
	{
		base.OnTriggerExit2D(collision);
		if (collision.CompareTag("Player"))
		{
			playerInSight = false;
		}
	}
}
