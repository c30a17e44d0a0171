/*
 * Moves a special projectile in a straight line and hurts each enemy trigger it enters, sending a
 * PlayerHit of type Special that also carries a health-drain percent. It is not pooled: nothing
 * deactivates it on a hit, so it keeps flying, and it is destroyed on leaving an Activator
 * trigger.
 */
using UnityEngine;

public class PlayerBullet2 : MonoBehaviour
{
    [Header("Movement Settings")]
    public float moveSpeed;
    [Header("Damage Settings")]
    public float damage;
    [Header("Renderer Transform")]
    public SpriteRenderer spriteRenderer;
    [Header("Other Settings")]
    public float drainEnemyHealthPercent;
    public Player.PlayerNumber playerNumber;
    private Vector2 direction, velocity;

    void Start()
    {
        // Velocity is fixed once here, so one of the SetBulletDirection overloads must run before
        // this for the bullet to move.
        velocity = moveSpeed * direction;
    }
    void Update()
    {
        transform.Translate(velocity * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            collision.SendMessage("Hit", new PlayerHit()
            {
                damage = damage,
                drainHealthPercent = drainEnemyHealthPercent,
                dealDamageWhenInactive = false,
                direction = direction,
                playerNumber = playerNumber,
                attackType = PlayerHit.AttackType.Special
            });
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            Destroy(gameObject);
        }
    }

    public void SetBulletDirection(Vector2 direction, Vector2 localScale)
    {
        this.direction = direction;

        if (spriteRenderer)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            if (localScale.x < 0f)
            {
                angle -= 180f;
            }

            spriteRenderer.transform.localScale = localScale;
            spriteRenderer.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }

    /// <summary>
    /// Takes degrees; for 90 the direction is (cos 90°, sin 90°), about (0, 1). The sprite turns by
    /// the given angle, less 180 when mirrored, while direction keeps the unmirrored angle.
    /// </summary>
    public void SetBulletDirection(float angle, Vector2 localScale)
    {
        float radians = angle * Mathf.PI / 180;

        direction = new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0).normalized;

        if (spriteRenderer)
        {
            if (localScale.x < 0f)
            {
                angle -= 180f;
            }

            spriteRenderer.transform.localScale = localScale;
            spriteRenderer.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }
}
