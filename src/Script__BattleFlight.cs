using UnityEngine;

// 가상전투의 한 기종 (ITEM_AWAY / ITEM_HOME)
public class Script__BattleFlight : MonoBehaviour {

	public int count;
}
