/*
 * Runs a catfish that rises to a fixed height, waits, then sinks and removes itself, drifting left
 * the whole time. The Emerging, Idle and Submerging states change only the vertical position, and
 * each frame a water splash follows its x at a fixed height. Killing it does not destroy it at
 * once: Die keeps the object and switches off its collider. Update then counts down two seconds,
 * spawning rising explosion effects and sounds on their own timers. After that it fires an
 * eight-way final burst, plays a sound, shakes the camera and destroys itself.
 */
using UnityEngine;

public class EnemyCatfish : Enemy
{
  public EnemyCatfish.State state = EnemyCatfish.State.Emerging;
  [Header("Move Settings")]
  public float moveSpeed = 2f;
  [Header("Idle Settings")]
  public float idleTimeLeft = 2f;
  [Header("Water Splash Settings")]
  public bool waterSplashActive = false;
  public float waterSplashYPosition = 0;
  public GameObject waterSplash = null;
  /// <summary>
  /// About 16 effects per second while dying, so roughly 32 over the two-second countdown.
  /// </summary>
  private float timeBetweenExplosionEffectSpawns = 0.0625f;
  [Header("Explosion Effect")]
  public ExplosionEffect explosionEffectPrefab = null;
  [Header("Explosion Sound Settings")]
  public float timeBetweenExplosionSounds = 0.125f;
  private float timeForNextExplosionEffectSpawn = 0;
  private float timeForNextExplosionSound = 0;
  private float timeToDie = 2;
  /// <summary>
  /// Not applied at spawn; this is only the height the catfish sinks back to before it is
  /// destroyed.
  /// </summary>
  private float startYPosition = -15;
  private float targetYPosition = -8;
  private Vector3 currentVelocity = Vector3.zero;
  private Vector3 targetPosition = Vector3.zero;
  private Vector3 waterSplashTargetPosition = Vector3.zero;

  private void Update()
  {
    // The drift keeps running in every state, even while dying, so the SmoothDamp calls below only
    // steer y and copy the current x.
    transform.Translate(Vector3.left * moveSpeed * Time.deltaTime);

    if (state == EnemyCatfish.State.Emerging)
    {
      // Copying the current x means the leftward drift can never keep the arrival test from
      // passing.
      targetPosition.x = transform.position.x;
      targetPosition.y = targetYPosition;

      // SmoothDamp only approaches its target, so once within one pixel the position snaps to it
      // exactly.
      if (Utils.Vector3IsAlmostEqual(transform.position, targetPosition, PixelArtUtils.pixelSize))
      {
        transform.position = targetPosition;
        state = EnemyCatfish.State.Idle;
      }
      else
        transform.position = Vector3.SmoothDamp(transform.position, new Vector3(transform.position.x, targetYPosition, transform.position.z), ref currentVelocity, 1);
    }
    else if (state == EnemyCatfish.State.Idle)
    {
      // The public idleTimeLeft is used up in place, so an instance idles only once.
      if (idleTimeLeft > 0)
        idleTimeLeft -= Time.deltaTime;
      else
        state = EnemyCatfish.State.Submerging;
    }
    else if (state == EnemyCatfish.State.Submerging)
    {
      targetPosition.x = transform.position.x;
      targetPosition.y = startYPosition;

      // Within a pixel of startYPosition the object is destroyed; apart from dying, this is how
      // the catfish leaves.
      if (Utils.Vector3IsAlmostEqual(transform.position, targetPosition, PixelArtUtils.pixelSize))
        Destroy(gameObject);
      else
        transform.position = Vector3.SmoothDamp(transform.position, new Vector3(transform.position.x, startYPosition, transform.position.z), ref currentVelocity, 1);
    }

    // The splash needs an assigned waterSplash. The -13 line toggles it only when crossed, so
    // SetActive is not called every frame.
    if (waterSplashActive)
    {
      waterSplashTargetPosition.x = transform.position.x;
      waterSplashTargetPosition.y = waterSplashYPosition;
      waterSplash.transform.position = waterSplashTargetPosition;

      if (transform.position.y <= -13)
      {
        waterSplashActive = false;
        waterSplash.gameObject.SetActive(false);
      }
    }
    else
    {
      if (transform.position.y > -13)
      {
        waterSplashActive = true;
        waterSplash.gameObject.SetActive(true);
      }
    }

    if (!isAlive)
    {
      // While the countdown runs, effects and sounds fire on separate timers. Both start at zero,
      // so each fires on the first dying frame.
      if (timeToDie > 0)
      {
        timeToDie -= Time.deltaTime;

        HandleExplosions();
        HandleExplosionSounds();
      }
      else
      {
        InstantiateFinalExplosion();

        if (Sound.instance)
          Sound.instance.PlayShortExplosion01Sound();

        CameraFollow.Shake();
        Destroy(gameObject);
      }
    }
  }

  private void HandleExplosions()
  {
    if (timeForNextExplosionEffectSpawn > 0)
      timeForNextExplosionEffectSpawn -= Time.deltaTime;
    else
    {
      // Adding the interval rather than assigning it carries over any overshoot. A timer at -0.01
      // becomes 0.0525, which keeps the average spacing at 0.0625 seconds.
      timeForNextExplosionEffectSpawn += timeBetweenExplosionEffectSpawns;

      // Spawns up to one unit to either side and up to five units above the pivot, then moves up
      // at speed 16.
      ExplosionEffect explosionEffect = Instantiate(explosionEffectPrefab, transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(0f, 5f), 0), Quaternion.identity);

      explosionEffect.baseMoveDirection = Vector3.up;
      explosionEffect.baseMoveSpeed = 16;
      explosionEffect.SetBaseMovement();
    }
  }

  private void HandleExplosionSounds()
  {
    if (timeForNextExplosionSound > 0)
      timeForNextExplosionSound -= Time.deltaTime;
    else
    {
      timeForNextExplosionSound += timeBetweenExplosionSounds;

      if (Sound.instance)
        Sound.instance.PlayShortExplosion01Sound();
    }
  }

  private void InstantiateFinalExplosion()
  {
    if (explosionEffectPrefab)
    {
      // The 3x3 grid minus its centre gives eight effects. The direction is (y, x) normalised, so
      // a diagonal like (1, 1) becomes about (0.707, 0.707), and each starts two units above the
      // pivot at speed 8.
      for (float x = -1f; x <= 1f; x++)
      {
        for (float y = -1f; y <= 1f; y++)
        {
          if (x == 0 && y == 0)
            continue;

          ExplosionEffect explosionEffect = Instantiate(explosionEffectPrefab, transform.position + (Vector3.up * 2), Quaternion.identity);

          explosionEffect.baseMoveDirection = new Vector2(y, x).normalized;
          explosionEffect.baseMoveSpeed = 8;
          explosionEffect.SetBaseMovement();
        }
      }
    }
  }

  override public void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
  {
    // The flag is cleared before base.Die receives it, which is what keeps the object alive for
    // the dying sequence in Update. Disabling the Collider2D stops further contacts during the
    // countdown.
    enemyDeathArgs.destroyGameObject = false;
    base.Die(enemyDeathArgs, playerNumber);
    GetComponent<Collider2D>().enabled = false;
  }

  public enum State
  {
    Emerging,
    Idle,
    Submerging
  }
}
