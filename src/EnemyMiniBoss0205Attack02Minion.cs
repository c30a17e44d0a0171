/*
 * Drives a minion spawned by a grenade. It runs sideways at a constant 16 units per second with no
 * gravity and explodes on touching a wall or a Player-tagged trigger.
 */
using UnityEngine;

public class EnemyMiniBoss0205Attack02Minion : MonoBehaviour
{
    public Controller2D controller;
    public Vector2 direction;
    public GameObject explosionPrefab;
    private float speed = 16f;
    private Vector2 velocity;

    /// <summary>
    /// Start runs after SetDirection, which the grenade calls right after Instantiate. It snaps the
    /// minion to 5.5 units below the camera's y, keeping its x.
    /// </summary>
    private void Start()
    {
        transform.position = new Vector3(
            transform.position.x,
            CameraFollow.instance.transform.position.y - 5.5f,
            transform.position.z);
    }

    private void Update()
    {
        controller.Move(velocity * Time.deltaTime);

        if (controller.collisions.left || controller.collisions.right)
        {
            Explode();
        }
    }

    public void SetDirection(Vector2 direction)
    {
        this.direction = direction;
        velocity = direction * speed;
        // The sign of the x scale mirrors the minion toward its travel direction; Mathf.Sign
        // returns 1 for 0.
        transform.localScale = new Vector3(
            Mathf.Sign(velocity.x), 1f, 1f);
    }

    private void Explode()
    {
        if (explosionPrefab)
        {
            Instantiate(explosionPrefab, transform.position,
                Quaternion.identity);
        }

        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Explode();
        }
    }
}
