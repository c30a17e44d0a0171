/// <summary>
/// A player's stats as they carry from scene to scene in GameController. A record that is not
/// initialized is filled from the player's own defaults when the player starts.
/// </summary>
public class PlayerStats
{
    public Player.PlayerNumber playerNumber;
    public bool isInitialized;

    public int score;
    public int continueCount;
    public int maxContinueCount;
    public int lifeCount;
    public int maxLifeCount;
    public float healthCount;
    public float maxHealthCount;

    public PlayerBullet.BulletType bulletType;
    public int bulletType02Amount;
    public int bulletType03Amount;
    public int bulletType04Amount;
    public int bulletType05Amount;
    public int playerSubWeaponAmount;
    public int carSubWeaponAmount;

    public PlayerStats()
    {
    }

    /// <summary>
    /// A fresh record for a new run: the player spawns while lifeCount is above zero.
    /// </summary>
    public PlayerStats(int lifeCount)
    {
        this.lifeCount = lifeCount;
    }
}
