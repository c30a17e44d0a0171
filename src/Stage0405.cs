/*
 * Picks a spawn point on solid ground ahead of the camera. The start x is snapped to whole units
 * 13 units right of the camera and moved half a unit to a tile centre. From there, 11-unit
 * downward rays start at y -5, stepping one unit left up to 16 times. The first hit on a collider
 * not tagged Destructible or Trap is returned; if none is found, the result is (0,0).
 */
using UnityEngine;

public class Stage0405 : MonoBehaviour {

    public static Stage0405 instance;

    private float rayDistance = 11.0f;

    private Vector2 rayOriginLeft;
    private Vector2 rayOriginRight;


    void Awake()
    {
        instance = this;
    }

    public Vector2 GetSpawnPosition()
    {
        float x = PixelArtUtils.NearestPoint(CameraFollow.instance.transform.position.x + 13.0f, 1.0f) + 0.5f;
        Vector2 spawnPosition = Vector2.zero;
        Vector2 rayOrigin = new Vector2(x, rayDistance - 16.0f);
        for (int i = 0; i < 16; i++)
        {
            // The step comes before the cast, so the first column tested is one unit left of the
            // computed x.
            rayOrigin.x -= 1.0f;

            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.down, rayDistance, LayerMask.GetMask("Destructible") + LayerMask.GetMask("Ground") + LayerMask.GetMask("Trap"));
            if (!hit || hit.collider.CompareTag("Destructible") || hit.collider.CompareTag("Trap"))
                Debug.DrawRay(rayOrigin, Vector2.down * hit.distance, Color.red);
            else
            {
                Debug.DrawRay(rayOrigin, Vector2.down * hit.distance, Color.green);
                return hit.point;
            }
        }

        return spawnPosition;
    }
}
