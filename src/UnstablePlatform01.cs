/*
 * A platform that, once activated, waits fallDelayTime, then shakes and falls with growing speed
 * while carrying or pushing the Controller2D passengers it touches. Each frame, Update refreshes
 * the ray origins, works out passenger moves, moves pushed passengers, translates the platform,
 * then moves riders. Below the camera's lowest point it is destroyed, or, with
 * resetToOriginalPosition set, it stops and waits for ResetToOriginalPosition. Activate can also
 * start a respawn coroutine, a water splash and a drowning sound.
 */
using System.Collections.Generic;
using UnityEngine;

// [UnstablePlatform01]
public class UnstablePlatform01 : RaycastController {
    public LayerMask passengerMask;

    // Movement Control
    [Header("Movement Control")]
    public float acceleration = 2;
    public float maxSpeed = 5;
    public float shakeForce = 0.05f;
    public float shakeFrequency = 15;

    /// <summary>
    /// Caches each passenger's Controller2D by Transform, so GetComponent runs only the first time
    /// a passenger is seen.
    /// </summary>
    private Dictionary<Transform, Controller2D> passengerDictionary = new Dictionary<Transform, Controller2D>();

    // Fall Settings
    [Header("Fall Settings")]
    public bool isFalling = false;
    public float fallDelayTime = 0;
    /// <summary>
    /// In Start and after a reset this holds a duration. Activate adds Time.time to turn it into an
    /// absolute start time. For example, with fallDelayTime 0.5 and Activate at 10, the fall begins
    /// once Time.time passes 10.5.
    /// </summary>
    private float fallDelayTimeLeft = 0;

    // Reset Position Settings
    [Header("Reset Position Settings")]
    public bool resetToOriginalPosition = false;
    public float timeToResetToOriginalPosition = 2;
    public FadeOutAndDestroy platformRespawnEffectPrefab;
    private Vector3 originalPosition;

    // Respawn Settings
    [Header("Respawn Settings")]
    public bool respawnPlatform = false;
    public float timeToRespawn = 0;

    // Shake Control
    [Header("Shake Control")]
    public SpriteRenderer spriteRenderer;
    private float timeBetweenShakes;
    private float timeForNextShake;
    private Vector3 shakeAmount;

    // Animation Settings
    [Header("Animation Settings")]
    public MyAnimator myAnimator;

    // Water Splash Control
    [Header("Water Splash Control")]
    public float waterLine = -16;
    /// <summary>
    /// Rebuilt on every call to CalculatePassengerMovement and read by both MovePassengers passes
    /// in the same frame.
    /// </summary>
    private List<PassengerMovement> passengerMovement;
    public GameObject waterSplashPrefab;
    private GameObject waterSplashInstance;

    // Audio Settings
    [Header("Audio Settings")]
    public AudioSource audioSourceDrowningSound;

    /// <summary>
    /// speed is in units per second; velocity is this frame's displacement, speed times deltaTime.
    /// </summary>
    private float speed;
    private Vector3 velocity;

    public override void Start() {
        base.Start();

        fallDelayTimeLeft = fallDelayTime;
        originalPosition = transform.position;
        // At a shakeFrequency of 15 this gives about 0.067 seconds between sprite jitters.
        timeBetweenShakes = 1.0f / shakeFrequency;
    }
    private void Update() {
        if (isFalling && fallDelayTimeLeft < Time.time) {
            if (myAnimator) {
                myAnimator.ChangeAnimationClip("Fall");
            } 

            // Speed rises by acceleration per second up to maxSpeed. With the defaults of 2 and 5,
            // it reaches full speed after 2.5 seconds of falling.
            speed = Mathf.MoveTowards(speed, maxSpeed, acceleration * Time.deltaTime);
            velocity = Vector3.down * speed * Time.deltaTime;

            // The ray origins must come from the current position, before the platform moves, for
            // the passenger distances to be correct.
            UpdateRaycastOrigins();
            CalculatePassengerMovement(velocity);
            // Pushed passengers move first so that the platform does not overlap them. Riders move
            // after, so they follow the platform's new top.
            MovePassengers(true);
            transform.Translate(velocity);
            MovePassengers(false);

            if (spriteRenderer) {
                if (timeForNextShake > 0f) {
                    timeForNextShake -= Time.deltaTime;
                }
                else {
                    // Adds to the countdown instead of setting it, so the jitter keeps the same
                    // average rate across uneven frames.
                    timeForNextShake += timeBetweenShakes;

                    shakeAmount = new Vector3(UnityEngine.Random.Range(-shakeForce, shakeForce), UnityEngine.Random.Range(-shakeForce, shakeForce));
                    // Sets the sprite's world position to the platform position plus a random
                    // offset of up to shakeForce on each axis. The collider is unaffected.
                    spriteRenderer.transform.position = transform.position + shakeAmount;
                }
            }

            // The splash object is removed once the platform has sunk below the water line.
            if (waterSplashInstance && transform.position.y < waterLine) {
                Destroy(waterSplashInstance.gameObject);
            }

            // The platform has fallen below the lowest camera position
            if (transform.position.y < CameraFollow.instance.minPosition.y - 2) {
                if (resetToOriginalPosition) {
                    // Falling stops, but the position is restored only by the
                    // ResetToOriginalPosition call that Activate scheduled.
                    isFalling = false;
                }
                else {
                    Destroy(gameObject);
                }
            }
        }
    }
    private void MovePassengers(bool beforeMovePlatform) {
        foreach (PassengerMovement passenger in passengerMovement) {
            if (!passengerDictionary.ContainsKey(passenger.transform)) {
                passengerDictionary.Add(passenger.transform, passenger.transform.GetComponent<Controller2D>());
            }

            // Each passenger is moved in only one of the two passes, picked by its
            // moveBeforePlatform flag.
            if (passenger.moveBeforePlatform == beforeMovePlatform) {
                passengerDictionary[passenger.transform].Move(passenger.velocity, passenger.standingOnPlatform);
            }
        }
    }
    private void CalculatePassengerMovement(Vector3 velocity) {
        // The set makes sure each passenger is moved at most once per frame, even when several
        // rays hit it.
        HashSet<Transform> alreadyVerifiedTransforms = new HashSet<Transform>();
        passengerMovement = new List<PassengerMovement>();

        // Mathf.Sign returns 1 for zero, so a platform with no horizontal motion counts as facing
        // right.
        float directionX = Mathf.Sign(velocity.x);
        float directionY = Mathf.Sign(velocity.y);

        // Up and Down movement
        if (velocity.y != 0) {
            float rayLength = Mathf.Abs(velocity.y) + skinWidth;

            for (int i = 0; i < verticalRayCount; i++) {
                Vector2 rayOrigin = directionY == -1 ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
                rayOrigin += Vector2.right * (verticalRaySpacing * i);
                RaycastHit2D raycastHit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, passengerMask);

                // A distance of zero means the ray began inside a collider, and such hits are
                // ignored.
                if (raycastHit && raycastHit.distance != 0 && !alreadyVerifiedTransforms.Contains(raycastHit.transform)) {
                    alreadyVerifiedTransforms.Add(raycastHit.transform);
                    float pushX = (directionY == 1) ? velocity.x : 0;
                    // Moves the passenger by the part of the platform's step left after closing
                    // the gap. For example, with velocity.y -0.1, a hit distance of 0.05 and
                    // skinWidth 0.015, a passenger below is pushed -0.1 + 0.035 = -0.065.
                    float pushY = velocity.y - (raycastHit.distance - skinWidth) * directionY;

                    passengerMovement.Add(new PassengerMovement(raycastHit.transform,
                                                                new Vector3(pushX, pushY),
                                                                directionY == 1,
                                                                true));
                }
            }
        }

        // Horizontal movement
        if (velocity.x != 0) {
            float rayLength = Mathf.Abs(velocity.x) + skinWidth;

            for (int i = 0; i < horizontalRayCount; i++) {
                Vector2 rayOrigin = directionX == -1 ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
                rayOrigin += Vector2.up * (horizontalRaySpacing * i);
                RaycastHit2D raycastHit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, passengerMask);

                if (raycastHit && raycastHit.distance != 0 && !alreadyVerifiedTransforms.Contains(raycastHit.transform)) {
                    alreadyVerifiedTransforms.Add(raycastHit.transform);
                    float pushX = velocity.x - (raycastHit.distance - skinWidth) * directionX;
                    float pushY = -skinWidth; //makes the passenger slightly push into the platform, so it's not placed on the 0 position.  This solves a bunch of other issues

                    passengerMovement.Add(new PassengerMovement(raycastHit.transform,
                                                                new Vector3(pushX, pushY),
                                                                false,
                                                                true));
                }
            }
        }

        // Passenger on top of a horizontal or downward moving platform
        if (directionY == -1 || (velocity.y == 0 && velocity.x != 0)) {
            float rayLength = skinWidth * 2;

            for (int i = 0; i < verticalRayCount; i++) {
                Vector2 rayOrigin = raycastOrigins.topLeft + Vector2.right * (verticalRaySpacing * i);
                RaycastHit2D raycastHit = Physics2D.Raycast(rayOrigin, Vector2.up, rayLength, passengerMask);

                if (raycastHit && raycastHit.distance != 0 && !alreadyVerifiedTransforms.Contains(raycastHit.transform)) {
                    alreadyVerifiedTransforms.Add(raycastHit.transform);
                    float pushX = velocity.x;
                    float pushY = velocity.y;

                    passengerMovement.Add(new PassengerMovement(raycastHit.transform,
                                                                new Vector3(pushX, pushY),
                                                                true,
                                                                false));
                }
            }
        }
    }

    public void Activate() {
        // Repeated calls while the platform is already falling are ignored.
        if (!isFalling) {
            isFalling = true;
            fallDelayTimeLeft += Time.time;

            if (resetToOriginalPosition) {
                Invoke("ResetToOriginalPosition", timeToResetToOriginalPosition);
            }
            if (respawnPlatform) {
                // The platform's position is passed with x multiplied by 16 and y by -16, along
                // with the respawn delay. The coroutine runs on the spawner, so it goes on even if
                // this platform is destroyed.
                ObjectSpawner.instance.StartCoroutine(ObjectSpawner.instance.InstantiateUnstablePlatformTreeTrunk(new Vector2(transform.position.x * 16,
                                                                                                                              transform.position.y * -16),
                                                                                                                  timeToRespawn));
            }
            if (waterSplashPrefab) {
                // The splash is placed at the platform's x and at the water line height, not at
                // the platform.
                waterSplashInstance = Instantiate(waterSplashPrefab, new Vector3(transform.position.x,
                                                                                 waterLine,
                                                                                 transform.position.z), Quaternion.identity);
            }

            // The drowning sound is skipped while the master sound volume is zero.
            if (audioSourceDrowningSound && Globals.soundsMasterVolume > 0) {
                audioSourceDrowningSound.Play();
            }
        }
    }

    private void ResetToOriginalPosition() {
        isFalling = false;
        // Puts the delay back to a duration so the next Activate can turn it into an absolute time
        // again.
        fallDelayTimeLeft = fallDelayTime;
        transform.position = originalPosition;
        // Removes any shake offset left on the sprite.
        spriteRenderer.transform.position = transform.position;
        // Falling from rest again means the next fall speeds up from zero.
        speed = 0;
        velocity = Vector3.zero;

        if (platformRespawnEffectPrefab) {
            // The respawn effect is parented to the platform, so it moves with it.
            Instantiate(platformRespawnEffectPrefab,
                        transform.position, Quaternion.identity, transform);
        }
    }

    /// <summary>
    /// Describes one passenger move for the frame: a displacement, whether the passenger is
    /// standing on the platform (passed to Controller2D.Move), and which MovePassengers pass
    /// applies it.
    /// </summary>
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
