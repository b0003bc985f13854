/*
 * Research draw result: return code and message, the drawn code entries, and the user's weapon
 * list.
 */
using System.Collections.Generic;

// 전략무기 연구(뽑기) 정보
public class VOMyGachyaInfo
{
	public int rtn_code;
	public string rtn_message;
	public List<VOCommonCode> gotchyaList;
	public List<VOUserWeaponInfo> userWeaponList;
}
