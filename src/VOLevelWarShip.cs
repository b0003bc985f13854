// 군함 레벨별 정보 (레벨표)
public class VOLevelWarShip
{
	/// <summary>
	/// Several numeric-looking fields here are strings and need parsing: min_knot, reward,
	/// enemy_attack_term and getCoin.
	/// </summary>
	public string message;
	public int level_no;
	public int condition_km;
	public string min_knot;
	public int defense;
	public string reward;
	public int enemy_damage;
	public string enemy_attack_term;
	public string getCoin;
}
