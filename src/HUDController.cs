/*
 * Drives a two-player HUD: it writes scores, lives, health, ammo counts and portraits into
 * TextMesh and SpriteRenderer fields on request, and swaps each player's gameplay panel for a
 * game-over panel. Awake publishes the component through a static field. Start records the rest
 * positions and colours that the coroutines and Update animate back toward later, so it must run
 * before any slide or blink. Update eases each player's bullet-type selector toward the target
 * chosen in SetSelectedBulletType. HideHUD and ShowHUD slide the whole HUD with coroutines that
 * cancel each other.
 */
using System.Collections;
using UnityEngine;

public class HUDController : MonoBehaviour {
	/// <summary>
	/// Set in Awake to the latest HUDController to wake, so a second instance in the scene would
	/// replace the first one here.
	/// </summary>
	public static HUDController instance;

	/// <summary>
	/// Both are captured in Start: showPosition is wherever the HUD sits at that moment and
	/// hidePosition is 4 units above it, and the Hide and Show coroutines move between the two.
	/// </summary>
	private Vector3 hidePosition;
	private Vector3 showPosition;

	[Header ("Player 01")]
	public TextMesh player01Score;

	public GameObject player01GameplayContainer;
	public HealthBar player01HealthBar;
	public SpriteRenderer player01HealthBarRenderer;
	/// <summary>
	/// Original renderer colour, read in Start; the blink coroutines fade from red back to this
	/// stored value rather than the current colour, so a blink restarted mid-fade never leaves the
	/// bar tinted.
	/// </summary>
	Color player01HealthBarColor;

	public TextMesh textPlayer01LifeCount;

	public TextMesh textPlayer01BulletType02Amount;
	public TextMesh textPlayer01BulletType03Amount;
	public TextMesh textPlayer01BulletType04Amount;
	public TextMesh textPlayer01BulletType05Amount;

	public TextMesh textPlayer01PlayerSubWeaponAmount;
	public TextMesh textPlayer01CarSubWeaponAmount;

	[Header ("Player 01 Bullet")]
	public GameObject player01SelectedBulletTypeIndicator;

	public GameObject player01BulletType01;
	public GameObject player01BulletType02;
	public GameObject player01BulletType03;
	public GameObject player01BulletType04;
	public GameObject player01BulletType05;

	[Header ("Player 01 GameOver/Continue")]
	public GameObject player01GameOverContainer;

	public TextMesh textPlayer01Continue;

	/// <summary>
	/// True while the selector is still gliding toward its target; Update clears it once the
	/// indicator snaps into place.
	/// </summary>
	bool updatePlayer01SelectorPosition;
	/// <summary>
	/// Local position the selector is easing toward, copied from one of the player01BulletType
	/// objects.
	/// </summary>
	private Vector3 player01SelectedBulletTypeIndicatorTargetPosition;

	[Header ("Player 02")]
	public TextMesh player02Score;

	public GameObject player02GameplayContainer;
	public HealthBar player02HealthBar;
	public SpriteRenderer player02HealthBarRenderer;
	Color player02HealthBarColor;

	public TextMesh textPlayer02LifeCount;

	public TextMesh textPlayer02BulletType02Amount;
	public TextMesh textPlayer02BulletType03Amount;
	public TextMesh textPlayer02BulletType04Amount;
	public TextMesh textPlayer02BulletType05Amount;

	public TextMesh textPlayer02PlayerSubWeaponAmount;
	public TextMesh textPlayer02CarSubWeaponAmount;

	[Header ("Player 02 Bullet")]
	public GameObject player02SelectedBulletTypeIndicator;

	public GameObject player02BulletType01;
	public GameObject player02BulletType02;
	public GameObject player02BulletType03;
	public GameObject player02BulletType04;
	public GameObject player02BulletType05;

	[Header ("Player 02 GameOver/Continue")]
	public GameObject player02GameOverContainer;

	public TextMesh textPlayer02Continue;

	bool updatePlayer02SelectorPosition;
	private Vector3 player02SelectedBulletTypeIndicatorTargetPosition;

	[Header ("Player Portrait Renderers")]
	public SpriteRenderer player01PortraitIconRenderer;
	public SpriteRenderer player02PortraitIconRenderer;

	[Header ("Player Portrait Icons")]
	public Sprite player01PortraitIconSprite;
	public Sprite player02PortraitIconSprite;
	public Sprite player03PortraitIconSprite;

	[Header ("Player Sub-Weapon Icon Renderers")]
	public SpriteRenderer player01SubWeaponIconRenderer;
	public SpriteRenderer player02SubWeaponIconRenderer;

	[Header ("Player Sub-Weapon Icons")]
	public Sprite player01SubWeaponIconSprite;
	public Sprite player02SubWeaponIconSprite;
	public Sprite player03SubWeaponIconSprite;

	void Awake () {
		// Runs in Awake so other scripts can reach the HUD from their own Start methods.
		instance = this;
	}

	void Start () {
		// Example: a HUD resting at local y 0 gets a hide position at y 4, above the visible area.
		hidePosition = transform.localPosition + (Vector3.up * 4.0f);
		showPosition = transform.localPosition;

		//Set Player 01 Sub-Weapon Icon.
		if (player01SubWeaponIconRenderer) {
			// Any character index other than 1, 2 or 3 leaves the renderer's existing sprite
			// untouched.
			if (GameController.player01SelectedChar == 1)
				player01SubWeaponIconRenderer.sprite = player01SubWeaponIconSprite;
			else if (GameController.player01SelectedChar == 2)
				player01SubWeaponIconRenderer.sprite = player02SubWeaponIconSprite;
			else if (GameController.player01SelectedChar == 3)
				player01SubWeaponIconRenderer.sprite = player03SubWeaponIconSprite;
		}

		// In a two-player game both players get a ShowGameOver check, which only switches a panel
		// when that player's stats exist and show zero lives. In a one-player game the player 02
		// panels are turned off instead.
		if (GameController.twoPlayersGame) {
			//Set Player 02 Sub-Weapon Icon.
			if (player02SubWeaponIconRenderer) {
				if (GameController.player02SelectedChar == 1)
					player02SubWeaponIconRenderer.sprite = player01SubWeaponIconSprite;
				else if (GameController.player02SelectedChar == 2)
					player02SubWeaponIconRenderer.sprite = player02SubWeaponIconSprite;
				else if (GameController.player02SelectedChar == 3)
					player02SubWeaponIconRenderer.sprite = player03SubWeaponIconSprite;
			}

			//Show Game Over.
			ShowGameOver (Player.PlayerNumber.One);
			ShowGameOver (Player.PlayerNumber.Two);
		} else {
			//Hide Player 02 HUD elements.
			player02GameplayContainer.SetActive (false);
			player02GameOverContainer.SetActive (false);
		}

		//Update Bullet Type Ability Indicator Positions.
		player01SelectedBulletTypeIndicatorTargetPosition = player01SelectedBulletTypeIndicator.transform.localPosition;
		// Both targets start at the indicator's current position, even for a hidden player 02, so
		// Update has a valid target before any selection call.
		player02SelectedBulletTypeIndicatorTargetPosition = player02SelectedBulletTypeIndicator.transform.localPosition;

		//Health Bars Original Color.
		player01HealthBarColor = player01HealthBarRenderer.color;
		// The colours must be stored here before any blink runs, because the blink coroutines lerp
		// back to these fields.
		player02HealthBarColor = player02HealthBarRenderer.color;
	}

	/// <summary>
	/// Moves each selector 12 × deltaTime of its remaining gap per frame. At 60 fps that is about
	/// 0.2, so the gap shrinks to roughly 80% each frame and would never fully close. The
	/// almost-equal check within PixelArtUtils.pixelSize therefore snaps it into place and stops
	/// the work.
	/// </summary>
	void Update () {
		//Lerp Player 01 Ability Indicator.
		if (updatePlayer01SelectorPosition) {
			player01SelectedBulletTypeIndicator.transform.localPosition = Vector3.Lerp (player01SelectedBulletTypeIndicator.transform.localPosition, player01SelectedBulletTypeIndicatorTargetPosition, 12.0f * Time.deltaTime);
			if (Utils.Vector3IsAlmostEqual (player01SelectedBulletTypeIndicator.transform.localPosition, player01SelectedBulletTypeIndicatorTargetPosition, PixelArtUtils.pixelSize)) {
				player01SelectedBulletTypeIndicator.transform.localPosition = player01SelectedBulletTypeIndicatorTargetPosition;
				updatePlayer01SelectorPosition = false;
			}
		}
		//Lerp Player 02 Ability Indicator.
		if (updatePlayer02SelectorPosition) {
			player02SelectedBulletTypeIndicator.transform.localPosition = Vector3.Lerp (player02SelectedBulletTypeIndicator.transform.localPosition, player02SelectedBulletTypeIndicatorTargetPosition, 12.0f * Time.deltaTime);
			if (Utils.Vector3IsAlmostEqual (player02SelectedBulletTypeIndicator.transform.localPosition, player02SelectedBulletTypeIndicatorTargetPosition, PixelArtUtils.pixelSize)) {
				player02SelectedBulletTypeIndicator.transform.localPosition = player02SelectedBulletTypeIndicatorTargetPosition;
				updatePlayer02SelectorPosition = false;
			}
		}
	}

	/// <summary>
	/// Scores are padded to eight digits with grey leading zeros by GetRichTextValue, so a score of
	/// 42 shows six grey zeros followed by 42.
	/// </summary>
	public void SetPlayerScore (Player.PlayerNumber playerNumber, int score) {
		//Update HUD's score counter.
		if (playerNumber == Player.PlayerNumber.One)
			player01Score.text = GetRichTextValue (score, 8);
		else if (playerNumber == Player.PlayerNumber.Two)
			player02Score.text = GetRichTextValue (score, 8);
	}

	/// <summary>
	/// Only the index matching playerNumber is read; the other index argument is ignored. An index
	/// outside 1 to 3 keeps the current portrait.
	/// </summary>
	public void SetPlayerPortrait (Player.PlayerNumber playerNumber, int selectedPlayer01Index, int selectedPlayer02Index) {
		//Update selected player
		if (playerNumber == Player.PlayerNumber.One) {
			if (selectedPlayer01Index == 1)
				player01PortraitIconRenderer.sprite = player01PortraitIconSprite;
			else if (selectedPlayer01Index == 2)
				player01PortraitIconRenderer.sprite = player02PortraitIconSprite;
			else if (selectedPlayer01Index == 3)
				player01PortraitIconRenderer.sprite = player03PortraitIconSprite;
		} else if (playerNumber == Player.PlayerNumber.Two) {
			if (selectedPlayer02Index == 1)
				player02PortraitIconRenderer.sprite = player01PortraitIconSprite;
			else if (selectedPlayer02Index == 2)
				player02PortraitIconRenderer.sprite = player02PortraitIconSprite;
			else if (selectedPlayer02Index == 3)
				player02PortraitIconRenderer.sprite = player03PortraitIconSprite;
		}
	}

	/// <summary>
	/// Passes the value and the immediate flag straight to the matching HealthBar; any animation or
	/// clamping is up to HealthBar.SetHealth.
	/// </summary>
	public void SetPlayerHealth (Player.PlayerNumber playerNumber, float health, bool updateHealthBarImmediately = false) {
		//Update HUD's health bar.
		if (playerNumber == Player.PlayerNumber.One)
			player01HealthBar.SetHealth (health, updateHealthBarImmediately);
		else if (playerNumber == Player.PlayerNumber.Two)
			player02HealthBar.SetHealth (health, updateHealthBarImmediately);
	}

	/// <summary>
	/// Clamping to 9 keeps the display to one digit, so 12 lives shows as a grey "x" followed by 9.
	/// Values below 9 pass through unchanged.
	/// </summary>
	public void SetPlayerLifeCount (Player.PlayerNumber playerNumber, int lifeCount) {
		//Update HUD's player lifes.
		lifeCount = Mathf.Min (lifeCount, 9);
		if (playerNumber == Player.PlayerNumber.One)
			textPlayer01LifeCount.text = "<color=#808080>x</color>" + lifeCount;
		else if (playerNumber == Player.PlayerNumber.Two)
			textPlayer02LifeCount.text = "<color=#808080>x</color>" + lifeCount;
	}

	/// <summary>
	/// The move flag is raised before the target is chosen, so a bullet type that matches no branch
	/// keeps the previous target and the selector simply settles there. The sound only plays when
	/// both Sound.instance and its synth controller exist.
	/// </summary>
	public void SetSelectedBulletType (Player.PlayerNumber playerNumber, PlayerBullet.BulletType bulletType, bool playSelectSound = false) {
		//Set new target position for the weapon selector indicator.
		if (playerNumber == Player.PlayerNumber.One) {
			updatePlayer01SelectorPosition = true;
			if (bulletType == PlayerBullet.BulletType.Type01)
				player01SelectedBulletTypeIndicatorTargetPosition = player01BulletType01.transform.localPosition;
			else if (bulletType == PlayerBullet.BulletType.Type02)
				player01SelectedBulletTypeIndicatorTargetPosition = player01BulletType02.transform.localPosition;
			else if (bulletType == PlayerBullet.BulletType.Type03)
				player01SelectedBulletTypeIndicatorTargetPosition = player01BulletType03.transform.localPosition;
			else if (bulletType == PlayerBullet.BulletType.Type04)
				player01SelectedBulletTypeIndicatorTargetPosition = player01BulletType04.transform.localPosition;
			else if (bulletType == PlayerBullet.BulletType.Type05)
				player01SelectedBulletTypeIndicatorTargetPosition = player01BulletType05.transform.localPosition;
		} else if (playerNumber == Player.PlayerNumber.Two) {
			updatePlayer02SelectorPosition = true;
			if (bulletType == PlayerBullet.BulletType.Type01)
				player02SelectedBulletTypeIndicatorTargetPosition = player02BulletType01.transform.localPosition;
			else if (bulletType == PlayerBullet.BulletType.Type02)
				player02SelectedBulletTypeIndicatorTargetPosition = player02BulletType02.transform.localPosition;
			else if (bulletType == PlayerBullet.BulletType.Type03)
				player02SelectedBulletTypeIndicatorTargetPosition = player02BulletType03.transform.localPosition;
			else if (bulletType == PlayerBullet.BulletType.Type04)
				player02SelectedBulletTypeIndicatorTargetPosition = player02BulletType04.transform.localPosition;
			else if (bulletType == PlayerBullet.BulletType.Type05)
				player02SelectedBulletTypeIndicatorTargetPosition = player02BulletType05.transform.localPosition;
		}

		//Play weapon select sound.
		if (playSelectSound) {
			if (Sound.instance && Sound.instance.sfxrSynthController) {
				Sound.instance.sfxrSynthController.PlayAudioClip ("WeaponSelect");
			}
		}
	}

	/// <summary>
	/// Type01 has no counter here and falls through every branch. Other amounts are capped at 999
	/// and formatted to three digits, so 7 shows as "007" and 1500 as "999".
	/// </summary>
	public void SetBulletAmount (Player.PlayerNumber playerNumber, PlayerBullet.BulletType bulletType, int bulletAmount) {
		//Update HUD's bullet amounts.
		bulletAmount = Mathf.Min (bulletAmount, 999);//Limit bullet value to 999, just to keep things tidy.
		if (playerNumber == Player.PlayerNumber.One) {
			if (bulletType == PlayerBullet.BulletType.Type02)
				textPlayer01BulletType02Amount.text = bulletAmount.ToString ("000");
			else
			if (bulletType == PlayerBullet.BulletType.Type03)
				textPlayer01BulletType03Amount.text = bulletAmount.ToString ("000");
			else
			if (bulletType == PlayerBullet.BulletType.Type04)
				textPlayer01BulletType04Amount.text = bulletAmount.ToString ("000");
			else
			if (bulletType == PlayerBullet.BulletType.Type05)
				textPlayer01BulletType05Amount.text = bulletAmount.ToString ("000");
		} else if (playerNumber == Player.PlayerNumber.Two) {
			if (bulletType == PlayerBullet.BulletType.Type02)
				textPlayer02BulletType02Amount.text = bulletAmount.ToString ("000");
			else
			if (bulletType == PlayerBullet.BulletType.Type03)
				textPlayer02BulletType03Amount.text = bulletAmount.ToString ("000");
			else
			if (bulletType == PlayerBullet.BulletType.Type04)
				textPlayer02BulletType04Amount.text = bulletAmount.ToString ("000");
			else
			if (bulletType == PlayerBullet.BulletType.Type05)
				textPlayer02BulletType05Amount.text = bulletAmount.ToString ("000");
		}
	}

	/// <summary>
	/// Follows the same 999 cap and three-digit format as SetBulletAmount.
	/// </summary>
	public void SetPlayerSubWeaponBulletAmount (Player.PlayerNumber playerNumber, int playerSubWeaponAmount) {
		//Update HUD's player sub-weapon amount.
		playerSubWeaponAmount = Mathf.Min (playerSubWeaponAmount, 999);//Limit bullet value to 999, just to keep things tidy.
		if (playerNumber == Player.PlayerNumber.One)
			textPlayer01PlayerSubWeaponAmount.text = playerSubWeaponAmount.ToString ("000");
		else if (playerNumber == Player.PlayerNumber.Two)
			textPlayer02PlayerSubWeaponAmount.text = playerSubWeaponAmount.ToString ("000");
	}

	/// <summary>
	/// Follows the same cap and format for the car sub-weapon counter.
	/// </summary>
	public void SetCarSubWeaponBulletAmount (Player.PlayerNumber playerNumber, int carSubWeaponAmount) {
		//Update HUD's car sub-weapon amount.
		carSubWeaponAmount = Mathf.Min (carSubWeaponAmount, 999);//Limit bullet value to 999, just to keep things tidy.
		if (playerNumber == Player.PlayerNumber.One)
			textPlayer01CarSubWeaponAmount.text = carSubWeaponAmount.ToString ("000");
		else if (playerNumber == Player.PlayerNumber.Two)
			textPlayer02CarSubWeaponAmount.text = carSubWeaponAmount.ToString ("000");

	}

	/// <summary>
	/// Pads a number to totalLength digits and greys out the leading zeros. For value 42 and length
	/// 8, valueLength is 2 and the result is "&lt;color=#808080&gt;000000&lt;/color&gt;42". Zero
	/// gives eight grey zeros. A value that already has 8 or more digits is returned plain and is
	/// not truncated.
	/// </summary>
	public static string GetRichTextValue (int value, int totalLength, string leftPartColor = "#808080") {
		// Overwritten by one of the branches below.
		string richText = "";

		//How many zeros must been placed on the left part.
		int valueLength = value.ToString ().Length;
		// Example: value 1234 with totalLength 8 gives valueLength 4 and leftZeroesLength 4.
		int leftZeroesLength = totalLength - valueLength;
		// leftZeroesLength is negative when the value has more digits than totalLength, and new
		// string throws on a negative count. It is built before the branch that would skip it, so
		// the clamp must stay.
		string leftZeroes = new string ('0', Mathf.Max (0, leftZeroesLength));

		//Only ending part index.
		string endingValue = value.ToString ();

		//If value is zero, all paddint value must been placed on the left part.
		if (value == 0) {
			//Only left part.
			richText = "<color=" + leftPartColor + ">" + new string ('0', totalLength) + "</color>";
		} else {
			//If value length is less than max allowed value.
			if (valueLength < totalLength) {
				//Both, left and right parts of the text value.
				richText = "<color=" + leftPartColor + ">" + leftZeroes + "</color>" + endingValue;
			} else {
				//Without zeroes, only the value.
				richText = value.ToString (new string ('0', totalLength));
			}
		}

		//Return rich text complete string.
		return richText;
	}

	/// <summary>
	/// Reverses ShowGameOver for one player: the gameplay panel is enabled and the game-over panel
	/// disabled, with no check on lives or stats.
	/// </summary>
	public void ShowGameplay (Player.PlayerNumber playerNumber) {
		//Hide Game Over messages and show game play info.
		if (playerNumber == Player.PlayerNumber.One) {
			player01GameplayContainer.SetActive (true);
			player01GameOverContainer.SetActive (false);
		} else if (playerNumber == Player.PlayerNumber.Two) {
			player02GameplayContainer.SetActive (true);
			player02GameOverContainer.SetActive (false);
		}
	}

	/// <summary>
	/// Does nothing unless that player's stats object exists and lifeCount is exactly zero. The
	/// continue label is hidden when no continues remain, but its text is still rewritten. With
	/// three continues it reads the localized "[CONTINUE]" entry followed by "? (3)".
	/// </summary>
	public void ShowGameOver (Player.PlayerNumber playerNumber) {
		//Hide game play info and show Game Over content.
		if (playerNumber == Player.PlayerNumber.One) {
			if (GameController.player01Stats != null && GameController.player01Stats.lifeCount == 0) {
				player01GameplayContainer.SetActive (false);
				player01GameOverContainer.SetActive (true);

				//Hide "continue" text if no credits left.
				textPlayer01Continue.gameObject.SetActive (GameController.player01Stats.continueCount > 0);

				textPlayer01Continue.text = StringLocalization.GetLocalizedString ("[CONTINUE]", StringLocalization.CharacterCasing.Normal) + "? (" + GameController.player01Stats.continueCount + ")";
			}
		} else if (playerNumber == Player.PlayerNumber.Two) {
			if (GameController.player02Stats != null && GameController.player02Stats.lifeCount == 0) {
				player02GameplayContainer.SetActive (false);
				player02GameOverContainer.SetActive (true);

				//Hide "continue" text if no credits left.
				textPlayer02Continue.gameObject.SetActive (GameController.player02Stats.continueCount > 0);

				textPlayer02Continue.text = StringLocalization.GetLocalizedString ("[CONTINUE]", StringLocalization.CharacterCasing.Normal) + "? (" + GameController.player02Stats.continueCount + ")";
			}
		}
	}

	/// <summary>
	/// Show and Hide are started by name so that StopCoroutine by the same name can cancel the
	/// opposite slide; without the stop, both loops would fight over the position.
	/// </summary>
	public void HideHUD () {
		StopCoroutine ("Show");
		StartCoroutine ("Hide");
	}

	/// <summary>
	/// Moves 8 units per second using unscaledDeltaTime, so the slide keeps running while
	/// Time.timeScale is zero. Covering the 4-unit gap takes half a second.
	/// </summary>
	IEnumerator Hide () {
		//Hide HUD (move up)
		while (transform.localPosition != hidePosition) {
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, hidePosition, 8.0f * Time.unscaledDeltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// Mirror of HideHUD: it cancels any running slide up before starting the slide down.
	/// </summary>
	public void ShowHUD () {
		StopCoroutine ("Hide");
		StartCoroutine ("Show");
	}

	/// <summary>
	/// Stops when the position exactly equals showPosition, which MoveTowards reaches once the
	/// remaining distance fits in one step.
	/// </summary>
	IEnumerator Show () {
		//Show HUD (from top to bottom)
		while (transform.localPosition != showPosition) {
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, showPosition, 8.0f * Time.unscaledDeltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// Restarting by name cancels a blink already in progress, so repeated hits start again from
	/// full red instead of stacking coroutines.
	/// </summary>
	public void BlinkPlayer01HealthBar () {
		StopCoroutine ("IEBlinkPlayer01HealthBar");
		StartCoroutine ("IEBlinkPlayer01HealthBar");
	}

	/// <summary>
	/// lerpTime climbs at 2 per second, so the bar fades from red to its stored colour in about 0.5
	/// seconds. Because it uses scaled deltaTime, the fade freezes while timeScale is zero.
	/// </summary>
	IEnumerator IEBlinkPlayer01HealthBar () {
		Color blinkColor = Color.red;
		float lerpTime = 0.0f;

		while (lerpTime < 1) {
			lerpTime = Mathf.MoveTowards (lerpTime, 1, 2.0f * Time.deltaTime);
			player01HealthBarRenderer.color = Color.Lerp (blinkColor, player01HealthBarColor, lerpTime);
			yield return null;
		}
	}

	/// <summary>
	/// Same restart pattern as BlinkPlayer01HealthBar, applied to player 02's renderer.
	/// </summary>
	public void BlinkPlayer02HealthBar () {
		StopCoroutine ("IEBlinkPlayer02HealthBar");
		StartCoroutine ("IEBlinkPlayer02HealthBar");
	}

	/// <summary>
	/// Matches the player 01 blink: a 0.5-second fade from red back to the colour recorded in
	/// Start.
	/// </summary>
	IEnumerator IEBlinkPlayer02HealthBar () {
		Color blinkColor = Color.red;
		float lerpTime = 0.0f;

		while (lerpTime < 1) {
			lerpTime = Mathf.MoveTowards (lerpTime, 1, 2.0f * Time.deltaTime);
			player02HealthBarRenderer.color = Color.Lerp (blinkColor, player02HealthBarColor, lerpTime);
			yield return null;
		}
	}
}
