using UnityEngine;

public static class SocialUtil {

	private const string KeyRated = "SocialUtil_KeyRated";
	private const string StoreURL = "market://details?id=APP_PACKAGE_ID";

	public static bool IsRated() {
		return PlayerPrefs.GetInt(KeyRated, 0) == 1;
	}

	// Marked as rated once the store page is opened.
	public static void Rate() {
		PlayerPrefs.SetInt(KeyRated, 1);
		Application.OpenURL(StoreURL);
	}
}
