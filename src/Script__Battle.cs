using UnityEngine;

// 가상전투 진행
public class Script__Battle : MonoBehaviour {

	public bool isBattle = false;

	public void autoBattle(string mode) {
		isBattle = true;
	}
}
