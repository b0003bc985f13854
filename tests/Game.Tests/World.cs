extern alias srv;
using System;
using System.Net;
using System.Net.Sockets;

// 테스트마다 게임 서버 대역을 빈 루프백 포트에 띄우고 GAME_SERVER 를 그리로 돌린다.
static class World
{
	public static srv::GameServer Server;

	public static void Start()
	{
		Stop();
		Server = new srv::GameServer();
		Server.Start(FreePort());
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + Server.Port);
	}

	public static void Stop()
	{
		if (Server != null) Server.Stop();
		Server = null;
	}

	public static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// A new game with a registered team, the way a player gets there: world map, name, nation, login.
	public static void Registered(string team = "바다사자")
	{
		Start();
		Play.Start();
		Play.Do("call language ko-KR", "call selfClose PANEL_LANGUAGE", "call eventClick BUTTON_WORLDMAP", "wait 1",
			"type TEXT_INPUT_TEAMNAME " + team, "click PanelNation/ButtonNation3", "call eventClick BUTTON_LOGIN", "wait 1");
	}
}
