/*
 * Enemy type that reuses all EnemyAxeThrower behaviour without adding anything.
 */
using UnityEngine;

public class EnemyMonkey : EnemyAxeThrower
{

}
