/*
 * Holds how an enemy died and whether its score counts and its object is destroyed.
 */
using UnityEngine;

public class EnemyDeathArgs
{
  public EnemyDeathType enemyDeathType;
  public bool countScore;
  public bool destroyGameObject;
  
  public enum EnemyDeathType
  {
    Normal,
    Fall
  }
}
