// Stand-in for the Google Mobile Ads plug-in: an ad always reports loaded and shows nothing.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder { public AdRequest Build() { return new AdRequest(); } }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show() { loaded = false; Debug.Log("Interstitial ad shown" + (string.IsNullOrEmpty(adUnitId) ? "" : " (" + adUnitId + ")")); }
	}
}
