/*
 * Spawns the penguin player characters at scene start under a shared parent. It resets the
 * exclamation icon when a collider tagged "Through" enters this object's trigger.
 */
using UnityEngine;

public class Stage0203 : MonoBehaviour
{
    [Header("Player Prefab")]
    public PlayerPenguim playerPenguim01Prefab;

    public PlayerPenguim playerPenguim02Prefab;

    public PlayerPenguim playerPenguim03Prefab;

    [Header("Player Spawn Position")]
    public Vector2 player01SpawnPosition;

    public Vector2 player02SpawnPosition;

    public Transform playerParentTransform;

    private void Start()
    {
        // Each player spawns when no stats exist yet or lives remain; player 02 spawns only in
        // two-player games.
        if (GameController.player01Stats == null || (GameController.player01Stats != null && GameController.player01Stats.lifeCount > 0))
        {
            PlayerPenguim player01 = Instantiate(GetPlayerPrefab(GameController.player01SelectedChar), player01SpawnPosition, Quaternion.identity, playerParentTransform);
            player01.playerNumber = Player.PlayerNumber.One;
        }

        if (GameController.twoPlayersGame)
        {
            if (GameController.player02Stats == null || (GameController.player02Stats != null && GameController.player02Stats.lifeCount > 0))
            {
                PlayerPenguim player02 = Instantiate(GetPlayerPrefab(GameController.player02SelectedChar), player02SpawnPosition, Quaternion.identity, playerParentTransform);
                player02.playerNumber = Player.PlayerNumber.Two;
            }
        }
    }

    /// <summary>
    /// Maps selected character 1, 2 or 3 to its penguin prefab; other values return null.
    /// </summary>
    PlayerPenguim GetPlayerPrefab(int selectedCharIndex)
    {
        if (selectedCharIndex == 1)
        {
            return playerPenguim01Prefab;
        }
        else if (selectedCharIndex == 2)
        {
            return playerPenguim02Prefab;
        }
        else if (selectedCharIndex == 3)
        {
            return playerPenguim03Prefab;
        }

        return null;
    }

    /// <summary>
    /// Runs for any 2D collider entering this object's trigger. Only one tagged "Through" resets
    /// the icon, and the instance check skips the reset when no ExclamationIcon exists.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Through"))
        {
            // Reset Exclamation icon instance
            if (ExclamationIcon.instance)
            {
                ExclamationIcon.instance.ResetInstance();
            }
        }
    }
}
