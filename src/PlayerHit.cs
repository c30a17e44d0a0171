/*
 * Plain data holder for one hit: damage values, owning player, attack type and direction.
 */
using UnityEngine;

public class PlayerHit {

    public enum AttackType {Bullet, Explosion, Special}

    public bool dealDamageWhenInactive;
    public float damage;
    public float drainHealthPercent;
    public Player.PlayerNumber playerNumber;
    public AttackType attackType;
    public Vector2 direction;
}
