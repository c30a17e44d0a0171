using UnityEngine;

/// <summary>
/// One extra ray a bullet casts beside its main one: the offset of its origin from the bullet and
/// the layers it can hit.
/// </summary>
[System.Serializable]
public class BulletExtraRaycast
{
    public Vector2 originPositionOffset;
    public LayerMask extraRaycastCollisionsMask;
}
