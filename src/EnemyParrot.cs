/*
 * Flies a bomb-carrying parrot straight toward the side where the nearest player stood at Start.
 * It drops its bomb the first time it touches a Player, and removes itself once it is past the
 * camera edge it is heading for. Killing it also destroys the spawner that created it, so that
 * spawner spawns nothing more.
 */
using UnityEngine;

public class EnemyParrot : Enemy
{
    public EnemySpawner enemySpawner;
    private bool loaded;
    private Vector3 localScale;

    [Header("Enemy Parrot Settings")]
    public float moveSpeed = 6;
    private Vector2 direction = Vector2.right;

    [Header("Bomb Settings")]
    public GameObject bomb;
    public ExplosionFragment bombFall;

    private bool checkCameraBounds;

    public override void Start()
    {
        base.Start();

        // The bomb can drop only once, and only if one is attached.
        loaded = bomb != null;
        localScale = transform.localScale;

        if (GameController.twoPlayersGame)
        {
            if (Player.player01Instance && Player.player02Instance)
            {
                // In a two-player game it faces whichever existing player instance is closer.
                if (Vector3.Distance(Player.player01Instance.transform.position, transform.position) < Vector3.Distance(Player.player02Instance.transform.position, transform.position))
                {
                    CheckPlayerPosition(Player.player01Instance);
                }
                else
                {
                    CheckPlayerPosition(Player.player02Instance);
                }
            }
            else if (Player.player01Instance)
            {
                CheckPlayerPosition(Player.player01Instance);
            }
            else if (Player.player02Instance)
            {
                CheckPlayerPosition(Player.player02Instance);
            }
        }
        else if (Player.player01Instance)
        {
            CheckPlayerPosition(Player.player01Instance);
        }
    }

    void Update()
    {
        // localScale.x, set to ±1 by CheckPlayerPosition, flips the direction of travel.
        transform.Translate(direction * moveSpeed * Time.deltaTime * localScale.x);

        if (checkCameraBounds)
        {
            if (localScale.x < 0)
            {
                // Despawns once it is 15 + 2/9 units past the camera centre on the side it flies
                // toward.
                if (transform.position.x < CameraFollow.instance.transform.position.x - 15 - 2 / 9f)
                {
                    Destroy(gameObject);
                }
            }
            else if (localScale.x > 0)
            {
                if (transform.position.x > CameraFollow.instance.transform.position.x + 15 + 2 / 9f)
                {
                    Destroy(gameObject);
                }
            }
        }

        // Toggling makes the bounds check run every other frame.
        checkCameraBounds = !checkCameraBounds;
    }

    public void AssignEnemySpawner(EnemySpawner enemySpawner)
    {
        this.enemySpawner = enemySpawner;
    }

    private void CheckPlayerPosition(Player playerInstance)
    {
        localScale.x = transform.position.x > playerInstance.transform.position.x ? -1 : 1;
        transform.localScale = localScale;
    }

    public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
    {
        base.Die(enemyDeathArgs, playerNumber);

        if (enemySpawner)
        {
            // Destroying the spawner also decrements EnemySpawner.enemySpawnerCount through that
            // spawner's OnDestroy.
            Destroy(enemySpawner.gameObject);
        }
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);

        if (loaded && collision.CompareTag("Player"))
        {
            loaded = false;
            // The falling bomb takes the carried bomb's position and the parrot's facing; the
            // carried bomb is then removed and loaded cleared, so no second drop happens.
            ExplosionFragment fallingBomb = Instantiate(bombFall, bomb.transform.position, Quaternion.identity);
            fallingBomb.transform.localScale = transform.localScale;
            Destroy(bomb.gameObject);
        }
    }
}
