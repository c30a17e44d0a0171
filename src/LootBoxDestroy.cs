using UnityEngine;

public class LootBoxDestroy : MonoBehaviour
{
    public Collectable lootToSpawn;

    /// <summary>
    /// An event of the break animation; it lifts the pickup half a unit above the crate.
    /// </summary>
    void SpawnLoot()
    {
        if (lootToSpawn)
        {
            Instantiate(lootToSpawn, transform.position + Vector3.up * 0.5f, Quaternion.identity);
        }
    }

    /// <summary>
    /// Also an event of the break animation, and removes the break animation object.
    /// </summary>
    void Destroy()
    {
        Destroy(gameObject);
    }
}
