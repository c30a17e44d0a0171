/*
 * Moves a flake at a constant local-space velocity and wraps it around the camera so it stays
 * within a band around the view. Start optionally randomizes the velocity and the PingPong
 * endpoints once. Update reads CameraFollow.instance and the Globals camera sizes every frame.
 */
using UnityEngine;

public class SnowFlake : MonoBehaviour {

    public Vector2 velocity;

    [Header ("Random Settings")]
    public bool randomizeVelocity;
    public bool randomizePingPongPositions;

    [Header ("Min/Max random velocity when velocity is zero")]
    public Vector2 minVelocity;
    public Vector2 maxVelocity;

    [Header ("Ping/Pong to set random positions")]
    public PingPong pingPong;

    void Start() {
        if (randomizeVelocity) {
            // A zero velocity is replaced by one drawn between minVelocity and maxVelocity;
            // otherwise each component is jittered by up to 10% of itself, so x = 2 becomes a
            // value in [1.8, 2.2].
            if (velocity == Vector2.zero)
                velocity = new Vector2(Random.Range(minVelocity.x, maxVelocity.x), Random.Range(minVelocity.y, maxVelocity.y));
            else
                velocity += new Vector2(Random.Range(-velocity.x *10 / 100, velocity.x * 10 / 100), Random.Range(-velocity.y * 10 / 100, velocity.y * 10 / 100));
        }
        if (randomizePingPongPositions) {
            // Both endpoints reuse the min/max velocity ranges as position ranges.
            pingPong.pos1 = new Vector2(Random.Range(minVelocity.x, maxVelocity.x), Random.Range(minVelocity.y, maxVelocity.y));
            pingPong.pos2 = new Vector2(Random.Range(minVelocity.x, maxVelocity.x), Random.Range(minVelocity.y, maxVelocity.y));
        }        
    }

    void Update () {
        transform.Translate (velocity * Time.deltaTime);

        // Past the left bound, x is mirrored across the camera centre and pulled 2 inward: with
        // camera x 0, width 10 and x -12.5, the result is -12.5 + 25 - 2 = 10.5, inside the right
        // bound of 12. The other three branches work the same way.
        if (transform.position.x < CameraFollow.instance.transform.position.x - Globals.MAIN_CAMERA_WIDTH - 2) {
            transform.position = new Vector3(transform.position.x + (CameraFollow.instance.transform.position.x - transform.position.x)*2 - 2, transform.position.y, transform.position.z);
        } else if (transform.position.x > CameraFollow.instance.transform.position.x + Globals.MAIN_CAMERA_WIDTH + 2) {
            transform.position = new Vector3(transform.position.x - (transform.position.x - CameraFollow.instance.transform.position.x)*2 + 2, transform.position.y, transform.position.z);
        }
        if (transform.position.y < CameraFollow.instance.transform.position.y - Globals.MAIN_CAMERA_HEIGHT - 2) {
            transform.position = new Vector3(transform.position.x, transform.position.y + ((CameraFollow.instance.transform.position.y - transform.position.y)) * 2 - 2, transform.position.z);
        } else if (transform.position.y > CameraFollow.instance.transform.position.y + Globals.MAIN_CAMERA_HEIGHT + 2) {
            transform.position = new Vector3(transform.position.x, transform.position.y - (transform.position.y - CameraFollow.instance.transform.position.y) * 2 + 2, transform.position.z);
        }

    }

}
