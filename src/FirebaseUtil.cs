/*
 * Sends play analytics as JSON to a realtime database path built from a stored date string and a
 * generated player id. Both are kept in PlayerPrefs, so they stay the same across sessions.
 * Log_Score numbers each play with a saved counter, and CheckFirstOpen records language and time
 * just once. Requests run as coroutines on GameCtrl.Instance and are dropped when it is null;
 * responses are not read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SimpleFirebaseUnity;

using Firebase.Analytics;

public class FirebaseUtil {

	private const string KeyPlayCounter = "FirebaseUtil_KeyPlayCounter";
	private const string KeyPlayerId = "FirebaseUtil_KeyPlayerId";
	private const string KeyFirstPlay = "FirebaseUtil_KeyFirstPlay";
	private const string KeyVersion = "Firebase_KeyVersion";
	private const string KeyDatePath = "FirebaseUtil_KeyDatePath";
	private const string URL = "https://realtime-db.example/app-data";
	private const string RestType_Patch = "PATCH";
	private const int CurrentVersion = 25;

	private static bool allowRequest = true;
	private static string GetShortStringTimeNowUTC7() {
		// Adds 252000000000 ticks, which is seven hours at 100 ns per tick, to UTC before
		// formatting as day/month hours:minutes.
		DateTime newTime = new DateTime(DateTime.UtcNow.Ticks + 252000000000);

		return string.Format("{0:dd/MM HH:mm}", newTime);
	}
	private static string UserDataURL {
		get {
			return URL + "/" + GetDatePath() + "/" + GetPlayerId() + ".json";
		}
	}


	public static void Log_Score(int score) {
		// The counter is saved before sending, so the first score goes under _p1 and the next
		// under _p2, even if a request fails.
		int playCounter = PlayerPrefs.GetInt(KeyPlayCounter, 0) + 1;
		PlayerPrefs.SetInt(KeyPlayCounter, playCounter);

		var postData = new Dictionary<string, string>();
		postData.Add("_p" + playCounter, score.ToString());
		postData.Add("_r", GetShortStringTimeNowUTC7());
		Request(UserDataURL, postData, RestType_Patch);
	}

	public static void CheckFirstOpen() {
		// IsFirstOpen reads the same key, so it returns false once this has run.
		if (!PlayerPrefs.HasKey(KeyFirstPlay)) {

			var postData = new Dictionary<string, string>();

			PlayerPrefs.SetInt(KeyFirstPlay, 1);

			postData.Add("_l", Application.systemLanguage.ToString());
			postData.Add("_a", GetShortStringTimeNowUTC7());

			Request(UserDataURL, postData, RestType_Patch);
		}
	}
	public static bool IsFirstOpen() {
		return !PlayerPrefs.HasKey(KeyFirstPlay);
	}
	//	restType: PUSH, PATCH, DELETE,
	private static void Request(string url, System.Object postData = null, string restType = null) {
		if (GameCtrl.Instance != null) {
			GameCtrl.Instance.StartCoroutine(RequestCoroutine(url, postData, restType));
		}
	}
	private static string GetPlayerId() {
		if (!PlayerPrefs.HasKey(KeyPlayerId)) {
			// Dividing ticks by 10000000 gives whole seconds since a fixed reference time. The
			// suffix ranges from 100 to 998 because Random.Range excludes its int maximum.
			long currentDayDiffs = (DateTime.UtcNow.Ticks - new DateTime(2016, 12, 20).Ticks) / 10000000;
			string tempId =  currentDayDiffs + "-" + UnityEngine.Random.Range(100, 999);
			PlayerPrefs.SetString(KeyPlayerId, tempId);
		}
		return PlayerPrefs.GetString(KeyPlayerId);
	}

	private static string GetDatePath() {
		if (!PlayerPrefs.HasKey(KeyDatePath)) {
			var newTime = new DateTime(DateTime.UtcNow.Ticks + 252000000000);

			// Stored once as day-month without padding, for example 5-3, so all of a player's data
			// stays under the date of first use.
			PlayerPrefs.SetString(KeyDatePath, newTime.Day + "-" + newTime.Month);
		}
		return PlayerPrefs.GetString(KeyDatePath, "xxx");
	}

	private static IEnumerator RequestCoroutine(string url, System.Object postData = null, string restType = null) {
		WWW www;
		// With a rest type, the JSON body goes out with a method-override header. Otherwise a body
		// makes a plain POST and no body makes a GET.
		if (!string.IsNullOrEmpty(restType)) {

			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("Content-Type", "application/json");
			headers.Add("X-HTTP-Method-Override", restType);

			var bytes = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(MiniJSON.Json.Serialize(postData));

			www = new WWW(url, bytes, headers);

		}
		else if (postData != null) {

			var bytes = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(MiniJSON.Json.Serialize(postData));

			www = new WWW(url, bytes);

		}
		else {
			www = new WWW(url);
		}


		yield return www;
	}

}
