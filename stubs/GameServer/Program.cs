// 게임 서버 대역 (stand-in) 의 시작: 설정 GAME_SERVER ("host:port", 기본 127.0.0.1:5080) 의 포트로
// 127.0.0.1 에서 받는다. 어디서 받는지 한 줄 찍고, 죽일 때까지 (Ctrl+C / SIGTERM) 돈다.
// 표준입력은 읽지 않으므로 `dotnet run --project stubs/GameServer &` 처럼 뒤에서 돌려도 된다.
using System;
using System.Threading;

static class Program
{
	static int Main(string[] args)
	{
		string setting = Environment.GetEnvironmentVariable("GAME_SERVER");
		if (string.IsNullOrEmpty(setting)) setting = "127.0.0.1:5080";
		int port;
		if (!int.TryParse(setting.Substring(setting.LastIndexOf(':') + 1), out port)) {
			Console.Error.WriteLine("GAME_SERVER 는 host:port 여야 합니다: " + setting);
			return 2;
		}
		var server = new GameServer();
		server.Start(port);
		Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ (POST /api/<name>, ws /websocket/multi.api, /websocket/notice.api)");
		var stop = new ManualResetEventSlim();
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
		AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
		stop.Wait();
		server.Stop();
		return 0;
	}
}
