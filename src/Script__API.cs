/*
 * Posts each call as a form to the game server's /api/ path in a coroutine. It passes the response
 * text to the public GameManager method with the same name. Network errors are logged and skip the
 * handler. Exceptions thrown inside a handler are unwrapped and logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// 게임 서버 API 호출. 응답은 Script__GameManager 의 같은 이름 메서드로 넘긴다.
public class Script__API : Singleton<Script__API> {

	// 서버 주소: GAME_SERVER 설정 (기본 127.0.0.1:5080)
	public static string server {
		get {
			string value = Environment.GetEnvironmentVariable("GAME_SERVER");
			// GAME_SERVER is read on every access, and an unset or empty value falls back to the
			// built-in default.
			return string.IsNullOrEmpty(value) ? "127.0.0.1:5080" : value;
		}
	}

	public void callAPI(string api, string extra, Dictionary<string, string> param) {
		StartCoroutine(request(api, extra, param));
	}

	IEnumerator request(string api, string extra, Dictionary<string, string> param) {
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> field in param) {
			form.AddField(field.Key, field.Value);
		}

		WWW www = new WWW("http://" + server + "/api/" + api, form);
		yield return www;

		if (www.error != null) {
			Debug.LogError(api + " : " + www.error);
			yield break;
		}

		// NEWUSER, TOPRANK 목록도 getUserList 로 그린다.
		string handler = api;
		if ("getUserListByNP".Equals(api) || "getUserListByLevel".Equals(api)) {
			handler = "getUserList";
		}

		Script__GameManager script__GameManager = GameObject.Find("GameManager").GetComponent<Script__GameManager>();
		MethodInfo method = typeof(Script__GameManager).GetMethod(handler);
		try {
			// A one-parameter handler receives only the response text; any other handler also
			// receives extra.
			if (method.GetParameters().Length == 1) {
				method.Invoke(script__GameManager, new object[] { www.text });
			} else {
				method.Invoke(script__GameManager, new object[] { www.text, extra });
			}
		} catch (TargetInvocationException e) {
			Debug.LogException(e.InnerException);
		}
	}
}
