// Stand-in for BestHTTP's WebSocket over .NET's ClientWebSocket. Its events are raised on the player
// loop (scripts touch the scene in them), and a frame waits briefly for the replies to what was just
// opened or sent, so they keep step with simulated time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	/// <summary>
	/// Holds only a status code and a message; BestHTTP's HTTPResponse also carries headers and
	/// body data.
	/// </summary>
	public class HTTPResponse
	{
		public int StatusCode { get; internal set; }
		public string Message { get; internal set; }
	}
	public class HTTPRequest
	{
		public HTTPResponse Response { get; internal set; }
	}
}

namespace BestHTTP.WebSocket
{
	public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
	public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
	public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

	public sealed class WebSocket
	{
		static readonly List<WebSocket> awaiting = new List<WebSocket>();
		/// <summary>
		/// Settle runs before every frame and blocks it until replies arrive; BestHTTP dispatches
		/// whatever has arrived on its update without holding up the frame.
		/// </summary>
		static WebSocket() { Engine.BeforeFrame += Settle; }

		public OnWebSocketOpenDelegate OnOpen;
		public OnWebSocketMessageDelegate OnMessage;
		/// <summary>
		/// Only these three callbacks exist here, so a close raises no event and binary frames come
		/// through OnMessage as text; BestHTTP also has OnClosed and OnBinary.
		/// </summary>
		public OnWebSocketErrorDelegate OnError;
		readonly Uri uri;
		public HTTPRequest InternalRequest { get; private set; } = new HTTPRequest();

		readonly ClientWebSocket socket = new ClientWebSocket();
		readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
		volatile bool open, closed;
		long lastTraffic, expectSince;

		public WebSocket(Uri uri) { this.uri = uri; }
		public bool IsOpen { get { return open; } }

		public void Open()
		{
			Expect();
			Task.Run(Run);
		}

		async Task Run()
		{
			try
			{
				await socket.ConnectAsync(uri, CancellationToken.None).ConfigureAwait(false);
				open = true;
				// Closed while it was still connecting: no events, the socket goes.
				if (closed) { open = false; await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None).ConfigureAwait(false); return; }
				InternalRequest.Response = new HTTPResponse { StatusCode = 101, Message = "Switching Protocols" };
				Arrived(() => OnOpen?.Invoke(this));
				var buffer = new byte[8192];
				var text = new StringBuilder();
				while (socket.State == WebSocketState.Open)
				{
					WebSocketReceiveResult r = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
					if (r.MessageType == WebSocketMessageType.Close) break;
					text.Append(Encoding.UTF8.GetString(buffer, 0, r.Count));
					if (!r.EndOfMessage) continue;
					string message = text.ToString();
					text.Clear();
					Arrived(() => OnMessage?.Invoke(this, message));
				}
				open = false;
			}
			catch (Exception e)
			{
				open = false;
				if (closed) return;
				if (InternalRequest.Response == null) InternalRequest.Response = new HTTPResponse { StatusCode = 0, Message = e.GetBaseException().Message };
				Arrived(() => OnError?.Invoke(this, e));
			}
		}

		void Arrived(Action raise)
		{
			Interlocked.Exchange(ref lastTraffic, Stopwatch.GetTimestamp());
			Engine.Post(raise);
		}

		public void Send(string message)
		{
			if (!open) return;
			Expect();
			byte[] data = Encoding.UTF8.GetBytes(message);
			Task.Run(async () =>
			{
				await sendLock.WaitAsync().ConfigureAwait(false);
				try { await socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None).ConfigureAwait(false); }
				catch (Exception e) { Arrived(() => OnError?.Invoke(this, e)); }
				finally { sendLock.Release(); }
			});
		}

		public void Close()
		{
			closed = true;
			if (!open) return;
			open = false;
			try { socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None).Wait(2000); } catch (Exception) { }
		}

		void Expect()
		{
			expectSince = Stopwatch.GetTimestamp();
			lock (awaiting) if (!awaiting.Contains(this)) awaiting.Add(this);
		}

		/// Before a frame: waits for the first reply to what was opened or sent (at most a second of
		/// real time), then until the socket has been quiet for a moment.
		static void Settle()
		{
			WebSocket[] list;
			lock (awaiting) { list = awaiting.ToArray(); awaiting.Clear(); }
			foreach (WebSocket ws in list)
			{
				var clock = Stopwatch.StartNew();
				while (clock.ElapsedMilliseconds < 1000 && Interlocked.Read(ref ws.lastTraffic) < ws.expectSince) Thread.Sleep(1);
				while (clock.ElapsedMilliseconds < 1000 && Elapsed(Interlocked.Read(ref ws.lastTraffic)) < 100) Thread.Sleep(1);
			}
		}
		static double Elapsed(long stamp) { return (Stopwatch.GetTimestamp() - stamp) * 1000.0 / Stopwatch.Frequency; }
	}
}
