using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hidden place covered by sprites. A player inside makes the cover fade out; it fades back in
/// only when the last player has left.
/// </summary>
public class Secret : MonoBehaviour
{
    public enum State { FadingIn, FadingOut }

    [Header("Fade Settings")]
    public State state = State.FadingIn;
    public float fadeSpeed = 4f;
    private float alpha = 1f;
    private List<Player> players = new List<Player>();
    private SpriteRenderer[] spriteRenderers;

    void Start()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
    }

    void Update()
    {
        alpha = Mathf.MoveTowards(alpha, state == State.FadingOut ? 0f : 1f, fadeSpeed * Time.deltaTime);

        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            Color color = spriteRenderer.color;
            color.a = alpha;
            spriteRenderer.color = color;
        }
    }

    void AddPlayer(Player player)
    {
        players.Add(player);
    }

    void RemovePlayer(Player player)
    {
        players.Remove(player);
    }

    void SetState(State newState)
    {
        // With the other player still inside, the cover stays open.
        if (newState == State.FadingIn && players.Count > 0)
            return;

        state = newState;
    }
}
