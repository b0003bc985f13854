/*
 * When enabled, opens a WebSocket to the notice endpoint on the configured server, and closing
 * happens on disable. Each message starts delayMessage, which instantiates GameManager's PF_NOTICE
 * under Canvas/PANEL_POPUP, sets its text and destroys it after four seconds. Errors are logged
 * with the HTTP status when a response exists.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;

namespace BestHTTP.WebSocket{
  /// <summary>
  /// 서버 공지 웹소켓. 켜질 때 notice.api 에 접속하고, 받은 공지를 팝업으로 4초간 보여준다.
  /// </summary>
  public class Script__Websocket : Singleton<Script__Websocket>
  {
    public WebSocket wsNotice = null;
	/// <summary>
	/// The URL is built once per instance when the field is initialized, so later changes to the
	/// server setting do not reach this instance.
	/// </summary>
	string url = "ws://" + Script__API.server + "/websocket/";

    void OnEnable(){
        wsNotice = new WebSocket(new Uri(this.url + "notice.api"));

        wsNotice.OnMessage += OnMessageReceivedByNotice;
        wsNotice.OnError += OnWebSocketErrorByNotice;
        wsNotice.Open();
    }

    void OnMessageReceivedByNotice(WebSocket webSocket, string message){
        // Even with a delay of zero, display goes through the coroutine.
        StartCoroutine(delayMessage(0.0f, message));
    }

    void OnWebSocketErrorByNotice(WebSocket ws, Exception ex){
        if (ws.InternalRequest.Response != null) {
            Debug.LogError("Status: " + ws.InternalRequest.Response.StatusCode + " " + ws.InternalRequest.Response.Message);
        }
        if (ex != null) {
            Debug.LogError(ex.Message);
        }
    }

    void OnDisable(){
        if(wsNotice != null){
            wsNotice.Close();
        }
    }

    public IEnumerator delayMessage(float delayTime, string message){
        yield return new WaitForSeconds(delayTime);
        Script__GameManager script__GameManager = GameObject.Find("GameManager").GetComponent<Script__GameManager>();
        GameObject objItem = Instantiate(script__GameManager.PF_NOTICE);
		// PUSH_NOTICE is the name Commands.Frames looks for when echoing notices.
		objItem.name = "PUSH_NOTICE";
        objItem.transform.SetParent(GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_POPUP").transform);
        RectTransform rectItem = objItem.GetComponent<RectTransform>();
		// SetParent keeps the world position by default, so the local position, scale and rotation
		// are reset to the prefab's own.
		rectItem.transform.localPosition = script__GameManager.PF_NOTICE.transform.localPosition;
		rectItem.transform.localScale = script__GameManager.PF_NOTICE.transform.localScale;
		rectItem.transform.localRotation = script__GameManager.PF_NOTICE.transform.localRotation;

        objItem.transform.FindChild("Text").gameObject.GetComponent<Text>().text = message;
        Destroy(objItem, 4.0f);
    }
  }
}
