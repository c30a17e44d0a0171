using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A platform that goes round its waypoints at speed, and carries or pushes the Controller2D bodies
/// on passengerMask that its rays find. Two waypoints make it go back and forth.
/// </summary>
public class PlatformController : RaycastController {
    public LayerMask passengerMask;

    // Movement Control
    [Header("Movement Control")]
    // Relative to the start position; ObjectSpawner sets the second one from the map.
    public Vector3[] localWaypoints = new Vector3[2];
    public float speed = 2;
    protected Vector3[] globalWaypoints;
    private int fromWaypointIndex = 0;

    // Passenger Control
    [Header("Passenger Control")]
    // Passengers are looked for only while this is on. SetCastRaysEnabled turns it on.
    public bool castRaysEnabled = true;
    private List<PassengerMovement> passengerMovement = new List<PassengerMovement>();
    private Dictionary<Transform, Controller2D> passengerDictionary = new Dictionary<Transform, Controller2D>();

    public override void Start() {
        base.Start();

        globalWaypoints = new Vector3[localWaypoints.Length];
        for (int i = 0; i < localWaypoints.Length; i++) {
            globalWaypoints[i] = localWaypoints[i] + transform.position;
        }
    }

    private void Update() {
        Vector3 velocity = CalculatePlatformMovement();

        // Same order as UnstablePlatform01: bodies in the way move first, riders after the platform.
        UpdateRaycastOrigins();
        CalculatePassengerMovement(velocity);
        MovePassengers(true);
        transform.Translate(velocity);
        MovePassengers(false);
    }

    protected virtual Vector3 CalculatePlatformMovement() {
        int toWaypointIndex = (fromWaypointIndex + 1) % globalWaypoints.Length;
        Vector3 newPosition = Vector3.MoveTowards(transform.position, globalWaypoints[toWaypointIndex], speed * Time.deltaTime);

        if (newPosition == globalWaypoints[toWaypointIndex]) {
            fromWaypointIndex = toWaypointIndex;
        }

        return newPosition - transform.position;
    }

    // Sent by GameController when a player respawns on this platform.
    public void SetCastRaysEnabled() {
        castRaysEnabled = true;
    }

    private void MovePassengers(bool beforeMovePlatform) {
        foreach (PassengerMovement passenger in passengerMovement) {
            if (!passengerDictionary.ContainsKey(passenger.transform)) {
                passengerDictionary.Add(passenger.transform, passenger.transform.GetComponent<Controller2D>());
            }

            if (passenger.moveBeforePlatform == beforeMovePlatform) {
                passengerDictionary[passenger.transform].Move(passenger.velocity, passenger.standingOnPlatform);
            }
        }
    }

    private void CalculatePassengerMovement(Vector3 velocity) {
        // A passenger hit by several rays is moved once.
        HashSet<Transform> movedPassengers = new HashSet<Transform>();
        passengerMovement.Clear();

        if (!castRaysEnabled) {
            return;
        }

        float directionX = Mathf.Sign(velocity.x);
        float directionY = Mathf.Sign(velocity.y);

        // Moving up pushes what is above, moving down pushes what is below.
        if (velocity.y != 0) {
            float rayLength = Mathf.Abs(velocity.y) + skinWidth;

            for (int i = 0; i < verticalRayCount; i++) {
                Vector2 rayOrigin = directionY == -1 ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
                rayOrigin += Vector2.right * (verticalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, passengerMask);

                if (hit && hit.distance != 0 && movedPassengers.Add(hit.transform)) {
                    float pushX = (directionY == 1) ? velocity.x : 0;
                    float pushY = velocity.y - (hit.distance - skinWidth) * directionY;

                    passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), directionY == 1, true));
                }
            }
        }

        // Moving sideways pushes what is beside it.
        if (velocity.x != 0) {
            float rayLength = Mathf.Abs(velocity.x) + skinWidth;

            for (int i = 0; i < horizontalRayCount; i++) {
                Vector2 rayOrigin = directionX == -1 ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
                rayOrigin += Vector2.up * (horizontalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, passengerMask);

                if (hit && hit.distance != 0 && movedPassengers.Add(hit.transform)) {
                    float pushX = velocity.x - (hit.distance - skinWidth) * directionX;

                    // The small downward push keeps the passenger's own rays finding the ground.
                    passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, -skinWidth), false, true));
                }
            }
        }

        // Riders on top of a platform that moves down or sideways go with it, after it has moved.
        if (directionY == -1 || (velocity.y == 0 && velocity.x != 0)) {
            for (int i = 0; i < verticalRayCount; i++) {
                Vector2 rayOrigin = raycastOrigins.topLeft + Vector2.right * (verticalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up, skinWidth * 2, passengerMask);

                if (hit && hit.distance != 0 && movedPassengers.Add(hit.transform)) {
                    passengerMovement.Add(new PassengerMovement(hit.transform, velocity, true, false));
                }
            }
        }
    }

    struct PassengerMovement {
        public Transform transform;
        public Vector3 velocity;
        public bool standingOnPlatform;
        public bool moveBeforePlatform;

        public PassengerMovement(Transform _transform, Vector3 _velocity, bool _standingOnPlatform, bool _moveBeforePlatform) {
            transform = _transform;
            velocity = _velocity;
            standingOnPlatform = _standingOnPlatform;
            moveBeforePlatform = _moveBeforePlatform;
        }
    }
}
