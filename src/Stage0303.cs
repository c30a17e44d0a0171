/*
 * Finds a respawn point for a player next to a moving platform. Each entry in
 * spawnLocationsPositionX is an x offset from the platform. GetSpawnPosition tries the offsets
 * from the left for player one and from the right for player two. It first looks for an offset
 * with open space above the platform, then for one with ground under a point 12 units up. If
 * neither search succeeds, it falls back to 4 units beside the platform.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage0303 : MonoBehaviour {

    public static Stage0303 instance;

    public PlatformController platformController;

    /// <summary>
    /// The offsets are added to the platform's current x, so the spawn points move with the
    /// platform.
    /// </summary>
    public List<float> spawnLocationsPositionX = new List<float>();
    /// <summary>
    /// The bottom pass needs this much free space straight up from the platform.
    /// </summary>
    private float rayDistanceBottom = 8.0f;
    /// <summary>
    /// This value both raises the top pass's ray origin and sets that ray's length.
    /// </summary>
    private float rayDistanceTop = 12.0f;

    private Vector2 rayOriginLeft;
    private Vector2 rayOriginRight;

    private enum RayVerticalOrigin { Bottom, Top };

    void Awake()
    {
        instance = this;

    }

    public Vector2 GetSpawnPosition(Player.PlayerNumber playerNumber)
    {
        Vector2 spawnPosition = Vector2.zero;

        if (playerNumber == Player.PlayerNumber.One)
        {
            for (int i = 0; i < spawnLocationsPositionX.Count; i++)
            {
                spawnPosition = CastRays(i, RayVerticalOrigin.Bottom);
                // CastRays returns (-1,-1) for a failed offset, so that exact point can never be
                // returned as a spawn.
                if (spawnPosition != new Vector2(-1.0f, -1.0f))
                    return spawnPosition;
            }

            for (int i = 0; i < spawnLocationsPositionX.Count; i++)
            {
                spawnPosition = CastRays(i, RayVerticalOrigin.Top);
                if (spawnPosition != new Vector2(-1.0f, -1.0f))
                    return spawnPosition;
            }

            return new Vector2(platformController.transform.position.x - 4.0f, platformController.transform.position.y);
        }
        else if (playerNumber == Player.PlayerNumber.Two)
        {
            for (int i = spawnLocationsPositionX.Count - 1; i >= 0; i--)
            {
                spawnPosition = CastRays(i, RayVerticalOrigin.Bottom);
                if (spawnPosition != new Vector2(-1.0f, -1.0f))
                    return spawnPosition;
            }

            for (int i = spawnLocationsPositionX.Count - 1; i >= 0; i--)
            {
                spawnPosition = CastRays(i, RayVerticalOrigin.Top);
                if (spawnPosition != new Vector2(-1.0f, -1.0f))
                    return spawnPosition;
            }

            return new Vector2(platformController.transform.position.x + 4.0f, platformController.transform.position.y);
        }
        else
        {
            // Any other player number, such as Both, gets the platform's own position.
            return platformController.transform.position;
        }
    }

    private Vector2 CastRays(int positionIndex, RayVerticalOrigin rayVerticalOrigin)
    {
        // Two rays set 0.4375 units to each side of the offset test a body width of 0.875 units.
        rayOriginLeft = new Vector2(platformController.transform.position.x + spawnLocationsPositionX[positionIndex] - 0.4375f, platformController.transform.position.y + (rayVerticalOrigin == RayVerticalOrigin.Bottom ? 0.0f : rayDistanceTop));
        rayOriginRight = new Vector2(platformController.transform.position.x + spawnLocationsPositionX[positionIndex] + 0.4375f, platformController.transform.position.y + (rayVerticalOrigin == RayVerticalOrigin.Bottom ? 0.0f : rayDistanceTop));

        // Adding the two masks gives the same result as OR-ing them, because the layers are
        // distinct bits.
        RaycastHit2D hitLeft = Physics2D.Raycast(rayOriginLeft, rayVerticalOrigin == RayVerticalOrigin.Bottom ? Vector2.up : Vector2.down, rayVerticalOrigin == RayVerticalOrigin.Bottom ? rayDistanceBottom : rayDistanceTop, LayerMask.GetMask("Destructible") + LayerMask.GetMask("Ground"));
        RaycastHit2D hitRight = Physics2D.Raycast(rayOriginRight, rayVerticalOrigin == RayVerticalOrigin.Bottom ? Vector2.up : Vector2.down, rayVerticalOrigin == RayVerticalOrigin.Bottom ? rayDistanceBottom : rayDistanceTop, LayerMask.GetMask("Destructible") + LayerMask.GetMask("Ground"));

        if (rayVerticalOrigin == RayVerticalOrigin.Bottom)
        {
            // The bottom pass succeeds only when neither 8-unit upward ray hits anything. It then
            // returns the offset at the platform's height.
            if (!hitLeft && !hitRight)
                return new Vector2(platformController.transform.position.x + spawnLocationsPositionX[positionIndex], platformController.transform.position.y);
        }
        else if (rayVerticalOrigin == RayVerticalOrigin.Top)
        {
            // The top pass needs both downward rays to hit, and the spawn y comes from the left
            // ray's hit. Example: with the platform at y 0 and ground at y 5, the rays start at y
            // 12, hit at y 5, and the result is (x + offset, 5).
            if (hitLeft && hitRight)
                return new Vector2(platformController.transform.position.x + spawnLocationsPositionX[positionIndex], hitLeft.point.y);
        }

        return new Vector2(-1.0f, -1.0f);
    }
}
