// 공통코드 (국가, 도시, 미사일, 뽑기 등급, 공격 기록 등 서버 코드 목록 항목)
public class VOCommonCode
{
	/// <summary>
	/// Nearly every field is a string as received, so numeric values must be converted before use.
	/// coinGrowth (ulong) and league_no (int) are the exceptions.
	/// </summary>
	public string code;
	public string code_name;
	public string group_code;
	public string code_list_no;

	/// <summary>
	/// Eleven untyped value slots; this class gives them no fixed meaning.
	/// </summary>
	public string value_1;
	public string value_2;
	public string value_3;
	public string value_4;
	public string value_5;
	public string value_6;
	public string value_7;
	public string value_8;
	public string value_9;
	public string value_10;
	public string value_11;

	/// <summary>
	/// Team fields for entries that describe a user.
	/// </summary>
	public string user_no;
	public string teamname;
	public string nation;
	public string nation_text;
	public string level;
	public string coin;
	public ulong coinGrowth;
	public int league_no;
	public string league_name;
	public string upt_time;

	/// <summary>
	/// Attack record fields, also kept as strings.
	/// </summary>
	public string result;
	public string attack_time;
	public string attack_power;
	public string attack_spend_coin;

	/// <summary>
	/// Plane counts for six flights, the Flights list without B52.
	/// </summary>
	public string F14_count;
	public string F16_count;
	public string F18_count;
	public string F15_count;
	public string F35_count;
	public string F22_count;

	/// <summary>
	/// Each flight has defense (df), damage (da) and missile (mi) pairs of level and value. The
	/// _val names match the keys Script__Battle.value reads.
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
