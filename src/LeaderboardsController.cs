/*
 * Runs the leaderboard screen: four tables sit side by side, and a singleton slides their
 * container toward the selected one every frame. Left and right wrap an index through 0 to 3 and
 * map it to a LeaderboardType. SwitchLeaderboard maps that type back to the same index and loads
 * the table on first view. Confirm clears and reloads the current table, and cancel fades out to
 * the title screen. leaderboardTables must be ordered like LeaderboardType, since both are
 * addressed by the same index.
 */
using Steamworks;
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardsController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; each LeaderboardTable compares its type with activeLeaderboard before
    /// scrolling.
    /// </summary>
    public static LeaderboardsController instance;
    public LeaderboardTable.LeaderboardType activeLeaderboard;
    public Transform leaderboardsContainer;
    [Range(0, 3)]
    public int containerCurrentPosition;
    /// <summary>
    /// Each index step shifts the container 32 units left, so index 2 targets x = -64.
    /// </summary>
    private Vector3 containerPositionOffset = new Vector3(-32f, 0f, 0f);

    public List<LeaderboardTable> leaderboardTables = new List<LeaderboardTable>();

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Only the first table loads up front, and only when Steam has been initialized; the
        // others wait until they are selected.
        if (FacepunchSteamworks.initialized)
        {
            LoadLeaderboard(0);
        }
    }

    private void Update()
    {
        // Frame-rate-dependent easing: each frame covers 8 × deltaTime of the remaining distance,
        // about 13% at 60 fps.
        leaderboardsContainer.position = Vector3.Lerp(leaderboardsContainer.position, containerPositionOffset * containerCurrentPosition, 8.0f * Time.deltaTime);

        // Triggered by the keyboard arrow or either player's Left Arrow button action. From index
        // 0 it wraps to 3.
        if (Input.GetKeyDown(KeyCode.LeftArrow) || MyInputManager.rewiredPlayer01.GetButtonDown("Left Arrow") || MyInputManager.rewiredPlayer02.GetButtonDown("Left Arrow"))
        {
            if (containerCurrentPosition > 0)
            {
                containerCurrentPosition--;
            }
            else
            {
                containerCurrentPosition = 3;
            }

            if (containerCurrentPosition == 0)
                SwitchLeaderboard(LeaderboardTable.LeaderboardType.NormalSinglePlayer);
            else if (containerCurrentPosition == 1)
                SwitchLeaderboard(LeaderboardTable.LeaderboardType.NormalMultiplayer);
            else if (containerCurrentPosition == 2)
                SwitchLeaderboard(LeaderboardTable.LeaderboardType.HardcoreSinglePlayer);
            else if (containerCurrentPosition == 3)
                SwitchLeaderboard(LeaderboardTable.LeaderboardType.HardcoreMultiplayer);
        }   

        // From index 3 it wraps to 0.
        if (Input.GetKeyDown(KeyCode.RightArrow) || MyInputManager.rewiredPlayer01.GetButtonDown("Right Arrow") || MyInputManager.rewiredPlayer02.GetButtonDown("Right Arrow"))
        {
            if (containerCurrentPosition < 3)
            {
                containerCurrentPosition++;
            }
            else
            {
                containerCurrentPosition = 0;
            }

            if (containerCurrentPosition == 0)
                SwitchLeaderboard(LeaderboardTable.LeaderboardType.NormalSinglePlayer);
            else if (containerCurrentPosition == 1)
                SwitchLeaderboard(LeaderboardTable.LeaderboardType.NormalMultiplayer);
            else if (containerCurrentPosition == 2)
                SwitchLeaderboard(LeaderboardTable.LeaderboardType.HardcoreSinglePlayer);
            else if (containerCurrentPosition == 3)
                SwitchLeaderboard(LeaderboardTable.LeaderboardType.HardcoreMultiplayer);
        }

        if (Globals.ConfirmKeyDown())
        {
            // Confirm always refreshes by clearing the table first. Without the reset, the new
            // rows would be added alongside the old ones.
            LoadLeaderboard(containerCurrentPosition, true);
        }

        if (Globals.CancelKeyDown())
        {
            UserInterface.instance.FadeOut(Globals.SceneName.Scene_03_TitleScreen, true, false, false, 0.5f);
        }
    }

    /// <summary>
    /// Records the active table and syncs the index to it. It starts a load only while that table's
    /// leaderboardTableLoaded is still false.
    /// </summary>
    private void SwitchLeaderboard(LeaderboardTable.LeaderboardType leaderboardType)
    {
        activeLeaderboard = leaderboardType;

        if (activeLeaderboard == LeaderboardTable.LeaderboardType.NormalSinglePlayer)
        {
            containerCurrentPosition = 0;
        }
        else if (activeLeaderboard == LeaderboardTable.LeaderboardType.NormalMultiplayer)
        {
            containerCurrentPosition = 1;
        }
        else if (activeLeaderboard == LeaderboardTable.LeaderboardType.HardcoreSinglePlayer)
        {
            containerCurrentPosition = 2;
        }
        else if (activeLeaderboard == LeaderboardTable.LeaderboardType.HardcoreMultiplayer)
        {
            containerCurrentPosition = 3;
        }

        if (!leaderboardTables[containerCurrentPosition].leaderboardTableLoaded)
        {
            LoadLeaderboard(containerCurrentPosition);
        }
    }

    /// <summary>
    /// The table's async load is started and not awaited, so rows fill in over later frames while
    /// Update keeps running.
    /// </summary>
    private void LoadLeaderboard(int leaderboardIndex, bool refresh = false)
    {
        if (refresh)
        {
            leaderboardTables[leaderboardIndex].ResetLeaderboardTable();
        }

        leaderboardTables[leaderboardIndex].LoadLeaderboard();
    }
}
