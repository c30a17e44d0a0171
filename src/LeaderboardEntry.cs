/*
 * Fills one leaderboard row. It tints the background by game mode, sets each player's portrait and
 * palette from the details array, and formats rank and score with zero padding. data is read as
 * pairs: the first value of each pair is a 1-based index into portraitSprites, and both values go
 * to ColorScheme.SwapColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderboardEntry : MonoBehaviour
{
    [Header("Character Portrait Settings")]
    public SpriteRenderer portraitPlayer01Renderer;
    public SpriteRenderer portraitPlayer02Renderer;
    public ColorSwap portraitPlayer01ColorSwap;
    public ColorSwap portraitPlayer02ColorSwap;
    public List<Sprite> portraitSprites;

    [Header("Leaderboard Data")]
    public TextMesh textRank;
    public TextMesh textPlayer;
    public TextMesh textScore;

    [Header("Color Settings")]
    public SpriteRenderer spriteRenderer;
    public Color normalColor;
    public Color hardcoreColor;

    public void SetLeaderboardEntry(GameController.GameMode gameMode, int rank, string player, int score, int[] data)
    {
        if (spriteRenderer)
        {
            if (gameMode == GameController.GameMode.Normal)
            {
                spriteRenderer.color = normalColor;
            }
            else if (gameMode == GameController.GameMode.Hardcore)
            {
                spriteRenderer.color = hardcoreColor;
            }
        }

        portraitPlayer01Renderer.sprite = portraitSprites[data[0] - 1];
        ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, data[0], data[1], portraitPlayer01ColorSwap);

        // The second portrait is set only when data has exactly four values. A two-value array
        // leaves player two's portrait unchanged.
        if (data.Length == 4)
        {
            portraitPlayer02Renderer.sprite = portraitSprites[data[2] - 1];
            ColorScheme.instance.SwapColor(ColorScheme.ColorSwapTableType.Player, data[2], data[3], portraitPlayer02ColorSwap);
        }

        // Fixed-width padding: rank 3 shows as 03, and score 1250 shows as 00001250.
        textRank.text = rank.ToString("00");
        textPlayer.text = player;
        textScore.text = score.ToString("00000000");
    }
}
