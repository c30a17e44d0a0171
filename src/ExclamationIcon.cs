/*
 * Hides a blinking icon at Awake and exposes it through a static instance. ResetInstance, also run
 * from OnEnable, shows it and schedules blinks. Update then swaps between sprite1 and sprite2
 * every timeBetweenBlinks until blinkCount blinks finish, and hides it again.
 */
using UnityEngine;

public class ExclamationIcon : MonoBehaviour
{
	public static ExclamationIcon instance;
	[Header("Render Settings")]
	public SpriteRenderer spriteRenderer;
	public Sprite sprite1;
	public Sprite sprite2;
	[Header("Blink Settings")]
	public float timeBetweenBlinks = 0.5f;
	public int blinkCount;
	public int blinksLeft;
	public float timeForNextBlink;

	private void Awake()
	{
		ExclamationIcon.instance = this;
		this.spriteRenderer.sprite = this.sprite1;
		base.enabled = false;
		this.spriteRenderer.enabled = false;
	}

	private void Update()
	{
		if (Time.time >= this.timeForNextBlink)
		{
			// Adding to the previous due time keeps blinks on a Time.time schedule even when
			// frames arrive late.
			this.timeForNextBlink += this.timeBetweenBlinks;
			this.spriteRenderer.sprite = ((!(this.spriteRenderer.sprite == this.sprite1)) ? this.sprite1 : this.sprite2);
			// A blink counts on each return to sprite1. With blinkCount 3 and 0.5 s, the icon
			// shows for 3 s. With blinkCount 0, blinksLeft goes below zero and never equals 0, so
			// the blinking does not stop on its own.
			if (this.spriteRenderer.sprite == this.sprite1)
			{
				this.blinksLeft--;
				if (this.blinksLeft == 0)
				{
					base.enabled = false;
					this.spriteRenderer.enabled = false;
				}
			}
		}
	}

	private void OnEnable()
	{
		this.ResetInstance();
	}

	public void ResetInstance()
	{
		base.enabled = true;
		this.spriteRenderer.enabled = true;
		this.blinksLeft = this.blinkCount;
		this.timeForNextBlink = Time.time + this.timeBetweenBlinks;
	}
}
