// 보유 전략무기 정보
public class VOUserWeaponInfo
{
	public int rtn_code;
	public string rtn_message;

	public string weapon_group_code;
	public string weapon_code;
	public string weapon_name;
	public string weapon_grade;
	public string weapon_image;
	public string level;
	public string max_level;
	public string base_attack_count;
	public string bonus_attack_count;
	public string reload_time;
	/// <summary>
	/// Seconds since the weapon was last used, clamped to 0..reload_time; at reload_time the weapon
	/// can be used again.
	/// </summary>
	public string second_diff;

	/// <summary>
	/// In research replies this is the iron spent, and NP is the reward negated.
	/// </summary>
	public int iron;
	public int NP;
}
