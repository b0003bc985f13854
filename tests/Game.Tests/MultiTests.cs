/*
 * Checks the multiplayer map and server notices, which arrive over a websocket from the local test
 * server after World.Registered. A raw ClientWebSocket plays a second player who joins and leaves.
 * Thread.Sleep gives the server time to deliver before game frames run.
 */
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// 월드맵 4: 멀티플레이 지도와 서버 공지 (웹소켓)
public class MultiTests : IDisposable
{
	public void Dispose() { World.Stop(); }

	static Vector3 At(string path) { return Engine.Path(path).transform.localPosition; }

	[Fact]
	public void TheMultiplayerMapJoinsMovesTracesAndShowsOthersComingAndGoing()
	{
		World.Registered();
		// 접속 중에 닫힌 창의 소켓은 들어가지 않는다
		Play.GM.multiPLay();
		Engine.Path("Canvas/PANEL_WORLDMAP/PANEL_MULTI").SetActive(false);
		// Reopening joins once: one player named after the team, and five enemies.
		Play.Do("wait 1", "call multiPLay", "wait 1");
		Assert.Single(GameObject.FindGameObjectsWithTag("MULTI_PLAYER"));
		GameObject me = Engine.Path("MULTI_PLAYER").transform.GetChild(0).gameObject;
		Assert.Equal("바다사자", me.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("MULTI_ENEMY").Length);
		// A map click at (-100, 150) sets the move target; within 4 seconds the player leaves idle
		// and comes within 200 of ENEMY_1.
		Play.Do("click IMG_MAP_STANDARD -100 150", "wait 0.5");
		Assert.Equal(new Vector2(-100, 150), me.GetComponent<Script__MultiPlayer>().touchXY);
		Play.Do("wait 4");
		Assert.True(Vector3.Distance(At("ENEMY_1"), me.transform.localPosition) < 200f);
		Assert.NotEqual(Script__MultiPlayer.enumPlayerState.idle, me.GetComponent<Script__MultiPlayer>().unitState);

		using (var other = new ClientWebSocket())
		{
			other.ConnectAsync(new Uri("ws://127.0.0.1:" + World.Server.Port + "/websocket/multi.api"), CancellationToken.None).Wait();
			// Another team's JOIN adds a second player and a join notice; closing the socket
			// removes it with a leave notice.
			other.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes("{\"api\":\"JOIN\",\"teamname\":\"습격대\",\"nation\":\"2\"}")), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
			Thread.Sleep(300);
			Assert.Contains("notice: 습격대님이 공공의 적 소탕에 참여하셨습니다.", Play.Do("wait 0.5"));
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("MULTI_PLAYER").Length);
			other.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait();
		}
		Thread.Sleep(300);
		Assert.Contains("notice: 습격대님이 나가셨습니다.", Play.Do("wait 0.5"));
		Assert.Single(GameObject.FindGameObjectsWithTag("MULTI_PLAYER"));
	}

	[Fact]
	public void AServerNoticeShowsUnderThePopupPanelForFourSeconds()
	{
		World.Registered();
		Play.Do("wait 5");
		World.Other("습격대");
		Thread.Sleep(300);
		Play.Do("wait 0.5");
		Transform notice = Engine.Path("Canvas/PANEL_POPUP/PUSH_NOTICE").transform;
		Assert.Contains("습격대", notice.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text);
		Play.Do("wait 4");
		// After 4 seconds the notice is destroyed, which Unity's == null reports.
		Assert.True(notice == null);
	}
}
