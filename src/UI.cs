using UnityEngine;

/// <summary>
/// Plain data for the user interface.
/// </summary>
public static class UI
{
    /// <summary>
    /// A message waiting in UserInterface's list to be shown for lifetime seconds at position.
    /// </summary>
    public class Notification
    {
        public string message;
        public float lifetime;
        public Vector3 position;
    }
}
