/*
 * Handles server results for the strategic-weapon list, weapon attacks, weapon research and the
 * league tab. Each handler parses JSON with LitJson and, when rtn_code is negative, shows a red
 * message and stops. getStrategicWeaponList rebuilds the owned-weapon scroll list, and
 * code_list_no decides whether item buttons launch an attack or only show a notice.
 * setCityAttackByWeapon runs an explosion coroutine that ends by requesting getStrategicWeaponList
 * again. getGotChyaInfo fills the research popup and binds its confirm button to an addGotchyaInfo
 * request; that handler deducts resources and drives gotchyaAnimation on a repeating timer through
 * the shared nCount field.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using SmartLocalization;
public partial class Script__GameManager : MonoBehaviour
{
	/// <summary>
	/// When code_list_no is the literal "getStrategicWeaponList", the list is in browse mode: grade
	/// buttons are relabelled and item buttons only show a popup. Any other value opens
	/// PANEL_MYWEAPON_LIST, and each item button sends setCityAttackByWeapon with that same
	/// code_list_no.
	/// </summary>
	public void getStrategicWeaponList (string Result, string code_list_no)
	{
		VOMyGachyaInfo rtn_vo = JsonMapper.ToObject<VOMyGachyaInfo> (Result);
		if (rtn_vo.rtn_code < 0) {
			StartCoroutine(message(rtn_vo.rtn_message, Color.red, 0f));
			return;
		}
		if ("getStrategicWeaponList".Equals(code_list_no)) {
			List<VOCommonCode> gotchyaList = rtn_vo.gotchyaList;
			for (int i = 0; i < gotchyaList.Count; i++) {
				VOCommonCode gotchyaInfo = gotchyaList[i];
				// A grade whose WEAPON_ button is not found in the scene is skipped without error.
				if (GameObject.Find ("WEAPON_"+gotchyaInfo.code)) {
					GameObject.Find("WEAPON_"+gotchyaInfo.code).gameObject.transform.FindChild ("TXT_GRADE_LABEL").GetComponent<Text>().text = gotchyaInfo.code_name;	
					// Clearing listeners before adding keeps repeated calls from stacking several
					// handlers on one button. gotchyaInfo is declared inside the loop, so each
					// lambda captures its own list element.
					GameObject.Find("WEAPON_"+gotchyaInfo.code).GetComponent<Button>().onClick.RemoveAllListeners();
					GameObject.Find("WEAPON_"+gotchyaInfo.code).GetComponent<Button>().onClick.AddListener(()=>    {
						getGotChyaInfo (gotchyaInfo);
					});
				}
			}
		} else {
			GameObject.Find ("PANEL_VIRTUAL_BATTLE").gameObject.transform.FindChild ("PANEL_MYWEAPON_LIST").gameObject.SetActive (true);
		}
	

		// Every object tagged USER_WEAPON is destroyed before the list is rebuilt, so calling this
		// again does not duplicate entries.
		GameObject[] arrayTagObject = GameObject.FindGameObjectsWithTag("USER_WEAPON");
		for (int i = 0; i < arrayTagObject.Length; i++)
			Destroy(arrayTagObject[i]);

		List<VOUserWeaponInfo> list = rtn_vo.userWeaponList;
	
		RectTransform scrollRt = GameObject.Find ("PANEL_MYWEAPON_LIST").gameObject.transform.FindChild ("SCROLL_ITEM_VIEW").transform.FindChild ("LIST_ITEM_MYWEAPON").GetComponent<RectTransform> ();
		// The content width is 235 per item, and the height is fixed at 310. For example, 4 items
		// give a width of 940.
		scrollRt.sizeDelta = new Vector2(list.Count * 235, 310);

		Vector3 lastPosition = Vector3.zero;

		for (int i = 0; i < list.Count; i++) {
			VOUserWeaponInfo userWeaponInfo = list[i];
			GameObject objWeaponItem = Instantiate(PF_MYWEAPON_ITEM);
			objWeaponItem.name = userWeaponInfo.weapon_group_code+"_"+userWeaponInfo.weapon_code;
			objWeaponItem.transform.SetParent (GameObject.Find ("PANEL_MYWEAPON_LIST").gameObject.transform.FindChild ("SCROLL_ITEM_VIEW").transform.FindChild ("LIST_ITEM_MYWEAPON"));
			
			RectTransform rectWeaponItem = objWeaponItem.gameObject.GetComponent<RectTransform>();
			// Items are centred on x = 0 with a 235 spacing. The first sits at -(n-1)*117.5, which
			// is half the spacing times (n-1), and each later item adds 235 to the previous x. For
			// n = 3 this gives -235, 0 and 235. The single-item branch yields 0, the same value
			// the formula gives.
			if (i == 0)
			{
				if (list.Count == 1) {
					rectWeaponItem.transform.localPosition = new Vector3(0, lastPosition.y, lastPosition.z);
				} else {
					rectWeaponItem.transform.localPosition = new Vector3((list.Count - 1) * -117.5f, lastPosition.y, lastPosition.z);
				}
				lastPosition = rectWeaponItem.transform.localPosition;
			} else {
				
				rectWeaponItem.transform.localPosition = new Vector3(lastPosition.x + 235, lastPosition.y, lastPosition.z);
				lastPosition = rectWeaponItem.transform.localPosition;
			}
			
			// SetParent keeps the world transform by default, so the local scale and rotation are
			// reset to the prefab's own values after parenting.
			rectWeaponItem.transform.localScale = PF_MYWEAPON_ITEM.transform.localScale;
			rectWeaponItem.transform.localRotation = PF_MYWEAPON_ITEM.transform.localRotation;

			objWeaponItem.transform.FindChild("TXT_NAME").GetComponent<Text>().text = userWeaponInfo.weapon_name;
			objWeaponItem.transform.FindChild("TXT_GRADE_VALUE").GetComponent<Text>().text = userWeaponInfo.weapon_grade;
			objWeaponItem.transform.FindChild("TXT_LEVEL_VALUE").GetComponent<Text>().text = userWeaponInfo.level + " / "+ userWeaponInfo.max_level;
			// Rich-text markup shows the base attack count plus the bonus count in yellow.
			objWeaponItem.transform.FindChild("TXT_ATTACK_VALUE").GetComponent<Text>().text = userWeaponInfo.base_attack_count + "<color='yellow'>+" + userWeaponInfo.bonus_attack_count + "</color>";
			// weapon_image is converted to an int and used as an index into sprWeapon, so it must
			// be numeric and within the array bounds.
			objWeaponItem.transform.FindChild ("IMG_WEAPON").GetComponent<Image>().sprite = sprWeapon[Convert.ToInt32(userWeaponInfo.weapon_image)];

			if (!"getStrategicWeaponList".Equals(code_list_no)) {
				objWeaponItem.GetComponent<Script__WeaponDetailInfo>().code_list_no = code_list_no;
			}
			// reload_time and second_diff are set before startTimer, so the timer starts with this
			// weapon's values.
			objWeaponItem.GetComponent<Script__WeaponDetailInfo>().reload_time = Convert.ToInt32(userWeaponInfo.reload_time);
			objWeaponItem.GetComponent<Script__WeaponDetailInfo>().second_diff = Convert.ToInt32(userWeaponInfo.second_diff);
			objWeaponItem.GetComponent<Script__WeaponDetailInfo>().startTimer();
			// A payload is built for each item; dic is captured by that item's attack lambda and
			// sent unchanged on every click.
			Dictionary<string, object> jsonMap = new Dictionary<string, object>();
			jsonMap.Add ("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
			jsonMap.Add ("code_list_no", code_list_no);
			jsonMap.Add ("weapon_group_code", userWeaponInfo.weapon_group_code);
			jsonMap.Add ("weapon_code", userWeaponInfo.weapon_code);
			Dictionary<string, string> dic = new Dictionary<string, string>(); 
			dic.Add ("jsonData", JsonMapper.ToJson (jsonMap));

			if (!"getStrategicWeaponList".Equals(code_list_no)) {
				objWeaponItem.transform.FindChild("Button").GetComponent<Button>().onClick.RemoveAllListeners();
				objWeaponItem.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(()=> {
					Singleton<Script__API>.GetInstance.callAPI ("setCityAttackByWeapon", code_list_no, dic);
				});
			} else {
				objWeaponItem.transform.FindChild("Button").GetComponent<Button>().onClick.RemoveAllListeners();
				objWeaponItem.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(()=> {
					messagePopUp (string.Empty, "전략무기는 세계점령시에만 사용 가능합니다.");
				});

			}
		}

		// The content's anchoredPosition x is set to n*125. For example, 4 items give 500.
		scrollRt.anchoredPosition = new Vector2 (list.Count * 125, 0);

	}

	/// <summary>
	/// On success, the parsed user info and the code_list_no from the original attack request are
	/// passed to the explosion coroutine.
	/// </summary>
	public void setCityAttackByWeapon(string Result, string code_list_no)
	{
		VOUserInfo rtnVoMemberInfo = JsonMapper.ToObject<VOUserInfo> (Result);
		if (rtnVoMemberInfo.rtn_code < 0) {
			StartCoroutine(message(rtnVoMemberInfo.rtn_message, Color.red, 0f));
			return;
		}
	
		StartCoroutine (EffectCityAttackByWeapon (rtnVoMemberInfo, code_list_no));
	}
	
	
	/// <summary>
	/// Hides the weapon list, then plays an explosion over each ITEM_HOME object in turn and lowers
	/// its count. After all objects are done, it asks the server for the weapon list again, using
	/// the same code_list_no.
	/// </summary>
	IEnumerator EffectCityAttackByWeapon (VOUserInfo rtnVoMemberInfo, string code_list_no)
	{
		GameObject.Find ("PANEL_VIRTUAL_BATTLE").transform.FindChild ("PANEL_MYWEAPON_LIST").gameObject.SetActive (false);

		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("ITEM_HOME")) {
			// The new count is the INPUT_COUNT value minus destory_count, floored at zero. For
			// example, 5 - 8 gives 0.
			int nRemainCount = Convert.ToInt32 (obj.transform.FindChild ("INPUT_COUNT").GetComponent<InputField> ().text);
			nRemainCount -= Convert.ToInt32 (rtnVoMemberInfo.destory_count);
			if (nRemainCount < 0) {
				nRemainCount = 0;
			}
			GameObject objExplosion = Instantiate (PF_IMG_EXPLOSION);
			// The explosion is parented under the PANEL_HOME child that has the same name as the
			// ITEM_HOME object, so those names must match.
			objExplosion.transform.SetParent (GameObject.Find ("PANEL_VIRTUAL_BATTLE").transform.FindChild ("PANEL_HOME").FindChild (obj.name));
			
			RectTransform rectExplosion = objExplosion.GetComponent<RectTransform> ();
			rectExplosion.transform.localPosition = new Vector3 (148, 72, 0);
			rectExplosion.transform.localScale = PF_IMG_EXPLOSION.transform.localScale;
			rectExplosion.transform.localRotation = PF_IMG_EXPLOSION.transform.localRotation;
			Destroy (objExplosion, 1.5f);
			
			// Each object waits 0.3 s before its count is written, so n objects take about 0.3n
			// seconds before the list is requested. Each explosion is removed 1.5 s after it
			// spawns.
			yield return new WaitForSeconds (0.3f);
			obj.transform.FindChild ("INPUT_COUNT").GetComponent<InputField> ().text = nRemainCount.ToString ();
		}

		Dictionary<string, object> inoutMap = new Dictionary<string, object>();

		inoutMap.Add ("ver", voUserInfo.ver);
		inoutMap.Add ("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));

		Dictionary<string, string> dic = new Dictionary<string, string>(); 
		dic.Add ("jsonData", JsonMapper.ToJson (inoutMap));
	
		Singleton<Script__API>.GetInstance.callAPI("getStrategicWeaponList", code_list_no, dic);
	}

	/// <summary>
	/// Codes C, B, A and S pick sprGotchya indexes 0 to 3 and the matching grade labels, with
	/// value_3 to value_5 shown as percentages. Any other code leaves the image and labels from the
	/// previous showing.
	/// </summary>
	public void getGotChyaInfo(VOCommonCode gotchyaInfo)
	{
		GameObject go = GameObject.Find ("PANEL_WEAPON").gameObject.transform.FindChild ("PANEL_BUY_POPUP").gameObject;
		go.SetActive (true);	
		go.transform.FindChild ("IMG_LABEL").FindChild ("Text").GetComponent<Text>().text = "<color='yellow'>"+ gotchyaInfo.code + "급</color> 무기를 연구 하시겠습니까?";
		if ("C".Equals(gotchyaInfo.code)) {
			go.transform.FindChild ("WEAPON").FindChild ("IMG_WEAPON").GetComponent<Image>().sprite = sprGotchya[0];
			go.transform.FindChild ("TEXT_COMMENT1").GetComponent<Text>().text = "일반무기 확률 : <color='red'>"+ gotchyaInfo.value_3 + "%</color>";
			go.transform.FindChild ("TEXT_COMMENT2").GetComponent<Text>().text = "C급 무기 확률 : <color='white'>"+ gotchyaInfo.value_4 + "%</color>";
			go.transform.FindChild ("TEXT_COMMENT3").GetComponent<Text>().text = "B급 무기 확률 : <color='yellow'>"+ gotchyaInfo.value_5 + "%</color>";
		} else if ("B".Equals(gotchyaInfo.code)) {
			go.transform.FindChild ("WEAPON").FindChild ("IMG_WEAPON").GetComponent<Image>().sprite = sprGotchya[1];
			go.transform.FindChild ("TEXT_COMMENT1").GetComponent<Text>().text = "일반무기 확률 : <color='red'>"+ gotchyaInfo.value_3 + "%</color>";
			go.transform.FindChild ("TEXT_COMMENT2").GetComponent<Text>().text = "B급 무기 확률 : <color='white'>"+ gotchyaInfo.value_4 + "%</color>";
			go.transform.FindChild ("TEXT_COMMENT3").GetComponent<Text>().text = "A급 무기 확률 : <color='yellow'>"+ gotchyaInfo.value_5 + "%</color>";
		} else if ("A".Equals(gotchyaInfo.code)) {
			go.transform.FindChild ("WEAPON").FindChild ("IMG_WEAPON").GetComponent<Image>().sprite = sprGotchya[2];
			go.transform.FindChild ("TEXT_COMMENT1").GetComponent<Text>().text = "일반무기 확률 : <color='red'>"+ gotchyaInfo.value_3 + "%</color>";
			go.transform.FindChild ("TEXT_COMMENT2").GetComponent<Text>().text = "A급 무기 확률 : <color='white'>"+ gotchyaInfo.value_4 + "%</color>";
			go.transform.FindChild ("TEXT_COMMENT3").GetComponent<Text>().text = "S급 무기 확률 : <color='yellow'>"+ gotchyaInfo.value_5 + "%</color>";
		} else if ("S".Equals(gotchyaInfo.code)) {
			go.transform.FindChild ("WEAPON").FindChild ("IMG_WEAPON").GetComponent<Image>().sprite = sprGotchya[3];
			go.transform.FindChild ("TEXT_COMMENT1").GetComponent<Text>().text = "일반무기 확률 : <color='red'>"+ gotchyaInfo.value_3 + "%</color>";
			go.transform.FindChild ("TEXT_COMMENT2").GetComponent<Text>().text = "S급 무기 확률 : <color='white'>"+ gotchyaInfo.value_4 + "%</color>";
			go.transform.FindChild ("TEXT_COMMENT3").GetComponent<Text>().text = "R급 무기 확률 : <color='yellow'>"+ gotchyaInfo.value_5 + "%</color>";
		}
		// value_2 and value_1 are shown with thousand separators through ToUInt64, which throws on
		// negative or non-numeric text.
		go.transform.FindChild ("TEXT_REWARD_IRON").GetComponent<Text>().text = Convert.ToUInt64(gotchyaInfo.value_2).ToString("N0");
		go.transform.FindChild ("TEXT_REWARD_EXP").GetComponent<Text>().text = Convert.ToUInt64(gotchyaInfo.value_1).ToString("N0");

		Dictionary<string, object> jsonMap = new Dictionary<string, object>();
		jsonMap.Add ("gotchya_type", gotchyaInfo.code);
		jsonMap.Add ("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
		Dictionary<string, string> dic = new Dictionary<string, string>(); 
		dic.Add ("jsonData", JsonMapper.ToJson (jsonMap));
	
		// GameObject.Find only returns active objects, so this lookup depends on the popup having
		// been activated above.
		GameObject.Find ("PANEL_BUY_POPUP").transform.FindChild ("IMG_BUTTON_2").GetComponent<Button>().onClick.RemoveAllListeners();
		GameObject.Find ("PANEL_BUY_POPUP").transform.FindChild ("IMG_BUTTON_2").GetComponent<Button>().onClick.AddListener(()=>    {
			Singleton<Script__API>.GetInstance.callAPI ("addGotchyaInfo", "addGotchyaInfo", dic);
		});
	}

	/// <summary>
	/// Subtracts the costs returned by the server from the cached totals. For example, iron "1000"
	/// minus 300 becomes "700". The parsed values are reformatted with separators for the world-map
	/// labels.
	/// </summary>
	public void addGotchyaInfo(string Result)
	{
		VOUserWeaponInfo rtnVoUserWeaponInfo = JsonMapper.ToObject<VOUserWeaponInfo> (Result);
		if (rtnVoUserWeaponInfo.rtn_code < 0) {
			StartCoroutine(message(rtnVoUserWeaponInfo.rtn_message, Color.red, 0f));
			return;
		}

		voUserInfo.iron = (Convert.ToInt32 (voUserInfo.iron) - rtnVoUserWeaponInfo.iron).ToString ();
		textIronByWorldMap.text = Convert.ToUInt64(voUserInfo.iron).ToString("N0");
		voUserInfo.NP = (Convert.ToInt32 (voUserInfo.NP) - rtnVoUserWeaponInfo.NP).ToString ();
		textNPByWorldMap.text = Convert.ToUInt64(voUserInfo.NP).ToString("N0");

		GameObject.Find ("PANEL_WEAPON").transform.FindChild ("PANEL_BUY_POPUP").gameObject.SetActive (false);

		// The animation panel is activated first because the following GameObject.Find calls would
		// not find it while it is inactive.
		GameObject.Find ("PANEL_WEAPON").transform.FindChild ("PANEL_GOTCHYA_ANIMATION").gameObject.SetActive (true);
		GameObject.Find ("PANEL_GOTCHYA_ANIMATION").transform.FindChild ("TXT_COUNT").gameObject.SetActive (true);
		GameObject.Find ("PANEL_GOTCHYA_ANIMATION").transform.FindChild ("FILL_PROGRESS").gameObject.SetActive (true);

		GameObject go = GameObject.Find ("PANEL_GOTCHYA_ANIMATION").transform.FindChild ("GOTCHYA_WEAPON").gameObject;
		go.transform.FindChild("TXT_NAME").GetComponent<Text>().text = rtnVoUserWeaponInfo.weapon_name;
		go.transform.FindChild("TXT_GRADE_VALUE").GetComponent<Text>().text = rtnVoUserWeaponInfo.weapon_grade;
		go.transform.FindChild("TXT_LEVEL_VALUE").GetComponent<Text>().text = rtnVoUserWeaponInfo.level + " / "+ rtnVoUserWeaponInfo.max_level;
		go.transform.FindChild("TXT_ATTACK_VALUE").GetComponent<Text>().text = rtnVoUserWeaponInfo.base_attack_count + "<color='yellow'>+" + rtnVoUserWeaponInfo.bonus_attack_count + "</color>";
		go.transform.FindChild ("IMG_WEAPON").GetComponent<Image>().sprite = sprWeapon[Convert.ToInt32(rtnVoUserWeaponInfo.weapon_image)];
		// nCount must be reset before InvokeRepeating starts. Ticks every 0.08 s show 0 through
		// 100, so the last value appears about 8 seconds after the start.
		nCount = 0;
		InvokeRepeating ("gotchyaAnimation", 0.0f, 0.08f);
	}

	/// <summary>
	/// Runs on the InvokeRepeating timer, writing nCount to both the counter text and the
	/// EnergyBar, then incrementing it.
	/// </summary>
	public void gotchyaAnimation() {
		GameObject panel = GameObject.Find ("PANEL_WEAPON").transform.FindChild ("PANEL_GOTCHYA_ANIMATION").gameObject;

		panel.transform.FindChild ("TXT_COUNT").GetComponent<Text>().text = nCount.ToString ();
		panel.transform.FindChild ("FILL_PROGRESS").GetComponent<EnergyBar>().valueCurrent = nCount;
		nCount++;
		// After 100 is shown, nCount becomes 101, which cancels the timer, hides the counter and
		// bar, and reveals the weapon card and its button.
		if (nCount > 100) {
			
			CancelInvoke("gotchyaAnimation");
			
			panel.transform.FindChild ("TXT_COUNT").gameObject.SetActive (false);
			panel.transform.FindChild ("FILL_PROGRESS").gameObject.SetActive (false);
			panel.transform.FindChild ("GOTCHYA_WEAPON").gameObject.SetActive (true);
			panel.transform.FindChild ("IMG_BUTTON").gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Unlike addGotchyaInfo, this replaces the cached iron and NP with the server's totals instead
	/// of subtracting deltas.
	/// </summary>
	public void setBuyItem(string Result)
	{
		VOUserInfo rtnVoUserInfo = JsonMapper.ToObject<VOUserInfo> (Result);
		if (rtnVoUserInfo.rtn_code < 0) {
			StartCoroutine(message(rtnVoUserInfo.rtn_message, Color.red, 0f));
			return;
		}
		voUserInfo.iron = Convert.ToInt32 (rtnVoUserInfo.iron).ToString ();
		textIronByWorldMap.text = Convert.ToUInt64(voUserInfo.iron).ToString("N0");
		voUserInfo.NP = rtnVoUserInfo.NP.ToString ();
		textNPByWorldMap.text = Convert.ToUInt64(voUserInfo.NP).ToString("N0");
		externalMessage("전술포인트 지급 완료", Color.yellow, 1.0f);
	}

	#region LEAGUE
	/// <summary>
	/// Disables the unselected bottom and menu tags, highlights the league tab, and opens
	/// PANEL_LEAGUE before sending getMyLeagueInfo with the client version and stored user number.
	/// </summary>
	public void callGetLeagueInfo()
	{
		disableUnselectTag ("UI_BOTTOM");
		disableUnselectTag ("UI_MENU");
		enableSelectTag ("BUTTON_TAP_LEAGUE");
		GameObject.Find ("PANEL_WORLDMAP").gameObject.transform.FindChild ("PANEL_LEAGUE").gameObject.SetActive (true);

		Dictionary<string, object> jsonMap = new Dictionary<string, object>();
		jsonMap.Add ("ver", voUserInfo.ver);
		jsonMap.Add ("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
		Dictionary<string, string> dic = new Dictionary<string, string>(); 
		dic.Add ("jsonData", JsonMapper.ToJson (jsonMap));
	

		Singleton<Script__API>.GetInstance.callAPI ("getMyLeagueInfo", "getMyLeagueInfo", dic);
	}
	#endregion
}
