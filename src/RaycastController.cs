using UnityEngine;

/// <summary>
/// Base of the ray-cast bodies and platforms: keeps the four corners of the BoxCollider2D, pulled
/// in by skinWidth, and spreads horizontalRayCount and verticalRayCount rays along its sides.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class RaycastController : MonoBehaviour {
    public LayerMask collisionMask;

    // Rays start this far inside the collider, so a body resting on the ground still hits it.
    public const float skinWidth = 0.015f;

    // Ray Settings
    [Header("Ray Settings")]
    public int horizontalRayCount = 4;
    public int verticalRayCount = 4;

    [HideInInspector]
    public float horizontalRaySpacing;
    [HideInInspector]
    public float verticalRaySpacing;

    [HideInInspector]
    public BoxCollider2D boxCollider;
    public RaycastOrigins raycastOrigins;

    private void Awake() {
        boxCollider = GetComponent<BoxCollider2D>();
    }

    public virtual void Start() {
        CalculateRaySpacing();
    }

    public void UpdateRaycastOrigins() {
        Bounds bounds = boxCollider.bounds;

        raycastOrigins.bottomLeft = new Vector2(bounds.min.x + skinWidth, bounds.min.y + skinWidth);
        raycastOrigins.bottomRight = new Vector2(bounds.max.x - skinWidth, bounds.min.y + skinWidth);
        raycastOrigins.topLeft = new Vector2(bounds.min.x + skinWidth, bounds.max.y - skinWidth);
        raycastOrigins.topRight = new Vector2(bounds.max.x - skinWidth, bounds.max.y - skinWidth);
    }

    private void CalculateRaySpacing() {
        Bounds bounds = boxCollider.bounds;

        // The first and last rays of each side start at its corners.
        horizontalRaySpacing = (bounds.size.y - skinWidth * 2) / (horizontalRayCount - 1);
        verticalRaySpacing = (bounds.size.x - skinWidth * 2) / (verticalRayCount - 1);
    }

    public struct RaycastOrigins {
        public Vector2 topLeft, topRight;
        public Vector2 bottomLeft, bottomRight;
    }
}
