// 유저 리스트 항목
public class VOUserList
{
	public string user_no;
	public string teamname;
	public string nation;
	/// <summary>
	/// GameServer sends the level as text and the coin floored to a whole number.
	/// </summary>
	public string level;
	public string coin;
	public int league_no;
	public string league_name;
}
