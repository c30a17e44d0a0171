/*
 * A flyer that alternates between Moving and Attacking. While Moving it glides toward a target
 * point. Once within four pixels it waits half a second, picks a new target at the nearest
 * player's height and switches to Attacking with a full shot count. Attacking fires shotsPerAttack
 * shots spaced by timeBetweenShots, then goes back to Moving toward that new target. Every quarter
 * second while Moving it turns to face the nearest living player.
 */
using UnityEngine;

public class EnemyFlyer : Enemy
{
  public EnemyState enemyState = EnemyState.Moving;
  [Header("Attack Settings")]
  public int shotsPerAttack = 10;
  public Vector3 targetPositionOffset = new Vector3(0, 1, 0);
  [Header("Bullet Settings")]
  public GameObject bulletFirePrefab = null;
  public EnemyBullet bulletPrefab = null;
  public Vector2 bulletSpawnPositionOffset = new Vector2();
  public float angleVariation = 5f;
  [Header("Bullet Capsule Settings")]
  public ExplosionFragment bulletCapsulePrefab = null;
  public Vector2 bulletCapsuleSpawnPositionOffset = new Vector2();
  private int shotsLeft = 0;
  public float timeBetweenShots = 0f;
  private float timeForNextShot = 0f;
  private float timeBetweenPlayerPositionChecks = .25f;
  private float timeForNextPlayerPositionCheck = 0f;
  private float timeBetweenTargetPositionCalculations = .5f;
  private float timeForNextTargetPositionCalculation = 0f;
  private Vector3 localScale = new Vector3();
  private Vector3 targetPosition = new Vector3();
  private Vector3 velocity = new Vector3();
  private bool playerAlive = false;
  private Vector3 playerPosition = new Vector3();

  override public void Start()
  {
    base.Start();

    timeForNextShot = 0;
    shotsLeft = shotsPerAttack;
    localScale = transform.localScale;

    timeForNextTargetPositionCalculation = timeBetweenTargetPositionCalculations;
    // The first target is mirrored to the negative side when the flyer spawns at negative x, which
    // keeps it on its spawn side.
    targetPosition = new Vector3(Random.Range(0f, 12.222222f), Player.GetNearestPlayerPosition(transform.position, ref playerAlive).y, 0) + targetPositionOffset;

    if (transform.position.x < 0)
      targetPosition.x *= -1;
  }

  virtual public void Update()
  {
    if (enemyState == EnemyState.Moving)
    {
      // Arrival uses a tolerance of four pixels.
      if (Utils.Vector3IsAlmostEqual(transform.position, targetPosition, PixelArtUtils.pixelSize * 4f))
      {
        if (timeForNextTargetPositionCalculation > 0)
          timeForNextTargetPositionCalculation -= Time.deltaTime;
        else
        {
          timeForNextTargetPositionCalculation = timeBetweenTargetPositionCalculations;
          
          targetPosition = new Vector3(Random.Range(0f, 12.222222f), Player.GetNearestPlayerPosition(transform.position, ref playerAlive).y, 0) + targetPositionOffset;
          enemyState = EnemyState.Attacking;

          // Resetting the timer to zero makes the first shot of each attack fire on the next
          // frame.
          timeForNextShot = 0f;
          shotsLeft = shotsPerAttack;
        }
      }
      else
        transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, .5f, 8);

      if (timeForNextPlayerPositionCheck > 0)
        timeForNextPlayerPositionCheck -= Time.deltaTime;
      else
      {
        // Adding the interval keeps the check spacing steady even when a frame overshoots.
        timeForNextPlayerPositionCheck += timeBetweenPlayerPositionChecks;
        playerPosition = Player.GetNearestPlayerPosition(transform.position, ref playerAlive);
        
        if (playerAlive)
          CheckPlayerPosition(playerPosition);
      }
    }
    else if (enemyState == EnemyState.Attacking)
    {
      if (shotsLeft > 0)
      {
        if (timeForNextShot > 0)
          timeForNextShot -= Time.deltaTime;
        else
        {
          timeForNextShot += timeBetweenShots;
          shotsLeft--;

          Shoot();
        }
      }
      else
        enemyState = EnemyState.Moving;
    }
  }

  private void CheckPlayerPosition(Vector3 playerPosition)
  {
    // The x scale is set to exactly 1 or -1; y and z keep the values captured in Start.
    localScale.x = transform.position.x > playerPosition.x ? -1 : 1;
    transform.localScale = localScale;
  }

  virtual public void Shoot()
  {
    if (bulletPrefab)
    {
      // The offsets are set up for a right-facing sprite, so x is mirrored by the facing sign.
      Vector2 bulletOffset = bulletSpawnPositionOffset;
      bulletOffset.x *= Mathf.Sign(transform.localScale.x);

      Vector2 capsuleOffset = bulletCapsuleSpawnPositionOffset;
      capsuleOffset.x *= Mathf.Sign(transform.localScale.x);

      EnemyBullet enemyBullet = Instantiate(bulletPrefab, spriteRenderer.transform.position + (Vector3)bulletOffset, Quaternion.identity);

      // Points right, rotated by a random angle within plus or minus angleVariation degrees, then
      // flipped by the x scale. With a scale of -1 the shot goes left.
      enemyBullet.SetBulletDirection(Quaternion.AngleAxis(Random.Range(-angleVariation, angleVariation), Vector3.forward) * Vector2.right * transform.localScale.x, transform.localScale);
      Instantiate(bulletFirePrefab, spriteRenderer.transform.position + (Vector3)bulletOffset, Quaternion.identity).transform.localScale = transform.localScale;

      // The fire and capsule prefabs are spawned whenever bulletPrefab is set, so they need to be
      // assigned as well.
      ExplosionFragment bulletCapsule = Instantiate(bulletCapsulePrefab, transform.position + (Vector3)capsuleOffset, Quaternion.identity);
      bulletCapsule.moveWithController2D = false;

      if (Sound.instance)
        Sound.instance.PlayEnemyFlyer01ShotSound();
    }
  }

  public enum EnemyState
  {
    Moving,
    Attacking,
    Dying
  }
}
