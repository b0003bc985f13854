// 게임 서버 대역 (stand-in): 시드 데이터(seed.json)의 모양과 서버가 메모리에 들고 있는 상태.
using System;
using System.Collections.Generic;

// seed.json 의 모양. 미사일, 연구 등급, 전략무기, 미션, 적 표시는 클라이언트의 VO 그대로 읽는다.
sealed class Seed
{
	public SeedSettings settings;
	public List<SeedPlane> planes;          // F14, F16, F18, F15, F35, F22 (value_6..value_11 순서)
	public List<SeedNation> nations;
	public List<SeedCity> cities;
	public List<SeedTeam> teams;            // 컴퓨터 팀
	public List<SeedLeague> leagues;
	public List<VOCommonCode> missiles;     // code 1..6, value_1 철, value_2 코인 계수, value_3 사거리, value_4 속도
	public List<VOCommonCode> gotchya;      // C, B, A, S: value_1 NP 보상, value_2 철 비용, value_3..5 확률(%)
	public List<string> grades;             // 무기 등급 사슬: 일반 → C → B → A → S → R
	public List<VOUserWeaponInfo> weapons;  // 전략무기 목록 (weapon_image 0..13)
	public string starter_weapon;
	public List<VOMyMissionInfo> missions;
	public List<VOMuliPlayerInfo> enemies;  // 멀티 맵의 적 표시
}

sealed class SeedSettings
{
	public int start_iron;
	public int start_NP;
	public int signup_super_booster;
	public int base_conquerable;
	public int lock_minutes;
	public int city_reward_cap_minutes;
}

sealed class SeedPlane
{
	public string name;
	public int damage;
	public int maxDefense;
	public int coin_ratio;
	public int df_step;
	public int da_step;
}

sealed class SeedNation
{
	public string code;
	public string code_name;
	public string label;
}

sealed class SeedCity
{
	public string code_list_no;
	public string nation;
	public string code_name;
	public int level;       // 점령에 필요한 군함 레벨 (value_1)
	public int reward;      // 분당 코인 (value_2)
	public string garrison; // 중립 수비대 이름
	public int[] counts;
	public int upgrade;     // 수비대 업그레이드 레벨
	public int coinGrowth;
	public string owner;    // 처음 주인 (컴퓨터 팀 user_no), 없으면 ""
}

sealed class SeedTeam
{
	public string user_no;
	public string teamname;
	public string nation;
	public int level;
	public int NP;
	public string coin;
	public int coinGrowth;
	public int league_no;
	public int daily_win_count;
	public int[] counts;
	public int[] df;
	public int[] da;
	public int[] mi;
}

sealed class SeedLeague
{
	public int league_no;
	public string league_name;
	public int interval_seconds;
	public int reward_iron;
	public int reward_NP;
	public int reward_coin_factor;
}

// 팀: 가입한 플레이어와 시드의 컴퓨터 팀
sealed class Team
{
	public string user_no, teamname, nation, oauth_id, token;
	public bool computer;
	public int level = 1;
	public double coin;
	public ulong coinGrowth = 1;
	public long iron, NP;
	public int league_no, joinedRound;
	public int win, draw, lose, challengeWins, dailyWins, seedDailyWins;
	public DateTime dailyDate;
	public bool[] owned = new bool[6];
	public int[] count = new int[6], dfLvl = new int[6], dfVal = new int[6], daLvl = new int[6], daVal = new int[6], miLvl = new int[6], miVal = new int[6];
	public int shipDfLvl, shipDfVal, shipDaLvl, shipDaVal;
	public List<Post> posts = new List<Post>();
	public List<OwnedWeapon> weapons = new List<OwnedWeapon>();
	public Dictionary<string, MissionState> missions = new Dictionary<string, MissionState>();
	public List<VOCommonCode> attackLog = new List<VOCommonCode>();
	public HashSet<int> confirmed = new HashSet<int>();
}

sealed class Post { public string log_no, sender, message_type; public bool read; }

sealed class OwnedWeapon { public VOUserWeaponInfo info; public int level = 1, bonus; public DateTime lastUse = DateTime.MinValue; }

sealed class MissionState { public string tag = "N"; public DateTime started; }

sealed class City
{
	public SeedCity seed;
	public string owner;            // user_no, null 이면 중립 수비대
	public int[] garrison;
	public DateTime lastCollect;
	public string attacker;         // 점령 시도 중인 팀 이름
	public DateTime attackAt;
}

sealed class BattleLog
{
	public int log_no;
	public string attacker, defender, city;   // defender: 도전 상대 user_no, city: code_list_no
	public int[] counts;
	public string power, spend;
	public bool settled;
}

sealed class Match
{
	public int round;
	public Team a, b;
	public int[] aNums, bNums;      // 레벨, 전투기 전투력, 점령지 수, 일간 승수
	public int aScore, bScore;
}

sealed class Refusal : Exception
{
	public readonly int code;
	public Refusal(int code, string message) : base(message) { this.code = code; }
}
