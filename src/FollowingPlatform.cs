using UnityEngine;

/// <summary>
/// A platform that keeps its starting offset from target and carries its riders along. Stage0606
/// has one follow the boxing ring while it slides in, and destroys it once the ring's own floor is
/// solid.
/// </summary>
public class FollowingPlatform : PlatformController {
    public Transform target;
    private Vector3 offset;

    public override void Start() {
        base.Start();

        offset = transform.position - target.position;
    }

    protected override Vector3 CalculatePlatformMovement() {
        return target.position + offset - transform.position;
    }
}
