/*
 * Drives a thrown projectile that arcs under gravity, bounces off walls and floors through
 * Controller2D, and explodes on its third floor contact. SetBulletDirection and Start both seed
 * the launch velocity at 45 degrees upward, with vertical speed equal to horizontal speed. Update
 * applies gravity in two halves around each Move call, then reacts to the collision flags that
 * move reported.
 */
using UnityEngine;

public class Boss04DeathWeapon : MonoBehaviour {
    public Controller2D controller;
    public Rotate rotate;
    public GameObject explosionPrefab;

    private Vector2 velocity;
    private float moveSpeedX = 4f;
    private Vector2 direction = Vector2.one;
    private float gravity = -19.62f;
    private int bouncesLeft = 2;

    private void Start() {
        velocity.x = moveSpeedX * direction.x;
        velocity.y = Mathf.Abs(velocity.x);

        // Spin sign is opposite to horizontal travel; moving right at +4 gives a negative
        // rotateAmount.
        rotate.rotateAmount = Mathf.Abs(rotate.rotateAmount) * -Mathf.Sign(velocity.x);
    }

    void Update() {
        CalculateVelocityX();
        CalculateVelocityY();
        controller.Move(velocity * Time.deltaTime);
        CalculateVelocityY();

        if (controller.collisions.left || controller.collisions.right) {
            // Each wall hit reverses and damps horizontal speed by 20%: 4 becomes -4, then -3.2.
            moveSpeedX *= -1f;
            moveSpeedX -= moveSpeedX * 20f / 100f;

            // velocity.x still holds the pre-hit value here, so the spin sign comes out opposite
            // to the new direction, matching the rule set in Start.
            rotate.rotateAmount = Mathf.Abs(rotate.rotateAmount) * Mathf.Sign(velocity.x);
        }

        if (controller.collisions.above) {
            velocity.y = 0f;
        }

        if (controller.collisions.below) {
            velocity.y *= -1f;
            velocity.y -= velocity.y * 20f / 100f;

            // bouncesLeft starts at 2, so the first two floor contacts only bounce and the third
            // explodes.
            if (bouncesLeft > 0) {
                bouncesLeft--;
            } else {
                Explode();
            }
            
        }        
    }

    private void CalculateVelocityY() {
        velocity.y += gravity * Time.deltaTime / 2f;
    }

    private void CalculateVelocityX() {
        velocity.x = moveSpeedX * direction.x;
    }

    public void SetBulletDirection(float moveSpeedX, Vector2 direction) {
        this.moveSpeedX = moveSpeedX;
        this.direction = direction;
        velocity.x = moveSpeedX * direction.x;
        velocity.y = Mathf.Abs(velocity.x);
    }

    public void Explode() {
        if (explosionPrefab) {
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        }

        Destroy(gameObject);
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.CompareTag("Activator")) {
            Destroy(gameObject);
        }
    }
}
