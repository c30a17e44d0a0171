/*
 * Simulates a thrown grenade that arcs under gravity, spins, and explodes when its fuse runs out
 * or it touches a collider outside its ignore list. Start tilts the throw upward and sets the
 * velocity; Update applies gravity in half steps and counts the fuse down. Water triggers switch
 * it between normal and underwater motion: underwater, gravity, speed and spin are halved and the
 * remaining fuse is doubled. Explode runs once, optionally spawning two fragment grenades along
 * with the visual, damage, sound and shake effects.
 */
using UnityEngine;

public class PlayerGrenade : MonoBehaviour {

    // PUBLIC
    [Header("Movement Settings")]
    public float gravity = -50f;

    [Header("Timer & Explosion Settings")]
    public float damage = 3f;
    public float damageRadius = 2.5f;
    /// <summary>
    /// Fuse in seconds; entering water doubles the remaining value and leaving halves it.
    /// </summary>
    public float timer = 1f;
    public float shakeAmount = 0.5f;

    public Player.PlayerNumber playerNumber;
    public bool underwater;
    public float throwForce;
    /// <summary>
    /// Throw direction, set before Start; Start adjusts it and multiplies it by throwForce.
    /// </summary>
    public Vector2 direction;

    [Header("Impact Settings")]
    public ExplosionImpact explosionImpactPrefab;

    [Header("Prefabs")]
    public ExplosionEffect explosionEffectPrefab;
    public PlayerGrenade playerGrenadePrefab;
    public GameObject waterSplashPrefab;

    // PRIVATE
    private bool exploded = false;
    private Vector2 velocity;

    void Start () {
        // Sideways throws get lift: (1, 0) becomes (1, 0.5) and (1, 1) becomes (1, 1.25). Straight
        // vertical throws and downward diagonals are unchanged. With throwForce 10, (1, 0)
        // launches at (10, 5).
        if (direction.x != 0f) {
            if (direction.y == 0f) {
                direction.y += 0.5f;
            } else {
                if (direction.y > 0f) {
                    direction.y += 0.25f;
                }
            }
        }

        velocity = direction * throwForce;

        // Starting underwater doubles the fuse, just as entering water does.
        if (underwater) {
            timer *= 2f;
        }
    }

    void Update () {

        if (underwater) {
            // Underwater, gravity and the position step are both halved, still split into two half
            // steps around the move.
            velocity.y += gravity / 2f * Time.deltaTime / 2f;
            // Space.World keeps the movement independent of the spin applied right after it.
            transform.Translate(velocity / 2f * Time.deltaTime, Space.World);
            velocity.y += gravity / 2f * Time.deltaTime / 2f;
            transform.Rotate(Vector3.forward, -360f * Time.deltaTime, Space.World);
        } else {
            velocity.y += gravity * Time.deltaTime / 2f;
            transform.Translate(velocity * Time.deltaTime, Space.World);
            velocity.y += gravity * Time.deltaTime / 2f;
            transform.Rotate(Vector3.forward, -720f * Time.deltaTime, Space.World);
        }

        // MoveTowards lands exactly on 0, so the equality test is reliably reached.
        timer = Mathf.MoveTowards(timer, 0f, Time.deltaTime);
        if (timer == 0f) {
            Explode ();
        }
    }

    void OnTriggerEnter2D (Collider2D collision) {

        if (!exploded) {

            // Handle entering the water
            if (collision.CompareTag("Water Splash Trigger")) {
                // Only a falling grenade enters water; the splash is placed at the pixel-snapped x
                // and at the trigger's own height.
                if (velocity.y < 0f) {
                    underwater = true;
                    Instantiate(waterSplashPrefab, new Vector3(PixelArtUtils.NearestPoint(transform.position.x), collision.transform.position.y), Quaternion.identity);
                    timer *= 2f;
                }
            }

            // These "tags" are elements that the explosion will ignore
            if (
                !collision.CompareTag("Activator") && 
                !collision.CompareTag("Area Activator") &&
                !collision.CompareTag("Bubble Flow/Horizontal") &&
                !collision.CompareTag("Bubble Flow/Vertical") &&
                !collision.CompareTag("Bypass Grenade Hit") &&
                !collision.CompareTag("Camera Config") &&
                !collision.CompareTag("Collectable") &&
                !collision.CompareTag("Collectable/Flyer") &&
                !collision.CompareTag("Ground Collider") &&
                !collision.CompareTag("Ignore Indicator Raycast") &&
                !collision.CompareTag("Ladder") &&
                !collision.CompareTag("Level Exit") &&
                !collision.CompareTag("Player") &&
                !collision.CompareTag("Player Bullet") && 
                !collision.CompareTag("Player Grenade") &&
                !collision.CompareTag("Player Grenade Impact") &&
                !collision.CompareTag("Rain Drop") &&
                !collision.CompareTag("Trap")
            ) {
                // Colliders tagged Through on layer 12 are passed through; Through colliders on
                // other layers still cause an explosion.
                if (!collision.CompareTag("Through") || collision.gameObject.layer != 12) {
                    if (!collision.CompareTag("Water Trigger")) {
                        if (!collision.CompareTag("Water Splash Trigger")) {
                            // Anything else the grenade touches makes it explode.
                            Explode();
                        }
                    }
                }
            }
        }
    }

    void OnTriggerExit2D (Collider2D collision) {

        // Leaving an Activator removes the grenade silently, with no explosion or fragments.
        if (collision.CompareTag("Activator")) {
            Destroy(gameObject);
        }else {
            // If it hit a water splash collider, prepare for the "splash effect"
            if (collision.CompareTag("Water Splash Trigger")) {
                // Only a rising grenade leaves water, which clears the underwater flag and undoes
                // the fuse doubling.
                if (velocity.y > 0f) {
                    underwater = false;
                    Instantiate(waterSplashPrefab, new Vector3(PixelArtUtils.NearestPoint(transform.position.x), collision.transform.position.y), Quaternion.identity);
                    timer /= 2f;
                }
            }
        }
    }

    void Explode () {
        if (!exploded) {

            exploded = true;

            if (playerGrenadePrefab) {
                // The two fragments start a quarter unit up and to either side, aimed up-left and
                // up-right. Their own Start adds 0.25 to y, so (0.71, 0.71) becomes (0.71, 0.96),
                // and they keep the prefab's throwForce.
                PlayerGrenade fragment1 = Instantiate(playerGrenadePrefab, transform.position + Vector3.left * 0.25f + Vector3.up * 0.25f, Quaternion.identity);
                fragment1.underwater = underwater;
                fragment1.direction = new Vector2(-1f, 1f).normalized;
                fragment1.playerNumber = playerNumber;

                PlayerGrenade fragment2 = Instantiate(playerGrenadePrefab, transform.position + Vector3.right * 0.25f + Vector3.up * 0.25f, Quaternion.identity);
                fragment2.underwater = underwater;
                fragment2.direction = new Vector2(1f, 1f).normalized;
                fragment2.playerNumber = playerNumber;
            }

            if (explosionEffectPrefab) {
                ExplosionEffect explosionEffect = Instantiate(explosionEffectPrefab, transform.position, Quaternion.identity);
                explosionEffect.animationMoveGameObject.enabled = true;
                explosionEffect.animationMoveSpeed = 4f;
                explosionEffect.animationMoveDirection = Vector2.up;
            }

            if (explosionImpactPrefab) {
                // The impact object carries the damage, radius and owning player, marked as a
                // Special attack.
                ExplosionImpact grenadeCircle = Instantiate(explosionImpactPrefab, transform.position, Quaternion.identity);
                grenadeCircle.damage = damage;
                grenadeCircle.damageRadius = damageRadius;
                grenadeCircle.playerNumber = playerNumber;
                grenadeCircle.attackType = PlayerHit.AttackType.Special;
            }

            if (Sound.instance) {
                Sound.instance.PlayShortExplosion01Sound(false);
            }
            CameraFollow.Shake(shakeAmount);
            Destroy(gameObject);

        }
    }
    
}
