/*
 * A fish that patrols between two points set patrolDistance to the left and right of its start. At
 * intervals it casts a ray toward the nearest player. A hit on a Player starts a chase, a hit on
 * anything else sends it back to patrol, and a miss changes nothing. A water trigger forces patrol
 * and starts a two-second cooldown. It faces the way it moved on the previous frame.
 */
using UnityEngine;

public class EnemyFish : Enemy
{
  [Header("Patrol State Settings")]
  public State state = State.Patrol;
  public float patrolDistance = 4;
  public float moveSpeedPatrol = 0;
  private Vector3 patrolPosition1 = Vector3.zero;
  private Vector3 patrolPosition2 = Vector3.zero;
  private Vector3 patrolTargetPosition = Vector3.zero;
  [Header("Patrol State Raycast Settings")]
  public LayerMask raycastMask = default;
  public float raycastDistance = 0;
  public float timeBetweenRaycasts = 0;
  private float timeForNextRaycast = 0;
  [Header("Attack State Settings")]
  public float moveSpeedAttack = 0;
  private Player targetPlayer = null;
  private float cooldownTimer = 0;
  private Animator animator = null;
  private bool playerAlive = false;
  private Vector3 moveAmount = Vector3.zero;
  private Vector3 positionOld = Vector3.zero;

  override public void Start()
  {
    base.Start();

    animator = spriteRenderer.GetComponent<Animator>();
    // The random extra delay of up to one second staggers the first rays of fish that spawn
    // together.
    timeForNextRaycast = Time.time + timeBetweenRaycasts + Random.Range(0f, 1f);
    patrolPosition1 = transform.position + Vector3.left * patrolDistance;
    patrolPosition2 = transform.position + Vector3.right * patrolDistance;
    // The first patrol direction is picked at random.
    patrolTargetPosition = Utils.GetChance(50) ? patrolPosition1 : patrolPosition2;
  }

  void Update()
  {
    if (canMove)
    {
      // Measured before this frame's move, so facing follows last frame's movement. Mathf.Sign
      // returns 1 for zero, so when it stands still its x scale is positive.
      moveAmount = transform.position - positionOld;
      positionOld = transform.position;

      if (state == State.Patrol)
      {
        transform.position = Vector3.MoveTowards(transform.position, patrolTargetPosition, moveSpeedPatrol * Time.deltaTime);

        // Exact equality works here because MoveTowards lands exactly on the target once it is
        // within one step.
        if (transform.position == patrolTargetPosition)
          patrolTargetPosition = (patrolTargetPosition == patrolPosition1) ? patrolPosition2 : patrolPosition1;
      }
      else if (state == State.Attack)
      {
        // It chases a point one unit above the player and holds still while that player is
        // recovering.
        if (targetPlayer && !targetPlayer.recovering)
          transform.position = Vector3.MoveTowards(transform.position, targetPlayer.transform.position + Vector3.up, moveSpeedAttack * Time.deltaTime);
      }

      transform.localScale = new Vector3(Mathf.Sign(moveAmount.x), transform.localScale.y, transform.localScale.z);

      if (canAttack && Time.time >= timeForNextRaycast)
      {
        // The Activator trigger resets the schedule to now, so the next frame casts at once.
        timeForNextRaycast += timeBetweenRaycasts;
        RaycastHit2D raycastHit2D = Physics2D.Raycast(transform.position, (Player.GetNearestPlayerPosition(transform.position, ref playerAlive) + Vector3.up - transform.position).normalized, raycastDistance, raycastMask);

        if (raycastHit2D)
        {
          if (raycastHit2D.collider.CompareTag("Player"))
          {
            // An attack may start only while cooldownTimer is negative. The timer falls every
            // frame, and a water trigger sets it to 2 seconds.
            if (cooldownTimer < 0)
            {
              state = State.Attack;
              // Scales the animation by the speed ratio; for example, attack 6 over patrol 2 plays
              // it three times faster.
              animator.speed = moveSpeedAttack / moveSpeedPatrol;
              targetPlayer = raycastHit2D.collider.GetComponent<Player>();
            }
          }
          else
          {
            // Something other than a Player blocked the ray, so the chase ends.
            state = State.Patrol;
            animator.speed = 1f;

            if (targetPlayer)
              targetPlayer = null;
          }
        }
      }

      // cooldownTimer starts at 0, so the first attack can only begin after it has fallen below
      // zero.
      cooldownTimer -= Time.deltaTime;
    }
  }

  override public void OnTriggerEnter2D(Collider2D collision)
  {
    base.OnTriggerEnter2D(collision);

    if (collision.CompareTag("Activator"))
    {
      if (canAttack)
        timeForNextRaycast = Time.time;
    }
    else if (collision.CompareTag("Water Trigger"))
    {
      state = State.Patrol;
      animator.speed = 1f;
      targetPlayer = null;
      cooldownTimer = 2;
    }
  }

  public enum State
  {
    Patrol,
    Attack
  }
}
