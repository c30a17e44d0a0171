/*
 * Drops one debris piece under a random gravity and turns it into an explosion once it falls 6.5
 * units below the camera point captured at spawn.
 */
using System;
using UnityEngine;

public class EnemyMiniBoss0503Debris : MonoBehaviour
{
    public GameObject explosionPrefab;

    private float gravity;
    private Vector2 velocity;
    private Vector3 relativePosition;

    void Start()
    {
        relativePosition = CameraFollow.instance.transform.position;
        relativePosition.z = 0;
        // Float Random.Range gives a gravity between -9.81 and -19.62.
        gravity = UnityEngine.Random.Range(-9.81f, -9.81f * 2);
    }

    // Update is called once per frame
    void Update()
    {
        // Half the frame's velocity change is applied before the move and half after, so the step
        // uses the mid-frame velocity and stays exact under constant gravity.
        velocity.y += (gravity * Time.deltaTime) / 2;
        transform.Translate(velocity * Time.deltaTime);
        velocity.y += (gravity * Time.deltaTime) / 2;

        if (transform.position.y <= relativePosition.y - 6.5f)
        {
            if (explosionPrefab != null)
            {
                Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                if (Sound.instance != null)
                {
                    Sound.instance.PlayShortExplosion01Sound(false);
                }
            }
            Destroy(gameObject);
        }
    }
}
