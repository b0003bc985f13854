/*
 * Runs the world-map virtual battle screen and handles the server replies that follow a battle or
 * a city action. `battle` fills the home panel from the target city's record and the away panel
 * from the shared `voUserInfo`. It totals each side's power and the away side's coin cost, then
 * wires the start button to `callSetCityAttack` with those totals. Every count field calls back
 * into `battle` through `refreshStaticPower` with `isReset` false, so totals are rebuilt from the
 * current field text. The result handlers copy returned iron into `voUserInfo`, close the panel
 * and reload lists, with PlayerPrefs carrying `code_list_no`, `mode` and `nation` between calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using LitJson;
using SmartLocalization;
using Mad2DTransition;

public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	
	/// <summary>
	/// Parses the reply and, on a negative `rtn_code`, shows `rtn_message` in red and returns
	/// without touching any state. On success only `iron` is copied into the shared record, the
	/// panel closes, the conquer list reloads, and city detail is requested for the `code_list_no`
	/// that `battle` stored in PlayerPrefs.
	/// </summary>
	public void setCityAttackResultWin (string Result, string awayPriceTotal) {
		// This local shadows the field of the same name, so `this.voUserInfo` below is the shared
		// player record and `voUserInfo` is the reply.
		VOUserInfo voUserInfo = JsonMapper.ToObject<VOUserInfo>(Result);
		if (voUserInfo.rtn_code < 0) {
			StartCoroutine(message(voUserInfo.rtn_message, Color.red, 0));
			return;
		}
		
		this.voUserInfo.iron = voUserInfo.iron;
		
		// Shown with N0 grouping, so an iron value of 1234567 displays as 1,234,567 (separator
		// depends on the current culture).
		textIronByWorldMap.text = Convert.ToUInt64(this.voUserInfo.iron).ToString("N0");
		
		selfClose("PANEL_VIRTUAL_BATTLE");
		
		callGetConquerListByNation(PlayerPrefs.GetString("nation"));
		
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("code_list_no", PlayerPrefs.GetString("code_list_no"));
		Dictionary<string, string> dicPostData = new Dictionary<string, string>();
		dicPostData.Add("jsonData", JsonMapper.ToJson(dic));
		Script__API.GetInstance.callAPI("getCityDetailInfo", PlayerPrefs.GetString("nation") , dicPostData);
		
		// The popup is skipped only when the string is exactly "0". Otherwise the value is parsed
		// as a float and shown with N0, so "1500" becomes "1,500".
		if (voUserInfo.reward_iron != "0") {
			messagePopUp("", "<color='yellow'>" + Convert.ToSingle(voUserInfo.reward_iron).ToString("N0") + " 철  획득!</color>");
		}			
	}

	/// <summary>
	/// Same flow as the city-attack handlers, but after closing the panel it reloads the challenge
	/// list with `callGetChallengeList(1)` instead of the conquer list and city detail.
	/// </summary>
	public void setChallengeResultLose (string Result, string awayPriceTotal) {
		VOUserInfo voUserInfo = JsonMapper.ToObject<VOUserInfo>(Result);
		if (voUserInfo.rtn_code < 0) {
			StartCoroutine(message(voUserInfo.rtn_message, Color.red, 0));
			return;
		}
		
		this.voUserInfo.iron = voUserInfo.iron;
		
		textIronByWorldMap.text = Convert.ToUInt64(this.voUserInfo.iron).ToString("N0");
		
		selfClose("PANEL_VIRTUAL_BATTLE");
		
		callGetChallengeList(1);
		
		if (voUserInfo.reward_iron != "0") {
			messagePopUp("", "<color='yellow'>" + Convert.ToSingle(voUserInfo.reward_iron).ToString("N0") + " 철  획득!</color>");
		}
	}

	/// <summary>
	/// Follows the same steps as `setCityAttackResultWin`: error check, iron copy, panel close,
	/// conquer list reload, city detail request and reward popup.
	/// </summary>
	public void setCityAttackResultLose (string Result, string awayPriceTotal) {
		VOUserInfo voUserInfo = JsonMapper.ToObject<VOUserInfo>(Result);
		if (voUserInfo.rtn_code < 0) {
			StartCoroutine(message(voUserInfo.rtn_message, Color.red, 0));
			return;
		}
		
		this.voUserInfo.iron = voUserInfo.iron;
		
		textIronByWorldMap.text = Convert.ToUInt64(this.voUserInfo.iron).ToString("N0");
		
		selfClose("PANEL_VIRTUAL_BATTLE");		
		
		callGetConquerListByNation(PlayerPrefs.GetString("nation"));
		
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("code_list_no", PlayerPrefs.GetString("code_list_no"));
		Dictionary<string, string> dicPostData = new Dictionary<string, string>();
		dicPostData.Add("jsonData", JsonMapper.ToJson(dic));
		Script__API.GetInstance.callAPI("getCityDetailInfo", PlayerPrefs.GetString("nation") , dicPostData);
		
		if (voUserInfo.reward_iron != "0") {
			messagePopUp("", "<color='yellow'>" + Convert.ToSingle(voUserInfo.reward_iron).ToString("N0") + " 철  획득!</color>");
		}	
	}	

	/// <summary>
	/// Adds `city_reward` to the local `fCoin` total only; `voUserInfo` and the iron display are
	/// not changed here.
	/// </summary>
	public void getCityReward (string Result, string awayPriceTotal) {
		VOUserInfo voUserInfo = JsonMapper.ToObject<VOUserInfo>(Result);
		if (voUserInfo.rtn_code < 0) {
			StartCoroutine(message(voUserInfo.rtn_message, Color.red, 0));
			return;
		}

		fCoin = fCoin + Convert.ToSingle(voUserInfo.city_reward);
		
		messagePopUp("", "<color='yellow'>" + Convert.ToSingle(voUserInfo.city_reward).ToString("N0") + " 코인수거 완료!</color>");
	}		

	/// <summary>
	/// After a successful give-up, `extraInfo` chooses what to refresh. The exact string
	/// "getCityGiveUp" reloads the conquer list, and any other value, null included, opens my page
	/// on the TAP_MYCITY tab.
	/// </summary>
	public void getCityGiveUp (string Result, string extraInfo) {
		VOUserInfo voUserInfo = JsonMapper.ToObject<VOUserInfo>(Result);
		if (voUserInfo.rtn_code < 0) {
			StartCoroutine(message(voUserInfo.rtn_message, Color.red, 0));
			return;
		}
	
		messagePopUp("", "<color='yellow'>점령지 포기 완료</color>");
		
		if ("getCityGiveUp".Equals(extraInfo)) {
			callGetConquerListByNation(PlayerPrefs.GetString("nation"));
		} else {
			callGetMypage("TAP_MYCITY");
		}
	}	

	/// <summary>
	/// Builds the battle panel. `voUserListHome` is the city being attacked and the away side is
	/// the shared `voUserInfo`. With `isReset` true it plays a click, clears away counts, loads
	/// home counts from the record and saves JSON snapshots. With `isReset` false (from
	/// `refreshStaticPower`) it keeps the typed counts and only recomputes.
	/// </summary>
	public void battle (VOCommonCode voUserListHome, bool isReset, string mode) {
		
		if (isReset) {
			sound("menuClick");
		}
		
		// The result handlers read these back later to re-request city detail after the battle
		// ends.
		PlayerPrefs.SetString("code_list_no", voUserListHome.code_list_no);
		PlayerPrefs.SetString("mode", mode);
		
		// `GameObject.Find` only returns active objects, so the panel is switched on through its
		// parent first. Without that, the later `Find("PANEL_VIRTUAL_BATTLE")` calls would return
		// null.
		GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.SetActive(true);
		GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("TEXT_CITY_LABEL").GetComponent<Text>().text = voUserListHome.code_name;
		
		GameObject.Find("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("PANEL_HOME").gameObject.transform.FindChild("TEXT_ID").GetComponent<Text>().text = voUserListHome.teamname;
		// Nation is 1-based, so nation "1" uses `sprNation[0]`.
		GameObject.Find("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("PANEL_HOME").gameObject.transform.FindChild("Image").GetComponent<Image>().sprite = sprNation[Convert.ToInt32(voUserListHome.nation) - 1];
		
		GameObject.Find("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("PANEL_AWAY").gameObject.transform.FindChild("TEXT_ID").GetComponent<Text>().text = voUserInfo.teamname;
		GameObject.Find("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("PANEL_AWAY").gameObject.transform.FindChild("Image").GetComponent<Image>().sprite = sprNation[Convert.ToInt32(voUserInfo.nation) - 1];		
		
	
		// Round-tripping through JSON turns each record into `JsonData`, so per-plane fields can
		// be read by built keys such as the object name plus "df_val" instead of by typed
		// properties.
		string jsonStringAwayInfo = JsonMapper.ToJson(voUserInfo);
		JsonData jsonInfoAway = JsonMapper.ToObject(jsonStringAwayInfo);
		
		string jsonStringHomeInfo = JsonMapper.ToJson(voUserListHome);
		JsonData jsonUserListHome = JsonMapper.ToObject(jsonStringHomeInfo);
		
		// Snapshots are written only on a reset, so refresh runs never overwrite them.
		if (isReset) {
			PlayerPrefs.SetString("jsonStringAwayInfo", jsonStringAwayInfo);
			PlayerPrefs.SetString("jsonStringHomeInfo", jsonStringHomeInfo);
		}
		
		ulong ulAwayPowerTotal = 0;
		ulong ulAwayPriceTotal = 0;
		int iAwayCountTotal = 0;
		
		// Each away item's GameObject name is the plane name. It is the lookup key for
		// `getCombatPlaneInfo` and the prefix of every per-plane JSON key.
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("ITEM_AWAY")) {						
			obj.transform.FindChild("TEXT_DEFENSE").GetComponent<Text>().text = Convert.ToString(getCombatPlaneInfo(obj.name, "maxDefense"));
			obj.transform.FindChild("TEXT_UPGRADE_DEFENSE").GetComponent<Text>().text = Convert.ToString(jsonInfoAway[obj.name +"df_val"]);			
			
			obj.transform.FindChild("TEXT_DAMAGE").GetComponent<Text>().text = Convert.ToString(getCombatPlaneInfo(obj.name, "damage"));
			
			// A missile level of "0" hides the missile badge and shows the damage upgrade alone.
			// Otherwise the badge shows the level, and the missile value is appended in yellow to
			// the displayed damage upgrade only; the power total below uses `da_val` without it.
			if ("0" != Convert.ToString(jsonInfoAway[obj.name +"mi_lvl"])) {
				obj.transform.FindChild(obj.name + "MISSILE").gameObject.SetActive(true);
				obj.transform.FindChild(obj.name + "MISSILE").gameObject.transform.FindChild("Text").GetComponent<Text>().text = "LV." + Convert.ToString(jsonInfoAway[obj.name +"mi_lvl"]);
				obj.transform.FindChild("TEXT_UPGRADE_DAMAGE").GetComponent<Text>().text = Convert.ToString(jsonInfoAway[obj.name +"da_val"]) + "<color='yellow'>+" +  Convert.ToString(jsonInfoAway[obj.name +"mi_val"]) + "</color>";
			} else {
				obj.transform.FindChild(obj.name + "MISSILE").gameObject.SetActive(false);
				obj.transform.FindChild("TEXT_UPGRADE_DAMAGE").GetComponent<Text>().text = Convert.ToString(jsonInfoAway[obj.name +"da_val"]);								
			}
			
			int iCount = 0;
			
			if (isReset) {
				// The previous target's listener is removed first, so the reset does not re-run it.
				obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().onValueChange.RemoveAllListeners();
				obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text = "0";
				obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().interactable = true;	
				
				
				obj.transform.FindChild("ENERGY").gameObject.SetActive(false);				
			}
						
			// An empty field counts as 0 without parsing.
			if (obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text == string.Empty) {
				iCount = 0;
			} else {
				// Text that is not an integer, such as a lone "-", counts as 0.
				int.TryParse(obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text, out iCount);
			}
			
			// A negative count is clamped to 0 and the field is rewritten, so the display matches
			// what was counted.
			if (iCount < 0) {
				iCount = 0;
				obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text = "0";
			} 
						
			iAwayCountTotal = iAwayCountTotal + iCount;
			// Per-plane power is (maxDefense + df_val + damage + da_val) × count. For example, 100
			// + 20 + 50 + 10 = 180, times 3 planes gives 540. An unknown plane name makes
			// `getCombatPlaneInfo` return 0 for its base stats.
			ulAwayPowerTotal = ulAwayPowerTotal + (Convert.ToUInt64(Convert.ToString(getCombatPlaneInfo(obj.name, "maxDefense"))) + Convert.ToUInt64(Convert.ToString(jsonInfoAway[obj.name +"df_val"])) + Convert.ToUInt64(Convert.ToString(getCombatPlaneInfo(obj.name, "damage"))) + Convert.ToUInt64(Convert.ToString(jsonInfoAway[obj.name +"da_val"]))) * Convert.ToUInt64(iCount);
			
			// Per-plane coin multiplier chosen by object name; any other name keeps 0 and adds no
			// cost.
			ulong ulCoinRatio = 0;
			if (obj.name == "F22") {
				ulCoinRatio = 100;
			} else if (obj.name == "F35") {
				ulCoinRatio = 75;
			} else if (obj.name == "F15") {
				ulCoinRatio = 50;
			} else if (obj.name == "F18") {
				ulCoinRatio = 25;
			} else if (obj.name == "F16") {
				ulCoinRatio = 15;
			} else if (obj.name == "F14") {
				ulCoinRatio = 5;
			}
						
			// Cost is count × coinGrowth × multiplier. For example, 2 of the 50-ratio plane with a
			// `coinGrowth` of 10 gives 2 × 10 × 50 = 1000.
			ulAwayPriceTotal = ulAwayPriceTotal + (Convert.ToUInt64(iCount) *  (voUserInfo.coinGrowth * ulCoinRatio));			
			
			// Clearing before adding keeps one listener per field across repeated `battle` calls.
			// Each edit then re-runs the totals with the home JSON captured in this call.
			obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().onValueChange.RemoveAllListeners();
			obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().onValueChange.AddListener( (value) => { 
				refreshStaticPower(jsonStringHomeInfo, mode);
			});
			
			// Every energy bar is reset to full at the plane's max defense, and the bars stay
			// hidden after a reset.
			obj.transform.FindChild("ENERGY").gameObject.GetComponent<EnergyBar>().valueCurrent = Convert.ToInt32(Convert.ToString(getCombatPlaneInfo(obj.name, "maxDefense")));
			obj.transform.FindChild("ENERGY").gameObject.GetComponent<EnergyBar>().SetValueMax(Convert.ToInt32(Convert.ToString(getCombatPlaneInfo(obj.name, "maxDefense"))));
		}
		
		GameObject.Find("PANEL_AWAY").gameObject.transform.FindChild("TEXT_TOTAL_POWER_VALUE").GetComponent<Text>().text = ulAwayPowerTotal.ToString("N0");
		// The away weapon price shows the player's `coinGrowth`, while the cost line shows the
		// summed cost computed above.
		GameObject.Find("PANEL_AWAY").gameObject.transform.FindChild("TEXT_WEAPON_PRICE_VALUE").GetComponent<Text>().text = voUserInfo.coinGrowth.ToString("N0");
		GameObject.Find("PANEL_AWAY").gameObject.transform.FindChild("TEXT_COST_VALUE").GetComponent<Text>().text = ulAwayPriceTotal.ToString("N0");
				
		ulong ulHomePowerTotal = 0;
		int iHomeCountTotal = 0;
		
		// Home side uses the same power formula as the away side but computes no cost. On a reset
		// its counts come from the target record rather than from zero.
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("ITEM_HOME")) {
			obj.transform.FindChild("TEXT_DEFENSE").GetComponent<Text>().text = Convert.ToString(getCombatPlaneInfo(obj.name, "maxDefense"));
			obj.transform.FindChild("TEXT_UPGRADE_DEFENSE").GetComponent<Text>().text = Convert.ToString(jsonUserListHome[obj.name +"df_val"]);
			obj.transform.FindChild("TEXT_DAMAGE").GetComponent<Text>().text = Convert.ToString(getCombatPlaneInfo(obj.name, "damage"));
			obj.transform.FindChild("TEXT_UPGRADE_DAMAGE").GetComponent<Text>().text = Convert.ToString(jsonUserListHome[obj.name +"da_val"]);
			
			if ("0" != Convert.ToString(jsonUserListHome[obj.name +"mi_lvl"])) {
				obj.transform.FindChild(obj.name + "MISSILE").gameObject.SetActive(true);
				obj.transform.FindChild(obj.name + "MISSILE").gameObject.transform.FindChild("Text").GetComponent<Text>().text = "LV." + Convert.ToString(jsonUserListHome[obj.name +"mi_lvl"]);
				obj.transform.FindChild("TEXT_UPGRADE_DAMAGE").GetComponent<Text>().text = Convert.ToString(jsonUserListHome[obj.name +"da_val"]) + "<color='yellow'>+" +  Convert.ToString(jsonUserListHome[obj.name +"mi_val"]) + "</color>";
			} else {
				obj.transform.FindChild(obj.name + "MISSILE").gameObject.SetActive(false);
				obj.transform.FindChild("TEXT_UPGRADE_DAMAGE").GetComponent<Text>().text = Convert.ToString(jsonUserListHome[obj.name +"da_val"]);								
			}
			
			int iCount = 0;

			if (isReset) {
				obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().onValueChange.RemoveAllListeners();
				// Maps plane names to record fields: F22 uses `value_11` down to F14 using
				// `value_6`. These writes run after the listeners are removed, so they do not
				// trigger a refresh.
				if (obj.name == "F22") {
					obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text = voUserListHome.value_11;
				} else if (obj.name == "F35") {
					obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text = voUserListHome.value_10;
				} else if (obj.name == "F15") {
					obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text = voUserListHome.value_9;
				} else if (obj.name == "F18") {
					obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text = voUserListHome.value_8;
				} else if (obj.name == "F16") {
					obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text = voUserListHome.value_7;
				} else if (obj.name == "F14") {
					obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text = voUserListHome.value_6;
				}
				
				obj.transform.FindChild("ENERGY").gameObject.SetActive(false);				
			}
						
			// As on the away side, an empty, non-numeric or negative home count counts as 0.
			int.TryParse(obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text, out iCount);
			// Unlike the away side, the field text is left as typed.
			if (iCount < 0) {
				iCount = 0;
			}
			ulHomePowerTotal = ulHomePowerTotal + (Convert.ToUInt64(Convert.ToString(getCombatPlaneInfo(obj.name, "maxDefense"))) + Convert.ToUInt64(Convert.ToString(jsonUserListHome[obj.name +"df_val"])) + Convert.ToUInt64(Convert.ToString(getCombatPlaneInfo(obj.name, "damage"))) + Convert.ToUInt64(Convert.ToString(jsonUserListHome[obj.name +"da_val"]))) * Convert.ToUInt64(iCount);
			
			iHomeCountTotal = iHomeCountTotal + iCount;
			
			obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().onValueChange.RemoveAllListeners();
			obj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().onValueChange.AddListener( (value) => { 
				refreshStaticPower(jsonStringHomeInfo, mode);
			});			
			
			
			obj.transform.FindChild("ENERGY").gameObject.GetComponent<EnergyBar>().valueCurrent = Convert.ToInt32(Convert.ToString(getCombatPlaneInfo(obj.name, "maxDefense")));
			obj.transform.FindChild("ENERGY").gameObject.GetComponent<EnergyBar>().SetValueMax(Convert.ToInt32(Convert.ToString(getCombatPlaneInfo(obj.name, "maxDefense"))));
		}	
		
		GameObject.Find("PANEL_HOME").gameObject.transform.FindChild("TEXT_TOTAL_POWER_VALUE").GetComponent<Text>().text = ulHomePowerTotal.ToString("N0");
		// The home price is the raw `coinGrowth` from the target record, without N0 formatting.
		GameObject.Find("PANEL_HOME").gameObject.transform.FindChild("TEXT_WEAPON_PRICE_VALUE").GetComponent<Text>().text = Convert.ToString(jsonUserListHome["coinGrowth"]);
		
		// The bar shows the away share of all planes. For example, 30 away and 10 home puts it at
		// 30 of 40.
		GameObject.Find("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("STATIC_BAR").gameObject.GetComponent<EnergyBar>().valueCurrent = iAwayCountTotal;
		GameObject.Find("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("STATIC_BAR").gameObject.GetComponent<EnergyBar>().SetValueMax(iAwayCountTotal + iHomeCountTotal);
		
		
		// Post data is built now and captured by the strategic-weapon listener, so it carries the
		// version and user number from this call.
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("ver", voUserInfo.ver);
		dic.Add("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
		Dictionary<string, string> dicPostData = new Dictionary<string, string>();
		dicPostData.Add("jsonData", JsonMapper.ToJson(dic));		
		
		// Only conquer mode shows and wires the strategic-weapon button, which requests
		// `getStrategicWeaponList` for this city. Other modes hide it, and the four set buttons
		// are shown in every mode.
		if ("conquer".Equals(mode)) {
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_STRATEGY_WEAPON").gameObject.SetActive(true);
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_SET1").gameObject.SetActive(true);
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_SET2").gameObject.SetActive(true);
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_SET3").gameObject.SetActive(true);
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_SET4").gameObject.SetActive(true);
			
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_STRATEGY_WEAPON").GetComponent<Button>().onClick.RemoveAllListeners();
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_STRATEGY_WEAPON").GetComponent<Button>().onClick.AddListener(() => {
				Script__API.GetInstance.callAPI("getStrategicWeaponList", voUserListHome.code_list_no.ToString(), dicPostData);
			});
		} else {
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_STRATEGY_WEAPON").gameObject.SetActive(false);
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_SET1").gameObject.SetActive(true);
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_SET2").gameObject.SetActive(true);
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_SET3").gameObject.SetActive(true);
			GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_SET4").gameObject.SetActive(true);			
		}
		
		// Rebuilt on every call, so the start button always sends the totals, city and mode from
		// the latest recomputation.
		GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_BATTLE_START").GetComponent<Button>().onClick.RemoveAllListeners();
		GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild("BUTTON_BATTLE_START").GetComponent<Button>().onClick.AddListener(() => {			
			callSetCityAttack(voUserListHome, ulAwayPowerTotal, ulAwayPriceTotal, mode);
		});	
	}
		
	/// <summary>
	/// Highlights the named object and its child Text only when it carries the UI_BOTTOM or
	/// UI_MYPAGE_TAP tag; objects with any other tag are left as they are.
	/// </summary>
	public void enableSelectTag (string selectObjName) {
		GameObject selectedObj = GameObject.Find(selectObjName);
		
		if (selectedObj.CompareTag("UI_BOTTOM")) {
			selectedObj.GetComponent<Image>().color = new Color(0 ,255 , 255, 255);
			selectedObj.transform.FindChild("Text").GetComponent<Text>().color = new Color(0, 255, 255, 255);			
		} else if (selectedObj.CompareTag("UI_MYPAGE_TAP")) {
			selectedObj.GetComponent<Image>().color = new Color(0 ,255 , 255, 255);
			selectedObj.transform.FindChild("Text").GetComponent<Text>().color = new Color(0, 255, 255, 255);			
		}
	}
		
	/// <summary>
	/// For the two button tags, dims every active object with the tag and its child Text. For the
	/// two menu tags, it deactivates them instead. A click sound plays for any tag.
	/// </summary>
	public void disableUnselectTag (string tagName) {
		GameObject[] objs = GameObject.FindGameObjectsWithTag(tagName);
		
		if (tagName == "UI_BOTTOM") {
			for (int i = 0 ; i < objs.Length ; i ++) {
				GameObject selectObj = objs[i];
				
				selectObj.GetComponent<Image>().color = new Color32(100, 100, 100, 100);
				
				selectObj.transform.FindChild("Text").GetComponent<Text>().color = new Color32(255, 255, 255, 100);					
			}
			
		} else if (tagName == "UI_SUB_MENU") {
			for (int i = 0 ; i < objs.Length ; i ++) {
				GameObject selectObj = objs[i];
				selectObj.SetActive(false);
			}
			
		} else if (tagName == "UI_MENU" ) {
			for (int i = 0 ; i < objs.Length ; i ++) {
				GameObject selectObj = objs[i];
				selectObj.SetActive(false);
			}
		} else if (tagName == "UI_MYPAGE_TAP"){
			for (int i = 0 ; i < objs.Length ; i ++) {
				GameObject selectObj = objs[i];
				
				selectObj.GetComponent<Image>().color = new Color32(100, 100, 100, 100);
				
				selectObj.transform.FindChild("Text").GetComponent<Text>().color = new Color32(255, 255, 255, 100);					
			}
		} 	
		sound("menuClick");
	}
	
	/// <summary>
	/// Only "menuClick" is recognised. It spawns the click prefab at this object's position and
	/// parents it under the object named SOUND.
	/// </summary>
	public void sound(string soundType) {
		if (soundType == "menuClick") {		
			GameObject objSound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			objSound.transform.parent = GameObject.Find("SOUND").transform;
		}	
	}	

	/// <summary>
	/// Searches `jsonCombatPlaneInfo` linearly for the entry whose "name" matches and returns that
	/// entry's raw value for `keyName`. If no entry matches it returns a boxed 0, which callers
	/// turn into "0" through `Convert.ToString`.
	/// </summary>
	public object getCombatPlaneInfo (string combatPlaneName, string keyName) {		
		for (int i = 0 ; i < jsonCombatPlaneInfo.Count ; i ++) {
			if (jsonCombatPlaneInfo[i]["name"].ToString() == combatPlaneName) {
				return jsonCombatPlaneInfo[i][keyName];
			}
		}		
		return 0;
	}
	
	/// <summary>
	/// Does nothing while `script__Battle.isBattle` is set, so edits during a battle do not rebuild
	/// the panel. Otherwise it restores the home record from its JSON and calls `battle` without a
	/// reset, so typed counts are kept.
	/// </summary>
	public void refreshStaticPower (string jsonStringHomeInfo, string mode) {
		if (!script__Battle.isBattle) {
			VOCommonCode voUserListHome = JsonMapper.ToObject<VOCommonCode>(jsonStringHomeInfo);
			battle(voUserListHome, false, mode);
		}
	}
	
	/// <summary>
	/// The `isMute` argument is not read; the settings toggle decides. When the toggle is on, audio
	/// is paused and 1 is stored under TOGGLE_SOUND, and when it is off, audio resumes and 0 is
	/// stored.
	/// </summary>
	public void mute (bool isMute) {
		if (GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("TOGGLE_SOUND").GetComponent<Toggle>().isOn) {
			PlayerPrefs.SetInt("TOGGLE_SOUND", 1);
			AudioListener.pause = true;
		} else {

			PlayerPrefs.SetInt("TOGGLE_SOUND", 0);
			AudioListener.pause = false;
		}
	}
	
	/// <summary>
	/// Opens a store page, choosing between two listings by `isFreeVersion`.
	/// </summary>
	public void goLink () {
		if(isFreeVersion) {
		
			Application.OpenURL("market://details?id=com.ixvatec.skywarfree");
			
		} else {

			Application.OpenURL("market://details?id=com.ixvatec.skywar");
		}		
	}

	/// <summary>
	/// Passes the given string straight to `Application.OpenURL`.
	/// </summary>
	public void goUrl (string url) {
		Application.OpenURL(url);
	}
}
