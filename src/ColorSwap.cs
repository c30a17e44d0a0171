using System.Collections.Generic;
using UnityEngine;

public class ColorSwap : MonoBehaviour
{
    // The texture containing the colors being used to recolor a sprite
    private Texture2D mColorSwapTex;
    // The current colors used to replace the r,g,b of the displaying sprite
    private Color[] mSpriteColors;
    
    public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    public List<ColorSwapTable> colorSwapTables = new List<ColorSwapTable>();

    public void ApplyColors()
    {
        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            // One swap texture is built per renderer; the cached fields point at the newest one,
            // and SwapDemoColors fills it right away.
            InitColorSwapTex(spriteRenderer);
            SwapDemoColors();
        }
    }

    private void InitColorSwapTex(SpriteRenderer spriteRenderer)
    {
        //create 1 dimensional texture for and assign to shader (this will store all the color data for swaps)
        Texture2D colorSwapTex = new Texture2D(256, 1, TextureFormat.ARGB32, false, false);
        colorSwapTex.filterMode = FilterMode.Point;

        //init texture as only alpha channel and assign to material
        for (int i = 0; i < colorSwapTex.width; ++i)
            colorSwapTex.SetPixel(i, 0, new Color(0, 0, 0, 0));
        colorSwapTex.Apply();
        // Reading material creates a per-renderer material instance, so each sprite keeps its own
        // swap texture.
        spriteRenderer.material.SetTexture("_SwapTex", colorSwapTex);

        //new ref to raw texture
        mSpriteColors = new Color[colorSwapTex.width];
        mColorSwapTex = colorSwapTex;
    }

    public void SwapDemoColors()
    {
        foreach (ColorSwapTable colorSwapTable in colorSwapTables)
        {
            // redAmount is the pixel index and must be in 0..255, or the array write throws.
            SwapColor(colorSwapTable.redAmount, colorSwapTable.swapColor);
        }
        
        // SetPixel changes are only sent to the GPU by Apply, so this happens once after all
        // swaps.
        mColorSwapTex.Apply();
    }

    public void SwapColor(int index, Color color)
    {
        //updates cached array and texture with given color at given pixel
        mSpriteColors[index] = color;
        mColorSwapTex.SetPixel(index, 0, color);
    }
}

[System.Serializable]
public class ColorSwapTable
{
    public int redAmount;
    public Color swapColor;
}
