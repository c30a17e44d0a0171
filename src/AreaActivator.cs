using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An area whose enemies wait until a player enters it. Enemies register with "AddEnemy" when they
/// touch it; while the area is inactive their animators and ping-pongs are stopped (Enemy stops
/// their moving and attacking itself), and the first player inside starts them all.
/// </summary>
public class AreaActivator : MonoBehaviour
{
    [Header("Area Settings")]
    public bool isActive;
    private List<Enemy> enemies = new List<Enemy>();

    void AddEnemy(Enemy enemy)
    {
        enemies.Add(enemy);

        if (!isActive)
        {
            SetEnemyScriptsEnabled(enemy, false);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!isActive && collision.CompareTag("Player"))
        {
            isActive = true;

            // Enemies destroyed meanwhile read as null and are skipped.
            foreach (Enemy enemy in enemies)
            {
                if (enemy)
                {
                    enemy.canMove = true;
                    enemy.canAttack = true;
                    SetEnemyScriptsEnabled(enemy, true);
                }
            }
        }
    }

    void SetEnemyScriptsEnabled(Enemy enemy, bool value)
    {
        foreach (Animator animator in enemy.animators)
            animator.enabled = value;
        foreach (MyAnimator myAnimator in enemy.myAnimators)
            myAnimator.enabled = value;
        foreach (PingPong pingPong in enemy.pingPongs)
            pingPong.enabled = value;
    }
}
