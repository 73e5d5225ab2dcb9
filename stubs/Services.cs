// Stand-ins for the ad and analytics services and the prefs wrapper, which are not rebuilt: the ad
// manager keeps what is shown and has one rewarded video loaded when the program starts, which
// showing uses up; analytics logs each event; PlayerPrefsEncryption stores through PlayerPrefs and
// writes no cipher.
using UnityEngine;

public class AdManager : MonoBehaviour {
	public bool remove_ads;
	public bool bannerShown;
	public string stickeez;
	public int interstitialsShown;
	public bool videoLoaded = true;

	public void ShowBanner(bool top) { bannerShown = !remove_ads; }
	public void HideBanner() { bannerShown = false; }
	public void ShowStickeez(string position) { stickeez = remove_ads ? null : position; }
	public void HideStickeez() { stickeez = null; }
	public void RequestInterstitial() { }
	public void ShowInterstitial() { interstitialsShown++; }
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
