/*
 * One class carries both the saved local game progress and every kind of GameServer reply. Each
 * reply fills only the fields its endpoint needs and leaves the rest at their defaults. GameServer
 * reads level, coin, coinGrowth, hashUpgradeList and userFlightList from login and signup requests
 * and keeps them as the team's state. The upgrade fields below come back filled for the player, an
 * opponent or a city's garrison.
 */
using System;
using System.Collections.Generic;

// 유저 정보 (로컬 저장 데이터 + 서버 API 응답)
public class VOUserInfo
{
	// API 결과
	public int rtn_code;
	public string rtn_message;

	// 로그인 / 회원
	public int user_state;
	/// <summary>
	/// Holds a pending signup token when the oauth_id is unknown; after SetMember the same token
	/// identifies the team in later calls.
	/// </summary>
	public string encryption_user_no;
	public string oauth_id;
	public string oauth_type;
	public string name;
	public string user_no;
	public string teamname;
	public string nation;
	public string recommender;
	public string isUpdate;
	public string notice;
	public int recovery_level;
	public string recovery_reward;

	// 리그 / 세계점령
	public int league_no;
	public string league_name;
	public string iron;
	public string NP;
	public string conquerable_count;
	public string log_no;
	public string destory_count;
	public string spend_coin;
	public string city_reward;
	public string reward_iron;
	public string reward_coin;
	/// <summary>
	/// GameServer sets this count before page_no and list_count paging is applied.
	/// </summary>
	public int total_list_count;

	// 상대 전투기 수 (F14, F16, F18, F15, F35, F22): 도전하기에서 VOCommonCode 로 넘어간다
	public string value_6;
	public string value_7;
	public string value_8;
	public string value_9;
	public string value_10;
	public string value_11;

	// 게임 진행 (로컬 저장)
	public int ver;
	public string coin;
	public ulong coinGrowth;
	public string km;
	public int level;
	public int damageBase;
	public int loseCount;
	public int boosterCount;
	public int superBoosterCount;
	public int recoveryBoosterCount;
	public string allieanceAttackTerm;
	public string autoAttack;
	public int nJumpLevel;
	public DateTime endTimeByBooster;
	public bool isAutoBooster;
	/// <summary>
	/// GameServer reads defense_level, defense_value, damage_level and damage_value from this key
	/// in requests as the ship upgrade.
	/// </summary>
	public Dictionary<string, int> hashUpgradeList = new Dictionary<string, int>();
	public List<VOCombatPlane> userFlightList;

	// 목록
	public List<VOCommonCode> listCommonCode;
	public List<VOCommonCode> listSWCommonCode;
	public List<VOCommonCode> listCityCommonCode;
	public List<VOCommonCode> listAttackList;
	public List<VOCommonCode> listMissileCommonCode;
	public List<VOUserList> userPlayerList;
	public List<VOMyMissionInfo> missionList;

	// 업그레이드 (군함 / 전투기별 방어력, 공격력, 미사일)
	public string df_lvl;
	public string df_val;
	public string da_lvl;
	public string da_val;

	/// <summary>
	/// GameServer writes these upgrade fields by reflection on their names, so a renamed field is
	/// skipped without error. For planes the team does not own it writes "0", except for the mi
	/// fields.
	/// </summary>
	public string F14df_lvl;
	public string F14df_val;
	public string F14da_lvl;
	public string F14da_val;
	public string F14mi_lvl;
	public string F14mi_val;

	public string F16df_lvl;
	public string F16df_val;
	public string F16da_lvl;
	public string F16da_val;
	public string F16mi_lvl;
	public string F16mi_val;

	public string F18df_lvl;
	public string F18df_val;
	public string F18da_lvl;
	public string F18da_val;
	public string F18mi_lvl;
	public string F18mi_val;

	public string F15df_lvl;
	public string F15df_val;
	public string F15da_lvl;
	public string F15da_val;
	public string F15mi_lvl;
	public string F15mi_val;

	public string F35df_lvl;
	public string F35df_val;
	public string F35da_lvl;
	public string F35da_val;
	public string F35mi_lvl;
	public string F35mi_val;

	public string F22df_lvl;
	public string F22df_val;
	public string F22da_lvl;
	public string F22da_val;
	public string F22mi_lvl;
	public string F22mi_val;
}
