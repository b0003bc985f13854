/*
 * Starts the text-driven host: it routes Unity log output to stdout or stderr, registers and loads
 * the main scene, and runs one frame. It then executes stdin line by line until input ends or a
 * command returns false, and saves PlayerPrefs before exiting.
 */
using System;
using System.Text;
using UnityEngine;

// 시작: main 씬을 만들고 플레이어 루프를 돌리며, 표준입력의 명령을 한 줄씩 실행한다.
public static class Program
{
	public static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Application.logMessageReceived += (message, stack, type) =>
		{
			if (type == LogType.Exception || type == LogType.Error) Console.Error.WriteLine("error: " + message);
			else Console.WriteLine("log: " + message);
		};
		Scenes.Register();
		Engine.LoadScene("main");
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// When input comes from a file or pipe, each command is echoed, so the transcript
			// shows which line produced which output.
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			if (!Commands.Execute(line, Console.Out)) break;
		}
		PlayerPrefs.Save();
		return 0;
	}
}
