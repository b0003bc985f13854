/*
 * Holds a league response: return code and message, league and opponent names, and the time left.
 * It carries the team and match lists, one match's number and result, and rewards. Each team stat
 * appears twice, once for this team and once with a vs_ prefix for the opponent.
 */
using System.Collections.Generic;

// 내 리그 정보 (리그 순위, 대전표, 대전 결과)
public class VOMyLeagueInfo
{
	public int rtn_code;
	public string rtn_message;

	public string league_name;
	public string vs_name;
	public int vs_remain_time;
	public List<VOMyLeagueTeamList> myLeagueTeamList;
	public List<VOMyLeagueVSList> myLeagueVSList;

	public int vs_no;
	public string result;

	public string teamname;
	public int level;
	public int flight_power;
	public int conquer_count;
	public int daily_win_count;
	public int score;

	public string vs_teamname;
	public int vs_level;
	public int vs_flight_power;
	public int vs_conquer_count;
	public int vs_daily_win_count;
	public int vs_score;

	public int reward_iron;
	public int reward_NP;
	public int reward_coin;
}
