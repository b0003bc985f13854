/*
 * Checks the world map's my-page tabs, weapon research, the league and research missions against
 * the local test server after World.Registered. World.Server.Clock moves server time forward, so
 * matches and research finish without waiting. A World.Start mid-test replaces the server and
 * drops the session, so login errors can be checked. Popup reads the shared message popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 월드맵 3: 마이페이지 (내 도시, 공격기록, 미사일, 우편함), 전략무기와 연구, 리그, 미션
public class MyPageTests : IDisposable
{
	const string Missile = "PANEL_TAP_MISSILE/Panel/";

	public void Dispose() { World.Stop(); }

	static string Popup() { return Play.Text("PANEL_POPUP_MESSAGE/PANEL_POPUP_TEXT/Text"); }

	[Fact]
	public void MyCitiesListTheAttackLogCollectAndGiveUp()
	{
		World.Registered();
		string battle = "Canvas/PANEL_WORLDMAP/PANEL_VIRTUAL_BATTLE/";
		// Takes city 101 with 8 F14s, then another team bombs it through the server API so the
		// attack log has an entry.
		Play.Do("call callGetConquerListByNation 1", "wait 0.1", "click PANEL_CITY/PANEL_USER_DETAIL/DETAIL_HOME/Button",
			"type " + battle + "PANEL_AWAY/F14/INPUT_COUNT 8", "click " + battle + "BUTTON_BATTLE_START", "wait 20");
		string other = World.Other("습격대");
		Assert.Equal(0, (int)World.Post("setCityAttackByWeapon", "{\"encryption_user_no\":\"" + other + "\",\"code_list_no\":\"101\",\"weapon_group_code\":\"SW\",\"weapon_code\":\"1\"}")["rtn_code"]);
		Play.Do("call callGetMypage TAP_MYCITY", "wait 0.1");
		Assert.True(Play.Active("PANEL_MYPAGE/PANEL_TAP_MYCITY"));
		Assert.StartsWith("1 / ", Play.Text("PANEL_TAP_MYCITY/TEXT_CONQUER_COUNT_LABEL"));
		// Row names are set at runtime, so the first row's path is built from its actual name.
		string row = "LIST_ITEM_MYCITY/" + Engine.Path("LIST_ITEM_MYCITY").transform.GetChild(0).name + "/";
		Assert.Equal("동해항", Play.Text(row + "TEXT_CITY_NAME"));
		Play.Do("click LIST_ITEM_ATTACKLIST/PF_ATTACK_LIST_ITEM_0/Button");
		Assert.Contains("습격대", Popup());
		Play.Do("click " + row + "BTN_COIN", "wait 0.1");
		Assert.Contains("코인수거 완료!", Popup());
		Play.Do("click " + row + "BTN_GIVEUP", "wait 0.2");
		Assert.Contains("점령지 포기 완료", Popup());
		Assert.StartsWith("0 / ", Play.Text("PANEL_TAP_MYCITY/TEXT_CONQUER_COUNT_LABEL"));
	}

	[Fact]
	public void MissilesStepThroughAndUpgradeWithIronAndCoins()
	{
		World.Registered();
		Play.Do("call callGetMypage TAP_MISSILE", "wait 0.1");
		Assert.Equal("F14 단거리 미사일", Play.Text(Missile + "TEXT_NAME"));
		Assert.Equal("BUY", Play.Text(Missile + "BUTTON_UPGRADE/Text"));
		Assert.False(Play.Active(Missile + "IMG_LARROW"));
		Play.Do("click " + Missile + "IMG_RARROW");
		Assert.Equal("F16 중거리 미사일", Play.Text(Missile + "TEXT_NAME"));
		Play.Do("click " + Missile + "IMG_LARROW");
		double coins = Play.GM.fCoin;
		// The first F14 missile costs 100 iron (1,000 → 900) and 3,000 coins, with the range
		// allowing for coins earned meanwhile; the button then offers level 2.
		Play.Do("click " + Missile + "BUTTON_UPGRADE", "wait 0.1");
		Assert.Equal("900", Play.GM.voUserInfo.iron);
		Assert.Equal("1", Play.GM.voUserInfo.F14mi_lvl);
		Assert.InRange(coins - Play.GM.fCoin, 2990, 3000);
		Assert.Equal("UPGRADE → LV.2", Play.Text(Missile + "BUTTON_UPGRADE/Text"));
		// A fresh server has no session, so the call shows the login error and the 6 loaded
		// missiles stay.
		World.Start();
		Assert.Contains("» 로그인 정보가 없습니다. 다시 접속해 주세요.", Play.Do("call callGetMissileList", "wait 0.1"));
		Assert.Equal(6, Play.GM.voUserInfo.listMissileCommonCode.Count);
	}

	[Fact]
	public void UpgradesAndResearchAreRefusedWithTheirMessages()
	{
		World.Registered();
		Play.Do("call callGetMypage TAP_MISSILE", "wait 0.1");
		// Five steps right reach a missile that 1,000 iron cannot pay for; at 10 coins the coin
		// check refuses, and F22mi_lvl may still be null.
		for (int i = 0; i < 5; i++) Play.Do("click " + Missile + "IMG_RARROW");
		Assert.Contains("» 철이 부족합니다.", Play.Do("click " + Missile + "BUTTON_UPGRADE", "wait 0.1"));
		Play.GM.fCoin = 10;
		Assert.Contains("» 코인이 부족합니다.", Play.Do("click " + Missile + "BUTTON_UPGRADE"));
		Assert.Equal("0", Play.GM.voUserInfo.F22mi_lvl ?? "0");
		Play.Do("call callGetWeaponInfo", "wait 0.1", "click WEAPON_S");
		// S-grade research is refused for iron too, and no draw animation starts.
		Assert.Contains("» 철이 부족합니다.", Play.Do("click PANEL_BUY_POPUP/IMG_BUTTON_2", "wait 0.1"));
		Assert.False(Play.Active("PANEL_WEAPON/PANEL_GOTCHYA_ANIMATION"));
	}

	[Fact]
	public void ThePostBoxListsThePosts()
	{
		World.Registered();
		Play.Do("call callGetMypage TAP_POSTBOX", "wait 0.1");
		Assert.True(Play.Active("PANEL_MYPAGE/PANEL_TAP_POSTBOX"));
		Transform row = Engine.Path("PANEL_TAP_POSTBOX/SCROLL_ITEM_POSTBOX/LIST_ITEM_POSTBOX").transform.GetChild(0);
		Assert.Equal("사령부", row.FindChild("TEXT_SENDER").GetComponent<Text>().text);
		Assert.Equal("가입 환영", row.FindChild("TEXT_TYPE").GetComponent<Text>().text);
	}

	[Fact]
	public void WeaponsShowTheirReloadAndResearchBuysAWeapon()
	{
		World.Registered();
		Play.Do("call callGetWeaponInfo", "wait 0.1");
		Assert.Equal("사용", Play.Text("LIST_ITEM_MYWEAPON/SW_1/Button/Text"));
		Assert.Equal("C급 연구", Play.Text("WEAPON_C/TXT_GRADE_LABEL"));
		Play.Do("click WEAPON_C");
		Assert.True(Play.Active("PANEL_WEAPON/PANEL_BUY_POPUP"));
		Assert.Equal("300", Play.Text("PANEL_BUY_POPUP/TEXT_REWARD_IRON"));
		// C-grade research takes 300 iron (1,000 → 700) and gives 10 exp; the draw ends within 9
		// seconds, and the weapon joins the list.
		Play.Do("click PANEL_BUY_POPUP/IMG_BUTTON_2", "wait 0.1");
		Assert.Equal("700", Play.Text("WORLD_DISPLAY/TEXT_IRON"));
		Assert.Equal("10", Play.Text("WORLD_DISPLAY/TEXT_EXP"));
		Play.Do("wait 9");
		Assert.Equal("100", Play.Text("PANEL_GOTCHYA_ANIMATION/TXT_COUNT"));
		Assert.True(Play.Active("PANEL_GOTCHYA_ANIMATION/GOTCHYA_WEAPON"));
		string weapon = Play.Text("PANEL_GOTCHYA_ANIMATION/GOTCHYA_WEAPON/TXT_NAME");
		Play.Do("call selfClose PANEL_GOTCHYA_ANIMATION", "wait 0.1");
		Assert.Contains(weapon, Play.Texts("LIST_ITEM_MYWEAPON"));
	}

	[Fact]
	public void TheLeagueShowsTheTableCountsDownAndPaysAPlayedMatch()
	{
		World.Registered();
		Play.Do("call callGetLeagueInfo", "wait 0.1");
		// The player's row is colored yellow, and match 1's button stays hidden until its time
		// passes.
		Assert.Equal(new Color(255, 255, 0, 255), Engine.Path("PANEL_TEAM_LIST/MYTEAM_10001/TEXT_TEAM_NAME").GetComponent<Text>().color);
		Assert.StartsWith("다음경기 ", Play.Text("PANEL_TEAM_LIST/TEXT_NEXT_VS_TIME"));
		Assert.False(Play.Active("LIST_ITEM_VS/VS_NO_1/Button"));
		DateTime later = DateTime.Now.AddSeconds(301);
		// Moving server time 301 seconds ahead makes match 1 played.
		World.Server.Clock = () => later;
		Play.Do("call callGetLeagueInfo", "wait 0.1", "click LIST_ITEM_VS/VS_NO_1/Button", "wait 0.1");
		Assert.True(Play.Active("PANEL_WORLDMAP/PANEL_LEAGUE_RESULT"));
		Assert.Equal("VS 1 회차 결과", Play.Text("PANEL_LEAGUE_RESULT/TEXT_VS_LABEL"));
		Assert.Contains(Play.Text("PANEL_LEAGUE_RESULT/PANEL_AWAY/LEVEL/TEXT_RESULT"), new[] { "WIN", "LOSE", "DRAW" });
		string result = Play.Text("LIST_ITEM_VS/VS_NO_1/Button/Text");
		Play.Do("wait 1.5");
		if (result != "패배") Assert.Contains("철 획득!", Popup());
		// Iron: 1,000 after defeat, 1,300 after a win, 1,150 otherwise.
		Assert.Equal(result == "패배" ? "1,000" : result == "승리" ? "1,300" : "1,150", Play.Text("WORLD_DISPLAY/TEXT_IRON"));
		// 서버가 다시 떠서 로그인이 없으면 오류만 보이고 줄은 그대로
		World.Start();
		// Without a session the row keeps its result, and no VS_NO_0 row appears.
		Assert.Contains("» 로그인 정보가 없습니다. 다시 접속해 주세요.", Play.Do("click LIST_ITEM_VS/VS_NO_1/Button", "wait 0.1"));
		Assert.Equal(result, Play.Text("LIST_ITEM_VS/VS_NO_1/Button/Text"));
		Assert.DoesNotContain(Engine.SceneObjects(), go => go.name == "VS_NO_0");
	}

	[Fact]
	public void AResearchMissionStartsCountsDownAndIsClaimed()
	{
		World.Registered();
		Play.Do("call callGetMissionList", "wait 0.1");
		Assert.True(Play.Active("PANEL_MISSION/PANEL_MISSION_DETAIL"));
		Assert.Equal("군함 레벨 10 달성", Play.Text("PANEL_MISSION_DETAIL/TEXT_MISSION_NAME"));
		Play.Do("click LIST_ITEM_MISSION/MISSION4_1/Button", "wait 0.1");
		Assert.Equal("연구시작", Play.Text("PANEL_MISSION_DETAIL/Button/Text"));
		Play.Do("click PANEL_MISSION_DETAIL/Button", "wait 5");
		Assert.Equal("진행중", Play.Text("LIST_ITEM_MISSION/MISSION4_1/Button/Text"));
		// Research started 5 seconds ago shows 55 or 56 seconds left, and 57 seconds later reads
		// complete.
		Assert.Matches("^5[56]초$", Play.Text("PANEL_MISSION_DETAIL/TEXT_PROGRESS"));
		Play.Do("wait 57");
		Assert.Equal("연구완료", Play.Text("PANEL_MISSION_DETAIL/TEXT_PROGRESS"));
		DateTime later = DateTime.Now.AddSeconds(61);
		// Claimed with server time 61 seconds on, it pays 100 iron and at least 500 coins.
		World.Server.Clock = () => later;
		double coins = Play.GM.fCoin;
		Play.Do("click PANEL_MISSION_DETAIL/Button", "wait 0.1");
		Assert.Equal("미션완료", Play.Text("PANEL_MISSION_DETAIL/Button/Text"));
		Assert.Equal("1,100", Play.Text("WORLD_DISPLAY/TEXT_IRON"));
		Assert.True(Play.GM.fCoin - coins >= 500);
		Assert.Contains("100 철 획득!", Popup());
		// 철 없이 코인과 전술 포인트만 주는 연구
		Play.Do("click LIST_ITEM_MISSION/MISSION4_2/Button", "wait 0.1", "click PANEL_MISSION_DETAIL/Button", "wait 0.1");
		DateTime done = later.AddSeconds(601);
		// Claimed 601 server seconds later, it leaves iron at 1,100 and pays at least 100 coins
		// and 30 points.
		World.Server.Clock = () => done;
		coins = Play.GM.fCoin;
		Play.Do("click PANEL_MISSION_DETAIL/Button", "wait 0.1");
		Assert.Equal("1,100", Play.Text("WORLD_DISPLAY/TEXT_IRON"));
		Assert.True(Play.GM.fCoin - coins >= 100);
		Assert.Contains("30 전술 포인트  획득!", Popup());
	}
}
