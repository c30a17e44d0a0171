/*
 * Turns each game action into a Rewired query: every public getter passes an action name to one of
 * four private readers, which pick the Rewired player for the PlayerNumber and ask it. The Rewired
 * players are static, so they outlive any one component; Awake keeps the first instance across
 * scenes. The Down and Up reads are true only in the frame the button changes, while the Pressed
 * reads stay true as long as it is held.
 */
using UnityEngine;

/// <summary>
/// Each player's game actions, read from the Rewired players that UserInterface stores here. Lives
/// from the first scene on; until the Rewired players are set, every read answers nothing.
/// </summary>
public class MyInputManager : MonoBehaviour
{
    public static MyInputManager instance;

    /// <summary>
    /// Either field may be null; each reader checks before use.
    /// </summary>
    public static Rewired.Player rewiredPlayer01;
    public static Rewired.Player rewiredPlayer02;

    void Awake()
    {
        // A second copy destroys its own object and returns before it can replace instance, so the
        // first one stays.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private Rewired.Player GetRewiredPlayer(Player.PlayerNumber p)
    {
        // Any PlayerNumber other than One or Two maps to null and so reads as no input.
        return p == Player.PlayerNumber.One ? rewiredPlayer01 : p == Player.PlayerNumber.Two ? rewiredPlayer02 : null;
    }

    private bool GetButtonDown(Player.PlayerNumber p, string actionName)
    {
        Rewired.Player rewiredPlayer = GetRewiredPlayer(p);
        return rewiredPlayer != null && rewiredPlayer.GetButtonDown(actionName);
    }

    private bool GetButtonUp(Player.PlayerNumber p, string actionName)
    {
        Rewired.Player rewiredPlayer = GetRewiredPlayer(p);
        return rewiredPlayer != null && rewiredPlayer.GetButtonUp(actionName);
    }

    private bool GetButton(Player.PlayerNumber p, string actionName)
    {
        Rewired.Player rewiredPlayer = GetRewiredPlayer(p);
        return rewiredPlayer != null && rewiredPlayer.GetButton(actionName);
    }

    private float GetAxis(Player.PlayerNumber p, string actionName, bool raw)
    {
        Rewired.Player rewiredPlayer = GetRewiredPlayer(p);
        if (rewiredPlayer == null)
        {
            // Without a player the axis rests at 0, the same as a centred stick.
            return 0f;
        }
        return raw ? rewiredPlayer.GetAxisRaw(actionName) : rewiredPlayer.GetAxis(actionName);
    }

    /// <summary>
    /// The strings below must match the action names set up in Rewired exactly.
    /// </summary>
    public bool GetConfirmButtonDown(Player.PlayerNumber p)
    {
        return GetButtonDown(p, "Confirm");
    }

    public bool GetCancelButtonDown(Player.PlayerNumber p)
    {
        return GetButtonDown(p, "Cancel");
    }

    public bool GetPauseButtonDown(Player.PlayerNumber p)
    {
        return GetButtonDown(p, "PauseResume");
    }

    public bool GetJumpButtonDown(Player.PlayerNumber p)
    {
        return GetButtonDown(p, "Jump");
    }

    public bool GetJumpButtonUp(Player.PlayerNumber p)
    {
        return GetButtonUp(p, "Jump");
    }

    public bool GetFireButtonPressed(Player.PlayerNumber p)
    {
        return GetButton(p, "Fire");
    }

    public bool GetSpecialButtonPressed(Player.PlayerNumber p)
    {
        return GetButton(p, "Special");
    }

    public bool GetAimLockButtonPressed(Player.PlayerNumber p)
    {
        return GetButton(p, "AimLock");
    }

    public bool GetNextWeaponButtonDown(Player.PlayerNumber p)
    {
        return GetButtonDown(p, "NextWeapon");
    }

    public bool GetPreviousWeaponButtonDown(Player.PlayerNumber p)
    {
        return GetButtonDown(p, "PreviousWeapon");
    }

    public float GetHorizontalAxis(Player.PlayerNumber p, bool raw)
    {
        return GetAxis(p, "Horizontal", raw);
    }

    public float GetVerticalAxis(Player.PlayerNumber p, bool raw)
    {
        return GetAxis(p, "Vertical", raw);
    }
}
