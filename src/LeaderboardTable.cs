/*
 * Builds one scrollable table of Steam leaderboard rows and lets players scroll it while it is the
 * active table. LoadLeaderboard maps leaderboardType to a Steam leaderboard name and fetches
 * scores through Steamworks. It then instantiates one LeaderboardEntry per score down the
 * container and sets the scroll limit. ResetLeaderboardTable removes the rows so a reload starts
 * empty. LeaderboardsController drives both methods and reads leaderboardTableLoaded to decide
 * when a load is needed.
 */
using UnityEngine;
using Steamworks;

using System.Collections.Generic;
using System.Threading.Tasks;

public class LeaderboardTable : MonoBehaviour
{
    public bool leaderboardTableLoaded;
    [Header("Leaderboard Table Settings")]
    public LeaderboardType leaderboardType;
    public LeaderboardEntry leaderboardEntryPrefab;
    public Transform leaderboardEntriesContainer;
    public float firstEntryYPosition = 5.5f;
    public List<LeaderboardEntry> leaderboardEntries = new List<LeaderboardEntry>();

    [Header("Scroll Settings")]
    public float scrollSpeed = 1.0f;
    public Vector3 minPosition;
    public Vector3 maxPosition;

    /// <summary>
    /// Scrolls only while LeaderboardsController's activeLeaderboard is this table. Up input moves
    /// toward minPosition and down input toward maxPosition, at scrollSpeed units per second. Both
    /// moves apply in the same frame if both directions are held.
    /// </summary>
    private void Update()
    {
        if (LeaderboardsController.instance && LeaderboardsController.instance.activeLeaderboard == leaderboardType)
        {
        	if (LeaderboardsController.instance)
        	{
	            if (Input.GetKey(KeyCode.UpArrow) || MyInputManager.instance.GetVerticalAxis(Player.PlayerNumber.One, false) > 0.0f || MyInputManager.instance.GetVerticalAxis(Player.PlayerNumber.Two, false) > 0.0f)
	            {
	                leaderboardEntriesContainer.localPosition = Vector3.MoveTowards(leaderboardEntriesContainer.localPosition, minPosition, scrollSpeed * Time.deltaTime);
	            }

	            if (Input.GetKey(KeyCode.DownArrow) || MyInputManager.instance.GetVerticalAxis(Player.PlayerNumber.One, false) < 0.0f || MyInputManager.instance.GetVerticalAxis(Player.PlayerNumber.Two, false) < 0.0f)
	            {
	                leaderboardEntriesContainer.localPosition = Vector3.MoveTowards(leaderboardEntriesContainer.localPosition, maxPosition, scrollSpeed * Time.deltaTime);
	            }
	        }
        }
    }

    public async Task LoadLeaderboard()
    {
        string id = string.Empty;

        if (leaderboardType == LeaderboardType.NormalSinglePlayer)
        {
            id = "arcade_normal_single_player";
        }
        else if (leaderboardType == LeaderboardType.NormalMultiplayer)
        {
            id = "arcade_normal_multiplayer";
        }
        else if (leaderboardType == LeaderboardType.HardcoreSinglePlayer)
        {
            id = "arcade_hardcore_single_player";
        }
        else if (leaderboardType == LeaderboardType.HardcoreMultiplayer)
        {
            id = "arcade_hardcore_multiplayer";
        }

        Steamworks.Data.Leaderboard? optionalLeaderboard = await SteamUserStats.FindLeaderboardAsync(id);

        if (!optionalLeaderboard.HasValue)
        {
            Debug.LogError("Leaderboard not found!");
            return;
        }

        Steamworks.Data.Leaderboard leaderboard = optionalLeaderboard.Value;

        // Requests up to ten scores. The loop then waits 50 ms after each row, so rows appear one
        // by one over several frames.
        var entries = await leaderboard.GetScoresAsync(10);
        float currentYPosition = firstEntryYPosition;
        GameController.GameMode gameMode = GameController.GameMode.Normal;

        if (leaderboardType == LeaderboardType.HardcoreSinglePlayer || leaderboardType == LeaderboardType.HardcoreMultiplayer)
        {
            gameMode = GameController.GameMode.Hardcore;
        }

        foreach (var entry in entries)
        {
            // Rows are positioned in world space from the container's position but parented to it,
            // so later scrolling of the container carries them along.
            LeaderboardEntry newEntry = Instantiate(leaderboardEntryPrefab, leaderboardEntriesContainer.position + new Vector3(0f, currentYPosition, 0f), Quaternion.identity, leaderboardEntriesContainer);
            newEntry.SetLeaderboardEntry(gameMode, entry.GlobalRank, entry.User.Name, entry.Score, entry.Details);

            leaderboardEntries.Add(newEntry);

            // Rows step 1.5625 down for single-player tables and 2.5625 for multiplayer ones.
            if (leaderboardType == LeaderboardType.NormalSinglePlayer || leaderboardType == LeaderboardType.HardcoreSinglePlayer)
            {
                currentYPosition -= 1.5625f;
            }
            else if (leaderboardType == LeaderboardType.NormalMultiplayer || leaderboardType == LeaderboardType.HardcoreMultiplayer)
            {
                currentYPosition -= 2.5625f;
            }

            await Task.Delay(50);
        }

        // Scroll limit is the distance the last row reached below zero, minus 6.5625, clamped at
        // zero. Ten single-player rows from 5.5 end at -10.125, giving 10.125 - 6.5625 = 3.5625.
        // Two rows end at 2.375, which gives a negative value and clamps to 0.
        maxPosition.y = Mathf.Abs(currentYPosition) - 6.5625f;

        if (maxPosition.y < 0)
        {
            maxPosition.y = 0;
        }

        // Set only after every row is placed. The early return for a missing leaderboard leaves it
        // false, so the controller loads again the next time this table is selected.
        leaderboardTableLoaded = true;
    }

    /// <summary>
    /// Snaps the scroll back to minPosition and destroys all rows. leaderboardTableLoaded and
    /// maxPosition keep their values until the next load sets them.
    /// </summary>
    public void ResetLeaderboardTable()
    {
        leaderboardEntriesContainer.localPosition = minPosition;

        foreach (LeaderboardEntry leaderboardEntry in leaderboardEntries)
        {
            Destroy(leaderboardEntry.gameObject);
        }

        leaderboardEntries.Clear();
    }

    public enum LeaderboardType
    {
        NormalSinglePlayer,
        NormalMultiplayer,
        HardcoreSinglePlayer,
        HardcoreMultiplayer
    }
}
