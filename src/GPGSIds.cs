/// <summary>
/// Static string fields hold the ids for leaderboards (level, monsters killed, hardcore scores, PvP
/// wins, highest stage) and for achievements. They are public and not readonly, so any code can set
/// them, and until then each one is null.
/// </summary>
public static class GPGSIds
{
	public static string leaderboard_user_level_standing;
	public static string leaderboard_monsters_killed;
	public static string leaderboard_hardcore_mode_scores;
	public static string leaderboard_pvp_wins;
	public static string achievement_play_hardcore_mode;
	public static string leaderboard_highest_stage_reached;
	public static string achievement_a_master_of_combolexi;
	public static string achievement_equipment_enhancement;
	public static string achievement_master_of_combat;
	public static string achievement_wins;
	public static string achievement_running_through_time;
	public static string achievement_a_master_of_combosherin;
	public static string achievement_ad_view;
}
