/*
 * Makes a projectile sway between two points on either side of its spawn position along the shot
 * direction, hurting the first enemy or destructible trigger it touches. ResetBullet places it and
 * computes the endpoints, and Update moves it along a sine wave between them while counting down
 * the lifetime. OnEnable restarts both clocks on reuse. A hit or expiry spawns an impact turned
 * along the direction and returns the bullet to Player.bulletType03Pool by deactivating.
 */
using UnityEngine;

public class PlayerBulletGhost : MonoBehaviour
{
    public float lifetime = 5f;
    private float timeToDestroy;
    public float damage = 1f;
    [Header("Movement Settings")]
    public float speed = 4f;
    public Vector3 minMaxPosition = new Vector3(-8, 8);
    public float magnitude = 8f;
    [Header("Bullet Settings")]
    public PlayerBullet.BulletType bulletType;
    public Player.PlayerNumber playerNumber;
    private float magnitude70;
    private Vector2 direction, p1, p2;
    [Header("Bullet Impact Settings")]
    public GameObject bulletImpactPrefab;
    [Header("Audio Sources")]
    public AudioSource audioSourceShootingSound;
    public AudioSource audioSourceImpactSound;
    public AudioSource audioSourceDyingSound;
    private float time;
    private Transform transformToMove;

    void Start()
    {
        transformToMove = GetComponentInChildren<Transform>();
        // Diagonal shots use 70 percent of magnitude: with magnitude 8 that is 5.6, and for a
        // direction of (1, 1) each endpoint lies about 7.92 units away, close to the 8 of a
        // straight shot.
        magnitude70 = (magnitude * 70) / 100;
        if (direction.x != 0f && direction.y != 0f)
        {
            p1 = (Vector2)transform.position + (direction * magnitude70);
            p2 = (Vector2)transform.position + (direction * magnitude70 * -1);
        }
        else
        {
            p1 = (Vector2)transform.position + (direction * magnitude);
            p2 = (Vector2)transform.position + (direction * magnitude * -1);
        }
    }

    void Update()
    {
        // The Lerp factor (sin(speed·time)+1)/2 stays within 0 to 1; it starts at 0.5, the
        // midpoint, and with speed 4 one full swing takes 2π/4 ≈ 1.57 seconds. time counts down,
        // which only runs the wave in reverse.
        transformToMove.localPosition = Vector3.Lerp(p1, p2, (Mathf.Sin(speed * time) + 1.0f) / 2.0f);
        time -= Time.deltaTime;

        timeToDestroy -= Time.deltaTime;

        if (timeToDestroy <= 0)
        {
            Utils.PlayAudioSource(audioSourceDyingSound, true);
            InstantiateBulletImpact();
            AddToBulletPool();
        }
    }

    /// <summary>
    /// Recomputes the endpoints from the new spawn position; the stored direction is later used for
    /// the impact rotation.
    /// </summary>
    public void ResetBullet(Vector3 spawnPosition, Vector2 direction)
    {
        transform.position = spawnPosition;
        if (direction.x != 0f && direction.y != 0f)
        {
            p1 = (Vector2)transform.position + (direction * magnitude70);
            p2 = (Vector2)transform.position + (direction * magnitude70 * -1);
        }
        else
        {
            p1 = (Vector2)transform.position + (direction * magnitude);
            p2 = (Vector2)transform.position + (direction * magnitude * -1);
        }
        
        this.direction = direction;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            collision.SendMessage("Hit", new PlayerHit()
            {
                dealDamageWhenInactive = false,
                damage = damage,
                direction = transform.localScale,
                playerNumber = playerNumber
            }, SendMessageOptions.DontRequireReceiver);
            Utils.PlayAudioSource(audioSourceImpactSound, true);
            InstantiateBulletImpact();
            AddToBulletPool();
        }
        else if (collision.CompareTag("Destructible"))
        {
            collision.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
            Utils.PlayAudioSource(audioSourceImpactSound, true);
            InstantiateBulletImpact();
            AddToBulletPool();
        }
    }

    private void InstantiateBulletImpact()
    {
        if (bulletImpactPrefab)
        {
            Vector2 impactPosition = transform.position;

            impactPosition = new Vector3(PixelArtUtils.NearestPoint(impactPosition.x), PixelArtUtils.NearestPoint(impactPosition.y), 0f);
            GameObject bulletImpact = Instantiate(bulletImpactPrefab, impactPosition, Quaternion.identity);
            bulletImpact.transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

            // Points the impact's local left axis along the shot direction.
            bulletImpact.transform.rotation = Quaternion.FromToRotation(Vector3.left, direction);
        }
    }

    private void AddToBulletPool()
    {
        gameObject.SetActive(false);

        if (!Player.bulletType03Pool.Contains(this))
        {
            Player.bulletType03Pool.Add(this);
        }
    }

    void OnEnable()
    {
        // Restarting time at 0 puts each reused bullet back at the midpoint of its swing.
        time = 0f;
        timeToDestroy = lifetime;
    }
}
