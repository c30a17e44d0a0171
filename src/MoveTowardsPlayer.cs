using UnityEngine;

/// <summary>
/// Flies the object to the player it belongs to, e.g. the health an enemy drains back to its
/// hitter; the player's trigger collects it on arrival. Without that player it goes away.
/// </summary>
public class MoveTowardsPlayer : MonoBehaviour
{
    [Header("Move Settings")]
    public Player.PlayerNumber playerNumber;
    public float moveSpeed = 12f;

    void Update()
    {
        Player player = (playerNumber == Player.PlayerNumber.One) ? Player.player01Instance : (playerNumber == Player.PlayerNumber.Two) ? Player.player02Instance : null;

        if (player && player.isAlive)
        {
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, moveSpeed * Time.deltaTime);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
