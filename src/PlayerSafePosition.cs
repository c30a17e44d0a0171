using UnityEngine;

/// <summary>
/// Where a player last stood safely, on the ground, a ladder or a moving platform, so it can be put
/// back there after falling into a pit or being crushed.
/// </summary>
public class PlayerSafePosition
{
    public Player.PlayerNumber playerNumber;

    public bool checkForSmash;
    public bool isFootUnderwater;
    public bool isOnLadder;
    public bool isSwimming;

    public Vector2 lastSafeGroundPosition;
    public Vector2 lastSafeLadderPosition;
    public Ladder lastGrabbedLadder;
    public Transform lastSafeMovingPlatform;
}
