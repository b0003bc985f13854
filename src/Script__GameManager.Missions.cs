/*
 * Builds and drives the world map's mission screen from server replies that arrive as JSON
 * strings. getMissionList clears the old rows and lays out one row per mission. It asks
 * Script__API for mission detail under the name getMissionInfo, once for the first row and again
 * on every row click. getMissionInfo fills the detail panel and wires its button to request
 * setMissionInfo. setMissionInfo updates both the detail panel and the matching row, found by the
 * name group code, underscore, mission code, and applies rewards to shared fields such as
 * voUserInfo and fCoin. Each handler stops early with a red message when rtn_code is negative.
 */
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/**********************************************
	 * name : getMissionList
	 * des  : MISSION 리스트
	**********************************************/
	public void getMissionList(string Result) {
		// The whole reply is parsed as VOUserInfo, but only rtn_code, rtn_message and missionList
		// are read here.
		VOUserInfo voNewUserInfo = JsonMapper.ToObject<VOUserInfo>(Result);
		// A negative rtn_code shows the server message in red and returns before the panel is
		// opened, so the previous rows stay as they were.
		if (voNewUserInfo.rtn_code < 0) {
			StartCoroutine (message (voNewUserInfo.rtn_message, Color.red, 0));
			return;
		}
			
		// GameObject.Find only returns active objects, so PANEL_WORLDMAP must already be active.
		// Opening PANEL_MISSION here, before the rows are built, lets the later GameObject.Find
		// calls for PANEL_MISSION_LIST reach it.
		GameObject.Find ("PANEL_WORLDMAP").gameObject.transform.FindChild ("PANEL_MISSION").gameObject.SetActive (true);

		List<VOMyMissionInfo> missionList = voNewUserInfo.missionList;
		//일단 리스트함 싹 비우고 ㅋㅋ

		GameObject[] listItems = GameObject.FindGameObjectsWithTag("USER_LIST_ITEM");
		// Destroy takes effect at the end of the frame, so the old rows still exist while the new
		// ones are created in the loop below.
		foreach (GameObject item in listItems) {
			Destroy(item);
		}

		// ContentRect를 구해옴 - breadth , height
		RectTransform contentRect = GameObject.Find ("PANEL_MISSION_LIST").gameObject.transform.FindChild ("SCROLL_ITEM_VIEW").transform.FindChild("LIST_ITEM_MISSION").GetComponent<RectTransform> ();
		// The content height is 30 units per mission at a fixed width of 370, matching the 30-unit
		// step between rows. For 4 missions it is 120; for an empty list it is 0 and the loop adds
		// nothing.
		contentRect.sizeDelta = new Vector2 (370, (missionList.Count * 30));
		Vector3 Pos = Vector3.zero;

		for (int i = 0 ; i < missionList.Count ; i++ ) {
			Dictionary<string, object> parm = new Dictionary<string , object>();

			Dictionary<string, string> dic = new Dictionary<string, string>();
			VOMyMissionInfo voMyMissionInfo = missionList[i];
			GameObject item = Instantiate(PF_MISSION_ITEM);
			// This name form (group code, underscore, mission code) is the key setMissionInfo
			// passes to FindChild to reach this row, so both places must build it the same way.
			item.name = voMyMissionInfo.mission_group_code+"_"+voMyMissionInfo.mission_code;
			RectTransform item_rectTransform = item.GetComponent<RectTransform>();
			item.transform.SetParent( GameObject.Find ("PANEL_MISSION_LIST").gameObject.transform.FindChild ("SCROLL_ITEM_VIEW").transform.FindChild("LIST_ITEM_MISSION") );
			// Only the first mission sends a detail request right away, so the detail panel opens
			// showing the top row.
			if(i == 0){
				parm.Add ("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
				parm.Add ("mission_group_code", voMyMissionInfo.mission_group_code);
				parm.Add ("mission_code", voMyMissionInfo.mission_code);
				dic.Add ("jsonData", JsonMapper.ToJson (parm));

				Singleton<Script__API>.GetInstance.callAPI("getMissionInfo", "getMissionInfo", dic);
				// The first row's y is the count times 29.1, not 30, and each later row is 30
				// lower. With 4 missions the rows sit at y 116.4, 86.4, 56.4 and 26.4.
				item_rectTransform.transform.localPosition = new Vector3 (Pos.x, missionList.Count * 29.1f, Pos.z);
				Pos = item_rectTransform.transform.localPosition;
			}
			else{
				// Pos carries the previous row's local position from one iteration to the next,
				// which is what steps the rows down.
				item_rectTransform.transform.localPosition = new Vector3(Pos.x, Pos.y - 30, Pos.z);
				Pos = item_rectTransform.transform.localPosition;

			}
			// SetParent keeps the world position by default, which can change the local scale and
			// rotation. Copying both back from the prefab restores the prefab's look inside the
			// list.
			item_rectTransform.transform.localScale = PF_MISSION_ITEM.transform.localScale;
			item_rectTransform.transform.localRotation = PF_MISSION_ITEM.transform.localRotation;

			item.transform.FindChild("TEXT_MISSION_TYPE").gameObject.GetComponent<UnityEngine.UI.Text>().text = voMyMissionInfo.mission_type;
			item.transform.FindChild("TEXT_MISSION_NAME").gameObject.GetComponent<UnityEngine.UI.Text>().text = voMyMissionInfo.mission_name;
			// Groups MISSION1 to MISSION3 use the tags N, A and C, while MISSION4 also has I. Any
			// other group or tag leaves the button as the prefab made it.
			if("MISSION1".Equals(voMyMissionInfo.mission_group_code) || "MISSION2".Equals(voMyMissionInfo.mission_group_code) || "MISSION3".Equals(voMyMissionInfo.mission_group_code)){
				// N shows 진행중 with a transparent button and green text, A shows 보상가능 on a green
				// button, and C shows 미션완료 on a transparent button.
				if("N".Equals(voMyMissionInfo.confirm_tag)){
					item.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "진행중";
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(0f, 255f, 0f, 255f);
				} else if("A".Equals(voMyMissionInfo.confirm_tag)){
					item.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 255f, 0f, 255f);
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "보상가능";
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(255f, 255f, 255f, 255f);
				} else if("C".Equals(voMyMissionInfo.confirm_tag)){
					item.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "미션완료";
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(255f, 255f, 255f, 255f);
				}
			} else if("MISSION4".Equals(voMyMissionInfo.mission_group_code)){
				if("N".Equals(voMyMissionInfo.confirm_tag)){
					item.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 255f, 0f, 255f);
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "연구가능";
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(255f, 255f, 255f, 255f);
				} else if("I".Equals(voMyMissionInfo.confirm_tag)){
					item.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "진행중";
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(0f, 255f, 0f, 255f);
				} else if("A".Equals(voMyMissionInfo.confirm_tag)){
					item.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 255f, 0f, 255f);
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "연구완료";
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(255f, 255f, 255f, 255f);
				} else if("C".Equals(voMyMissionInfo.confirm_tag)){
					item.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "미션완료";
					item.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(255f, 255f, 255f, 255f);
				}
			}

			// parm and dic are declared inside the loop body, so each click handler below captures
			// its own dic. A click therefore sends that row's codes, not the last row's.
			parm = new Dictionary<string, object>();
			parm.Add ("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
			parm.Add ("mission_group_code", voMyMissionInfo.mission_group_code);
			parm.Add ("mission_code", voMyMissionInfo.mission_code);
			dic = new Dictionary<string, string>();
			dic.Add ("jsonData", JsonMapper.ToJson (parm));

			// The row itself and its inner Button send the same detail request. Removing listeners
			// first leaves exactly one runtime handler on each.
			item.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			item.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (delegate {
				Singleton<Script__API>.GetInstance.callAPI("getMissionInfo", "getMissionInfo", dic);
			});
			item.transform.FindChild("Button").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			item.transform.FindChild("Button").GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (delegate {
				Singleton<Script__API>.GetInstance.callAPI("getMissionInfo", "getMissionInfo", dic);
			});
		
		}
	}

	/// <summary>
	/// Handles the getMissionInfo reply. It fills the detail panel for one mission and points the
	/// panel's button at setMissionInfo for that same mission.
	/// </summary>
	public void getMissionInfo(string Result) {
		// The click sound plays before any check, so it is heard even when the reply is an error.
		sound ("menuClick");
		VOMyMissionInfo voMyMissionInfo = JsonMapper.ToObject<VOMyMissionInfo>(Result);
		// A null parse result returns silently, leaving the panels unchanged.
		if (voMyMissionInfo == null) {
			return;
		}

		if (voMyMissionInfo.rtn_code < 0) {
			StartCoroutine (message (voMyMissionInfo.rtn_message, Color.red, 0));
			return;
		}

		GameObject.Find ("PANEL_WORLDMAP").gameObject.transform.FindChild ("PANEL_MISSION").gameObject.SetActive (true);
		// The mission panel and its detail child are both activated first, so that the
		// GameObject.Find on the next line, which only sees active objects, can reach
		// PANEL_MISSION.
		GameObject.Find ("PANEL_WORLDMAP").gameObject.transform.FindChild ("PANEL_MISSION").gameObject.transform.FindChild ("PANEL_MISSION_DETAIL").gameObject.SetActive (true);
		GameObject objMissionDetail = GameObject.Find ("PANEL_MISSION").gameObject.transform.FindChild ("PANEL_MISSION_DETAIL").gameObject;

		// The request body comes from this reply's codes, so the detail button always acts on the
		// mission shown last.
		Dictionary<string, object> parm = new Dictionary<string , object>();
		parm.Add ("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
		parm.Add ("mission_group_code", voMyMissionInfo.mission_group_code);
		parm.Add ("mission_code", voMyMissionInfo.mission_code);
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add ("jsonData", JsonMapper.ToJson (parm));

		// The detail panel is reused for every mission, so its old listener is cleared to avoid
		// sending requests for earlier missions too.
		objMissionDetail.transform.FindChild ("Button").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
		objMissionDetail.transform.FindChild ("Button").GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (delegate {
			Singleton<Script__API>.GetInstance.callAPI("setMissionInfo", "setMissionInfo", dic);
		});
		objMissionDetail.transform.FindChild("TEXT_MISSION_NAME").GetComponent<UnityEngine.UI.Text>().text = voMyMissionInfo.mission_name;
		// The running timer is stopped before the new codes, object_value and seconde_diff are
		// copied in. Only the MISSION4 "I" branch below restarts it, so other missions show no
		// live countdown.
		objMissionDetail.GetComponent<Script__MissionDetailInfo> ().stopMissionTimer ();
		objMissionDetail.GetComponent<Script__MissionDetailInfo> ().mission_group_code = voMyMissionInfo.mission_group_code;
		objMissionDetail.GetComponent<Script__MissionDetailInfo> ().mission_code = voMyMissionInfo.mission_code;
		objMissionDetail.GetComponent<Script__MissionDetailInfo> ().object_value = voMyMissionInfo.object_value;
		objMissionDetail.GetComponent<Script__MissionDetailInfo> ().seconde_diff = voMyMissionInfo.seconde_diff;


		// reward_1 is scaled by ulCoinGrowth: with ulCoinGrowth 3 and reward_1 "50" the coin text
		// is "150". A null field is not equal to "0", and Convert.ToUInt64 turns null into 0.
		if (!"0".Equals (voMyMissionInfo.reward_1)) {
			float rewardCoin = Convert.ToSingle(ulCoinGrowth * Convert.ToUInt64 (voMyMissionInfo.reward_1));

			objMissionDetail.transform.FindChild("TEXT_REWARD_COIN").GetComponent<UnityEngine.UI.Text>().text = rewardCoin.ToString("N0");		
		} else {
			objMissionDetail.transform.FindChild("TEXT_REWARD_COIN").GetComponent<UnityEngine.UI.Text>().text = "0";		
		}

		// When reward_2 is set, it overwrites the coin text with the scaled reward_1 plus the
		// unscaled reward_2. Continuing the example, reward_2 "20" gives 170.
		if (!"0".Equals (voMyMissionInfo.reward_2)) {
			float rewardCoin = Convert.ToSingle (ulCoinGrowth * Convert.ToUInt64 (voMyMissionInfo.reward_1)) + Convert.ToSingle (Convert.ToUInt64(voMyMissionInfo.reward_2));

			objMissionDetail.transform.FindChild ("TEXT_REWARD_COIN").GetComponent<UnityEngine.UI.Text> ().text = rewardCoin.ToString ("N0");		
		}

		// Iron and experience (reward_3 and reward_4) are shown as they are, with no scaling. "N0"
		// adds thousands separators, so 12000 shows as "12,000" in cultures that use commas.
		if (!"0".Equals (voMyMissionInfo.reward_3)) {
			float rewardIron = Convert.ToSingle(Convert.ToUInt64(voMyMissionInfo.reward_3));

			objMissionDetail.transform.FindChild("TEXT_REWARD_IRON").GetComponent<UnityEngine.UI.Text>().text = rewardIron.ToString("N0");
		} else { 
			objMissionDetail.transform.FindChild("TEXT_REWARD_IRON").GetComponent<UnityEngine.UI.Text>().text = "0";
		}

		if (!"0".Equals (voMyMissionInfo.reward_4)) {
			float exp = Convert.ToSingle(Convert.ToUInt64(voMyMissionInfo.reward_4));

			objMissionDetail.transform.FindChild("TEXT_REWARD_EXP").GetComponent<UnityEngine.UI.Text>().text = exp.ToString("N0");
		} else { 
			objMissionDetail.transform.FindChild("TEXT_REWARD_EXP").GetComponent<UnityEngine.UI.Text>().text = "0";
		}

		// Each of these groups compares its own counter against object_value: MISSION1 uses this
		// manager's level field, MISSION2 uses league_win_count and MISSION3 uses challenge_level.
		// With level 7 and object_value 10, the bar and the text both read 7 of 10.
		if("MISSION1".Equals(voMyMissionInfo.mission_group_code) || "MISSION2".Equals(voMyMissionInfo.mission_group_code) || "MISSION3".Equals(voMyMissionInfo.mission_group_code)){
			if("MISSION1".Equals(voMyMissionInfo.mission_group_code)){
				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().valueCurrent =  level;
				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().SetValueMax (voMyMissionInfo.object_value);
				objMissionDetail.transform.FindChild("TEXT_PROGRESS").GetComponent<UnityEngine.UI.Text>().text = level +" / "+ voMyMissionInfo.object_value;
			} else if("MISSION2".Equals(voMyMissionInfo.mission_group_code)){
				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().valueCurrent =  Convert.ToInt32 (voMyMissionInfo.league_win_count);
				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().SetValueMax (voMyMissionInfo.object_value);
				objMissionDetail.transform.FindChild("TEXT_PROGRESS").GetComponent<UnityEngine.UI.Text>().text = Convert.ToInt32 (voMyMissionInfo.league_win_count) +" / "+ voMyMissionInfo.object_value;

			} else if("MISSION3".Equals(voMyMissionInfo.mission_group_code)){
				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().valueCurrent =  Convert.ToInt32 (voMyMissionInfo.challenge_level);
				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().SetValueMax (voMyMissionInfo.object_value);
				objMissionDetail.transform.FindChild("TEXT_PROGRESS").GetComponent<UnityEngine.UI.Text>().text = Convert.ToInt32 (voMyMissionInfo.challenge_level) +" / "+ voMyMissionInfo.object_value;
			}
			// The tags map to the same looks as in the list, except that A reads 보상받기 here instead
			// of 보상가능.
			if("N".Equals(voMyMissionInfo.confirm_tag)){
				objMissionDetail.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "진행중";
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(0f, 255f, 0f, 255f);
			} else if("A".Equals(voMyMissionInfo.confirm_tag)){
				objMissionDetail.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 255f, 0f, 255f);
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "보상받기";
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(255f, 255f, 255f, 255f);
			} else if("C".Equals(voMyMissionInfo.confirm_tag)){
				objMissionDetail.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "미션완료";
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(255f, 255f, 255f, 255f);
			}
		} else if("MISSION4".Equals(voMyMissionInfo.mission_group_code)){
			// Remaining research time is object_value minus seconde_diff, in seconds. For example,
			// 3600 - 600 = 3000 gives "00시간50분00초", shown as "50분00초". Whole days are counted
			// in the hours.
			TimeSpan t = TimeSpan.FromSeconds(Convert.ToSingle(voMyMissionInfo.object_value - voMyMissionInfo.seconde_diff));
			string answer = string.Format("{0:D2}시간{1:D2}분{2:D2}초", 
				(int)t.TotalHours, 
				t.Minutes, 
				t.Seconds);
			// Leading zero units are removed in turn. 45 seconds gives "00시간00분45초", which becomes
			// "45초". 3605 seconds gives "01시간00분05초", which loses its "00분" and becomes "01시간05초".
			answer = answer.Replace ("00시간", string.Empty);
			answer = answer.Replace ("00분", string.Empty);
			objMissionDetail.transform.FindChild("TEXT_PROGRESS").GetComponent<UnityEngine.UI.Text>().text = answer;
			if("N".Equals(voMyMissionInfo.confirm_tag)){
				objMissionDetail.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 255f, 0f, 255f);
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "연구시작";
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(255f, 255f, 255f, 255f);

				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().valueCurrent = 0;
				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().SetValueMax (0);
			} else if("I".Equals(voMyMissionInfo.confirm_tag)){
				objMissionDetail.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "진행중";
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(0f, 255f, 0f, 255f);
				// The restarted timer works from the object_value and seconde_diff copied onto
				// Script__MissionDetailInfo above.
				objMissionDetail.GetComponent<Script__MissionDetailInfo> ().startMissionTimer ();
			} else if("A".Equals(voMyMissionInfo.confirm_tag)){
				objMissionDetail.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 255f, 0f, 255f);
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "보상받기";
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(255f, 255f, 255f, 255f);
				// A and C replace the countdown text with 연구완료 and fill the bar to 100 of 100.
				objMissionDetail.transform.FindChild("TEXT_PROGRESS").GetComponent<UnityEngine.UI.Text>().text = "연구완료";

				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().valueCurrent = 100;
				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().SetValueMax (100);
			} else if("C".Equals(voMyMissionInfo.confirm_tag)){
				objMissionDetail.transform.FindChild("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = "미션완료";
				objMissionDetail.transform.FindChild("Button").FindChild("Text").GetComponent<UnityEngine.UI.Text>().color = new Color(255f, 255f, 255f, 255f);
				objMissionDetail.transform.FindChild("TEXT_PROGRESS").GetComponent<UnityEngine.UI.Text>().text = "연구완료";
				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().valueCurrent = 100;
				objMissionDetail.transform.FindChild ("FILL_PROGRESS").gameObject.GetComponent<EnergyBar> ().SetValueMax (100);
			}
		}
	}

	public void setMissionInfo(string Result) {
		sound ("menuClick");
		VOMyMissionInfo voMyMissionInfo = JsonMapper.ToObject<VOMyMissionInfo>(Result);
		if (voMyMissionInfo == null) {
			return;
		}
		if (voMyMissionInfo.rtn_code < 0) {
			StartCoroutine (message (voMyMissionInfo.rtn_message, Color.red, 0));
			return;
		}

		// This lookup relies on PANEL_MISSION still being active, as getMissionInfo left it.
		GameObject objMissionDetail = GameObject.Find ("PANEL_MISSION").gameObject.transform.FindChild ("PANEL_MISSION_DETAIL").gameObject;

		if("I".Equals(voMyMissionInfo.confirm_tag)){
			// The row is found by the name getMissionList gave it, so the list must have been
			// built with this mission in it.
			GameObject objMissionListItem = GameObject.Find ("LIST_ITEM_MISSION").gameObject.transform.FindChild(voMyMissionInfo.mission_group_code+"_"+voMyMissionInfo.mission_code).gameObject;
			objMissionListItem.transform.FindChild ("Button").GetComponent<UnityEngine.UI.Image> ().color = new Color (0f, 0f, 0f, 0f);//transparency 
			objMissionListItem.transform.FindChild ("Button").FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = "진행중";
			objMissionListItem.transform.FindChild ("Button").FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().color = new Color (0f, 255f, 0f, 255f);
			objMissionDetail.transform.FindChild ("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);//transparency 
			objMissionDetail.transform.FindChild ("Button").FindChild ("Text").GetComponent<UnityEngine.UI.Text>().text = "진행중";
			objMissionDetail.transform.FindChild ("Button").FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().color = new Color (0f, 255f, 0f, 255f);

			// Starting the timer uses the codes and times getMissionInfo stored on the detail
			// panel for this mission.
			objMissionDetail.GetComponent<Script__MissionDetailInfo> ().startMissionTimer ();
		} else if("C".Equals(voMyMissionInfo.confirm_tag)){
			GameObject objMissionListItem = GameObject.Find ("LIST_ITEM_MISSION").gameObject.transform.FindChild(voMyMissionInfo.mission_group_code+"_"+voMyMissionInfo.mission_code).gameObject;
			objMissionListItem.transform.FindChild ("Button").GetComponent<UnityEngine.UI.Image> ().color = new Color (0f, 0f, 0f, 0f);//transparency 
			objMissionListItem.transform.FindChild ("Button").FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().text = "미션완료";
			objMissionListItem.transform.FindChild ("Button").FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().color = new Color (255f, 255f, 255f, 255f);
			objMissionDetail.transform.FindChild ("Button").GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 0f);//transparency 
			objMissionDetail.transform.FindChild ("Button").FindChild ("Text").GetComponent<UnityEngine.UI.Text>().text = "미션완료";
			objMissionDetail.transform.FindChild ("Button").FindChild ("Text").GetComponent<UnityEngine.UI.Text> ().color = new Color (255f, 255f, 255f, 255f);
			// Rewards are applied when any of reward_iron, reward_coin and reward_NP is not "0".
			if ("0" != (voMyMissionInfo.reward_iron) || "0" != (voMyMissionInfo.reward_coin) || "0" != (voMyMissionInfo.reward_NP)) {
				// Iron and NP are replaced with the totals from the reply, while coins are added
				// locally from reward_coin. For example, fCoin 1000 and reward_coin "250" give
				// 1250.
				voUserInfo.iron = voMyMissionInfo.iron;
				textIronByWorldMap.text = Convert.ToUInt64 (voUserInfo.iron).ToString ("N0");
				voUserInfo.NP = voMyMissionInfo.NP;
				textNPByWorldMap.text = Convert.ToUInt64 (voUserInfo.NP).ToString ("N0");

				fCoin = fCoin + Convert.ToSingle(voMyMissionInfo.reward_coin);

				// The yellow popup lists all three amounts, each formatted with "N0", including
				// any that are "0".
				messagePopUp (string.Empty,  "<color='yellow'>"+ Convert.ToSingle (voMyMissionInfo.reward_iron).ToString ("N0") + " 철 획득!\n\n" + Convert.ToSingle(voMyMissionInfo.reward_coin).ToString ("N0") + " 보상코인  획득!\n\n" + Convert.ToSingle (voMyMissionInfo.reward_NP).ToString ("N0") + " 전술 포인트  획득!</color>");
			}
		}
	}
}
