/*
 * Drives one upgrade row. Setting level recomputes the next value and the price, and refreshes the
 * level, value, description and progress displays. Upgrade first checks the coins and writes the
 * bought value into the target unit's hashUpgradeList. At the maximum level it turns the button
 * into a label. Otherwise it charges the price, raises the level, asks the game manager to refresh
 * damage and capacity, and updates the matching flight menu texts.
 */
using UnityEngine;

using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;

using SmartLocalization;


public class Script__UgradeItem : MonoBehaviour {
	private Script__GameManager script__GameManager;
	public EnergyBar fillUpgradeProgress;
	public EnergyBar fillAutoPress;
	
	public GameObject objButton;
	public GameObject objImageCoin;
	public GameObject objButtonText;
	
	public Text textDescription;
	public Text textLevel;
	public Text textValue;
	public Text textPrice;
	
	public string type;

	public string field_name;
	public string upgrade_name;
	private UInt64 ulPrice = 0;
	public int afterValue = 0;
	public int currnetValue = 0;

	public int increase_value;
	public UInt64 increase_price;
	
	public int maxLevel;
	public int next_grade_level;

	private int nLevel = 0;

	//=> get
	public UInt64 price {
		get {
			return ulPrice;
		}
		
		set {
			ulPrice = value;
			
			textPrice.text = ulPrice.ToString("N0");
		}
	}

	//=> get
	public int level {
		get {
			return nLevel;
		}
		
		set {
			nLevel = value;

			this.textLevel.text = "LV" + nLevel + " (<color='yellow'>최대:" + this.maxLevel + "</color>) ";

			// Integer division makes the multiplier step up at each multiple of next_grade_level,
			// which must not be 0. With increase_value 10 and next_grade_level 10, level 9 gives
			// 9*10*1 = 90 and level 12 gives 12*10*2 = 240.
			afterValue = level * (increase_value * (1 + level / next_grade_level));
			// The price uses the same grade step; for example, level 12 with increase_price 100
			// costs 12*100*2 = 2400.
			price = Convert.ToUInt64(level) * (increase_price * Convert.ToUInt64(1 + level / next_grade_level));

			this.textValue.text = currnetValue + " → " + afterValue;


			if(this.field_name.Equals("auto")) {
				// For the auto field, the value is shown divided by 10, so 240 reads as 24.
				this.textDescription.text = this.upgrade_name.Replace("%p1", "<color='yellow'>" + (this.afterValue * 0.1).ToString() + "</color>");
			}
			else {
				this.textDescription.text = this.upgrade_name.Replace("%p1", "<color='yellow'>" + this.afterValue.ToString() + "</color>");	
			}


			if(this.type == "SHIP1") {
				// SHIP1's bar cycles through five steps, so level 12 shows 2 of 5.
				fillUpgradeProgress.valueCurrent = level % 5;
				fillUpgradeProgress.SetValueMax(5);
			}
			else {
				// => set max level 
				fillUpgradeProgress.valueCurrent = level;
				fillUpgradeProgress.SetValueMax(maxLevel);
			}
		}
	}

	//=> Awake()
	void Awake () {
	
		//=> initialize GameManager
		script__GameManager = GameObject.Find("GameManager").GetComponent<Script__GameManager>();
	}


	public void Upgrade () {
		//=> check price
		if(this.script__GameManager.fCoin < price){
			this.script__GameManager.StartCoroutine(this.script__GameManager.message(LanguageManager.Instance.GetTextValue("needCoin"), Color.red, 0f));
			this.fillAutoPress.valueCurrent = 0;
			return;
		}


		// => check same grade object
		Dictionary<string, int> hashUpgradeList = GameObject.Find(this.type).GetComponent<Script__ObjectControl>().hashUpgradeList;
		// The value is stored before the max-level check, so a row already at maxLevel still
		// writes it.
		hashUpgradeList[this.field_name + "_value"] = this.afterValue;
		this.currnetValue = this.afterValue;

		//=> max level
		if(level >= maxLevel) {
			// At maxLevel nothing is charged. The button and coin image are hidden, and the
			// label's input components are destroyed so it no longer reacts.
			fillAutoPress.valueCurrent = 0;
			objButton.SetActive(false);
			objImageCoin.SetActive(false);
			objButtonText.GetComponent<Text>().text = "<color='red'>최대레벨</color>";
			
			//=> remove
			Destroy(objButtonText.GetComponent<UnityEngine.EventSystems.EventTrigger>());
			Destroy(objButtonText.GetComponent<UnityEngine.UI.Selectable>());
			
			//=> return
			return;
		}


		//=> sub coint
		// The price checked above is charged before the level setter recomputes it.
		this.script__GameManager.fCoin = this.script__GameManager.fCoin - price;

		//=> level
		level = level + 1;
		hashUpgradeList[this.field_name + "_level"] = level;

		// Keeps fCoin from going below 0 after the charge.
		if(this.script__GameManager.fCoin < 0) {
			this.script__GameManager.fCoin = 0;
		}

		//=> result
		this.script__GameManager.refreshDamageAndCapacity(true);

		GameObject objMenu = null;
		if(null != GameObject.Find("Canvas").gameObject.transform.FindChild ("Panel4").gameObject.transform.FindChild ("SCROLL_VIEW").gameObject.transform.FindChild ("LIST_FLIGHT").gameObject.transform.FindChild ("MENU_" + this.type)) {
			objMenu = GameObject.Find("Canvas").gameObject.transform.FindChild ("Panel4").gameObject.transform.FindChild ("SCROLL_VIEW").gameObject.transform.FindChild ("LIST_FLIGHT").gameObject.transform.FindChild ("MENU_" + this.type).gameObject;
		}

		//=> 활성화된 메뉴 동기화
		if(null != objMenu) {

			//=> json parse
			// The menu's base stats come from PlayerPrefs JSON stored under the unit type, with
			// the upgrade bonus shown next to them.
			VOCombatPlane combatPlane = JsonMapper.ToObject<VOCombatPlane>(PlayerPrefs.GetString(this.type));
			
			//=> sync
			if(this.field_name + "_value" == "defense_value") {
				// Only the defense and damage fields update the open menu, showing the base stat
				// followed by the upgrade bonus.
				objMenu.transform.FindChild("TEXT_DEFENSE").gameObject.GetComponent<Text>().text = combatPlane.maxDefense.ToString() + "+<color='yellow'>" + this.afterValue.ToString() + "</color>";
			}
			else if(this.field_name + "_value" == "damage_value") {
				objMenu.transform.FindChild("TEXT_ATTACK").gameObject.GetComponent<Text>().text = combatPlane.damage.ToString() + "+<color='yellow'>" + this.afterValue.ToString() + "</color>";
			}
		}
	}
}
