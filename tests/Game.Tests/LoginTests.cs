/*
 * Checks registration and login on the world map against the local test server: choosing a nation,
 * checking team and recommender names, logging in, restarting straight into the session, and
 * failing without a nation or a server. Dispose stops the server after each test.
 */
using System;
using UnityEngine;
using Xunit;

// 월드맵 1: 로그인, 팀 등록, 오류
public class LoginTests : IDisposable
{
	public void Dispose() { World.Stop(); }

	[Fact]
	public void ANewPlayerPicksANationChecksTheNamesAndRegistersTheTeam()
	{
		World.Start();
		Play.Start();
		Play.Do("call language ko-KR", "call selfClose PANEL_LANGUAGE", "call eventClick BUTTON_WORLDMAP", "wait 1");
		Assert.True(Play.Active("Canvas/PANEL_WORLDMAP"));
		Assert.True(Play.Active("Canvas/PF_TEAM_REGIST"));
		// Ten buttons carry the NATION tag; picking the third marks it and sets nation "3".
		Assert.Equal(10, GameObject.FindGameObjectsWithTag("NATION").Length);
		Play.Do("click PanelNation/ButtonNation3");
		Assert.True(Play.Active("PanelNation/ButtonNation3/SELECT"));
		Assert.Equal("3", Play.GM.voUserInfo.nation);
		// The taken name is refused and a new one accepted; the taken name then passes as
		// recommender.
		Play.Do("type TEXT_INPUT_TEAMNAME 바다늑대", "call eventClick BUTTON_TEMANAME_CHECK", "wait 0.1");
		Assert.Equal("사용불가", Play.Text("TEXT_BUTTON_TEMANAME_CHECK"));
		Play.Do("type TEXT_INPUT_TEAMNAME 바다사자", "call eventClick BUTTON_TEMANAME_CHECK", "wait 0.1");
		Assert.Equal("사용가능", Play.Text("TEXT_BUTTON_TEMANAME_CHECK"));
		Play.Do("type TEXT_INPUT_RECOMMENDER 바다늑대", "call eventClick BUTTON_RECOMMENDER_CHECK", "wait 0.1");
		Assert.Equal("추천가능", Play.Text("TEXT_BUTTON_RECOMMENDER_CHECK"));
		string shown = Play.Do("call eventClick BUTTON_LOGIN", "wait 1");
		Assert.Contains("» 회원가입성공 환영합니다.~", shown);
		Assert.Contains("notice: ", shown);
		Assert.False(Play.Active("Canvas/PF_TEAM_REGIST"));
		Assert.Equal("바다사자", Play.Text("WORLD_DISPLAY/TEXT_TEAM_NAME"));
		// Registering grants 10 super boosters and opens the challenge panel.
		Assert.Equal(10, Play.GM.nSuperBoosterCount);
		Assert.True(Play.Active("PANEL_WORLDMAP/PANEL_CHALLENGE"));
	}

	[Fact]
	public void TheNextStartLogsStraightInAndShowsTheNotice()
	{
		World.Registered();
		Play.Do("wait 1");
		// A restart from the saved prefs skips registration and shows the team, 1,000 iron, level
		// 1 and a welcome popup.
		Play.Start(Play.Prefs);
		Play.Do("wait 1", "call eventClick BUTTON_WORLDMAP", "wait 1");
		Assert.False(Play.Active("Canvas/PF_TEAM_REGIST"));
		Assert.Equal("바다사자", Play.Text("WORLD_DISPLAY/TEXT_TEAM_NAME"));
		Assert.Equal("1,000", Play.Text("WORLD_DISPLAY/TEXT_IRON"));
		Assert.Equal("1", Play.Text("WORLD_DISPLAY/TEXT_LEVEL"));
		Assert.True(Play.Active("PANEL_POPUP/PANEL_POPUP_MESSAGE"));
		Assert.StartsWith("바다사자 팀 환영합니다!", Play.Text("PANEL_POPUP_MESSAGE/PANEL_POPUP_TEXT/Text"));
	}

	[Fact]
	public void RefusalsShowTheServersMessageAndAnUnansweredLoginGivesUpAfterFiveTries()
	{
		World.Start();
		Play.Start();
		Play.Do("call language ko-KR", "call selfClose PANEL_LANGUAGE", "call eventClick BUTTON_WORLDMAP", "wait 1",
			"type TEXT_INPUT_TEAMNAME 바다사자");
		Assert.Contains("» 국가를 선택해 주세요.", Play.Do("call eventClick BUTTON_LOGIN", "wait 1"));
		Assert.True(Play.Active("Canvas/PF_TEAM_REGIST"));

		World.Stop();
		// Points the game at a free port where nothing listens; in 31 seconds the connecting
		// message shows 7 times, then the failure, and no retry follows.
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + World.FreePort());
		Play.Start();
		string shown = Play.Do("call language ko-KR", "call eventClick BUTTON_WORLDMAP", "wait 31");
		Assert.Equal(7, shown.Split("서버 접속중입니다...").Length - 1);
		Assert.Contains("» 접속실패 잠시후에 다시 시도해주세요", shown);
		Assert.DoesNotContain("서버 접속중", Play.Do("wait 10"));
	}
}
