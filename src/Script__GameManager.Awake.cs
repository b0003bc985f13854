/*
 * Awake prepares the game manager before play starts. It reads saved settings from PlayerPrefs:
 * the language, a sound-mute flag and the target frame rate. Each one is applied to the engine and
 * shown in the settings panel. It then resets session counters and caches references to scene
 * objects and UI components, so the rest of this partial class can use them without searching the
 * hierarchy again. Last, it fills four JSON text tables (upgrades, player aircraft, enemy aircraft
 * and per-level ship data) and parses the first two with LitJson. Every lookup here depends on
 * scene object names, so renaming an object in the scene means changing the matching string here.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using LitJson;
using System.Text;
using System.Security.Cryptography;
using UnityEngine.EventSystems;

public partial class Script__GameManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	
	/// <summary>
	/// Unity calls Awake once when the object loads. In a loading scene, every Awake runs before
	/// any Start, so Start methods see these fields already set. If any lookup below returns null,
	/// the chained call throws a NullReferenceException. Awake then stops at that point and every
	/// field after it stays unassigned, so lookup order matters when a failure is being traced.
	/// </summary>
	void Awake()
	{
		// PlayerPrefs.GetString returns an empty string when the key was never saved. This branch
		// therefore runs on first launch, or after preferences are cleared.
		if (PlayerPrefs.GetString ("lang") == string.Empty)
		{
			// The default is written to PlayerPrefs first, so later launches take the else branch
			// and this code runs only once per install.
			PlayerPrefs.SetString ("lang", "ko-KR");
			// Reading the value back from PlayerPrefs, instead of reusing the literal, keeps this
			// branch identical to the else branch after the default is stored.
			LanguageManager.Instance.ChangeLanguage (PlayerPrefs.GetString ("lang"));
			setLanguage (PlayerPrefs.GetString ("lang"));
		}
		else
		{
			// A saved language code is passed as-is to LanguageManager.ChangeLanguage and then to
			// setLanguage. Both branches make the same two calls in the same order; the if branch
			// only adds the default write.
			LanguageManager.Instance.ChangeLanguage (PlayerPrefs.GetString ("lang"));
			setLanguage (PlayerPrefs.GetString ("lang"));
		}

		// This is set on every call, whatever was saved, so each run of this method marks the game
		// as the free version.
		isFreeVersion = true;

		// GetInt returns 0 for a missing key. Only a stored 1 mutes sound; a fresh install or any
		// other stored value leaves audio playing and the toggle untouched.
		if(PlayerPrefs.GetInt("TOGGLE_SOUND") == 1)
		{
			// AudioListener.pause is global: it pauses every audio source in the game, not just
			// sources on this object.
			AudioListener.pause = true;
			// The settings toggle is ticked to match the muted state. GameObject.Find returns only
			// active objects, so PANEL_POPUP must be active when the scene loads. FindChild also
			// finds inactive children, so PANEL_SETTING may be hidden. Setting Toggle.isOn raises
			// onValueChanged when the value actually changes, so any handler attached to this
			// toggle runs here as well.
			GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild ("TOGGLE_SOUND").GetComponent<Toggle>().isOn = true;
		}

		// InitializeGPGS is called on the shared GPGSMng instance that Singleton provides. The
		// call repeats each time this Awake runs.
		Singleton<GPGSMng>.GetInstance.InitializeGPGS ();

		// These session counters start from fixed values on every load. The recovery level, total
		// list count and API error count start at zero; the page number starts at 1, not 0.
		recovery_level = 0;
		total_list_count = 0;
		page_no = 1;
		nAPIErrorCount = 0;
		// Clears the press flag, so the manager starts with no press recorded.
		isPress = false;

		// The ad manager comes from the object named ADS. That object must be active at load and
		// carry a Script__AdmobManager component, or this field is left null.
		script__AdmobManager = GameObject.Find ("ADS").GetComponent <Script__AdmobManager> ();

		// A missing or zero frame preference counts as unset, because GetInt returns 0 for a
		// missing key.
		if(PlayerPrefs.GetInt("frame") == 0)
		{
			// With no saved frame preference, the game runs at a target of 50 frames per second.
			Application.targetFrameRate = 50;
		}
		else
		{
			// Any nonzero stored value is used unchanged; for example, a saved 30 gives
			// targetFrameRate 30.
			Application.targetFrameRate = PlayerPrefs.GetInt("frame");
		}

		// The frame-rate input field is filled from Application.targetFrameRate after it is
		// assigned, not from the raw preference. With no saved preference it shows "50"; with a
		// saved 30 it shows "30".
		GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("INPUT_FRAME").GetComponent<InputField>().text = Application.targetFrameRate.ToString();

        // From here on, objects are found by name. GameObject.Find searches only active objects
        // anywhere in the scene. FindChild looks only at the direct children of one transform,
        // active or not. Chaining the two pins a lookup to a fixed path, which keeps objects that
        // share a name in different panels apart.
        objSoundFever = GameObject.Find("SOUND").gameObject.transform.FindChild("SOUND_FEVER").gameObject;
        // The coin fever countdown's GameObject is kept here. The Text component on the same
        // object is cached again into textCoinFeverRemain below, so both fields point at one scene
        // object.
        objTextCoinFeverRemain = GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_COIN_FEVER_REMAIN").gameObject;
        // Both nuclear images are direct children of PANEL_ATTACK; only PANEL_ATTACK has to be
        // active for the search to find them.
        objImgNuclear = GameObject.Find("PANEL_ATTACK").gameObject.transform.FindChild("IMG_NUCLEAR").gameObject;
        objImgNuclearBack = GameObject.Find("PANEL_ATTACK").gameObject.transform.FindChild("IMG_NUCLEAR_BACK").gameObject;
        // IMG_NATION sits four levels down: Canvas, PANEL_WORLDMAP, WORLD_DISPLAY, IMG_NATION.
        // Only Canvas must be active; the world map panel may be hidden at load because the child
        // lookups also see inactive objects.
        objImgNation = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild("WORLD_DISPLAY").gameObject.transform.FindChild("IMG_NATION").gameObject;
        // SHIP1 is found by bare name across the whole scene, and GameObject.Find returns the
        // first active match it meets. The Animator further down reaches SHIP1 through BATTLE_SHIP
        // instead.
        objAlliance = GameObject.Find("SHIP1");
        // POINT1 must be a direct child of ATTACK_POINT, and ATTACK_POINT must be active at load.
        objAllianceAttackPoint1 = GameObject.Find("ATTACK_POINT").gameObject.transform.FindChild("POINT1").gameObject;
        // ALLIANCE_PLANE is stored as the GameObject itself; no component is taken from it here.
        objAlliancePlane = GameObject.Find("ALLIANCE_PLANE");

        // CanvasBack is cached before the damage labels because those labels are looked up under
        // this reference. Moving this line below them would make their lookups run on a null
        // field.
        objCanvasBack = GameObject.Find("CanvasBack");

        //오브젝트 스크립트 지정. 
        SHIP1_Script__ObjectControl = objAlliance.GetComponent<Script__ObjectControl>();

        // Script__Battle must sit on the same GameObject as this manager. Otherwise GetComponent
        // gives null, and the problem only shows when the field is first used.
        script__Battle = base.gameObject.GetComponent<Script__Battle>();

        // Only the Script__Scroll on SKY1 is cached here; SKY1 must be active at load.
        SKY_Script__Scroll = GameObject.Find("SKY1").GetComponent<Script__Scroll>();

        //Text 할당.  
        textCoin = GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_COIN").GetComponent<Text>();
        // The world map has its own TEXT_COIN, TEXT_IRON, TEXT_EXP and TEXT_LEVEL labels, separate
        // from those in PANEL_TOP and the level display. Each is reached by its full path under
        // WORLD_DISPLAY. The object TEXT_EXP is stored in textNPByWorldMap, so the field name and
        // the scene name differ.
        textCoinByWorldMap = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild("WORLD_DISPLAY").gameObject.transform.FindChild("TEXT_COIN").GetComponent<Text>();
        textIronByWorldMap = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild("WORLD_DISPLAY").gameObject.transform.FindChild("TEXT_IRON").GetComponent<Text>();
        textNPByWorldMap = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild("WORLD_DISPLAY").gameObject.transform.FindChild("TEXT_EXP").GetComponent<Text>();      
        textLevelByWorldMap = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild("WORLD_DISPLAY").gameObject.transform.FindChild("TEXT_LEVEL").GetComponent<Text>();    
		// TEXT_COIN_PER_VALUE is found by bare name, while an object of the same name also sits
		// under WORLD_DISPLAY. This call returns whichever active match the search meets first;
		// the next line pins the world-map copy by path.
		textCoinPerValue = GameObject.Find("TEXT_COIN_PER_VALUE").GetComponent<Text>();
		textCoinPerValueByWorldMap = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild("WORLD_DISPLAY").gameObject.transform.FindChild("TEXT_COIN_PER_VALUE").GetComponent<Text>();

        // textNavy lives under PANEL_TOP and textNavyPerValue under PANEL_LEVEL_DISPLAY. Both
        // parents are found by bare name, so both must be active at load.
        textNavy = GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_NAVY").GetComponent<Text>();
        textNavyPerValue = GameObject.Find("PANEL_LEVEL_DISPLAY").gameObject.transform.FindChild("TEXT_NAVY_PER_VALUE").GetComponent<Text>();

        // The six ship stat values are found by bare names that appear nowhere else in this
        // method. Each target must be active when the scene loads.
        textLevel = GameObject.Find("TEXT_LEVEL_VALUE").GetComponent<Text>();
        textNextLevelConditionKm = GameObject.Find("TEXT_NEXT_LEVEL_CONDITION_KM_VALUE").GetComponent<Text>();
        textCurrentKnot = GameObject.Find("TEXT_KNOT_VALUE").GetComponent<Text>();
        textCapacity = GameObject.Find("TEXT_CAPACITY_VALUE").GetComponent<Text>();
        textMaxDefense = GameObject.Find("TEXT_DEFENSE_VALUE").GetComponent<Text>();
        textAttackTerm = GameObject.Find("TEXT_ATTACK_TERM_VALUE").GetComponent<Text>();

        // Two labels share the name TEXT_DAMAGE_VALUE. textDamage sits under CanvasBack's
        // PANEL_DEMAGE; textDamageBase sits under Canvas's PANEL_LEVEL_DISPLAY. The full paths
        // keep them apart. PANEL_DEMAGE and PANEL_ALLIENCE must match the scene names exactly as
        // spelled.
        textDamage = objCanvasBack.transform.FindChild("PANEL_DEMAGE").gameObject.transform.FindChild("PANEL_ALLIENCE_DAMAGE").gameObject.transform.FindChild("TEXT_DAMAGE_VALUE").GetComponent<Text>();
        // This path reaches PANEL_LEVEL_DISPLAY through Canvas. Earlier lines find the same panel
        // by bare name, so it must be active at load either way.
        textDamageBase = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_LEVEL_DISPLAY").gameObject.transform.FindChild("PANEL_ALLIENCE").gameObject.transform.FindChild("TEXT_DAMAGE_VALUE").GetComponent<Text>();

        // Enemy labels follow the same split as the ship ones. Defense and attack term come from
        // PANEL_ENEMY under PANEL_LEVEL_DISPLAY, found by bare name.
        textEnemyMaxDefense = GameObject.Find("PANEL_LEVEL_DISPLAY").gameObject.transform.FindChild("PANEL_ENEMY").gameObject.transform.FindChild("TEXT_ENEMY_DEFENSE_VALUE").GetComponent<Text>();
        // The enemy damage label used during combat comes from CanvasBack. Its base-value twin on
        // the next line comes from Canvas, with the same object name under a different parent.
        textEnemyDamage = objCanvasBack.transform.FindChild("PANEL_DEMAGE").gameObject.transform.FindChild("PANEL_ENEMY_DAMAGE").gameObject.transform.FindChild("TEXT_ENEMY_DAMAGE_VALUE").GetComponent<Text>();
        textEnemyDamageBase = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_LEVEL_DISPLAY").gameObject.transform.FindChild("PANEL_ENEMY").gameObject.transform.FindChild("TEXT_ENEMY_DAMAGE_VALUE").GetComponent<Text>();
        textEnemyAttackTerm = GameObject.Find("PANEL_LEVEL_DISPLAY").gameObject.transform.FindChild("PANEL_ENEMY").gameObject.transform.FindChild("TEXT_ENEMY_ATTACK_TERM_VALUE").GetComponent<Text>();


        // The four countdown labels (coin fever and the three boosters) are all direct children of
        // PANEL_TOP. The extra .gameObject hop before GetComponent gives the same component as
        // calling it on the transform.
        textCoinFeverRemain = GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_COIN_FEVER_REMAIN").gameObject.GetComponent<Text>();
        textBoosterRemain = GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_BOOSTER_REMAIN").gameObject.GetComponent<Text>();
        textSuperBoosterRemain = GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_SUPER_BOOSTER_REMAIN").gameObject.GetComponent<Text>();
        textRecoveryBoosterRemain = GameObject.Find("PANEL_TOP").gameObject.transform.FindChild("TEXT_RECOVERY_BOOSTER_REMAIN").gameObject.GetComponent<Text>();

        // The six victory labels are direct children of PANEL_VICTORY, reached through Canvas.
        // Only Canvas has to be active, so the victory panel can stay hidden until it is needed.
        TEXT_LEVEL_UP = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_VICTORY").gameObject.transform.FindChild("TEXT_LEVEL_UP").gameObject.GetComponent<Text>();
        TEXT_CAPACITY_UP = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_VICTORY").gameObject.transform.FindChild("TEXT_CAPACITY_UP").gameObject.GetComponent<Text>();
        TEXT_COIN_UP = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_VICTORY").gameObject.transform.FindChild("TEXT_COIN_UP").gameObject.GetComponent<Text>();
        TEXT_DEFENSE_UP = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_VICTORY").gameObject.transform.FindChild("TEXT_DEFENSE_UP").gameObject.GetComponent<Text>();
        TEXT_DAMAGE_UP = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_VICTORY").gameObject.transform.FindChild("TEXT_DAMAGE_UP").gameObject.GetComponent<Text>();
        TEXT_REWARD_UP = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_VICTORY").gameObject.transform.FindChild("TEXT_REWARD_UP").gameObject.GetComponent<Text>();

        // The three booster count labels are found by bare name, so each must be active at load
        // and its name unique among active objects.
        TEXT_BOOSTER_COUNT = GameObject.Find("TEXT_BOOSTER_COUNT").GetComponent<Text>();
        TEXT_SUPER_BOOSTER_COUNT = GameObject.Find("TEXT_SUPER_BOOSTER_COUNT").GetComponent<Text>();
        TEXT_RECOVERY_BOOSTER_COUNT = GameObject.Find("TEXT_RECOVERY_BOOSTER_COUNT").GetComponent<Text>();

        // TEXT_ID_VALUE is read from the same settings panel used for the sound toggle and the
        // frame field above. That path depends on PANEL_POPUP being active.
        TEXT_ID_VALUE = GameObject.Find("PANEL_POPUP").gameObject.transform.FindChild("PANEL_SETTING").gameObject.transform.FindChild("TEXT_ID_VALUE").GetComponent<Text>();
        // The team name label lives under WORLD_DISPLAY next to the other world-map texts and is
        // stored in TEXT_TEAMNAME.
        TEXT_TEAMNAME = GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_WORLDMAP").gameObject.transform.FindChild("WORLD_DISPLAY").gameObject.transform.FindChild("TEXT_TEAM_NAME").gameObject.GetComponent<Text>();


		// The navy and coin icons are found by bare name, so IMG_NAVY and IMG_COIN must be active
		// at load.
		IMAGE_NAVY = GameObject.Find("IMG_NAVY").GetComponent<Image> ();
		IMAGE_COIN = GameObject.Find("IMG_COIN").GetComponent<Image> ();

        // The Animator is taken from SHIP1 as a child of BATTLE_SHIP, not from objAlliance. This
        // lookup is tied to that parent whichever SHIP1 the earlier bare-name search returned.
        aniBattleShip = GameObject.Find("BATTLE_SHIP").gameObject.transform.FindChild("SHIP1").gameObject.GetComponent<Animator>();
        
        // The enemy wave time and the booster time count get fixed starting values on every load.
        // The code that reads these fields decides their units.
        fEnemyWaveTime = 10.0f;

        nBoosterTimeCount = 30;

        // The upgrade table has one entry per upgradable stat. Each entry gives the unit (type),
        // the stat (field_name), a label holding the literal token %p1, max_level, increase_value,
        // increase_price and next_grade_level. All numbers are unquoted, so LitJson reads them as
        // numbers; the largest, 200000000, fits in a 32-bit int. For example, the SHIP1 damage
        // entry has max_level 12000, increase_value 30 and increase_price 10000. The verbatim
        // string keeps its newlines and tabs, which the parser skips between tokens.
        jsonstrGameUpgradeList =
        @"
		[
			{""upgrade_no"":1		,""type"": ""SHIP1""	,""field_name"":""damage""	,""upgrade_name"":""군함 추가 공격력 → %p1 으로 증가""		,""max_level"":12000	,""increase_value"":30		,""increase_price"":10000				,""next_grade_level"":50}
		,	{""upgrade_no"":2		,""type"": ""SHIP1""	,""field_name"":""defense""	,""upgrade_name"":""군함 추가 방어력 → %p1 으로 증가""		,""max_level"":100		,""increase_value"":300		,""increase_price"":30000   			,""next_grade_level"":100}
		,	{""upgrade_no"":3		,""type"": ""SHIP1""	,""field_name"":""auto""	,""upgrade_name"":""군함 자동공격시간 → %p1 %초 감소""	,""max_level"":19		,""increase_value"":1			,""increase_price"":150000000 		,""next_grade_level"":100}

		,	{""upgrade_no"":3	,""type"": ""F14""		,""field_name"":""damage""	,""upgrade_name"":""F14	추가 공격력 → %p1 으로 증가""	,""max_level"":50	,""increase_value"":1		,""increase_price"":25000	,""next_grade_level"":100}
		,	{""upgrade_no"":4	,""type"": ""F14""		,""field_name"":""defense""	,""upgrade_name"":""F14	추가 방어력 → %p1 으로 증가""	,""max_level"":50	,""increase_value"":50		,""increase_price"":30000   ,""next_grade_level"":100}

		,	{""upgrade_no"":5	,""type"": ""F16""		,""field_name"":""damage""	,""upgrade_name"":""F16	추가 공격력 → %p1 으로 증가""	,""max_level"":150	,""increase_value"":1		,""increase_price"":50000	,""next_grade_level"":100}
		,	{""upgrade_no"":6	,""type"": ""F16""		,""field_name"":""defense""	,""upgrade_name"":""F16	추가 방어력 → %p1 으로 증가""	,""max_level"":150	,""increase_value"":100		,""increase_price"":50000	,""next_grade_level"":100}

		,	{""upgrade_no"":7	,""type"": ""F18""		,""field_name"":""damage""	,""upgrade_name"":""F18	추가 공격력 → %p1 으로 증가""	,""max_level"":150	,""increase_value"":1		,""increase_price"":70000	,""next_grade_level"":100}
		,	{""upgrade_no"":8	,""type"": ""F18""		,""field_name"":""defense""	,""upgrade_name"":""F18	추가 방어력 → %p1 으로 증가""	,""max_level"":150	,""increase_value"":100		,""increase_price"":70000	,""next_grade_level"":100}

		,	{""upgrade_no"":9	,""type"": ""F15""		,""field_name"":""damage""	,""upgrade_name"":""F15	추가 공격력 → %p1 으로 증가""	,""max_level"":150	,""increase_value"":2		,""increase_price"":100000	,""next_grade_level"":100}
		,	{""upgrade_no"":10	,""type"": ""F15""		,""field_name"":""defense""	,""upgrade_name"":""F15	추가 방어력 → %p1 으로 증가""	,""max_level"":150	,""increase_value"":300		,""increase_price"":100000	,""next_grade_level"":100}

		,	{""upgrade_no"":11	,""type"": ""F35""		,""field_name"":""damage""	,""upgrade_name"":""F35	추가 공격력 → %p1 으로 증가""	,""max_level"":150	,""increase_value"":2		,""increase_price"":350000	,""next_grade_level"":100}
		,	{""upgrade_no"":12	,""type"": ""F35""		,""field_name"":""defense""	,""upgrade_name"":""F35	추가 방어력 → %p1 으로 증가""	,""max_level"":150	,""increase_value"":300		,""increase_price"":350000	,""next_grade_level"":100}

		,	{""upgrade_no"":13	,""type"": ""F22""		,""field_name"":""damage""	,""upgrade_name"":""F22	추가 공격력 → %p1 으로 증가""	,""max_level"":600	,""increase_value"":2		,""increase_price"":700000	,""next_grade_level"":200}
		,	{""upgrade_no"":14	,""type"": ""F22""		,""field_name"":""defense""	,""upgrade_name"":""F22	추가 방어력 → %p1 으로 증가""	,""max_level"":600	,""increase_value"":300		,""increase_price"":700000	,""next_grade_level"":200}

		,	{""upgrade_no"":15	,""type"": ""B52""		,""field_name"":""damage""	,""upgrade_name"":""B52	추가 핵파워 → %p1 으로 증가""	,""max_level"":1000	,""increase_value"":5000	,""increase_price"":100000		,""next_grade_level"":10}
		,	{""upgrade_no"":16	,""type"": ""B52""		,""field_name"":""defense""	,""upgrade_name"":""B52	추가 방어력 → %p1 으로 증가""	,""max_level"":60	,""increase_value"":5000	,""increase_price"":150000		,""next_grade_level"":60}
		,	{""upgrade_no"":17	,""type"": ""B52""		,""field_name"":""time""	,""upgrade_name"":""B52	핵준비 시간  → %p1 초 감소""	,""max_level"":15	,""increase_value"":10		,""increase_price"":200000000	,""next_grade_level"":100}
																							
			]

		";

        // JsonMapper.ToObject parses the whole text into a JsonData array stored in
        // jsonGameUpgradeList. A syntax error in the text above throws here, and the rest of Awake
        // does not run.
        jsonGameUpgradeList = LitJson.JsonMapper.ToObject(jsonstrGameUpgradeList);

        // The player aircraft table lists B52 (flight_no 7, type SPECIAL) first. As a result,
        // indexes 1 to 6 hold flight_no 1 to 6 (F14 to F22), and index 0 holds flight_no 7. price
        // is quoted, so it comes back as a string, while damage, weight and maxDefense are
        // numbers. condition_level rises 1, 10, 20, 30, 40, 50 across the NORMAL entries.
        jsonListFlightList =
        @"
		   [
				{""flight_no"": 7, ""name"": ""B52"",	""condition_level""  : 1,""type""	: ""SPECIAL"",	""damage""	: 10000,			""price""	: ""400000000"", 		""weight""	: 1,		""maxDefense"":10000}	
			,	{""flight_no"": 1, ""name"": ""F14"",	""condition_level""  : 1,""type""	: ""NORMAL"", 	""damage""	: 10,				""price""	: ""1500"", 			""weight""	: 1,		""maxDefense"":800}
			,	{""flight_no"": 2, ""name"": ""F16"",	""condition_level""  : 10,""type""	: ""NORMAL"",	""damage""	: 25,				""price""	: ""50000"", 			""weight""	: 1,		""maxDefense"":2500}
			,	{""flight_no"": 3, ""name"": ""F18"",	""condition_level""  : 20,""type""	: ""NORMAL"", 	""damage""	: 50,				""price""	: ""150000"", 			""weight""	: 1,		""maxDefense"":5000}
			,	{""flight_no"": 4, ""name"": ""F15"",	""condition_level""  : 30,""type""	: ""NORMAL"",	""damage""	: 100,				""price""	: ""700000"", 			""weight""	: 1,		""maxDefense"":20000}	
			,	{""flight_no"": 5, ""name"": ""F35"",	""condition_level""  : 40,""type""	: ""NORMAL"", 	""damage""	: 200,				""price""	: ""4000000"", 			""weight""	: 1,		""maxDefense"":30000}
			,	{""flight_no"": 6, ""name"": ""F22"",	""condition_level""  : 50,""type""	: ""NORMAL"",	""damage""	: 300,				""price""	: ""10000000"", 		""weight""	: 1,		""maxDefense"":90000}
																		
			]

		";

        // This aircraft table is parsed into jsonCombatPlaneInfo. The enemy and level tables below
        // are only stored as raw strings in this method.
        jsonCombatPlaneInfo = LitJson.JsonMapper.ToObject(jsonListFlightList);

        // The enemy aircraft table lists flight_no 101 to 106 in order, with condition_level 1,
        // 11, 21, 31, 41, 51. Every entry has weight 20 and maxDefense 1000. price is again a
        // quoted string, so readers get text rather than a number.
        jsonListFlightEnemyList =
        @"
			   [
					{""flight_no"": 101, ""name"": ""MIG25"",	""condition_level""  : 1,""type""	: ""NORMAL"", 	""damage""	: 15,		""price""	: ""2000"", 			""weight""	: 20,		""maxDefense"":1000}
				,	{""flight_no"": 102, ""name"": ""MIG29"",	""condition_level""  : 11,""type""	: ""NORMAL"",	""damage""	: 30,		""price""	: ""50000"", 			""weight""	: 20,		""maxDefense"":1000}
				,	{""flight_no"": 103, ""name"": ""MIG33"",	""condition_level""  : 21,""type""	: ""NORMAL"", 	""damage""	: 45,		""price""	: ""400000"", 			""weight""	: 20,		""maxDefense"":1000}
				,	{""flight_no"": 104, ""name"": ""SU35"",	""condition_level""  : 31,""type""	: ""NORMAL"",	""damage""	: 60,		""price""	: ""8000000"", 			""weight""	: 20,		""maxDefense"":1000}	
				,	{""flight_no"": 105, ""name"": ""SU27"",	""condition_level""  : 41,""type""	: ""NORMAL"", 	""damage""	: 85,		""price""	: ""16000000"", 		""weight""	: 20,		""maxDefense"":1000}
				,	{""flight_no"": 106, ""name"": ""SU37"",	""condition_level""  : 51,""type""	: ""NORMAL"",	""damage""	: 100,		""price""	: ""320000000"", 		""weight""	: 20,		""maxDefense"":1000}																				
				]

			";

        // The per-level ship table has 90 entries, with level_no running 1 to 90 in order, so
        // level n sits at index n-1. For example, index 0 is level 1, with condition_km 0 and
        // defense 1000. condition_km rises with every level up to 33800 at level 90. min_knot,
        // reward, enemy_attack_term and getCoin are quoted strings such as "10.00" or "1.6", while
        // defense and enemy_damage are numbers. Only levels 1 to 19 have a message key.
        jsonListShipLevelList =             
        @"
			   [
					{	""message"":""너희는 지금 일본 영토에 침입했다!"",				""level_no"": 1,			""condition_km"": 0,		""min_knot"": ""10.00"",			""defense"":1000,				""reward"":""18000"",				""enemy_damage"":40,	""enemy_attack_term""	: ""7"",		""getCoin""	: ""60""}
				,	{	""message"":""독도는 일본땅이다. 군함을 물려라!"", 			""level_no"": 2,			""condition_km"": 3,		""min_knot"": ""11.00"",			""defense"":2500,				""reward"":""24000"",				""enemy_damage"":90,	""enemy_attack_term""	: ""6"",		""getCoin""	: ""100""}	
				,	{	""message"":""너희는 지금 자위대를 공격하고 있다."",			""level_no"": 3,			""condition_km"": 7,		""min_knot"": ""12.00"",			""defense"":4000,				""reward"":""36000"",				""enemy_damage"":200,	""enemy_attack_term""	: ""5"",		""getCoin""	: ""140""}
				,	{	""message"":""신분을 밝혀라! 한코쿠?"",							""level_no"": 4,			""condition_km"": 11,		""min_knot"": ""13.00"",			""defense"":5500,				""reward"":""48000"",				""enemy_damage"":250,	""enemy_attack_term""	: ""2"",		""getCoin""	: ""160""}
				,	{	""message"":""너희는 지금 대일본 영토 직전까지 와있다."",	""level_no"": 5,			""condition_km"": 17,		""min_knot"": ""14.00"",			""defense"":7000,				""reward"":""60000"",				""enemy_damage"":300,	""enemy_attack_term""	: ""2"",		""getCoin""	: ""200""}
				,	{	""message"":""물러가라! 빠가야롯! 칙쇼!"",						""level_no"": 6,			""condition_km"": 25,		""min_knot"": ""15.00"",			""defense"":8500,				""reward"":""72000"",				""enemy_damage"":480,	""enemy_attack_term""	: ""2"",		""getCoin""	: ""240""}
				,	{	""message"":""이런 쓰메끼리 같은녀석들 공격하라!"",			""level_no"": 7,			""condition_km"": 40,		""min_knot"": ""16.00"",			""defense"":10000,				""reward"":""84000"",				""enemy_damage"":500,	""enemy_attack_term""	: ""1.6"",		""getCoin""	: ""260""}
				,	{	""message"":""어디까지 처들어올 생각이냐? 중단하라."",		""level_no"": 8,			""condition_km"": 70,		""min_knot"": ""17.00"",			""defense"":11500,				""reward"":""96000"",				""enemy_damage"":520,	""enemy_attack_term""	: ""1.5"",		""getCoin""	: ""280""}
				,	{	""message"":""이제그만..독..독도는 한국땅이다."",				""level_no"": 9,			""condition_km"": 100,		""min_knot"": ""18.00"",			""defense"":13000,				""reward"":""102000"",				""enemy_damage"":690,	""enemy_attack_term""	: ""1.4"",		""getCoin""	: ""320""}
				
				,	{	""message"":""중국영토다 물러가라!"",								""level_no"": 10,			""condition_km"": 140,		""min_knot"": ""19.00"",			""defense"":14500,				""reward"":""108000"",				""enemy_damage"":760,	""enemy_attack_term""	: ""1.3"",		""getCoin""	: ""400""}
				,	{	""message"":""한국은 사실 중국의 일부였다! 물러가라!"",		""level_no"": 11,			""condition_km"": 180,		""min_knot"": ""22.00"",			""defense"":16000,				""reward"":""300000"",				""enemy_damage"":560,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""480""}
				,	{	""message"":""사드를 철회하라! 국제법 위반이다!"",			""level_no"": 12,			""condition_km"": 240,		""min_knot"": ""24.00"",			""defense"":17500,				""reward"":""400000"",				""enemy_damage"":600,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""640""}	
				,	{	""message"":""우리의 해군력은 천하무적이다."",					""level_no"": 13,			""condition_km"": 290,		""min_knot"": ""26.00"",			""defense"":18000,				""reward"":""500000"",				""enemy_damage"":680,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""800""}
				,	{	""message"":""물러가라니깐! 왕빠딴! 차오니!"",					""level_no"": 14,			""condition_km"": 350,		""min_knot"": ""28.00"",			""defense"":20000,				""reward"":""600000"",				""enemy_damage"":1000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""900""}
				,	{	""message"":""서해안 조업은 우리의 권리다!"",					""level_no"": 15,			""condition_km"": 410,		""min_knot"": ""30.00"",			""defense"":22000,				""reward"":""700000"",				""enemy_damage"":1050,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""1000""}
				,	{	""message"":""주석에게 보고하겠다. 더이상 근접하지마라!"",	""level_no"": 16,			""condition_km"": 480,		""min_knot"": ""32.00"",			""defense"":24000,				""reward"":""800000"",				""enemy_damage"":1100,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""1100""}
				,	{	""message"":""중국영토에 근접해있다! 최후통첩이다!"",		""level_no"": 17,			""condition_km"": 560,		""min_knot"": ""34.00"",			""defense"":26000,				""reward"":""900000"",				""enemy_damage"":1200,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""1200""}
				,	{	""message"":""한한령과 경제보복은 우리의 경고다!"",			""level_no"": 18,			""condition_km"": 630,		""min_knot"": ""36.00"",			""defense"":28000,				""reward"":""1000000"",				""enemy_damage"":1500,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""1300""}
				,	{	""message"":""적..적의 함대가 너무 강하다."",						""level_no"": 19,			""condition_km"": 710,		""min_knot"": ""38.00"",			""defense"":30000,				""reward"":""1100000"",				""enemy_damage"":1700,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""1400""}
				
				,	{	""level_no"": 20,			""condition_km"": 800,		""min_knot"": ""40.00"",			""defense"":32000,				""reward"":""1200000"",				""enemy_damage"":1900,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""1500""}
				,	{	""level_no"": 21,			""condition_km"": 900,		""min_knot"": ""43.00"",			""defense"":34000,				""reward"":""1300000"",			""enemy_damage"":2500,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""1550""}
				,	{	""level_no"": 22,			""condition_km"": 1000,		""min_knot"": ""46.00"",			""defense"":37000,				""reward"":""1400000"",			""enemy_damage"":3600,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""1600""}
				,	{	""level_no"": 23,			""condition_km"": 1100,		""min_knot"": ""49.00"",			""defense"":40000,				""reward"":""1500000"",			""enemy_damage"":4200,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""1650""}
				,	{	""level_no"": 24,			""condition_km"": 1200,		""min_knot"": ""52.00"",			""defense"":43000,				""reward"":""1600000"",			""enemy_damage"":4800,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""1700""}
				,	{	""level_no"": 25,			""condition_km"": 1300,		""min_knot"": ""55.00"",			""defense"":46000,				""reward"":""1700000"",			""enemy_damage"":5400,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""1800""}
				,	{	""level_no"": 26,			""condition_km"": 1400,		""min_knot"": ""58.00"",			""defense"":49000,				""reward"":""1800000"",			""enemy_damage"":6000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""1900""}
				,	{	""level_no"": 27,			""condition_km"": 1550,		""min_knot"": ""61.00"",			""defense"":52000,				""reward"":""1900000"",			""enemy_damage"":6400,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""3000""}
				,	{	""level_no"": 28,			""condition_km"": 1800,		""min_knot"": ""64.00"",			""defense"":55000,				""reward"":""2000000"",			""enemy_damage"":6800,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""3500""}
				,	{	""level_no"": 29,			""condition_km"": 1950,		""min_knot"": ""67.00"",			""defense"":58000,				""reward"":""2100000"",			""enemy_damage"":7200,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""4000""}
				,	{	""level_no"": 30,			""condition_km"": 2100,		""min_knot"": ""70.00"",			""defense"":61000,				""reward"":""2200000"",			""enemy_damage"":7800,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""4500""}

				,	{	""level_no"": 31,			""condition_km"": 2250,		""min_knot"": ""73.00"",			""defense"":64000,				""reward"":""8000000"",			""enemy_damage"":8200,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""7000""}
				,	{	""level_no"": 32,			""condition_km"": 2400,		""min_knot"": ""77.00"",			""defense"":68000,				""reward"":""9000000"",			""enemy_damage"":8700,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""8000""}	
				,	{	""level_no"": 33,			""condition_km"": 2600,		""min_knot"": ""81.00"",			""defense"":72000,				""reward"":""10000000"",		""enemy_damage"":9200,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""9000""}
				,	{	""level_no"": 34,			""condition_km"": 2800,		""min_knot"": ""85.00"",			""defense"":76000,				""reward"":""11000000"",		""enemy_damage"":9700,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""10000""}
				,	{	""level_no"": 35,			""condition_km"": 3000,		""min_knot"": ""89.00"",			""defense"":80000,				""reward"":""12000000"",		""enemy_damage"":10200,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""11000""}
				,	{	""level_no"": 36,			""condition_km"": 3200,		""min_knot"": ""93.00"",			""defense"":84000,				""reward"":""13000000"",		""enemy_damage"":10700,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""12000""}
				,	{	""level_no"": 37,			""condition_km"": 3450,		""min_knot"": ""97.00"",			""defense"":88000,				""reward"":""14000000"",			""enemy_damage"":11200,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""13000""}	
				,	{	""level_no"": 38,			""condition_km"": 3700,		""min_knot"": ""101.00"",		""defense"":92000,				""reward"":""15000000"",			""enemy_damage"":11700,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""14000""}
				,	{	""level_no"": 39,			""condition_km"": 3950,		""min_knot"": ""105.00"",		""defense"":96000,				""reward"":""16000000"",			""enemy_damage"":12300,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""15000""}
				,	{	""level_no"": 40,			""condition_km"": 4200,		""min_knot"": ""109.00"",		""defense"":100000,			""reward"":""17000000"",			""enemy_damage"":12800,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""16000""}

				,	{	""level_no"": 41,			""condition_km"": 4300,		""min_knot"": ""113.00"",		""defense"":104000,			""reward"":""18000000"",	""enemy_damage"":8200,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""40000""}
				,	{	""level_no"": 42,			""condition_km"": 4600,		""min_knot"": ""118.00"",		""defense"":109000,			""reward"":""19000000"",	""enemy_damage"":8700,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""45000""}	
				,	{	""level_no"": 43,			""condition_km"": 4700,		""min_knot"": ""123.00"",		""defense"":114000,			""reward"":""20000000"",	""enemy_damage"":9200,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""50000""}
				,	{	""level_no"": 44,			""condition_km"": 5000,		""min_knot"": ""128.00"",		""defense"":119000,			""reward"":""21000000"",	""enemy_damage"":9700,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""55000""}
				,	{	""level_no"": 45,			""condition_km"": 5300,		""min_knot"": ""133.00"",		""defense"":124000,			""reward"":""22000000"",	""enemy_damage"":10200,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""60000""}
				,	{	""level_no"": 46,			""condition_km"": 5600,		""min_knot"": ""138.00"",		""defense"":129000,			""reward"":""23000000"",	""enemy_damage"":10700,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""65000""}
				,	{	""level_no"": 47,			""condition_km"": 6000,		""min_knot"": ""143.00"",		""defense"":134000,			""reward"":""24000000"",	""enemy_damage"":11200,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""70000""}	
				,	{	""level_no"": 48,			""condition_km"": 6400,		""min_knot"": ""148.00"",		""defense"":139000,			""reward"":""25000000"",	""enemy_damage"":11700,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""75000""}
				,	{	""level_no"": 49,			""condition_km"": 6800,		""min_knot"": ""153.00"",		""defense"":144000,			""reward"":""26000000"",	""enemy_damage"":12300,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""80000""}
				,	{	""level_no"": 50,			""condition_km"": 7200,		""min_knot"": ""158.00"",		""defense"":159000,			""reward"":""27000000"",	""enemy_damage"":12800,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""85000""}	

				,	{	""level_no"": 51,			""condition_km"": 7600,		""min_knot"": ""163.00"",		""defense"":164000,			""reward"":""28000000"",	""enemy_damage"":15000,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""90000""}
				,	{	""level_no"": 52,			""condition_km"": 8100,		""min_knot"": ""168.00"",		""defense"":170000,			""reward"":""29000000"",	""enemy_damage"":18000,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""95000""}	
				,	{	""level_no"": 53,			""condition_km"": 8600,		""min_knot"": ""173.00"",		""defense"":176000,			""reward"":""30000000"",	""enemy_damage"":21000,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""100000""}
				,	{	""level_no"": 54,			""condition_km"": 9100,		""min_knot"": ""178.00"",		""defense"":182000,			""reward"":""31000000"",	""enemy_damage"":24000,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""110000""}
				,	{	""level_no"": 55,			""condition_km"": 9600,		""min_knot"": ""183.00"",		""defense"":188000,			""reward"":""32000000"",	""enemy_damage"":27000,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""120000""}
				,	{	""level_no"": 56,			""condition_km"": 10100,	""min_knot"": ""188.00"",		""defense"":194000,			""reward"":""33000000"",	""enemy_damage"":30000,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""130000""}
				,	{	""level_no"": 57,			""condition_km"": 10600,	""min_knot"": ""193.00"",		""defense"":200000,			""reward"":""34000000"",	""enemy_damage"":35000,	""enemy_attack_term""	: ""0.8"",		""getCoin""	: ""140000""}	
				,	{	""level_no"": 58,			""condition_km"": 11100,	""min_knot"": ""198.00"",		""defense"":206000,			""reward"":""35000000"",	""enemy_damage"":40000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""150000""}
				,	{	""level_no"": 59,			""condition_km"": 11600,	""min_knot"": ""203.00"",		""defense"":212000,			""reward"":""36000000"",	""enemy_damage"":45000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""160000""}
				,	{	""level_no"": 60,			""condition_km"": 12100,	""min_knot"": ""208.00"",		""defense"":218000,			""reward"":""37000000"",	""enemy_damage"":50000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""170000""}	

				,	{	""level_no"": 61,			""condition_km"": 12700,	""min_knot"": ""213.00"",		""defense"":224000,			""reward"":""380000000"",	""enemy_damage"":52000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""190000""}
				,	{	""level_no"": 62,			""condition_km"": 13400,	""min_knot"": ""219.00"",		""defense"":231000,			""reward"":""390000000"",	""enemy_damage"":56000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""200000""}	
				,	{	""level_no"": 63,			""condition_km"": 14100,	""min_knot"": ""225.00"",		""defense"":238000,			""reward"":""400000000"",	""enemy_damage"":60000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""210000""}
				,	{	""level_no"": 64,			""condition_km"": 14800,	""min_knot"": ""231.00"",		""defense"":245000,			""reward"":""410000000"",	""enemy_damage"":64000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""220000""}
				,	{	""level_no"": 65,			""condition_km"": 15500,	""min_knot"": ""237.00"",		""defense"":252000,			""reward"":""420000000"",	""enemy_damage"":68000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""230000""}
				,	{	""level_no"": 66,			""condition_km"": 16200,	""min_knot"": ""243.00"",		""defense"":257000,			""reward"":""430000000"",	""enemy_damage"":72000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""240000""}
				,	{	""level_no"": 67,			""condition_km"": 16900,	""min_knot"": ""249.00"",		""defense"":264000,			""reward"":""440000000"",	""enemy_damage"":76000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""250000""}	
				,	{	""level_no"": 68,			""condition_km"": 17600,	""min_knot"": ""255.00"",		""defense"":271000,			""reward"":""450000000"",	""enemy_damage"":80000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""260000""}
				,	{	""level_no"": 69,			""condition_km"": 18100,	""min_knot"": ""261.00"",		""defense"":278000,			""reward"":""460000000"",	""enemy_damage"":86000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""270000""}
				,	{	""level_no"": 70,			""condition_km"": 18800,	""min_knot"": ""269.00"",		""defense"":285000,			""reward"":""470000000"",	""enemy_damage"":90000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""280000""}	

				,	{	""level_no"": 71,			""condition_km"": 19500,	""min_knot"": ""275.00"",		""defense"":292000,			""reward"":""480000000"",	""enemy_damage"":90000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""290000""}
				,	{	""level_no"": 72,			""condition_km"": 20300,	""min_knot"": ""282.00"",		""defense"":300000,			""reward"":""490000000"",	""enemy_damage"":91000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""300000""}	
				,	{	""level_no"": 73,			""condition_km"": 21000,	""min_knot"": ""289.00"",		""defense"":308000,			""reward"":""500000000"",	""enemy_damage"":92000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""310000""}
				,	{	""level_no"": 74,			""condition_km"": 21700,	""min_knot"": ""296.00"",		""defense"":316000,			""reward"":""510000000"",	""enemy_damage"":93000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""320000""}
				,	{	""level_no"": 75,			""condition_km"": 22400,	""min_knot"": ""303.00"",		""defense"":324000,			""reward"":""520000000"",	""enemy_damage"":94000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""330000""}
				,	{	""level_no"": 76,			""condition_km"": 23100,	""min_knot"": ""310.00"",		""defense"":332000,			""reward"":""530000000"",	""enemy_damage"":95000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""340000""}
				,	{	""level_no"": 77,			""condition_km"": 23800,	""min_knot"": ""317.00"",		""defense"":340000,			""reward"":""540000000"",	""enemy_damage"":96000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""350000""}	
				,	{	""level_no"": 78,			""condition_km"": 24500,	""min_knot"": ""324.00"",		""defense"":348000,			""reward"":""550000000"",	""enemy_damage"":97000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""360000""}
				,	{	""level_no"": 79,			""condition_km"": 25200,	""min_knot"": ""331.00"",		""defense"":356000,			""reward"":""560000000"",	""enemy_damage"":98000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""370000""}
				,	{	""level_no"": 80,			""condition_km"": 25900,	""min_knot"": ""338.00"",		""defense"":364000,			""reward"":""570000000"",	""enemy_damage"":99000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""380000""}	

				,	{	""level_no"": 81,			""condition_km"": 26600,	""min_knot"": ""345.00"",		""defense"":372000,			""reward"":""1200000000"",	""enemy_damage"":120000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""390000""}
				,	{	""level_no"": 82,			""condition_km"": 27400,	""min_knot"": ""353.00"",		""defense"":381000,			""reward"":""1300000000"",	""enemy_damage"":140000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""400000""}	
				,	{	""level_no"": 83,			""condition_km"": 28200,	""min_knot"": ""361.00"",		""defense"":390000,			""reward"":""1400000000"",	""enemy_damage"":150000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""410000""}
				,	{	""level_no"": 84,			""condition_km"": 29000,	""min_knot"": ""369.00"",		""defense"":399000,			""reward"":""1500000000"",	""enemy_damage"":160000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""420000""}
				,	{	""level_no"": 85,			""condition_km"": 29800,	""min_knot"": ""377.00"",		""defense"":408000,			""reward"":""1550000000"",	""enemy_damage"":170000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""430000""}
				,	{	""level_no"": 86,			""condition_km"": 30600,	""min_knot"": ""385.00"",		""defense"":417000,			""reward"":""1600000000"",	""enemy_damage"":180000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""440000""}
				,	{	""level_no"": 87,			""condition_km"": 31400,	""min_knot"": ""393.00"",		""defense"":426000,			""reward"":""1650000000"",	""enemy_damage"":190000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""450000""}	
				,	{	""level_no"": 88,			""condition_km"": 32200,	""min_knot"": ""401.00"",		""defense"":435000,			""reward"":""1700000000"",	""enemy_damage"":210000,	""enemy_attack_term""	: ""1.0"",		""getCoin""	: ""460000""}
				,	{	""level_no"": 89,			""condition_km"": 33000,	""min_knot"": ""409.00"",		""defense"":444000,			""reward"":""1750000000"",	""enemy_damage"":230000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""470000""}
				,	{	""level_no"": 90,			""condition_km"": 33800,	""min_knot"": ""418.00"",		""defense"":453000,			""reward"":""1800000000"",	""enemy_damage"":300000,	""enemy_attack_term""	: ""0.9"",		""getCoin""	: ""480000""}	

												

				]

			";
    }
}
