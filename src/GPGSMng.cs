/*
 * Wraps login through Unity's Social API. LoginGPGS starts authentication only when the user is
 * not yet authenticated, and the callback stores the outcome in bLogin. The id and name getters
 * depend on the authenticated state.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

// 구글플레이 게임 로그인 (Social API)
public class GPGSMng : Singleton<GPGSMng> {

	public bool bLogin = false;

	public void InitializeGPGS() {
		bLogin = false;
	}

	public void LoginGPGS() {
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate(LoginCallBackGPGS);
		}
	}

	public void LoginCallBackGPGS(bool result) {
		bLogin = result;
	}

	// 로그인 전에는 null
	public string GetIDGPGS() {
		if (Social.localUser.authenticated) {
			return Social.localUser.id;
		}
		return null;
	}

	public string GetNameGPGS() {
		if (Social.localUser.authenticated) {
			return Social.localUser.userName;
		}
		return null;
	}
}
