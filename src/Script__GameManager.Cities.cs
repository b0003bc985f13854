/*
 * Handles server replies for the world-map city screens. Each public method parses a raw JSON
 * result into a VOUserInfo; if rtn_code is negative, it shows rtn_message in red and stops.
 * getCityList rebuilds the scrolling city list and wires each row to call Script__API with
 * "getCityDetailInfo", requesting the first row immediately. getCityDetailInfo fills a two-sided
 * panel that sets the chosen city against the player's own data in the voUserInfo field.
 * addChallenge and setCityAttack store the returned log_no, subtract the price from fCoin and
 * start an automatic battle, while setChallengeResultWin applies the winnings and refreshes the
 * challenge list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;
using System;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Quaternion = UnityEngine.Quaternion;


 

 
public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

	/// <summary>
	/// Rebuilds the city list from a server reply and fills one prefab row per entry in
	/// listCityCommonCode; nation is the fallback used for the requests each row sends.
	/// </summary>
	public void getCityList(string Result, string nation)
	{


		VOUserInfo voUserInfo = JsonMapper.ToObject<VOUserInfo>(Result);
		// A negative rtn_code means the server refused, so nothing in the list is touched and the
		// old rows stay on screen.
		if (voUserInfo.rtn_code < 0)
		{
			StartCoroutine(message(voUserInfo.rtn_message, Color.red, 0));
			return;
		}


 
		// The city panel is switched on before the rows are built, and GameObject.Find only finds
		// active objects; the lookups of PANEL_CITY_LIST below depend on this order.
		GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_CITY").gameObject.SetActive(true);



		total_list_count = voUserInfo.total_list_count;
		List<VOCommonCode> listCityCommonCode = voUserInfo.listCityCommonCode;

		// Every object tagged USER_LIST_ITEM is removed first so that repeated calls do not stack
		// rows; Destroy takes effect at the end of the frame, not at once.
		GameObject[] listItems = GameObject.FindGameObjectsWithTag("USER_LIST_ITEM");
		foreach (GameObject g in listItems)
		{
			Destroy(g);
		}

		// A fresh dictionary on every call, keyed by row index, so index keys cannot collide when
		// Add is called below.
		userDetailList = new Dictionary<int, object>();

		// Holds the local position of the last placed row; each later row is placed relative to
		// it.
		Vector3 prevItemPos = new Vector3();

		for (int i = 0; i < listCityCommonCode.Count; i++)
        { 
			Dictionary<string, object> dic = new Dictionary<string, object>();
			Dictionary<string, string> dicPostData = new Dictionary<string, string>();
		 
			VOCommonCode voUserList = listCityCommonCode[i];

			// Each entry is turned into a VOUserList by writing it to JSON and parsing it back, so
			// any fields whose names match between the two types (teamname is read from it below)
			// carry over.
			string json = JsonMapper.ToJson(listCityCommonCode[i]);


			VOUserList vo = JsonMapper.ToObject<VOUserList>(json);

			// A missing, empty or "0" nation is replaced by the caller's nation argument.
			if(vo.nation == null || vo.nation == string.Empty || vo.nation == "0")
			{  
				vo.nation = nation;
			}
		 


				// Stores the raw VOCommonCode, not the converted vo, under the row index i.
				userDetailList.Add(i, voUserList);

			GameObject obj = Instantiate(objPrefabCityItem);
			// The row is named by joining group_code and code, e.g. group "C" and code "12" give
			// "C12".
			obj.name = voUserList.group_code + voUserList.code;

 
			RectTransform rect = obj.GetComponent<RectTransform>();
			// The row is parented before its localPosition is set. As a result, the positions
			// assigned below are measured inside LIST_ITEM_CITY rather than in world space.
			obj.transform.SetParent(GameObject.Find("PANEL_CITY_LIST").gameObject.transform.FindChild("SCROLL_ITEM_VIEW").transform.FindChild("LIST_ITEM_CITY").transform);

			// Only the first row sends a detail request straight away, so the detail panel opens
			// on a city without a click. That row also takes the prefab's own local position as
			// the top of the list.
			if (i == 0)
			{
				
				dic.Add("code_list_no", voUserList.code_list_no);
				dicPostData.Add("jsonData", JsonMapper.ToJson(dic));
				Script__API.GetInstance.callAPI("getCityDetailInfo", nation, dicPostData);



				rect.transform.localPosition = objPrefabCityItem.transform.localPosition;
				prevItemPos = rect.transform.localPosition;
			}
 
			else
			{

				// Each later row sits 32 units below the previous one, e.g. if the prefab is at y
				// = 0, rows land at 0, -32, -64, -96 and so on.
				rect.transform.localPosition = new Vector3(prevItemPos.x, prevItemPos.y - 32f, prevItemPos.z);
				prevItemPos = rect.transform.localPosition;
		 
			}

				// Scale and rotation are copied from the prefab so that parenting does not leave
				// rows sized or turned differently from the template.
				rect.transform.localScale = objPrefabCityItem.transform.localScale;
				rect.transform.localRotation = objPrefabCityItem.transform.localRotation;
		
			obj.transform.FindChild("TEXT_CITY_NAME").gameObject.GetComponent<Text>().text = voUserList.code_name;
			// Shows value_1 followed by a fixed Korean suffix in the ship-level column.
			obj.transform.FindChild("TEXT_SHIP_LEVEL").gameObject.GetComponent<Text>().text = voUserList.value_1 + "이상";

			// The conqueror name comes from the converted vo, which is why the JSON round trip is
			// needed even though the other texts read voUserList.
			obj.transform.FindChild("TEXT_CONQUER_NAME").gameObject.GetComponent<Text>().text = vo.teamname;

			obj.transform.FindChild("TEXT_COIN").GetComponent<Text>().text = voUserList.value_2;

			// A fresh payload is built for each row. dicPostData is declared inside the loop, so each
			// button's closure keeps its own city's code_list_no.
			dic = new Dictionary<string, object>();
			dic.Add("code_list_no", voUserList.code_list_no);
			dicPostData = new Dictionary<string, string>();
			dicPostData.Add("jsonData", JsonMapper.ToJson(dic));
			// RemoveAllListeners clears listeners added in code, so each button ends up with
			// exactly one runtime click handler.
			obj.GetComponent<Button>().onClick.RemoveAllListeners();
			// The lambda captures both the nation argument and this row's own payload, so clicking
			// any row re-requests details for that row's city.
			obj.GetComponent<Button>().onClick.AddListener(() => Script__API.GetInstance.callAPI("getCityDetailInfo", nation, dicPostData));


		}


	}
	/// <summary>
	/// Fills the two-sided detail panel. The top (home) side describes the requested city, and the
	/// bottom (away) side shows the player's own stored voUserInfo. A shared bar then compares the
	/// two sides by static power.
	/// </summary>
	public void getCityDetailInfo(string Result, string nation)
    {
		// The click sound plays before parsing, so it is heard even when the reply turns out to be
		// an error.
		sound("menuClick");
		VOUserInfo voResult = JsonMapper.ToObject<VOUserInfo>(Result);
		if(voResult == null)
        {
			return;
        }
		if(voResult.rtn_code < 0)
        {
			StartCoroutine(message(voResult.rtn_message, Color.red, 0));
			return;
		}

		// Only the first entry of listCityCommonCode is used. The reply is expected to carry at
		// least one entry, or indexing throws.
		VOCommonCode voUserListHome = voResult.listCityCommonCode[0];



		// The selected city's code_list_no and the nation are written to PlayerPrefs, which keeps
		// them across scenes and sessions.
		PlayerPrefs.SetString("code_list_no", voUserListHome.code_list_no);
		PlayerPrefs.SetString("nation",nation);
					// Both panels are activated before the lookups below, because
					// GameObject.Find("PANEL_USER_DETAIL") returns only active objects.
					GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_CITY").gameObject.SetActive(true);
					GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_CITY").gameObject.transform.FindChild("PANEL_USER_DETAIL").gameObject.SetActive(true);
		
	  GameObject homeUserDetail = GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("DETAIL_HOME").gameObject;
      GameObject awayUserDetail = GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("DETAIL_AWAY").gameObject;

		//내 도시 상세정보시
		if (voUserListHome.teamname == voUserInfo.teamname)
        {
			// Own city, detected by matching team names against the voUserInfo field (not the
			// local reply): the home button is enabled to collect coins via callGetCityReward, and
			// the away button is shown to give the city up.
			GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("DETAIL_HOME").gameObject.transform.FindChild("Button").GetComponent<Button>().interactable = true;

			GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("DETAIL_HOME").gameObject.transform.FindChild("Button").gameObject.transform.FindChild("Text").GetComponent<Text>().text = "<color='green'>코인수거</color>";
			homeUserDetail.transform.FindChild("Button").GetComponent<Button>().onClick.RemoveAllListeners();
			homeUserDetail.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(() => callGetCityReward());

			awayUserDetail.transform.FindChild("Button").gameObject.SetActive(true);
			awayUserDetail.transform.FindChild("Button").GetComponent<Button>().onClick.RemoveAllListeners();
			awayUserDetail.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(() => callGetCityGiveUp());
		

		}
		else

        { 
			// Someone else's city: the give-up button is hidden, and the home button either shows
			// a pending capture or offers to conquer.
			awayUserDetail.transform.FindChild("Button").gameObject.SetActive(false);
			     
             
			// The button is locked when value_5 is not "0" and upt_time, read as an int, is 5 or
			// less. For example, value_5 "Team" with upt_time "3" locks it, while upt_time "6"
			// unlocks it. A non-numeric upt_time throws FormatException.
			if (voUserListHome.value_5 != "0" && Convert.ToInt32(voUserListHome.upt_time)<= 5)
			{
				// The button is made non-interactable instead of having its listeners cleared, so
				// any handler left from an earlier city stays attached but cannot be clicked.
				GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("DETAIL_HOME").gameObject.transform.FindChild("Button").GetComponent<Button>().interactable = false;
				// The red label shows value_5 followed by a fixed Korean phrase on a second line.
				GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("DETAIL_HOME").gameObject.transform.FindChild("Button").gameObject.transform.FindChild("Text").GetComponent<Text>().text ="<color='red'>" + voUserListHome.value_5 + "\n점령시도중</color>";
			}
			else					
            {
				

				GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("DETAIL_HOME").gameObject.transform.FindChild("Button").GetComponent<Button>().interactable = true;

			GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("DETAIL_HOME").gameObject.transform.FindChild("Button").gameObject.transform.FindChild("Text").GetComponent<Text>().text = "<color='green'>점령</color>";
			homeUserDetail.transform.FindChild("Button").GetComponent<Button>().onClick.RemoveAllListeners();
			// The lambda captures this reply's city object, so a later detail load replaces the
			// listener rather than changing what this one attacks.
			homeUserDetail.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(() => battle(voUserListHome, true, "conquer"));
			}
			



			
		}
		

			


		// Home static power sums twelve fields. Each non-empty value other than "0" adds its own
		// number plus a fixed bonus that grows from 10 up to 90000, and skipped fields add no
		// bonus. For example, F14da_val "5" and F16df_val "10" give 5 + 10 + 10 + 2500 = 2525.
		ulong homeStaticPower = 0;
		if (voUserListHome.F14da_val != null && voUserListHome.F14da_val != string.Empty && voUserListHome.F14da_val != "0")
		{

			// Convert.ToUInt64 throws on negative or non-numeric text, which would stop the panel
			// from being filled partway through.
			homeStaticPower += Convert.ToUInt64(voUserListHome.F14da_val) + 10;
		}
		if (voUserListHome.F16da_val != null && voUserListHome.F16da_val != string.Empty && voUserListHome.F16da_val != "0")
		{

			homeStaticPower += Convert.ToUInt64(voUserListHome.F16da_val) + 25;
		}
		if (voUserListHome.F18da_val != null && voUserListHome.F18da_val != string.Empty && voUserListHome.F18da_val != "0")
		{

			homeStaticPower += Convert.ToUInt64(voUserListHome.F18da_val) + 50;
		}
		if (voUserListHome.F15da_val != null && voUserListHome.F15da_val != string.Empty && voUserListHome.F15da_val != "0")
		{

			homeStaticPower += Convert.ToUInt64(voUserListHome.F15da_val) + 100;
		}
		if (voUserListHome.F35da_val != null && voUserListHome.F35da_val != string.Empty && voUserListHome.F35da_val != "0")
		{

			homeStaticPower += Convert.ToUInt64(voUserListHome.F35da_val) + 200;
		}
		if (voUserListHome.F22da_val != null && voUserListHome.F22da_val != string.Empty && voUserListHome.F22da_val != "0")
		{

			homeStaticPower += Convert.ToUInt64(voUserListHome.F22da_val) + 300;
		}
		if (voUserListHome.F14df_val != null && voUserListHome.F14df_val != string.Empty && voUserListHome.F14df_val != "0")
		{

			homeStaticPower += Convert.ToUInt64(voUserListHome.F14df_val) + 800;
		}
		if (voUserListHome.F16df_val != null && voUserListHome.F16df_val != string.Empty && voUserListHome.F16df_val != "0")
		{

			homeStaticPower += Convert.ToUInt64(voUserListHome.F16df_val) + 2500;
		}
		if (voUserListHome.F18df_val != null && voUserListHome.F18df_val != string.Empty && voUserListHome.F18df_val != "0")
		{

			homeStaticPower += Convert.ToUInt64(voUserListHome.F18df_val) + 5000;
		}
		if (voUserListHome.F15df_val != null && voUserListHome.F15df_val != string.Empty && voUserListHome.F15df_val != "0")
		{

			homeStaticPower += Convert.ToUInt64(voUserListHome.F15df_val) + 20000;
		}

		if (voUserListHome.F35df_val != null && voUserListHome.F35df_val != string.Empty && voUserListHome.F35df_val != "0")
		{

			homeStaticPower += Convert.ToUInt64(voUserListHome.F35df_val) + 30000;
		}

		if (voUserListHome.F22df_val != null && voUserListHome.F22df_val != string.Empty && voUserListHome.F22df_val != "0")
		{

			homeStaticPower += Convert.ToUInt64(voUserListHome.F22df_val) + 90000;
		}

		 

		// Falls back to the caller's nation before the sprite lookup, since a nation of "0" would
		// index sprNation at -1.
		if (voUserListHome.nation == null || voUserListHome.nation == string.Empty || voUserListHome.nation == "0")
		{

			voUserListHome.nation = nation;

		} 


		// Nation codes are 1-based: nation "1" picks sprNation[0], "2" picks sprNation[1], and so
		// on.
		homeUserDetail.transform.FindChild("IMG_NATION").GetComponent<Image>().sprite = sprNation[Convert.ToInt32(voUserListHome.nation) - 1];

		homeUserDetail.transform.FindChild("TEXT_TEAM_NAME").GetComponent<Text>().text = voUserListHome.code_name + " :" + voUserListHome.teamname;



		homeUserDetail.transform.FindChild("IMG_LEAGUE").FindChild("Text").gameObject.GetComponent<Text>().text = voUserListHome.league_name;
		// The sprite is reset to the first league image on every call because the panel is reused.
		// The colour is not reset, so a league_no outside 1 to 6 keeps whatever tint the previous
		// city left.
		homeUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().sprite = sprLeagueVIP[0];

		if (voUserListHome.league_no == 1)
		{
			homeUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(255, 255, 0, 255);
		}
		else if (voUserListHome.league_no == 2)
		{
			homeUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
		}
		else if (voUserListHome.league_no == 3)
		{
			homeUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(0, 255, 255, 255);
		}
		else if (voUserListHome.league_no == 4)
		{
			homeUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(255, 0, 0, 255);

		}
		else if (voUserListHome.league_no == 5)
		{
			homeUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
		}
		else if (voUserListHome.league_no == 6)
		{
			// League 6 is the only case that swaps to the second sprite; it is drawn untinted in
			// white.
			homeUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			homeUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().sprite = sprLeagueVIP[1];
		}
		homeUserDetail.transform.FindChild("TEXT_NP").GetComponent<Text>().text = voUserListHome.level.ToString();
		homeUserDetail.transform.FindChild("TEXT_STATIC_POWER").GetComponent<Text>().text = homeStaticPower.ToString();
		// Unit counts for the six aircraft types come from value_6 to value_11 in the order F14,
		// F16, F18, F15, F35, F22. Only the home side shows these counts.
		homeUserDetail.transform.FindChild("TEXT_ARMY_F14_VALUE").GetComponent<Text>().text = voUserListHome.value_6;
		homeUserDetail.transform.FindChild("TEXT_ARMY_F16_VALUE").GetComponent<Text>().text = voUserListHome.value_7;
		homeUserDetail.transform.FindChild("TEXT_ARMY_F18_VALUE").GetComponent<Text>().text = voUserListHome.value_8;
		homeUserDetail.transform.FindChild("TEXT_ARMY_F15_VALUE").GetComponent<Text>().text = voUserListHome.value_9;
		homeUserDetail.transform.FindChild("TEXT_ARMY_F35_VALUE").GetComponent<Text>().text = voUserListHome.value_10;
		homeUserDetail.transform.FindChild("TEXT_ARMY_F22_VALUE").GetComponent<Text>().text = voUserListHome.value_11;

		// Defence levels and, below, damage levels are copied as text straight from the reply,
		// without parsing.
		homeUserDetail.transform.FindChild("TEXT_DEFNESE_F14_VALUE").GetComponent<Text>().text = voUserListHome.F14df_lvl;
		homeUserDetail.transform.FindChild("TEXT_DEFNESE_F16_VALUE").GetComponent<Text>().text = voUserListHome.F16df_lvl;
		homeUserDetail.transform.FindChild("TEXT_DEFNESE_F18_VALUE").GetComponent<Text>().text = voUserListHome.F18df_lvl;
		homeUserDetail.transform.FindChild("TEXT_DEFNESE_F15_VALUE").GetComponent<Text>().text = voUserListHome.F15df_lvl;
		homeUserDetail.transform.FindChild("TEXT_DEFNESE_F35_VALUE").GetComponent<Text>().text = voUserListHome.F35df_lvl;
		homeUserDetail.transform.FindChild("TEXT_DEFNESE_F22_VALUE").GetComponent<Text>().text = voUserListHome.F22df_lvl;

		homeUserDetail.transform.FindChild("TEXT_DAMAGE_F14_VALUE").GetComponent<Text>().text = voUserListHome.F14da_lvl;
		homeUserDetail.transform.FindChild("TEXT_DAMAGE_F16_VALUE").GetComponent<Text>().text = voUserListHome.F16da_lvl;
		homeUserDetail.transform.FindChild("TEXT_DAMAGE_F18_VALUE").GetComponent<Text>().text = voUserListHome.F18da_lvl;
		homeUserDetail.transform.FindChild("TEXT_DAMAGE_F15_VALUE").GetComponent<Text>().text = voUserListHome.F15da_lvl;
		homeUserDetail.transform.FindChild("TEXT_DAMAGE_F35_VALUE").GetComponent<Text>().text = voUserListHome.F35da_lvl;
		homeUserDetail.transform.FindChild("TEXT_DAMAGE_F22_VALUE").GetComponent<Text>().text = voUserListHome.F22da_lvl;

		// Away power applies the same twelve-field formula and bonuses to the player's own
		// voUserInfo field. Any change to the home formula must be mirrored here, or the bar below
		// compares unlike values.
		ulong awayStaticPower = 0;
		/////BOTTOM 자기자신 city//////////	
		if (voUserInfo.F14da_val != null && voUserInfo.F14da_val != string.Empty && voUserInfo.F14da_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F14da_val) + 10;
		}
		if (voUserInfo.F16da_val != null && voUserInfo.F16da_val != string.Empty && voUserInfo.F16da_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F16da_val) + 25;
		}
		if (voUserInfo.F18da_val != null && voUserInfo.F18da_val != string.Empty && voUserInfo.F18da_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F18da_val) + 50;
		}
		if (voUserInfo.F15da_val != null && voUserInfo.F15da_val != string.Empty && voUserInfo.F15da_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F15da_val) + 100;
		}
		if (voUserInfo.F35da_val != null && voUserInfo.F35da_val != string.Empty && voUserInfo.F35da_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F35da_val) + 200;
		}
		if (voUserInfo.F22da_val != null && voUserInfo.F22da_val != string.Empty && voUserInfo.F22da_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F22da_val) + 300;
		}
		if (voUserInfo.F14df_val != null && voUserInfo.F14df_val != string.Empty && voUserInfo.F14df_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F14df_val) + 800;
		}
		if (voUserInfo.F16df_val != null && voUserInfo.F16df_val != string.Empty && voUserInfo.F16df_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F16df_val) + 2500;
		}
		if (voUserInfo.F18df_val != null && voUserInfo.F18df_val != string.Empty && voUserInfo.F18df_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F18df_val) + 5000;
		}
		if (voUserInfo.F15df_val != null && voUserInfo.F15df_val != string.Empty && voUserInfo.F15df_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F15df_val) + 20000;
		}

		if (voUserInfo.F35df_val != null && voUserInfo.F35df_val != string.Empty && voUserInfo.F35df_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F35df_val) + 30000;
		}

		if (voUserInfo.F22df_val != null && voUserInfo.F22df_val != string.Empty && voUserInfo.F22df_val != "0")
		{

			awayStaticPower += Convert.ToUInt64(voUserInfo.F22df_val) + 90000;
		}



		// The away nation has no fallback, so the player's stored nation must already be a valid
		// 1-based code.
		awayUserDetail.transform.FindChild("IMG_NATION").GetComponent<Image>().sprite = sprNation[Convert.ToInt32(voUserInfo.nation) - 1];


		// Unlike the home side, only the team name is shown here, without a city name prefix.
		awayUserDetail.transform.FindChild("TEXT_TEAM_NAME").GetComponent<Text>().text = voUserInfo.teamname;



		awayUserDetail.transform.FindChild("IMG_LEAGUE").FindChild("Text").gameObject.GetComponent<Text>().text = voUserInfo.league_name;
		// The same league sprite reset and tint rules as the home side are applied to the player's
		// league.
		awayUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().sprite = sprLeagueVIP[0];

		if (voUserInfo.league_no == 1)
		{
			awayUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(255, 255, 0, 255);
		}
		else if (voUserInfo.league_no == 2)
		{
			awayUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
		}
		else if (voUserInfo.league_no == 3)
		{
			awayUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(0, 255, 255, 255);
		}
		else if (voUserInfo.league_no == 4)
		{
			awayUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(255, 0, 0, 255);

		}
		else if (voUserInfo.league_no == 5)
		{
			awayUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
		}
		else if (voUserInfo.league_no == 6)
		{
			awayUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			awayUserDetail.transform.FindChild("IMG_LEAGUE").gameObject.GetComponent<Image>().sprite = sprLeagueVIP[1];
		}
		awayUserDetail.transform.FindChild("TEXT_NP").GetComponent<Text>().text = voUserInfo.level.ToString();
		// Static power is shown as a plain integer, without grouping separators.
		awayUserDetail.transform.FindChild("TEXT_STATIC_POWER").GetComponent<Text>().text = awayStaticPower.ToString();

		awayUserDetail.transform.FindChild("TEXT_DEFNESE_F14_VALUE").GetComponent<Text>().text = voUserInfo.F14df_lvl;
		awayUserDetail.transform.FindChild("TEXT_DEFNESE_F16_VALUE").GetComponent<Text>().text = voUserInfo.F16df_lvl;
		awayUserDetail.transform.FindChild("TEXT_DEFNESE_F18_VALUE").GetComponent<Text>().text = voUserInfo.F18df_lvl;
		awayUserDetail.transform.FindChild("TEXT_DEFNESE_F15_VALUE").GetComponent<Text>().text = voUserInfo.F15df_lvl;
		awayUserDetail.transform.FindChild("TEXT_DEFNESE_F35_VALUE").GetComponent<Text>().text = voUserInfo.F35df_lvl;
		awayUserDetail.transform.FindChild("TEXT_DEFNESE_F22_VALUE").GetComponent<Text>().text = voUserInfo.F22df_lvl;

		awayUserDetail.transform.FindChild("TEXT_DAMAGE_F14_VALUE").GetComponent<Text>().text = voUserInfo.F14da_lvl;
		awayUserDetail.transform.FindChild("TEXT_DAMAGE_F16_VALUE").GetComponent<Text>().text = voUserInfo.F16da_lvl;
		awayUserDetail.transform.FindChild("TEXT_DAMAGE_F18_VALUE").GetComponent<Text>().text = voUserInfo.F18da_lvl;
		awayUserDetail.transform.FindChild("TEXT_DAMAGE_F15_VALUE").GetComponent<Text>().text = voUserInfo.F15da_lvl;
		awayUserDetail.transform.FindChild("TEXT_DAMAGE_F35_VALUE").GetComponent<Text>().text = voUserInfo.F35da_lvl;
		awayUserDetail.transform.FindChild("TEXT_DAMAGE_F22_VALUE").GetComponent<Text>().text = voUserInfo.F22da_lvl;

		//도전하기 파워칸 에너지바 채워질 퍼센트
		GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("STATIC_BAR").gameObject.GetComponent<EnergyBar>().valueCurrent = Convert.ToInt32(awayStaticPower);
		// The bar shows the player's share of the combined power. For example, away 1000 and home
		// 2525 set current 1000 and max 3525, about 28 percent full. Convert.ToInt32 throws
		// OverflowException if either value exceeds int.MaxValue.
		GameObject.Find("PANEL_USER_DETAIL").gameObject.transform.FindChild("STATIC_BAR").gameObject.GetComponent<EnergyBar>().SetValueMax(Convert.ToInt32(homeStaticPower + awayStaticPower));
	}



	/// <summary>
	/// Handles the server's answer to starting a challenge; awayPriceTotal is the coin cost as text
	/// and is subtracted only after a successful reply.
	/// </summary>
	public void addChallenge(string Result, string awayPriceTotal)
	{

		// This local shadows the voUserInfo field, so the field is reached through this. below and
		// only log_no is taken from the reply.
		VOUserInfo voUserInfo = JsonMapper.ToObject<VOUserInfo>(Result);

		if (voUserInfo.rtn_code < 0)
		{
			StartCoroutine(message(voUserInfo.rtn_message, Color.red, 0));
			return;
		}

		// The log number is stored on the player's data before the battle starts.
		this.voUserInfo.log_no = voUserInfo.log_no;
		// A non-numeric or negative price throws here, after log_no has already been updated but
		// before the battle starts.
		fCoin = fCoin - Convert.ToUInt64(awayPriceTotal);

		// Runs the battle in challenge mode; setCityAttack does the same with "conquer".
		this.script__Battle.autoBattle("challenge");
	}
	/// <summary>
	/// Same flow as addChallenge for attacking a city: store log_no, pay awayPriceTotal, then run
	/// the battle in conquer mode.
	/// </summary>
	public void setCityAttack(string Result, string awayPriceTotal)
	{

		VOUserInfo voUserInfo = JsonMapper.ToObject<VOUserInfo>(Result);

		if (voUserInfo.rtn_code < 0)
		{
			StartCoroutine(message(voUserInfo.rtn_message, Color.red, 0));
			return;
		}

		this.voUserInfo.log_no = voUserInfo.log_no;
		fCoin = fCoin - Convert.ToUInt64(awayPriceTotal);
		this.script__Battle.autoBattle("conquer");
	}
	/// <summary>
	/// Applies a won challenge: updates iron, closes the virtual battle panel, reloads the
	/// challenge list and pays out any reward. awayPriceTotal is not read here.
	/// </summary>
	public void setChallengeResultWin(string Result, string awayPriceTotal)
	{

		VOUserInfo voUserInfo = JsonMapper.ToObject<VOUserInfo>(Result);
		if (voUserInfo.rtn_code < 0)
		{
			StartCoroutine(message(voUserInfo.rtn_message, Color.red, 0));
			return;
		}

		// Iron is copied from the reply on every successful call, whether or not a reward follows.
		this.voUserInfo.iron = voUserInfo.iron;
		// Formats with N0 for grouping separators, e.g. "1234567" shows as "1,234,567" under an
		// English culture.
		textIronByWorldMap.text = Convert.ToUInt64(this.voUserInfo.iron).ToString("N0");

        //virtualBattle close
        selfClose("PANEL_VIRTUAL_BATTLE");


		// The challenge list is reloaded from page 1 before the reward popup is shown.
		callGetChallengeList(1);
		// The coin reward is paid only when reward_iron is not the text "0". The coin amount
		// itself comes from reward_coin, converted to float.
		if ("0" != voUserInfo.reward_iron)
		{
			this.fCoin = fCoin + Convert.ToSingle(voUserInfo.reward_coin);
			// The popup shows the iron and coin amounts in yellow with fixed Korean wording and an
			// empty title.
			messagePopUp(string.Empty, "<color='yellow'>" + Convert.ToSingle(voUserInfo.reward_iron).ToString("N0") + " 철 획득!\n\n" + Convert.ToSingle(voUserInfo.reward_coin).ToString("N0") + " 보상코인  획득!</color>");

		}
	}



}
