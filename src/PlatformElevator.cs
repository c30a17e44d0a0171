using UnityEngine;

/// <summary>
/// A platform that waits until a player stands on it (Player sends "Activate"), then goes
/// moveDistance up or down once, carrying its riders, and stays there.
/// </summary>
public class PlatformElevator : PlatformController {
    public enum MoveDirection { Up, Down }

    // Elevator Settings
    [Header("Elevator Settings")]
    public MoveDirection moveDirection;
    public float moveDistance;
    private bool activated = false;

    public override void Start() {
        localWaypoints = new Vector3[] { Vector3.zero, (moveDirection == MoveDirection.Up ? Vector3.up : Vector3.down) * moveDistance };

        base.Start();
    }

    public void Activate() {
        activated = true;
    }

    protected override Vector3 CalculatePlatformMovement() {
        if (!activated) {
            return Vector3.zero;
        }

        return Vector3.MoveTowards(transform.position, globalWaypoints[1], speed * Time.deltaTime) - transform.position;
    }
}
