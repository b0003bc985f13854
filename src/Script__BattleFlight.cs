using UnityEngine;

// 가상전투의 한 기종 (ITEM_AWAY / ITEM_HOME): 남은 기체 수, 맨 앞 기체의 방어력, 한 기체의 공격력
public class Script__BattleFlight : MonoBehaviour {

	public int count;
	public int defense;
	public int defenseMax;
	public int damage;
}
