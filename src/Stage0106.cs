/*
 * Plays an intro where each player's character rides in on a scene placeholder and is swapped for
 * a playable Player prefab on landing; the placeholder then flies away. Start hides the HUD,
 * enables the placeholder for each selected character and applies its color scheme. After a 3 s
 * delay, Update eases each placeholder toward its landing point. The arrival methods spawn the
 * Player, and once every present player has landed they activate the boss and show the HUD.
 * WhiteFadeIn and WhiteFadeOut start a separate white fader, which Update advances.
 */
using UnityEngine;

public class Stage0106 : MonoBehaviour
{
    public enum State
    {
        Arrive,

        Depart
    }

    /// <summary>
    /// Awake sets this, so other components can reach WhiteFadeIn and WhiteFadeOut through
    /// Stage0106.instance.
    /// </summary>
    public static Stage0106 instance;

    public State state;

    public Boss01 boss01;

    public Boss01BabyMinionSpawner boss01BabyMinionSpawner;

    /// <summary>
    /// Prefabs follow the character, not the player slot: character 1 uses player01Prefab for
    /// either player, and so on.
    /// </summary>
    [Header("Player Prefabs")]
    public Player player01Prefab;

    public Player player02Prefab;

    public Player player03Prefab;

    [Header("Player 01 Settings")]
    public ColorSwap player01Char01;

    public ColorSwap player01Char02;

    public ColorSwap player01Char03;

    /// <summary>
    /// Set once by Player01Arrive. After that, Update switches this player from the arrive step to
    /// the depart step.
    /// </summary>
    bool player01Arrived;
    Transform player01Transform;

    [Header("Player 02 Settings")]
    public ColorSwap player02Char01;

    public ColorSwap player02Char02;

    public ColorSwap player02Char03;

    [Header("White Fader")]
    public SpriteRenderer whiteFader;

    bool player02Arrived;
    Transform player02Transform;

    Vector3 player01CurrentVelocity;
    Vector3 player02CurrentVelocity;
    /// <summary>
    /// Delay after landing before the placeholder departs; it counts down only after arrival.
    /// </summary>
    float timeToPlayer01Depart = 1.0f;
    /// <summary>
    /// Landing points: characters 1 and 2 stop at y = -10 (player 02 at -11), while character 3
    /// stops lower, at y = -13.
    /// </summary>
    Vector3 player01TargetPosition12 = new Vector3(12.0f, -10.0f, 0.0f);
    Vector3 player01TargetPosition3 = new Vector3(12.0f, -13.0f, 0.0f);

    float timeToPlayer02Depart = 1.0f;
    Vector3 player02TargetPosition12 = new Vector3(8.0f, -11.0f, 0.0f);
    Vector3 player02TargetPosition3 = new Vector3(8.0f, -13.0f, 0.0f);

    /// <summary>
    /// Shared 3 s wait before either placeholder starts moving.
    /// </summary>
    float timeToArrive = 3.0f;
    Vector3 player01DepartTargetPosition = new Vector3(20.0f, 20.0f, 0.0f);
    Vector3 player02DepartTargetPosition = new Vector3(30.0f, 20.0f, 0.0f);

    enum WhiteFadeState { Idle, FadeIn, FadeOut }

    /// <summary>
    /// Fading in raises alpha by 0.3 per second, about 3.3 s from clear to opaque. Fading out
    /// lowers it by 2 per second, 0.5 s. Either fade stops at its end value and returns to Idle.
    /// </summary>
    WhiteFadeState whiteFadeState = WhiteFadeState.Idle;
    Color whiteFadeColor = Color.white;
    float whiteFadeAlpha = 0.0f;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Hide HUD
        if (HUDController.instance)
        {
            HUDController.instance.HideHUD();
        }

        // Only the placeholder for the chosen character is activated and recolored. A value
        // outside 1 to 3 leaves player01Transform null, and the arrive step never runs for player
        // 01.
        if (GameController.player01SelectedChar == 1)
        {
            player01Transform = player01Char01.transform;
            player01Char01.gameObject.SetActive(true);

            // Color swap
            ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player01SelectedChar, GameController.player01SelectedColorScheme, player01Char01);
        }
        else if (GameController.player01SelectedChar == 2)
        {
            player01Transform = player01Char02.transform;
            player01Char02.gameObject.SetActive(true);

            // Color swap
            ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player01SelectedChar, GameController.player01SelectedColorScheme, player01Char02);
        }
        else if (GameController.player01SelectedChar == 3)
        {
            player01Transform = player01Char03.transform;
            player01Char03.gameObject.SetActive(true);

            // Color swap
            ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player01SelectedChar, GameController.player01SelectedColorScheme, player01Char03);
        }

        // Player 02's placeholder is set up only in two-player games, with its own color scheme.
        if (GameController.twoPlayersGame)
        {
            if (GameController.player02SelectedChar == 1)
            {
                player02Transform = player02Char01.transform;
                player02Char01.gameObject.SetActive(true);

                // Color swap
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player02SelectedChar, GameController.player02SelectedColorScheme, player02Char01);
            }
            else if (GameController.player02SelectedChar == 2)
            {
                player02Transform = player02Char02.transform;
                player02Char02.gameObject.SetActive(true);

                // Color swap
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player02SelectedChar, GameController.player02SelectedColorScheme, player02Char02);
            }
            else if (GameController.player02SelectedChar == 3)
            {
                player02Transform = player02Char03.transform;
                player02Char03.gameObject.SetActive(true);

                // Color swap
                ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, GameController.player02SelectedChar, GameController.player02SelectedColorScheme, player02Char03);
            }
        }
    }

    private void Update()
    {
        // Time to arrive
        if (timeToArrive > 0.0f)
        {
            timeToArrive -= Time.deltaTime;
        }
        else
        {
            // Arrive
            if (!player01Arrived)
            {
                if (GameController.player01SelectedChar == 1 || GameController.player01SelectedChar == 2)
                {
                    Player01Arrive(player01TargetPosition12);
                }
                else if (GameController.player01SelectedChar == 3)
                {
                    Player01Arrive(player01TargetPosition3);
                }
            }
            // Depart
            else
            {
                // The Unity null check skips departure once the placeholder has been destroyed,
                // which happens on landing for character 3.
                if (player01Transform)
                {
                    if (timeToPlayer01Depart > 0.0f)
                    {
                        timeToPlayer01Depart -= Time.deltaTime;
                    }
                    else
                    {
                        // SmoothDamp eases toward (20, 20) with 2 s smoothing. Player 02 uses 3 s
                        // and (30, 20), so the two leave at different paces.
                        player01Transform.position = Vector3.SmoothDamp(player01Transform.position, player01DepartTargetPosition, ref player01CurrentVelocity, 2.0f);
                    }
                }
            }

            if (GameController.twoPlayersGame)
            {
                // Arrive
                if (!player02Arrived)
                {
                    if (GameController.player02SelectedChar == 1 || GameController.player02SelectedChar == 2)
                    {
                        Player02Arrive(player02TargetPosition12);
                    }
                    else if (GameController.player02SelectedChar == 3)
                    {
                        Player02Arrive(player02TargetPosition3);
                    }
                }
                // Depart
                else
                {
                    if (player02Transform)
                    {
                        if (timeToPlayer02Depart > 0.0f)
                        {
                            timeToPlayer02Depart -= Time.deltaTime;
                        }
                        else
                        {
                            player02Transform.position = Vector3.SmoothDamp(player02Transform.position, player02DepartTargetPosition, ref player02CurrentVelocity, 3.0f);
                        }
                    }
                }
            }
        }

        // White fader
        if (whiteFadeState != WhiteFadeState.Idle)
        {
            // Fade in
            if (whiteFadeState == WhiteFadeState.FadeIn)
            {
                // Mathf.MoveTowards lands exactly on 1, so the equality test reliably ends the
                // fade; the same holds for 0 below.
                whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 1.0f, 0.3f * Time.deltaTime);
                if (whiteFadeAlpha == 1.0f)
                {
                    whiteFadeState = WhiteFadeState.Idle;
                }

                // Update whiteFader transparency
                whiteFadeColor.a = whiteFadeAlpha;
                whiteFader.color = whiteFadeColor;
            }
            // Fade out
            else if (whiteFadeState == WhiteFadeState.FadeOut)
            {
                whiteFadeAlpha = Mathf.MoveTowards(whiteFadeAlpha, 0.0f, 2.0f * Time.deltaTime);
                if (whiteFadeAlpha == 0.0f)
                {
                    whiteFadeState = WhiteFadeState.Idle;
                }

                // Update whiteFader transparency
                whiteFadeColor.a = whiteFadeAlpha;
                whiteFader.color = whiteFadeColor;
            }
        }
    }

    /// <summary>
    /// Called every frame until arrival. Lerp with factor 2 × deltaTime closes a fixed share of the
    /// remaining gap each frame (about 3.3% at 60 fps), so it nears the target without reaching it
    /// exactly; arrival is declared when Utils.Vector3IsAlmostEqual holds with
    /// PixelArtUtils.pixelSize. The flag is set before the boss check, so in two-player games
    /// whichever player lands second activates the boss, once.
    /// </summary>
    void Player01Arrive(Vector3 targetPosition)
    {
        // Update player's position
        player01Transform.position = Vector3.Lerp(player01Transform.position, targetPosition, 2.0f * Time.deltaTime);

        if (Utils.Vector3IsAlmostEqual(player01Transform.position, targetPosition, PixelArtUtils.pixelSize))
        {
            player01Arrived = true;

            // Activate boss object
            if (GameController.twoPlayersGame)
            {
                if (player02Arrived)
                {
                    boss01.gameObject.SetActive(true);

                    // Show HUD
                    HUDController.instance.ShowHUD();
                }
            }
            else
            {
                boss01.gameObject.SetActive(true);

                // Show HUD
                HUDController.instance.ShowHUD();
            }

            // For characters 1 and 2 the placeholder stays, switched to the "Without Player" clip,
            // and only character 1's new Player jumps. Character 3's placeholder is destroyed
            // instead.
            if (GameController.player01SelectedChar == 1)
            {
                // Change player state to 1P on prefab
                Player player01 = Instantiate(player01Prefab, player01Transform.position, Quaternion.identity);
                player01.playerNumber = Player.PlayerNumber.One;
                player01.Jump();

                // Set player representant to Without Player
                player01Transform.GetComponent<MyAnimator>().ChangeAnimationClip("Without Player");
            }
            else if (GameController.player01SelectedChar == 2)
            {
                // Change player state to 1P on prefab
                Player player01 = Instantiate(player02Prefab, player01Transform.position, Quaternion.identity);
                player01.playerNumber = Player.PlayerNumber.One;

                // Set player representant to Without Player
                player01Transform.GetComponent<MyAnimator>().ChangeAnimationClip("Without Player");
            }
            else if (GameController.player01SelectedChar == 3)
            {
                // Destroy broom
                Player player01 = Instantiate(player03Prefab, player01Transform.position, Quaternion.identity);
                player01.playerNumber = Player.PlayerNumber.One;
                Destroy(player01Transform.gameObject);
            }

            // The music fades over 4 s when player 01 lands; Player02Arrive does not fade it.
            if (Music.instance.IsPlaying())
            {
                Music.instance.FadeOut(4.0f);
            }
        }
    }

    /// <summary>
    /// Same as Player01Arrive for player 02, with a slower Lerp factor of 1.5 and no Jump or music
    /// fade. It activates the boss only if player 01 has already landed.
    /// </summary>
    void Player02Arrive(Vector3 targetPosition)
    {
        // Update player's position
        player02Transform.position = Vector3.Lerp(player02Transform.position, targetPosition, 1.5f * Time.deltaTime);
        if (Utils.Vector3IsAlmostEqual(player02Transform.position, targetPosition, PixelArtUtils.pixelSize))
        {
            player02Arrived = true;

            // Activate boss object
            if (player01Arrived)
            {
                boss01.gameObject.SetActive(true);

                // Show HUD
                HUDController.instance.ShowHUD();
            }

            if (GameController.player02SelectedChar == 1)
            {
                // Change player state to 2P on prefab
                Player player02 = Instantiate(player01Prefab, player02Transform.position, Quaternion.identity);
                player02.playerNumber = Player.PlayerNumber.Two;

                // Set player representant to Without Player
                player02Transform.GetComponent<MyAnimator>().ChangeAnimationClip("Without Player");
            }
            else if (GameController.player02SelectedChar == 2)
            {
                // Change player state to 2P on prefab
                Player player02 = Instantiate(player02Prefab, player02Transform.position, Quaternion.identity);
                player02.playerNumber = Player.PlayerNumber.Two;

                // Set player representant to Without Player
                player02Transform.GetComponent<MyAnimator>().ChangeAnimationClip("Without Player");
            }
            else if (GameController.player02SelectedChar == 3)
            {
                // Change player state to 2P on prefab
                Player player02 = Instantiate(player03Prefab, player02Transform.position, Quaternion.identity);
                player02.playerNumber = Player.PlayerNumber.Two;

                // Destroy broom
                Destroy(player02Transform.gameObject);
            }
        }
    }

    /// <summary>
    /// Sets the state only; Update then moves the fader alpha each frame until the fade completes.
    /// </summary>
    public void WhiteFadeIn()
    {
        whiteFadeState = WhiteFadeState.FadeIn;
    }

    public void WhiteFadeOut()
    {
        whiteFadeState = WhiteFadeState.FadeOut;
    }
}
