/*
 * Starts the game scene and handles its buttons. Start logs in, looks up scene objects and resets
 * the run state. It loads the saved user, writes the plane and warship-level JSON tables into
 * PlayerPrefs, refreshes the level, and starts the repeating coroutines. It may also fire an
 * automatic booster after a loss. eventClick routes every named button through one string-compared
 * if/else chain, and Start and the victory popup call it themselves for "BOOSTER" and
 * "SUPER_BOOSTER". saveSET and loadSET keep fighter line-ups as JSON under the slot names SET1 to
 * SET4, and eventClickNation marks one nation as selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Text;
using System.Security;
using System.Collections.Generic;

using D = System.Diagnostics.Debug;

using SmartLocalization;

using LitJson;


public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {



	//핵사용

	// 총공격대상

	// 새로만든 유니티 1.0.0

	// 팝업표시 판다

	// 공격, 전투, 보스 여부

	// 동전보너스

	// 동전보너스 Normal

	// 실패회수

	//부스터 타이머

	//부스터 카운트


	// newVersion

	// 라벨표시

	// 이미지 국기.




	// 애니메이션 컨트롤

	//운용플랜 - json

	// 유저정보

	// 아군 비행기

	// 백징이미지.

	// 핵이미지.

	// 간척지

	// 네비이미지

	//로그인
	void Start () {

		// 구글 로그인.
		login();

		// 디버그 라벨 위치.
		textDebug = GameObject.Find("CanvasFront").gameObject.transform.FindChild("TEXT_DEBUG").GetComponent<Text>();

		// 표시 비행기 숫자 적용
		textNotice = objCanvasBack.transform.FindChild("TEXT_NOTICE").GetComponent<Text>();

		// 산 세팅.
		meshMountain = GameObject.Find("MOUNTAIN").gameObject.GetComponent<MeshRenderer>(); //메쉬
		// Reading .material gives this renderer its own material instance, so the shader change
		// does not touch the shared material asset.
		meshMountain.material.shader = Shader.Find("Unlit/Transparent"); //쉐이더설정

		// 배경이미지
		objBackGround = GameObject.Find("MOUNTAIN").gameObject;

		// 이벤트 핵
		isNuclearWarm = false;

		// 보스여부
		isBossDie = false;

		// 팝업화면
		isPopUp = false;

		// 새로만든 유니티 1.0.0
		nextpos = Vector3.zero;

		// Current speed starts equal to the maximum; the booster branch of eventClick later adds a
		// multiple of fKnotMax to fKnotCurrent.
		fKnotCurrent = 10.0f;
		fKnotMax = 10.0f;

		next_level_condition_km = 0.0f;//

		nTouchCount = 0;

		// Default coin-fever values and the default booster type, used until a booster button sets
		// boosterType.
		nCoinFeverCount = 10;
		fBoosterKnot = 0.0f;
		boosterType = "BOOSTER";
		nCoinFeverGrow = 2;

		// 실시간 바뀌는 정보등
		isBattle 		= false;
		// All live-state flags start false, so an automatic booster fired later in Start passes
		// the isBooster, isPopUp and isBattle checks in eventClick.
		isSkyBattle 	= false;
		isCoinFever 	= false;
		isBooster 		= false;

		// 저장된 유저 정보.
		voUserInfo = new VOUserInfo();
		// voUserInfo is created just before load(), so the object exists while load runs.
		load();

		// Keeps the device screen from sleeping while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep; //잠자기 딜레가 강제 없음(계속 실행됨)

		// 게임 시작전에 비행기 기본정보 로딩. 쿠키. 적.
		InitJsonDataCombatPlane();

		// 게임 시작전에 컨트롤 표 로딩.
		InitJsonDataLevelWarShip();

		// Runs after load() and after both JSON tables have been written to PlayerPrefs.
		refreshLevel (level);
		refreshDamageAndCapacity(true);

		// These coroutines run side by side on this component for as long as it stays active.
		StartCoroutine(progress()); //진행바
		StartCoroutine(save()); //레벨 정기적으로 저장되도록
		StartCoroutine(enemyWave());
		StartCoroutine(autoAttackByAllieanceShip());
		StartCoroutine(targetSeeker());
		StartCoroutine(tip());

		// 가끔 겜오버후 자동으로 부스터 사용.
		if( nLoseCount > 0 ) {

			// 설정이 아니고 앞에서 배우지 않았을 경우.
			if( "1" != autoAttack && level < 10 ) {
				// The guide appears one second later, and only for players below level 10 who have
				// not set autoAttack to "1".
				Invoke("guid",1f);
			}

			// 자동 부스터 사용 설정.

			// v.0.0.1 버전에선 자동충전 사용시 무조건 부스터
			bool isOn = GameObject.Find("TOGGLE_AUTO_BOOSTER").GetComponent<Toggle>().isOn;
			// The regular booster is preferred; the super booster is used only when the regular
			// count is exactly 0, so a negative count fires neither.
			if( isOn ) {
				if( nBoosterCount > 0 ) {
					// This goes through the same checks as a tap on the button, and it also
					// decreases the stored count.
					eventClick("BOOSTER");
				} else if( nBoosterCount == 0 && nSuperBoosterCount > 0 ) {
					eventClick("SUPER_BOOSTER");
				}
			}

			// 도우미 표시.
			GameObject
			.Find("Canvas").gameObject.transform	// Canvas
			.FindChild("PANEL_HELP").gameObject.transform.FindChild("HELP3").gameObject.SetActive( true );

		}

	} //스타트 메서드 끝.

	/// <summary>
	/// Rebuilds the flight menu from the ally plane JSON and saves each ally and enemy plane as
	/// JSON under its own name.
	/// </summary>
	public void InitJsonDataCombatPlane() {
		List<VOCombatPlane> voListCombatPlane = JsonMapper.ToObject<List<VOCombatPlane>>(jsonListFlightList);

		// 비행기 중복생성 없애기
		GameObject[] objFlightMenuGoList = GameObject.FindGameObjectsWithTag ("MENU_FLIGHT");
		// Clears menu items from an earlier call so that calling this again does not duplicate
		// them; Unity destroys them only at the end of the frame.
		foreach(GameObject forObjFlightMenuGo in objFlightMenuGoList ) {
			Destroy(forObjFlightMenuGo);
		}

		// The list index goes to AddUnit, so the order of the JSON array decides which slot each
		// plane gets.
		for (int i=0;i<voListCombatPlane.Count;i++) {
			VOCombatPlane voCombatPlane = voListCombatPlane[i];
			AddUnit(i, voCombatPlane);

			// 비행기 종류 저장.
			setPlayerPrefs(voCombatPlane.name, JsonMapper.ToJson(voCombatPlane));
		}

		// Enemy planes are stored straight into PlayerPrefs under their names, after the allies,
		// so an enemy with the same name as an ally replaces the ally's entry.
		voListCombatPlane = JsonMapper.ToObject<List<VOCombatPlane>>(jsonListFlightEnemyList);
		for (int i=0;i<voListCombatPlane.Count;i++) {
			VOCombatPlane voEnemyPlane = voListCombatPlane[i];
			PlayerPrefs.SetString(voEnemyPlane.name, JsonMapper.ToJson(voEnemyPlane));
		}
	}

	/// <summary>
	/// Stores each warship level row under the key "level_no:" plus its number, for example
	/// "level_no:3"; a repeated level_no keeps only the last row.
	/// </summary>
	public void InitJsonDataLevelWarShip() {
		List<VOLevelWarShip> voListLevelWarShip = JsonMapper.ToObject<List<VOLevelWarShip>>(jsonListShipLevelList);
		for (int i=0;i<voListLevelWarShip.Count;i++) {
			VOLevelWarShip voLevelWarShip = voListLevelWarShip[i];
			PlayerPrefs.SetString("level_no:" + voLevelWarShip.level_no, JsonMapper.ToJson(voLevelWarShip));
		}
	}

	// 국가 선택
	public void eventClickNation(GameObject objNationBySelect, VOCommonCode voCommonCode) {
		// Every nation is deselected first and the chosen one afterwards, so it ends up
		// highlighted even though it is also tagged NATION.
		GameObject[] objNationByGo = GameObject.FindGameObjectsWithTag ("NATION");
		foreach(GameObject objForNationByGo in objNationByGo ) {
			objForNationByGo.transform.FindChild ("SELECT").gameObject.SetActive(false);
		}
		objNationBySelect.transform.FindChild ("SELECT").gameObject.SetActive(true);

		// 텍스트 변경.
		GameObject.Find("TEXT_NATION").GetComponent<Text>().text = voCommonCode.code_name;
		// The label shows code_name, while the user record stores the code itself.
		voUserInfo.nation = voCommonCode.code;

	}

	// 편성저장
	public void saveSET(string set) {

		// 가상 전투 팝업 닫기.
		GameObject.Find("PANEL_VIRTUAL_BATTLE")			//Canvas
		.gameObject.transform.FindChild("PANEL_SET_POPUP").gameObject.SetActive (false);

		// Builds one JSON object keyed by each ITEM_AWAY object's name, with the count text as a
		// string value, for example {"B52":"3"}.
		JsonData jsonData = new JsonData ();

		// 비행기 종류 장착.
		GameObject[] objGoAwayList = GameObject.FindGameObjectsWithTag ("ITEM_AWAY");
		foreach( GameObject objGoAway in objGoAwayList ) {
			jsonData[objGoAway.name] = objGoAway.transform.FindChild ("INPUT_COUNT").GetComponent<InputField>().text;
		}

		// 편성 세팅.
		setPlayerPrefs (set, jsonData.ToJson ());
	}

	// 편성 불러오기
	public void loadSET(string set) {

		// 가상 전투 팝업 닫기.
		GameObject.Find("PANEL_VIRTUAL_BATTLE")			//Canvas
		.gameObject.transform.FindChild ("PANEL_SET_POPUP").gameObject.SetActive (false);

		// Reads the line-up stored under the slot name, such as "SET2", and writes each saved
		// count back into the matching input field.
		JsonData jsonData = JsonMapper.ToObject (PlayerPrefs.GetString (set));

		// 비행기 종류 장착.
		GameObject[] objGoAwayList = GameObject.FindGameObjectsWithTag ("ITEM_AWAY");
		foreach( GameObject objGoAway in objGoAwayList ) {
			objGoAway.transform.FindChild ("INPUT_COUNT").GetComponent<InputField>().text = jsonData[objGoAway.name].ToString();
		}

		// 편성 세팅.
		setPlayerPrefs (set, jsonData.ToJson ());
	}

	//버튼 처리 메서드
	public void eventClick(string buttonName){

		// 운영플랜
		if( "BUTTON_FLIGHT_MENU" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			// The button toggles Panel4; the help hint HELP2 is hidden only when the panel opens.
			if( GameObject.Find("Canvas").gameObject.transform.FindChild ("Panel4").gameObject.activeSelf ) { //패널4
				GameObject.Find("Canvas").gameObject.transform.FindChild ("Panel4").gameObject.SetActive(false);
			} else {
				GameObject.Find("Canvas").gameObject.transform.FindChild ("Panel4").gameObject.SetActive(true);

				// 도우미 비표시.
				GameObject
				.Find("Canvas").gameObject.transform	// Canvas
				.FindChild("PANEL_HELP").gameObject.transform.FindChild("HELP2").gameObject.SetActive( false );
			}
		}
		// 편성
		else if( "SET1" == buttonName || "SET2" == buttonName || "SET3" == buttonName || "SET4" == buttonName ) {

			// All four slot buttons share one popup; its title and button handlers are rebuilt for
			// the slot that was pressed.
			GameObject objPickPopUp = GameObject.Find("PANEL_VIRTUAL_BATTLE")
				.gameObject.transform.FindChild("PANEL_SET_POPUP").gameObject;
			objPickPopUp.SetActive (true);
			objPickPopUp.transform.FindChild ("TXT_LABEL").GetComponent<Text>().text = "전투기 편성 " + buttonName;


			// PlayerPrefs.GetString returns an empty string for a missing key, so an unsaved slot
			// offers only "save".
			if(string.Empty.Equals(PlayerPrefs.GetString(buttonName))){
				// 저장.
				string Description = "저장되어 있는 편성 데이타가 없습니다.\n현재 편성표를 저장하시겠습니까?";
				objPickPopUp.transform.FindChild("TXT_DESCRIPTION").GetComponent<Text>()
					.text = Description;
				objPickPopUp.transform.FindChild("IMG_BUTTON_2").FindChild("Text").GetComponent<Text> ().text		= "저장";

				// RemoveAllListeners clears the handlers added on earlier opens; without it, each
				// press would stack another save or load call. Listeners set in the Inspector are
				// not removed by it.
				objPickPopUp.transform.FindChild("IMG_BUTTON_2").GetComponent<Button>().onClick.RemoveAllListeners();
				//새 이벤트 설정
				objPickPopUp.transform.FindChild("IMG_BUTTON_2").GetComponent<Button>().onClick.AddListener(
					() => { saveSET(buttonName); }
				);
				// With no saved data there is nothing to load, so the second action button is
				// hidden.
				objPickPopUp.transform.FindChild("IMG_BUTTON_3").gameObject.SetActive(false);
			}else{
				// 불러오기.
				string Description2 = "저장되어 있는 편성 데이타가 있습니다.\n편성표를 불러오시거나 새로 저장할수 있습니다.";
				objPickPopUp.transform.FindChild("TXT_DESCRIPTION").GetComponent<Text>()
					.text = Description2;
				objPickPopUp.transform.FindChild("IMG_BUTTON_2").FindChild("Text").GetComponent<Text> ().text		= "불러오기";

				objPickPopUp.transform.FindChild("IMG_BUTTON_2").GetComponent<Button>().onClick.RemoveAllListeners();
				//새 이벤트 설정
				objPickPopUp.transform.FindChild("IMG_BUTTON_2").GetComponent<Button>().onClick.AddListener(
					() => { loadSET(buttonName); }
				);
				// With saved data, button 2 loads the line-up and button 3 overwrites it; each
				// lambda captures the slot name.
				objPickPopUp.transform.FindChild("IMG_BUTTON_3").gameObject.SetActive(true);
				objPickPopUp.transform.FindChild("IMG_BUTTON_3").FindChild("Text").GetComponent<Text> ().text		= "저장";

				objPickPopUp.transform.FindChild("IMG_BUTTON_3").GetComponent<Button>().onClick.RemoveAllListeners();
				//새 이벤트 설정
				objPickPopUp.transform.FindChild("IMG_BUTTON_3").GetComponent<Button>().onClick.AddListener(
					() => { saveSET(buttonName); }
				);
			}
		}
		// 부스터
		else if( "BOOSTER" == buttonName || "SUPER_BOOSTER" == buttonName || "RECOVERY_BOOSTER" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			// The refusals are checked in order: a booster already running, an open popup, no
			// stock of the chosen type, then a battle in progress. Only the first match is shown.
			if (isBooster) {
				StartCoroutine(message(SmartLocalization.LanguageManager.Instance.GetTextValue("alredyBoosterUse"), Color.red, 0.0f));
			} else if( isPopUp ) {
				StartCoroutine(message(SmartLocalization.LanguageManager.Instance.GetTextValue("notUseInPopUp"), Color.red, 0.0f));
			} else if( "BOOSTER" == buttonName && nBoosterCount <= 0 ) {
				StartCoroutine(message(SmartLocalization.LanguageManager.Instance.GetTextValue("notBoosterCount"), Color.red, 0.0f));
			} else if( "SUPER_BOOSTER" == buttonName && nSuperBoosterCount <= 0 ) {
				StartCoroutine(message(SmartLocalization.LanguageManager.Instance.GetTextValue("notBoosterCount"), Color.red, 0.0f));
			} else if( "RECOVERY_BOOSTER" == buttonName && nRecoveryBoosterCount <= 0 ) {
				StartCoroutine(message(SmartLocalization.LanguageManager.Instance.GetTextValue("notBoosterCount"), Color.red, 0.0f));
			} else if (isBattle) {
				StartCoroutine(message(SmartLocalization.LanguageManager.Instance.GetTextValue("notUseInBattle"), Color.red, 0.0f));

			} else {
				// A booster lasts 30 ticks, and the remaining count starts on the panel label
				// named after the button, for example TEXT_BOOSTER_REMAIN.
				boosterType = buttonName;
				nBoosterTimeCount = 30;
				isBooster = true;

				// 바뀌는 정보.
				aniBattleShip.SetBool("isBooster", true);

				GameObject.Find("SHIP1").gameObject.transform.FindChild("WAVE").gameObject.SetActive(true);
				GameObject.Find("SOUND").gameObject.transform.FindChild("SOUND_BOOSTER").gameObject.SetActive(true);

				GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_" + buttonName + "_REMAIN").gameObject.GetComponent<Text>().text = (nBoosterTimeCount).ToString();
				GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_" + buttonName + "_REMAIN").gameObject.SetActive(true);
				// Setting the button's fill to 0 empties its image.
				GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("BUTTON_" + buttonName).gameObject.GetComponent<Image>().fillAmount = 0.0f;

				// 부스터 타임 코루틴 걸기.
				InvokeRepeating(buttonName, 1.0f, 1.0f);

				// 부스터 갯수 1 감소, 실제 주먹 만큼 추가.
				if( "BOOSTER" == buttonName ) {
					// With fKnotMax at 10, BOOSTER adds 5, SUPER_BOOSTER adds 15 and
					// RECOVERY_BOOSTER adds 1000 to the current speed; fBoosterKnot keeps the
					// amount that was added.
					fBoosterKnot = fKnotMax * 0.5f;
					nBoosterCount -= 1;
				} else if( "SUPER_BOOSTER" == buttonName ) {
					fBoosterKnot = fKnotMax * 1.5f;
					nSuperBoosterCount -= 1;
				} else if( "RECOVERY_BOOSTER" == buttonName ) {
					fBoosterKnot = fKnotMax * 100.0f;
					nRecoveryBoosterCount -= 1;
				}
				fKnotCurrent += fBoosterKnot;

			}
		}
		// 설정
		else if( "BUTTON_SETTING" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			// Opening settings sets pause, and the settings, ads and exit close buttons clear it.
			pause = true; //일시정지
			GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.SetActive(true); //설정
		}
		// 설정 닫기
		else if( "BUTTON_SETTING_CLOSE" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			pause = false; //재개
			GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.SetActive(false); //설정 닫기

		}
		// 광고 닫기
		else if( "BUTTON_ADS_CLOSE" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			pause = false; //재개
			GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_ADS").gameObject.SetActive(false); //광고
		}
		// 종료 닫기
		else if( "BUTTON_EXIT_CLOSE" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			pause = false; //재개
			GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_EXIT").gameObject.SetActive(false); //종료 닫기
		}
		// 종료.
		else if( "BUTTON_EXIT" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			//WebSocket 대기열 소켓 닫기
			if(Singleton<BestHTTP.WebSocket.Script__Websocket>.GetInstance.wsNotice.IsOpen){
				// The notice socket is closed before quitting, and only if it is open.
				Singleton<BestHTTP.WebSocket.Script__Websocket>.GetInstance.wsNotice.Close();
			}

			// Application.Quit has no effect when run inside the Unity editor.
			Application.Quit (); //앱 종료
		}
		// 보스보상
		else if( "PANEL_VICTORY_CLOSE" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			//배틀결과보상
			isBossDie = false;
			// Closing the victory panel clears the boss flag and stops the victory sound.
			setIsPopUp(false, GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_VICTORY").gameObject);
			GameObject.Find("SOUND").gameObject.transform.FindChild("SOUND_VICTORY").gameObject.SetActive(false);

			// 설정이 아니고 앞에서 배우지 않았을 경우.
			if( level <= 2 ) {
				// Low-level players, at level 2 or below, get the guide five seconds after the
				// reward.
				Invoke("guid",5f);
			}

			// 광고
			if( level >= 11 && "1" != autoAttack && UnityAdsHelper.IsReady("rewardedVideo") ) {
				// An ad popup is scheduled 30 seconds later, only from level 11, only without
				// autoAttack "1", and only if a rewarded video is ready at this moment.
				Invoke("adPopUp",30f);
			}

			// 자동 부스터 사용 설정.

			// v.0.0.1 버전에선 자동충전 사용시 무조건 부스터
			bool isOn = GameObject.Find("TOGGLE_AUTO_BOOSTER").GetComponent<Toggle>().isOn;
			// Same automatic booster choice as in Start, now after a boss reward.
			if( isOn ) {
				if( nBoosterCount > 0 ) {
					eventClick("BOOSTER");
				} else if( nBoosterCount == 0 && nSuperBoosterCount > 0 ) {
					eventClick("SUPER_BOOSTER");
				}
			}

		}
		// 보상닫기
		else if( "PANEL_DEFEAT_CLOSE" == buttonName ) {

			// Any spawned terrain is destroyed before the scene fade starts after a defeat.
			if (objTerrain != null) {
				Destroy (objTerrain);
			}

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			setIsPopUp(false, GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_DEFEAT").gameObject);
			StartCoroutine(fadeScene());

		}
		// 공격 by 버튼.
		else if( "BUTTON_ATTACK" == buttonName ) {
			if( null != objEnemyTarget) {
				// Attacks the current target at its local position; with no target, a fixed
				// message is shown instead.
				attackByAlliance(objEnemyTarget, objEnemyTarget.transform.localPosition);
			} else {
				StartCoroutine(message("공격대상이 없습니다.", Color.red, 0.0f));
			}
		}
		// 진행우편 by 버튼
		else if( "BUTTON_WORLDMAP" == buttonName ) {
			// The stored user-number key is removed before setLogin runs; while it is absent,
			// BUTTON_LOGIN takes its Google Play branch instead of setMember.
			PlayerPrefs.DeleteKey ("encryption_user_no");

			// 현재 등수를 받아오기 위해 로그인 저장.
			isPopUp = true;
			StartCoroutine (setLogin ());

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			// 월드맵 팝업표시.
			GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.SetActive(true);
		}
		// 진행우편 닫기
		else if( "BUTTON_WORLDMAP_CLOSE" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			setIsPopUp(false, GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject);
		}
		// 업글취소
		else if( "BUTTON_UPGRADE_CLOSE" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			setIsPopUp(false, GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_UPGRDE").gameObject);

			// 팝업 닫을때 이미지 해상도에 맞게 돌아가도록.
			IMAGE_NAVY.sprite = sprNavy;
			GameObject.Find("FocusCamera").GetComponent<Camera>().enabled = false;
		}
		// 프레임 재설정
		else if( "BUTTON_FRAME_RESTART" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			// Convert.ToInt16 throws on text that is not a whole number from -32768 to 32767, and
			// this branch then stops before the popup closes.
			PlayerPrefs.SetInt("frame", Convert.ToInt16(GameObject.Find("INPUT_FRAME").GetComponent<InputField>().text));
			setIsPopUp(false, GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject);

			pause = false;

			// The fade coroutine starts after the new frame value is saved and pause is cleared.
			StartCoroutine(fadeScene());

		}
		// 팀 이름 체크
		else if( "BUTTON_TEMANAME_CHECK" == buttonName ) {
			// Only teamname is filled in before this throwaway record is serialized and sent as
			// the "jsonData" parameter.
			VOUserInfo voTeamNameCheck = new VOUserInfo ();
			voTeamNameCheck.teamname = GameObject.Find ("TEXT_INPUT_TEAMNAME").GetComponent<Text> ().text;

			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add ("jsonData", JsonMapper.ToJson (voTeamNameCheck));

			Singleton<Script__API>.GetInstance.callAPI (
				"getTeamNameCheck"
				, "getTeamNameCheck"
				, param
			);
		}
		// 추천인 이름 체크
		else if( "BUTTON_RECOMMENDER_CHECK" == buttonName ) {
			VOUserInfo voRecommenderCheck = new VOUserInfo ();
			// The recommender's name travels in the teamname field of the request.
			voRecommenderCheck.teamname = GameObject.Find ("TEXT_INPUT_RECOMMENDER").GetComponent<Text> ().text;

			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add ("jsonData", JsonMapper.ToJson (voRecommenderCheck));

			Singleton<Script__API>.GetInstance.callAPI (
				"getRecommenderTeamNameCheck"
				, "getRecommenderTeamNameCheck"
				, param
			);
		}
		// TEMANAME 입력.
		else if( "BUTTON_LOGIN" == buttonName ) {
			// 로그인 되어 있는 상태.
			if(!string.Empty.Equals (PlayerPrefs.GetString ("encryption_user_no"))){
				// With a stored user number, the whole user record is sent to setMember with the
				// typed team name.
				Dictionary<string, string> param = new Dictionary<string, string>();
				voUserInfo.teamname = GameObject.Find ("TEXT_INPUT_TEAMNAME").GetComponent<Text> ().text;
				param.Add ("jsonData", JsonMapper.ToJson (voUserInfo));

				Singleton<Script__API>.GetInstance.callAPI (
					"setMember"
					, "setMember"
					, param
				);
			} else if (!Singleton<GPGSMng>.GetInstance.bLogin) {
				// 로그인 v.1.0.2 -> 구글플레이 로그인이 실패 했을 경우만 실행
				Singleton<GPGSMng>.GetInstance.LoginGPGS ();
			}
		// 핵 사용
		} else if( "NUCLEAR" == buttonName ) {
			// The nuke fires only when its gauge image is full, and it empties the gauge on use.
			if (objImgNuclear.GetComponent<Image>().fillAmount >= 1.0f) {
				// 핵 초기화.
				objImgNuclear.GetComponent<Image>().fillAmount = 0.0f;

				// Damage is the B52's base damage plus its "damage_value" upgrade; for example,
				// 100 plus 20 gives 120 to every enemy.
				int nNuclear = objAlliancePlane.transform.FindChild ("B52").GetComponent<Script__ObjectControl>().nDamage;
				nNuclear += objAlliancePlane.transform.FindChild ("B52").GetComponent<Script__ObjectControl>().hashUpgradeList ["damage_value"];

				// 핵 사용 공격
				GameObject[] objEnemyGoList = GameObject.FindGameObjectsWithTag ("ENEMY");
				foreach( GameObject objForEnemyGo in objEnemyGoList ) {
					// The control script sits on each ENEMY object's parent, and its count is set
					// to 1 before damage is applied.
					var enemyObjectControl = objForEnemyGo.transform.parent.gameObject.GetComponent<Script__ObjectControl>();
					enemyObjectControl.count = 1;
					enemyObjectControl.damage(nNuclear,objForEnemyGo);
				}

				// The effect spawns at the prefab's own local position under EFFECT and is
				// destroyed after 10 seconds.
				var goNuclear = Instantiate( objPrefabNuclear, objPrefabNuclear.transform.localPosition, Quaternion.identity ) as GameObject;
				goNuclear.transform.SetParent(GameObject.Find("EFFECT").transform);
				Destroy(goNuclear,10.0f);

				StartCoroutine(message("NUCLEAR " + nNuclear +" Attack !!! ", Color.green, 3.0f));

			}
		} else if( "BUTTON_TUTORIAL" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			// The tutorial sets isPopUp directly on opening, and closing goes through setIsPopUp
			// with the same panel.
			isPopUp = true;
			GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_TUTO").gameObject.SetActive(true);

		} else if( "BUTTON_TUTORIAL_CLOSE" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			setIsPopUp(false, GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_TUTO").gameObject);

		} else if( "PANEL_GUIDE_CLOSE" == buttonName ) {

			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			// The guide, tutorial and message popups all close the same way: a click sound, then
			// setIsPopUp(false, panel).
			setIsPopUp(false, GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_GUIDE").gameObject);

		} else if( "BUTTON_MESSAGE_CLOSE" == buttonName ) {
			// 사운드.
			var sound = Instantiate(objPrefabSoundMenuClick, transform.position, transform.rotation) as GameObject;
			sound.transform.parent = GameObject.Find("SOUND").transform;

			setIsPopUp(false, GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_POPUP_MESSAGE").gameObject);

		}
	}

}
