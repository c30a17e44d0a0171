using UnityEngine;

/// <summary>
/// A pickup. The player reads its type and amount when touching its trigger, then calls Destroy.
/// </summary>
public class Collectable : MonoBehaviour
{
    public enum CollectableType
    {
        Health,
        ExtraLife,
        BulletType02,
        BulletType03,
        BulletType04,
        BulletType05,
        PlayerSubWeapon,
        CarSubWeapon
    }

    [Header("Collectable Settings")]
    public CollectableType collectableType;
    public float collectableAmount = 1f;
    public int scoreBonus;
    public bool blinkHealthBarWhenCollecting;

    /// <summary>
    /// Where the pickup was spawned; extra lives are remembered by this position.
    /// </summary>
    [HideInInspector]
    public Vector2 startPosition;

    void Start()
    {
        startPosition = transform.position;
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
