/*
 * Lazily creates a single AndroidManager object that survives scene loads. It forwards store setup
 * and purchases to InAppBilling's Store, and only logs each purchase result with the product id
 * and the paid flag.
 */
using UnityEngine;
using InAppBilling;

// 안드로이드 스토어 결제 연결
public class AndroidManager : MonoBehaviour {

	private static AndroidManager instance;

	public static AndroidManager GetInstance() {
		if (instance == null) {
			instance = new GameObject("AndroidManager").AddComponent<AndroidManager>();
			DontDestroyOnLoad(instance.gameObject);
		}
		return instance;
	}

	public void InAppInit(bool isTest) {
		Store.Init(isTest);
	}

	public void InAppBuyItem(string payID) {
		Store.Purchase(payID, InAppResult);
	}

	// 스토어 결과
	public void InAppResult(string payID, bool isPaid) {
		Debug.Log("InAppBuyItem " + payID + (isPaid ? " : paid" : " : not paid"));
	}
}
