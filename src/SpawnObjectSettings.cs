/*
 * Serializable entry describing one timed spawn: the time, which prefab, which of twelve named
 * screen slots, and an extra offset; objectSpawned is a flag hidden from the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class SpawnObjectSettings {
    [HideInInspector]
    public bool objectSpawned;

    public float timeToSpawn;

    public GameObject objectToSpawn;

    public enum SpawnPosition {

        TopLeft     = 0,
        TopRight   = 1,
        MiddleLeft   = 2,
        MiddleRight  = 3,
        BottomLeft   = 4,
        BottomRight  = 5,
        Bottom1 = 6,
        Bottom2 = 7,
        Bottom3 = 8,
        Bottom4 = 9,
        Bottom5 = 10,
        Bottom6 = 11,

    }

    public SpawnPosition spawnPosition;

    public Vector2 spawnPositionOffset;

}
