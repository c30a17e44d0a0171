using UnityEngine;
/// <summary>
/// Special shot that moves right while its renderer child weaves on a sine wave. It is destroyed on
/// the first Enemy it hits or when it leaves an Activator trigger.
/// </summary>
public class PlayerCarSpecial : MonoBehaviour
{
    public float moveSpeed;
    public float damage;
    public Player.PlayerNumber playerNumber;
    [Header("Renderer")]
    public Transform rendererTransform;

    public float sin;
    public float sinAmplitude = 0.625f;
    public float sinSpeed = 1f;
    public float sinPeriod = Mathf.PI * 2f;
    [Header("OnDestroy Settings")]
    public GameObject deathPrefab;

    private void Update()                                                                                                                                           //called once per frame.
    {
        sin += sinSpeed * Time.deltaTime;                                                                                                                           //update value.
        // Wrapping keeps the phase small, but at most one period is subtracted per frame. With the
        // default 2π period the wrap leaves Mathf.Sin unchanged; any other period makes the wave
        // jump at the wrap.
        if (sin > sinPeriod)                                                                                                                                        //check if value is above the period.
        {
            sin = sin - sinPeriod;                                                                                                                                  //reduce value.
        }
        transform.Translate((Vector3.right * moveSpeed * Time.deltaTime));                                                                                          //move special bullet.
        // Only the renderer child is offset, by at most sinAmplitude. At phase π/2 with amplitude
        // 0.625 it sits 0.625 above the root, and the root itself only moves along its local
        // right.
        rendererTransform.localPosition = new Vector3(                                                                                                              //update renderer's transform's localPosition to create sinusoidal movement.
            rendererTransform.localPosition.x, Mathf.Sin(sin) * sinAmplitude, rendererTransform.localPosition.z);
    }
    private void OnTriggerEnter2D(Collider2D collision)                                                                                                             //called when this component comes in contact with another component with a trigger attached to it.
    {
        if (collision.CompareTag("Enemy"))                                                                                                                          //check if collsion object has a tag assigned.
        {
            Enemy enemy = collision.GetComponent<Enemy>();                                                                                                          //get reference to enemy component.
            if (enemy)                                                                                                                                              //check if valid enemy component.
            {
                // Damage is dealt once and then the shot is destroyed, so it never reaches a
                // second enemy. Colliders tagged Enemy that have no Enemy component leave the shot
                // flying.
                enemy.Hit(new PlayerHit { damage = damage, dealDamageWhenInactive = false, direction = Vector2.right, drainHealthPercent = 0f, playerNumber = playerNumber });  //make enemy object take damage.
                if (deathPrefab)                                                                                                                                    //check if valid deathPrefab.
                {
                    // The effect is placed where the shot is drawn (the renderer's offset
                    // position), not at the root.
                    Instantiate(original: deathPrefab,                                                                                                              //instantiate deathPrefab.
                        position: rendererTransform.transform.position,                                                                                             //set position.
                        rotation: Quaternion.identity);                                                                                                             //reset rotation.
                }
                Destroy(obj: gameObject);                                                                                                                           //destroy object.
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)                                                                                                              //called when this component stops colliding with another component with a trigger attached to it.
    {
        if (collision.CompareTag("Activator"))                                                                                                                      //check if collsion object has a tag assigned.
        {
            Destroy(obj: gameObject);                                                                                                                               //destroy object.
        }
    }
    /// <summary>
    /// Sets the starting phase; PlayerCar passes 0 or π.
    /// </summary>
    public void SetSinValue(float sinValue)                                                                                                                         //called to set sin value.
    {
        sin = sinValue;                                                                                                                                             //update value.
    }
}
