// Stand-ins for the ad and analytics services and the prefs wrapper, which are not rebuilt: the ad
// manager shows nothing and has one rewarded video loaded when the program starts, which showing
// uses up; analytics logs each event; PlayerPrefsEncryption stores through PlayerPrefs and writes no
// cipher.
using UnityEngine;

public class AdManager : MonoBehaviour {
	public bool remove_ads;
	bool videoLoaded = true;

	public void ShowBanner(bool top) { }
	public void HideBanner() { }
	public void ShowStickeez(string position) { }
	public void HideStickeez() { }
	public void RequestInterstitial() { }
	public void ShowInterstitial() { }
	public bool RewardBaseVideoIsLoaded() { return videoLoaded; }
	public void ShowRewardBasedVideoAd() { videoLoaded = false; }
}

public class AnalyticsManager : MonoBehaviour {
	public void LogEvent(string category, string action) {
		Debug.Log("analytics: " + category + " / " + action);
	}
}

public static class PlayerPrefsEncryption {
	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
	public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
}
