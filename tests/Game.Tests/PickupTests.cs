using UnityEngine;
using Xunit;

// Pickups and the grenade's blast, through the game's own Player, PlayerGrenade and Enemy.
public class PickupTests
{
	[Fact]
	public void AmmoPickupRaisesTheAmmoItNamesSelectsThatWeaponAndIsUsedUp()
	{
		Engine.Reset();
		// The HUD holds only what an ammo pickup writes to; it and the player stay inactive, so
		// neither needs the rest of a level to start.
		GameObject hudObject = new GameObject("HUD");
		hudObject.SetActive(false);
		HUDController.instance = hudObject.AddComponent<HUDController>();
		HUDController.instance.player01BulletType02 = new GameObject("Bullet Type 02");
		HUDController.instance.textPlayer01BulletType02Amount = new GameObject("Bullet Type 02 Amount").AddComponent<TextMesh>();
		HUDController.instance.player01Score = new GameObject("Score").AddComponent<TextMesh>();
		GameObject playerObject = new GameObject("Player");
		playerObject.SetActive(false);
		Player player = playerObject.AddComponent<Player>();

		GameObject loot = new GameObject("Loot - Bullet Type 02");
		loot.tag = "Collectable";
		Collectable collectable = loot.AddComponent<Collectable>();
		collectable.collectableType = Collectable.CollectableType.BulletType02;
		collectable.collectableAmount = 50;
		collectable.scoreBonus = 100;

		player.OnTriggerEnter2D(loot.AddComponent<BoxCollider2D>());
		Engine.Step();

		Assert.Equal(50, player.bulletType02Amount);
		Assert.Equal(0, player.bulletType03Amount);
		Assert.Equal(PlayerBullet.BulletType.Type02, player.bulletType);
		Assert.Equal(100, player.score);
		Assert.True(collectable == null);
	}

	static Enemy TargetEnemy(Vector2 position)
	{
		GameObject enemyObject = new GameObject("Enemy");
		enemyObject.tag = "Enemy";
		enemyObject.transform.position = position;
		enemyObject.AddComponent<BoxCollider2D>().size = Vector2.one;
		Enemy enemy = enemyObject.AddComponent<Enemy>();
		enemy.maxHealthCount = 10;
		return enemy;
	}

	[Fact]
	public void GrenadeBlastHurtsAnEnemyInsideItsRadiusOnceAndNoneOutside()
	{
		Engine.Reset();
		GameObject impactPrefab = new GameObject("Explosion Impact");
		impactPrefab.SetActive(false);
		impactPrefab.tag = "Player Grenade Impact";
		impactPrefab.AddComponent<CircleCollider2D>().isTrigger = true;
		impactPrefab.AddComponent<ExplosionImpact>();

		PlayerGrenade grenade = new GameObject("Grenade").AddComponent<PlayerGrenade>();
		grenade.timer = 0.05f;
		grenade.playerNumber = Player.PlayerNumber.One;
		grenade.explosionImpactPrefab = impactPrefab.GetComponent<ExplosionImpact>();
		// A grenade deals 3 in a radius of 2.5: the near enemy's box comes within 1.5 units of it,
		// the far one's within 3.5.
		Enemy near = TargetEnemy(new Vector2(2, 0));
		Enemy far = TargetEnemy(new Vector2(4, 0));

		Engine.Run(0.5f);

		Assert.True(grenade == null);
		Assert.Equal(7f, near.healthCount);
		Assert.Equal(10f, far.healthCount);
	}
}
