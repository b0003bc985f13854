/*
 * Drives the game manager's menus and popups: it applies a sign-up result to the cached user info,
 * builds the upgrade list for a ship or plane, rotates localized tips, and steps through tutorial
 * pages whose position is kept in PlayerPrefs. Panels open by activating children found by name
 * under "Canvas", "PANEL_POPUP" or "PANEL_WORLDMAP", and the shared isPopUp flag is set when one
 * opens and cleared through setIsPopUp or selfClose. The tab handlers each serialize a small map
 * into a single "jsonData" post field and pass it to Script__API. GameObject.Find only returns
 * active objects, so each named root must be active in the scene when these methods run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SmartLocalization;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public partial class Script__GameManager : MonoBehaviour {

	/// <summary>
	/// Parses the server's JSON reply into a VOUserInfo. A negative rtn_code shows the server's
	/// message in red, zero is a successful sign-up, and a positive code falls through both
	/// branches and does nothing.
	/// </summary>
	public void setMember(string Result)
	{
		VOUserInfo result = JsonMapper.ToObject<VOUserInfo> (Result);
		if (result.rtn_code < 0) {
			StartCoroutine (message (result.rtn_message, Color.red, 0f));
		} else if(result.rtn_code == 0){

			StartCoroutine (message ("회원가입성공 환영합니다.~", Color.green, 0f));
			// Closes the team registration panel once sign-up succeeds.
			GameObject.Find ("Canvas").transform.FindChild ("PF_TEAM_REGIST").gameObject.SetActive (false);

			// The sign-up booster gift is added to the current count rather than replacing it.
			nSuperBoosterCount = nSuperBoosterCount + result.superBoosterCount;
			// Fields are copied one by one onto the existing voUserInfo instead of replacing the
			// object, so fields not listed here, such as ver used by callGetWeaponInfo, keep their
			// current values.
			voUserInfo.teamname = result.teamname;
			voUserInfo.nation = result.nation;
			voUserInfo.user_no = result.user_no;
			voUserInfo.df_lvl = result.df_lvl;
			voUserInfo.df_val = result.df_val;
			voUserInfo.da_lvl = result.da_lvl;
			voUserInfo.da_val = result.da_val;
			voUserInfo.F14df_lvl = result.F14df_lvl;
			voUserInfo.F14df_val = result.F14df_val;
			voUserInfo.F14da_lvl = result.F14da_lvl;
			voUserInfo.F14da_val = result.F14da_val;
			voUserInfo.F16df_lvl = result.F16df_lvl;
			voUserInfo.F16df_val = result.F16df_val;
			voUserInfo.F16da_lvl = result.F16da_lvl;
			voUserInfo.F16da_val = result.F16da_val;
			voUserInfo.F18df_lvl = result.F18df_lvl;
			voUserInfo.F18df_val = result.F18df_val;
			voUserInfo.F18da_lvl = result.F18da_lvl;
			voUserInfo.F18da_val = result.F18da_val;
			voUserInfo.F15df_lvl = result.F15df_lvl;
			voUserInfo.F15df_val = result.F15df_val;
			voUserInfo.F15da_lvl = result.F15da_lvl;
			voUserInfo.F15da_val = result.F15da_val;
			voUserInfo.F35df_lvl = result.F35df_lvl;
			voUserInfo.F35df_val = result.F35df_val;
			voUserInfo.F35da_lvl = result.F35da_lvl;
			voUserInfo.F35da_val = result.F35da_val;
			voUserInfo.F22df_lvl = result.F22df_lvl;
			voUserInfo.F22df_val = result.F22df_val;
			voUserInfo.F22da_lvl = result.F22da_lvl;
			voUserInfo.F22da_val = result.F22da_val;
			voUserInfo.listSWCommonCode = result.listSWCommonCode;
			// nation is a 1-based numeric string: nation "3" selects sprNation[2]. A non-numeric
			// value makes Convert throw, and a value outside 1..sprNation.Length goes out of
			// range.
			objImgNation.GetComponent<Image> ().sprite = sprNation [Convert.ToInt32 (voUserInfo.nation) - 1];
            
            TEXT_TEAMNAME.text = result.teamname;

            // An empty message type makes messagePopUp hide its update button, so only the gift
            // text is shown.
            messagePopUp(string.Empty, "<color='yellow'>가입선물 슈퍼부스터 " + result.superBoosterCount + " 지급!</color>");
			callGetChallengeList(1);

            // A non-zero recovery_level opens the recovery popup and stores the target stage. The
            // reward is added to fCoin here, while the popup is still open, not when
            // recoveryExecute closes it.
            if(result.recovery_level != 0)
            {
                isPopUp = true;
                GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_POPUP_RECOVERY").FindChild("Text").GetComponent<Text>().text = "복구용 모드가 적용됩니다.\n이번판 보스를 물리치면 해당 복구 스테이지(<color='yellow'>("+result.recovery_level+")</color>로 바로 이동합니다.\n보상 코인 리워드:"+result.recovery_reward+"\n 진행하시겠습니까?";
                GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_POPUP_RECOVERY").gameObject.SetActive(true);
                recovery_level = result.recovery_level;
                fCoin = fCoin + System.Convert.ToSingle(result.recovery_reward);
            }
		}
	}


    /// <summary>
    /// Builds the upgrade panel for one unit ("SHIP1" or a plane name). During a battle it only
    /// shows a localized refusal. Otherwise it opens the panel, removes objects tagged ITEM, plays
    /// a click sound and fills LIST_UPGRADE with one row per matching upgrade entry.
    /// </summary>
    public void upgradeMenu(string upgradeObjectName)
    {
		if (isBattle) 
		{
            StartCoroutine(message(SmartLocalization.LanguageManager.Instance.GetTextValue("notUpgradeText"), Color.red, 0.0f));
			
		} 
		else 
		{
            GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_UPGRDE").gameObject.SetActive(true);
			GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_UPGRDE").gameObject.transform.FindChild("TITLE").gameObject.transform.FindChild("Text").GetComponent<Text>().text = "<color='red'>"+upgradeObjectName+"</color> UPGRADE";
			GameObject.Find("FocusCamera").GetComponent<Camera>().enabled = true;

			GameObject[] items  = GameObject.FindGameObjectsWithTag("ITEM");

			foreach (GameObject item in items) 
			{
				Destroy(item);
			}

            // The click sound is spawned as a new object and parented under SOUND.
            GameObject newObj = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
            newObj.transform.parent = GameObject.Find("SOUND").transform;


			// Marks a popup as open and switches IMAGE_NAVY to its stopped sprite.
			isPopUp = true;
            IMAGE_NAVY.sprite = sprNavyStop;

			Vector3 pos = new Vector3 ();
			// index counts matched rows rather than JSON rows, so the layout has no gaps for
			// entries of other types.
			int index = 0;
            for (int i = 0; i < jsonGameUpgradeList.Count; i ++)
			{
				
				// Only entries whose "type" equals the requested unit name get a row. A JsonData
				// member that is missing or null fails here.
				if(jsonGameUpgradeList[i]["type"].ToString().Equals(upgradeObjectName))
				{
                    GameObject newItem = GameObject.Instantiate(objPrefabItemUpgrade);
                    newItem.name = "ItemUpgrade"+jsonGameUpgradeList[i]["upgrade_no"].ToString();
                    newItem.transform.SetParent(GameObject.Find("LIST_UPGRADE").transform);

                    RectTransform rtransform = newItem.GetComponent<RectTransform>();
                    
                    // Rows stack downward from (-11, 120) in 100-unit steps: the second row sits
                    // at y 20, the third at y -80.
                    if(index == 0)
                    {
                        rtransform.transform.localPosition = new Vector3(-11f, 120f, pos.z);
                        pos = rtransform.transform.localPosition;
                    }
                    else
                    {
                        rtransform.transform.localPosition = new Vector3(pos.x, pos.y - 100f, pos.z);
                        pos = rtransform.transform.localPosition;
                    }
                    // SetParent keeps the world transform by default, which can change local scale
                    // and rotation under the list, so both are reset from the prefab.
                    rtransform.transform.localScale = objPrefabItemUpgrade.transform.localScale;
                    rtransform.transform.localRotation = objPrefabItemUpgrade.transform.localRotation;

                    // The current values come from the unit's Script__ObjectControl. SHIP1 is
                    // looked up under BATTLE_SHIP and every other name under ALLIANCE_PLANE, so a
                    // plane name must match a child there.
                    Dictionary<string, int> hashUpgradeList = null;
                    if (upgradeObjectName.Equals("SHIP1"))
                    {
                        hashUpgradeList = GameObject.Find("BATTLE_SHIP").transform.FindChild(upgradeObjectName).GetComponent<Script__ObjectControl>().hashUpgradeList;
                    }
                    else
                    {
                        hashUpgradeList = GameObject.Find("ALLIANCE_PLANE").transform.FindChild(upgradeObjectName).GetComponent<Script__ObjectControl>().hashUpgradeList;
                    }

                    Script__UgradeItem script__UpgradeItem = newItem.GetComponent<Script__UgradeItem>();
                    script__UpgradeItem.type = upgradeObjectName;
                    script__UpgradeItem.upgrade_name = jsonGameUpgradeList[i]["upgrade_name"].ToString();
                    // JSON numbers are converted through their string form. increase_price is
                    // parsed as UInt64, so a negative price throws.
                    script__UpgradeItem.next_grade_level = Convert.ToInt32(jsonGameUpgradeList[i]["next_grade_level"].ToString());
                    script__UpgradeItem.increase_value = Convert.ToInt32(jsonGameUpgradeList[i]["increase_value"].ToString());
                    script__UpgradeItem.increase_price = Convert.ToUInt64(jsonGameUpgradeList[i]["increase_price"].ToString());
                    script__UpgradeItem.field_name = jsonGameUpgradeList[i]["field_name"].ToString();
                    script__UpgradeItem.maxLevel = Convert.ToInt32(jsonGameUpgradeList[i]["max_level"].ToString());

                    // Keys are field_name plus "_value" or "_level": a field_name X reads
                    // "X_value" and "X_level". A key missing from hashUpgradeList throws
                    // KeyNotFoundException.
                    script__UpgradeItem.currnetValue = hashUpgradeList[jsonGameUpgradeList[i]["field_name"].ToString() + "_value"];
                    script__UpgradeItem.level = hashUpgradeList[jsonGameUpgradeList[i]["field_name"].ToString() + "_level"];
                    // Below max level, a click on TEXT_PRICE is wired to upgradeUnit through a new
                    // PointerClick entry on its EventTrigger. At max level the row shows the
                    // max-level label and loses its button, coin icon, EventTrigger and
                    // Selectable, so it cannot be pressed.
                    if (script__UpgradeItem.level < script__UpgradeItem.maxLevel)
                    {
                        EventTrigger TEXT_PRICE = script__UpgradeItem.transform.FindChild("TEXT_PRICE").GetComponent<EventTrigger>();
                        EventTrigger.Entry entry = new EventTrigger.Entry();
                        entry.eventID = EventTriggerType.PointerClick;
                        entry.callback = new EventTrigger.TriggerEvent();
                        UnityAction<BaseEventData> callback = new UnityAction<BaseEventData>(upgradeUnit);
                        entry.callback.RemoveAllListeners();
                        entry.callback.AddListener(callback);
                        TEXT_PRICE.delegates.Add(entry);
                    }
                    else
                    {
                        script__UpgradeItem.fillAutoPress.valueCurrent = 0;
                        script__UpgradeItem.objButton.SetActive(false);
                        script__UpgradeItem.objImageCoin.SetActive(false);
                        script__UpgradeItem.objButtonText.GetComponent<Text>().text = "<color='red'>최대레벨</color>";
                        Destroy(script__UpgradeItem.objButtonText.GetComponent<EventTrigger>());
                        Destroy(script__UpgradeItem.objButtonText.GetComponent<Selectable>());
                    }


                    index = index + 1;

				}
			}
            
       	}
    }


	/// <summary>
	/// Endless coroutine that shows one tip every 5 seconds in textNotice. It reloads the tip texts
	/// on each pass, so a language change takes effect on the next tip.
	/// </summary>
	private IEnumerator tip(){
        

		while(true)
		{
            TIP[0] = LanguageManager.Instance.GetTextValue("tip0");
            TIP[1] = LanguageManager.Instance.GetTextValue("tip1");
            TIP[2] = LanguageManager.Instance.GetTextValue("tip2");
            TIP[3] = LanguageManager.Instance.GetTextValue("tip3");
            TIP[4] = LanguageManager.Instance.GetTextValue("tip4");
            TIP[5] = LanguageManager.Instance.GetTextValue("tip5");
            TIP[6] = LanguageManager.Instance.GetTextValue("tip6");
            TIP[7] = LanguageManager.Instance.GetTextValue("tip7");
            TIP[8] = LanguageManager.Instance.GetTextValue("tip8");
            TIP[9] = LanguageManager.Instance.GetTextValue("tip9");
            TIP[10] = LanguageManager.Instance.GetTextValue("tip10");
            TIP[11] = LanguageManager.Instance.GetTextValue("tip11");
            TIP[12] = LanguageManager.Instance.GetTextValue("tip12");
            TIP[13] = LanguageManager.Instance.GetTextValue("tip13");

            // tip14 is loaded only when autoAttack is not "1". Otherwise TIP[14] keeps whatever it
            // already held and still comes up in the rotation.
            if(!"1".Equals(autoAttack))
            {
                TIP[14] = LanguageManager.Instance.GetTextValue("tip14");
            }

            // After one or more losses, a retry notice is shown for 3 seconds before each tip.
            if (nLoseCount > 0)
            {
                textNotice.text = nLoseCount + "차 재도전 중이십니다. 혹시 전투기 구매하셨나요?ㅜ ";
                yield return new WaitForSeconds(3f);
            }

			// Tips cycle through indices 0 to 14: tipCount 16 shows TIP[1]. TIP needs at least 15
			// slots.
			textNotice.text = TIP[tipCount % 15];
			tipCount ++;
			yield return new WaitForSeconds(5f);

		}


	}


    /// <summary>
    /// Saves one value to PlayerPrefs by key. obj must be a string for every handled key, and keys
    /// outside the three groups are ignored.
    /// </summary>
    public void setPlayerPrefs(string keyname, System.Object obj)
	{
		// For aircraft keys, obj is a JSON string. Its isAutoCreate member is set from the
		// auto-buy toggle under MENU_<key> in the flight list before it is saved, so that list
		// item must exist.
		if(keyname.Equals("F14") || keyname.Equals("F16") || keyname.Equals("F18") || keyname.Equals("F15") || keyname.Equals("F35") || keyname.Equals("F22") || keyname.Equals("B52")) 
		{
			JsonData jsonObj = JsonMapper.ToObject((string)obj);
			jsonObj ["isAutoCreate"] = GameObject.Find("Canvas").gameObject.transform.FindChild("Panel4").FindChild("SCROLL_VIEW").gameObject.transform.FindChild("LIST_FLIGHT").gameObject.transform.FindChild("MENU_" + keyname).gameObject.transform.FindChild("TOGGLE_AUTO_BUY").GetComponent<Toggle>().isOn;


			PlayerPrefs.SetString (keyname, jsonObj.ToJson());
		} 
        else if(keyname.Equals("VOUserFlightList")) 
        {
            PlayerPrefs.SetString(keyname, (string)obj);
        }
        else if(keyname.Equals("SET1") || keyname.Equals("SET2") || keyname.Equals("SET3") || keyname.Equals("SET4"))
        {
            PlayerPrefs.SetString(keyname, (string)obj);
        }

	}

	/// <summary>
	/// Starts the message coroutine on this MonoBehaviour for callers that cannot start it
	/// themselves.
	/// </summary>
	public void externalMessage(string Text, Color color, float fTime)
	{
		StartCoroutine (message (Text, color, fTime));
	}

	/// <summary>
	/// Moves the tutorial forward one step. It closes the language panel, shows the tutorial panel
	/// and raises the stored step by one. Steps 16 to 19 also drive the UI: a stored 17 becomes 18
	/// and opens the SHIP1 upgrade menu.
	/// </summary>
	public void tutorial(){
		setIsPopUp(false, GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_LANGUAGE").gameObject);

		eventClick("BUTTON_TUTORIAL_CLOSE");
        GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_TUTORIAL").gameObject.SetActive(true);
		int index = PlayerPrefs.GetInt ("tutorial");
		index ++;

		if(index == 16)
		{
			eventClick("BUTTON_FLIGHT_MENU");
		}
		else if(index == 17)
		{
			eventClick("BUTTON_FLIGHT_MENU");
		}
		else if(index == 18)
		{
            upgradeMenu("SHIP1");

		}
		else if(index == 19)
		{
			eventClick("BUTTON_UPGRADE_CLOSE");
		}



		// Hides every tutorial page before the next one is shown, so only one page is visible at a
		// time.
		GameObject[] tutorials = GameObject.FindGameObjectsWithTag ("TUTORIAL");
		foreach(GameObject tutorial in tutorials)
		{
			tutorial.SetActive (false);
		}


		// Step 29 ends the tutorial: the panel closes, the stored step resets to 0, and "guid" is
		// invoked after 10 seconds. Any other step shows page TUTORIAL<index> with the localized
		// text "tutorial<index>" and saves the step.
		if (index == 29) 
		{
			setIsPopUp(false, GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_TUTORIAL").gameObject);
			PlayerPrefs.SetInt ("tutorial", 0);
			Invoke ("guid", 10);
		} else {
			isPopUp = true;
            GameObject.Find("PANEL_TUTORIAL").gameObject.transform.FindChild("TUTORIAL"+index.ToString()).gameObject.SetActive(true);
            GameObject.Find("TEXT_TUTORIAL"+index.ToString()).GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("tutorial" + index.ToString());
			PlayerPrefs.SetInt ("tutorial", index);
		}



	}

	/// <summary>
	/// Fades the screen out, waits for the duration BeginFade returns, then loads the "end" scene.
	/// </summary>
	IEnumerator fadeSceneEnding(){
		
		float fadeTime = gameObject.GetComponent<Script__Fading>().BeginFade(1);

		yield return new WaitForSeconds(fadeTime);

		Application.LoadLevel ("end");

	}


	/// <summary>
	/// Shows the message popup with the given text. "UPDATE" shows the extra button, "REVIEW" shows
	/// it with a review label, and any other type hides it. "UPDATE" does not reset the label, so
	/// the button keeps whatever text it last had.
	/// </summary>
	public void messagePopUp(string messageType, string message)
	{
        isPopUp = true;
        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_POPUP_MESSAGE").gameObject.SetActive(true);
        GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_POPUP_MESSAGE").FindChild("PANEL_POPUP_TEXT").FindChild("Text").gameObject.GetComponent<Text>().text = message;

        if ("UPDATE".Equals(messageType))
        {
            GameObject.Find("PANEL_POPUP").transform.FindChild("PANEL_POPUP_MESSAGE").FindChild("BUTTON_UPDATE").gameObject.SetActive(true);
        }
        else if("REVIEW".Equals(messageType))
        {
            GameObject.Find("PANEL_POPUP").transform.FindChild("PANEL_POPUP_MESSAGE").FindChild("BUTTON_UPDATE").gameObject.SetActive(true);
            GameObject.Find("PANEL_POPUP").transform.FindChild("PANEL_POPUP_MESSAGE").FindChild("BUTTON_UPDATE").FindChild("Text").gameObject.GetComponent<Text>().text = "리뷰쓰기";
        }
        else
        {
            GameObject.Find("PANEL_POPUP").transform.FindChild("PANEL_POPUP_MESSAGE").FindChild("BUTTON_UPDATE").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closing only: passing true does nothing. FindGameObjectsWithTag returns active objects only,
    /// and obj is still active at this point, so a count of 1 means obj is the last open POPUP and
    /// the flag can be cleared. With two popups open, the flag stays set.
    /// </summary>
    public void setIsPopUp(bool isPopUp, GameObject obj)
    {
		if (isPopUp == false) {
			
			GameObject[] openPopups = GameObject.FindGameObjectsWithTag ("POPUP");

			if (openPopups.Length <= 1) {
				this.isPopUp = false;
			}

			obj.SetActive (false);
		}
    }

    /// <summary>
    /// Confirms the recovery popup with a click sound and closes it. recovery_level and the reward
    /// were already applied in setMember.
    /// </summary>
    public void recoveryExecute()
    {

        GameObject newObj = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
        newObj.transform.parent = GameObject.Find("SOUND").transform;

        setIsPopUp(false, GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_POPUP_RECOVERY").gameObject);
    }

    /// <summary>
    /// Runs cleanup for the named panel, then deactivates it. The panel is found through
    /// GameObject.Find, so it must be active when this is called.
    /// </summary>
    public void selfClose(string objName)
    {

        if (objName.Equals("PANEL_VIRTUAL_BATTLE"))
        {
            // Leaving the virtual battle clears the battle flag and resets every home and away
            // flight count to 0.
            script__Battle.isBattle = false;
            GameObject[] awayObjs = GameObject.FindGameObjectsWithTag("ITEM_AWAY");

            foreach (GameObject awayObj in awayObjs)
            {
                Script__BattleFlight awayObjScript__BattleFlight = awayObj.GetComponent<Script__BattleFlight>();
                awayObjScript__BattleFlight.count = 0;
                // Listeners are removed before the text is reset, because setting InputField.text
                // raises the value-change event.
                awayObj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().onValueChange.RemoveAllListeners();
                awayObj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text = "0";
            }
            GameObject[] homeObjs = GameObject.FindGameObjectsWithTag("ITEM_HOME");

            foreach (GameObject homeObj in homeObjs)
            {
                Script__BattleFlight homeObjScript__BattleFlight = homeObj.GetComponent<Script__BattleFlight>();
                homeObjScript__BattleFlight.count = 0;
                homeObj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().onValueChange.RemoveAllListeners();
                homeObj.transform.FindChild("INPUT_COUNT").GetComponent<InputField>().text = "0";

            }
            // In conquer mode, the city details are requested again for the saved code_list_no,
            // with the saved nation as the second argument.
            if ("conquer".Equals(PlayerPrefs.GetString("mode")))
            {
                Dictionary<string, object> map = new Dictionary<string, object>();
                map.Add("code_list_no", PlayerPrefs.GetString("code_list_no"));
                Dictionary<string, string> dicPostData = new Dictionary<string, string>();
                dicPostData.Add("jsonData", JsonMapper.ToJson(map));
                Script__API.GetInstance.callAPI("getCityDetailInfo", PlayerPrefs.GetString("nation"), dicPostData);
            }

        }
        else if (objName.Equals("PANEL_ITEM"))
        {
            isPopUp = false;
        }
        else if (objName.Equals("PANEL_LANGUAGE"))
        {
            isPopUp = false;
        }
        else if (objName.Equals("PANEL_LEAGUE_RESULT"))
        {
            // Empties the league result bar so it starts from zero the next time the panel opens.
            GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_LEAGUE_RESULT").transform.FindChild("STATIC_BAR").gameObject.GetComponent<EnergyBar>().valueCurrent = 0;
        }
        else if (objName.Equals("PANEL_GOTCHYA_ANIMATION"))
        {
            // Hides the draw result, then callGetWeaponInfo reopens the weapon panel and requests
            // the weapon list again.
            GameObject.Find("PANEL_GOTCHYA_ANIMATION").transform.FindChild("IMG_BUTTON").gameObject.SetActive(false);
            GameObject.Find("PANEL_GOTCHYA_ANIMATION").transform.FindChild("GOTCHYA_WEAPON").gameObject.SetActive(false);
            this.callGetWeaponInfo();
        }


        GameObject.Find(objName).gameObject.SetActive(false);

        
    }


    public void readyPopup()
    {
        StartCoroutine(message("준비중인 기능입니다. 조금만 기다려 주세요", Color.red, 0f));
    }

    /// <summary>
    /// Switches the my-page tabs. Bottom and menu buttons are deselected, the panel opens, and
    /// BUTTON_&lt;tabName&gt; is highlighted. Only TAP_MYCITY, TAP_MISSILE and TAP_POSTBOX load
    /// data: "TAP_MISSILE" highlights BUTTON_TAP_MISSILE and calls getMissileList.
    /// </summary>
    public void callGetMypage(string tabName)
    {

        disableUnselectTag("UI_BOTTOM");
        disableUnselectTag("UI_MENU");
        enableSelectTag("BUTTON_TAP_MYPAGE");

        GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_MYPAGE").gameObject.SetActive(true);
        disableUnselectTag("UI_MYPAGE_TAP");
        disableUnselectTag("UI_SUB_MENU");
        this.enableSelectTag("BUTTON_"+tabName);

        if ("TAP_MYCITY".Equals(tabName))
        {
            this.callGetMyCityList();
        }
        else if ("TAP_MISSILE".Equals(tabName))
        {
            this.callGetMissileList();
        } 
        else if("TAP_POSTBOX".Equals(tabName))
        {
            this.callGetMyPostList();
        }
    }

    /// <summary>
    /// Each list request sends {"encryption_user_no": saved value} as the jsonData field. The API
    /// name is passed as both the first and the second argument.
    /// </summary>
    public void callGetMyCityList()
    {
        Dictionary<string, object> map = new Dictionary<string, object>();

        map.Add("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));

        Dictionary<string, string> dicPostData = new Dictionary<string, string>();
        dicPostData.Add("jsonData", JsonMapper.ToJson(map));

        Script__API.GetInstance.callAPI("getMyCityList", "getMyCityList", dicPostData);
    }

    public void callGetMissileList()
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        
        map.Add("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
        
        Dictionary<string, string> dicPostData = new Dictionary<string, string>();
        dicPostData.Add("jsonData", JsonMapper.ToJson(map));

        Script__API.GetInstance.callAPI("getMissileList", "getMissileList", dicPostData);
    }
    public void callGetMyPostList()
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        
        map.Add("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));
        
        Dictionary<string, string> dicPostData = new Dictionary<string, string>();
        dicPostData.Add("jsonData", JsonMapper.ToJson(map));

        Script__API.GetInstance.callAPI("getMyPostList", "getMyPostList", dicPostData);
    }

    /// <summary>
    /// Selects the weapon tab and opens its panel before the request. The request also carries
    /// voUserInfo.ver with the saved encrypted user number.
    /// </summary>
    public void callGetWeaponInfo()
    {
        disableUnselectTag("UI_BOTTOM");
        disableUnselectTag("UI_MENU");
        enableSelectTag("BUTTON_TAP_WEAPON");

        GameObject.Find("PANEL_WORLDMAP").gameObject.transform.FindChild("PANEL_WEAPON").gameObject.SetActive(true);
        Dictionary<string, object> map = new Dictionary<string, object>();
        map.Add("ver", voUserInfo.ver);
        map.Add("encryption_user_no", PlayerPrefs.GetString("encryption_user_no"));

        Dictionary<string, string> dicPostData = new Dictionary<string, string>();

        dicPostData.Add("jsonData", JsonMapper.ToJson(map));

        Script__API.GetInstance.callAPI("getStrategicWeaponList", "getStrategicWeaponList", dicPostData);
    }

}
