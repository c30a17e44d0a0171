/*
 * Offsets the bat's PingPong sine motion by a caller-given time value.
 */
using UnityEngine;

public class EnemyBat : Enemy
{
    [Header("Sin() Settings")]
    public PingPong sineWave;

    public void SetSinStartTime(float value)
    {
        sineWave.useTimeOffset = true;
        sineWave.timeOffset = value;
    }
}
