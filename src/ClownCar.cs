using UnityEngine;

/// <summary>
/// A car a player takes over by touching its "Clown Car Trigger": Player sets playerNumber, shows
/// the driver of its character (drivers[character - 1]) and moves the car to its sorting layer.
/// </summary>
public class ClownCar : MonoBehaviour
{
    [Header("Driver Settings")]
    public Player.PlayerNumber playerNumber = Player.PlayerNumber.None;
    public GameObject[] drivers;

    public void UpdateSortingLayerName(string n)
    {
        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
        {
            spriteRenderer.sortingLayerName = n;
        }
    }
}
