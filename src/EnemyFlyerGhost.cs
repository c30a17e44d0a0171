/*
 * A ghost that chases the nearest player with MoveTowards, picking a new target and a randomised
 * speed every quarter second. Children get a random offset so they spread around the player. On
 * death a ghost first spawns enemyFlyerGhostSpawnCount copies of its prefab where it stands, then
 * runs the base death.
 */
using UnityEngine;

public class EnemyFlyerGhost : Enemy
{
  [Header("Enemy - Flyer Ghost Settings")]
  public GhostType ghostType = GhostType.Parent;
  public float moveSpeed = 4f;
  private float currentMoveSpeed = 0f;
  public Vector3 targetPositionOffset = new Vector3(0, 0, 0);
  [Header("Die Settings")]
  public EnemyFlyerGhost enemyFlyerGhostPrefab = null;
  public int enemyFlyerGhostSpawnCount = 0;
  private float timeBetweenTargetCalculation = 0.25f;
  private float timeForNextTargetCalculation = 0;
  private bool playerAlive = false;
  private Vector3 localScale = new Vector3();
  private Vector3 targetPosition = new Vector3();

  override public void Start()
  {
    base.Start();

    localScale = transform.localScale;
    // targetPosition is still zero here, so the first facing is toward the world origin.
    SetLocalScale();

    if (ghostType == GhostType.Children)
    {
      // Gives plus or minus 25 percent, so speed 4 becomes 3 to 5. The first Update recalculates
      // at once, though, because its timer starts at zero, which replaces this with plus or minus
      // 20 percent (3.2 to 4.8).
      currentMoveSpeed = moveSpeed + Random.Range(-(moveSpeed * 25 / 100), moveSpeed * 25 / 100);
      // The x offset spans plus or minus 0.5, and the y offset spans plus or minus 1 around the
      // authored y offset.
      targetPositionOffset = new Vector3(Random.Range(-.5f, .5f), Random.Range(-1f, 1f) + targetPositionOffset.y, 0);
    }
  }

  private void Update()
  {
    if (timeForNextTargetCalculation > 0)
      timeForNextTargetCalculation -= Time.deltaTime;
    else
    {
      timeForNextTargetCalculation += timeBetweenTargetCalculation;

      currentMoveSpeed = moveSpeed + Random.Range(-(moveSpeed * 20 / 100), moveSpeed * 20 / 100);
      targetPosition = Player.GetNearestPlayerPosition(transform.position, ref playerAlive);
    }

    // The target is a snapshot up to 0.25 seconds old, so the ghost trails slightly behind a
    // moving player.
    transform.position = Vector3.MoveTowards(transform.position, targetPosition + targetPositionOffset, currentMoveSpeed * Time.deltaTime);
    SetLocalScale();
  }

  private void SetLocalScale()
  {
    localScale.x = targetPosition.x < transform.position.x ? -1 : 1;
    transform.localScale = localScale;
  }

  override public void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
  {
    if (enemyFlyerGhostPrefab)
    {
      // The copies spawn before base.Die runs, all at the dying ghost's position.
      for (int i = 0; i < enemyFlyerGhostSpawnCount; i++)
      {
        Instantiate(enemyFlyerGhostPrefab, transform.position, Quaternion.identity);
      }
    }

    base.Die(enemyDeathArgs, playerNumber);
  }

  public enum GhostType
  {
    Parent,
    Children
  }
}
