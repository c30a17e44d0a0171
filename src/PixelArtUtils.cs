using UnityEngine;

/// <summary>
/// The pixel grid of the art: 16 pixels a unit.
/// </summary>
public static class PixelArtUtils
{
    public static float pixelSize = 1f / 16f;

    /// <summary>
    /// The point of the pixel grid nearest to value.
    /// </summary>
    public static float NearestPoint(float value)
    {
        return NearestPoint(value, pixelSize);
    }

    /// <summary>
    /// The multiple of step nearest to value, e.g. 3.6 with a step of 0.25 gives 3.5.
    /// </summary>
    public static float NearestPoint(float value, float step)
    {
        return Mathf.RoundToInt(value / step) * step;
    }
}
