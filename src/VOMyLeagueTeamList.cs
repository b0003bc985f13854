// 리그 팀 순위 항목
public class VOMyLeagueTeamList
{
	/// <summary>
	/// GameServer sets this by parsing user_no as an integer, so both carry the same number.
	/// </summary>
	public int team_no;
	public string user_no;
	public string teamname;
	public int win;
	public int draw;
	public int lose;
	public int level;
	public int flight_power;
	public int conquer_count;
	public int daily_win_count;
}
