using UnityEngine;

/// <summary>
/// Sits beside a TextMesh to tell how many characters fit in one of its rows.
/// </summary>
public class TextMeshController : MonoBehaviour
{
    public int maxCharCountPerRow = 32;

    /// <summary>
    /// Breaks text into rows of at most maxCharCountPerRow characters, at the spaces between
    /// words; a word longer than a row gets a row of its own.
    /// </summary>
    public static string ResolveTextSize(string text, int maxCharCountPerRow)
    {
        string resolvedText = "";
        string row = "";

        foreach (string word in text.Split(' '))
        {
            if (row.Length > 0 && row.Length + 1 + word.Length > maxCharCountPerRow)
            {
                resolvedText += row + "\n";
                row = word;
            }
            else
            {
                row = row.Length > 0 ? row + " " + word : word;
            }
        }

        return resolvedText + row;
    }
}
