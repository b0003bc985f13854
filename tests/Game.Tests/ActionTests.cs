/*
 * Drives the main scene through the player's own actions and checks what each one changes: tap
 * coins and the fever gauge, buying and auto-buying planes, upgrades, boosters, save and restore,
 * settings, language, formation sets, tips and the shop. Each test starts a fresh game with
 * Play.Start and sends scripted commands through Play.Do. It then reads results back from Play.GM,
 * objects found by Engine.Path, PlayerPrefs and the text Play.Do returns. Tests that check Korean
 * messages start through Sail.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 메인 씬 2: 플레이어의 조작 (터치, 전투기, 업그레이드, 부스터, 저장, 설정, 언어, 편성, 도움말, 상점)
public class ActionTests
{
	/// <summary>
	/// Path prefix of the plane rows in the purchase list; clicking a row's TEXT_PRICE buys that
	/// plane.
	/// </summary>
	const string Menu = "Canvas/Panel4/SCROLL_VIEW/LIST_FLIGHT/";

	/// <summary>
	/// Starts a fresh game with Korean chosen and the language popup closed, so messages come out
	/// in Korean and no open popup blocks boosters.
	/// </summary>
	static void Sail()
	{
		Play.Start();
		Play.Do("call language ko-KR", "call selfClose PANEL_LANGUAGE");
	}

	[Fact]
	public void TapsPayCoinsFillTheGaugeAndTheTwoHundredthStartsAFeverThatEnds()
	{
		Sail();
		double coins = Play.GM.fCoin;
		// The call and the screen tap together pay 120 to 125 coins and move the gauge to 0.01, so
		// the 198 calls below bring the count to 200.
		Play.Do("call touchDisplay2", "tap 0 -200");
		Assert.InRange(Play.GM.fCoin - coins, 120, 125);
		Assert.Equal(0.01f, Engine.Path("IMG_COIN").GetComponent<Image>().fillAmount, 3);
		for (int i = 0; i < 198; i++) Play.GM.touchDisplay2();
		Assert.True(Play.GM.isCoinFever);
		Play.Do("wait 2");
		Assert.True(Play.Active("PANEL_TOP/TEXT_COIN_FEVER_REMAIN"));
		coins = Play.GM.fCoin;
		Play.GM.touchDisplay2();
		// During fever one tap pays exactly 60 × nCoinFeverGrow; nothing runs between the two
		// reads, so equality holds.
		Assert.Equal(60.0 * Play.GM.nCoinFeverGrow, Play.GM.fCoin - coins);
		// Fever is still on 2 seconds in and over by 13, which hides its remaining-time label and
		// empties the gauge.
		Play.Do("wait 11");
		Assert.False(Play.GM.isCoinFever);
		Assert.False(Play.Active("PANEL_TOP/TEXT_COIN_FEVER_REMAIN"));
		Assert.Equal(0f, Engine.Path("IMG_COIN").GetComponent<Image>().fillAmount);
	}

	[Fact]
	public void TheFlightMenuListsEveryPlaneAndBuysOne()
	{
		Sail();
		Play.Do("call eventClick BUTTON_FLIGHT_MENU");
		Assert.True(Play.Active("Canvas/Panel4"));
		// At level 1 the F16 row shows its level requirement instead of a price.
		Assert.Equal("레벨 10 이상", Play.Text(Menu + "MENU_F16/TEXT_PRICE"));
		Assert.Equal("1,500", Play.Text(Menu + "MENU_F14/TEXT_PRICE"));
		double coins = Play.GM.fCoin;
		Assert.Contains("» F14 구매 완료!", Play.Do("click " + Menu + "MENU_F14/TEXT_PRICE"));
		// The price is 1,500, and the range allows for coins that sailing earns during the click;
		// the new F14 joins the owned one and fills capacity 2.
		Assert.InRange(coins - Play.GM.fCoin, 1400, 1500);
		Assert.Equal(2, Engine.Path("ALLIANCE_PLANE/F14").GetComponent<Script__ObjectControl>().count);
		Assert.Equal("2 / 2", Play.Text("TEXT_CAPACITY_VALUE"));
	}

	[Fact]
	public void BuyingIsRefusedBelowTheLevelWithoutCoinsAndAtFullCapacity()
	{
		Sail();
		Play.Do("call eventClick BUTTON_FLIGHT_MENU");
		Assert.Contains("» 레벨 10 이상부터 구매할 수 있습니다.", Play.Do("click " + Menu + "MENU_F16/TEXT_PRICE"));
		Play.GM.fCoin = 100;
		Assert.Contains("» 코인이 부족합니다.", Play.Do("click " + Menu + "MENU_F14/TEXT_PRICE"));
		Play.GM.fCoin = 1000000;
		Play.Do("click " + Menu + "MENU_F14/TEXT_PRICE");
		// The first click buys, which fills capacity, so the second is refused and the count stays
		// 2.
		Assert.Contains("» 전투기 수용량이 가득 찼습니다.", Play.Do("click " + Menu + "MENU_F14/TEXT_PRICE"));
		Assert.Equal(2, Engine.Path("ALLIANCE_PLANE/F14").GetComponent<Script__ObjectControl>().count);
	}

	[Fact]
	public void AutoBuyReplacesALostPlane()
	{
		Sail();
		Play.Do("call eventClick BUTTON_FLIGHT_MENU", "toggle " + Menu + "MENU_F14/TOGGLE_AUTO_BUY on");
		var f14 = Engine.Path("ALLIANCE_PLANE/F14").GetComponent<Script__ObjectControl>();
		double coins = Play.GM.fCoin;
		// 800 damage destroys the F14; with auto-buy on it is bought again at once for 1,500, and
		// the flag is saved as JSON under the plane's name.
		f14.damage(800, f14.gameObject);
		Assert.True(f14.count > 0);
		Assert.InRange(coins - Play.GM.fCoin, 1499, 1500);
		Assert.Contains("\"isAutoCreate\":true", PlayerPrefs.GetString("F14"));
	}

	[Fact]
	public void UpgradeRowsRaiseTheLevelByClickAndByHoldingThePress()
	{
		Sail();
		Play.Do("call upgradeMenu SHIP1");
		Assert.True(Play.Active("Canvas/PANEL_UPGRDE"));
		string row = "LIST_UPGRADE/ItemUpgrade1/";
		double coins = Play.GM.fCoin;
		Assert.Equal("10,000", Play.Text(row + "TEXT_PRICE"));
		Play.Do("click " + row + "TEXT_PRICE");
		var ship = Engine.Path("BATTLE_SHIP/SHIP1").GetComponent<Script__ObjectControl>();
		// Level 1 to 2 costs 10,000 and adds 30 damage, shown as 505 with a yellow +30.
		Assert.Equal(2, ship.hashUpgradeList["damage_level"]);
		Assert.Equal(30, ship.hashUpgradeList["damage_value"]);
		Assert.InRange(coins - Play.GM.fCoin, 9998, 10000);
		Assert.StartsWith("LV2 ", Play.Text(row + "TEXT_LEVEL"));
		Assert.Equal("505<color='yellow'>+30</color>", Play.Text("Canvas/PANEL_LEVEL_DISPLAY/PANEL_ALLIENCE/TEXT_DAMAGE_VALUE"));
		// Holding the button for 1.2 seconds must raise the level more than once, past 3.
		Play.Do("click " + row + "BUTTON 1.2");
		Assert.True(ship.hashUpgradeList["damage_level"] > 3);
	}

	[Fact]
	public void UpgradesAreRefusedWithoutCoinsAndShowTheMaximumLevel()
	{
		Sail();
		var ship = Engine.Path("BATTLE_SHIP/SHIP1").GetComponent<Script__ObjectControl>();
		// With auto_level at 19 the third row shows the red maximum-level label instead of a
		// price.
		ship.hashUpgradeList["auto_level"] = 19;
		Play.Do("call upgradeMenu SHIP1");
		Assert.Equal("<color='red'>최대레벨</color>", Play.Text("LIST_UPGRADE/ItemUpgrade3/TEXT_PRICE"));
		Play.GM.fCoin = 0;
		Assert.Contains("» 코인이 부족합니다.", Play.Do("click LIST_UPGRADE/ItemUpgrade1/TEXT_PRICE"));
		Assert.Equal(1, ship.hashUpgradeList["damage_level"]);
	}

	[Fact]
	public void ABoosterRaisesTheKnotsCountsDownFromThirtyAndAutoBoosterRestartsIt()
	{
		Sail();
		Play.Do("toggle TOGGLE_AUTO_BOOSTER on", "call eventClick BOOSTER");
		// One booster lifts speed from 11 to 16.5 knots and spends one of 15; after 3 seconds it
		// shows 28 seconds left.
		Assert.Equal(16.5f, Play.GM.fKnotCurrent);
		Assert.Equal(14, Play.GM.nBoosterCount);
		Play.Do("wait 3");
		Assert.Equal("28", Play.Text("PANEL_TOP/TEXT_BOOSTER_REMAIN"));
		// Zeroing the time count ends the booster on the next second, and the auto toggle starts
		// another at once, spending a second booster.
		Play.GM.nBoosterTimeCount = 0;
		Play.Do("wait 1");
		Assert.Equal(13, Play.GM.nBoosterCount);
		Assert.True(Play.GM.isBooster);
		Play.Do("toggle TOGGLE_AUTO_BOOSTER off", "call boosterCancel BOOSTER");
		Assert.False(Play.Active("PANEL_TOP/TEXT_BOOSTER_REMAIN"));
		Assert.Equal(11f, Play.GM.fKnotCurrent);
	}

	[Fact]
	public void BoostersAreRefusedWhileOneRunsInAPopupWithNoneLeftAndInBattle()
	{
		Sail();
		// The refusals come in turn: none left, a super booster running, a popup open, and battle;
		// none spends a booster, so 15 remain.
		Assert.Contains("» 남은 부스터가 없습니다.", Play.Do("call eventClick RECOVERY_BOOSTER"));
		Play.Do("call eventClick SUPER_BOOSTER");
		Assert.Contains("» 이미 부스터를 사용 중입니다.", Play.Do("call eventClick BOOSTER"));
		Play.Do("call boosterCancel SUPER_BOOSTER", "call eventClick BUTTON_TUTORIAL");
		Assert.Contains("» 팝업이 열려 있을 때는 사용할 수 없습니다.", Play.Do("call eventClick BOOSTER"));
		Play.Do("call eventClick BUTTON_TUTORIAL_CLOSE");
		Play.GM.isBattle = true;
		Assert.Contains("» 전투 중에는 사용할 수 없습니다.", Play.Do("call eventClick BOOSTER"));
		Assert.Equal(15, Play.GM.nBoosterCount);
	}

	[Fact]
	public void TheSaveIsRestoredOnTheNextStartWithoutFirstRunGrants()
	{
		Sail();
		// Buys an F14, upgrades SHIP1 and uses a booster, then restarts from the same PlayerPrefs.
		Play.Do("call eventClick BUTTON_FLIGHT_MENU", "click " + Menu + "MENU_F14/TEXT_PRICE", "call eventClick BUTTON_FLIGHT_MENU",
			"call upgradeMenu SHIP1", "click LIST_UPGRADE/ItemUpgrade1/TEXT_PRICE", "call eventClick BUTTON_UPGRADE_CLOSE",
			"call eventClick BOOSTER", "wait 10");
		double coins = Play.GM.fCoin;
		float km = Play.GM.fKm;
		// The restart must skip the language popup and first-run grants; coins and km may trail
		// the last reading by up to 100 and 0.2 but never exceed it.
		Play.Start(Play.Prefs);
		Assert.False(Play.Active("Canvas/PANEL_POPUP/PANEL_LANGUAGE"));
		Assert.InRange(Play.GM.fCoin, coins - 100, coins);
		Assert.InRange(Play.GM.fKm, km - 0.2f, km);
		Assert.Equal(14, Play.GM.nBoosterCount);
		Assert.Equal(2, Engine.Path("ALLIANCE_PLANE/F14").GetComponent<Script__ObjectControl>().count);
		Assert.Equal(2, Engine.Path("BATTLE_SHIP/SHIP1").GetComponent<Script__ObjectControl>().hashUpgradeList["damage_level"]);
	}

	[Fact]
	public void SettingsPauseMuteRestartWithANewFrameRateAndExit()
	{
		Sail();
		// Opening settings pauses sailing, so km stays still for 3 seconds.
		Play.Do("call eventClick BUTTON_SETTING");
		float km = Play.GM.fKm;
		Play.Do("wait 3");
		Assert.Equal(km, Play.GM.fKm);
		Play.Do("toggle PANEL_SETTING/TOGGLE_SOUND on", "call mute true");
		Assert.Equal(1, PlayerPrefs.GetInt("TOGGLE_SOUND"));
		Assert.True(AudioListener.pause);
		// After the frame restart the rate is 30, and the input and sound toggle still show the
		// chosen values.
		Play.Do("type INPUT_FRAME 30", "call eventClick BUTTON_FRAME_RESTART", "wait 2");
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal("30", Engine.Path("PANEL_POPUP/PANEL_SETTING/INPUT_FRAME").GetComponent<InputField>().text);
		Assert.True(Engine.Path("PANEL_POPUP/PANEL_SETTING/TOGGLE_SOUND").GetComponent<Toggle>().isOn);
		// Escape opens the exit panel with timeScale 0; closing it restores 1.
		Play.Do("wait 1", "key Escape");
		Assert.True(Play.Active("PANEL_POPUP/PANEL_EXIT"));
		Assert.Equal(0f, Time.timeScale);
		Play.Do("call eventClick BUTTON_EXIT_CLOSE");
		Assert.False(Play.Active("PANEL_POPUP/PANEL_EXIT"));
		Assert.Equal(1f, Time.timeScale);
		Play.Do("call eventClick BUTTON_EXIT");
		Assert.True(Application.quitRequested);
		// AudioListener.pause is static and outlives the test, so it is cleared here.
		AudioListener.pause = false;
	}

	[Fact]
	public void TheChosenLanguageRelabelsTheScreenAndIsKept()
	{
		// Started without Sail, so the first-run language popup is still open.
		Play.Start();
		Assert.True(Play.Active("Canvas/PANEL_POPUP/PANEL_LANGUAGE"));
		Play.Do("call language en");
		Assert.Equal("Booster", Play.Text("TEXT_BOOSTER"));
		Assert.True(Play.Active("PANEL_LANGUAGE/en/Image"));
		Assert.False(Play.Active("PANEL_LANGUAGE/ko-KR/Image"));
		Play.Start(Play.Prefs);
		Assert.Equal("Booster", Play.Text("TEXT_BOOSTER"));
	}

	[Fact]
	public void FormationSetsSaveAndLoadTheAwayCounts()
	{
		Sail();
		// Opens the world map's virtual battle panel directly, without a server, to reach the
		// formation inputs.
		Engine.Path("Canvas/PANEL_WORLDMAP").SetActive(true);
		Engine.Path("Canvas/PANEL_WORLDMAP/PANEL_VIRTUAL_BATTLE").SetActive(true);
		string away = "PANEL_VIRTUAL_BATTLE/PANEL_AWAY/";
		Play.Do("type " + away + "F14/INPUT_COUNT 3", "call eventClick SET1");
		Assert.True(Play.Active("PANEL_SET_POPUP"));
		Assert.False(Play.Active("PANEL_SET_POPUP/IMG_BUTTON_3"));
		// Button 2 saves the count 3; after clearing to 0, SET1 offers that slot for loading,
		// which brings 3 back.
		Play.Do("click PANEL_SET_POPUP/IMG_BUTTON_2", "type " + away + "F14/INPUT_COUNT 0", "call eventClick SET1");
		Assert.Equal("불러오기", Play.Text("PANEL_SET_POPUP/IMG_BUTTON_2/Text"));
		Play.Do("click PANEL_SET_POPUP/IMG_BUTTON_2");
		Assert.Equal("3", Engine.Path(away + "F14/INPUT_COUNT").GetComponent<InputField>().text);
	}

	[Fact]
	public void TipsRotateAndTheTutorialGuideAndHelpPopupsOpenAndClose()
	{
		Sail();
		Play.Do("wait 1");
		string tip = Play.Text("CanvasBack/TEXT_NOTICE");
		Play.Do("wait 5");
		Assert.NotEqual(tip, Play.Text("CanvasBack/TEXT_NOTICE"));
		// Two tutorial calls step to the second page and hide the first.
		Play.Do("call tutorial", "call tutorial");
		Assert.True(Play.Active("PANEL_TUTORIAL/TUTORIAL2"));
		Assert.False(Play.Active("PANEL_TUTORIAL/TUTORIAL1"));
		Assert.Equal("군함은 자동으로 항해하며 매초 코인을 모읍니다.", Play.Text("TEXT_TUTORIAL2"));
		Play.Do("call guid");
		Assert.True(Play.Active("PANEL_POPUP/PANEL_GUIDE"));
		Play.Do("call eventClick PANEL_GUIDE_CLOSE", "call onClickHelp Canvas/PANEL_HELP/HELP1");
		Assert.False(Play.Active("PANEL_POPUP/PANEL_GUIDE"));
		Assert.False(Play.Active("Canvas/PANEL_HELP/HELP1"));
	}

	[Fact]
	public void TheShopRefusesWhatIsOwnedAndTheStoreAnswersUnpaid()
	{
		Sail();
		var logs = new System.Collections.Generic.List<string>();
		// Store, ad and link results are checked through captured log messages.
		Application.LogCallback log = (m, s, t) => logs.Add(m);
		// Removed in finally so the handler stops collecting once the test ends.
		Application.logMessageReceived += log;
		try
		{
			Play.Do("call item");
			Assert.Equal("코인 180,000개 받기", Play.Text("PANEL_ITEM/ITEM2/Text"));
			// autoAttack "1" marks the item as owned, so buying it again is refused.
			Play.GM.autoAttack = "1";
			Assert.Contains("» 이미 구매하신 아이템 입니다.", Play.Do("call shop autoattack"));
			// The unpaid level5 purchase must leave nJumpLevel at 1.
			Play.Do("call shop level5", "wait 0.1", "call adPopUp", "call showAdmob", "call goLink");
			Assert.Contains("InAppBuyItem level5 : not paid", logs);
			Assert.Equal(1, Play.GM.nJumpLevel);
			Assert.True(Play.Active("PANEL_POPUP/PANEL_ADS"));
			Assert.Contains(logs, m => m.StartsWith("Interstitial ad"));
			Assert.Contains(logs, m => m.StartsWith("OpenURL market://details?id="));
		}
		finally { Application.logMessageReceived -= log; }
	}
}
