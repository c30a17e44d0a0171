/*
 * Scripts the boss intro as a timed sequence driven by Update. After a 2 s wait the music fades
 * out and the DJ state switches to GoingUp. After 4 s more the DJ rises 6 units at 2 units per
 * second, which takes about 3 s, and the boss music starts on arrival. After a final 2 s the boss
 * is activated and the DJ hidden. A separate white fader runs independently whenever WhiteFadeIn
 * or WhiteFadeOut is called.
 */
using UnityEngine;

public class Stage0706 : MonoBehaviour
{
	public static Stage0706 instance;

	[Header("Boss Settings")]
	public Boss07 boss07;
	public HealthBar bossHealthBar;

	[Header("DJ Settings")]
	public Transform djTransform;
	private Vector3 djStartPosition;
	private Vector3 djTargetPosition;
	private float djMoveSpeed = 2.0f;

	[Header("White Fader")]
	public SpriteRenderer whiteFader;
	private WhiteFadeState whiteFadeState = WhiteFadeState.Idle;
	private float whiteFadeAlpha;
	private Color whiteFadeColor = Color.white;

	private DjState djState = DjState.Idle;
	private float timeBeforeAction = 2.0f;
	private float timeBeforeLiftDj = 4.0f;
	private float timeAfterLiftDj = 2.0f;

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		djStartPosition = djTransform.position;
		// The DJ's goal sits 6 units above wherever it starts.
		djTargetPosition = djStartPosition + Vector3.up * 6;
	}
	
	void Update ()
	{
		// Wait Time
		if (timeBeforeAction > 0.0f)
		{
			timeBeforeAction -= Time.deltaTime;
			if (timeBeforeAction <= 0.0f)
			{
				djState = DjState.GoingUp;

				// Stop Music
				if (Music.instance && Music.instance.IsPlaying()) Music.instance.FadeOut(5.0f);
			}
		}

		// DJ Going Up
		if (djState == DjState.GoingUp)
		{
			if (timeBeforeLiftDj > 0.0f)
			{
				timeBeforeLiftDj -= Time.deltaTime;
			}
			else
			{
				if (djTransform.position != djTargetPosition)
				{
					djTransform.position = Vector3.MoveTowards(djTransform.position, djTargetPosition, djMoveSpeed * Time.deltaTime);

					// Play Boss Fight Music
					if (djTransform.position == djTargetPosition && Music.instance && Globals.musicMasterVolume > 0.0f)
					{
						Music.instance.Play(Music.AudioClipType.BossFight, true);
					}
				}
				else
				{
					if (timeAfterLiftDj > 0.0f)
					{
						timeAfterLiftDj -= Time.deltaTime;
					}
					else
					{
						djState = DjState.Idle;

						// Activate Boss
						ActivateBoss();
					}
				}
			}
		}

		// White Fading
		if (whiteFadeState != WhiteFadeState.Idle)
		{
			// Fading In
			if (whiteFadeState == WhiteFadeState.FadeIn)
			{
				// Fading in rises at 0.3 per second, so going from 0 to full takes about 3.3 s.
				whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 1.0f, 0.3f * Time.deltaTime);
				if (whiteFadeAlpha == 1.0f) whiteFadeState = WhiteFadeState.Idle;

				whiteFadeColor.a = whiteFadeAlpha;
				whiteFader.color = whiteFadeColor;
			}
			// Fading Out
			else if (whiteFadeState == WhiteFadeState.FadeOut)
			{
				// Fading out falls at 2 per second, so it takes 0.5 s from fully white.
				whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 0.0f, 2.0f * Time.deltaTime);
				if (whiteFadeAlpha == 0.0f) whiteFadeState = WhiteFadeState.Idle;

				whiteFadeColor.a = whiteFadeAlpha;
				whiteFader.color = whiteFadeColor;
			}
		}
	}

	public void WhiteFadeIn ()
	{
		whiteFadeState = WhiteFadeState.FadeIn;
	}

	public void WhiteFadeOut (float timeDelay)
	{
		// Invoke calls the parameterless overload by name after timeDelay seconds.
		Invoke("WhiteFadeOut", timeDelay);
	}

	public void WhiteFadeOut ()
	{
		whiteFadeState = WhiteFadeState.FadeOut;
	}

	void ActivateBoss ()
	{
		boss07.gameObject.SetActive(true);
		boss07.healthBar = bossHealthBar;

		djTransform.gameObject.SetActive(false);
	}

	private enum DjState
	{
		Idle,
		GoingUp
	}

	private enum WhiteFadeState
	{
		Idle,
		FadeIn,
		FadeOut
	}
}
