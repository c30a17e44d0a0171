/// <summary>
/// Maps small integer codes to achievement id strings and passes them to
/// FacepunchSteamworks.instance.TriggerAchievement. Each method first requires that the instance
/// exists and is initialized, and does nothing otherwise. The codes are grouped by method: first
/// kills, boss kills, bullet thresholds, no-death runs, playthroughs and mini boss kills. A code
/// with no matching id triggers nothing.
/// </summary>
public static class SteamAchievements
{
	static string achievementId01 = "1st_kill";
	static string achievementId02 = "special_kill";
	static string achievementId11 = "kill_1st_boss";
	static string achievementId12 = "kill_2nd_boss";
	static string achievementId13 = "kill_3rd_boss";
	static string achievementId14 = "kill_4th_boss";
	static string achievementId15 = "kill_5th_boss";
	static string achievementId16 = "kill_6th_boss";
	static string achievementId17 = "kill_7th_boss";
	static string achievementId21 = "200_bullets";
	static string achievementId22 = "400_bullets";
	static string achievementId23 = "600_bullets";
	static string achievementId24 = "800_bullets";
	static string achievementId25 = "1000_bullets";
	static string achievementId31 = "no_death_stage";
	static string achievementId32 = "no_death_game";
	static string achievementId41 = "playthrough_normal";
	static string achievementId42 = "playthrough_hardcore";
	static string achievementId43 = "playthrough_james";
	static string achievementId44 = "playthrough_lulu";
	static string achievementId45 = "playthrough_dominika";
	static string achievementId51 = "kill_miniboss_ghost";
	static string achievementId52 = "kill_miniboss_skull";
	static string achievementId55 = "kill_miniboss_garlic";
	static string achievementId56 = "kill_miniboss_fishman";
	static string achievementId57 = "kill_miniboss_big_skull";

	/// <summary>
	/// 1 unlocks the first car kill and 2 the first special car kill. Any other value does nothing.
	/// </summary>
	public static void TriggerAchievement0 (int subIndex)
	{
		// Check If Steam Is Running
		if (FacepunchSteamworks.instance && FacepunchSteamworks.initialized)
		{
			// First Car Kill
			if (subIndex == 1) FacepunchSteamworks.instance.TriggerAchievement(achievementId01);

			// First Special Car Kill
			if (subIndex == 2) FacepunchSteamworks.instance.TriggerAchievement(achievementId02);
		}
	}

	/// <summary>
	/// Boss indexes 1 to 7 each map to one achievement, and other values do nothing.
	/// </summary>
	public static void TriggerAchievement1 (int bossIndex)
	{
		// Check If Steam Is Running
		if (FacepunchSteamworks.instance && FacepunchSteamworks.initialized)
		{
			if (bossIndex == 1) FacepunchSteamworks.instance.TriggerAchievement(achievementId11);
			if (bossIndex == 2) FacepunchSteamworks.instance.TriggerAchievement(achievementId12);
			if (bossIndex == 3) FacepunchSteamworks.instance.TriggerAchievement(achievementId13);
			if (bossIndex == 4) FacepunchSteamworks.instance.TriggerAchievement(achievementId14);
			if (bossIndex == 5) FacepunchSteamworks.instance.TriggerAchievement(achievementId15);
			if (bossIndex == 6) FacepunchSteamworks.instance.TriggerAchievement(achievementId16);
			if (bossIndex == 7) FacepunchSteamworks.instance.TriggerAchievement(achievementId17);
		}
	}

	/// <summary>
	/// The thresholds are cumulative rather than exclusive. A value of 650 triggers the 200, 400
	/// and 600 achievements in one call, and 1000 or more triggers all five.
	/// </summary>
	public static void TriggerAchievement2 (int bulletAmount)
	{
		// Check If Steam Is Running
		if (FacepunchSteamworks.instance && FacepunchSteamworks.initialized)
		{
			if (bulletAmount >= 200) FacepunchSteamworks.instance.TriggerAchievement(achievementId21);
			if (bulletAmount >= 400) FacepunchSteamworks.instance.TriggerAchievement(achievementId22);
			if (bulletAmount >= 600) FacepunchSteamworks.instance.TriggerAchievement(achievementId23);
			if (bulletAmount >= 800) FacepunchSteamworks.instance.TriggerAchievement(achievementId24);
			if (bulletAmount >= 1000) FacepunchSteamworks.instance.TriggerAchievement(achievementId25);
		}
	}

	/// <summary>
	/// 1 unlocks a deathless stage and 2 a deathless game.
	/// </summary>
	public static void TriggerAchievement3 (int subIndex)
	{
		// Check If Steam Is Running
		if (FacepunchSteamworks.instance && FacepunchSteamworks.initialized)
		{
			if (subIndex == 1) FacepunchSteamworks.instance.TriggerAchievement(achievementId31);
			if (subIndex == 2) FacepunchSteamworks.instance.TriggerAchievement(achievementId32);
		}
	}

	/// <summary>
	/// 1 and 2 are the two game modes and 3 to 5 are the three characters. Each completed run can
	/// call this more than once.
	/// </summary>
	public static void TriggerAchievement4 (int subIndex)
	{
		// Check If Steam Is Running
		if (FacepunchSteamworks.instance && FacepunchSteamworks.initialized)
		{
			if (subIndex == 1) FacepunchSteamworks.instance.TriggerAchievement(achievementId41);
			if (subIndex == 2) FacepunchSteamworks.instance.TriggerAchievement(achievementId42);
			if (subIndex == 3) FacepunchSteamworks.instance.TriggerAchievement(achievementId43);
			if (subIndex == 4) FacepunchSteamworks.instance.TriggerAchievement(achievementId44);
			if (subIndex == 5) FacepunchSteamworks.instance.TriggerAchievement(achievementId45);
		}
	}

	/// <summary>
	/// Only indexes 1, 2, 5, 6 and 7 have ids. Passing 3 or 4 triggers nothing.
	/// </summary>
	public static void TriggerAchievement5 (int miniBossIndex)
	{
		// Check If Steam Is Running
		if (FacepunchSteamworks.instance && FacepunchSteamworks.initialized)
		{
			if (miniBossIndex == 1) FacepunchSteamworks.instance.TriggerAchievement(achievementId51);
			if (miniBossIndex == 2) FacepunchSteamworks.instance.TriggerAchievement(achievementId52);
			if (miniBossIndex == 5) FacepunchSteamworks.instance.TriggerAchievement(achievementId55);
			if (miniBossIndex == 6) FacepunchSteamworks.instance.TriggerAchievement(achievementId56);
			if (miniBossIndex == 7) FacepunchSteamworks.instance.TriggerAchievement(achievementId57);
		}
	}
}
