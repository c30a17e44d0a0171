using UnityEngine;

/// <summary>
/// Moves a body by a given amount, stopping it at what its rays hit on collisionMask: horizontal
/// rays first, then vertical rays from where the horizontal move ends. Colliders tagged "Through"
/// are passed from below and dropped through with down and a jump press.
/// </summary>
public class Controller2D : RaycastController {
    public CollisionInfo collisions;

    private Vector2 playerInput;
    private bool jumpKeyDown;

    public void Move(Vector2 moveAmount, bool standingOnPlatform = false) {
        Move(moveAmount, Vector2.zero);

        // A platform carrying the body counts as ground, even where the body's own rays missed it.
        if (standingOnPlatform) {
            collisions.below = true;
        }
    }

    public void Move(Vector2 moveAmount, Vector2 input, bool jumpKeyDown = false) {
        UpdateRaycastOrigins();
        collisions.Reset();
        playerInput = input;
        this.jumpKeyDown = jumpKeyDown;

        if (moveAmount.x != 0) {
            HorizontalCollisions(ref moveAmount);
        }
        if (moveAmount.y != 0) {
            VerticalCollisions(ref moveAmount);
        }

        transform.Translate(moveAmount);
    }

    private void HorizontalCollisions(ref Vector2 moveAmount) {
        float directionX = Mathf.Sign(moveAmount.x);
        float rayLength = Mathf.Abs(moveAmount.x) + skinWidth;

        for (int i = 0; i < horizontalRayCount; i++) {
            Vector2 rayOrigin = directionX == -1 ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
            rayOrigin += Vector2.up * (horizontalRaySpacing * i);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, collisionMask);

            // A ray that starts inside a collider, or meets the side of a Through platform, does
            // not block.
            if (hit && hit.distance != 0 && !hit.collider.CompareTag("Through")) {
                // Each hit shortens the rays that follow, so the nearest obstacle wins.
                moveAmount.x = (hit.distance - skinWidth) * directionX;
                rayLength = hit.distance;

                collisions.left = directionX == -1;
                collisions.right = directionX == 1;
            }
        }
    }

    private void VerticalCollisions(ref Vector2 moveAmount) {
        float directionY = Mathf.Sign(moveAmount.y);
        float rayLength = Mathf.Abs(moveAmount.y) + skinWidth;

        for (int i = 0; i < verticalRayCount; i++) {
            Vector2 rayOrigin = directionY == -1 ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
            // The rays are cast from where the horizontal move has already taken the body.
            rayOrigin += Vector2.right * (verticalRaySpacing * i + moveAmount.x);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, collisionMask);

            if (hit) {
                if (hit.collider.CompareTag("Through")) {
                    // Passed when going up, from inside it, and while already dropping through.
                    if (directionY == 1 || hit.distance == 0 || collisions.fallingThroughPlatform) {
                        continue;
                    }
                    // Down with a jump press drops through it for half a second, long enough to clear it.
                    if (playerInput.y == -1 && jumpKeyDown) {
                        collisions.fallingThroughPlatform = true;
                        Invoke("ResetFallingThroughPlatform", 0.5f);
                        continue;
                    }
                }

                moveAmount.y = (hit.distance - skinWidth) * directionY;
                rayLength = hit.distance;

                collisions.below = directionY == -1;
                collisions.above = directionY == 1;
            }
        }
    }

    private void ResetFallingThroughPlatform() {
        collisions.fallingThroughPlatform = false;
    }

    public struct CollisionInfo {
        public bool above, below;
        public bool left, right;
        /// <summary>
        /// Set while dropping through a Through platform; Reset leaves it, the timer clears it.
        /// </summary>
        public bool fallingThroughPlatform;

        public void Reset() {
            above = below = false;
            left = right = false;
        }
    }
}
