/*
 * Static helpers shared across the game: tolerance comparisons for floats and vectors, a
 * percent-based random roll, an in-place list shuffle, and pixel snapping through PixelArtUtils.
 * Others copy one string onto a text mesh and its shadow meshes, or play sounds only when the
 * global sound volume is nonzero and no screen fade is running. Only Shuffle keeps state, a random
 * generator shared by all its calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Returns where v sits between a and b as a fraction, e.g. a=2, b=6, v=3 gives 1/4 = 0.25;
    /// values outside the range give results below 0 or above 1, and a equal to b divides by zero,
    /// giving infinity or NaN rather than an exception.
    /// </summary>
    public static float InvLerp(float a, float b, float v)
    {
        return (v - a) / (b - a);
    }

    public static void SetTextValue(List<TextMesh> textMeshShadows, string text)
    {
        foreach (TextMesh textMeshShadow in textMeshShadows)
        {
            if (textMeshShadow)
            {
                textMeshShadow.text = text;
            }
        }
    }

    /// <summary>
    /// Unlike the list-only overload, nothing is written when the main text mesh is missing, not
    /// even to the shadows.
    /// </summary>
    public static void SetTextValue(TextMesh textMesh, List<TextMesh> textMeshShadows, string text)
    {
        if (textMesh)
        {
            textMesh.text = text;
            foreach (TextMesh textMeshShadow in textMeshShadows)
            {
                if (textMeshShadow)
                {
                    textMeshShadow.text = text;
                }
            }
        }
    }

    /// <summary>
    /// Takes a chance on a 0 to 100 scale, e.g. 25 becomes 0.25 and succeeds when Random.value is
    /// at most 0.25; 100 or more always succeeds.
    /// </summary>
    public static bool GetChance(float percent)
    {
        percent /= 100;
        if (UnityEngine.Random.value <= percent)
        {
            return true;
        }
        return false;
    }

    public static void SetSpriteRendererSortingOrder(GameObject spriteRendererHolder, int sortingOrder)
    {
        SpriteRenderer spriteRenderer = spriteRendererHolder.GetComponent<SpriteRenderer>();
        if (spriteRenderer)
        {
            spriteRenderer.sortingOrder = sortingOrder;
        }
    }

    /// <summary>
    /// Compares each axis with an inclusive bound, so a difference exactly equal to tolerance still
    /// counts as equal, whereas FloatIsAlmostEqual uses a strict bound.
    /// </summary>
    public static bool Vector2IsAlmostEqual(Vector2 vector1, Vector2 vector2, float tolerance)
    {
        bool almostEqual = true;
        if (Mathf.Abs(vector1.x - vector2.x) > tolerance)
        {
            almostEqual = false;
        }
        if (Mathf.Abs(vector1.y - vector2.y) > tolerance)
        {
            almostEqual = false;
        }
        return almostEqual;
    }

    public static bool Vector3IsAlmostEqual(Vector3 vector1, Vector3 vector2, float tolerance)
    {
        bool almostEqual = true;
        if (Mathf.Abs(vector1.x - vector2.x) > tolerance)
        {
            almostEqual = false;
        }
        if (Mathf.Abs(vector1.y - vector2.y) > tolerance)
        {
            almostEqual = false;
        }
        if (Mathf.Abs(vector1.z - vector2.z) > tolerance)
        {
            almostEqual = false;
        }
        return almostEqual;
    }

    public static bool FloatIsAlmostEqual(float a, float b, float tolerance)
    {
        return Mathf.Abs(a - b) < tolerance;
    }

    private static System.Random rng = new System.Random();  

    /// <summary>
    /// Fisher–Yates shuffle in place, walking from the last index down and swapping each slot with
    /// a random index at or below it; lists with fewer than two items are left untouched.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)  
    {  
    	int n = list.Count;  
    	while (n > 1) {  
    		n--;  
    		int k = rng.Next(n + 1);  
    		T value = list[k];  
    		list[k] = list[n];  
    		list[n] = value;  
    	}  
    }

    public static Vector2 SnapPixelVector2(Vector2 vector2)
    {
        vector2.x = PixelArtUtils.NearestPoint(vector2.x);
        vector2.y = PixelArtUtils.NearestPoint(vector2.y);
        return vector2;
    }

    public static Vector3 SnapPixelVector3(Vector3 vector3)
    {
        vector3.x = PixelArtUtils.NearestPoint(vector3.x);
        vector3.y = PixelArtUtils.NearestPoint(vector3.y);
        vector3.z = PixelArtUtils.NearestPoint(vector3.z);
        return vector3;
    }
    
    /// <summary>
    /// The flag only lifts the fade check; zero master volume, a missing source or a disabled
    /// source still block playback.
    /// </summary>
    public static void PlayAudioSource(AudioSource audioSource, bool playEvenWhenTheScreenIsFading = false)
    {
        if (Globals.soundsMasterVolume == 0)
        {
            return;
        }
        if (!audioSource)
        {
            return;
        }
        if (!audioSource.enabled)
        {
            return;
        }
        if (!playEvenWhenTheScreenIsFading && Globals.fading)
        {
            return;
        }
        audioSource.Play();
    }

    /// <summary>
    /// Always blocked during a fade, and the random pitch (e.g. variation 0.1 gives a pitch between
    /// 0.9 and 1.1) stays on the source, so later plays through the other overload keep it.
    /// </summary>
    public static void PlayAudioSource(AudioSource audioSource, float pitchVariation)
    {
        if (Globals.soundsMasterVolume == 0)
        {
            return;
        }
        if (!audioSource)
        {
            return;
        }
        if (!audioSource.enabled)
        {
            return;
        }
        if (Globals.fading)
        {
            return;
        }
        // オーディオソースのピッチを少しだけ変更する (ランダム)。
        pitchVariation = UnityEngine.Random.Range(-pitchVariation, pitchVariation);
        audioSource.pitch = 1 + pitchVariation;
        // オーディオソースを再生する。
        audioSource.Play();
    }
}
