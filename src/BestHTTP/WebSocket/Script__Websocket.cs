using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace BestHTTP.WebSocket{
  /// <summary>
  /// 서버 공지 웹소켓
  /// </summary>
  public class Script__Websocket : Singleton<Script__Websocket>
  {
    public WebSocket wsNotice = null;

    public IEnumerator delayMessage(float delayTime, string message){
        yield return new WaitForSeconds(delayTime);
        Script__GameManager script__GameManager = GameObject.Find("GameManager").GetComponent<Script__GameManager>();
        GameObject objItem = (GameObject)Instantiate(script__GameManager.PF_NOTICE);
		objItem.name = "PUSH_NOTICE";
        objItem.transform.SetParent(GameObject.Find("Canvas").gameObject.transform.FindChild("PANEL_POPUP").transform);
        RectTransform rectItem = objItem.GetComponent<RectTransform>();
		rectItem.transform.localPosition = script__GameManager.PF_NOTICE.transform.localPosition;
		rectItem.transform.localScale = script__GameManager.PF_NOTICE.transform.localScale;
		rectItem.transform.localRotation = script__GameManager.PF_NOTICE.transform.localRotation;

        objItem.transform.FindChild("Text").gameObject.GetComponent<Text>().text = message;
        Destroy(objItem, 4.0f);
    }
  }
}
