// Stand-in for the Unity Ads helper: ads always report ready and show nothing.
public static class UnityAdsHelper
{
	public static bool IsReady(string zoneId) { return true; }
}
