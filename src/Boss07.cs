using UnityEngine;

/// <summary>
/// The last boss. Stage0706 enables it and hands it the boss health bar, which shows its health.
/// </summary>
public class Boss07 : Enemy
{
    [Header("Boss Settings")]
    public HealthBar healthBar;

    public override void Start()
    {
        base.Start();

        if (healthBar)
        {
            healthBar.enabled = true;
            healthBar.SetHealth(healthCount / maxHealthCount);
            healthBar.Show();
        }
    }

    public override void Hit(PlayerHit playerHit)
    {
        base.Hit(playerHit);

        if (healthBar)
        {
            healthBar.SetHealth(healthCount / maxHealthCount);
        }
    }

    public override void Die(EnemyDeathArgs enemyDeathArgs, Player.PlayerNumber playerNumber)
    {
        base.Die(enemyDeathArgs, playerNumber);

        if (healthBar)
        {
            healthBar.Hide(1f);
        }
    }
}
