/*
 * Reads one player's movement and weapon-cycle input each frame and forwards it to the Player
 * component on the same object. Update builds a fresh direction vector every frame, fills it only
 * while the game runs and that player's level is unfinished, and passes it on unless a fade is in
 * progress. The two selection methods cycle the player's bullet type forward or backward, skipping
 * types whose amount is zero. Either way they report the result to the HUD.
 */
using UnityEngine;

/* 
 * DEPENDENCIES: Player
 */
[RequireComponent(typeof(Player))]
public class PlayerInput : MonoBehaviour
{
    /// <summary>
    /// Fetched once in Start; RequireComponent ensures a Player exists on this object, so Update
    /// can use it without a null check.
    /// </summary>
    Player player;
    /// <summary>
    /// Rebuilt from zero every frame rather than carried over, so released keys never leave stale
    /// movement behind.
    /// </summary>
    Vector2 directionalInput;
    private Vector2 preInput;

    void Start()
    {
        player = GetComponent<Player>();
    }

    void Update()
    {
        // Reset before any checks, so a player who has finished the level still gets a zero vector
        // sent below and stops moving instead of keeping its last input.
        directionalInput = Vector2.zero;

        // If we're not paused.
        if (Time.timeScale > 0)
        {
            // Check if we're allowed to send new input to player.
            if ((player.playerNumber == Player.PlayerNumber.One && !GameController.player01CompletedLevel) ||
                (player.playerNumber == Player.PlayerNumber.Two && !GameController.player02CompletedLevel))
            {
                // Get movement from directional inputs.
                directionalInput.x = MyInputManager.instance.GetHorizontalAxis(player.playerNumber, false);
                directionalInput.y = MyInputManager.instance.GetVerticalAxis(player.playerNumber, false);

                // Weapon selecting.

                // Button.
                if (MyInputManager.instance.GetPreviousWeaponButtonDown(player.playerNumber))
                {
                    // Previous is checked before next, so if both are pressed in one frame both
                    // run and the second undoes or moves past the first.
                    SelectPreviousWeapon();
                }
                if (MyInputManager.instance.GetNextWeaponButtonDown(player.playerNumber))
                {
                    SelectNextWeapon();
                }
            }

            // Send inputs to player.
            if (!Globals.fading)
            {
                // While fading nothing is sent, so the Player keeps whatever direction it last
                // received. While paused (timeScale 0) this is skipped too.
                player.SetDirectionalInput(directionalInput);
            }
        }
    }

    /// <summary>
    /// Moves to the next higher type that has a positive amount, wrapping to Type01. No amount is
    /// checked for Type01, so it is the fallback. Example: current Type02, Type03 amount 0, Type04
    /// amount 5, gives Type04.
    /// </summary>
    private void SelectNextWeapon()
    {
        // Only stays false when starting at Type01 with no other type stocked.
        bool didChangeState = false;
        // From Type01 there is no else branch: with types 02 to 05 all at zero the selection stays
        // on Type01.
        if (player.bulletType == PlayerBullet.BulletType.Type01)
        {
            if (player.bulletType02Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type02;
                didChangeState = true;
            }
            else if (player.bulletType03Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type03;
                didChangeState = true;
            }
            else if (player.bulletType04Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type04;
                didChangeState = true;
            }
            else if (player.bulletType05Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type05;
                didChangeState = true;
            }
        }
        else if (player.bulletType == PlayerBullet.BulletType.Type02)
        {
            if (player.bulletType03Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type03;
                didChangeState = true;
            }
            else if (player.bulletType04Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type04;
                didChangeState = true;
            }
            else if (player.bulletType05Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type05;
                didChangeState = true;
            }
            else
            {
                player.bulletType = PlayerBullet.BulletType.Type01;
                didChangeState = true;
            }
        }
        else if (player.bulletType == PlayerBullet.BulletType.Type03)
        {
            if (player.bulletType04Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type04;
                didChangeState = true;
            }
            else if (player.bulletType05Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type05;
                didChangeState = true;
            }
            else
            {
                player.bulletType = PlayerBullet.BulletType.Type01;
                didChangeState = true;
            }
        }
        else if (player.bulletType == PlayerBullet.BulletType.Type04)
        {
            if (player.bulletType05Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type05;
                didChangeState = true;
            }
            else
            {
                player.bulletType = PlayerBullet.BulletType.Type01;
                didChangeState = true;
            }
        }
        else if (player.bulletType == PlayerBullet.BulletType.Type05)
        {
            // Type05 is the top of the cycle and always wraps to Type01.
            player.bulletType = PlayerBullet.BulletType.Type01;
            didChangeState = true;
        }

        // Called even when nothing changed, passing didChangeState so the HUD can tell a real
        // switch from a failed attempt.
        HUDController.instance.SetSelectedBulletType(player.playerNumber, player.bulletType, didChangeState);
    }

    /// <summary>
    /// Mirror of SelectNextWeapon: walks downward through the types, wrapping from Type01 to the
    /// highest stocked type. Example: current Type01, Type05 and Type04 amounts 0, Type03 amount 2,
    /// gives Type03.
    /// </summary>
    private void SelectPreviousWeapon()
    {
        bool didChangeState = false;
        // As in the forward cycle, Type01 with nothing else stocked leaves the selection unchanged
        // and didChangeState false.
        if (player.bulletType == PlayerBullet.BulletType.Type01)
        {
            if (player.bulletType05Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type05;
                didChangeState = true;
            }
            else if (player.bulletType04Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type04;
                didChangeState = true;
            }
            else if (player.bulletType03Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type03;
                didChangeState = true;
            }
            else if (player.bulletType02Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type02;
                didChangeState = true;
            }
        }
        else if (player.bulletType == PlayerBullet.BulletType.Type02)
        {
            // Type01 needs no amount check, so stepping back from Type02 always lands there.
            player.bulletType = PlayerBullet.BulletType.Type01;
            didChangeState = true;
        }
        else if (player.bulletType == PlayerBullet.BulletType.Type03)
        {
            if (player.bulletType02Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type02;
                didChangeState = true;
            }
            else
            {
                player.bulletType = PlayerBullet.BulletType.Type01;
                didChangeState = true;
            }
        }
        else if (player.bulletType == PlayerBullet.BulletType.Type04)
        {
            if (player.bulletType03Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type03;
                didChangeState = true;
            }
            else if (player.bulletType02Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type02;
                didChangeState = true;
            }
            else
            {
                player.bulletType = PlayerBullet.BulletType.Type01;
                didChangeState = true;
            }
        }
        else if (player.bulletType == PlayerBullet.BulletType.Type05)
        {
            if (player.bulletType04Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type04;
                didChangeState = true;
            }
            else if (player.bulletType03Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type03;
                didChangeState = true;
            }
            else if (player.bulletType02Amount > 0)
            {
                player.bulletType = PlayerBullet.BulletType.Type02;
                didChangeState = true;
            }
            else
            {
                player.bulletType = PlayerBullet.BulletType.Type01;
                didChangeState = true;
            }
        }

        // Same HUD notification as the forward cycle, sent whether or not the type changed.
        HUDController.instance.SetSelectedBulletType(player.playerNumber, player.bulletType, didChangeState);
    }
}
