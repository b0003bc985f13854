/*
 * Builds the flight shop rows, sells allied planes singly or in batches, and runs the per-frame
 * HUD and tap-for-coins loop. AddUnit wires each row's price text to buyFlight. buyFlight and
 * autoBuyFlight follow the same path: check level, coins and capacity, take the coins, update the
 * JSON list saved as "VOUserFlightList", then activate or add to the plane under objAlliancePlane.
 * Both read the plane's definition from PlayerPrefs under its name. The progress coroutine accrues
 * coins and distance each frame and starts the boss at the distance goal, while the touch handlers
 * add tap coins and start coin fever after 200 taps.
 */
using System.Security.Cryptography;
using Mad.CrossPromotion;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using MadCommons.Util;
using UnityEngine.EventSystems;
using LitJson;
using SmartLocalization;
using Mad;
using MadLevelManager;

public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	/// <summary>
	/// Adds row i of the flight list for one plane. Rows must be added in order starting at i == 0,
	/// because each row is placed 94 units below the previous row kept in nextpos. Example: with
	/// the prefab at y = 0, rows 0, 1 and 2 land at y = 0, -94 and -188.
	/// </summary>
	public void AddUnit(int i, VOCombatPlane voGameFlightInfo)
	{
		// The row is named after the plane, and Script__FlightMenu.flightName is set so buyFlight
		// can later tell which plane a click on this row belongs to.
		GameObject objMenu = Instantiate(objPrefabItemFlightList);
		objMenu.name = "MENU_" + voGameFlightInfo.name;
		objMenu.GetComponent<Script__FlightMenu>().flightName = voGameFlightInfo.name;

		RectTransform rect = objMenu.GetComponent<RectTransform>();
		// UI Parent 
		objMenu.transform.SetParent(GameObject.Find("Canvas").gameObject.transform.FindChild("Panel4").transform.FindChild("SCROLL_VIEW").gameObject.transform.FindChild("LIST_FLIGHT").transform);

		// Only i == 0 takes its position from the prefab. Later rows read nextpos, which carries
		// over between calls, so a list rebuilt without starting at 0 continues below the old
		// rows.
		if(i == 0) {
			rect.transform.localPosition = objPrefabItemFlightList.transform.localPosition;
			nextpos = rect.transform.localPosition;
		} else {
			rect.transform.localPosition = new Vector3(nextpos.x, nextpos.y - 94, nextpos.z);
			nextpos = rect.transform.localPosition;
		}
		// Scale and rotation are copied from the prefab after SetParent, so the row matches the
		// template under its new parent.
		rect.transform.localScale = objPrefabItemFlightList.transform.localScale;
		rect.transform.localRotation = objPrefabItemFlightList.transform.localRotation;

		// Upgrade bonuses come from the Script__ObjectControl on the child of objAlliancePlane
		// named exactly like the plane, so that child must exist even before the plane is bought.
		Dictionary<string,int> hashUpgradeList = 
			objAlliancePlane.transform.FindChild(voGameFlightInfo.name).gameObject.GetComponent<Script__ObjectControl>().hashUpgradeList;

		objMenu.transform.FindChild("TEXT_NAME").gameObject.GetComponent<Text>().text = voGameFlightInfo.name;

		// A missing "defense_value" key counts as 0. A non-zero bonus is shown after the base in
		// yellow rich text: maxDefense 50 with bonus 10 reads "50+10", with the 10 highlighted.
		int defenseValue = 0;
		if(hashUpgradeList.ContainsKey("defense_value"))
			defenseValue = hashUpgradeList["defense_value"];

		if(defenseValue != 0) {
			objMenu.transform.FindChild("TEXT_DEFENSE").gameObject.GetComponent<Text>().text = voGameFlightInfo.maxDefense + "+<color='yellow'>" + defenseValue + "</color>";
		} else {
			objMenu.transform.FindChild("TEXT_DEFENSE").gameObject.GetComponent<Text>().text = voGameFlightInfo.maxDefense.ToString();
		}

		// Attack follows the same rule, adding "damage_value" after the base damage.
		int damageValue = 0;
		if(hashUpgradeList.ContainsKey("damage_value"))
			damageValue = hashUpgradeList["damage_value"];

		if(damageValue != 0) {
			objMenu.transform.FindChild("TEXT_ATTACK").gameObject.GetComponent<Text>().text = voGameFlightInfo.damage + "+<color='yellow'>" + damageValue + "</color>";
		} else {
			objMenu.transform.FindChild("TEXT_ATTACK").gameObject.GetComponent<Text>().text = voGameFlightInfo.damage.ToString();
		}

		// A plane is unlocked once the player's level reaches condition_level. It then gets a
		// price label, an image click that opens upgradeMenu, and its HAVE marker under SHIP1
		// shown. A locked plane shows its required level and answers clicks with a red message.
		if(level >= voGameFlightInfo.condition_level) {
			if(voGameFlightInfo.name == "B52") {
				// The B52 has no fixed price; it costs 800 times ulCoinGrowth, the coins progress
				// adds per second. With ulCoinGrowth 50 it reads 40,000. buyFlight and
				// autoBuyFlight charge with the same formula, so the label and the charge agree.
				objMenu.transform.FindChild("TEXT_PRICE").gameObject.GetComponent<Text>().text = (ulCoinGrowth * 800).ToString("N0");
			} else {
				objMenu.transform.FindChild("TEXT_PRICE").gameObject.GetComponent<Text>().text = Convert.ToInt64(voGameFlightInfo.price).ToString("N0");
			}
			objMenu.transform.FindChild("IMG_FLIGHT").GetComponent<Button>().onClick.RemoveAllListeners();
			objMenu.transform.FindChild("IMG_FLIGHT").GetComponent<Button>().onClick.AddListener(() => upgradeMenu(voGameFlightInfo.name));
			GameObject.Find("SHIP1").gameObject.transform.FindChild("HAVE" + voGameFlightInfo.name).gameObject.SetActive(true);
		} else {
			objMenu.transform.FindChild("TEXT_PRICE").gameObject.GetComponent<Text>().text = "레벨 " + voGameFlightInfo.condition_level + " 이상"; 
			objMenu.transform.FindChild("IMG_FLIGHT").GetComponent<Button>().onClick.RemoveAllListeners();
			objMenu.transform.FindChild("IMG_FLIGHT").GetComponent<Button>().onClick.AddListener(() => StartCoroutine(message("구매후 이용가능 합니다.",Color.red, 0f)));
		}

		// flight_no is 1-based, so flight_no 1 picks sprFlight[0]; a flight_no of 0 or one above
		// the array length throws here.
		objMenu.transform.FindChild("IMG_FLIGHT").gameObject.GetComponent<Image>().sprite = sprFlight[voGameFlightInfo.flight_no - 1];

		objMenu.transform.FindChild("TEXT_AUTO_BUY").gameObject.SetActive(true);
		objMenu.transform.FindChild("TOGGLE_AUTO_BUY").gameObject.SetActive(true);

		// trigger 등록
		// upgrade text
		EventTrigger trigger = objMenu.transform.FindChild("TEXT_PRICE").gameObject.GetComponent<EventTrigger>();
		// A PointerClick entry on the price text's EventTrigger sends clicks to buyFlight. The
		// EventTrigger must already be on TEXT_PRICE, since GetComponent does not add one.
		EventTrigger.Entry buyEntry = new EventTrigger.Entry();
		buyEntry.eventID = EventTriggerType.PointerClick;
		buyEntry.callback = new EventTrigger.TriggerEvent();

		UnityEngine.Events.UnityAction<BaseEventData> callbackBuy = new UnityEngine.Events.UnityAction<BaseEventData>(buyFlight);
		buyEntry.callback.RemoveAllListeners();
		buyEntry.callback.AddListener(callbackBuy);
		trigger.delegates.Add(buyEntry);


		// The auto-buy toggle starts from isAutoCreate in the plane's saved PlayerPrefs entry, and
		// starts off when deserialising yields null.
		VOCombatPlane objFlight = LitJson.JsonMapper.ToObject<VOCombatPlane>(PlayerPrefs.GetString(voGameFlightInfo.name));
		if(objFlight != null) {
			objMenu.transform.FindChild("TOGGLE_AUTO_BUY").gameObject.GetComponent<Toggle>().isOn = objFlight.isAutoCreate;
		} else {
			objMenu.transform.FindChild("TOGGLE_AUTO_BUY").gameObject.GetComponent<Toggle>().isOn = false;
		}

		// Above level 8000, auto-buy is switched off and hidden for every plane except F22 and
		// B52.
		if(level > 8000){
			if(voGameFlightInfo.name != "F22" && voGameFlightInfo.name != "B52"){
				objMenu.transform.FindChild("TOGGLE_AUTO_BUY").gameObject.GetComponent<Toggle>().isOn = false;
				objMenu.transform.FindChild("TOGGLE_AUTO_BUY").gameObject.SetActive(false);
			}
		}

		// Any toggle change passes the plane's name and the serialised voGameFlightInfo to
		// setPlayerPrefs.
		objMenu.transform.FindChild("TOGGLE_AUTO_BUY").gameObject.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
		objMenu.transform.FindChild("TOGGLE_AUTO_BUY").gameObject.GetComponent<Toggle>().onValueChanged.AddListener(
			(isOn) => setPlayerPrefs(voGameFlightInfo.name, LitJson.JsonMapper.ToJson(voGameFlightInfo))
		);

	}

	// MenuComponent 에서 클릭 이벤트 처리
	public void upgradeUnitPress(GameObject objPressDown) {
		// Both upgrade handlers spawn a click sound under SOUND and then call Upgrade on a
		// Script__UgradeItem. This one uses the pressed object itself; upgradeUnit uses the parent
		// of the event's selected object.
		GameObject goSoundClick = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
		goSoundClick.transform.parent = GameObject.Find("SOUND").transform;
		Script__UgradeItem upgradeItem = objPressDown.GetComponent<Script__UgradeItem>();
		upgradeItem.Upgrade();
	}

	// upgrade unit
	public void upgradeUnit(BaseEventData baseEvent) {
		GameObject goSoundClick = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
		goSoundClick.transform.parent = GameObject.Find("SOUND").transform;
		GameObject objMenu = baseEvent.selectedObject.transform.parent.gameObject;
		Script__UgradeItem upgradeItem = objMenu.GetComponent<Script__UgradeItem>();
		upgradeItem.Upgrade();
	}

	/// <summary>
	/// Buys buyCount units of one plane in a single transaction. The price scales linearly: price
	/// 1,000 and buyCount 5 cost 5,000. A B52 costs ulCoinGrowth * 800 per unit instead.
	/// </summary>
	public void autoBuyFlight(string flightName, int buyCount) {

		VOCombatPlane objFlight = LitJson.JsonMapper.ToObject<VOCombatPlane>(PlayerPrefs.GetString(flightName));
		ulong price = System.Convert.ToUInt64(objFlight.price) * System.Convert.ToUInt64(buyCount);

		if(flightName == "B52") {
			price = (ulCoinGrowth * 800) * System.Convert.ToUInt64(buyCount);
		}

		bool isAllienceList = false;
		bool isAllieanceActive = objAlliancePlane.transform.FindChild(flightName).gameObject.activeSelf;

		// All three checks run before anything changes. A refused purchase leaves coins, the saved
		// list and the field untouched and only shows a localised message.
		if(level < objFlight.condition_level) {
			StartCoroutine(message(LanguageManager.Instance.GetTextValue("needLevel").Replace("#{level}", string.Empty + objFlight.condition_level),Color.red, 0f));
			return;
		} 

		if(fCoin < price) {
			StartCoroutine(message(LanguageManager.Instance.GetTextValue("needCoin"),Color.red, 0f));
			return;
		} 

		// Capacity grows by the flight's weight for each of the buyCount units.
		if(nCapacityMax < nCapacityCurrent + objFlight.weight * buyCount) {
			// Example: weight 3 and buyCount 5, with 90 of 100 capacity used, needs 105, so this
			// message shows and nothing is bought.
			StartCoroutine(message(LanguageManager.Instance.GetTextValue("maxCapacity"),Color.red, 0f));
			return;
		} 

		// Coins are taken only after level, coin and capacity have all passed.
		fCoin = fCoin - price;

		// If the plane is already in the saved list, its count rises by buyCount and its stats are
		// refreshed from the definition, while its stored defense is kept.
		List<VOCombatPlane> listFlight = LitJson.JsonMapper.ToObject<List<VOCombatPlane>>(PlayerPrefs.GetString("VOUserFlightList"));
		// 플레이어 Pref(리스트) 갯수 체크
		foreach(VOCombatPlane item in listFlight)
		{
			if(objFlight.name == item.name) {
				// 플레이어 Pref HIT!
				isAllienceList = true;
				item.count = item.count + buyCount;
				// init item.
				item.name = objFlight.name;
				item.damage = objFlight.damage;
				item.weight = objFlight.weight;
				item.maxDefense = objFlight.maxDefense;
				item.defense = item.defense;
				item.type = objFlight.type;
			}
		}// end of foreach combatplane object

		// A plane missing from the list gets a new entry with defense at maxDefense. Its upgrade
		// dictionary holds "<field_name>_level" = 1 and "<field_name>_value" = 0 for each upgrade
		// row whose type equals the plane's name. Dictionary.Add throws if two such rows share a
		// field_name.
		Dictionary<string,int> gameUpgradeList = new Dictionary<string,int>(); 
		if(!isAllienceList) {
			// 플레이어 Pref MISS!		
			VOCombatPlane voCombat = new VOCombatPlane();
			voCombat.count = buyCount;
			voCombat.flight_no = objFlight.flight_no;
			voCombat.name = objFlight.name;
			voCombat.damage = objFlight.damage;
			voCombat.weight = objFlight.weight;
			voCombat.maxDefense = objFlight.maxDefense;
			voCombat.defense = objFlight.maxDefense;
			voCombat.type = objFlight.type;
			// dictionary setting

			for(int jsonIndex = 0 ; jsonIndex < jsonGameUpgradeList.Count ; jsonIndex ++) {
				// 겜업글 리스트(db로부터 filter 적용된 상태) 에서 현재 조건이 같은 type의 기체 image를 찾아서 위치 변경.
				if(jsonGameUpgradeList[jsonIndex]["type"].ToString() == objFlight.name) {
					gameUpgradeList.Add(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_level", 1);
					gameUpgradeList.Add(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_value", 0);
				}
			}// end of json gameupgradelist
			voCombat.hashUpgradeList = gameUpgradeList;
			listFlight.Add(voCombat);
		}

		// If the plane is inactive on the field, it is activated and its component's upgrade
		// dictionary is completed: existing level and value keys are kept, missing ones get 1 and
		// 0. From here on, gameUpgradeList is that component's dictionary, not the one saved in
		// the list.
		if(!isAllieanceActive) {
			// 동맹기 화면 필드에 없으면..
			objAlliancePlane.transform.FindChild(objFlight.name).gameObject.SetActive(true);
			Script__ObjectControl objControl = objAlliancePlane.transform.FindChild(objFlight.name).GetComponent<Script__ObjectControl>();
			gameUpgradeList = objControl.hashUpgradeList;

			for(int jsonIndex = 0 ; jsonIndex < jsonGameUpgradeList.Count ; jsonIndex ++) {
				// 겜업글 리스트(db로부터 filter 적용된 상태) 에서 현재 조건이 같은 type의 기체 image를 찾아서 위치 변경.
				if(jsonGameUpgradeList[jsonIndex]["type"].ToString() == objFlight.name) {
					int levelvalue = 1;
					int upgradeValue = 0;
					if(gameUpgradeList.ContainsKey(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_level")) {
						levelvalue = gameUpgradeList[jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_level"];
					} else {
						gameUpgradeList.Add(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_level", 1);
					}
					if(gameUpgradeList.ContainsKey(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_value")) {
						upgradeValue = gameUpgradeList[jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_value"];
					} else {
						gameUpgradeList.Add(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_value", 0);
					}
					gameUpgradeList[jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_level"] = levelvalue;
					gameUpgradeList[jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_value"] = upgradeValue;
				}
			}// end of json gameupgradelist

			// Field damage and defense are base stats plus upgrade values, e.g. damage 20 with
			// damage_value 5 gives nDamage 25. Defense starts full at defenseMax.
			int damageValue = 0;
			int defenseValue = 0;
			if(gameUpgradeList.ContainsKey("damage_value"))
				damageValue = gameUpgradeList["damage_value"];
			if(gameUpgradeList.ContainsKey("defense_value"))
				defenseValue = gameUpgradeList["defense_value"];

			// A newly activated plane's count is set to buyCount. An already active plane instead
			// adds buyCount to its existing count in the else branch.
			objControl.count = buyCount;
			objControl.nDamage = objFlight.damage + damageValue; // 항공기의 공격력 + 업그레이드된 공격력 
			objControl.defenseMax = objFlight.maxDefense + defenseValue;
			objControl.defense = objFlight.maxDefense + defenseValue;
			objControl.hashUpgradeList = gameUpgradeList;
		} else {
			// 동맹기 화면 필드에 있으면...
			objAlliancePlane.transform.FindChild(objFlight.name).gameObject.GetComponent<Script__ObjectControl>().count += buyCount;
		}
		// The list is saved only after the field is updated. Then refreshDamageAndCapacity(false)
		// runs and a localised message naming the plane confirms the purchase.
		PlayerPrefs.SetString("VOUserFlightList", LitJson.JsonMapper.ToJson(listFlight));
		refreshDamageAndCapacity(false);
		StartCoroutine(message(LanguageManager.Instance.GetTextValue("buyComplete").Replace("#{flight}", string.Empty + objFlight.name),Color.yellow, 0f));
	}

	/// <summary>
	/// Single-unit purchase, fired by the price-text trigger set up in AddUnit. The plane's name
	/// comes from Script__FlightMenu on the parent of the event's selected object. The steps and
	/// their order match autoBuyFlight with a count of 1.
	/// </summary>
	public void buyFlight(BaseEventData baseEvent)
	{
		GameObject objFlightMenu = baseEvent.selectedObject.transform.parent.gameObject;
		string flightName = 
			objFlightMenu.GetComponent<Script__FlightMenu>().flightName;
		VOCombatPlane objFlight = LitJson.JsonMapper.ToObject<VOCombatPlane>(PlayerPrefs.GetString(flightName));
		ulong price = System.Convert.ToUInt64(objFlight.price);

		if(flightName == "B52") {
			price = ulCoinGrowth * 800;
		}

		bool isAllienceList = false;
		bool isAllieanceActive = objAlliancePlane.transform.FindChild(flightName).gameObject.activeSelf;

		if(level < objFlight.condition_level) {
			StartCoroutine(message(LanguageManager.Instance.GetTextValue("needLevel").Replace("#{level}", string.Empty + objFlight.condition_level),Color.red, 0f));
			return;
		} 

		if(fCoin < price) {
			StartCoroutine(message(LanguageManager.Instance.GetTextValue("needCoin"),Color.red, 0f));
			return;
		} 

		// For one unit, current capacity plus the plane's weight must not exceed nCapacityMax.
		if(nCapacityMax < nCapacityCurrent + objFlight.weight) {
			StartCoroutine(message(LanguageManager.Instance.GetTextValue("maxCapacity"),Color.red, 0f));
			return;
		} 

		fCoin = fCoin - price;

		List<VOCombatPlane> listFlight = LitJson.JsonMapper.ToObject<List<VOCombatPlane>>(PlayerPrefs.GetString("VOUserFlightList"));
		// 플레이어 Pref(리스트) 갯수 체크
		foreach(VOCombatPlane item in listFlight)
		{
			if(objFlight.name == item.name) {
				// 플레이어 Pref HIT!
				isAllienceList = true;
				item.count = item.count + 1;
				// init item.
				item.name = objFlight.name;
				item.damage = objFlight.damage;
				item.weight = objFlight.weight;
				item.maxDefense = objFlight.maxDefense;
				item.defense = item.defense;
				item.type = objFlight.type;
			}
		}// end of foreach combatplane object

		// A new list entry gets count 1 and the same seeded upgrade keys as in autoBuyFlight.
		Dictionary<string,int> gameUpgradeList = new Dictionary<string,int>(); 
		if(!isAllienceList) {
			// 플레이어 Pref MISS!
			VOCombatPlane voCombat = new VOCombatPlane();
			voCombat.count = 1;
			voCombat.flight_no = objFlight.flight_no;
			voCombat.name = objFlight.name;
			voCombat.damage = objFlight.damage;
			voCombat.weight = objFlight.weight;
			voCombat.maxDefense = objFlight.maxDefense;
			voCombat.defense = objFlight.maxDefense;
			voCombat.type = objFlight.type;
			// dictionary setting

			for(int jsonIndex = 0 ; jsonIndex < jsonGameUpgradeList.Count ; jsonIndex ++) {
				// 겜업글 리스트(db로부터 filter 적용된 상태) 에서 현재 조건이 같은 type의 기체 image를 찾아서 위치 변경.
				if(jsonGameUpgradeList[jsonIndex]["type"].ToString() == objFlight.name) {
					gameUpgradeList.Add(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_level", 1);
					gameUpgradeList.Add(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_value", 0);
				}
			}// end of json gameupgradelist
			voCombat.hashUpgradeList = gameUpgradeList;
			listFlight.Add(voCombat);
		}

		if(!isAllieanceActive) {
			// 동맹기 화면 필드에 없으면..
			objAlliancePlane.transform.FindChild(objFlight.name).gameObject.SetActive(true);
			Script__ObjectControl objControl = objAlliancePlane.transform.FindChild(objFlight.name).GetComponent<Script__ObjectControl>();
			gameUpgradeList = objControl.hashUpgradeList;

			for(int jsonIndex = 0 ; jsonIndex < jsonGameUpgradeList.Count ; jsonIndex ++) {
				// 겜업글 리스트(db로부터 filter 적용된 상태) 에서 현재 조건이 같은 type의 기체 image를 찾아서 위치 변경.
				if(jsonGameUpgradeList[jsonIndex]["type"].ToString() == objFlight.name) {
					int levelvalue = 1;
					int upgradeValue = 0;
					if(gameUpgradeList.ContainsKey(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_level")) {
						levelvalue = gameUpgradeList[jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_level"];
					} else {
						gameUpgradeList.Add(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_level", 1);
					}
					if(gameUpgradeList.ContainsKey(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_value")) {
						upgradeValue = gameUpgradeList[jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_value"];
					} else {
						gameUpgradeList.Add(jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_value", 0);
					}
					gameUpgradeList[jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_level"] = levelvalue;
					gameUpgradeList[jsonGameUpgradeList[jsonIndex]["field_name"].ToString()+"_value"] = upgradeValue;
				}
			}// end of json gameupgradelist

			int damageValue = 0;
			int defenseValue = 0;
			if(gameUpgradeList.ContainsKey("damage_value"))
				damageValue = gameUpgradeList["damage_value"];
			if(gameUpgradeList.ContainsKey("defense_value"))
				defenseValue = gameUpgradeList["defense_value"];

			// A newly activated plane starts at count 1; an already active one goes through
			// plusCount instead.
			objControl.count = 1;
			objControl.nDamage = objFlight.damage + damageValue; // 항공기의 공격력 + 업그레이드된 공격력 
			objControl.defenseMax = objFlight.maxDefense + defenseValue;
			objControl.defense = objFlight.maxDefense + defenseValue;
			objControl.hashUpgradeList = gameUpgradeList;
		} else {
			// 동맹기 화면 필드에 있으면...
			objAlliancePlane.transform.FindChild(objFlight.name).gameObject.GetComponent<Script__ObjectControl>().plusCount();
		}
		PlayerPrefs.SetString("VOUserFlightList", LitJson.JsonMapper.ToJson(listFlight));
		refreshDamageAndCapacity(false);
		StartCoroutine(message(LanguageManager.Instance.GetTextValue("buyComplete").Replace("#{flight}", string.Empty + objFlight.name),Color.yellow, 0f));
	}

	/// <summary>
	/// Runs as an endless coroutine. Yielding null at the top makes each pass happen once per
	/// frame, so every increment below is scaled by Time.deltaTime.
	/// </summary>
	IEnumerator progress() {
		while(true) {
			yield return null;

			textLevel.text = level.ToString();
			// A level jump above 1 is shown after the level as a yellow ▲ with the jump size.
			if(nJumpLevel > 1) {
				textLevel.text = textLevel.text + "    <color='yellow'>▲" + nJumpLevel + "</color>";
			}
			// From level 1000 on, distance and speed are shown without decimals; below it, with
			// two.
			if(level >= 1000) {
				textNavy.text = fKm.ToString("N0");
			} else {
				textNavy.text = fKm.ToString("N2");
			}
			if(level >= 1000) {
				textCurrentKnot.text = fKnotCurrent.ToString("N0");
			} else {
				textCurrentKnot.text = fKnotCurrent.ToString("N2");
			}
			textCoinPerValue.text = ulCoinGrowth.ToString("N0");
			textCoinPerValueByWorldMap.text = ulCoinGrowth.ToString("N0");
			// Passive income is ulCoinGrowth coins per second. At 50 per second and 60 frames per
			// second, about 0.83 is added per frame.
			fCoin = fCoin + Time.deltaTime * ulCoinGrowth;
			textCoin.text = fCoin.ToString("N0");
			textCoinByWorldMap.text = fCoin.ToString("N0");

			// Coin fever time remain check
			// Make 0 clearly.
			if(nCoinFeverCount < 0 && isCoinFever) {
				// Once nCoinFeverCount drops below zero during fever, the repeating coinFever call
				// is cancelled. The flag, counter (back to 10), tap count and gauge are reset, so
				// another 200 taps are needed for the next fever.
				objSoundFever.SetActive(false);
				objTextCoinFeverRemain.SetActive(false);
				CancelInvoke("coinFever");
				isCoinFever = false;
				nCoinFeverCount = 10;
				nTouchCount = 0;
				IMAGE_COIN.fillAmount = 0f;
			}

			// Knots to Navy Miles
			// 처음 값 너무 커서 기준값 18.52
			textNavyPerValue.text = (fKnotCurrent * 18.52f * 0.00036f).ToString("N2");

			// autoAttack "1" shows the base attack term. Any other value shows the term reduced by
			// fAllieanceAttackTermUpgrade.
			if("1" == autoAttack) {
				textAttackTerm.text = fAllieanceAttackTerm.ToString();
			} else {
				textAttackTerm.text = (fAllieanceAttackTerm - fAllieanceAttackTermUpgrade).ToString();
			} 

			// 부스터 카운트 증가는 팝업 부분으로 이동.
			TEXT_BOOSTER_COUNT.text = nBoosterCount.ToString();
			TEXT_SUPER_BOOSTER_COUNT.text = nSuperBoosterCount.ToString();
			TEXT_RECOVERY_BOOSTER_COUNT.text = nRecoveryBoosterCount.ToString();
			// Distance grows only outside battles and popups, at the per-second rate shown above.
			// fKnotCurrent 10 gives 10 * 18.52 * 0.00036 ≈ 0.0667 per second.
			if(!isBattle && !isPopUp) {
				// 배틀스테이지가 시작되면 항로는 증가시키지 않습니다.
				fKm = fKm + Time.deltaTime * ((fKnotCurrent * 18.52f) * 0.00036f);
			}

			// The remaining distance to the next level uses the same decimal rule as distance and
			// speed.
			if(level >= 1000) {
				textNextLevelConditionKm.text = (next_level_condition_km - fKm).ToString("N0");
			} else {
				textNextLevelConditionKm.text = (next_level_condition_km - fKm).ToString("N2");
			}
			// boss 체크
			if(next_level_condition_km - fKm <0 && !isBattle) {
				// When the remaining distance goes negative outside battle, a negative goal is
				// raised to 0 and boss() is called. This check repeats every frame while the
				// condition holds.
				if(next_level_condition_km < 0) {
					next_level_condition_km = 0;
				}
				boss();
			}
		}
	}// end of progress

	/// <summary>
	/// Tap handler that shows the floating coin text at objPrefabCoin's position. touchDisplay is
	/// the same, except its text goes to the tap point and it finds the fever UI by path.
	/// </summary>
	public void touchDisplay2() {
		if(!isCoinFever) {
			nTouchCount++;
			// imgCoin.fillAmount
			IMAGE_COIN.fillAmount = nTouchCount * 0.005f;
			if(nTouchCount >= 200) {
				isCoinFever = true;			
				// Random.Range(0,100) returns 0 to 99, giving multipliers 4, 6, 8, 20, 40 and 60
				// with chances of 76, 10, 8, 3, 2 and 1 percent.
				int rand = UnityEngine.Random.Range(0,100);
				if(rand <= 75) {
					nCoinFeverGrow = 4;
				} else if(rand > 75 && rand <= 85) {
					nCoinFeverGrow = 6;
				} else if(rand > 85 && rand <= 93) {
					nCoinFeverGrow = 8;
				} else if(rand > 93 && rand <= 96) {
					nCoinFeverGrow = 20;
				} else if(rand > 96 && rand <= 98) {
					nCoinFeverGrow = 40;
				} else if(rand > 98 && rand <= 99) {
					nCoinFeverGrow = 60;
				} else if(rand > 99) {
					nCoinFeverGrow = 100;
				}
				// During fever no taps are counted. coinFever is invoked every second, starting
				// after one second, until progress cancels it.
				objTextCoinFeverRemain.SetActive(true);
				// 1초 마다 코인 차감
				InvokeRepeating("coinFever", 1, 1);
				// 음악 효과
				objSoundFever.SetActive(true);
			}
		}
		// SOUND
		GameObject goSoundEffect = Instantiate(objPrefabSoundCoin, transform.position, transform.rotation) as GameObject;
		// Each tap spawns its own sound object, with volume read from the coin volume slider in
		// the settings panel at that moment.
		goSoundEffect.GetComponent<AudioSource>().volume = GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("SLIDER_VOLUME_COIN").GetComponent<Slider>().value;
		goSoundEffect.transform.parent = GameObject.Find("SOUND").transform;

		// PREFAB 생성.
		GameObject goText = Script__ObjectPool.current.GetPooledObject("TEXT");
		// The pooled text's parent, position, scale and rotation are set again every time it is
		// taken from the pool.
		RectTransform rect = goText.GetComponent<RectTransform>();
		goText.transform.SetParent(GameObject.Find("PANLE_CLICK_TEXT").transform);
		Vector3 newPos = objPrefabCoin.transform.localPosition;
		rect.transform.localPosition = newPos;

		rect.transform.localScale = objPrefabCoin.transform.localScale;
		rect.transform.localRotation = objPrefabCoin.transform.localRotation;

		goText.GetComponent<Text>().color = Color.yellow;
		goText.SetActive(true);

		// 터치당 코인 증가는 바뀔 수 있음.
		if(isCoinFever) {
			// 코인 증가치 표시 on
			goText.GetComponent<Text>().text = "COIN +" + ulCoinGrowth * System.Convert.ToUInt64(nCoinFeverGrow);
			goText.GetComponent<Animator>().SetTrigger("UP");
			// A fever tap pays ulCoinGrowth times the multiplier: 120 with multiplier 4 pays 480.
			// Otherwise a tap pays ulCoinGrowth.
			fCoin +=  ulCoinGrowth * System.Convert.ToUInt64(nCoinFeverGrow);
		} else {
			goText.GetComponent<Text>().text = "COIN +" + ulCoinGrowth;
			goText.GetComponent<Animator>().SetTrigger("UP");
			fCoin += ulCoinGrowth;
		}
		// text refresh once.
		string strCoin = fCoin.ToString("N0");
		// The top coin label is set at once instead of waiting for progress's next frame. Each tap
		// also adds 0.01 through plusKnot.
		GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_COIN").GetComponent<Text>().text = strCoin;
		plusKnot(0.01f);
	}// end of touchDisplay2

	/// <summary>
	/// click_point gives the floating text's x and y in its parent's local space, while z stays the
	/// prefab's.
	/// </summary>
	public void touchDisplay(Vector3 click_point) {
		if(!isCoinFever) {
			nTouchCount++;
			// imgCoin.fillAmount
			IMAGE_COIN.fillAmount = nTouchCount * 0.005f;
			if(nTouchCount >= 200) {
				isCoinFever = true;			
				int rand = UnityEngine.Random.Range(0,100);
				if(rand <= 75) {
					nCoinFeverGrow = 4;
				} else if(rand > 75 && rand <= 85) {
					nCoinFeverGrow = 6;
				} else if(rand > 85 && rand <= 93) {
					nCoinFeverGrow = 8;
				} else if(rand > 93 && rand <= 96) {
					nCoinFeverGrow = 20;
				} else if(rand > 96 && rand <= 98) {
					nCoinFeverGrow = 40;
				} else if(rand > 98 && rand <= 99) {
					nCoinFeverGrow = 60;
				} else if(rand > 99) {
					nCoinFeverGrow = 100;
				}
				// The fever label and music are found by path under PANEL_TOP and SOUND here, not
				// through the cached fields touchDisplay2 uses.
				GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_COIN_FEVER_REMAIN").gameObject.SetActive(true);
				// 1초 마다 코인 차감
				InvokeRepeating("coinFever", 1, 1);
				// 음악 효과
				GameObject.Find("SOUND").gameObject.transform.FindChild("SOUND_FEVER").gameObject.SetActive(true);
			}
		}
		// SOUND
		GameObject goSoundEffect = Instantiate(objPrefabSoundCoin, transform.position, transform.rotation) as GameObject;
		goSoundEffect.GetComponent<AudioSource>().volume = GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("SLIDER_VOLUME_COIN").GetComponent<Slider>().value;
		goSoundEffect.transform.parent = GameObject.Find("SOUND").transform;

		// PREFAB 생성.
		GameObject goText = Script__ObjectPool.current.GetPooledObject("TEXT");
		RectTransform rect = goText.GetComponent<RectTransform>();
		goText.transform.SetParent(GameObject.Find("PANLE_CLICK_TEXT").transform);
		Vector3 newPos = objPrefabCoin.transform.localPosition;
		// Only the prefab's z is kept, so the text appears exactly where the tap landed.
		newPos = new Vector3(click_point.x, click_point.y, newPos.z );
		rect.transform.localPosition = newPos;

		rect.transform.localScale = objPrefabCoin.transform.localScale;
		rect.transform.localRotation = objPrefabCoin.transform.localRotation;

		goText.GetComponent<Text>().color = Color.yellow;
		goText.SetActive(true);

		// 터치당 코인 증가는 바뀔 수 있음.
		if(isCoinFever) {
			// 코인 증가치 표시 on
			goText.GetComponent<Text>().text = "COIN +" + ulCoinGrowth * System.Convert.ToUInt64(nCoinFeverGrow);
			goText.GetComponent<Animator>().SetTrigger("UP");
			// The fever and normal payouts are the same as in touchDisplay2.
			fCoin +=  ulCoinGrowth * System.Convert.ToUInt64(nCoinFeverGrow);
		} else {
			goText.GetComponent<Text>().text = "COIN +" + ulCoinGrowth;
			goText.GetComponent<Animator>().SetTrigger("UP");
			fCoin += ulCoinGrowth;
		}
		// text refresh once.
		string strCoin = fCoin.ToString("N0");
		GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_COIN").GetComponent<Text>().text = strCoin;
		// The touch-speed gain of 0.01 is applied on every tap, fever or not.
		plusKnot(0.01f);
	}// end of touchDisplay
}
