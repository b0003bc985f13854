// 게임 서버 대역 (stand-in): HttpListener 하나로 127.0.0.1 에서 POST /api/<name> (폼 필드 jsonData)
// 와 웹소켓 /websocket/multi.api, /websocket/notice.api 를 받는다. 세계는 seed.json 에서 읽고
// 상태는 메모리에만 둔다. 테스트는 new GameServer().Start(port) / Stop() 으로 프로세스 안에서 띄운다.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using LitJson;

public sealed partial class GameServer
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	readonly object gate = new object();
	readonly Dictionary<string, Func<JsonData, object>> apis;
	readonly List<Peer> multiPeers = new List<Peer>(), noticePeers = new List<Peer>();
	readonly List<string> pendingNotices = new List<string>();
	HttpListener listener;
	int multiSeq;

	/// <summary>시계 (기본은 실제 시각). 테스트가 바꿔 끼워 리그 회차, 재장전, 연구 시간을 앞당길 수 있다.</summary>
	public Func<DateTime> Clock { get; set; } = () => DateTime.Now;
	/// <summary>연구(뽑기)에 쓰는 난수.</summary>
	public Random Random { get; set; } = new Random();
	public int Port { get; private set; }

	DateTime Now { get { return Clock(); } }

	/// <param name="seedFile">세계 데이터. 없으면 어셈블리 옆의 seed.json.</param>
	public GameServer(string seedFile = null)
	{
		LoadSeed(File.ReadAllText(seedFile ?? Path.Combine(AppContext.BaseDirectory, "seed.json")));
		apis = new Dictionary<string, Func<JsonData, object>> {
			{ "setLogin", SetLogin }, { "getTeamNameCheck", GetTeamNameCheck },
			{ "getRecommenderTeamNameCheck", GetRecommenderTeamNameCheck }, { "setMember", SetMember },
			{ "getUserList", r => GetUserList(r, "CHALLENGE") }, { "getUserListByNP", r => GetUserList(r, "NP") },
			{ "getUserListByLevel", r => GetUserList(r, "LEVEL") }, { "getUserDetailInfo", GetUserDetailInfo },
			{ "addChallenge", AddChallenge }, { "setCityAttack", SetCityAttack },
			{ "setChallengeResultWin", r => SetChallengeResult(r, true) }, { "setChallengeResultLose", r => SetChallengeResult(r, false) },
			{ "getCityList", GetCityList }, { "getCityDetailInfo", GetCityDetailInfo },
			{ "setCityAttackResultWin", r => SetCityAttackResult(r, true) }, { "setCityAttackResultLose", r => SetCityAttackResult(r, false) },
			{ "getCityReward", GetCityReward }, { "getCityGiveUp", GetCityGiveUp },
			{ "getStrategicWeaponList", GetStrategicWeaponList }, { "setCityAttackByWeapon", SetCityAttackByWeapon },
			{ "getMyCityList", GetMyCityList }, { "getMissileList", GetMissileList }, { "setMissileUpgrade", SetMissileUpgrade },
			{ "getMyPostList", GetMyPostList }, { "addGotchyaInfo", AddGotchyaInfo },
			{ "getMyLeagueInfo", GetMyLeagueInfo }, { "setConfirmVSReward", SetConfirmVSReward },
			{ "getMissionList", GetMissionList }, { "getMissionInfo", GetMissionInfo }, { "setMissionInfo", SetMissionInfo },
		};
	}

	/// <summary>127.0.0.1:port 에서 받기 시작한다 (돌아온 뒤 바로 요청을 받을 수 있다).</summary>
	public void Start(int port)
	{
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Port = port;
		Task.Run(AcceptLoop);
	}

	/// <summary>받기를 멈추고 열린 웹소켓을 모두 끊는다.</summary>
	public void Stop()
	{
		if (listener == null) return;
		try { listener.Stop(); listener.Close(); } catch (Exception) { }
		listener = null;
		Peer[] peers;
		lock (gate) { peers = multiPeers.Concat(noticePeers).ToArray(); }
		foreach (Peer p in peers) { try { p.ws.Abort(); } catch (Exception) { } }
	}

	async Task AcceptLoop()
	{
		HttpListener l = listener;
		while (l != null && l.IsListening) {
			HttpListenerContext ctx;
			try { ctx = await l.GetContextAsync().ConfigureAwait(false); } catch (Exception) { break; }
			_ = Task.Run(() => Handle(ctx));
		}
	}

	async Task Handle(HttpListenerContext ctx)
	{
		try {
			string path = ctx.Request.Url.AbsolutePath;
			if (path == "/websocket/multi.api" || path == "/websocket/notice.api") {
				if (!ctx.Request.IsWebSocketRequest) { Write(ctx, 400, Error(-1, "웹소켓 요청이 아닙니다.")); return; }
				WebSocket ws = (await ctx.AcceptWebSocketAsync(null).ConfigureAwait(false)).WebSocket;
				if (path == "/websocket/multi.api") await Multi(new Peer(ws)).ConfigureAwait(false);
				else await Notice(new Peer(ws)).ConfigureAwait(false);
				return;
			}
			Func<JsonData, object> api;
			string name = path.StartsWith("/api/") ? path.Substring(5) : null;
			if (name == null || !apis.TryGetValue(name, out api)) { Write(ctx, 404, Error(-404, "없는 API 입니다.")); return; }
			if (ctx.Request.HttpMethod != "POST") { Write(ctx, 405, Error(-405, "POST 로 보내주세요.")); return; }
			string body;
			using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = await reader.ReadToEndAsync().ConfigureAwait(false);
			Write(ctx, 200, Call(name, api, HttpUtility.ParseQueryString(body, Encoding.UTF8)["jsonData"]));
			FlushNotices();
		} catch (Exception e) {
			try { Write(ctx, 500, Error(-500, "서버 오류: " + e.Message)); } catch (Exception) { }
		}
	}

	/// <summary>jsonData 를 읽어 규칙을 돌리고 응답 JSON 을 만든다. 규칙 위반은 음수 rtn_code.</summary>
	string Call(string name, Func<JsonData, object> api, string jsonData)
	{
		JsonData req = null;
		try { if (!string.IsNullOrEmpty(jsonData)) req = JsonMapper.ToObject(jsonData); } catch (Exception) { }
		lock (gate) {
			try {
				if (req == null || !req.IsObject) throw new Refusal(-1, "잘못된 요청입니다.");
				SettleLeagues();
				object reply = api(req);
				return reply as string ?? JsonMapper.ToJson(reply);
			} catch (Refusal r) {
				// 클라이언트가 오류여도 읽는 목록은 빈 채로 붙인다 (getMyPostList, getMyCityList).
				JsonData e = JsonMapper.ToObject(Error(r.code, r.Message));
				if (name == "getMyPostList") { e["postBoxList"] = new JsonData(); e["postBoxList"].SetJsonType(JsonType.Array); }
				if (name == "getMyCityList") e = JsonMapper.ToObject(JsonMapper.ToJson(new VOUserInfo { rtn_code = r.code, rtn_message = r.Message, listCityCommonCode = new List<VOCommonCode>(), listAttackList = new List<VOCommonCode>() }));
				return e.ToJson();
			}
		}
	}

	static string Error(int code, string message)
	{
		JsonData e = new JsonData();
		e["rtn_code"] = code;
		e["rtn_message"] = message;
		return e.ToJson();
	}

	static void Write(HttpListenerContext ctx, int status, string json)
	{
		byte[] data = Encoding.UTF8.GetBytes(json);
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = "application/json; charset=utf-8";
		ctx.Response.ContentLength64 = data.Length;
		ctx.Response.OutputStream.Write(data, 0, data.Length);
		ctx.Response.Close();
	}

	// ---- 요청 읽기 ----

	/// <summary>키의 값을 문자열로 (문자열이든 숫자든). 없거나 null 이면 null.</summary>
	static string Str(JsonData d, string key)
	{
		if (d == null || !d.IsObject || !d.ContainsKey(key) || d[key] == null) return null;
		JsonData v = d[key];
		if (v.IsString) return (string)v;
		if (v.IsBoolean) return (bool)v ? "true" : "false";
		return v.ToJson();
	}

	/// <summary>숫자 (문자열 숫자도). 없거나 숫자가 아니면 def.</summary>
	static double Num(JsonData d, string key, double def = 0)
	{
		double v;
		string s = Str(d, key);
		return s != null && double.TryParse(s, NumberStyles.Float, Inv, out v) ? v : def;
	}

	static string S(long v) { return v.ToString(Inv); }

	// ---- 웹소켓 ----

	sealed class Peer
	{
		public readonly WebSocket ws;
		public readonly SemaphoreSlim sending = new SemaphoreSlim(1, 1);
		public string id, teamname, nation;
		public int x, y;
		public Peer(WebSocket ws) { this.ws = ws; }
	}

	static async Task<string> Receive(WebSocket ws)
	{
		var buffer = new byte[8192];
		var text = new MemoryStream();
		while (true) {
			WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
			if (r.MessageType == WebSocketMessageType.Close) return null;
			text.Write(buffer, 0, r.Count);
			if (r.EndOfMessage) return Encoding.UTF8.GetString(text.ToArray());
		}
	}

	static async Task Send(Peer p, string text)
	{
		byte[] data = Encoding.UTF8.GetBytes(text);
		await p.sending.WaitAsync().ConfigureAwait(false);
		try {
			if (p.ws.State == WebSocketState.Open)
				await p.ws.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None).ConfigureAwait(false);
		} catch (Exception) {
		} finally { p.sending.Release(); }
	}

	static async Task Close(Peer p)
	{
		try {
			if (p.ws.State == WebSocketState.Open || p.ws.State == WebSocketState.CloseReceived)
				await p.ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None).ConfigureAwait(false);
		} catch (Exception) { }
		p.ws.Dispose();
	}

	static VOMuliPlayerInfo Marker(Peer p) { return new VOMuliPlayerInfo { id = p.id, teamname = p.teamname, nation = p.nation, x = p.x, y = p.y }; }

	/// <summary>
	/// 멀티 맵: JOIN 이면 id 를 주고 다른 소켓에 JOIN, 본인에게 PLAYERS (본인 포함) 와 ENEMY 를 보낸다.
	/// MOVE 는 좌표를 기억하고 모두(보낸 소켓 포함)에게 돌린다. 끊기면 다른 소켓에 REMOVE.
	/// </summary>
	async Task Multi(Peer me)
	{
		lock (gate) multiPeers.Add(me);
		try {
			string message;
			while ((message = await Receive(me.ws).ConfigureAwait(false)) != null) {
				JsonData d;
				try { d = JsonMapper.ToObject(message); } catch (Exception) { continue; }
				var outbox = new List<KeyValuePair<Peer, string>>();
				lock (gate) {
					string api = Str(d, "api");
					if (api == "JOIN") {
						if (me.id == null) me.id = "MULTI_PLAYER_" + (++multiSeq);
						me.teamname = Str(d, "teamname") ?? string.Empty;
						me.nation = Str(d, "nation") ?? "1";
						string join = JsonMapper.ToJson(new VOMuliInfo { api = "JOIN", id = me.id, teamname = me.teamname, nation = me.nation });
						foreach (Peer p in multiPeers) if (p != me && p.id != null) outbox.Add(new KeyValuePair<Peer, string>(p, join));
						var players = multiPeers.Where(p => p.id != null).Select(Marker).ToList();
						outbox.Add(new KeyValuePair<Peer, string>(me, JsonMapper.ToJson(new VOMuliInfo { api = "PLAYERS", players = players })));
						outbox.Add(new KeyValuePair<Peer, string>(me, JsonMapper.ToJson(new VOMuliInfo { api = "ENEMY", enemy = seed.enemies })));
					} else if (api == "MOVE" && me.id != null) {
						me.x = (int)Num(d, "x", me.x);
						me.y = (int)Num(d, "y", me.y);
						string move = JsonMapper.ToJson(new VOMuliInfo { api = "MOVE", id = me.id, teamname = me.teamname, nation = me.nation, x = S(me.x), y = S(me.y) });
						foreach (Peer p in multiPeers) if (p.id != null) outbox.Add(new KeyValuePair<Peer, string>(p, move));
					}
				}
				foreach (var o in outbox) await Send(o.Key, o.Value).ConfigureAwait(false);
			}
		} catch (Exception) {
		} finally {
			var gone = new List<Peer>();
			string remove = null;
			lock (gate) {
				multiPeers.Remove(me);
				if (me.id != null) {
					remove = JsonMapper.ToJson(new VOMuliInfo { api = "REMOVE", id = me.id, teamname = me.teamname });
					gone.AddRange(multiPeers.Where(p => p.id != null));
				}
			}
			foreach (Peer p in gone) await Send(p, remove).ConfigureAwait(false);
			await Close(me).ConfigureAwait(false);
		}
	}

	/// <summary>공지 소켓: 받기만 한다. 알릴 일이 생기면 FlushNotices 가 모든 공지 소켓에 글을 보낸다.</summary>
	async Task Notice(Peer me)
	{
		lock (gate) noticePeers.Add(me);
		try {
			while (await Receive(me.ws).ConfigureAwait(false) != null) { }
		} catch (Exception) {
		} finally {
			lock (gate) noticePeers.Remove(me);
			await Close(me).ConfigureAwait(false);
		}
	}

	/// <summary>규칙 안에서 알림을 모아 둔다 (잠금 안에서 부른다).</summary>
	void Notify(string text) { pendingNotices.Add(text); }

	void FlushNotices()
	{
		string[] texts;
		Peer[] peers;
		lock (gate) {
			texts = pendingNotices.ToArray();
			pendingNotices.Clear();
			peers = noticePeers.ToArray();
		}
		foreach (string t in texts)
			foreach (Peer p in peers) Send(p, t).Wait(2000);
	}
}
