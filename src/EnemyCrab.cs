/*
 * Moves a crab back and forth along one axis through Controller2D. The sign of moveSpeed gives the
 * direction, and velocity is rebuilt from it after every flip. It turns around when it hits
 * something on the side it is moving toward, or when an edge ray from its leading corner finds no
 * surface.
 */
using UnityEngine;

[RequireComponent(typeof(Controller2D))]
public class EnemyCrab : Enemy {
  [Header("Movement Settings")]
  public float moveSpeed = 2f;
  public MoveAxis moveAxis = MoveAxis.Horizontal;
  [Header("Edge Detect Settings")]
  public bool detectEdges = true;
  public LayerMask collisionMask = default;
  private readonly float edgeRayLength = 0.25f;
  private Controller2D controller = null;
  private Vector2 velocity = Vector2.zero;

  override public void Start() {
    base.Start();
    controller = GetComponent<Controller2D>();
    // velocity is cached here and changes only through CalculateVelocity, so a flip of moveSpeed
    // must always be followed by that call.
    CalculateVelocity();
  }

  void Update() {
    if (isAlive && canMove) {
      controller.Move(velocity * Time.deltaTime);

      if (moveAxis == MoveAxis.Horizontal) {
        // Only a collision on the side it is heading toward counts, so touching something behind
        // it does not turn it around.
        if ((moveSpeed < 0 && controller.collisions.left) || (moveSpeed > 0 && controller.collisions.right)) {
          moveSpeed = -moveSpeed;
          CalculateVelocity();
        }
      }
      else if (moveAxis == MoveAxis.Vertical) {
        if ((moveSpeed < 0 && controller.collisions.below) || (moveSpeed > 0 && controller.collisions.above)) {
          moveSpeed = -moveSpeed;
          CalculateVelocity();
        }
      }

      if (detectEdges) {
        Vector2 rayOrigin = Vector2.zero;
        RaycastHit2D raycastHit2D;

        if (moveAxis == MoveAxis.Horizontal) {
          // The sprite's z rotation tells which surface it walks on: 0 for a floor, so the ray
          // goes down, and 180 for a ceiling, so the ray goes up. The ray starts at the leading
          // bottom or top corner.
          if (spriteRenderer.transform.rotation.eulerAngles.z == 0) {
            rayOrigin = moveSpeed < 0 ? controller.raycastOrigins.bottomLeft : controller.raycastOrigins.bottomRight;
          }
          else if (spriteRenderer.transform.rotation.eulerAngles.z == 180) {
            rayOrigin = moveSpeed < 0 ? controller.raycastOrigins.topLeft : controller.raycastOrigins.topRight;
          }

          raycastHit2D = Physics2D.Raycast(rayOrigin, new Vector2(0, spriteRenderer.transform.rotation.eulerAngles.z == 0 ? -1 : 1), edgeRayLength, collisionMask);
        }
        else {
          // For vertical walking, 90 means the surface is to the right, so the ray goes to +x, and
          // 270 means it is to the left.
          if (spriteRenderer.transform.rotation.eulerAngles.z == 90) {
            rayOrigin = moveSpeed < 0 ? controller.raycastOrigins.bottomRight : controller.raycastOrigins.topRight;
          }
          else if (spriteRenderer.transform.rotation.eulerAngles.z == 270) {
            rayOrigin = moveSpeed < 0 ? controller.raycastOrigins.bottomLeft : controller.raycastOrigins.topLeft;
          }

          raycastHit2D = Physics2D.Raycast(rayOrigin, new Vector2(spriteRenderer.transform.rotation.eulerAngles.z == 90 ? 1 : -1, 0), edgeRayLength, collisionMask);
        }

        // No hit within 0.25 units past the leading corner means the surface ends there, so the
        // crab turns back.
        if (!raycastHit2D) {
          moveSpeed = -moveSpeed;
          CalculateVelocity();
        }
      }
    }
  }

  /// <summary>
  /// For example, moveSpeed -2 on the horizontal axis gives velocity (-2, 0).
  /// </summary>
  private void CalculateVelocity() {
    if (moveAxis == MoveAxis.Horizontal)
      velocity = Vector2.right * moveSpeed;
    else
      velocity = Vector2.up * moveSpeed;
  }

  public enum MoveAxis {
    Horizontal,
    Vertical
  }
}
