/*
 * Spawns its enemy prefab when a collider tagged Activator enters its trigger, keeps at most one
 * live instance, and counts existing spawners in a static field.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public static int enemySpawnerCount;

    public GameObject enemyPrefab;
    public GameObject enemyInstance;
    
    private void Awake()
    {
        enemySpawnerCount++;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Activator"))
        {
            // A destroyed instance compares as false, so a new enemy can spawn after the previous
            // one is gone.
            if (enemyPrefab && !enemyInstance)
            {
                enemyInstance = Instantiate(enemyPrefab, transform.position, Quaternion.identity);
                enemyInstance.SendMessage("AssignEnemySpawner", this);
            }
        }
    }

    private void OnDestroy()
    {
        enemySpawnerCount--;
    }
}
