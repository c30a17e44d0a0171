using UnityEngine;

/// <summary>
/// The blast of a grenade: a trigger circle of damageRadius that hits each enemy or destructible
/// inside it once, then goes away.
/// </summary>
public class ExplosionImpact : MonoBehaviour
{
    [Header("Impact Settings")]
    public float damage = 3f;
    public float damageRadius = 2.5f;
    public float lifetime = 0.1f;
    public Player.PlayerNumber playerNumber;
    public PlayerHit.AttackType attackType = PlayerHit.AttackType.Explosion;

    void Start()
    {
        // The spawner sets the radius after Instantiate, so the circle is sized here.
        GetComponent<CircleCollider2D>().radius = damageRadius;
        Destroy(gameObject, lifetime);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Enemies get a full PlayerHit, destructibles the bare damage, as Explosion does.
        if (collision.CompareTag("Enemy"))
        {
            collision.SendMessage("Hit", new PlayerHit
            {
                dealDamageWhenInactive = true,
                damage = damage,
                direction = (collision.transform.position - transform.position).normalized,
                playerNumber = playerNumber,
                attackType = attackType
            }, SendMessageOptions.DontRequireReceiver);
        }
        else if (collision.CompareTag("Destructible"))
        {
            collision.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
