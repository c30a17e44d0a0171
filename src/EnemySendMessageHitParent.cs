/*
 * Relays Hit calls on a child object to its parent's Hit receivers.
 */
using UnityEngine;

public class EnemySendMessageHitParent : MonoBehaviour
{
    public void Hit(PlayerHit playerHit)
    {
        transform.parent.SendMessage("Hit", playerHit, SendMessageOptions.DontRequireReceiver);
    }
}
