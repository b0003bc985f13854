extern alias srv;
using System;
using System.Collections.Generic;
using System.Net.Http;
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

	/// Another team's move, straight to the server; returns the reply's JSON.
	public static LitJson.JsonData Post(string api, string json)
	{
		using (var http = new HttpClient())
		{
			var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "jsonData", json } });
			return LitJson.JsonMapper.ToObject(http.PostAsync("http://127.0.0.1:" + Server.Port + "/api/" + api, form).Result.Content.ReadAsStringAsync().Result);
		}
	}

	/// Registers another team straight at the server; returns its token.
	public static string Other(string team)
	{
		string token = Post("setLogin", "{\"oauth_id\":\"" + team + "\"}")["encryption_user_no"].ToString();
		Post("setMember", "{\"encryption_user_no\":\"" + token + "\",\"teamname\":\"" + team + "\",\"nation\":\"2\"}");
		return token;
	}

	/// A new game with a registered team, the way a player gets there: world map, name, nation, login; then
	/// the world map opened again, which logs in as the existing player (iron, NP, level filled).
	public static void Registered(string team = "바다사자")
	{
		Start();
		Play.Start();
		Play.Do("call language ko-KR", "call selfClose PANEL_LANGUAGE", "call eventClick BUTTON_WORLDMAP", "wait 1",
			"type TEXT_INPUT_TEAMNAME " + team, "click PanelNation/ButtonNation3", "call eventClick BUTTON_LOGIN", "wait 1",
			"call eventClick BUTTON_MESSAGE_CLOSE", "call eventClick BUTTON_WORLDMAP_CLOSE", "call eventClick BUTTON_WORLDMAP", "wait 1",
			"call eventClick BUTTON_MESSAGE_CLOSE");
	}
}
