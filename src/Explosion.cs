/*
 * Runs a timed explosive. While timer counts down, the circle trigger stays off and the sprite can
 * flash between two materials. Then Explode arms the trigger, hides the sprite, shakes the camera,
 * spawns an animation, plays a sound and detaches from any parent. Each Enemy or Destructible that
 * enters the trigger is hit once through SendMessage. The object removes itself timer plus
 * explosionLifetime seconds after Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Explosion : MonoBehaviour
{
	public Player.PlayerNumber playerNumber;
	public PlayerHit.AttackType attackType;
	[Header("Explosion Settings")]
	public float timer = 2f;
	public float damage = 5f;
	public float explosionLifetime = 0.25f;
	public GameObject explosionAnimationPrefab;
	[Header("Blink Settings")]
	public bool blinkDuringTimerCountdown;
	public float timeBetweenBlinks;
	public float timeForNextBlink;
	public Material blinkMaterial;
	private Material defaultMaterial;
	private List<GameObject> damagedObjects = new List<GameObject>();
	private bool isTriggered;
	private CircleCollider2D explosionArea;
	private SpriteRenderer spriteRenderer;

	private void Start()
	{
		this.explosionArea = base.GetComponent<CircleCollider2D>();
		// With timer at 0 or less, the collider keeps its prefab state, and the first Update calls
		// Explode anyway.
		if (this.timer > 0f)
		{
			this.explosionArea.enabled = false;
		}
		if (this.blinkDuringTimerCountdown)
		{
			this.spriteRenderer = base.GetComponent<SpriteRenderer>();
			this.defaultMaterial = this.spriteRenderer.material;
			this.timeForNextBlink = this.timeBetweenBlinks;
		}
		// The removal time is fixed at Start; with the defaults that is 2 + 0.25 = 2.25 s.
		UnityEngine.Object.Destroy(base.gameObject, this.timer + this.explosionLifetime);
	}

	private void Update()
	{
		if (this.timer > 0f)
		{
			this.timer -= Time.deltaTime;
			if (this.blinkDuringTimerCountdown)
			{
				if (this.timeForNextBlink > 0f)
				{
					this.timeForNextBlink -= Time.deltaTime;
				}
				else
				{
					this.timeForNextBlink += this.timeBetweenBlinks;
					this.spriteRenderer.material = ((!(this.spriteRenderer.material == this.defaultMaterial)) ? this.defaultMaterial : this.blinkMaterial);
				}
			}
		}
		else
		{
			// Explode is called on every frame after the countdown; isTriggered makes every call
			// after the first do nothing.
			this.Explode();
		}
	}

	public void Explode()
	{
		if (!this.isTriggered)
		{
			this.isTriggered = true;
			this.explosionArea.enabled = true;
			if (this.spriteRenderer)
			{
				this.spriteRenderer.enabled = false;
			}
			CameraFollow.Shake(0.5f);
			if (this.explosionAnimationPrefab)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.explosionAnimationPrefab, base.transform.position, Quaternion.identity);
			}
			if (Sound.instance)
			{
				Sound.instance.PlayShortExplosion01Sound(false);
			}
			// Once unparented, the explosion stays where it went off and is no longer removed
			// along with a destroyed parent.
			base.transform.SetParent(null);
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// The list keeps an object from being hit twice through several colliders or by
		// re-entering. Enemies get a full PlayerHit, Destructibles get only the damage value, and
		// other tags are ignored and not recorded.
		if (!this.damagedObjects.Contains(collision.gameObject))
		{
			if (collision.CompareTag("Enemy"))
			{
				collision.SendMessage("Hit", new PlayerHit
				{
					dealDamageWhenInactive = true,
					damage = this.damage,
					direction = base.transform.localScale,
					playerNumber = this.playerNumber,
					attackType = this.attackType
				}, SendMessageOptions.DontRequireReceiver);
				this.damagedObjects.Add(collision.gameObject);
			}
			else if (collision.CompareTag("Destructible"))
			{
				collision.SendMessage("Hit", this.damage, SendMessageOptions.DontRequireReceiver);
				this.damagedObjects.Add(collision.gameObject);
			}
		}
	}
}
