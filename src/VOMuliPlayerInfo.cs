// 멀티플레이 맵의 플레이어 / 적 정보
public class VOMuliPlayerInfo
{
	public string id;
	public string teamname;
	public string nation;
	public int x;
	public int y;
}
