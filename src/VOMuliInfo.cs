/*
 * Holds one multiplayer socket message. Its own x and y are strings, while each VOMuliPlayerInfo
 * in players and enemy has integer coordinates.
 */
using System.Collections.Generic;

// 멀티플레이 웹소켓 메시지
public class VOMuliInfo
{
	public string api;
	public string id;
	public string teamname;
	public string nation;
	public string x;
	public string y;
	public List<VOMuliPlayerInfo> players;
	public List<VOMuliPlayerInfo> enemy;
}
