/*
 * Builds and sends the world-map requests for challenges, missions, other players, city conquest,
 * city rewards and missile upgrades, and shows league results and the next-match countdown. Every
 * request method follows the same path: it adjusts the UI tabs, fills a dictionary, serializes it
 * with JsonMapper into a single "jsonData" parameter, and hands it to the Script__API singleton
 * with an API name and a second string argument. The methods share state with the rest of the
 * partial class: voUserInfo supplies version, log number and upgrade data, fCoin gates
 * coin-spending calls, and page_no, total_list_count and vs_remain_time hold paging and countdown
 * progress. PlayerPrefs carries "encryption_user_no", "code_list_no" and "nation" between calls,
 * so those keys must be stored before the methods that read them run.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
using System;


public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Coroutine that fills the league result panel, waits one second, then applies and announces
	/// rewards. Each of the four stats compares the player's value with the vs_ value. If the
	/// player's value is greater, the AWAY panel shows WIN and the HOME panel shows LOSE. Equal
	/// values give DRAW on both sides, and a lower value gives the reverse. For example, level 12
	/// against vs_level 9 writes WIN under PANEL_AWAY/LEVEL and LOSE under PANEL_HOME/LEVEL.
	/// </summary>
	IEnumerator resultAnimation(VOMyLeagueInfo voMyLeagueInfo)
	{
		// GameObject.Find only returns active objects, so "Canvas" must be active, while FindChild
		// also reaches inactive children such as PANEL_LEAGUE_RESULT.
		GameObject objLeagueResult = GameObject.Find ("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild ("PANEL_LEAGUE_RESULT").gameObject;
		if (voMyLeagueInfo.level > voMyLeagueInfo.vs_level) {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "WIN";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (0, 255, 0, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "LOSE";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 0, 0, 255);
		} else if (voMyLeagueInfo.level == voMyLeagueInfo.vs_level) {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "DRAW";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 255, 255, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "DRAW";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 255, 255, 255);
		} else {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "LOSE";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 0, 0, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "WIN";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("LEVEL").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (0, 255, 0, 255);
		}

		// Same three-way comparison as the level block, applied to flight power under the POWER
		// rows.
		if (voMyLeagueInfo.flight_power > voMyLeagueInfo.vs_flight_power) {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "WIN";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (0, 255, 0, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "LOSE";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 0, 0, 255);
		} else if (voMyLeagueInfo.flight_power == voMyLeagueInfo.vs_flight_power) {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "DRAW";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 255, 255, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "DRAW";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 255, 255, 255);
		} else {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "LOSE";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 0, 0, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "WIN";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("POWER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (0, 255, 0, 255);
		}

		// Same three-way comparison for conquer count under the CONQUER rows.
		if (voMyLeagueInfo.conquer_count > voMyLeagueInfo.vs_conquer_count) {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "WIN";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (0, 255, 0, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "LOSE";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 0, 0, 255);
		} else if (voMyLeagueInfo.conquer_count == voMyLeagueInfo.vs_conquer_count) {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "DRAW";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 255, 255, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "DRAW";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 255, 255, 255);
		} else {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "LOSE";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 0, 0, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "WIN";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("CONQUER").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (0, 255, 0, 255);
		}

		// Same three-way comparison for daily wins under the DAILYWIN rows.
		if (voMyLeagueInfo.daily_win_count > voMyLeagueInfo.vs_daily_win_count) {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "WIN";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (0, 255, 0, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "LOSE";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 0, 0, 255);
		} else if (voMyLeagueInfo.daily_win_count == voMyLeagueInfo.vs_daily_win_count) {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "DRAW";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 255, 255, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "DRAW";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 255, 255, 255);
		} else {
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "LOSE";
			objLeagueResult.transform.FindChild ("PANEL_AWAY").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (255, 0, 0, 255);
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().text = "WIN";
			objLeagueResult.transform.FindChild ("PANEL_HOME").FindChild ("DAILYWIN").FindChild ("TEXT_RESULT").gameObject.GetComponent<Text> ().color = new Color (0, 255, 0, 255);
		}

		// The pause lets the result labels show before the reward popup appears.
		yield return new WaitForSeconds (1f);

		// Iron, NP and coin are all applied only when the iron reward is nonzero, so a result with
		// zero iron but nonzero NP or coin adds nothing and shows no popup.
		if (voMyLeagueInfo.reward_iron != 0) {
			// Reward amounts are converted to unsigned totals, so a negative reward would throw instead
			// of lowering the total. The sum is shown with thousands separators and stored back as a
			// plain string.
			textIronByWorldMap.text = (System.Convert.ToUInt64 (voUserInfo.iron) + System.Convert.ToUInt64(voMyLeagueInfo.reward_iron)).ToString("N0");
			voUserInfo.iron = (System.Convert.ToUInt64 (voUserInfo.iron) + System.Convert.ToUInt64(voMyLeagueInfo.reward_iron)).ToString();

			// NP follows the same sum-display-store pattern as iron, so the same unsigned
			// conversion rule applies to reward_NP.
			textNPByWorldMap.text = (System.Convert.ToUInt64 (voUserInfo.NP) + System.Convert.ToUInt64(voMyLeagueInfo.reward_NP)).ToString("N0");
			voUserInfo.NP = (System.Convert.ToUInt64 (voUserInfo.NP) + System.Convert.ToUInt64(voMyLeagueInfo.reward_NP)).ToString();

			// The reward is added as a float, so very large coin rewards lose precision.
			fCoin += System.Convert.ToSingle(voMyLeagueInfo.reward_coin);

			// The popup amounts are formatted from float conversions, so they are for display only
			// and do not feed back into the stored totals.
			messagePopUp (string.Empty, "<color='yellow'>" + System.Convert.ToSingle(voMyLeagueInfo.reward_iron).ToString("N0") + " 철 획득!\n\n" +
				System.Convert.ToSingle(voMyLeagueInfo.reward_coin).ToString("N0") + " 보상코인  획득!\n\n" + 
				System.Convert.ToSingle(voMyLeagueInfo.reward_NP).ToString("N0") + " 전술포인트 획득!</color>"); 
		}
		// Yielding null ends the coroutine one frame after the rewards are applied.
		yield return null;
	}

	/// <summary>
	/// Updates the next-match countdown on each call and stops its own repeated invoke once the
	/// league panel is hidden. vs_remain_time is in milliseconds and drops by 1000 per call, so the
	/// display moves down one second each time the method is invoked.
	/// </summary>
	void remain_time() {
		if (GameObject.Find ("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild ("PANEL_LEAGUE").gameObject.activeSelf) {
			GameObject objPanel = GameObject.Find ("Canvas").gameObject.transform.FindChild ("PANEL_WORLDMAP").FindChild ("PANEL_LEAGUE").FindChild ("PANEL_TEAM_LIST").gameObject;

			// Example: vs_remain_time 3723000 gives Hours 1, Minutes 2 and Seconds 3, which
			// formats as "1시간02분03초".
			TimeSpan t = TimeSpan.FromMilliseconds(vs_remain_time);

			string remainTime = string.Format("{0:D1}시간{1:D2}분{2:D2}초", 
				t.Hours, 
				t.Minutes, 
				t.Seconds, 
				t.Milliseconds);
			objPanel.transform.FindChild ("TEXT_NEXT_VS_TIME").GetComponent<Text> ().text = "다음경기 "+remainTime + " 남음.";

			// The text is written before the decrement, so at 1000 ms the "00분01초" value is
			// overwritten in the same call by the in-progress text once the value reaches 0.
			vs_remain_time -= 1000;
			if (vs_remain_time <= 0) {
				// Clamping keeps the value at 0, so later calls show zero time and then the
				// in-progress text again, rather than negative spans.
				vs_remain_time = 0;
				objPanel.transform.FindChild ("TEXT_NEXT_VS_TIME").GetComponent<Text> ().text = "경기진행중...";
			}
		} else {
			// Cancelling here means the countdown must be restarted by whatever code invokes it
			// again when the league panel reopens.
			CancelInvoke ("remain_time");
		}
	}

	/// <summary>
	/// Requests one page of challenge opponents, 10 entries per page, after switching the bottom
	/// and menu tabs so only the challenge tab is selected.
	/// </summary>
	public void callGetChallengeList(int page_no) {

		disableUnselectTag ("UI_BOTTOM");
		disableUnselectTag ("UI_MENU");

		enableSelectTag ("BUTTON_TAP_CHALLENGE");

		// PANEL_WORLDMAP must already be active for GameObject.Find to locate it; the challenge
		// panel itself is found through FindChild and activated before the request returns.
		GameObject.Find ("PANEL_WORLDMAP").gameObject.transform.FindChild ("PANEL_CHALLENGE").gameObject.SetActive (true);

		var jsonData = new Dictionary<string, object>();
		jsonData.Add ("ver", voUserInfo.ver);
		jsonData.Add ("page_no", page_no);
		jsonData.Add ("list_count", 10);
		jsonData.Add ("encryption_user_no", PlayerPrefs.GetString ("encryption_user_no"));
	
		var parameters = new Dictionary<string, string>();
		parameters.Add("jsonData", JsonMapper.ToJson(jsonData));

		// "CHALLENGE" is passed as the second argument, which keeps this response apart from the
		// other getUserList-style calls.
		Singleton<Script__API>.GetInstance.callAPI ("getUserList", "CHALLENGE", parameters);
	}

	/// <summary>
	/// Sends only the version and user number; unlike the list calls, it activates no panel here.
	/// </summary>
	public void callGetMissionList() {

		disableUnselectTag ("UI_BOTTOM");
		disableUnselectTag ("UI_MENU");

		enableSelectTag ("BUTTON_TAP_MISSION");

		var jsonData = new Dictionary<string, object>();
		jsonData.Add ("ver", voUserInfo.ver);
		jsonData.Add ("encryption_user_no", PlayerPrefs.GetString ("encryption_user_no"));

		var parameters = new Dictionary<string, string>();
		parameters.Add("jsonData", JsonMapper.ToJson(jsonData));

		Singleton<Script__API>.GetInstance.callAPI ("getMissionList", "getMissionList", parameters);
	}

	/// <summary>
	/// Requests two lists for the other-player tab with identical parameters: one by NP under
	/// "NEWUSER" and one by level under "TOPRANK". Both use the given page and 10 entries.
	/// </summary>
	public void callGetOtherPlyerList(int page_no) {

		disableUnselectTag ("UI_BOTTOM");
		disableUnselectTag ("UI_MENU");

		enableSelectTag ("BUTTON_TAP_OTHER_PLAYER");

		GameObject.Find ("PANEL_WORLDMAP").gameObject.transform.FindChild ("PANEL_OTHER_PLAYER").gameObject.SetActive (true);

		var jsonData = new Dictionary<string, object>();
		jsonData.Add ("ver", voUserInfo.ver);
		jsonData.Add ("page_no", page_no);
		jsonData.Add ("list_count", 10);
		jsonData.Add ("encryption_user_no", PlayerPrefs.GetString ("encryption_user_no"));

		var parameters = new Dictionary<string, string>();
		parameters.Add("jsonData", JsonMapper.ToJson(jsonData));

		// The same parameters dictionary is reused for both calls, so both requests carry the same
		// page_no.
		Singleton<Script__API>.GetInstance.callAPI ("getUserListByNP", "NEWUSER", parameters);
		Singleton<Script__API>.GetInstance.callAPI ("getUserListByLevel", "TOPRANK", parameters);
	}

	/// <summary>
	/// Sends no request: it only selects the conquer tab and prompts the player to pick a nation.
	/// The city list is fetched later by callGetConquerListByNation.
	/// </summary>
	public void callGetCityList() {

		disableUnselectTag ("UI_BOTTOM");
		disableUnselectTag ("UI_MENU");

		enableSelectTag ("BUTTON_TAP_CONQUER_LIST");

		// 국가 선정 
		StartCoroutine (message ("점령할 국가를 선택해주세요", Color.yellow, 0f));
	}

	/// <summary>
	/// Fetches the first 100 cities of a nation. Unlike the other requests, the payload carries
	/// neither the version nor the user number.
	/// </summary>
	public void callGetConquerListByNation(string nation) {

		disableUnselectTag ("UI_BOTTOM");
		disableUnselectTag ("UI_MENU");

		enableSelectTag ("BUTTON_TAP_CONQUER_LIST");

		var jsonData = new Dictionary<string, object>();
		jsonData.Add ("nation", nation);
		jsonData.Add ("page_no", 1);
		jsonData.Add ("list_count", 100);

		var parameters = new Dictionary<string, string>();
		parameters.Add("jsonData", JsonMapper.ToJson(jsonData));
		// The nation is stored in PlayerPrefs so later steps can read which nation is being shown;
		// the nation string is also the second argument of the call.
		PlayerPrefs.SetString ("nation", nation);

		Singleton<Script__API>.GetInstance.callAPI ("getCityList", nation, parameters);
	}

	/// <summary>
	/// Sends an attack on a city or a challenge against another user, after checking that fCoin
	/// covers the total price. The payload combines the defender's data from voUserListHome, the
	/// attacker's fleet and upgrade data from voUserInfo, and the unit counts typed into every
	/// ITEM_AWAY input field. For example, with fCoin 500 and a price of 800, the method shows the
	/// red coin message and sends nothing.
	/// </summary>
	public void callSetCityAttack(VOCommonCode voUserListHome, ulong ulAwayPowerTotal, ulong ulAwayPriceTotal, string mode) { 
		// 코인 체크 
		if (fCoin < ulAwayPriceTotal) {
			StartCoroutine (message ("코인이 부족합니다.", Color.red, 0f));
			return;
		}

		var jsonData = new Dictionary<string, object>();
		jsonData.Add ("encryption_user_no", PlayerPrefs.GetString ("encryption_user_no"));
		jsonData.Add ("code_list_no", voUserListHome.code_list_no);
		jsonData.Add ("log_no", voUserInfo.log_no);
		jsonData.Add ("defense_user", voUserListHome.user_no);
		jsonData.Add ("defense_user_level", voUserListHome.level);
		jsonData.Add ("userFlightList", voUserInfo.userFlightList); 
		jsonData.Add ("hashUpgradeList", voUserInfo.hashUpgradeList); 
		jsonData.Add ("attack_power", ulAwayPowerTotal);
		jsonData.Add ("attack_spend_coin", ulAwayPriceTotal);
		jsonData.Add ("coinGrowth", voUserInfo.coinGrowth);
		// Each key is the object's name plus "_count", holding the raw input text. Dictionary.Add
		// throws if two ITEM_AWAY objects share a name or if a name plus "_count" equals an
		// existing key.
		foreach (GameObject objAway in GameObject.FindGameObjectsWithTag("ITEM_AWAY")) {
			jsonData.Add (objAway.name+"_count", objAway.transform.FindChild ("INPUT_COUNT").GetComponent<InputField> ().text);
		}
		jsonData.Add ("F14_missile_level", voUserInfo.F14mi_lvl);
		jsonData.Add ("F16_missile_level", voUserInfo.F16mi_lvl);
		jsonData.Add ("F18_missile_level", voUserInfo.F18mi_lvl);
		jsonData.Add ("F15_missile_level", voUserInfo.F15mi_lvl);
		jsonData.Add ("F35_missile_level", voUserInfo.F35mi_lvl);
		jsonData.Add ("F22_missile_level", voUserInfo.F22mi_lvl);
		jsonData.Add ("F14_missile_value", voUserInfo.F14mi_val);
		jsonData.Add ("F16_missile_value", voUserInfo.F16mi_val);
		jsonData.Add ("F18_missile_value", voUserInfo.F18mi_val);
		jsonData.Add ("F15_missile_value", voUserInfo.F15mi_val);
		jsonData.Add ("F35_missile_value", voUserInfo.F35mi_val);
		jsonData.Add ("F22_missile_value", voUserInfo.F22mi_val);

		// The defender's per-type counts come from value_6 through value_11 of the code entry, in
		// the order F14, F16, F18, F15, F35, F22.
		jsonData.Add ("defense_F14_count", voUserListHome.value_6);
		jsonData.Add ("defense_F16_count", voUserListHome.value_7);
		jsonData.Add ("defense_F18_count", voUserListHome.value_8);
		jsonData.Add ("defense_F15_count", voUserListHome.value_9);
		jsonData.Add ("defense_F35_count", voUserListHome.value_10);
		jsonData.Add ("defense_F22_count", voUserListHome.value_11);
		// The defender's coin string is parsed as a float and truncated to an unsigned integer.
		// For example, "1234.7" is sent as "1234", and a negative or non-numeric value throws.
		jsonData.Add ("coin", Convert.ToUInt64(Convert.ToSingle(voUserListHome.coin)).ToString());

		var parameters = new Dictionary<string, string>();
		parameters.Add("jsonData", JsonMapper.ToJson(jsonData));

		// Only the exact string "conquer" selects setCityAttack; any other mode, including null,
		// sends addChallenge. Both pass the price as the second argument.
		if ("conquer".Equals (mode)) {
			Singleton<Script__API>.GetInstance.callAPI ("setCityAttack", ulAwayPriceTotal.ToString (), parameters);
		} else {
			Singleton<Script__API>.GetInstance.callAPI ("addChallenge", ulAwayPriceTotal.ToString (), parameters);
		}
	}

	/// <summary>
	/// Reports a won attack or challenge with the remaining ITEM_AWAY counts. The city comes from
	/// the "code_list_no" value in PlayerPrefs, not from a parameter, so it must be saved before
	/// this is called.
	/// </summary>
	public void callSetCityAttackResultWin(string mode) { 

		var jsonData = new Dictionary<string, object>();
		jsonData.Add ("ver", voUserInfo.ver);
		jsonData.Add ("encryption_user_no", PlayerPrefs.GetString ("encryption_user_no"));
		jsonData.Add ("code_list_no", PlayerPrefs.GetString ("code_list_no"));
		jsonData.Add ("log_no", voUserInfo.log_no);
		foreach (GameObject objAway in GameObject.FindGameObjectsWithTag("ITEM_AWAY")) {
			jsonData.Add (objAway.name+"_count", objAway.transform.FindChild ("INPUT_COUNT").GetComponent<InputField> ().text);
		}

		var parameters = new Dictionary<string, string>();
		parameters.Add("jsonData", JsonMapper.ToJson(jsonData));

		if ("conquer".Equals (mode)) {
			Singleton<Script__API>.GetInstance.callAPI ("setCityAttackResultWin", "setCityAttackResultWin", parameters);
		} else {
			Singleton<Script__API>.GetInstance.callAPI ("setChallengeResultWin", "setChallengeResultWin", parameters);
		}
	}

	/// <summary>
	/// Mirror of the win report, but it sends the counts from ITEM_HOME objects. The mode chooses
	/// between the city and challenge lose endpoints in the same way.
	/// </summary>
	public void callSetCityAttackResultLose(string mode) { 

		var jsonData = new Dictionary<string, object>();
		jsonData.Add ("ver", voUserInfo.ver);
		jsonData.Add ("encryption_user_no", PlayerPrefs.GetString ("encryption_user_no"));
		jsonData.Add ("code_list_no", PlayerPrefs.GetString ("code_list_no"));
		jsonData.Add ("log_no", voUserInfo.log_no);
		foreach (GameObject objHome in GameObject.FindGameObjectsWithTag("ITEM_HOME")) {
			jsonData.Add (objHome.name+"_count", objHome.transform.FindChild ("INPUT_COUNT").GetComponent<InputField> ().text);
		}

		var parameters = new Dictionary<string, string>();
		parameters.Add("jsonData", JsonMapper.ToJson(jsonData));

		if ("conquer".Equals (mode)) {
			Singleton<Script__API>.GetInstance.callAPI ("setCityAttackResultLose", "setCityAttackResultLose", parameters);
		} else {
			Singleton<Script__API>.GetInstance.callAPI ("setChallengeResultLose", "setChallengeResultLose", parameters);
		}
	}

	/// <summary>
	/// Claims the reward for the city whose code_list_no is stored in PlayerPrefs; it carries no
	/// version field.
	/// </summary>
	public void callGetCityReward() { 

		var jsonData = new Dictionary<string, object>();
		jsonData.Add ("encryption_user_no", PlayerPrefs.GetString ("encryption_user_no"));
		jsonData.Add ("code_list_no", PlayerPrefs.GetString ("code_list_no"));

		var parameters = new Dictionary<string, string>();
		parameters.Add("jsonData", JsonMapper.ToJson(jsonData));

		Singleton<Script__API>.GetInstance.callAPI ("getCityReward", "getCityReward", parameters);
	}

	/// <summary>
	/// Gives up the city identified by the stored code_list_no, with the same two-field payload as
	/// the reward claim.
	/// </summary>
	public void callGetCityGiveUp() { 

		var jsonData = new Dictionary<string, object>();
		jsonData.Add ("encryption_user_no", PlayerPrefs.GetString ("encryption_user_no"));
		jsonData.Add ("code_list_no", PlayerPrefs.GetString ("code_list_no"));

		var parameters = new Dictionary<string, string>();
		parameters.Add("jsonData", JsonMapper.ToJson(jsonData));

		Singleton<Script__API>.GetInstance.callAPI ("getCityGiveUp", "getCityGiveUp", parameters);
	}

	/// <summary>
	/// Requests a missile upgrade when fCoin covers the price. The price arrives as a string, so a
	/// non-numeric value makes Convert.ToInt64 throw before the coin check, and an upgrade costing
	/// more than fCoin shows the red message and stops.
	/// </summary>
	public void callSetMissileUpgrade(string code, string price) { 
		// 코인 체크 
		if (fCoin < Convert.ToInt64(price)) {
			StartCoroutine (message ("코인이 부족합니다.", Color.red, 0f));
			return;
		}

		var jsonData = new Dictionary<string, object>();
		jsonData.Add ("encryption_user_no", PlayerPrefs.GetString ("encryption_user_no"));
		jsonData.Add ("code", code);

		var parameters = new Dictionary<string, string>();
		parameters.Add("jsonData", JsonMapper.ToJson(jsonData));

		// The upgrade code is sent both in the payload and as the second argument of the call.
		Singleton<Script__API>.GetInstance.callAPI ("setMissileUpgrade", code, parameters);
	}

	/// <summary>
	/// Advances the other-player list by one page when more entries remain, updates the paging
	/// buttons under the named panel, and reloads the list. Example: with total_list_count 25 and
	/// page_no 1, 10 &lt; 25 moves to page 2; then 20 &lt; 25 keeps Next visible and page 2 shows
	/// Previous. On page 3, 30 is not below 25, so the page stays at 3 and Next is hidden.
	/// </summary>
	public void nextPage(string objName) {
		// The click sound is instantiated under the "SOUND" object, which must exist and be active
		// for GameObject.Find to return it.
		GameObject soundEffect = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
		soundEffect.transform.parent = GameObject.Find ("SOUND").transform;

		// The increment is guarded, so repeated calls on the last page do not go past it, yet the
		// list is still requested again.
		if (page_no * 10 < total_list_count) {
			page_no++;
		}
		if (page_no * 10 < total_list_count) {
			GameObject.Find (objName).gameObject.transform.FindChild ("PANEL_USER_LIST").gameObject.transform.FindChild ("BUTTON_NEXT_PAGE").gameObject.SetActive(true);
		} else {
			GameObject.Find (objName).gameObject.transform.FindChild ("PANEL_USER_LIST").gameObject.transform.FindChild ("BUTTON_NEXT_PAGE").gameObject.SetActive(false);
		}

		if (page_no != 1) {
			GameObject.Find (objName).gameObject.transform.FindChild ("PANEL_USER_LIST").gameObject.transform.FindChild ("BUTTON_PREVIOUS_PAGE").gameObject.SetActive(true);
		} else {
			GameObject.Find (objName).gameObject.transform.FindChild ("PANEL_USER_LIST").gameObject.transform.FindChild ("BUTTON_PREVIOUS_PAGE").gameObject.SetActive(false);
		}

		// The reload always uses the other-player request, whatever objName is; objName only
		// decides which panel's buttons change.
		callGetOtherPlyerList (page_no);
	}
}
