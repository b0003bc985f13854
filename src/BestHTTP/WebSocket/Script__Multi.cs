/*
 * Keeps a multiplayer map in step with a WebSocket server. OnEnable opens the socket, and the open
 * event sends a JOIN carrying this user's team name and nation. Each incoming JSON message is
 * routed by its api field to create, move or destroy marker objects. Markers are named by server
 * id, which is how later messages find them. createUser records the local player's marker in
 * objPLAYER, and touchMove needs that marker to send this user's MOVE messages. OnDisable closes
 * the socket.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

using BestHTTP;
using BestHTTP.WebSocket;
using UnityEngine.EventSystems;

namespace BestHTTP.WebSocket{
  public class Script__Multi : Singleton<Script__Multi>
  {
    /*=====( Public Var )========================================================================*/
    public WebSocket wsMulti = null;
	public GameObject PF_MULTI_PLAYER;

    GameObject objPLAYER;

	Vector2 touchXY;

	public Script__GameManager script__GameManager;
	/// <summary>
	/// Built once, when the component is created, from Script__API.server; OnEnable appends the
	/// endpoint name to it.
	/// </summary>
	string url = "ws://" + Script__API.server + "/websocket/";
    
    void Start() {
		GameObject.Find("TXT_MAP_SIZE_X").GetComponent<Text>().text = "MAP SIZE X :" + GameObject.Find("IMG_MULT_MAP").GetComponent<RectTransform>().sizeDelta.x;
		GameObject.Find("TXT_MAP_SIZE_Y").GetComponent<Text>().text = "MAP SIZE Y :" + GameObject.Find("IMG_MULT_MAP").GetComponent<RectTransform>().sizeDelta.y;

		// OnWebSocketOpenByMulti reads this reference. Unity runs OnEnable before Start, so the
		// JOIN only works if the open event arrives after Start has run.
		script__GameManager = GameObject.Find("GameManager").GetComponent<Script__GameManager>();
	}

    void OnEnable(){
        // A new socket is made on every enable; OnDisable closes the previous one.
        wsMulti = new WebSocket(new Uri(this.url + "multi.api"));
		
        wsMulti.OnOpen += OnWebSocketOpenByMulti;
        wsMulti.OnMessage += OnMessageReceivedByMulti;
        wsMulti.OnError += OnWebSocketErrorByMulti;
        wsMulti.Open();
    }
    
    void OnWebSocketOpenByMulti(WebSocket webSocket){
		JsonData joinMessage = new JsonData();
		
		joinMessage["api"] = "JOIN";
		joinMessage["teamname"] = script__GameManager.voUserInfo.teamname;
		joinMessage["nation"] = script__GameManager.voUserInfo.nation;

		wsMulti.Send(joinMessage.ToJson());
    }
 
    void OnMessageReceivedByMulti(WebSocket webSocket, string message){
		VOMuliInfo voMuliInfo = JsonMapper.ToObject<VOMuliInfo>(message);

		if(voMuliInfo.api.Equals("JOIN")){
			StartCoroutine(delayMessage(0.0f, voMuliInfo.teamname+"님이 공공의 적 소탕에 참여하셨습니다."));

			// Any marker already named with this id is removed first, so a repeated JOIN for one
			// id leaves a single marker.
			GameObject objItem = GameObject.Find(voMuliInfo.id);               				 
			if(objItem != null){
				Destroy(objItem);
			}
			
			VOMuliPlayerInfo vo = new VOMuliPlayerInfo();
			vo.id = voMuliInfo.id;
			vo.teamname = voMuliInfo.teamname;
			vo.nation = voMuliInfo.nation;
			// A new player starts at the origin of its parent.
			vo.x = 0;
			vo.y = 0;
			createUser(vo, "MULTI_PLAYER");

		}else if(voMuliInfo.api.Equals("PLAYERS")){
			// PLAYERS replaces every player marker with the list sent. Destroy takes effect at the
			// end of the frame, so old and new objects share names until then.
			GameObject[] gos = GameObject.FindGameObjectsWithTag("MULTI_PLAYER");
			foreach(GameObject go in gos){
				Destroy(go);
			}

			for (int i = 0 ; i < voMuliInfo.players.Count; i++) {
				VOMuliPlayerInfo vo = voMuliInfo.players[i];
				createUser(vo, "MULTI_PLAYER");
			}

		}else if(voMuliInfo.api.Equals("MOVE")){
			GameObject objItem = GameObject.Find(voMuliInfo.id);   
			if(objItem != null){
				// MOVE only sets the marker's touch target; Script__MultiPlayer moves the marker.
				// touchMove sends x and y as strings, so they are converted to float here.
				objItem.GetComponent<Script__MultiPlayer>().touchXY = new Vector2(System.Convert.ToSingle(voMuliInfo.x),System.Convert.ToSingle(voMuliInfo.y));
			}

		}else if(voMuliInfo.api.Equals("REMOVE")){
			GameObject objItem = GameObject.Find(voMuliInfo.id);  
			StartCoroutine(delayMessage(0.0f,voMuliInfo.teamname+"님이 나가셨습니다."));
			if(objItem != null){
				Destroy(objItem);
			}

		}else if(voMuliInfo.api.Equals("ENEMY")){
			GameObject[] gos = GameObject.FindGameObjectsWithTag("MULTI_ENEMY");

			// Enemies are built only when none tagged MULTI_ENEMY exist, so later ENEMY lists are
			// ignored while any enemy marker remains.
			if(gos.Length == 0){
				for (int i = 0 ; i < voMuliInfo.enemy.Count; i++) {
					VOMuliPlayerInfo vo = voMuliInfo.enemy[i];
					createUser(vo, "MULTI_ENEMY");
				}
			}

		}
    }

	/// <summary>
	/// The tag string is used twice: as the name of the parent object, because GameObject.Find
	/// searches by name, and as the marker's tag.
	/// </summary>
	private void createUser(VOMuliPlayerInfo voMuliPlayerInfo, string tag){

		GameObject objItem = Instantiate(PF_MULTI_PLAYER);
		objItem.name = voMuliPlayerInfo.id;

		RectTransform rectItem = objItem.GetComponent<RectTransform>();
		objItem.transform.SetParent(GameObject.Find(tag).transform);
		objItem.transform.tag = tag;
		objItem.GetComponent<Script__MultiPlayer>().teamname = voMuliPlayerInfo.teamname;

		rectItem.transform.localPosition = new Vector2(voMuliPlayerInfo.x,voMuliPlayerInfo.y);
		objItem.GetComponent<Script__MultiPlayer>().touchXY = new Vector2(voMuliPlayerInfo.x,voMuliPlayerInfo.y);
		// Scale and rotation are copied from the prefab after SetParent, because reparenting keeps
		// world values and changes the local ones.
		rectItem.transform.localScale = PF_MULTI_PLAYER.transform.localScale;
		rectItem.transform.localRotation = PF_MULTI_PLAYER.transform.localRotation;
		// Nation is 1-based: a nation of "1" picks sprNation[0].
		objItem.transform.GetComponent<Image>().sprite = script__GameManager.sprNation[System.Convert.ToInt32(voMuliPlayerInfo.nation)-1];
		objItem.transform.FindChild("Text").GetComponent<Text>().text = voMuliPlayerInfo.teamname;

		// The local player's marker is found by matching team names.
		if(script__GameManager.voUserInfo.teamname.Equals(voMuliPlayerInfo.teamname)){
			objPLAYER = objItem;
		}


	}
 
    void OnWebSocketErrorByMulti(WebSocket ws, Exception ex){
        if (ws.InternalRequest.Response != null) {
            Debug.LogError("Status: " + ws.InternalRequest.Response.StatusCode + " " + ws.InternalRequest.Response.Message);
        }
        if (ex != null) {
            Debug.LogError(ex.ToString() + "\n\r" + ex.Message + "\n\r" + ex.StackTrace);
        }
    }

    void OnDisable(){
        if(wsMulti != null){
            wsMulti.Close();
        }
    }


    /// <summary>
    /// Every notice is named PUSH_NOTICE, so several can be on screen at once; each is destroyed
    /// four seconds after it appears.
    /// </summary>
    IEnumerator delayMessage(float delayTime, string message){
        yield return new WaitForSeconds(delayTime);
        GameObject objItem = Instantiate(script__GameManager.PF_NOTICE);
		objItem.name = "PUSH_NOTICE";
        objItem.transform.SetParent(GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_POPUP").transform);
        RectTransform rectItem = objItem.GetComponent<RectTransform>();
		rectItem.transform.localPosition = script__GameManager.PF_NOTICE.transform.localPosition;
		rectItem.transform.localScale = script__GameManager.PF_NOTICE.transform.localScale;
		rectItem.transform.localRotation = script__GameManager.PF_NOTICE.transform.localRotation;

        objItem.transform.FindChild("Text").gameObject.GetComponent<Text>().text = message;
        Destroy(objItem, 4.0f);
    }

	/// <summary>
	/// Needs objPLAYER, which is set only once a JOIN or PLAYERS message has listed this team.
	/// </summary>
	public void touchMove(BaseEventData baseEvent){
		PointerEventData pointerEvent = baseEvent as PointerEventData;

		touchXY = pointToRextXY(pointerEvent);

		JsonData moveMessage = new JsonData();
		moveMessage["api"] = "MOVE";
		moveMessage["id"] = objPLAYER.name;
		moveMessage["x"] = touchXY.x.ToString();
		moveMessage["y"] = touchXY.y.ToString();
			
		wsMulti.Send(moveMessage.ToJson());
	}

	public Vector2 pointToRextXY(PointerEventData dat){
		Vector2 localCursor;
		RectTransform rectMap = GameObject.Find("IMG_MAP_STANDARD").GetComponent<RectTransform>();
		Vector2 position = dat.position;
	
		// The null camera suits an overlay canvas. Points outside the map return (0,0).
		if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rectMap,position,null,out localCursor))
			return new Vector2(0,0);
		
		// Casting truncates toward zero: (12.7, -3.4) becomes (12, -3).
		int pX = (int)localCursor.x;
		int pY = (int)localCursor.y;

		return new Vector2(pX,pY);
	}
  }
}
