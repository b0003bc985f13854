/*
 * Checks world-map fights against other teams on the local test server: challenges, the paged
 * other-players list, and conquering cities through the virtual battle panel. Each test runs on a
 * team registered by World.Registered, and Dispose stops the server after every test. Challenge
 * opens the first target's battle panel, sets the attacking F14 count and checks the fee.
 */
using System;
using UnityEngine;
using Xunit;

// 월드맵 2: 도전, 다른 플레이어 목록, 세계점령 (가상전투 Script__Battle)
public class ConquestTests : IDisposable
{
	/// <summary>
	/// Path prefix of the virtual battle panel; AWAY holds the player's attackers and their fee,
	/// HOME the defenders.
	/// </summary>
	const string Battle = "Canvas/PANEL_WORLDMAP/PANEL_VIRTUAL_BATTLE/";

	public void Dispose() { World.Stop(); }

	static void Challenge(int f14)
	{
		World.Registered();
		// The list holds 8 teams, and the first target defends with 4 F14s.
		Assert.Equal(8, Engine.Path("PANEL_WORLDMAP/PANEL_CHALLENGE/PANEL_USER_LIST").transform.childCount);
		Assert.Equal("바다늑대", Play.Text("PANEL_CHALLENGE/PANEL_USER_DETAIL/DETAIL_HOME/TEXT_TEAM_NAME"));
		Play.Do("click PANEL_CHALLENGE/PANEL_USER_DETAIL/DETAIL_HOME/Button");
		Assert.True(Play.Active(Battle));
		Assert.Equal("4", Engine.Path(Battle + "PANEL_HOME/F14/INPUT_COUNT").GetComponent<UnityEngine.UI.InputField>().text);
		Play.Do("type " + Battle + "PANEL_AWAY/F14/INPUT_COUNT " + f14);
		// 대수 × 코인성장 60 × F14 비율 5
		Assert.Equal((f14 * 300).ToString("N0"), Play.Text(Battle + "PANEL_AWAY/TEXT_COST_VALUE"));
	}

	[Fact]
	public void AWonChallengeIsPaidForFoughtAndRewardedWithIronAndCoins()
	{
		// 8 F14s cost 8 × 300 = 2,400; at 100 coins the start is refused, and once paid the range
		// allows for coins earned during the second waited.
		Challenge(8);
		double coins = Play.GM.fCoin;
		Play.GM.fCoin = 100;
		Assert.Contains("» 코인이 부족합니다.", Play.Do("click " + Battle + "BUTTON_BATTLE_START"));
		Play.GM.fCoin = coins;
		Play.Do("click " + Battle + "BUTTON_BATTLE_START", "wait 1");
		Assert.True(Engine.Path("GameManager").GetComponent<Script__Battle>().isBattle);
		Assert.InRange(coins - Play.GM.fCoin, 2300, 2400);
		Play.Do("wait 30");
		Assert.False(Play.Active(Battle));
		// Winning closes the panel within 30 seconds and adds 34 iron to the starting 1,000.
		Assert.Equal("1,034", Play.Text("WORLD_DISPLAY/TEXT_IRON"));
		Assert.StartsWith("<color='yellow'>34 철 획득!", Play.Text("PANEL_POPUP_MESSAGE/PANEL_POPUP_TEXT/Text"));
	}

	[Fact]
	public void ALostChallengeClosesTheBattleWithoutReward()
	{
		Challenge(1);
		Play.Do("click " + Battle + "BUTTON_BATTLE_START", "wait 5");
		// One F14 against four loses energy within 5 seconds, and the battle ends by 13 seconds
		// without iron.
		Assert.True(Engine.Path(Battle + "PANEL_AWAY/F14/ENERGY").GetComponent<EnergyBar>().valueCurrent < 800);
		Play.Do("wait 8");
		Assert.False(Play.Active(Battle));
		Assert.Equal("1,000", Play.Text("WORLD_DISPLAY/TEXT_IRON"));
		Assert.False(Engine.Path("GameManager").GetComponent<Script__Battle>().isBattle);
	}

	[Fact]
	public void OtherPlayersListsPageForwardAndBackWithTheButtonsOfThePageReached()
	{
		World.Registered();
		// Fifteen more teams make 24; two next pages reach page 3, the last, so only the previous
		// button shows, and two previous pages reverse it.
		for (int i = 0; i < 15; i++) World.Other("팀" + i);
		string list = "PANEL_OTHER_PLAYER/PANEL_USER_LIST/";
		Play.Do("call callGetOtherPlyerList 1", "wait 0.1");
		Assert.Equal(24, Play.GM.total_list_count);
		Assert.Equal(10, Engine.Path("PANEL_OTHER_PLAYER/PANEL_TOPRANK_LIST").transform.childCount);
		Play.Do("call nextPage PANEL_OTHER_PLAYER", "call nextPage PANEL_OTHER_PLAYER", "wait 0.1");
		Assert.Equal(3, Play.GM.page_no);
		Assert.False(Play.Active(list + "BUTTON_NEXT_PAGE"));
		Assert.True(Play.Active(list + "BUTTON_PREVIOUS_PAGE"));
		Play.Do("call previousPage PANEL_OTHER_PLAYER", "call previousPage PANEL_OTHER_PLAYER", "wait 0.1");
		Assert.Equal(1, Play.GM.page_no);
		Assert.False(Play.Active(list + "BUTTON_PREVIOUS_PAGE"));
		Assert.True(Play.Active(list + "BUTTON_NEXT_PAGE"));
	}

	[Fact]
	public void TheBattlePanelTakesAnyTypedCountAndFollowsTheNextTarget()
	{
		World.Registered();
		Play.Do("call callGetConquerListByNation 1", "wait 0.1", "click PANEL_CITY/PANEL_USER_DETAIL/DETAIL_HOME/Button",
			"type " + Battle + "PANEL_AWAY/F14/INPUT_COUNT 3", "type " + Battle + "PANEL_HOME/F14/INPUT_COUNT", "type " + Battle + "PANEL_AWAY/F14/INPUT_COUNT -");
		// An empty home count and a "-" in the away count must not break the panel; home power
		// then reads 0.
		Assert.Equal("0", Play.Text(Battle + "PANEL_HOME/TEXT_TOTAL_POWER_VALUE"));
		// Clicking city 102 with the panel open retargets it and saves 102 under code_list_no.
		Play.Do("type " + Battle + "PANEL_AWAY/F14/INPUT_COUNT 3", "click CITY102", "wait 0.1", "click PANEL_CITY/PANEL_USER_DETAIL/DETAIL_HOME/Button");
		Assert.Equal("청룡성", Play.Text(Battle + "TEXT_CITY_LABEL"));
		Assert.Equal("102", PlayerPrefs.GetString("code_list_no"));
	}

	[Fact]
	public void ACityIsBombedConqueredCollectedAndGivenUp()
	{
		World.Registered();
		Play.Do("call callGetConquerListByNation 1", "wait 0.1");
		Assert.Equal(3, Engine.Path("PANEL_CITY_LIST/SCROLL_ITEM_VIEW/LIST_ITEM_CITY").transform.childCount);
		string detail = "PANEL_CITY/PANEL_USER_DETAIL/";
		Assert.Equal("<color='green'>점령</color>", Play.Text(detail + "DETAIL_HOME/Button/Text"));
		// Strategic weapon SW_1 cuts the defending F14s to 2, so 6 attackers take the city within
		// 15 seconds.
		Play.Do("click " + detail + "DETAIL_HOME/Button", "click " + Battle + "BUTTON_STRATEGY_WEAPON", "wait 0.1");
		Assert.True(Play.Active(Battle + "PANEL_MYWEAPON_LIST"));
		Play.Do("click LIST_ITEM_MYWEAPON/SW_1/Button", "wait 1");
		Assert.Equal("2", Engine.Path(Battle + "PANEL_HOME/F14/INPUT_COUNT").GetComponent<UnityEngine.UI.InputField>().text);
		Play.Do("type " + Battle + "PANEL_AWAY/F14/INPUT_COUNT 6", "click " + Battle + "BUTTON_BATTLE_START", "wait 15");
		Assert.False(Play.Active(Battle));
		Assert.Equal("<color='green'>코인수거</color>", Play.Text(detail + "DETAIL_HOME/Button/Text"));
		double coins = Play.GM.fCoin;
		// The held city's button collects at least 100 coins; the away button gives it up and
		// brings back the conquer label.
		Play.Do("click " + detail + "DETAIL_HOME/Button", "wait 0.1");
		Assert.True(Play.GM.fCoin - coins >= 100);
		Assert.Contains("코인수거 완료!", Play.Text("PANEL_POPUP_MESSAGE/PANEL_POPUP_TEXT/Text"));
		Play.Do("click " + detail + "DETAIL_AWAY/Button", "wait 0.1");
		Assert.Contains("점령지 포기 완료", Play.Text("PANEL_POPUP_MESSAGE/PANEL_POPUP_TEXT/Text"));
		Assert.Equal("<color='green'>점령</color>", Play.Text(detail + "DETAIL_HOME/Button/Text"));
	}
}
