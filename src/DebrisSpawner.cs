/*
 * Fires a single burst of random debris prefabs from just above its own position on Start, then
 * destroys itself; each piece gets a random upward velocity, spin and a 2 to 4 second lifetime.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebrisSpawner : MonoBehaviour {
    [Header("Debris Settings")]
    public List<GameObject> debrisPrefabs = new List<GameObject>();

    [Header("Spawn Settings")]
    public int debrisCount = 1;
    public float forceMultiplier = 1;

    private void Start() {
        SpawnDebris();    
    }

    private void SpawnDebris() {
        // Spawn debris.
        for (int i = 0; i < debrisCount; i++) {
            GameObject spawnedDebris = Instantiate(debrisPrefabs[Random.Range(0, debrisPrefabs.Count)], transform.position + Vector3.up * 0.5f, Quaternion.identity);
            Rigidbody2D spawnedDebrisRigidbody = spawnedDebris.GetComponent<Rigidbody2D>();

            // Integer division splits the burst: with 5 pieces, indices 0 and 1 fly right and 2 to
            // 4 fly left, while a single piece flies left.
            if (i < debrisCount / 2) {
                // The direction is normalized, so the speed is 16 times forceMultiplier whatever
                // angle is drawn.
                spawnedDebrisRigidbody.velocity = new Vector2(Random.Range(0.25f, 1), Random.Range(1f, 2f)).normalized * 16 * forceMultiplier;

            } else {
                spawnedDebrisRigidbody.velocity = new Vector2(Random.Range(-1f, -0.25f), Random.Range(1f, 2f)).normalized * 16 * forceMultiplier;
            }           

            spawnedDebrisRigidbody.SetRotation(Random.Range(0f, 360f));
            spawnedDebrisRigidbody.AddTorque(Random.Range(0, 16 * forceMultiplier));

            Destroy(spawnedDebris.gameObject, Random.Range(2f, 4f));
        }

        // Destroy spawner.
        Destroy(gameObject);
    }

}
