/*
 * Turns a held press into an upgrade. While the pointer is down, the fill bar rises by 2 each
 * frame, and at 100 the game manager is asked to upgrade the parent object. Releasing the pointer
 * clears the fill.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using LitJson;

public class Script__PressDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	
	public EnergyBar fillAutoPress;
	
	private Script__GameManager script__GameManager;
	
	bool buttonDown = false;
	
	void Awake() {
		
		//=> initialize GameManager
		script__GameManager = GameObject.Find("GameManager").GetComponent<Script__GameManager>();
	}

	void Update() {
		if(buttonDown)
		{
			// Starting from zero, the bar reaches 100 after 50 frames. While the button stays held
			// and the value stays at 100 or more, the upgrade call repeats every frame.
			fillAutoPress.valueCurrent += 2;
			
			if(fillAutoPress.valueCurrent >= 100)
			{
				script__GameManager.upgradeUnitPress(this.gameObject.transform.parent.gameObject);
			}
		}
	}

	public void OnPointerDown(PointerEventData ped)	{
		buttonDown = true;
	}

	public void OnPointerUp(PointerEventData ped) {
		buttonDown = false;
		fillAutoPress.valueCurrent = 0;
	}
}
