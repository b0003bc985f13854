/*
 * Runs several parts of the game manager: a per-tick booster countdown and its cancel, an endless
 * coroutine that spawns level-scaled enemy plane waves, a per-frame crosshair tracker, shop and
 * item pop-ups, and the login exchange with the game server. The login path starts in the setLogin
 * coroutine, which polls every five seconds and posts the player's state as JSON. setLogin(string)
 * reads the reply and either builds nation buttons for a new team or copies saved stats into
 * voUserInfo. Storing encryption_user_no in PlayerPrefs is what ends that polling loop. The
 * methods share isBooster, isPopUp, nJumpLevel, nAPIErrorCount and voUserInfo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;
using LitJson;
using SmartLocalization;

public partial class Script__GameManager : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
	/// <summary>
	/// Runs once per tick of the booster. The expiry check comes first, so on the tick where the
	/// count reaches zero, boosterCancel clears isBooster and the second block is skipped. While
	/// isPopUp is set, the count is not decremented, so the countdown stays frozen behind a pop-up.
	/// </summary>
	public void RECOVERY_BOOSTER() {
		if(nBoosterTimeCount <= 0 && isBooster) {
			boosterCancel("RECOVERY_BOOSTER");
		}
		if(isBooster && !isPopUp) {
			// Each tick adds 0.03333 to the button fill, so 30 ticks add a full 1.0.
			GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("BUTTON_RECOVERY_BOOSTER").gameObject.GetComponent<Image>().fillAmount += 0.03333f;
			textRecoveryBoosterRemain.text = nBoosterTimeCount.ToString ();
			StartCoroutine(message("Recovery Booster !!! ", Color.yellow, 0f));
			nBoosterTimeCount--;
		}
	}
	
	/// <summary>
	/// Undoes an active booster of the given type: it takes fBoosterKnot back off fKnotCurrent,
	/// resets the button fill to 1, stops the ship's booster animation and sound, and hides the
	/// remaining-count text. boosterType must match both the UI object suffixes and a method name
	/// on this component, because CancelInvoke(string) stops Invoke calls by method name. The
	/// isBooster guard means the speed is only subtracted once per activation.
	/// </summary>
	public void boosterCancel(string boosterType)
	{
		if(isBooster)
		{
			isBooster = false;
			fKnotCurrent = fKnotCurrent - fBoosterKnot;
			GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("BUTTON_" + boosterType).gameObject.GetComponent<Image>().fillAmount = 1f;
			aniBattleShip.enabled = true;
			aniBattleShip.SetBool("isBooster", false);
			GameObject.Find("SOUND").gameObject.transform.FindChild("SOUND_BOOSTER").gameObject.SetActive(false);
			GameObject.Find ("PANEL_TOP").gameObject.transform.FindChild ("TEXT_" + boosterType + "_REMAIN").gameObject.SetActive (false);
			CancelInvoke (boosterType);
		}
	}

	public void onClickHelp(GameObject obj)
	{
		obj.SetActive (false);
	}
	
	/// <summary>
	/// Endless wave loop. jsonListFlightEnemyList is parsed once, before the loop. Each cycle
	/// checks whether any listed enemy plane is still active, waits fEnemyWaveTime, and then spawns
	/// a new wave only if none was active before the wait. The first wait uses whatever
	/// fEnemyWaveTime already holds; later waits use the value set by the highest tier reached.
	/// </summary>
	private IEnumerator enemyWave()
	{
		List<VOCombatPlane> list = JsonMapper.ToObject<List<VOCombatPlane> >(jsonListFlightEnemyList);
		while(true)
		{
			isSkyBattle = false;
			for(int i = 0; i < list.Count; i++)
			{
				VOCombatPlane voEnemyPlane = list[i];
				// FindChild is looked up by each plane's name, so every entry in the list needs a
				// matching child under ENEMY_PLANE.
				if(GameObject.Find("ENEMY_PLANE").gameObject.transform.FindChild(voEnemyPlane.name).gameObject.activeSelf)
				{
					isSkyBattle = true;
				}
			}
			yield return new WaitForSeconds(fEnemyWaveTime);
			if(!isSkyBattle)
			{
					isSkyBattle = true;
					int baseHP = 0, enemyHP = 0, enemyCount = 0, baseDamageSeed = 30, enemyDamage = 0;
					float fAlphaHP = 0, fAlphaDamage = 0, fAlphaCount = 0;
					// The tier blocks overlap on purpose: level 5 gets only the first block, while
					// level 15 passes the first and then the second overrides it. At level 50 or
					// above none of these blocks runs, so the alpha values stay 0 and
					// fFlightDamageTotal keeps its previous value.
					if(level < 20)
					{
						fAlphaHP = 1;
						fAlphaDamage = 0.4f;
						fAlphaCount = 0.06f;
						fFlightDamageTotal = fDamageTotal;
					}
					if(level >= 10 && level < 20)
					{
						fAlphaHP = 0.8f;
						fAlphaDamage = 0.2f;
						fAlphaCount = 0.06f;
						fFlightDamageTotal = fDamageTotal;
					}
					if(level >= 20 && level < 30)
					{
						fAlphaHP = 0.4f;						
						fAlphaDamage = 0.2f;
						fAlphaCount = 0.02f;
						fFlightDamageTotal = fDamageTotal;
					}
					if(level >= 30 && level < 40)
					{
						fAlphaHP = 0.2f;
						fAlphaDamage = 0.08f;
						fAlphaCount = 0.01f;
						fFlightDamageTotal = fDamageTotal;
					}
					if(level >= 40 && level < 50)
					{
						fAlphaHP = 0.02f;
						fAlphaDamage = 0.015f;
						fAlphaCount = 0.004f;
						fFlightDamageTotal = fDamageTotal;
					}
					// Each tier block that matches adds one more plane type, so a level-35 wave
					// launches MIG25, MIG29, MIG33 and SU35, with short waits between them. Worked
					// example for level 25 (alpha damage 0.2): damage = 25 * ToInt32(30 * 0.7) *
					// (1 + 2) = 25 * 21 * 3 = 1575. With nCapacityMax 100, the MIG25 count is 1 +
					// ToInt32(100 * 0.07) = 8.
					if(level > 0)
					{		
						fEnemyWaveTime = 7.0f;
						baseHP = 600;						
						// The HP formula is the base plus rounded flight damage times a capacity
						// factor. For example, at level 5 with nCapacityMax 100, this is 600 +
						// ToInt32(fFlightDamageTotal * 1.3) * 20.
						enemyHP = baseHP + (Convert.ToInt32(fFlightDamageTotal * (0.3f + fAlphaHP)) * Convert.ToInt32(nCapacityMax * 0.2f));
						enemyCount = 1 + Convert.ToInt32(nCapacityMax * (0.05f + fAlphaCount));
						enemyDamage = level * Convert.ToInt32(baseDamageSeed * (0.5f + fAlphaDamage)) * (1 + level / 10);
						// The integer overload of Random.Range excludes its maximum, so HP falls
						// between enemyHP and enemyHP + 39.
						StartCoroutine(autoAttackByEnemyPlane("MIG25", UnityEngine.Random.Range(enemyHP, enemyHP + 40), enemyDamage, enemyCount));
					}
					// fEnemyWaveTime is overwritten by every tier that matches, so the pause
					// before the next wave grows with the highest tier reached, up to 40 seconds
					// at level 50.
					if(level >= 10)
					{
						fEnemyWaveTime = 10.0f;
						baseHP = 1200;						
						enemyHP = baseHP + (Convert.ToInt32(fFlightDamageTotal * (0.35f + fAlphaHP)) * Convert.ToInt32(nCapacityMax * 0.25f));
						enemyCount = 1 + Convert.ToInt32(nCapacityMax * (0.03f + fAlphaCount));
						enemyDamage = level * Convert.ToInt32(baseDamageSeed * (0.6f + fAlphaDamage)) * (1 + level / 10);
						yield return new WaitForSeconds(1.0f);
						StartCoroutine(autoAttackByEnemyPlane("MIG29", UnityEngine.Random.Range(enemyHP, enemyHP + 80), enemyDamage, enemyCount));
					}
					if(level >= 20)
					{
						fEnemyWaveTime = 15.0f;
						baseHP = 2500;						
						enemyHP = baseHP + (Convert.ToInt32(fFlightDamageTotal * (0.35f + fAlphaHP)) * Convert.ToInt32(nCapacityMax * 0.3f));
						enemyCount = 1 + Convert.ToInt32(nCapacityMax * (0.02f + fAlphaCount));
						enemyDamage = level * Convert.ToInt32(baseDamageSeed * (0.7f + fAlphaDamage)) * (1 + level / 10);
						yield return new WaitForSeconds(1.0f);
						StartCoroutine(autoAttackByEnemyPlane("MIG33", UnityEngine.Random.Range(enemyHP, enemyHP + 160), enemyDamage, enemyCount));
					}
					if(level >= 30)
					{
						fEnemyWaveTime = 25.0f;
						baseHP = 7000;						
						enemyHP = baseHP + (Convert.ToInt32(fFlightDamageTotal * (0.36f + fAlphaHP)) * Convert.ToInt32(nCapacityMax * 0.35f));
						enemyCount = 1 + Convert.ToInt32(nCapacityMax * (0.01f + fAlphaCount));
						enemyDamage = level * Convert.ToInt32(baseDamageSeed * (1.1f + fAlphaDamage)) * (1 + level / 10);
						yield return new WaitForSeconds(0.25f);
						StartCoroutine(autoAttackByEnemyPlane("SU35", UnityEngine.Random.Range(enemyHP, enemyHP + 450), enemyDamage, enemyCount));
					}
					if(level >= 40)
					{						
						fEnemyWaveTime = 30.0f;
						baseHP = 12000;						
						enemyHP = baseHP + (Convert.ToInt32(fFlightDamageTotal * (0.37f + fAlphaHP)) * Convert.ToInt32(nCapacityMax * 0.4f));						
						enemyCount = 1 + Convert.ToInt32(nCapacityMax * (0.009f + fAlphaCount));
						enemyDamage = level * Convert.ToInt32(baseDamageSeed * (1.3f + fAlphaDamage)) * (1 + level / 10);
						yield return new WaitForSeconds(0.25f);
						StartCoroutine(autoAttackByEnemyPlane("SU27", UnityEngine.Random.Range(enemyHP, enemyHP + 750), enemyDamage, enemyCount));
					}
					if(level >= 50)
					{
						fEnemyWaveTime = 40.0f;
						baseHP = 24000;						
						enemyHP = baseHP + (Convert.ToInt32(fFlightDamageTotal * (0.4f + fAlphaHP)) * Convert.ToInt32(nCapacityMax * 0.5f));						
						enemyCount = 1 + Convert.ToInt32(nCapacityMax * (0.007f + fAlphaCount));
						enemyDamage = level * Convert.ToInt32(baseDamageSeed * (1.4f + fAlphaDamage)) * (1 + level / 10);
						yield return new WaitForSeconds(0.25f);
						StartCoroutine(autoAttackByEnemyPlane("SU37", UnityEngine.Random.Range(enemyHP, enemyHP + 1500), enemyDamage, enemyCount));
					}
			}
		}
	}
	
	/// <summary>
	/// Setting isPopUp here also freezes the booster countdown in RECOVERY_BOOSTER until something
	/// clears it.
	/// </summary>
	public void guid()
	{
		isPopUp = true;		
		GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_GUIDE").gameObject.SetActive(true);
		GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_GUIDE").gameObject.transform.FindChild("IMG_TEXT").gameObject.transform.FindChild("Text").GetComponent<Text>().text = LanguageManager.Instance.GetTextValue ("guid");
	}

	/// <summary>
	/// Sets pause, not isPopUp, so an active booster keeps counting down behind this panel.
	/// </summary>
	public void adPopUp() {
		pause = true;
		GameObject.Find ("PANEL_POPUP").gameObject.transform.FindChild ("PANEL_ADS").gameObject.SetActive (true);
	}

	/// <summary>
	/// Fills the item shop pop-up. Coin offers are scaled by ulCoinGrowth; for example, a growth of
	/// 2 gives 6,000 for ITEM2, 6,000,000 for ITEM3 and 20,000,000 for ITEM4.
	/// </summary>
	public void item()
	{
		isPopUp = true;
		float fCoinAmount = Convert.ToSingle(ulCoinGrowth * 3000);
		GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_ITEM").gameObject.SetActive(true);
		// A level jump of 5 or more whose end time has passed is reset to 1 before the labels are
		// built, so the expired tier shows its purchase text again.
		if(nJumpLevel >= 5) {
			TimeSpan diff = TimeSpan.FromSeconds((endTimeByBooster - DateTime.Now).TotalSeconds);
			if(diff.TotalMinutes <= 0) {
				nJumpLevel = 1;
			}
		}
		GameObject objPopUp = GameObject.Find ("PANEL_POPUP").gameObject.transform.FindChild ("PANEL_ITEM").gameObject;
		objPopUp.transform.FindChild ("ITEM1").gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = LanguageManager.Instance.GetTextValue ("ads1");
		objPopUp.transform.FindChild ("ITEM2").gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = LanguageManager.Instance.GetTextValue ("ads2").Replace("#{coin}", fCoinAmount.ToString("N0"));
		fCoinAmount = Convert.ToSingle(ulCoinGrowth * 3000000);
		objPopUp.transform.FindChild ("ITEM3").gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = "VIP를위한 <color='yellow'>코인 #{coin}개</color> 구매 ".Replace("#{coin}", fCoinAmount.ToString("N0"));
		fCoinAmount = Convert.ToSingle(ulCoinGrowth * 10000000);
		objPopUp.transform.FindChild ("ITEM4").gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = "VIP를위한 <color='yellow'>코인 #{coin}개</color> 구매 ".Replace("#{coin}", fCoinAmount.ToString("N0"));

		// Only the tier that equals nJumpLevel shows a remaining-time label; any other value shows
		// the fixed 48-hour offer text.
		if(nJumpLevel != 5) {
			objPopUp.transform.FindChild ("ITEM5").gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = "48시간 레벨 부스터 : <color='yellow'>+5 LEVEL </color>";	
		} else {
			TimeSpan diff = TimeSpan.FromSeconds((endTimeByBooster - DateTime.Now).TotalSeconds);
			// Days, hours and minutes are formatted, and then zero hour and minute parts are
			// removed. For example, 1 day 0 hours 5 minutes becomes the day part followed by only
			// the 05 minute part. A zero day count is still shown.
			string strRestTime = string.Format("{0:D1}일{1:D2}시간{2:D2}분", diff.Days, diff.Hours, diff.Minutes);
			strRestTime = strRestTime.Replace("00시간", string.Empty);
			strRestTime = strRestTime.Replace("00분", string.Empty);
			objPopUp.transform.FindChild ("ITEM5").gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = "[남은시간:" + strRestTime + 
				"] 레벨 부스터 : <color='yellow'>+5 LEVEL </color>";
		}
		
		if(nJumpLevel != 10) {
			objPopUp.transform.FindChild ("ITEM6").gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = "48시간 레벨 부스터 : <color='yellow'>+10 LEVEL </color>";	
		} else {
			TimeSpan diff = TimeSpan.FromSeconds((endTimeByBooster - DateTime.Now).TotalSeconds);
			string strRestTime = string.Format("{0:D1}일{1:D2}시간{2:D2}분", diff.Days, diff.Hours, diff.Minutes);
			strRestTime = strRestTime.Replace("00시간", string.Empty);
			strRestTime = strRestTime.Replace("00분", string.Empty);
			objPopUp.transform.FindChild ("ITEM6").gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = "[남은시간:" + strRestTime + 
				"] 레벨 부스터 : <color='yellow'>+10 LEVEL </color>";
		}
	}

	public void item_NP()
	{
		GameObject.Find ("PANEL_POPUP").gameObject.transform.FindChild ("PANEL_ITEM_NP").gameObject.SetActive (true);
	}

	/// <summary>
	/// Calls the Play Games login only when not already logged in, but starts in-app billing setup
	/// on every call.
	/// </summary>
	public void login()
	{
		if(!Singleton<GPGSMng>.GetInstance.bLogin) {
			Singleton<GPGSMng>.GetInstance.LoginGPGS();
		}
		AndroidManager.GetInstance().InAppInit (false);
	}
	
	/// <summary>
	/// Blocks purchases the player already owns before handing payID to in-app billing. Because the
	/// level checks use &gt;=, owning the +10 jump also blocks buying level5. In C#, == on strings
	/// compares their values, so autoAttack must hold exactly "1" to count as owned.
	/// </summary>
	public void shop(string payID)
	{
		if("autoattack".Equals(payID) && "1" == autoAttack) {
			StartCoroutine(message("이미 구매하신 아이템 입니다.", Color.red, 0f));
			return ;
		} else if("level5".Equals(payID) && 5 <= nJumpLevel) {
			StartCoroutine(message("이미 구매하신 아이템 입니다.", Color.red, 0f));
			return ;
		} else if("level10".Equals(payID) && 10 <= nJumpLevel) {
			StartCoroutine(message("이미 구매하신 아이템 입니다.", Color.red, 0f));
			return ;
		}
		AndroidManager.GetInstance().InAppBuyItem (payID);
	}

	/// <summary>
	/// Per-frame coroutine that keeps objEnemyTarget pointing at a live enemy and moves the
	/// crosshair over that enemy's energy bar.
	/// </summary>
	private IEnumerator targetSeeker()
	{
		while (true) {
			// The target is treated as lost if it is null, has no parent, has an inactive parent,
			// or has a parent marked isDie. The parent must carry Script__ObjectControl for these
			// checks to work.
			if(objEnemyTarget == null || (objEnemyTarget != null && objEnemyTarget.transform.parent == null)
					|| (objEnemyTarget != null && !objEnemyTarget.transform.parent.gameObject.activeSelf) 
					|| (objEnemyTarget != null && objEnemyTarget.transform.parent.gameObject.GetComponent<Script__ObjectControl>().isDie == true)) {
				objCanvasBack.transform.FindChild("IMG_CROSSHAIR").gameObject.SetActive(false);
				// Later matches overwrite earlier ones, so the last live ENEMY in the array
				// becomes the target. If none is alive, the old reference stays and the same check
				// runs again on the next frame. The crosshair only reappears on the following
				// frame, in the else branch.
				GameObject[] arrObj = GameObject.FindGameObjectsWithTag("ENEMY");
				for(int i = 0; i < arrObj.Length; i++)
				{
					if(arrObj[i].transform.parent.gameObject.GetComponent<Script__ObjectControl>().isDie == false) {
						objEnemyTarget = arrObj[i];
					} else if(arrObj.Length > 1 && arrObj[i].transform.parent.gameObject.GetComponent<Script__ObjectControl>().isDie == false) {
						objEnemyTarget = arrObj[i];
					}
				}

			}
			else
			{
				objCanvasBack.transform.FindChild("IMG_CROSSHAIR").gameObject.SetActive(true);
				// Each enemy needs a matching energy bar named after its parent object on
				// objCanvasBack. The crosshair sits 20 units above that bar.
				Vector3 screenPos = objCanvasBack.transform.FindChild("EnergyBar_" + objEnemyTarget.transform.parent.name).localPosition;
				objCanvasBack.transform.FindChild("IMG_CROSSHAIR").localPosition = new Vector3 (screenPos.x, screenPos.y + 20.0f, 0);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Server reply handler for login. A negative rtn_code only shows the server's message. Any
	/// other code resets nAPIErrorCount, and then user_state picks the path: 0 means register a new
	/// team, while rtn_code 1 with user_state 1 means restore a saved team. Other combinations
	/// change nothing further.
	/// </summary>
	public void setLogin( string Result ) 
	{
		VOUserInfo vo = JsonMapper.ToObject<VOUserInfo>(Result);
		if (vo.rtn_code < 0) {
			StartCoroutine(message(vo.rtn_message, Color.red, 0));			
		} else {
			nAPIErrorCount = 0;
			if(vo.rtn_code >= 0 && vo.user_state == 0) {
				voUserInfo.nation = string.Empty;
				// Saving the key ends the polling loop in the setLogin coroutine, which keeps
				// running while this preference is empty.
				PlayerPrefs.SetString ("encryption_user_no", vo.encryption_user_no);
				voUserInfo.encryption_user_no = PlayerPrefs.GetString ("encryption_user_no");
				GameObject.Find("Canvas").transform.FindChild("PF_TEAM_REGIST").gameObject.SetActive(true);
				Vector3 v3LastPos = Vector3.zero;
				for (int i = 0; i < vo.listCommonCode.Count; i++) {
					VOCommonCode voCommonCode = vo.listCommonCode[i];					
					GameObject objButtonNation = Instantiate(objPrefabButtonNation);
					objButtonNation.name = "ButtonNation" + voCommonCode.code;
					RectTransform transButtonNation = objButtonNation.GetComponent<RectTransform> ();
					// Nation buttons are laid out in a row, each 140 units right of the previous
					// one. The wrap test 5 % (i + 1) == 0 with i > 1 holds only at i = 4. Trace
					// from prefab x0: buttons 0–4 sit at x0 through x0+560, then the last position
					// becomes (x0-140, y-100), so button 5 lands at x0 on the next row. Every
					// later button continues along that second row.
					objButtonNation.transform.parent = GameObject.Find ("PanelNation").transform;
					if(v3LastPos == Vector3.zero) {
						transButtonNation.transform.localPosition = objPrefabButtonNation.transform.localPosition;
						v3LastPos = transButtonNation.transform.localPosition;
					} else {
						transButtonNation.transform.localPosition = new Vector3 (v3LastPos.x + 140f, v3LastPos.y, v3LastPos.z);
						v3LastPos = transButtonNation.transform.localPosition;
						if(i > 1 && (5 % (i + 1)) == 0) {
							v3LastPos = new Vector3 (v3LastPos.x, v3LastPos.y - 100f, v3LastPos.z);
							v3LastPos = new Vector3 (v3LastPos.x - 700f, v3LastPos.y, v3LastPos.z);
						}
					}
					transButtonNation.transform.localScale = objPrefabButtonNation.transform.localScale;
					transButtonNation.transform.localRotation = objPrefabButtonNation.transform.localRotation;
					// The sprite is chosen by list position, so sprNation needs at least as many
					// entries as listCommonCode and must be in the same order.
					objButtonNation.GetComponent<Image> ().sprite = sprNation [i];
					objButtonNation.transform.FindChild ("TEXT").gameObject.GetComponent<Text> ().text = voCommonCode.value_1;
					// objButtonNation and voCommonCode are declared inside the loop body, so each
					// listener captures its own button and code rather than the last ones.
					objButtonNation.GetComponent<Button> ().onClick.AddListener (() => {
						eventClickNation(objButtonNation, voCommonCode);
					});
				}
			} else if(vo.rtn_code == 1 && vo.user_state == 1) {
				PlayerPrefs.SetString ("encryption_user_no", vo.encryption_user_no);
				voUserInfo.nation = vo.nation;
				voUserInfo.user_no = vo.user_no;
				voUserInfo.teamname = vo.teamname;
				voUserInfo.league_no = vo.league_no;
				voUserInfo.league_name = vo.league_name;
				voUserInfo.iron = vo.iron;
				voUserInfo.NP = vo.NP;
				voUserInfo.conquerable_count = vo.conquerable_count;
				voUserInfo.df_lvl = vo.df_lvl;
				voUserInfo.df_val = vo.df_val;
				voUserInfo.da_lvl = vo.da_lvl;
				voUserInfo.da_val = vo.da_val;
				voUserInfo.F14df_lvl = vo.F14df_lvl;
				voUserInfo.F14df_val = vo.F14df_val;
				voUserInfo.F14da_lvl = vo.F14da_lvl;
				voUserInfo.F14da_val = vo.F14da_val;
				voUserInfo.F14mi_lvl = vo.F14mi_lvl;
				voUserInfo.F14mi_val = vo.F14mi_val;
				voUserInfo.F16df_lvl = vo.F16df_lvl;
				voUserInfo.F16df_val = vo.F16df_val;
				voUserInfo.F16da_lvl = vo.F16da_lvl;
				voUserInfo.F16da_val = vo.F16da_val;
				voUserInfo.F16mi_lvl = vo.F16mi_lvl;
				voUserInfo.F16mi_val = vo.F16mi_val;
				voUserInfo.F18df_lvl = vo.F18df_lvl;
				voUserInfo.F18df_val = vo.F18df_val;
				voUserInfo.F18da_lvl = vo.F18da_lvl;
				voUserInfo.F18da_val = vo.F18da_val;
				voUserInfo.F18mi_lvl = vo.F18mi_lvl;
				voUserInfo.F18mi_val = vo.F18mi_val;
				voUserInfo.F15df_lvl = vo.F15df_lvl;
				voUserInfo.F15df_val = vo.F15df_val;
				voUserInfo.F15da_lvl = vo.F15da_lvl;
				voUserInfo.F15da_val = vo.F15da_val;
				voUserInfo.F15mi_lvl = vo.F15mi_lvl;
				voUserInfo.F15mi_val = vo.F15mi_val;
				voUserInfo.F35df_lvl = vo.F35df_lvl;
				voUserInfo.F35df_val = vo.F35df_val;
				voUserInfo.F35da_lvl = vo.F35da_lvl;
				voUserInfo.F35da_val = vo.F35da_val;
				voUserInfo.F35mi_lvl = vo.F35mi_lvl;
				voUserInfo.F35mi_val = vo.F35mi_val;
				voUserInfo.F22df_lvl = vo.F22df_lvl;
				voUserInfo.F22df_val = vo.F22df_val;
				voUserInfo.F22da_lvl = vo.F22da_lvl;
				voUserInfo.F22da_val = vo.F22da_val;
				voUserInfo.F22mi_lvl = vo.F22mi_lvl;
				voUserInfo.F22mi_val = vo.F22mi_val;
				voUserInfo.listSWCommonCode = vo.listSWCommonCode;
				// The nation code is 1-based against the sprite array: nation "1" uses
				// sprNation[0].
				objImgNation.GetComponent<Image>().sprite = sprNation[(Convert.ToInt32(vo.nation) - 1)];
				TEXT_TEAMNAME.text = vo.teamname;				
				textIronByWorldMap.text = Convert.ToUInt64(voUserInfo.iron).ToString("N0");
				textNPByWorldMap.text = Convert.ToUInt64(voUserInfo.NP).ToString("N0");
				textLevelByWorldMap.text = voUserInfo.level.ToString();
				callGetChallengeList(1);
				// isUpdate "1" opens an UPDATE pop-up and "2" opens a REVIEW pop-up; any other
				// value opens the notice with an empty type. The notice is shown in every case.
				if("1".Equals(vo.isUpdate)) {
					messagePopUp("UPDATE", vo.notice);
				} else if("2".Equals(vo.isUpdate)) {
					messagePopUp("REVIEW", vo.notice);
				} else {
					messagePopUp(string.Empty, vo.notice);
				}

				if(isFreeVersion) {
					script__AdmobManager.showAdmob();
				}
			}
		}
	}
	
	/// <summary>
	/// Reply to a team-name check. rtn_code 0 marks the name as available and copies the typed text
	/// into voUserInfo.teamname; rtn_code 1 marks it unavailable. Other codes leave the button
	/// unchanged.
	/// </summary>
	public void getTeamNameCheck( string Result ) 
	{
		VOUserInfo vo = JsonMapper.ToObject<VOUserInfo>(Result);
		if (vo.rtn_code == 0) {
			GameObject.Find("BUTTON_TEMANAME_CHECK").GetComponent<Image>().color 
				= new Color(0.0f, 255.0f, 0.0f, 255.0f);
			
			GameObject.Find("TEXT_BUTTON_TEMANAME_CHECK").GetComponent<Text>().text = "사용가능";
			
			voUserInfo.teamname = GameObject.Find("TEXT_INPUT_TEAMNAME").GetComponent<Text>().text;			
		} else if(vo.rtn_code == 1) {
			GameObject.Find("BUTTON_TEMANAME_CHECK").GetComponent<Image>().color 
				= new Color(255.0f, 0.0f, 0.0f, 255.0f);
			GameObject.Find("TEXT_BUTTON_TEMANAME_CHECK").GetComponent<Text>().text = "사용불가";
		}
	}

	/// <summary>
	/// The codes mean the reverse of the team-name check: here 0 means the recommender was not
	/// found, and 1 means found, in which case the typed name is stored in voUserInfo.recommender.
	/// </summary>
	public void getRecommenderTeamNameCheck( string Result ) 
	{
		VOUserInfo vo = JsonMapper.ToObject<VOUserInfo>(Result);

		textNotice.text = "DEBUG>OnHttpRequest()>" + vo.rtn_code.ToString ();
		if (vo.rtn_code == 0) {
			GameObject.Find("BUTTON_RECOMMENDER_CHECK").GetComponent<Image>().color 
				= new Color(255.0f, 0.0f, 0.0f, 255.0f);
			
			GameObject.Find("TEXT_BUTTON_RECOMMENDER_CHECK").GetComponent<Text>().text = "없는계정";
		} else if(vo.rtn_code == 1) {
			GameObject.Find("BUTTON_RECOMMENDER_CHECK").GetComponent<Image>().color 
				= new Color(0.0f, 255.0f, 0.0f, 255.0f);
			GameObject.Find("TEXT_BUTTON_RECOMMENDER_CHECK").GetComponent<Text>().text = "추천가능";
			
			voUserInfo.recommender = GameObject.Find("TEXT_INPUT_RECOMMENDER").GetComponent<Text>().text;			
		}
	}

	/// <summary>
	/// Polls every five seconds until an encryption_user_no is stored or the attempt is given up.
	/// PlayerPrefs.GetString returns an empty string for a missing key, so an empty value means not
	/// yet registered.
	/// </summary>
	private IEnumerator setLogin()
	{
		bool isConnectFail = false;
		while(string.Empty.Equals(PlayerPrefs.GetString ("encryption_user_no")) && false == isConnectFail)
		{
			// nAPIErrorCount rises once per pass whether or not a request went out, and a
			// non-negative reply resets it to 0. When the count goes past 5, the failure message
			// is shown, but the rest of this pass still runs; the loop ends at the next condition
			// check.
			if(nAPIErrorCount > 5) {
				isConnectFail = true;
				StartCoroutine (message("접속실패 잠시후에 다시 시도해주세요", Color.red, 0));
			}

            // A request is only sent once Play Games returns an ID, so passes made before sign-in
            // finishes only add to the error count.
            if(Singleton<GPGSMng>.GetInstance.GetIDGPGS() != null)
			{
				StartCoroutine (message ("서버 접속중입니다...", Color.green, 0));
				voUserInfo.oauth_id = Singleton<GPGSMng>.GetInstance.GetIDGPGS();
				voUserInfo.oauth_type = "G";
                voUserInfo.name = Singleton<GPGSMng>.GetInstance.GetNameGPGS();
                Dictionary<string, object> inoutMap = new Dictionary<string, object>();
                inoutMap.Add("oauth_id", Singleton<GPGSMng>.GetInstance.GetIDGPGS());
				inoutMap.Add("oauth_type", "G");
                inoutMap.Add("name", Singleton<GPGSMng>.GetInstance.GetNameGPGS());
				inoutMap.Add("teamname", voUserInfo.teamname);
				inoutMap.Add("nation", voUserInfo.nation);
				inoutMap.Add("coin", voUserInfo.coin);
				inoutMap.Add("damageBase", voUserInfo.damageBase);
				inoutMap.Add("coinGrowth", voUserInfo.coinGrowth);
				inoutMap.Add("km", voUserInfo.km);
				inoutMap.Add("level", voUserInfo.level);
				inoutMap.Add("boosterCount", voUserInfo.boosterCount);
				inoutMap.Add("superBoosterCount", voUserInfo.superBoosterCount);
				inoutMap.Add("allieanceAttackTerm", voUserInfo.allieanceAttackTerm);
				inoutMap.Add("autoAttack", voUserInfo.autoAttack);
				inoutMap.Add("hashUpgradeList", voUserInfo.hashUpgradeList);
				inoutMap.Add("userFlightList", voUserInfo.userFlightList);
				inoutMap.Add("iron", voUserInfo.iron);
				inoutMap.Add("F14_missile_level", voUserInfo.F14mi_lvl);
				inoutMap.Add("F16_missile_level", voUserInfo.F16mi_lvl);
				inoutMap.Add("F18_missile_level", voUserInfo.F18mi_lvl);
				inoutMap.Add("F15_missile_level", voUserInfo.F15mi_lvl);
				inoutMap.Add("F35_missile_level", voUserInfo.F35mi_lvl);
				inoutMap.Add("F22_missile_level", voUserInfo.F22mi_lvl);
				inoutMap.Add("F14_missile_value", voUserInfo.F14mi_val);
				inoutMap.Add("F16_missile_value", voUserInfo.F16mi_val);
				inoutMap.Add("F18_missile_value", voUserInfo.F18mi_val);
				inoutMap.Add("F15_missile_value", voUserInfo.F15mi_val);
				inoutMap.Add("F35_missile_value", voUserInfo.F35mi_val);
				inoutMap.Add("F22_missile_value", voUserInfo.F22mi_val);
				if(isFreeVersion){
					inoutMap.Add ("isFreeVersion", "FREE");
				} else {
					inoutMap.Add ("isFreeVersion", "");
				}
				inoutMap.Add("lang", PlayerPrefs.GetString ("lang"));
				// The whole payload is sent as one JSON string under the jsonData key.
				Dictionary<string, string> dic = new Dictionary<string, string> ();
				dic.Add("jsonData", JsonMapper.ToJson(inoutMap));
				Singleton<Script__API>.GetInstance.callAPI("setLogin", "setLogin", dic);	
			}
			nAPIErrorCount++;
            yield return new WaitForSeconds (5);
		}
	}
}
