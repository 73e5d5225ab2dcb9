// Stand-in for the Facebook SDK, a sign-in service that is not rebuilt: sign-in and the post
// succeed and are logged.
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public class FBResult {
	public string Error;
}

public static class FB {
	public static bool IsLoggedIn;

	public static void Login(string scope, FacebookDelegate callback) {
		IsLoggedIn = true;
		Debug.Log("FB login: " + scope);
		callback(new FBResult());
	}

	public static void Feed(string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", FacebookDelegate callback = null) {
		Debug.Log("FB feed: " + linkName + " " + link);
		if (callback != null) {
			callback(new FBResult());
		}
	}
}
