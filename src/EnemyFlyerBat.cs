/*
 * A bat that cycles through Idle, Blink and Attack. While Idle it wanders between random points
 * with x from 0 to 12.22 and y from -6 to 6. After movesBeforeAttack arrivals it flashes solid red
 * blinksBeforeAttack times. It then dashes to where the nearest player was, with a sprite trail
 * and an attack sound, before returning to Idle.
 */
using UnityEngine;

public class EnemyFlyerBat : Enemy
{
  [Header("Enemy - Flyer Bat Settings")]
  public EnemyState enemyState = EnemyState.Idle;
  [Header("Attack Settings")]
  public int movesBeforeAttack = 3;
  private int movesLeftBeforeAttack;
  public Vector3 targetPositionOffset = new Vector3(0, 0, 0);
  [Header("Blink Settings")]
  public Material solidRed = null;
  public float timeBetweenBlinks = 0.2f;
  private float timeForNextBlink = 0;
  public int blinksBeforeAttack = 3;
  private int blinksLeftBeforeAttack;
  [Header("Renderer Settings")]
  public Animator animator = null;
  public SpriteTrailStandAlone spriteTrail = null;
  [Header("Audio Sources")]
  public AudioSource audioSourceAttackSound = null;
  private float timeBetweenTargetPositionCalculations = .5f;
  private float timeForNextTargetPositionCalculation = 0f;
  private bool playerAlive = false;
  private Vector3 localScale = new Vector3();
  private Vector3 targetPosition = new Vector3();
  private Vector3 velocity = new Vector3();

  override public void Start()
  {
    base.Start();

    localScale = transform.localScale;
    movesLeftBeforeAttack = movesBeforeAttack;
    blinksLeftBeforeAttack = blinksBeforeAttack;

    timeForNextTargetPositionCalculation = timeBetweenTargetPositionCalculations;
    // Only this first target is mirrored to the negative side when the bat spawns at negative x.
    targetPosition = new Vector3(Random.Range(0f, 12.222222f), Random.Range(-6f, 6f), 0);

    if (transform.position.x < 0)
      targetPosition.x *= -1;

    SetLocalScale();
  }

  private void Update()
  {
    if (enemyState == EnemyState.Idle)
    {
      if (Utils.Vector3IsAlmostEqual(transform.position, targetPosition, PixelArtUtils.pixelSize * 4f))
      {
        if (timeForNextTargetPositionCalculation > 0)
          timeForNextTargetPositionCalculation -= Time.deltaTime;
        else
        {
          // Each arrival counts after a half-second pause. With a count of 3, the third arrival
          // starts the blink after two more wander targets.
          movesLeftBeforeAttack--;
          timeForNextTargetPositionCalculation = timeBetweenTargetPositionCalculations;

          if (movesLeftBeforeAttack == 0)
          {
            blinksLeftBeforeAttack = blinksBeforeAttack;
            enemyState = EnemyState.Blink;
            
            return;
          }
          else
          {
            targetPosition = new Vector3(Random.Range(0f, 12.222222f), Random.Range(-6f, 6f), 0);

            SetLocalScale();
          }
        }
      }
      else
        transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, .5f, 8);
    }
    else if (enemyState == EnemyState.Blink)
    {
      if (blinksLeftBeforeAttack > 0)
      {
        if (timeForNextBlink > 0)
          timeForNextBlink -= Time.deltaTime;
        else
        {
          timeForNextBlink += timeBetweenBlinks;

          // One blink takes two ticks, red and then back to default. The counter drops only on the
          // return, so three blinks at 0.2 seconds take six ticks, about 1.2 seconds. This relies
          // on the renderer holding the very defaultMaterial instance.
          if (spriteRenderer.material == defaultMaterial)
            spriteRenderer.material = solidRed;
          else
          {
            blinksLeftBeforeAttack--;
            spriteRenderer.material = defaultMaterial;

            if (blinksLeftBeforeAttack == 0)
            {
              // The target is taken once, so the dash goes to where the player was rather than
              // tracking them.
              targetPosition = Player.GetNearestPlayerPosition(transform.position, ref playerAlive) + targetPositionOffset;

              localScale.x = targetPosition.x < transform.position.x ? -1 : 1;
              transform.localScale = localScale;

              enemyState = EnemyState.Attack;
              animator.speed = 2;
              spriteTrail.ActivateTrail();
              Utils.PlayAudioSource(audioSourceAttackSound);
            }
          }
        }
      }
    }
    else if (enemyState == EnemyState.Attack)
    {
      if (Utils.Vector3IsAlmostEqual(transform.position, targetPosition, PixelArtUtils.pixelSize * 4f))
      {
        // The move counter is refilled so the next Idle phase runs its full number of wanders.
        movesLeftBeforeAttack = movesBeforeAttack;
        enemyState = EnemyState.Idle;
        animator.speed = 1;
        spriteTrail.DeactivateTrail();
      }
      else
        transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, .2f);
    }
  }

  private void SetLocalScale()
  {
    // Turns the bat toward its current target before it moves.
    localScale.x = targetPosition.x < transform.position.x ? -1 : 1;
    transform.localScale = localScale;
  }

  public enum EnemyState
  {
    Idle,
    Blink,
    Attack
  }
}
