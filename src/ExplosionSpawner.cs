using UnityEngine;

/// <summary>
/// While active and enabled, keeps spawning explosions at random points of an area around itself.
/// Bosses switch it on when they die.
/// </summary>
public class ExplosionSpawner : MonoBehaviour
{
    [Header("Explosion Settings")]
    public GameObject explosionPrefab;
    public Vector2 spawnAreaSize = new Vector2(4f, 4f);
    public float timeBetweenExplosions = 0.125f;
    private float timeForNextExplosion;

    void Update()
    {
        // Adding the interval keeps the rate steady when a frame overshoots it.
        if (timeForNextExplosion > 0f)
        {
            timeForNextExplosion -= Time.deltaTime;
        }
        else
        {
            timeForNextExplosion += timeBetweenExplosions;

            if (explosionPrefab)
            {
                Instantiate(explosionPrefab, transform.position + new Vector3(Random.Range(-spawnAreaSize.x, spawnAreaSize.x) / 2f, Random.Range(-spawnAreaSize.y, spawnAreaSize.y) / 2f), Quaternion.identity);
            }
        }
    }
}
