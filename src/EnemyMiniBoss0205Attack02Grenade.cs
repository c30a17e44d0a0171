/*
 * Moves a grenade under its own gravity, bouncing off walls and floor with a 20 percent speed loss
 * each time. SetBulletDirection, called right after Instantiate, replaces the Awake defaults with
 * an upward launch. On a floor contact with no bounces left, it spawns a minion heading the way it
 * was moving, then explodes.
 */
using UnityEngine;

public class EnemyMiniBoss0205Attack02Grenade : MonoBehaviour
{
    public Controller2D controller;
    public GameObject explosionPrefab;
    public EnemyMiniBoss0205Attack02Minion enemyMiniBoss0205Attack02MinionPrefab;
    [Header("Audio Settings")]
    public SfxrSynthController sfxrSynthController;
    private float moveSpeedX = 4f;
    private Vector2 direction = Vector2.one;
    private Vector2 velocity;
    private float gravity = -2f * 9.81f;
    private int bouncesLeft;

    private void Awake()
    {
        // Awake runs inside Instantiate, before SetBulletDirection, which then replaces these
        // defaults (with speed 4, vy -1) with its upward launch.
        velocity.x = moveSpeedX * direction.x;
        velocity.y = -Mathf.Abs(velocity.x / 4f);
    }

    private void Update()
    {
        // Gravity is split into halves around the move, as in the boss's Move, so the displacement
        // uses velocity after half the frame's gravity.
        CalculateVelocityX();
        CalculateVelocityY();

        controller.Move(velocity * Time.deltaTime);

        CalculateVelocityY();

        // A side hit reverses moveSpeedX and cuts it by 20 percent, so 4 becomes -3.2.
        // CalculateVelocityX applies the new value on the next frame.
        if (controller.collisions.left || controller.collisions.right)
        {
            moveSpeedX *= -1f;
            moveSpeedX -= moveSpeedX * 20f / 100f;
        }
        if (controller.collisions.above)
        {
            velocity.y = 0f;
        }
        // The fall speed is reflected and cut by 20 percent, so -10 becomes 8. With bouncesLeft at
        // its default 0, the first floor contact spawns the minion and explodes.
        if (controller.collisions.below)
        {
            velocity.y *= -1f;
            velocity.y -= velocity.y * 20f / 100f;
            
            if (bouncesLeft > 0)
            {
                bouncesLeft--;
            }
            else
            {
                if (enemyMiniBoss0205Attack02MinionPrefab)
                {
                    Instantiate(
                        enemyMiniBoss0205Attack02MinionPrefab,
                        transform.position, Quaternion.identity)
                        .SetDirection(
                        Vector2.right * Mathf.Sign(velocity.x));
                }
                
                Explode();
            }
        }
    }

    private void CalculateVelocityY()
    {
        velocity.y += gravity * Time.deltaTime / 2f;
    }

    private void CalculateVelocityX()
    {
        velocity.x = moveSpeedX * direction.x;
    }

    /// <summary>
    /// The launch rises as fast as it moves sideways: speed 4 with direction.x 1 gives velocity (4,
    /// 4).
    /// </summary>
    public void SetBulletDirection(float moveSpeedX, Vector2 direction)
    {
        this.moveSpeedX = moveSpeedX;
        this.direction = direction;
        velocity.x = moveSpeedX * direction.x;
        velocity.y = Mathf.Abs(velocity.x);
    }

    public void Explode()
    {
        if (explosionPrefab)
        {
            Instantiate(explosionPrefab,
                transform.position, Quaternion.identity);
        }
        
        if (sfxrSynthController)
        {
            sfxrSynthController.PlayAudioClip("Explosion");
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Leaving a collider tagged Activator removes the grenade without an explosion or a minion.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            Destroy(gameObject);
        }
    }
}
