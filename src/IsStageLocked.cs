/*
 * On start, removes this object if its stage is unlocked, otherwise greys its sprite. stage is a
 * 1-based index into Globals.levels, and nothing happens when that list is empty.
 */
using UnityEngine;

public class IsStageLocked : MonoBehaviour
{
    public int stage;
    public SpriteRenderer spriteRenderer;

    void Start()
    {
        if (Globals.levels.Count > 0)
        {
            if (Globals.levels[stage - 1].unlocked)
            {
                Destroy(gameObject);
            }
            else
            {
                if (spriteRenderer)
                {
                    spriteRenderer.color = new Color(0.5f, 0.5f, 0.5f);
                }
            }
        }
    }
}
