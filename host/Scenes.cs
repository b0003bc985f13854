/*
 * Builds the scenes in code. Register hands the main and end builders to the engine, which invokes
 * them by name. MainScene fetches objects by path, tags colliders and panels, attaches scripts,
 * hides the windows that start closed, and fills GameManager's prefab fields. Unit and Child are
 * the shared helpers. The GameManager object stays inactive until all its components and fields
 * are set.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 씬 구성. 씬 파일이 없으므로 스크립트가 읽기만 하고 정하지 않는 인스펙터 연결만 만든다:
// 어떤 오브젝트에 어떤 스크립트가 있는지, 태그, 프리팹, 처음에 숨겨진 창. 나머지는 빈 자리표시.
public static class Scenes
{
	/// <summary>
	/// Order matters. Index i sets each allied plane's position, and the first six entries name the
	/// virtual battle items, so B52 gets no battle slot.
	/// </summary>
	public static readonly string[] Flights = { "F14", "F16", "F18", "F15", "F35", "F22", "B52" };
	public static readonly string[] EnemyFlights = { "MIG25", "MIG29", "MIG33", "SU35", "SU27", "SU37" };

	public static void Register()
	{
		Engine.RegisterScene("main", MainScene);
		Engine.RegisterScene("end", EndScene);
	}

	static void MainScene()
	{
		// 유닛: 아군 군함/비행기, 적 비행기. 맞는 자리 (HIT) 는 태그 달린 충돌체.
		Unit(Engine.Path("BATTLE_SHIP/SHIP1"), "ALLIANCE", new Vector3(-100, -20, 0), 40, true);
		// The attack point sits at the ship's position and has an ALLIANCE-tagged box collider of
		// side 20.
		GameObject point = Engine.Path("ATTACK_POINT/POINT1");
		point.tag = "ALLIANCE";
		point.AddComponent<BoxCollider>().size = Vector3.one * 20;
		point.transform.position = new Vector3(-100, -20, 0);
		// Allied planes step 8 right and 12 up per index, so index 2 sits at (-64, 44). They start
		// inactive with hit boxes of side 10.
		for (int i = 0; i < Flights.Length; i++)
			Unit(Engine.Path("ALLIANCE_PLANE/" + Flights[i]), "ALLIANCE", new Vector3(-80 + 8 * i, 20 + 12 * i, 0), 10, false);
		// Enemy planes mirror this from x = 120 leftward. A null hit tag leaves the plane itself
		// untagged, and Unit tags its HIT child ENEMY.
		for (int i = 0; i < EnemyFlights.Length; i++)
			Unit(Engine.Path("ENEMY_PLANE/" + EnemyFlights[i]), null, new Vector3(120 - 8 * i, 30 + 12 * i, 0), 10, false);
		Engine.Path("ENEMY");
		GameObject sea = Engine.Path("SEA");
		// The sea is a SEA-tagged collider, a cube of side 5000 centred 3000 units away along z.
		sea.tag = "SEA";
		sea.AddComponent<BoxCollider>().size = Vector3.one * 5000;
		sea.transform.position = new Vector3(0, 0, 3000);
		Engine.Path("SKY1").AddComponent<Script__Scroll>();
		Engine.Path("MOUNTAIN").AddComponent<Script__Scroll>();
		Engine.Path("PANEL_ATTACK/IMG_NUCLEAR").AddComponent<Image>().fillAmount = 0f;
		Engine.Path("Canvas/PANEL_TOP/TEXT_LEVEL_VALUE");
		// Tags the panels TUTORIAL1 to TUTORIAL28 by taking the parent of each text path.
		for (int i = 1; i <= 28; i++) Engine.Path("Canvas/PANEL_TUTORIAL/TUTORIAL" + i + "/TEXT_TUTORIAL" + i).transform.parent.gameObject.tag = "TUTORIAL";
		// The two language entries are tagged LANGUAGE in the same way, through the parent of
		// their Image child.
		foreach (string lang in new[] { "ko-KR", "en" }) Engine.Path("Canvas/PANEL_POPUP/PANEL_LANGUAGE/" + lang + "/Image").transform.parent.gameObject.tag = "LANGUAGE";
		// Both sides get the first six flights as battle items, each with Script__BattleFlight and
		// an InputField on INPUT_COUNT. Script__Battle.setUnit finds these items by the ITEM_AWAY
		// and ITEM_HOME tags.
		foreach (string side in new[] { "AWAY", "HOME" })
			for (int i = 0; i < 6; i++)
			{
				GameObject battleItem = Engine.Path("Canvas/PANEL_WORLDMAP/PANEL_VIRTUAL_BATTLE/PANEL_" + side + "/" + Flights[i]);
				battleItem.tag = "ITEM_" + side;
				battleItem.AddComponent<Script__BattleFlight>();
				Child(battleItem, "INPUT_COUNT").AddComponent<InputField>();
			}
		// 월드맵: 탭 창 (UI_MENU), 마이페이지 하위 창 (UI_SUB_MENU), 목록의 쪽 버튼
		foreach (string tab in new[] { "CHALLENGE", "OTHER_PLAYER", "CITY", "MYPAGE", "WEAPON", "LEAGUE", "MISSION" })
			Engine.Path("Canvas/PANEL_WORLDMAP/PANEL_" + tab).tag = "UI_MENU";
		// The My Page sub-panels are tagged UI_SUB_MENU, apart from the UI_MENU tabs.
		foreach (string tab in new[] { "MYCITY", "MISSILE", "POSTBOX" })
			Engine.Path("Canvas/PANEL_WORLDMAP/PANEL_MYPAGE/PANEL_TAP_" + tab).tag = "UI_SUB_MENU";
		Engine.Path("Canvas/PANEL_WORLDMAP/PANEL_MISSION/PANEL_MISSION_DETAIL").AddComponent<Script__MissionDetailInfo>();
		Engine.Path("Canvas/PANEL_WORLDMAP/PANEL_OTHER_PLAYER/PANEL_USER_LIST/BUTTON_NEXT_PAGE");
		Engine.Path("Canvas/PANEL_WORLDMAP/PANEL_OTHER_PLAYER/PANEL_USER_LIST/BUTTON_PREVIOUS_PAGE");
		// 처음에 숨겨진 창과 표시
		const string W = "Canvas/PANEL_WORLDMAP/", P = "Canvas/PANEL_POPUP/";
		// Every path listed here starts inactive, and Commands.Show reports each one as
		// "(hidden)".
		foreach (string path in new[] {
			W + "PANEL_CHALLENGE", W + "PANEL_OTHER_PLAYER", W + "PANEL_CITY", W + "PANEL_MYPAGE", W + "PANEL_WEAPON", W + "PANEL_LEAGUE",
			W + "PANEL_MISSION", W + "PANEL_MULTI", W + "PANEL_LEAGUE_RESULT", W + "PANEL_WEAPON/PANEL_BUY_POPUP",
			W + "PANEL_WEAPON/PANEL_GOTCHYA_ANIMATION/GOTCHYA_WEAPON", W + "PANEL_WEAPON/PANEL_GOTCHYA_ANIMATION/IMG_BUTTON",
			W + "PANEL_WEAPON/PANEL_GOTCHYA_ANIMATION", W + "PANEL_MISSION/PANEL_MISSION_DETAIL", W + "PANEL_VIRTUAL_BATTLE/PANEL_MYWEAPON_LIST",
			W + "PANEL_VIRTUAL_BATTLE/PANEL_SET_POPUP", W + "PANEL_VIRTUAL_BATTLE", "Canvas/PANEL_WORLDMAP", "Canvas/Panel4",
			"Canvas/PANEL_VICTORY", "Canvas/PANEL_DEFEAT", "Canvas/PANEL_UPGRDE", "Canvas/PF_TEAM_REGIST", "Canvas/PANEL_TUTORIAL",
			"Canvas/PANEL_LEVEL_DISPLAY/PANEL_ENEMY", "Canvas/PANEL_HELP/HELP3", "Canvas/PANEL_HELP/HELP4", "Canvas/PANEL_HELP/HELP6",
			P + "PANEL_SETTING", P + "PANEL_EXIT", P + "PANEL_ADS", P + "PANEL_LANGUAGE", P + "PANEL_TUTO", P + "PANEL_GUIDE",
			P + "PANEL_POPUP_MESSAGE", P + "PANEL_ITEM", P + "PANEL_ITEM_NP", P + "PANEL_POPUP_RECOVERY",
			"Canvas/PANEL_TOP/TEXT_COIN_FEVER_REMAIN", "Canvas/PANEL_TOP/TEXT_BOOSTER_REMAIN", "Canvas/PANEL_TOP/TEXT_SUPER_BOOSTER_REMAIN",
			"Canvas/PANEL_TOP/TEXT_RECOVERY_BOOSTER_REMAIN", "SOUND/SOUND_FEVER", "SOUND/SOUND_BOOSTER", "SOUND/SOUND_VICTORY",
			"BATTLE_SHIP/SHIP1/WAVE", "CanvasBack/PANEL_DEMAGE", "CanvasBack/EnergyBar_ENEMY_SHIP", "CanvasBack/IMG_CROSSHAIR" })
			Engine.Path(path).SetActive(false);

		// 멀티: PANEL_MULTI 의 Script__Multi, 마커 프리팹, 누르면 touchMove 하는 지도
		GameObject map = Engine.Path("Canvas/PANEL_WORLDMAP/PANEL_MULTI/IMG_MULT_MAP/IMG_MAP_STANDARD");
		Child(map, "MULTI_PLAYER");
		Child(map, "MULTI_ENEMY");
		((RectTransform)map.transform.parent).sizeDelta = new Vector2(1000, 600);
		// Script__Multi gets a player marker prefab whose Script__MultiPlayer points at the
		// prefab's own RectTransform.
		var multi = Engine.Path("Canvas/PANEL_WORLDMAP/PANEL_MULTI").AddComponent<BestHTTP.WebSocket.Script__Multi>();
		multi.PF_MULTI_PLAYER = Engine.Prefab("PF_MULTI_PLAYER");
		multi.PF_MULTI_PLAYER.AddComponent<Script__MultiPlayer>().rectItem = (RectTransform)multi.PF_MULTI_PLAYER.transform;
		// A PointerDown entry on the map forwards presses to multi.touchMove. Commands.Click fires
		// it through the EventTrigger.
		var touch = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
		touch.callback.AddListener(multi.touchMove);
		map.AddComponent<EventTrigger>().triggers.Add(touch);

		// 게임매니저와 그 위의 스크립트. 프리팹 칸은 빈 프리팹으로 채우고 필요한 것만 꾸민다.
		GameObject manager = new GameObject("GameManager");
		// Stays inactive until the SetActive(true) at the end, so the scripts on it are enabled
		// only after the setup below.
		manager.SetActive(false);
		var gm = manager.AddComponent<Script__GameManager>();
		manager.AddComponent<Script__Battle>();
		manager.AddComponent<Script__Fading>();
		manager.AddComponent<BestHTTP.WebSocket.Script__Websocket>();
		Engine.Path("ADS").AddComponent<Script__AdmobManager>();
		// Every public GameObject field that is still null and starts with objPrefab or PF_ gets
		// an empty prefab of the same name, so the lines below can decorate it.
		foreach (FieldInfo f in typeof(Script__GameManager).GetFields())
			if (f.FieldType == typeof(GameObject) && f.GetValue(gm) == null && (f.Name.StartsWith("objPrefab") || f.Name.StartsWith("PF_")))
				f.SetValue(gm, Engine.Prefab(f.Name));
		// These list row prefabs all share the USER_LIST_ITEM tag.
		foreach (GameObject row in new[] { gm.PF_LEAGUE_TEAM_ITEM, gm.PF_LEAGUE_VS_ITEM, gm.PF_MISSION_ITEM, gm.PF_MYCITY_LIST_ITEM,
			gm.objPrefabPostBoxListItem, gm.objPrefabAttackListItem, gm.objPrefabUserItem, gm.objPrefabCityItem })
			row.tag = "USER_LIST_ITEM";
		gm.objPrefabItemFlightList.tag = "MENU_FLIGHT";
		gm.objPrefabItemFlightList.AddComponent<Script__FlightMenu>();
		gm.objPrefabButtonNation.tag = "NATION";
		gm.PF_MYWEAPON_ITEM.tag = "USER_WEAPON";
		gm.PF_MYWEAPON_ITEM.AddComponent<Script__WeaponDetailInfo>();
		gm.objPrefabItemUpgrade.tag = "ITEM";
		// Wires the upgrade item's progress bar, auto-press bar, button and texts. The button's
		// Script__PressDown shares the same auto-press bar.
		var item = gm.objPrefabItemUpgrade.AddComponent<Script__UgradeItem>();
		item.fillUpgradeProgress = Child(gm.objPrefabItemUpgrade, "FILL_PROGRESS").AddComponent<EnergyBar>();
		item.fillAutoPress = Child(gm.objPrefabItemUpgrade, "FILL_AUTO_PRESS").AddComponent<EnergyBar>();
		item.objButton = Child(gm.objPrefabItemUpgrade, "BUTTON");
		item.objButton.AddComponent<Script__PressDown>().fillAutoPress = item.fillAutoPress;
		item.objImageCoin = Child(gm.objPrefabItemUpgrade, "IMG_COIN");
		item.objButtonText = Child(gm.objPrefabItemUpgrade, "TEXT_PRICE");
		item.textPrice = item.objButtonText.AddComponent<Text>();
		item.textDescription = Child(gm.objPrefabItemUpgrade, "TEXT_DESCRIPTION").AddComponent<Text>();
		item.textLevel = Child(gm.objPrefabItemUpgrade, "TEXT_LEVEL").AddComponent<Text>();
		item.textValue = Child(gm.objPrefabItemUpgrade, "TEXT_VALUE").AddComponent<Text>();
		foreach (GameObject sound in new[] { gm.objPrefabSoundMenuClick, gm.objPrefabSoundCoin })
		{
			sound.AddComponent<Script__Sound>();
			// Each sound prefab's AudioSource gets a clip half a second long.
			sound.GetComponent<AudioSource>().clip = new AudioClip { length = 0.5f };
		}
		// Creates ten active enemy ship prefabs, ENEMY_SHIP0 to ENEMY_SHIP9, at (150, -20). Each
		// has an ENEMY hit box of side 40 and a FIRE_POINT 30 units to its left.
		gm.objPrefabEnemyShip = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			gm.objPrefabEnemyShip[i] = Unit(Engine.Prefab("ENEMY_SHIP" + i), "ENEMY", new Vector3(150, -20, 0), 40, true);
			Child(gm.objPrefabEnemyShip[i], "FIRE_POINT").transform.localPosition = new Vector3(-30, 0, 0);
		}
		gm.objPrefabMissile.AddComponent<Rigidbody>();
		gm.objPrefabMissile.AddComponent<BoxCollider>().size = Vector3.one * 2;
		gm.objPrefabMissile.AddComponent<AudioSource>();
		// The homing Rigidbody is the one added just above on the same missile prefab.
		gm.objPrefabMissile.AddComponent<Script__Missile>().homingMissile = gm.objPrefabMissile.GetComponent<Rigidbody>();
		// One slot for each of the seven entries of Flights.
		gm.sprFlight = new Sprite[7];
		// The pool holds the missile prefab and a TEXT prefab carrying a Text component.
		var pool = manager.AddComponent<Script__ObjectPool>();
		pool.pooledObject1 = gm.objPrefabMissile;
		pool.pooledObject2 = Engine.Prefab("TEXT");
		pool.pooledObject2.AddComponent<Text>();
		manager.SetActive(true);
	}

	static void EndScene()
	{
		// The end scene is only a canvas by path and an ENDING object with fading and the ending
		// script, whose text prefab gets a Text.
		Engine.Path("PF_CANVAS_END");
		GameObject ending = new GameObject("ENDING");
		ending.AddComponent<Script__Fading>();
		ending.AddComponent<Script__Ending>().objPrefabEndingText = Engine.Prefab("PF_ENDING_TEXT");
		ending.GetComponent<Script__Ending>().objPrefabEndingText.AddComponent<Text>();
	}

	// 스크립트가 달린 유닛과, 태그가 달린 충돌체 자식 (HIT)
	static GameObject Unit(GameObject unit, string hitTag, Vector3 position, float size, bool active)
	{
		// Sets the active state, adds Script__ObjectControl and places the unit. Only an ALLIANCE
		// hit tag also tags the unit itself. The HIT child takes the hit tag, or ENEMY when it is
		// null, plus a box collider of the given size.
		unit.SetActive(active);
		unit.AddComponent<Script__ObjectControl>();
		unit.transform.localPosition = position;
		if (hitTag == "ALLIANCE") unit.tag = hitTag;
		GameObject hit = Child(unit, "HIT");
		hit.tag = hitTag ?? "ENEMY";
		hit.AddComponent<BoxCollider>().size = Vector3.one * size;
		return unit;
	}

	/// <summary>
	/// Looks up a direct child by name and returns its GameObject.
	/// </summary>
	static GameObject Child(GameObject parent, string name) { return parent.transform.FindChild(name).gameObject; }
}
