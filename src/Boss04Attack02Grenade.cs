/*
 * Moves a bouncing grenade under gravity through Controller2D. Attack02 sets its speed and
 * direction. A wall bounce reverses and slows its horizontal speed, and a floor bounce reverses
 * and damps its vertical speed, until it explodes on the fifth floor contact. Touching the player
 * also explodes it, and leaving an Activator trigger removes it without an explosion. Explode
 * spawns one of two prefabs depending on whether the boss is still alive.
 */
using UnityEngine;

public class Boss04Attack02Grenade : MonoBehaviour
{
    public Controller2D controller;
    public Rotate rotate;
    public GameObject explosion1Prefab;
    public GameObject explosion2Prefab;

    float moveSpeedX = 4f;
    Vector2 velocity;
    Vector2 direction = Vector2.one;
    float gravity = -19.62f;
    /// <summary>
    /// The first four floor contacts each use up one bounce; the fifth explodes the grenade.
    /// </summary>
    int bouncesLeft = 4;

    void Start()
    {
        velocity.x = moveSpeedX * direction.x;
        // Vertical speed equals horizontal speed, a 45° launch. Start runs after
        // SetBulletDirection, so it rebuilds the same values from the stored speed and direction.
        velocity.y = Mathf.Abs(velocity.x);

        // The spin's sign is the opposite of the horizontal direction of travel.
        rotate.rotateAmount = Mathf.Abs(rotate.rotateAmount) * -Mathf.Sign(velocity.x);
    }

    void Update()
    {
        CalculateVelocityX();
        CalculateVelocityY();
        // Gravity is applied in half-steps before and after the move, as in Boss04.
        controller.Move(velocity * Time.deltaTime);
        CalculateVelocityY();

        if (controller.collisions.left || controller.collisions.right)
        {
            moveSpeedX *= -1f;
            // Negate, then keep 80 %: 8 becomes -6.4. velocity.x is rebuilt from moveSpeedX each
            // frame, so travel reverses from the next frame.
            moveSpeedX -= (moveSpeedX * 20 / 100);
            // velocity.x still holds the pre-bounce value, which gives the same spin rule as Start
            // for the new direction.
            rotate.rotateAmount = Mathf.Abs(rotate.rotateAmount) * Mathf.Sign(velocity.x);
            PlayBounceSound();
        }

        if (controller.collisions.above)
        {
            velocity.y = 0;
            PlayBounceSound();
        }

        if (controller.collisions.below)
        {
            velocity.y *= -1f;
            // Reverse and keep 80 %: a landing speed of -10 becomes 8 upward.
            velocity.y -= (velocity.y * 20 / 100);
            PlayBounceSound();

            if (bouncesLeft > 0)
                bouncesLeft--;
            else
                Explode();
        }
    }

    void CalculateVelocityY()
    {
        velocity.y += gravity * Time.deltaTime / 2f;
    }

    void CalculateVelocityX()
    {
        velocity.x = moveSpeedX * direction.x;
    }

    public void SetBulletDirection(float moveSpeedX, Vector2 direction)
    {
        this.moveSpeedX = moveSpeedX;
        this.direction = direction;

        velocity.x = this.moveSpeedX * direction.x;
        velocity.y = Mathf.Abs(velocity.x);
    }

    public void Explode()
    {
        // Reads the boss singleton, so Explode needs Boss04.instance set.
        if (Boss04.instance.isAlive)
        {
            if (explosion1Prefab)
                Instantiate(explosion1Prefab, transform.position, Quaternion.identity);
        }
        else
        {
            if (explosion2Prefab)
                Instantiate(explosion2Prefab, transform.position, Quaternion.identity);
        }

        Destroy(gameObject);
    }

    void PlayBounceSound()
    {
        if (Sound.instance)
            Sound.instance.PlayBlipSound(false);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Explode();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            Destroy(gameObject);
        }
    }
}
