using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The colour tables of the three characters (1-3) in their five colour schemes (1-5), applied
/// through ColorSwap. The palettes are art: this placeholder gives each character a main colour,
/// lighter for each later scheme, with a darker shade beside it.
/// </summary>
public class ColorScheme : MonoBehaviour
{
    public static ColorScheme instance;

    public enum ColorSwapTableType
    {
        Player,
        Car,
        Portrait
    }

    private static readonly Color[] characterColors =
    {
        new Color(0.2f, 0.4f, 0.9f),
        new Color(0.9f, 0.3f, 0.6f),
        new Color(0.3f, 0.8f, 0.3f)
    };

    void Awake()
    {
        instance = this;
    }

    public List<ColorSwapTable> GetColorSwapTable(ColorSwapTableType swapType, int characterIndex, int colorSchemeIndex)
    {
        Color mainColor = Color.Lerp(characterColors[characterIndex - 1], Color.white, (colorSchemeIndex - 1) * 0.2f);

        // redAmount is the red value (0-255) of the sprite's pixels that take the colour.
        return new List<ColorSwapTable>
        {
            new ColorSwapTable { redAmount = 255, swapColor = mainColor },
            new ColorSwapTable { redAmount = 128, swapColor = Color.Lerp(mainColor, Color.black, 0.5f) }
        };
    }

    public void SwapColor(ColorSwapTableType swapType, int characterIndex, int colorSchemeIndex, ColorSwap colorSwap)
    {
        if (colorSwap)
        {
            colorSwap.colorSwapTables = GetColorSwapTable(swapType, characterIndex, colorSchemeIndex);
            colorSwap.ApplyColors();
        }
    }
}
