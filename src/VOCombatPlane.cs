/*
 * Plain data holder for a combat plane's table values and owned state; hashUpgradeList maps string
 * keys to integer values.
 */
using System.Collections.Generic;

// 전투기 정보 (비행기 기본표 / 보유 전투기 리스트)
public class VOCombatPlane
{
	public int flight_no;
	public string name;
	public int condition_level;
	public string type;
	public int damage;
	public string price;
	public int weight;
	public int maxDefense;
	public int defense;
	public int count;
	public bool isAutoCreate;
	public Dictionary<string, int> hashUpgradeList;
}
