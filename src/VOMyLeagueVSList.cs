// 리그 대전표 항목
public class VOMyLeagueVSList
{
	public int vs_no;
	public string match;
	public string result;
	public string confirm_tag;
}
