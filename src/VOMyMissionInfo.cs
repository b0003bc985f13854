// 미션 정보
public class VOMyMissionInfo
{
	public int rtn_code;
	public string rtn_message;

	public string mission_group_code;
	public string mission_code;
	public string mission_type;
	public string mission_name;
	/// <summary>
	/// Mission tag from GameServer: N, I (MISSION4 research running), A claimable, C rewarded.
	/// </summary>
	public string confirm_tag;
	public int object_value;
	/// <summary>
	/// Elapsed MISSION4 research seconds, capped at object_value; zero for other mission groups.
	/// </summary>
	public int seconde_diff;
	public string league_win_count;
	public string challenge_level;

	public string reward_1;
	public string reward_2;
	public string reward_3;
	public string reward_4;

	public string reward_iron;
	public string reward_coin;
	public string reward_NP;
	public string iron;
	public string NP;
}
