/*
 * Keeps the best classic score in PlayerPrefs and only raises it; a missing entry reads as 0.
 */
using UnityEngine;

public static class Setting {

	private const string KeyBestScore_Classic = "GameOverCtrl_KeyBestScore_Classic";

	public static int GetBestScore() {
		return PlayerPrefs.GetInt(KeyBestScore_Classic, 0);
	}

	public static void UpdateBestScore(int value) {
		// Equal or lower scores leave the saved value as it is.
		if (value > GetBestScore()) {
			PlayerPrefs.SetInt(KeyBestScore_Classic, value);
		}
	}
}
