/*
 * Builds the my-page panels: a missile detail view with buy and upgrade pricing, a postbox list,
 * and a city list with an attack history. Missile details come from the shared voUserInfo,
 * sprMissile and ulCoinGrowth. The postbox and city screens are rebuilt from server response
 * strings. The list builders first destroy every object tagged USER_LIST_ITEM, then clone a prefab
 * once per entry and stack the clones at fixed vertical steps. Buttons get lambdas that either
 * call getMissileDetailInfo again, call the API singleton, or open a popup.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
		/// <summary>
		/// Fills the missile detail panel only for the entry in voUserInfo.listMissileCommonCode
		/// whose code equals MissileCode; if nothing matches, the panel is left as it was. The
		/// arrow buttons call this method again with the neighbouring code, so one method handles
		/// both the first display and paging.
		/// </summary>
		public void getMissileDetailInfo (string MissileCode)
		{
				sound ("menuClick");

				// GameObject.Find returns only active objects, so PANEL_MYPAGE must be active when
				// this runs or the chained calls throw on null.
				GameObject objMissilePanel = GameObject.Find ("PANEL_MYPAGE").gameObject.transform.FindChild ("PANEL_TAP_MISSILE").gameObject.transform.FindChild ("Panel").gameObject;

				for (int i = 0; i < voUserInfo.listMissileCommonCode.Count; i++) {

						VOCommonCode voMissleCommonCode = voUserInfo.listMissileCommonCode [i];

						if (MissileCode.Equals (voMissleCommonCode.code)) {

								// The sprite is picked by list position i, not by the code value,
								// so sprMissile must be in the same order as
								// listMissileCommonCode.
								objMissilePanel.gameObject.transform.FindChild ("IMG_MISSILE").GetComponent<Image> ().sprite = sprMissile [i];
								objMissilePanel.gameObject.transform.FindChild ("TEXT_NAME").GetComponent<Text> ().text = voMissleCommonCode.code_name;
								// value_3 is shown as the attack distance in km and value_4 as the
								// velocity, both printed as received.
								objMissilePanel.gameObject.transform.FindChild ("TEXT_DISTANCE").GetComponent<Text> ().text = "Attack DST : <color='yellow'>" + voMissleCommonCode.value_3 + " km</color>";
								objMissilePanel.gameObject.transform.FindChild ("TEXT_VELOCITY").GetComponent<Text> ().text = "Velocity : <color='yellow'>" + voMissleCommonCode.value_4 + "</color>";

								// The code must parse as an integer, or this throws after the
								// sprite and name are already set. The arrow targets are nCode ±
								// 1, so paging relies on codes being consecutive numbers.
								int nCode = System.Convert.ToInt32 (MissileCode);

								// The left arrow shows only for codes above 1. Listeners are
								// removed before each add so repeat visits don't stack handlers
								// that would reload several times per click.
								if (nCode > 1) {
										objMissilePanel.gameObject.transform.FindChild ("IMG_LARROW").gameObject.SetActive (true);
										objMissilePanel.gameObject.transform.FindChild ("IMG_LARROW").GetComponent<Button> ().onClick.RemoveAllListeners ();
										objMissilePanel.gameObject.transform.FindChild ("IMG_LARROW").GetComponent<Button> ().onClick.AddListener (delegate() {
												getMissileDetailInfo ((nCode - 1).ToString ());
										});
								} else {
										objMissilePanel.gameObject.transform.FindChild ("IMG_LARROW").gameObject.SetActive (false);
										objMissilePanel.gameObject.transform.FindChild ("IMG_LARROW").GetComponent<Button> ().onClick.RemoveAllListeners ();
								}

								// The right arrow shows while the code is below the list length.
								// Example with six entries: code 6 gives 6 < 6, which is false, so
								// the arrow hides; code 5 shows it and it points to 6.
								if (nCode < voUserInfo.listMissileCommonCode.Count) {
										objMissilePanel.gameObject.transform.FindChild ("IMG_RARROW").gameObject.SetActive (true);
										objMissilePanel.gameObject.transform.FindChild ("IMG_RARROW").GetComponent<Button> ().onClick.RemoveAllListeners ();
										objMissilePanel.gameObject.transform.FindChild ("IMG_RARROW").GetComponent<Button> ().onClick.AddListener (delegate() {
												getMissileDetailInfo ((nCode + 1).ToString ());
										});
								} else {
										objMissilePanel.gameObject.transform.FindChild ("IMG_RARROW").gameObject.SetActive (false);
										objMissilePanel.gameObject.transform.FindChild ("IMG_RARROW").GetComponent<Button> ().onClick.RemoveAllListeners ();
								}

								// Level and power stay 0 for any code other than "1" to "6", which
								// sends such entries down the BUY path below.
								ulong ulCurrentLevel = 0;
								ulong ulCurrentPower = 0;

								ulong ulNextLevel = 0;

								// Each numeric code reads one pair of level and value fields on
								// voUserInfo. Convert.ToUInt64 throws on text that is not a
								// non-negative integer.
								if ("1".Equals (voMissleCommonCode.code)) {
										ulCurrentLevel = System.Convert.ToUInt64 (voUserInfo.F14mi_lvl);
										ulCurrentPower = System.Convert.ToUInt64 (voUserInfo.F14mi_val);
								} else if ("2".Equals (voMissleCommonCode.code)) {
										ulCurrentLevel = System.Convert.ToUInt64 (voUserInfo.F16mi_lvl);
										ulCurrentPower = System.Convert.ToUInt64 (voUserInfo.F16mi_val);
								} else if ("3".Equals (voMissleCommonCode.code)) {
										ulCurrentLevel = System.Convert.ToUInt64 (voUserInfo.F18mi_lvl);
										ulCurrentPower = System.Convert.ToUInt64 (voUserInfo.F18mi_val);
								} else if ("4".Equals (voMissleCommonCode.code)) {
										ulCurrentLevel = System.Convert.ToUInt64 (voUserInfo.F15mi_lvl);
										ulCurrentPower = System.Convert.ToUInt64 (voUserInfo.F15mi_val);
								} else if ("5".Equals (voMissleCommonCode.code)) {
										ulCurrentLevel = System.Convert.ToUInt64 (voUserInfo.F35mi_lvl);
										ulCurrentPower = System.Convert.ToUInt64 (voUserInfo.F35mi_val);
								} else if ("6".Equals (voMissleCommonCode.code)) {
										ulCurrentLevel = System.Convert.ToUInt64 (voUserInfo.F22mi_lvl);
										ulCurrentPower = System.Convert.ToUInt64 (voUserInfo.F22mi_val);
								}

								// Comparing the string form with "0" is the same as testing for
								// level zero, which selects the purchase view.
								if ("0".Equals (ulCurrentLevel.ToString ())) {
										objMissilePanel.gameObject.transform.FindChild ("BUTTON_UPGRADE").gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = "BUY";
										// An unowned missile previews level 1 and power +1 rather
										// than the stored zeros.
										objMissilePanel.gameObject.transform.FindChild ("TEXT_LEVEL").GetComponent<Text> ().text = "Level : <color='yellow'>1</color>";
										objMissilePanel.gameObject.transform.FindChild ("TEXT_POWER").GetComponent<Text> ().text = "Attack Power : <color='yellow'>+1</color>";
										// The purchase price is value_1 iron as stored, and
										// value_2 × ulCoinGrowth coins. Example: value_2 = 50 and
										// ulCoinGrowth = 3 shows 150; "N0" adds group separators
										// to larger results, such as 1,500.
										objMissilePanel.gameObject.transform.FindChild ("BUTTON_UPGRADE").gameObject.transform.FindChild ("TEXT_IRON_VALUE").GetComponent<Text> ().text = ": <color='yellow'>" + voMissleCommonCode.value_1 + "</color>";
										objMissilePanel.gameObject.transform.FindChild ("BUTTON_UPGRADE").gameObject.transform.FindChild ("TEXT_COIN_VALUE").GetComponent<Text> ().text = ": <color='yellow'>" + (System.Convert.ToUInt64 (voMissleCommonCode.value_2) * ulCoinGrowth).ToString ("N0") + "</color>";

										objMissilePanel.gameObject.transform.FindChild ("BUTTON_UPGRADE").GetComponent<Button> ().onClick.RemoveAllListeners ();
										objMissilePanel.gameObject.transform.FindChild ("BUTTON_UPGRADE").GetComponent<Button> ().onClick.AddListener (delegate() {
												// The handler recomputes the coin price without
												// "N0", so callSetMissileUpgrade receives plain
												// digits with no separators.
												callSetMissileUpgrade (voMissleCommonCode.code, (System.Convert.ToUInt64 (voMissleCommonCode.value_2) * ulCoinGrowth).ToString ());
										});
								} else {

										// Upgrade costs grow linearly with the next level.
										// Example: level 3, value_1 = 100, value_2 = 50 and
										// ulCoinGrowth = 2 give next level 4, iron 4 × 100 = 400
										// and coins 4 × 50 × 2 = 400.
										ulNextLevel = ulCurrentLevel + 1;

										objMissilePanel.gameObject.transform.FindChild ("BUTTON_UPGRADE").gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = "UPGRADE → LV." + ulNextLevel.ToString ();;
										objMissilePanel.gameObject.transform.FindChild ("TEXT_LEVEL").GetComponent<Text> ().text = "Level : <color='yellow'>" + ulCurrentLevel + "</color>";
										objMissilePanel.gameObject.transform.FindChild ("TEXT_POWER").GetComponent<Text> ().text = "Attack Power : <color='yellow'>+" + ulCurrentPower + "</color>";
										objMissilePanel.gameObject.transform.FindChild ("BUTTON_UPGRADE").gameObject.transform.FindChild ("TEXT_IRON_VALUE").GetComponent<Text> ().text = ": <color='yellow'>" + (ulNextLevel * System.Convert.ToUInt64 (voMissleCommonCode.value_1)).ToString ("N0") + "</color>";
										objMissilePanel.gameObject.transform.FindChild ("BUTTON_UPGRADE").gameObject.transform.FindChild ("TEXT_COIN_VALUE").GetComponent<Text> ().text = ": <color='yellow'>" + (ulNextLevel * (System.Convert.ToUInt64 (voMissleCommonCode.value_2) * ulCoinGrowth)).ToString ("N0") + "</color>";

										objMissilePanel.gameObject.transform.FindChild ("BUTTON_UPGRADE").GetComponent<Button> ().onClick.RemoveAllListeners ();
										objMissilePanel.gameObject.transform.FindChild ("BUTTON_UPGRADE").GetComponent<Button> ().onClick.AddListener (delegate() {
												// ulNextLevel is declared inside this loop pass, so
												// the lambda keeps this call's value; a later call
												// removes this handler before adding its own.
												callSetMissileUpgrade (voMissleCommonCode.code, (ulNextLevel * (System.Convert.ToUInt64 (voMissleCommonCode.value_2) * ulCoinGrowth)).ToString ());
										});
								}

						}
				} 
		} 


		/// <summary>
		/// Parses the postbox response and rebuilds one row per element of its "postBoxList" array.
		/// </summary>
		public void getMyPostList (string Result, string nation)
		{
				JsonData jData = JsonMapper.ToObject (Result);

				// rtn_code is cast to int through LitJson's explicit conversion. A negative code
				// shows rtn_message in red, and the method then still builds the list from the
				// same data.
				if ((int)jData ["rtn_code"] < 0) {
						StartCoroutine (message (jData ["rtn_message"].ToString (), Color.red, 0f));
				}

				// The tab is activated before the GameObject.Find in the parenting step below,
				// because Find skips inactive objects.
				GameObject.Find ("PANEL_MYPAGE").gameObject.transform.FindChild ("PANEL_TAP_POSTBOX").gameObject.SetActive (true);

				// This clears every object in the scene tagged USER_LIST_ITEM, whatever panel it
				// sits in. Destroy takes effect at the end of the frame, so old rows still exist
				// while the new ones are added.
				GameObject[] goUserList = GameObject.FindGameObjectsWithTag ("USER_LIST_ITEM");
				foreach (GameObject go in goUserList) {
						Destroy (go);
				}

				// Rows stack downward in 25-unit steps from the list's local origin: row 0 at y 0,
				// row 1 at −25, row 2 at −50.
				Vector3 nextChildPositionRecord = Vector3.zero;

				for (int i = 0; i < jData ["postBoxList"].Count; i++) {
			
						GameObject objInst = Instantiate (objPrefabPostBoxListItem);
						// Each row is named after its log_no.
						objInst.name = jData ["postBoxList"] [i] ["log_no"].ToString ();
				
						RectTransform childRectTransform = objInst.GetComponent<RectTransform> ();
				
						// SetParent keeps the world transform by default, which is why position,
						// scale and rotation are set afterwards in local terms.
						objInst.transform.SetParent (GameObject.Find ("PANEL_TAP_POSTBOX").gameObject.transform.FindChild ("SCROLL_ITEM_POSTBOX").transform.FindChild ("LIST_ITEM_POSTBOX").transform);

						if (i == 0) {
								childRectTransform.transform.localPosition = objPrefabPostBoxListItem.transform.localPosition;
								// This overwrites the prefab position copied on the line above, so
								// the first row always starts at the zero record.
								childRectTransform.transform.localPosition = new Vector3 (nextChildPositionRecord.x, nextChildPositionRecord.y, nextChildPositionRecord.z);
								nextChildPositionRecord = childRectTransform.transform.localPosition;
						} else {
								childRectTransform.transform.localPosition = new Vector3 (nextChildPositionRecord.x, nextChildPositionRecord.y - 25, nextChildPositionRecord.z);
								nextChildPositionRecord = childRectTransform.transform.localPosition;
						}

						// Copying the prefab's local scale and rotation undoes the changes
						// SetParent made to preserve the world transform.
						childRectTransform.transform.localScale = objPrefabPostBoxListItem.transform.localScale;
						childRectTransform.transform.localRotation = objPrefabPostBoxListItem.transform.localRotation;

						// All four text fields take the row's JSON values through ToString, with
						// no formatting.
						objInst.transform.FindChild ("TEXT_SENDTIME").gameObject.GetComponent<Text> ().text = jData ["postBoxList"] [i] ["log_no"].ToString ();
						objInst.transform.FindChild ("TEXT_SENDER").gameObject.GetComponent<Text> ().text = jData ["postBoxList"] [i] ["sender"].ToString ();
						objInst.transform.FindChild ("TEXT_TYPE").gameObject.GetComponent<Text> ().text = jData ["postBoxList"] [i] ["message_type"].ToString ();
						objInst.transform.FindChild ("TEXT_READ").gameObject.GetComponent<Text> ().text = jData ["postBoxList"] [i] ["isRead"].ToString ();


				}
		}


		/// <summary>
		/// Builds the My City tab from a response deserialized into VOUserInfo. The upper list
		/// shows owned cities with reward and give-up buttons. The lower list is the attack
		/// history, whose rows open a text report.
		/// </summary>
		public void getMyCityList (string Result)
		{
				VOUserInfo voResult = JsonMapper.ToObject<VOUserInfo> (Result);

				// A negative rtn_code shows rtn_message in red, and the tab is then still built
				// from voResult.
				if (voResult.rtn_code < 0) {
						StartCoroutine (message (voResult.rtn_message, Color.red, 0f));
				}

				GameObject.Find ("PANEL_MYPAGE").gameObject.transform.FindChild ("PANEL_TAP_MYCITY").gameObject.SetActive (true);

				// Copies total_list_count from the response into the shared field.
				total_list_count = voResult.total_list_count;

				// my city.
				List<VOCommonCode> cityList = voResult.listCityCommonCode;

				// attack history
				List<VOCommonCode> attackList = voResult.listAttackList;

				GameObject[] goUserList = GameObject.FindGameObjectsWithTag ("USER_LIST_ITEM");
				foreach (GameObject go in goUserList) {
						Destroy (go);
				}
		
				RectTransform listRectTransform = GameObject.Find ("PANEL_TAP_MYCITY").gameObject.transform.FindChild ("SCROLL_ITEM_MYCITY").transform.FindChild ("LIST_ITEM_MYCITY").GetComponent<RectTransform> ();
				// The content height is 30 per city, matching the 30-unit row step below; for
				// example, 4 cities give 120.
				listRectTransform.sizeDelta = new Vector2 (360, cityList.Count * 30);

				// userDetailList is replaced on each call and keyed by row index, so key i maps to
				// cityList[i] from the latest response only.
				userDetailList = new Dictionary<int, object> ();
		
				Vector3 nextChildPositionRecord = Vector3.zero;

				// The owned count comes from this response, while the cap comes from the stored
				// voUserInfo, giving a label such as "3 / 5".
				GameObject.Find ("PANEL_TAP_MYCITY").transform.FindChild ("TEXT_CONQUER_COUNT_LABEL").GetComponent<Text> ().text = cityList.Count + " / " + voUserInfo.conquerable_count;
		
				for (int i = 0; i < cityList.Count; i++) {
			
						Dictionary<string, object> jParams = new Dictionary<string, object> ();
						Dictionary<string, string> dic = new Dictionary<string, string> ();

						VOCommonCode voMyCity = cityList [i];

						string vodata = JsonMapper.ToJson (cityList [i]);
						VOUserList voUserList = JsonMapper.ToObject<VOUserList> (vodata);

						userDetailList.Add (i, voMyCity);
			
						GameObject objInst = Instantiate (PF_MYCITY_LIST_ITEM);
						// Row names join group_code and code, so two cities with the same pair get
						// the same name.
						objInst.name = voMyCity.group_code + voMyCity.code;

						RectTransform childRectTransform = objInst.GetComponent<RectTransform> ();

						objInst.transform.SetParent (GameObject.Find ("PANEL_TAP_MYCITY").gameObject.transform.FindChild ("SCROLL_ITEM_MYCITY").transform.FindChild ("LIST_ITEM_MYCITY").transform);

						if (i == 0) {
								// The first row sits at half the content height minus one step,
								// using integer division. Example with 4 cities: 4 × 30 / 2 − 30 =
								// 30, then rows at 0, −30 and −60. With 3 cities: 45 − 30 = 15,
								// then −15 and −45.
								childRectTransform.transform.localPosition = new Vector3 (nextChildPositionRecord.x, cityList.Count * 30 / 2 - 30, nextChildPositionRecord.z);
								nextChildPositionRecord = childRectTransform.transform.localPosition;
						} else {
								childRectTransform.transform.localPosition = new Vector3 (nextChildPositionRecord.x, nextChildPositionRecord.y - 30, nextChildPositionRecord.z);
								nextChildPositionRecord = childRectTransform.transform.localPosition;
						}

						childRectTransform.transform.localScale = PF_MYCITY_LIST_ITEM.transform.localScale;
						childRectTransform.transform.localRotation = PF_MYCITY_LIST_ITEM.transform.localRotation;
			
						objInst.transform.FindChild ("TEXT_NATION_NAME").gameObject.GetComponent<Text> ().text = voMyCity.nation_text;
						objInst.transform.FindChild ("TEXT_CITY_NAME").gameObject.GetComponent<Text> ().text = voMyCity.code_name;

						// value_2 is shown as the row's coin figure exactly as received.
						objInst.transform.FindChild ("TEXT_COIN").GetComponent<Text> ().text = voMyCity.value_2;

						// The request payload holds the city's code_list_no and the stored
						// encryption_user_no, and is serialized once per row into dic.
						jParams.Add ("code_list_no", voMyCity.code_list_no);
						jParams.Add ("encryption_user_no", PlayerPrefs.GetString ("encryption_user_no"));

						dic.Add ("jsonData", JsonMapper.ToJson (jParams));

						objInst.transform.FindChild ("BTN_COIN").GetComponent<Button> ().onClick.RemoveAllListeners ();
						// Both buttons of a row capture the same dic, so reward and give-up send
						// the same payload and differ only in the names passed to callAPI.
						objInst.transform.FindChild ("BTN_COIN").GetComponent<Button> ().onClick.AddListener (() =>
								Singleton<Script__API>.GetInstance.callAPI ("getCityReward", "getCityReward", dic));

						objInst.transform.FindChild ("BTN_GIVEUP").GetComponent<Button> ().onClick.RemoveAllListeners ();
						objInst.transform.FindChild ("BTN_GIVEUP").GetComponent<Button> ().onClick.AddListener (() =>
								Singleton<Script__API>.GetInstance.callAPI ("getCityGiveUp", "getCityGiveUpByMyPage", dic));

		
				}

				// This shifts the content down by half its height, 15 per city; for example, 4
				// cities give y −60 against a height of 120.
				listRectTransform.anchoredPosition = new Vector2 (0, cityList.Count * -15);


				/////////////////////////////////////////////////////////////////////
				// attack
		
				listRectTransform = GameObject.Find ("PANEL_TAP_MYCITY").gameObject.transform.FindChild ("SCROLL_ITEM_ATTACKLIST").transform.FindChild ("LIST_ITEM_ATTACKLIST").GetComponent<RectTransform> ();
				// A null attackList gives a zero-height list. The size is set before the null
				// check, so an empty history still collapses the area.
				listRectTransform.sizeDelta = new Vector2 (360, (attackList == null ? 0 : attackList.Count) * 20);
		
				nextChildPositionRecord = Vector3.zero;

				// Returning here skips the anchor update at the end, so the attack list's
				// anchoredPosition stays as it was before this call.
				if (attackList == null) {
						return;
				}
		
				for (int i = 0; i < attackList.Count; i++) {
			
						VOCommonCode voAttack = attackList [i];

						GameObject objAttackListItemInst = Instantiate (objPrefabAttackListItem);
						// Attack rows are named by their index in attackList.
						objAttackListItemInst.name = "PF_ATTACK_LIST_ITEM_" + i;

						RectTransform childRectTransform = objAttackListItemInst.GetComponent<RectTransform> ();

						objAttackListItemInst.transform.SetParent (GameObject.Find ("PANEL_TAP_MYCITY").gameObject.transform.FindChild ("SCROLL_ITEM_ATTACKLIST").transform.FindChild ("LIST_ITEM_ATTACKLIST").transform);

						if (i == 0) {
								// This uses the same centering as the city list, with a 20-unit
								// step. Example with 5 entries: 5 × 20 / 2 − 20 = 30, then 10,
								// −10, −30 and −50.
								childRectTransform.transform.localPosition = new Vector3 (nextChildPositionRecord.x, attackList.Count * 20 / 2 - 20, nextChildPositionRecord.z);
								nextChildPositionRecord = childRectTransform.transform.localPosition;
						} else {
								childRectTransform.transform.localPosition = new Vector3 (nextChildPositionRecord.x, nextChildPositionRecord.y - 20, nextChildPositionRecord.z);
								nextChildPositionRecord = childRectTransform.transform.localPosition;
						}

						childRectTransform.transform.localScale = objPrefabAttackListItem.transform.localScale;
						childRectTransform.transform.localRotation = objPrefabAttackListItem.transform.localRotation;


						string resultString = string.Empty;
		
						// The two literal result values get bracketed labels, the second one in
						// red. Any other value is shown raw and also selects the last report
						// branch below.
						if ("방어성공".Equals (voAttack.result)) {
								resultString = "[방어성공]";
						} else if ("방어실패".Equals (voAttack.result)) {
								resultString = "<color='red'>[방어실패]</color>";
						} else {
								resultString = voAttack.result;
						}

						// The row text is the result label, the attack time, code_name and the
						// team name in yellow, followed by a fixed suffix.
						objAttackListItemInst.transform.FindChild ("TEXT_DESCRIPTION").gameObject.GetComponent<Text> ().text =
			resultString + voAttack.attack_time + " " + 
						voAttack.code_name + " → <color='yellow'>" + voAttack.teamname + "</color> 점령시도..";

			// The report text is built once per row and captured by that row's button lambda.
			System.Text.StringBuilder report = new System.Text.StringBuilder ();

			// attack_power and attack_spend_coin must parse as non-negative integers; otherwise
			// Convert.ToUInt64 throws and the remaining rows are not built.
			report.Append ("적은 이번전투의 <color='yellow'>" + System.Convert.ToUInt64 (voAttack.attack_power).ToString ("N0") + "</color> 의 전투력을 끌어들이기 위해 대략 <color='yellow'>" + System.Convert.ToUInt64 (voAttack.attack_spend_coin).ToString ("N0") + "</color> 의 코인을 사용한것으로 보임");


			// The first two branches list the attacker's aircraft counts and missile levels, and
			// differ only in their closing sentence. value_6 to value_11 are printed in the same
			// F14, F16, F18, F15, F35, F22 order as the other counts.
			if ("방어성공".Equals (voAttack.result)) {
				report.Append (voAttack.attack_time);
				report.Append (" 경 ");
				report.Append ("<color='yellow'>" + voAttack.teamname + "</color>");
				report.Append (" 으로부터 ");
				report.Append ("<color='yellow'>" + voAttack.code_name + "</color>");
				report.Append (" 공격 당함\n\n");
				report.Append ("적은");
				report.Append (" F14:<color='yellow'>" + voAttack.F14_count + "</color> ");
				report.Append (",F16:<color='yellow'>" + voAttack.F16_count + "</color> ");
				report.Append (",F18:<color='yellow'>" + voAttack.F18_count + "</color> ");
				report.Append (",F15:<color='yellow'>" + voAttack.F15_count + "</color> ");
				report.Append (",F35:<color='yellow'>" + voAttack.F35_count + "</color> ");
				report.Append (",F22:<color='yellow'>" + voAttack.F22_count + "</color> 기가 출현하였음\n\n");
				report.Append ("미사일 레벨은 각각 ");
				report.Append (" F14:<color='yellow'>" + voAttack.F14mi_lvl + "</color> ");
				report.Append (",F16:<color='yellow'>" + voAttack.F16mi_lvl + "</color> ");
				report.Append (",F18:<color='yellow'>" + voAttack.F18mi_lvl + "</color> ");
				report.Append (",F15:<color='yellow'>" + voAttack.F15mi_lvl + "</color> ");
				report.Append (",F35:<color='yellow'>" + voAttack.F35mi_lvl + "</color> ");
				report.Append (",F22:<color='yellow'>" + voAttack.F22mi_lvl + "</color> 였으며,\n");
				report.Append ("\n이번 공격으로 아군은 ");
				report.Append (" F14:<color='yellow'>" + voAttack.value_6 + "</color> ");
				report.Append (",F16:<color='yellow'>" + voAttack.value_7 + "</color> ");
				report.Append (",F18:<color='yellow'>" + voAttack.value_8 + "</color> ");
				report.Append (",F15:<color='yellow'>" + voAttack.value_9 + "</color> ");
				report.Append (",F35:<color='yellow'>" + voAttack.value_10 + "</color> ");
				report.Append (",F22:<color='yellow'>" + voAttack.value_11 + "</color> ");
				report.Append ("이 남음.\n\n");

			} else if ("방어실패".Equals (voAttack.result)) {
				report.Append (voAttack.attack_time);
				report.Append (" 경 ");
				report.Append ("<color='yellow'>" + voAttack.teamname + "</color>");
				report.Append (" 으로부터 ");
				report.Append ("<color='yellow'>" + voAttack.code_name + "</color>");
				report.Append (" 공격 당함\n\n");
				report.Append ("적은");
				report.Append (" F14:<color='yellow'>" + voAttack.F14_count + "</color> ");
				report.Append (",F16:<color='yellow'>" + voAttack.F16_count + "</color> ");
				report.Append (",F18:<color='yellow'>" + voAttack.F18_count + "</color> ");
				report.Append (",F15:<color='yellow'>" + voAttack.F15_count + "</color> ");
				report.Append (",F35:<color='yellow'>" + voAttack.F35_count + "</color> ");
				report.Append (",F22:<color='yellow'>" + voAttack.F22_count + "</color> 기가 출현하였음\n\n");
				report.Append ("미사일 레벨은 각각 ");
				report.Append (" F14:<color='yellow'>" + voAttack.F14mi_lvl + "</color> ");
				report.Append (",F16:<color='yellow'>" + voAttack.F16mi_lvl + "</color> ");
				report.Append (",F18:<color='yellow'>" + voAttack.F18mi_lvl + "</color> ");
				report.Append (",F15:<color='yellow'>" + voAttack.F15mi_lvl + "</color> ");
				report.Append (",F35:<color='yellow'>" + voAttack.F35mi_lvl + "</color> ");
				report.Append (",F22:<color='yellow'>" + voAttack.F22mi_lvl + "</color> 였으며,\n");
				report.Append ("\n이번 공격으로 남아있던 ");
				report.Append (" F14:<color='yellow'>" + voAttack.value_6 + "</color> ");
				report.Append (",F16:<color='yellow'>" + voAttack.value_7 + "</color> ");
				report.Append (",F18:<color='yellow'>" + voAttack.value_8 + "</color> ");
				report.Append (",F15:<color='yellow'>" + voAttack.value_9 + "</color> ");
				report.Append (",F35:<color='yellow'>" + voAttack.value_10 + "</color> ");
				report.Append (",F22:<color='yellow'>" + voAttack.value_11 + "</color> ");
				report.Append ("이 모두 <color='red'>전멸함</color>.\n\n");

			} else {
				report.Append (voAttack.attack_time);
				report.Append (" 경 ");
				report.Append ("<color='yellow'>" + voAttack.teamname + "</color>");
				report.Append (" 으로부터 ");
				report.Append ("<color='yellow'>" + voAttack.code_name + "</color>");
				report.Append (" 공격 당함\n\n");
				// This branch puts voAttack.result inside the sentence and leaves out the missile
				// levels.
				report.Append ("적은 " + voAttack.result + "를 사용하여");
				report.Append (" F14:<color='yellow'>" + voAttack.F14_count + "</color> ");
				report.Append (",F16:<color='yellow'>" + voAttack.F16_count + "</color> ");
				report.Append (",F18:<color='yellow'>" + voAttack.F18_count + "</color> ");
				report.Append (",F15:<color='yellow'>" + voAttack.F15_count + "</color> ");
				report.Append (",F35:<color='yellow'>" + voAttack.F35_count + "</color> ");
				report.Append (",F22:<color='yellow'>" + voAttack.F22_count + "</color> 를 파괴함\n\n");
				report.Append ("\n이번 공격으로 남아있던 ");
				report.Append (" F14:<color='yellow'>" + voAttack.value_6 + "</color> ");
				report.Append (",F16:<color='yellow'>" + voAttack.value_7 + "</color> ");
				report.Append (",F18:<color='yellow'>" + voAttack.value_8 + "</color> ");
				report.Append (",F15:<color='yellow'>" + voAttack.value_9 + "</color> ");
				report.Append (",F35:<color='yellow'>" + voAttack.value_10 + "</color> ");
				report.Append (",F22:<color='yellow'>" + voAttack.value_11 + "</color> ");
				report.Append ("이 남음.\n\n");

			}

			// Listeners are cleared first so a click opens exactly one popup.
			objAttackListItemInst.transform.FindChild ("Button").GetComponent<Button> ().onClick.RemoveAllListeners ();

			// messagePopUp gets an empty first argument and the finished report text, which is
			// read from the builder at click time.
			objAttackListItemInst.transform.FindChild ("Button").GetComponent<Button> ().onClick.AddListener (() =>
				messagePopUp(string.Empty, report.ToString ()));

		}
		
		// This shifts the content down by half its height, 10 per entry; for example, 5 entries
		// give y −50 against a height of 100.
		listRectTransform.anchoredPosition = new Vector2 (0, attackList.Count * -10);

		}
}
