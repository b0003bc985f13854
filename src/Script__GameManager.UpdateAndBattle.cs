/*
 * Runs the per-frame input and scrolling loop and the boss battle cycle for the game manager.
 * Update shows the nuclear UI while the B52 plane is active and scrolls the sea and sky from
 * fKnotCurrent unless a battle or popup is on. It also routes the first touch through a raycast to
 * touchDisplay, attackByAlliance or upgradeMenu. boss() spawns an enemy ship chosen by level, sets
 * isBattle and starts autoAttackByEnemyShip, which fires until isBattle clears. bossDie() ends the
 * battle and calls levelUP, which pays the reward, advances level and calls
 * refreshDamageAndCapacity to rebuild damage, capacity and defense. Every missile, from either
 * side, comes from the object pool through createMissile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using SmartLocalization;
using UnityEngine.EventSystems;
using BestHTTP.WebSocket;
using Mad2D;
using LitJson;

public partial class Script__GameManager : MonoBehaviour,IPointerDownHandler, IPointerUpHandler
{
	void Update()
	{
		// The B52 child is looked up by name every frame; while it is active the nuclear images
		// stay shown.
		if(objAlliancePlane.transform.FindChild("B52").gameObject.activeSelf == true)
		{
			objImgNuclear.SetActive(true);
			objImgNuclearBack.SetActive(true);
			
			if(!isNuclearWarm)
			{
				// Calls NUCLEAR at once and then every second; the guard depends on isNuclearWarm,
				// which this method never sets.
				InvokeRepeating("NUCLEAR",0,1);
			}
		}
		else
		{
			objImgNuclear.SetActive(false);
			objImgNuclearBack.SetActive(false);
		}

		// Any battle or open popup freezes both scrolling layers.
		if(isBattle || isPopUp)
		{
			SKY_Script__Scroll.scrollSpeed = 0;
			objBackGround.GetComponent<Script__Scroll>().scrollSpeed = 0;
		}
		else
		{
			// The speed is linear below 125 knots and capped from there. For example, 100 knots
			// gives a sea speed of 0.4 and a sky speed of 0.2, and the cap is 0.5 and 0.25, which
			// the formula reaches at 125 knots.
			if(fKnotCurrent < 125)
			{
				objBackGround.GetComponent<Script__Scroll>().scrollSpeed = fKnotCurrent * 0.004f;
				SKY_Script__Scroll.scrollSpeed = fKnotCurrent * 0.002f;
			}
			else
			{
				objBackGround.GetComponent<Script__Scroll>().scrollSpeed = 0.5f;
				SKY_Script__Scroll.scrollSpeed = 0.25f;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// This sets pause, a different field from the isPause flag that the touch checks below
			// read.
			pause = true;
			GameObject.Find ("PANEL_POPUP").gameObject.transform.FindChild ("PANEL_EXIT").gameObject.SetActive (true);
		}

		// Only touch 0 is handled, and touches over a UI element or while isPause is true are
		// ignored.
		if (Input.touchCount > 0)
        {
			if  (Input.GetTouch (0).phase == TouchPhase.Began) {

				if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && isPause == false)
				{
					RaycastHit hit = new RaycastHit ();

					// A 3D physics ray from the main camera is cast, and the tag of the collider
					// it hits picks the action.
					Ray ray = Camera.main.ScreenPointToRay (Input.touches [0].position);
					if (Physics.Raycast (ray, out hit)) {

						if (hit.collider.gameObject.CompareTag ("SEA")) {
							touchDisplay (hit.point);
						} else if (hit.collider.gameObject.CompareTag ("ENEMY")) {
							attackByAlliance (hit.collider.gameObject, hit.point);
						} else if (hit.collider.gameObject.CompareTag ("ALLIANCE")) {
							if(!isBattle)
							{
								if(!isPopUp)
								{
									// The upgrade menu is keyed by the name of the hit collider's
									// parent, and it opens only outside battles and popups.
									upgradeMenu (hit.collider.gameObject.transform.parent.gameObject.name);
								}
								touchDisplay (hit.point);
							}
							else
							{
                                StartCoroutine(message(LanguageManager.Instance.GetTextValue("notUpgradeText"), Color.red, 0));
								// Returning here also skips the touch-ended handling below for
								// this frame.
								return;
							}

						}
					}

				}
			}
		}

		if (Input.touchCount > 0) {
			// When touch 0 ends away from the UI, the press state is cleared and objPressLoading
			// is destroyed.
			if  (Input.GetTouch (0).phase == TouchPhase.Ended) {
				if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && isPause == false)
				{
					isPress = false;
					Destroy (objPressLoading);
				}
			}
		}

	}

	public void bossDie()
	{
		// isBossDie is set and any boss terrain is removed even when no battle is running; the
		// rest only runs during a battle.
		isBossDie = true;
		if(objTerrain != null)
		{
			Destroy(objTerrain);
		}
		if (isBattle) {
			// Turns the animator back on, since autoAttackByEnemyShip disables it when the battle
			// starts.
			aniBattleShip.enabled = true;
			aniBattleShip.SetBool ("isBattle", false);
			nLoseCount = 0;
			GameObject.Find ("PANEL_LEVEL_DISPLAY").gameObject.transform.FindChild ("PANEL_ENEMY").gameObject.SetActive (false);
			objCanvasBack.transform.FindChild ("EnergyBar_ENEMY_SHIP").gameObject.SetActive (false);
			objCanvasBack.transform.FindChild ("PANEL_DEMAGE").gameObject.SetActive (false);

			// The destroy is delayed by 3 seconds, so the Find on the next line still returns the
			// ship and its die animation has time to play.
			Destroy (GameObject.Find ("ENEMY_SHIP"), 3);
			GameObject.Find ("ENEMY_SHIP").gameObject.GetComponent<Animator> ().SetTrigger ("die");
			levelUP ();
			// Clearing isBattle ends the autoAttackByEnemyShip loop the next time it wakes.
			isBattle = false;
        }
	}

	public void levelUP()
	{
        // A jump of 5 or more levels lasts only while booster time remains; once endTimeByBooster
        // has passed, the jump falls back to 1.
        if (nJumpLevel >= 5) {
            var ts = TimeSpan.FromSeconds((endTimeByBooster - DateTime.Now).TotalSeconds);
            if (ts.TotalMinutes <= 0) {
                nJumpLevel = 1;
            }
        }

        // Capacity is twice the target level, so level 10 with a jump of 1 gives 22.
        nNextCapacityMax = (level + nJumpLevel) * 2;

        if (level + nJumpLevel < 90)
        {
            // Target levels below 90 take coin growth, defense and reward from the JSON stored
            // under "level_no:" plus the target level.
            VOLevelWarShip voNextLevelInfo = LitJson.JsonMapper.ToObject<VOLevelWarShip>(PlayerPrefs.GetString("level_no:" + (level + nJumpLevel)));
			nNextCoinGrowth = Convert.ToInt32(voNextLevelInfo.getCoin);
			objAlliance.GetComponent<Script__ObjectControl>().nNextDefenseMax = voNextLevelInfo.defense;
            nNextDamageBase = 500 + (level + nJumpLevel) * 5;
			fCoinReward = Convert.ToUInt64(voNextLevelInfo.reward);
        }
		else
		{
			
			if((level + nJumpLevel) <= 1000)
			{
				// Integer division sets the steps: target 100 gives 100 * (530 * 11) = 583,000
				// coins and a reward of 100 * 2,000,000 * 11 = 2,200,000,000; targets above 1000
				// use the fixed values.
				nNextCoinGrowth = (level + nJumpLevel) * (530 * (1 + (level + nJumpLevel) / 10));
				fCoinReward = Convert.ToUInt64(level + nJumpLevel) * (2000000 * (1 + (float)Convert.ToUInt64(level + nJumpLevel) / 10));
				
			}
			else
			{
				nNextCoinGrowth = 55500000;
				fCoinReward = 210000000000;
			}
			// Target 100 gives 100 * (500 * 11) = 550,000 defense, and any target of 90 or more
			// gives a damage base of 500 + 5 * target.
			objAlliance.GetComponent<Script__ObjectControl>().nNextDefenseMax = (level + nJumpLevel) * (500 * (1 + (level + nJumpLevel) / 10));
			nNextDamageBase = 500 + (level + nJumpLevel) * 5;
			
		}
		
		// The labels show current fields next to the new nNext values; this method does not copy
		// the new values into the current fields.
		TEXT_LEVEL_UP.text = "함대레벨  " + level + " → " + (level + nJumpLevel);
		TEXT_CAPACITY_UP.text = "전투기 수용량 증가 " + nCapacityMax + " → " + nNextCapacityMax;
		TEXT_COIN_UP.text = "코인수집량 증가 " + ulCoinGrowth + " → " + nNextCoinGrowth;
		TEXT_DEFENSE_UP.text = "군함 기본 방어력 증가 " + SHIP1_Script__ObjectControl.defenseMax + " → "
			+ SHIP1_Script__ObjectControl.nNextDefenseMax;
		TEXT_DAMAGE_UP.text = "군함 기본 공격력 증가 " + nDamageBase + " → " + nNextDamageBase;
        TEXT_REWARD_UP.text = "리워드 코인 " + fCoinReward.ToString("N0");


        // The reward is added once for each level-up.
        fCoin = fCoin + fCoinReward;

        // A nonzero recovery_level overrides the jump and is then cleared, but the stats above
        // were still computed for level + nJumpLevel.
        if (recovery_level != 0)
        {
            level = recovery_level;
            recovery_level = 0;
        }
        else
        {
            level = level + nJumpLevel;
        }


        // Setting isPopUp pauses scrolling and the firing loops until the victory panel is closed,
        // or until autoCLose runs after 3 seconds in auto-attack mode.
        isPopUp = true;
        GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_VICTORY").gameObject.SetActive(true);

        if ("1" == autoAttack)
        {
            Invoke("autoCLose", 3);
        }

        GameObject.Find("SOUND").gameObject.transform.FindChild("SOUND_VICTORY").gameObject.SetActive(true);

        StartCoroutine(message("LEVEL UP!!!", Color.yellow, 0));
        StartCoroutine(message("REWARD +" + fCoinReward.ToString("N0") + " COIN !!!", Color.yellow, 1));
        StartCoroutine(message("코인 수집량 증가 !!!", Color.yellow, 2));

        // Every level-up that reaches level 7 or more grants 2 boosters, and reaching levels 8 to
        // 10 also grants 2 super boosters.
        if (level >= 7) {
			nBoosterCount += 2;
			StartCoroutine(message("부스터 2개 지급", Color.yellow, 3));
		}

		if (level >= 8 && level < 11)
		{
			nSuperBoosterCount += 2;
			StartCoroutine(message("슈퍼 부스터 2개 지급", Color.yellow, 4));
		}

        // This is an equality check, so a jump that passes over level 70 does not grant the 15
        // super boosters.
        if(level == 70)
        {
            nSuperBoosterCount += 15;
            StartCoroutine(message("슈퍼 부스터 15개 지급", Color.yellow, 4));
        }

        // These refreshes run after level changes, so the rebuilt defense uses the new level.
        refreshLevel(level);

        refreshDamageAndCapacity(true);

	}

	public void boss()
	{
		isBossDie = false;

		boosterCancel(boosterType);

		GameObject.Find ("PANEL_HELP").gameObject.transform.FindChild ("HELP1").gameObject.SetActive (false);
		if(level < 3)
			GameObject.Find ("PANEL_HELP").gameObject.transform.FindChild ("HELP4").gameObject.SetActive (true);

		GameObject.Find ("PANEL_LEVEL_DISPLAY").gameObject.transform.FindChild ("PANEL_ENEMY").gameObject.SetActive (true);
		objCanvasBack.transform.FindChild("PANEL_DEMAGE").gameObject.SetActive(true);
		objCanvasBack.transform.FindChild("EnergyBar_ENEMY_SHIP").gameObject.SetActive(true);

		// The boss is the tens digit of the level: level 37 gives 3, 125 gives 2 and 99 gives 9,
		// so the prefab array needs 10 entries.
		int bossIndex = (level / 10) % 10;

		objEnemyShip = (GameObject)Instantiate(objPrefabEnemyShip[bossIndex], objPrefabEnemyShip[bossIndex].transform.localPosition, Quaternion.identity);
		objEnemyShip.SetActive (true);
		objEnemyShip.name = "ENEMY_SHIP";
        objEnemyShip.transform.parent = GameObject.Find("ENEMY").transform;

		// Boss 9, at levels 90–99, 190–199 and so on, gets a terrain at (25, -10, 0), and the ship
		// is moved to its local origin; bossDie destroys that terrain.
		if(bossIndex == 9)
		{
			objTerrain = Terrain.CreateTerrainGameObject(terraindata);
			objTerrain.transform.position = new Vector3(25, -10, 0);
			objTerrain.AddComponent("MeshRenderer");
			objTerrain.renderer.enabled = true;
			objEnemyShip.transform.localPosition = new Vector3(0, 0, 0);
		}

		Script__ObjectControl enemyControl = objEnemyShip.GetComponent<Script__ObjectControl> ();
        enemyControl.isBoss = true;
        enemyControl.defense = nEnemyDefense;
        enemyControl.defenseMax = nEnemyDefenseMax;
        enemyControl.nDamage = nEnemyDamage;

        // isBattle must be true before the coroutine starts, because the loop exits on its first
        // check if it is false.
        isBattle = true;
		aniBattleShip.SetBool ("isBattle", true);


		GameObject[] objEnemies = GameObject.FindGameObjectsWithTag("ENEMY");
		for (int i = 0; i < objEnemies.Length; i++) {
			// If more than one ENEMY object sits under ENEMY_SHIP, the last one found becomes the
			// target.
			if("ENEMY_SHIP" == objEnemies[i].transform.parent.gameObject.name)
			{
				objEnemyTarget = objEnemies[i];
			}
		}
		
		GameObject tmpWarning = Instantiate (objPrefabWarning);
        tmpWarning.GetComponent<AudioSource> ().volume = GameObject.Find ("PANEL_POPUP").gameObject.transform.FindChild ("PANEL_SETTING").gameObject.transform.FindChild ("SLIDER_VOLUME_WARNING").GetComponent<Slider> ().value;
		
		RectTransform UI_ELEMENT_TRANSFORM = tmpWarning.GetComponent<RectTransform>();
		// SetParent keeps the world position by default, so the prefab's local position, scale and
		// rotation are copied back afterwards.
		tmpWarning.transform.SetParent (objCanvasBack.transform);
		UI_ELEMENT_TRANSFORM.transform.localPosition = objPrefabWarning.transform.localPosition;
		UI_ELEMENT_TRANSFORM.transform.localScale = objPrefabWarning.transform.localScale;
		UI_ELEMENT_TRANSFORM.transform.localRotation = objPrefabWarning.transform.localRotation;


		objCanvasBack.transform.FindChild("EnergyBar_ENEMY_SHIP").gameObject.SetActive(true);

		StartCoroutine(autoAttackByEnemyShip());

		if (enemyMessage != null && enemyMessage != string.Empty) {
			// The coroutine runs on the websocket instance, so it belongs to that object rather
			// than to this manager.
			Script__Websocket.GetInstance.StartCoroutine (Script__Websocket.GetInstance.delayMessage (3f, enemyMessage));
		}
	}

	public void attackByAlliance(GameObject obj, Vector3 click_point)
	{
        // A non-ENEMY object makes the last ENEMY found the target; if there is none, the previous
        // objEnemyTarget is kept.
        if (obj.tag != "ENEMY") {
			GameObject[] objEnemies = GameObject.FindGameObjectsWithTag("ENEMY");
			foreach(GameObject objBattle in objEnemies)
			{
				objEnemyTarget = objBattle;
			}
		}
		else
		{
			objEnemyTarget = obj;
		}

		if( objEnemyTarget != null)
		{
			// The flight list is read again from the PlayerPrefs JSON on every attack.
			List<VOCombatPlane> COMBAT_FLIGHT_LIST = LitJson.JsonMapper.ToObject<List<VOCombatPlane>> (PlayerPrefs.GetString ("VOUserFlightList"));

            if (COMBAT_FLIGHT_LIST.Count > 0)
            {
                VOCombatPlane myFlight;

                for (int i = 0; i < COMBAT_FLIGHT_LIST.Count; i++)
                {
                    myFlight = COMBAT_FLIGHT_LIST[i];

                    Vector3 point = Vector3.zero;

                    if (myFlight.count > 0)
                    {
                        // Missiles start 3 units below the plane's local position, and F18
                        // missiles also start 3 units to the left.
                        if (myFlight.name == "F18")
                        {
                            point = GameObject.Find(myFlight.name).transform.localPosition + Vector3.left * 3;
                            point = point + Vector3.down * 3;
                        }
                        else
                            point = GameObject.Find(myFlight.name).transform.localPosition + Vector3.down * 3;

                        if (myFlight.type != "SPECIAL") {

                            Dictionary<string, int> upgradeList = GameObject.Find(myFlight.name).GetComponent<Script__ObjectControl>().hashUpgradeList;

                            // A missing "damage_value" entry counts as 0, as in the other readers.
                            int damage_value = 0;
                            if (upgradeList.ContainsKey("damage_value"))
                                damage_value = upgradeList["damage_value"];

                            // Damage is count * (damage + upgrade), so 4 planes with damage 10 and
                            // upgrade 5 give 60; with no target, the missile relies on its tag.
                            createMissile(objPrefabMissile, point, (myFlight.count * ((myFlight.damage) + damage_value)).ToString(), GameObject.Find(myFlight.name).transform, null, "ENEMY");
                        }
                    }
                }
            }
		}
	}

	public void createMissile(GameObject prefab, Vector3 pos, string damage, Transform trnParent, Transform target, string TargetTag)
	{
		// Takes a pooled "MISSILE" and sets its position, rotation and a volume read from the
		// settings slider.
		GameObject objMissile = Script__ObjectPool.current.GetPooledObject("MISSILE");
		objMissile.transform.position = pos;
		objMissile.transform.rotation = Quaternion.identity;
		objMissile.GetComponent<AudioSource> ().volume = GameObject.Find ("PANEL_POPUP").gameObject.transform.FindChild ("PANEL_SETTING").gameObject.transform.FindChild ("SLIDER_VOLUME_MISSLE").GetComponent<Slider> ().value;

		// A target is assigned only when one is given.
		if (target != null)
		{
			objMissile.GetComponent<Script__Missile>().target = target;
		}
		objMissile.GetComponent<Script__Missile>().targetTag = TargetTag;
		objMissile.GetComponent<Script__Missile>().damage = damage;
		// The missile is activated last, so its fields are already set when its own scripts are
		// enabled.
		objMissile.SetActive(true);
	}

    private IEnumerator fadeScene()
    {

        // The wait lasts for the time that BeginFade returns, and then the "main" scene loads.
        float fadeTime = gameObject.GetComponent<Script__Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        Application.LoadLevel("main");
    }


    IEnumerator autoAttackByEnemyShip()
    {
        yield return new WaitForSeconds(1);

        // The ship animator is turned off for the battle, and bossDie turns it back on.
        aniBattleShip.enabled = false;

        if(nLoseCount > 0)
		{
            StartCoroutine(message(nLoseCount + "차 재도전 !", Color.red, 0));
		}

        // Fires every fEnemyAttackTerm seconds while isBattle is true, skips shots during popups
        // without leaving the loop, and ends once isBattle is false.
        while (true)
        {
            if(isBattle)
            {
                if (isPopUp == false)
                {
					
                    Vector3 point = GameObject.Find("ENEMY_SHIP").gameObject.transform.FindChild("FIRE_POINT").gameObject.transform.position;

                    Script__ObjectControl enemyControl = objEnemyShip.GetComponent<Script__ObjectControl>();

					// Damage is count * nDamage, and every shot is aimed at POINT1.
					createMissile(objPrefabMissile, point, (enemyControl.count * enemyControl.nDamage).ToString(), GameObject.Find("ENEMY_SHIP").gameObject.transform.FindChild("FIRE_POINT").gameObject.transform, GameObject.Find("POINT1").gameObject.transform, "ALLIANCE");
                }
            }
            else
            {
                break;
            }

            yield return new WaitForSeconds(fEnemyAttackTerm);

		}

	}


	IEnumerator autoAttackByEnemyPlane(string planeName, int enemyHP, int nDamage, int nCount)
	{
		// Activates the named child of ENEMY_PLANE and gives it the HP, damage and count passed
		// in.
		GameObject objEnemyFlight = GameObject.Find("ENEMY_PLANE").gameObject.transform.FindChild(planeName).gameObject;
		Script__ObjectControl enemyControl = GameObject.Find("ENEMY_PLANE").gameObject.transform.FindChild(planeName).GetComponent<Script__ObjectControl>();
		
		objEnemyFlight.SetActive(true);
		enemyControl.defenseMax = enemyHP;
		enemyControl.defense = enemyHP;
		enemyControl.nDamage = nDamage;
		enemyControl.count = nCount;
		

		// The list is read once, but each plane's count is checked again on the live scene object
		// every round.
		List<VOCombatPlane> voUserFlightList = LitJson.JsonMapper.ToObject<List<VOCombatPlane>>(PlayerPrefs.GetString("VOUserFlightList"));
		

		
		yield return new WaitForSeconds(2);
		
		// The loop keeps firing every 2 seconds until that plane object is deactivated.
		while (GameObject.Find("ENEMY_PLANE").gameObject.transform.FindChild(planeName).gameObject.activeSelf)
		{

			string targetName = string.Empty;
			List<VOCombatPlane> voActiveFlightList = new List<VOCombatPlane>();
			for(int i = 0; i < voUserFlightList.Count; i++)
			{
				VOCombatPlane voCombatPlane = voUserFlightList[i];
				if (objAlliancePlane.transform.FindChild(voCombatPlane.name).GetComponent<Script__ObjectControl>().count > 0)
				{
					voActiveFlightList.Add(voCombatPlane);
				}
			}
			
			// Range with integers excludes the maximum, so 3 active planes give 0 to 2; with none,
			// the loop picks nothing and the shot falls back to POINT1.
			int nRandom = UnityEngine.Random.Range(0, voActiveFlightList.Count);
			for (int i = 0; i < voActiveFlightList.Count; i++)
			{
				if (i == nRandom)
				{
					VOCombatPlane voCombatPlane = voActiveFlightList[i];
					if (objAlliancePlane.transform.FindChild(voCombatPlane.name).GetComponent<Script__ObjectControl>().count > 0)
					{
						targetName = voCombatPlane.name;
					}
					
				}
			}
			
			Vector3 point = objEnemyFlight.transform.localPosition;
			
			if (targetName == string.Empty)
			{
				targetName = "POINT1";
			}
			
			// No shot is fired during popups or once the plane is dead, but the loop keeps
			// running.
			if(!isPopUp)
			{
				if (!enemyControl.isDie)
					createMissile(objPrefabMissile, point, (enemyControl.nDamage).ToString(), objEnemyFlight.transform, GameObject.Find(targetName).transform, "ALLIANCE");
				
			}
			
			yield return new WaitForSeconds(2);
		}
		
	}

    
    IEnumerator autoAttackByAllieanceShip()
    {
        yield return new WaitForSeconds(1);
        
        // This loop has no exit; each round it fires only when the ship is alive, the attack point
        // is active and the target's parent is active.
        while (true)
        {
            if (isPopUp == false)
            {
                if (objAlliance.GetComponent<Script__ObjectControl>().isDie == false)
                {
					if(objAllianceAttackPoint1.activeSelf && objEnemyTarget != null && objEnemyTarget.transform.parent.gameObject.activeSelf)
					{
	                    Vector3 point = objAllianceAttackPoint1.transform.localPosition;
					
						Dictionary<string, int> upgradeList = objAlliance.GetComponent<Script__ObjectControl>().hashUpgradeList;
	                    int damage_value = 0;
	
						if (upgradeList.ContainsKey("damage_value"))
						{
		                    damage_value = upgradeList["damage_value"];
						}

						// Damage is nDamageBase plus the ship's damage upgrade.
						createMissile(objPrefabMissile, point, (nDamageBase + damage_value).ToString(), objAllianceAttackPoint1.transform, null, "ENEMY");
						
					}
                }
            }


			// In auto-attack mode the full interval is used; otherwise the auto_value reduction
			// applies, so a term of 2 with auto_value 5 gives 1.5 seconds.
			if("1" == autoAttack)
			{
            	yield return new WaitForSeconds(fAllieanceAttackTerm);
			}
			else
			{
				yield return new WaitForSeconds(fAllieanceAttackTerm - fAllieanceAttackTermUpgrade);
			}
        }
    }
    
	
	public void refreshDamageAndCapacity(bool isDefenseRefresh)
	{
		// The totals restart from zero on each call and are rebuilt from the ship and every plane
		// with a count above 0.
		fFlightDamageTotal = 0;
		fDamageTotal = 0;
		nCapacityCurrent = 0;

		Dictionary<string, int> upgradeList = SHIP1_Script__ObjectControl.hashUpgradeList;
		int damage_value = 0;
		if (upgradeList.ContainsKey("damage_value"))
		{
			damage_value = upgradeList["damage_value"];
		}

		fAllieanceAttackTermUpgrade = 0;
		if (upgradeList.ContainsKey("auto_value"))
		{
			// Each auto_value step cuts the manual attack interval by 0.1 seconds.
			fAllieanceAttackTermUpgrade = 0.1f * upgradeList["auto_value"];
		}

		fDamageTotal += (nDamageBase + damage_value);
		
		// Only when asked does it refill the ship and the planes to full defense; otherwise
		// current defense is left as it is.
		if(isDefenseRefresh)
		{
			int defense_value = 0;
			if (upgradeList.ContainsKey("defense_value"))
			{
				defense_value = upgradeList["defense_value"];
			}

		
			// Levels up to 90 use the stored level JSON, and higher levels use the formula below.
			if(level < 91)
			{
				VOLevelWarShip myShip = LitJson.JsonMapper.ToObject<VOLevelWarShip>(PlayerPrefs.GetString("level_no:" + level));

				SHIP1_Script__ObjectControl.defense = myShip.defense + defense_value;
				SHIP1_Script__ObjectControl.defenseMax = myShip.defense + defense_value;

				textMaxDefense.text = myShip.defense.ToString("N0") + "<color='yellow'>+" + defense_value + "</color>";
			}
			else
			{
				// Integer math: level 200 gives 200 * 500 * 21 = 2,100,000. Above level 6900, or once
				// the value would pass the int range, it is clamped to 2,000,000,000.
				if( level > 6900 || (long)level * (500 * (1 + level / 10)) + defense_value > int.MaxValue )
				{
					SHIP1_Script__ObjectControl.defense = 2000000000;
					SHIP1_Script__ObjectControl.defenseMax = 2000000000;	
					textMaxDefense.text = 2000000000.ToString ("N0") + "<color='yellow'>+" + defense_value + "</color>";
				}
				else
				{
					SHIP1_Script__ObjectControl.defense = level * (500 * (1 + level / 10)) + defense_value;
					SHIP1_Script__ObjectControl.defenseMax = level * (500 * (1 + level / 10)) + defense_value;
					textMaxDefense.text = (level * (500 * (1 + level / 10))).ToString ("N0") + "<color='yellow'>+" + defense_value + "</color>";
				}
			}
		}
		
		List<VOCombatPlane> COMBAT_FLIGHT_LIST = LitJson.JsonMapper.ToObject<List<VOCombatPlane>> (PlayerPrefs.GetString ("VOUserFlightList"));

		for (int i = 0; i < COMBAT_FLIGHT_LIST.Count; i++) {
			VOCombatPlane myFlight = COMBAT_FLIGHT_LIST [i];

			// Planes with a count of 0 are skipped, so their scripts keep any values they had
			// before.
			if (myFlight.count > 0)
            {
                upgradeList = objAlliancePlane.transform.FindChild(myFlight.name).GetComponent<Script__ObjectControl>().hashUpgradeList;
                int flight_damage_value = 0;
                int defense_value = 0;

                if (upgradeList.ContainsKey("damage_value"))
                {
                    flight_damage_value = upgradeList["damage_value"];
                }

                if (upgradeList.ContainsKey("defense_value"))
                {
                    defense_value = upgradeList["defense_value"];
                }

				// B52 adds to capacity but not to the damage totals; fFlightDamageTotal leaves out
				// upgrades, while fDamageTotal includes them.
				if(myFlight.name != "B52")
				{
	                fFlightDamageTotal = fFlightDamageTotal + (myFlight.damage * myFlight.count);
	 				fDamageTotal += ((myFlight.damage + flight_damage_value) * myFlight.count);
				}

                // Capacity adds weight * count, so 3 planes of weight 2 use 6.
                nCapacityCurrent = nCapacityCurrent + (myFlight.weight * myFlight.count);
				Script__ObjectControl myScript = GameObject.Find (myFlight.name).GetComponent<Script__ObjectControl> ();
				myScript.count = myFlight.count;
                myScript.nDamage = myFlight.damage;
                myScript.type = myFlight.type;

                if (isDefenseRefresh) {
                    // Each plane's maximum defense comes from its own JSON, stored under the
                    // plane's name, plus its defense upgrade.
                    VOCombatPlane voCombatPlane = LitJson.JsonMapper.ToObject<VOCombatPlane>(PlayerPrefs.GetString(myFlight.name));

                    myScript.defenseMax = voCombatPlane.maxDefense + defense_value;
                    myScript.defense = voCombatPlane.maxDefense + defense_value;
                }
            }
		}
		

		try
		{
			// The conversion rounds the total and throws OverflowException outside the ulong
			// range, in which case the maximum label is shown instead.
			textDamage.text = Convert.ToUInt64(fDamageTotal).ToString();
		}
		catch (System.OverflowException)
		{
			textDamage.text = "최대치";
		}
		textDamageBase.text = nDamageBase.ToString() + "<color='yellow'>+" +  damage_value + "</color>";
		textCapacity.text = nCapacityCurrent.ToString() + " / " + nCapacityMax.ToString();

		// The label turns red only when capacity is exactly full.
		if (nCapacityCurrent == nCapacityMax)
		{
			textCapacity.color = Color.red;
		}
		else
		{
			textCapacity.color = Color.yellow;
		}


		// Past level 90, the ending fade starts only on a defense refresh and only while the
		// ENDING pref is 0.
		if (level > 90 && PlayerPrefs.GetInt("ENDING") == 0 && isDefenseRefresh)
		{
			isPopUp = true;
			StartCoroutine(fadeSceneEnding());
		}
	}

}
