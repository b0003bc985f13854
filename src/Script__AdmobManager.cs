/*
 * Loads an interstitial for adUnitId at Start. showAdmob shows the ad only once it is loaded and
 * then requests the next one, and does nothing otherwise.
 */
using UnityEngine;
using GoogleMobileAds.Api;

// 애드몹 전면광고
public class Script__AdmobManager : MonoBehaviour {

	public string adUnitId = string.Empty;
	private InterstitialAd interstitial;

	void Start() {
		requestInterstitial();
	}

	private void requestInterstitial() {
		interstitial = new InterstitialAd(adUnitId);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public void showAdmob() {
		if (interstitial.IsLoaded()) {
			interstitial.Show();
			requestInterstitial();
		}
	}
}
