using Steamworks;
using Steamworks.Data;
using UnityEngine;

/// <summary>
/// Starts the Steam client and sends it the game's achievements and leaderboard scores. Lives from
/// the first scene on; initialized tells whether Steam answered.
/// </summary>
public class FacepunchSteamworks : MonoBehaviour
{
    public static FacepunchSteamworks instance;
    public static bool initialized;
    // True while the Steam overlay covers the game; menus and pausing wait for it to close.
    public static bool overlayActive;

    [Header("Steam Settings")]
    public uint appId = 480;

    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        SteamClient.Init(appId);
        initialized = SteamClient.IsValid;

        SteamFriends.OnGameOverlayActivated += OnGameOverlayActivated;
    }

    void Update()
    {
        if (initialized)
        {
            SteamClient.RunCallbacks();
        }
    }

    void OnDestroy()
    {
        if (instance == this && initialized)
        {
            SteamFriends.OnGameOverlayActivated -= OnGameOverlayActivated;
            SteamClient.Shutdown();
            initialized = false;
        }
    }

    private void OnGameOverlayActivated(bool active)
    {
        overlayActive = active;
    }

    public void TriggerAchievement(string id)
    {
        new Achievement(id).Trigger();
        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Finds the leaderboard, then submits the score with its details; Steam keeps the best one.
    /// </summary>
    public async void SubmitScore(string leaderboardId, int score, int[] details)
    {
        if (!initialized)
        {
            return;
        }

        Leaderboard? leaderboard = await SteamUserStats.FindLeaderboardAsync(leaderboardId);
        if (leaderboard.HasValue)
        {
            await leaderboard.Value.SubmitScoreAsync(score, details);
        }
    }
}
