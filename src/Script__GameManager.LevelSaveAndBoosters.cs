/*
 * Handles level progression, saving and loading, and booster ticks for the game manager.
 * refreshLevel sets the stage labels, background, player stats and enemy stats for a level. Below
 * level 90 it reads them from per-level JSON rows in PlayerPrefs, and from level 90 on it computes
 * them from formulas. load restores or seeds the player record and the fighter list from
 * PlayerPrefs and fills in any missing upgrade keys, while save is a coroutine that writes the
 * same state back every second. voUserInfo and the alliance object hold one shared upgrade
 * dictionary, because load assigns it one way and save the other. The remaining methods show
 * floating labels or advance a counter and gauge by one step per call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SmartLocalization;

public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Rebuilds every level-dependent value and label from the given level, so it must run again
	/// whenever level changes. The "next stage" panel picks a band of ten levels and shows the
	/// band's upper bound, so level 15 shows 20 with the F18 reward text.
	/// </summary>
	public void refreshLevel(int level){
		// 레벨텍스트 갱신
		GameObject.Find ("PANEL_STAGE").gameObject.transform.FindChild ("TEXT_STAGE_VALUE").gameObject.GetComponent<Text>().text = level.ToString ();

		// NEXT_STAGE 리워드 적용
		if (level < 10) {
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild("TEXT_STAGE_VALUE").gameObject.GetComponent<Text>().text = "10";
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild("TEXT_REWARD").gameObject.GetComponent<Text>().text = "F16 획득";
		}
		else if (level >= 10 && level < 20) {
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild ("TEXT_STAGE_VALUE").gameObject.GetComponent<Text>().text = "20";
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild("TEXT_REWARD").gameObject.GetComponent<Text>().text = "F18 획득";
		}
		else if (level >= 20 && level < 30 ){
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild ("TEXT_STAGE_VALUE").gameObject.GetComponent<Text>().text = "30";
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild("TEXT_REWARD").gameObject.GetComponent<Text>().text = "F15 획득";
		}
		else if (level >= 30 && level < 40) {
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild ("TEXT_STAGE_VALUE").gameObject.GetComponent<Text>().text = "40";
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild("TEXT_REWARD").gameObject.GetComponent<Text>().text = "F35 획득";
		}
		else if (level >= 40 && level < 50) {
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild ("TEXT_STAGE_VALUE").gameObject.GetComponent<Text>().text = "50";
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild("TEXT_REWARD").gameObject.GetComponent<Text>().text = "F22 획득";
		}
		else if (level >= 50 && level < 60) {
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild ("TEXT_STAGE_VALUE").gameObject.GetComponent<Text>().text = "60";
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild("TEXT_REWARD").gameObject.GetComponent<Text>().text = "리워드팍팍!";
		}
		else if (level >= 60 && level < 70) {
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild ("TEXT_STAGE_VALUE").gameObject.GetComponent<Text>().text = "70";
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild("TEXT_REWARD").gameObject.GetComponent<Text>().text = "슈퍼부스터 15개지급!";
		}
		else if (level >= 70 && level < 80) {
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild ("TEXT_STAGE_VALUE").gameObject.GetComponent<Text>().text = "80";
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild("TEXT_REWARD").gameObject.GetComponent<Text>().text = "거의다왔습니다";
		}
		else if (level >= 80 && level < 91) {
			// This band is eleven levels wide (80 to 90), so that the target shown from 80 on is
			// 91.
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild ("TEXT_STAGE_VALUE").gameObject.GetComponent<Text>().text = "91";
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild("TEXT_REWARD").gameObject.GetComponent<Text>().text = "끝판왕";
		}
		else if (level >= 91) {
			// From 91 on, the panel shows fixed endless-mode texts instead of a numeric target.
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild ("TEXT_STAGE_VALUE").gameObject.GetComponent<Text>().text = "무한~";
			GameObject.Find ("PANEL_NEXT_STAGE").gameObject.transform.FindChild("TEXT_REWARD").gameObject.GetComponent<Text>().text = "수고하셨습니다.";
		}


		// 배경
		int level_img = (level / 10) % 10;
		// The index is the tens digit of the level, so it cycles 0 to 9: level 15 uses texture 1,
		// and level 123 uses texture 2. texMountain therefore needs ten entries.
		this.meshMountain.material.mainTexture =  this.texMountain[level_img];

		// 전투기 해금
		if (level == 10 || level == 20 || level == 30 || level == 40 || level == 50) {
			// Fires only on exact multiples of ten up to 50, so the help panel appears once per
			// unlock level rather than across the whole band.
			GameObject.Find ("Canvas").gameObject.transform.FindChild ("PANEL_HELP").gameObject.transform.FindChild ("HELP6").gameObject.SetActive (true);
			InitJsonDataCombatPlane ();
		}

		// 업그레이드 범위 적용 
		int defense_value = 0;
		// The upgrade bonus to defense comes from the alliance object's upgrade list; without a
		// "defense_value" key it stays 0.
		System.Collections.Generic.Dictionary<string, int> hashUpgradeList = objAlliance.GetComponent<Script__ObjectControl> ().hashUpgradeList;
		if (hashUpgradeList.ContainsKey ("defense_value")) {
			defense_value = hashUpgradeList ["defense_value"];
		}

		// 방어력 적용
		if (level < 90) {
			// 게임 데이터 읽기 (GameLevelData에서 레벨정보 읽어 오기)
			// Level rows are stored as JSON in PlayerPrefs under "level_no:N". This branch reads
			// rows level + 1 and level, which is why it only runs below level 90.
			VOLevelWarShip vo = JsonMapper.ToObject<VOLevelWarShip> (PlayerPrefs.GetString ("level_no:" + (level + 1)));

			// Damage base and capacity are formulas even in table mode: level 20 gives 500 + 100 =
			// 600 damage and capacity 40.
			this.nDamageBase = 500 + (level * 5);		// 기본 데미지 값
			this.nCapacityMax = level * 2;				// 적재가능량 (비행기에 따라 가늠되는것이 틀림)
			// The km target and knot speed come from the next level's row, and the remaining stats
			// come from the current row read below. Level 89 therefore needs a row stored under
			// "level_no:90".
			this.next_level_condition_km = vo.condition_km;
			this.fKnotCurrent = System.Convert.ToSingle (vo.min_knot);	// 초속값으로 변경
			this.fKnotMax = System.Convert.ToSingle (vo.min_knot);

			// vo is reused for the current level's row; every field read after this point belongs
			// to that row, not the next one.
			vo = JsonMapper.ToObject<VOLevelWarShip> (PlayerPrefs.GetString ("level_no:" + (level)));

			this.current_level_condition_km = vo.condition_km;

			// O.O77KM 미만일때 현재 레벨 km 값을 넣어준다 (측정값 소수점 오차 때문에)
			if (this.fKm <= this.current_level_condition_km) this.fKm = this.current_level_condition_km; // 현재 레벨 조건까지 이동

			// The coin reward, defense, enemy attack term, message and enemy damage all come from
			// the current level's row.
			this.ulCoinGrowth = System.Convert.ToUInt64 (vo.getCoin);	// 보상 값 변경 
			SHIP1_Script__ObjectControl.defense = vo.defense + defense_value; // 기본 방어력
			SHIP1_Script__ObjectControl.defenseMax = vo.defense + defense_value; // 기본 방어력

			// (+15) 텍스트에서 back을 위한 하드코등, <color='yello'> 할퍼온 추가 방어력 </color>
			this.textMaxDefense.text = vo.defense.ToString("N0")+"<color='yellow'>+"+defense_value+"</color>";

			// 적의 공격속도
			this.fEnemyAttackTerm = System.Convert.ToSingle(vo.enemy_attack_term);
			this.textEnemyAttackTerm.text = this.fEnemyAttackTerm.ToString ();

			// 메시지
			this.enemyMessage = vo.message;
			this.nEnemyDamage = vo.enemy_damage;
			this.textEnemyDamage.text = vo.enemy_damage.ToString();
			this.textEnemyDamageBase.text = vo.enemy_damage.ToString();
		}
		else {
			// 무한 게임 룰
			this.next_level_condition_km = (level + 1) * (37 * (1.0f + (((level + 1) / 10.0f)))); // 다음 레벨 조건까지 이동
			// The km targets grow as level * 37 * (1 + level/10) in float arithmetic: level 90
			// starts at 90 * 37 * 10 = 33,300 km and must reach 91 * 37 * 10.1 ≈ 34,006.7 km.
			this.nDamageBase = 500 + (level * 5);		// 기본 데미지 값
			this.nCapacityMax = level * 2;				// 적재가능량 (비행기에 따라 가늠되는것이 틀림)
			// Here level/10 is integer division, so the factor steps every ten levels: at level 90
			// the current knot is 90 * 0.45 * 10 = 405 and the max is 91 * 0.45 * 10 = 409.5.
			this.fKnotCurrent = level * (0.45f * (1 + level/10));
			this.fKnotMax = (level + 1) * (0.45f * (1 + ((level + 1)/10)));

			// 현재 레벨
			this.current_level_condition_km = level * (37 * (1.0f + ((level / 10.0f)))); 
			// O.O77KM 미만일때 현재 레벨 km 값을 넣어준다 (측정값 소수점 오차 때문에)
			if (this.fKm <= this.current_level_condition_km) this.fKm = this.current_level_condition_km; // 현재 레벨 조건까지 이동

			// 보상 처리
			if (level <= 1000) {
				// Computed in ulong with integer division: level 90 gives 90 * 530 * 10 = 477,000,
				// and level 1000 gives 1000 * 530 * 101 = 53,530,000.
				this.ulCoinGrowth  = System.Convert.ToUInt64(level) * (530 * (1 + System.Convert.ToUInt64(level) / 10));		// 보상 값 변경 
			}
			else {
				// Beyond level 1000 the reward is fixed instead of growing further.
				this.ulCoinGrowth = 55500000;
			}
				
			// From level 10000 on, the knot formulas above are replaced with a flatter curve:
			// level 10000 gives 10000 * 0.1 * 101 = 101,000.
			if (level >= 10000 ) {
				this.fKnotCurrent = level * (0.1f * (1 + level/100));
				this.fKnotMax = (level + 1) * (0.1f * (1 + ((level + 1)/100)));
			}

			// The infinite-mode defense curve uses integer division in level/10, so the
			// multiplier steps every ten levels. At level 100 it is 100 * 500 * 11 = 550,000,
			// before the upgrade bonus.
			// Past level 6900, or once the formula would pass the int range, defense is
			// pinned to a fixed 2,000,000,000 instead of using the formula.
			if (level > 6900 || (long)level * (500 * (1 + level/10)) + defense_value > int.MaxValue) {
				SHIP1_Script__ObjectControl.defense = 2000000000; // 기본 방어력
				SHIP1_Script__ObjectControl.defenseMax = 2000000000; // 기본 방어력
				// (+15) 텍스트에서 back을 위한 하드코등, <color='yello'> 할퍼온 추가 방어력 </color>
				this.textMaxDefense.text = (2000000000).ToString("N0")+"<color='yellow'>+"+defense_value+"</color>";
			}
			else {
				SHIP1_Script__ObjectControl.defense = (level * (500 * (1 + level/10))) + defense_value; // 기본 방어력
				SHIP1_Script__ObjectControl.defenseMax = (level * (500 * (1 + level/10))) + defense_value; // 기본 방어력
				// (+15) 텍스트에서 back을 위한 하드코등, <color='yello'> 할퍼온 추가 방어력 </color>
				this.textMaxDefense.text = (level * (500 * (1 + level/10))).ToString("N0")+"<color='yellow'>+"+defense_value+"</color>";
			}

			// The enemy attack term is 1 up to level 8000 and 8 beyond it.
			if (level > 8000 ) {
				this.fEnemyAttackTerm = 8;
			}
			else {
				this.fEnemyAttackTerm = 1;
			}
			this.textEnemyAttackTerm.text = this.fEnemyAttackTerm.ToString ();

			// The enemy damage uses the same stepped multiplier as defense, with 60 per level:
			// level 90 gives 90 * 60 * 10 = 54,000.
			this.nEnemyDamage = (level * (60 * (1 + level/10)));
			this.textEnemyDamage.text = this.nEnemyDamage.ToString();
			this.textEnemyDamageBase.text = this.nEnemyDamage.ToString();
		}
			

		this.textLevel.text = level.ToString ();
		// The capacity label pairs the current load with the new maximum computed above.
		this.textCapacity.text = this.nCapacityCurrent.ToString() + " / " + nCapacityMax.ToString();

		// 적의 방어력 적용
		if (this.textEnemyMaxDefense != null) {
			// Enemy defense is the player's defense times 5 above level 50 and times 3 otherwise,
			// so a player defense of 30,000 at level 40 gives 90,000.
			if (level > 50) {
				this.nEnemyDefenseMax = SHIP1_Script__ObjectControl.defense * 5;
				this.nEnemyDefense = SHIP1_Script__ObjectControl.defense * 5;
				// At high levels defense * 5 passes int.MaxValue and wraps; it is then pinned to
				// 2,000,000,000.
				if (SHIP1_Script__ObjectControl.defense * 5L > int.MaxValue) {
					this.nEnemyDefenseMax = 2000000000;
					this.nEnemyDefense = 2000000000;
				}
			}
			else {
				this.nEnemyDefenseMax = SHIP1_Script__ObjectControl.defense * 3;
				this.nEnemyDefense = SHIP1_Script__ObjectControl.defense * 3;
			}

			// Each recorded loss removes a tenth of the enemy defense: 90,000 with two losses
			// becomes 90,000 - 18,000 = 72,000.
			if (this.nLoseCount > 0) {
				this.nEnemyDefense = this.nEnemyDefense - System.Convert.ToInt32 (this.nEnemyDefense * (0.1f * this.nLoseCount));
			}

			this.textEnemyMaxDefense.text = this.nEnemyDefense.ToString ("N0");
		}
	}

	/// <summary>
	/// The knot only grows while below the max, and the last step is not clipped: max 10, current
	/// 9.5 and a step of 1 leave 10.5.
	/// </summary>
	public void plusKnot(float knot){
		if (this.fKnotMax > this.fKnotCurrent)
			this.fKnotCurrent = this.fKnotCurrent + knot;
	}

	/// <summary>
	/// A coroutine that waits fTime seconds, shows a one-second message under PANEL_MESSAGE, then
	/// destroys it.
	/// </summary>
	public IEnumerator message(string Text, Color color, float fTime ){
		yield return new WaitForSeconds (fTime);

		GameObject objMessage = Instantiate (this.objPrefabMessage);
		RectTransform rect = objMessage.GetComponent<RectTransform>();
		// SetParent keeps the world position by default, which changes the local values. The
		// prefab's local position, scale and rotation are therefore copied back afterwards.
		objMessage.transform.SetParent (GameObject.Find ("PANEL_MESSAGE").transform);

		rect.transform.localPosition = this.objPrefabMessage.transform.localPosition;
		rect.transform.localScale = this.objPrefabMessage.transform.localScale;
		rect.transform.localRotation = this.objPrefabMessage.transform.localRotation;

		objMessage.GetComponent<Text>().color = color;
		objMessage.GetComponent<Text>().text = Text;
		Destroy(objMessage, 1f);
	}

	// 클릭 이펙트 텍스트
	public void text(Vector3 click_point, string Text, Color color, string trigger ){
		// Takes a pooled "TEXT" object instead of instantiating one. It is positioned at the click
		// point, with depth, scale and rotation borrowed from the coin prefab.
		GameObject objMessage = Script__ObjectPool.current.GetPooledObject ("TEXT");
		RectTransform rect = objMessage.GetComponent<RectTransform> ();
		objMessage.transform.SetParent (GameObject.Find ("PANEL_CLICK_TEXT").transform);
		Vector3 localpos = this.objPrefabCoin.transform.localPosition;
		localpos = new Vector3 (click_point.x, click_point.y, localpos.z);
		rect.transform.localPosition = localpos;
		rect.transform.localScale = this.objPrefabCoin.transform.localScale;
		rect.transform.localRotation = this.objPrefabCoin.transform.localRotation;
		objMessage.GetComponent<Text>().color = color;
		objMessage.GetComponent<Text>().text = Text;
		// Activation happens before the trigger, so the pooled object is live when its animation
		// is started.
		objMessage.SetActive (true);
		objMessage.GetComponent<Animator> ().SetTrigger (trigger);
	}

	/// <summary>
	/// Same as text, but parented under PANEL_BATTLE_TEXT so battle labels stay separate from click
	/// labels.
	/// </summary>
	public void battleText(Vector3 click_point, string Text, Color color, string trigger ){
		GameObject objMessage = Script__ObjectPool.current.GetPooledObject ("TEXT");
		RectTransform rect = objMessage.GetComponent<RectTransform> ();
		objMessage.transform.SetParent (GameObject.Find ("PANEL_BATTLE_TEXT").transform);

		Vector3 localpos = this.objPrefabCoin.transform.localPosition;
		localpos = new Vector3 (click_point.x, click_point.y, localpos.z);
		rect.transform.localPosition = localpos;
		rect.transform.localScale = this.objPrefabCoin.transform.localScale;
		rect.transform.localRotation = this.objPrefabCoin.transform.localRotation;

		objMessage.GetComponent<Text> ().color = color;
		objMessage.GetComponent<Text> ().text = Text;
		objMessage.SetActive (true);
		objMessage.GetComponent<Animator> ().SetTrigger (trigger);
	}

	/// <summary>
	/// Restores the player record and the fighter list from PlayerPrefs, or seeds both when their
	/// keys are empty. Each branch leaves the stored JSON rewritten, so save can read it back.
	/// </summary>
	private void load(){
		// An empty "VOUserInfo" means a first run: stats get starting values and the ending flag
		// is cleared.
		if (PlayerPrefs.GetString ("VOUserInfo") == string.Empty) {
			PlayerPrefs.DeleteKey ("ENDING");

			autoAttack = "";
			this.fCoin = 1000000;		// 보유하고 있는 코인
			this.level = 1;				// 초기 레벨
			this.ulCoinGrowth = 1;		// 레벨에 따라 보상값 상향
			this.fKm = 0;				// 현재까지 이동 거리 (소수1자리) 

			this.nLoseCount = 0;		// 비행기 전투 실패
			this.nBoosterCount = 15;	// 게임 보유 부스터
			this.nSuperBoosterCount = 5;// 게임 보유 슈퍼 부스터
			this.fAllieanceAttackTerm = 2;
			this.fAllieanceAttackTermUpgrade = 0;

			isAutoBooster = false;

			// 아군 비행기 처리 (업그레이드 정보)
			for (int i = 0; i < jsonGameUpgradeList.Count; i++) {
				if( jsonGameUpgradeList[i]["type"].ToString() == "SHIP1" ) {
					// Dictionary.Add throws on a duplicate key, so this list must not already hold
					// these keys and the upgrade table must not repeat a SHIP1 field.
					this.objAlliance.GetComponent<Script__ObjectControl>().hashUpgradeList.Add (jsonGameUpgradeList[i]["field_name"].ToString() + "_level",1);
					this.objAlliance.GetComponent<Script__ObjectControl>().hashUpgradeList.Add (jsonGameUpgradeList[i]["field_name"].ToString() + "_value",0);
				}
			}

			// The tutorial flag is reset and the language popup opens only on a first run.
			PlayerPrefs.SetInt ("tutorial", 0);

			languagePopUp ();
		}
		else {
			// 저장된 데이터 불러오기
			JsonData jsonData = JsonMapper.ToObject (PlayerPrefs.GetString ("VOUserInfo"));
			// These fields are blanked in the raw JSON before mapping, so their saved contents are
			// not read back into voUserInfo here.
			jsonData ["listCommonCode"] = null; // 업그레이드 정보 제거 (반대도 경우에 따라 필요함)
			jsonData ["listSWCommonCode"] = null; // 업그레이드 정보 제거 (반대도 경우에 따라 필요함)
			jsonData ["listCityCommonCode"] = null; // 업그레이드 정보 제거 (반대도 경우에 따라 필요함)
			jsonData ["listMissileCommonCode"] = null; // 업그레이드 정보 제거 (반대도 경우에 따라 필요함)
			jsonData ["league_win_count"] = null; // 업그레이드 정보 제거 (반대도 경우에 따라 필요함)
			jsonData ["missionList"] = null; // 업그레이드 정보 제거 (반대도 경우에 따라 필요함)
			this.voUserInfo = JsonMapper.ToObject<VOUserInfo>( jsonData.ToJson() );

			{
				autoAttack = voUserInfo.autoAttack;

				// A stored jump level of 0 is read as 1, and endTimeByBooster is restored only
				// when a real jump level was saved.
				if (voUserInfo.nJumpLevel == 0) {
					this.nJumpLevel = 1;
				}
				else {
					this.nJumpLevel = voUserInfo.nJumpLevel;
					endTimeByBooster = voUserInfo.endTimeByBooster;
				}

				// A negative saved coin value is clamped to 0.
				if (System.Convert.ToSingle (voUserInfo.coin) < 0f) {
					this.fCoin = 0;
				} else {
					this.fCoin = System.Convert.ToSingle (voUserInfo.coin);
				}
				
				this.ulCoinGrowth = System.Convert.ToUInt64(voUserInfo.coinGrowth);
				this.fKm = System.Convert.ToSingle(voUserInfo.km);
				this.level = voUserInfo.level;

				this.nLoseCount = voUserInfo.loseCount;

				this.nBoosterCount = voUserInfo.boosterCount;
				this.nSuperBoosterCount = voUserInfo.superBoosterCount;
				this.nRecoveryBoosterCount = voUserInfo.recoveryBoosterCount;
				this.fAllieanceAttackTerm = System.Convert.ToSingle(voUserInfo.allieanceAttackTerm);

				this.isAutoBooster = voUserInfo.isAutoBooster;
				// The toggle mirrors the saved flag. Auto mode restarts a regular booster if one
				// is left, and falls back to a super booster only when regular boosters are at
				// zero.
				GameObject.Find ("TOGGLE_AUTO_BOOSTER").GetComponent<Toggle>().isOn = this.isAutoBooster;
				if (isAutoBooster) {
					if( nBoosterCount > 0 ){
						eventClick ("BOOSTER");
					} else if (nBoosterCount == 0 && nSuperBoosterCount > 0) {
						eventClick ("SUPER_BOOSTER");
					}
				}

				// 아군 비행기 처리 (업그레이드 정보)
				for (int i = 0; i < jsonGameUpgradeList.Count; i++) {
					if( jsonGameUpgradeList[i]["type"].ToString() == "SHIP1" ) {
						int _level = 1;
						int _value = 0;

						// Missing SHIP1 upgrade keys are added with level 1 and value 0, so older
						// saves gain entries for upgrades added to the table later.
						if (voUserInfo.hashUpgradeList.ContainsKey (jsonGameUpgradeList[i]["field_name"].ToString()+"_level")) {
							_level = voUserInfo.hashUpgradeList [jsonGameUpgradeList [i] ["field_name"].ToString () + "_level"];
						}
						else {
							voUserInfo.hashUpgradeList.Add (jsonGameUpgradeList [i] ["field_name"].ToString () + "_level", 1);
						}

						if (voUserInfo.hashUpgradeList.ContainsKey (jsonGameUpgradeList[i]["field_name"].ToString()+"_value")) {
							_value = voUserInfo.hashUpgradeList [jsonGameUpgradeList [i] ["field_name"].ToString () + "_value"];
						}
						else {
							voUserInfo.hashUpgradeList.Add (jsonGameUpgradeList [i] ["field_name"].ToString () + "_value", 0);
						}
					}
				}


				// The alliance object now holds the same dictionary instance as voUserInfo, so
				// later upgrades made through the object show up in the record.
				this.objAlliance.GetComponent<Script__ObjectControl>().hashUpgradeList = voUserInfo.hashUpgradeList;

				// The record is written back at once so that the default keys added above persist.
				PlayerPrefs.SetString ("VOUserInfo", JsonMapper.ToJson (this.voUserInfo));
			}
		}

		// 전투기
		if (PlayerPrefs.GetString("VOUserFlightList") == string.Empty) {
			// With no stored fighter list, F14 becomes the only starting fighter with count 1,
			// damage 10 and defense 800, and the current capacity is set to 1.
			Script__ObjectControl obj = objAlliancePlane.transform.FindChild ("F14").GetComponent<Script__ObjectControl> ();
			obj.count = 1;
			obj.nDamage = 10;
			obj.defenseMax = 800;
			obj.defense = 800;
			objAlliancePlane.transform.FindChild ("F14").gameObject.SetActive (true);

			List<VOCombatPlane> jsonDataList = new List<VOCombatPlane> ();
			VOCombatPlane voCombatPlane = new VOCombatPlane ();
			voCombatPlane.name = "F14";
			voCombatPlane.flight_no = 1;
			voCombatPlane.damage = 10;
			voCombatPlane.count = 1;
			voCombatPlane.weight = 1;
			voCombatPlane.maxDefense = 800;
			voCombatPlane.defense = 800;

			voCombatPlane.type = "NORMAL";
			voCombatPlane.price = "1500";

			// dic is the F14 object's own upgrade dictionary, so adding keys here updates the
			// scene object and the stored plane record together.
			Dictionary<string, int> dic = objAlliancePlane.transform.FindChild ("F14").GetComponent<Script__ObjectControl> ().hashUpgradeList;
			for (int i = 0; i < jsonGameUpgradeList.Count; i++) {
				if( jsonGameUpgradeList[i]["type"].ToString() == "F14" ) {
					dic.Add (jsonGameUpgradeList[i]["field_name"].ToString()+"_level",1);
					dic.Add (jsonGameUpgradeList[i]["field_name"].ToString()+"_value",0);
				}
			}

			voCombatPlane.hashUpgradeList = dic;
			jsonDataList.Add (voCombatPlane);

			PlayerPrefs.SetString ("VOUserFlightList", JsonMapper.ToJson (jsonDataList));

			this.nCapacityCurrent = 1;
		} else {

			// 저장된 전투기 데이터를 읽는다.
			List<VOCombatPlane> jsonDataList = JsonMapper.ToObject<List<VOCombatPlane>> (PlayerPrefs.GetString ("VOUserFlightList"));

			// Walks the stored list from last to first. Every stored name must match a child of
			// objAlliancePlane, or FindChild returns null and the next line fails.
			for (int j = jsonDataList.Count; j > 0; j--) {
				VOCombatPlane voCombatPlane = jsonDataList [j - 1];

				GameObject obj = objAlliancePlane.transform.FindChild (voCombatPlane.name).gameObject;

				// Fighters with a count of zero are not hidden here; save switches them off on its
				// first pass.
				if (voCombatPlane.count > 0) {
					obj.SetActive (true);
				}

				// dic is the stored plane's dictionary: missing keys are added to it with
				// defaults, so the list rewritten below carries them.
				Dictionary<string, int> dic = voCombatPlane.hashUpgradeList;

				for (int i = 0; i < jsonGameUpgradeList.Count; i++) {
					if (jsonGameUpgradeList [i] ["type"].ToString () == voCombatPlane.name) {
						int _level = 1;
						int _value = 0;

						if (dic.ContainsKey (jsonGameUpgradeList [i] ["field_name"].ToString () + "_level")) {
							_level = dic [jsonGameUpgradeList [i] ["field_name"].ToString () + "_level"];
						} else {
							dic.Add (jsonGameUpgradeList [i] ["field_name"].ToString () + "_level", 1);
						}

						if (dic.ContainsKey (jsonGameUpgradeList [i] ["field_name"].ToString () + "_value")) {
							_value = dic [jsonGameUpgradeList [i] ["field_name"].ToString () + "_value"];
						} else {
							dic.Add (jsonGameUpgradeList [i] ["field_name"].ToString () + "_value", 0);
						}

						// v241 패치, 최대 레벨 업그레이드 값 보정
						if ("F14".Equals (voCombatPlane.name)) {
							// A fighter at its top upgrade level gets its value forced to a fixed
							// number: F14 at 50, F16 and F18 at 150, F15 and F35 at 150, F22 at
							// 600. For example, an F16 at damage level 150 with a stored 290
							// becomes 300.
							if ("damage".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 50 && _value != 50) {
									_value = 50;
								}
							} else if ("defense".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 50 && _value != 2500) {
									_value = 2500;
								}
							}
						} else if ("F16".Equals (voCombatPlane.name)) {
							if ("damage".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 150 && _value != 300) {
									_value = 300;
								}
							} else if ("defense".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 150 && _value != 30000) {
									_value = 30000;
								}
							}
						} else if ("F18".Equals (voCombatPlane.name)) {
							if ("damage".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 150 && _value != 300) {
									_value = 300;
								}
							} else if ("defense".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 150 && _value != 30000) {
									_value = 30000;
								}
							}
						} else if ("F15".Equals (voCombatPlane.name)) {
							if ("damage".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 150 && _value != 600) {
									_value = 600;
								}
							} else if ("defense".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 150 && _value != 90000) {
									_value = 90000;
								}
							}
						} else if ("F35".Equals (voCombatPlane.name)) {
							if ("damage".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 150 && _value != 600) {
									_value = 600;
								}
							} else if ("defense".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 150 && _value != 90000) {
									_value = 90000;
								}
							}
						} else if ("F22".Equals (voCombatPlane.name)) {
							if ("damage".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 600 && _value != 4800) {
									_value = 4800;
								}
							} else if ("defense".Equals (jsonGameUpgradeList [i] ["field_name"].ToString ())) {
								if (_level == 600 && _value != 720000) {
									_value = 720000;
								}
							}
						}
						// The corrected level and value go only to the scene object's dictionary;
						// dic keeps the stored value until save copies the object's dictionary
						// into the list.
						obj.GetComponent<Script__ObjectControl> ().hashUpgradeList [jsonGameUpgradeList [i] ["field_name"].ToString () + "_level"] = _level;
						obj.GetComponent<Script__ObjectControl> ().hashUpgradeList [jsonGameUpgradeList [i] ["field_name"].ToString () + "_value"] = _value;
					}
				}
			}

			// Persists the default keys added to each stored plane's dictionary.
			PlayerPrefs.SetString ("VOUserFlightList", JsonMapper.ToJson (jsonDataList));
		}
	} 

	// 자동 실행
	private IEnumerator save(){
		// Runs until the coroutine is stopped, writing state back once per second.
		for (;;) {
			// Stamps the record with version number 241 before serializing.
			this.voUserInfo.ver = 241;
			this.voUserInfo.coin = this.fCoin.ToString();
			this.voUserInfo.coinGrowth = this.ulCoinGrowth;
			this.voUserInfo.km = this.fKm.ToString();
			this.voUserInfo.level = this.level;
			this.voUserInfo.loseCount = this.nLoseCount;
			this.voUserInfo.boosterCount = this.nBoosterCount;
			this.voUserInfo.superBoosterCount = this.nSuperBoosterCount;
			this.voUserInfo.recoveryBoosterCount = this.nRecoveryBoosterCount;
			this.voUserInfo.allieanceAttackTerm = this.fAllieanceAttackTerm.ToString();

			// 게임 아군 업그레이드 정보 저장
			this.voUserInfo.hashUpgradeList = this.objAlliance.GetComponent<Script__ObjectControl> ().hashUpgradeList;
			// The auto-booster flag is taken from the live toggle rather than the field, so the
			// saved value matches what the player sees.
			this.voUserInfo.autoAttack = this.autoAttack;
			this.voUserInfo.nJumpLevel = this.nJumpLevel;
			this.voUserInfo.endTimeByBooster = this.endTimeByBooster;
			this.voUserInfo.isAutoBooster = GameObject.Find ("TOGGLE_AUTO_BOOSTER").GetComponent<Toggle>().isOn;
			PlayerPrefs.SetString ("VOUserInfo", JsonMapper.ToJson (this.voUserInfo));

			// 새로운 OBJECT로 리스트 생성

			// 로컬에 저장되어 있는 데이터 갯수로 리스트 생성
			List<VOCombatPlane> listVOCombatPlane = JsonMapper.ToObject<List<VOCombatPlane>> (PlayerPrefs.GetString ("VOUserFlightList"));

			// 생성된 리스트에 현재 값을 담는다 
			for (int i = 0; i < listVOCombatPlane.Count; i++) {
				// Only fighters already in the stored list are saved. Count, type and upgrades
				// come from the scene objects, and activation is synced to count > 0.
				VOCombatPlane voCombatPlane = listVOCombatPlane [i];
				voCombatPlane.count = objAlliancePlane.transform.FindChild (voCombatPlane.name).GetComponent<Script__ObjectControl>().count;
				voCombatPlane.type = objAlliancePlane.transform.FindChild (voCombatPlane.name).GetComponent<Script__ObjectControl>().type;
				voCombatPlane.hashUpgradeList = objAlliancePlane.transform.FindChild (voCombatPlane.name).GetComponent<Script__ObjectControl>().hashUpgradeList;

				// 생산수량이 0 이상이면 표기
				if (voCombatPlane.count > 0) {
					objAlliancePlane.transform.FindChild (voCombatPlane.name).gameObject.SetActive (true);
				} else {
					objAlliancePlane.transform.FindChild (voCombatPlane.name).gameObject.SetActive (false);
				}

				// 저장 시점에 기존 정보 읽어서 보낸다 (저장정보를 로컬DB에서 읽어서 가공하기 때문)
				// Damage is taken from a separate per-fighter entry stored under the fighter's own
				// name. That entry must exist for every saved fighter.
				VOCombatPlane voGameFlightInfo = JsonMapper.ToObject<VOCombatPlane> (PlayerPrefs.GetString (voCombatPlane.name));
				// Damage comes from a PlayerPrefs entry keyed by the fighter's name; a missing
				// entry makes this mapping fail for that fighter.
				voCombatPlane.damage = voGameFlightInfo.damage;

				listVOCombatPlane [i] = voCombatPlane;
			}

			// The refreshed list is written back and also kept on voUserInfo for use after this
			// tick.
			setPlayerPrefs ("VOUserFlightList", JsonMapper.ToJson (listVOCombatPlane));
			this.voUserInfo.userFlightList = listVOCombatPlane;

			// Damage and capacity are recomputed on every save tick, so they follow the fighter
			// counts just written.
			this.refreshDamageAndCapacity (false);

			yield return (new WaitForSeconds(1f));
		}
	}

	public void coinFever() {
		// Each call while fever is active shows the remaining count, shows a fever message with
		// its multiplier, and then lowers the count by one.
		if (this.isCoinFever) {
			textCoinFeverRemain.text = nCoinFeverCount.ToString ();
			StartCoroutine (this.message ("Coin Fever !!! X" + this.nCoinFeverGrow.ToString (), Color.yellow, 0f));
			nCoinFeverCount = nCoinFeverCount - 1;
		}
	}

	public void NUCLEAR() {
		// The nuclear gauge fills by 1/cooltime per call, so it needs 180 calls by default, or 150
		// with a B52 time_value of 30. The B52 child must exist.
		isNuclearWarm = true;
		int _cooltime = 180;
		if (objAlliancePlane.transform.FindChild ("B52").GetComponent<Script__ObjectControl> ().hashUpgradeList.ContainsKey ("time_value")) {
			_cooltime = 180 - objAlliancePlane.transform.FindChild ("B52").GetComponent<Script__ObjectControl> ().hashUpgradeList ["time_value"];
		}
		objImgNuclear.GetComponent<Image>().fillAmount += 1f / _cooltime;
	}

	public void BOOSTER() {
		// When the shared time counter runs out, the booster is cancelled, and a new one starts at
		// once if the auto-booster toggle is on.
		if (nBoosterTimeCount <= 0 && isBooster == true) {
			boosterCancel ("BOOSTER");
			if (GameObject.Find ("TOGGLE_AUTO_BOOSTER").GetComponent<Toggle> ().isOn) {
				eventClick ("BOOSTER");
			}
		}

		// While the booster is active and no popup is open, each call adds 0.03333 to the button
		// fill, about one thirtieth, then shows and lowers the counter.
		if(isBooster == true && isPopUp == false){
			GameObject.Find ("PANEL_TOP").gameObject.transform.FindChild("BUTTON_BOOSTER").gameObject.GetComponent<Image>().fillAmount += 0.03333f;

			textBoosterRemain.text = nBoosterTimeCount.ToString ();
			StartCoroutine (this.message ("Booster !!! ", Color.yellow, 0f));
			nBoosterTimeCount = nBoosterTimeCount - 1;
		}
	}

	public void SUPER_BOOSTER() {
		// The super booster shares nBoosterTimeCount with the regular booster, so only one of the
		// two can be counting down at a time.
		if (nBoosterTimeCount <= 0 && isBooster == true) {
			boosterCancel ("SUPER_BOOSTER");
			if (GameObject.Find ("TOGGLE_AUTO_BOOSTER").GetComponent<Toggle> ().isOn) {
				eventClick ("SUPER_BOOSTER");
			}
		}

		if(isBooster == true && isPopUp == false){
			// Same per-call step as BOOSTER, applied to the super booster button and its
			// remaining-count label.
			GameObject.Find ("PANEL_TOP").gameObject.transform.FindChild("BUTTON_SUPER_BOOSTER").gameObject.GetComponent<Image>().fillAmount += 0.03333f;

			textSuperBoosterRemain.text = nBoosterTimeCount.ToString ();
			StartCoroutine (this.message ("Super Booster !!! ", Color.yellow, 0f));
			nBoosterTimeCount = nBoosterTimeCount - 1;
		}
	}
}
