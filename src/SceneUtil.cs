using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds what the engine's scenes would hold: Boot the lasting objects of the first scene, and
/// each loaded scene's layout, with only the objects and inspector fields that the code looks up.
/// </summary>
public static class SceneUtil {

	public static void Boot() {
		var game = new GameObject("Game");
		game.AddComponent<DontDestroyOnLoad>();
		game.AddComponent<EventCtrl>();
		game.AddComponent<Purchaser>();
		game.AddComponent<AdCtrl>();
		var mic = game.AddComponent<MicCtrl>();
		var gameCtrl = game.AddComponent<GameCtrl>();

		gameCtrl.fader = AddChild<Image>(game, "fader").gameObject.AddComponent<Fader>();
		gameCtrl.micSensor = mic.micSensor = AddChild<Slider>(game, "micSensor");
		mic.ampText = AddChild<Text>(game, "ampText");
		gameCtrl.menuRate = AddChild<Transform>(game, "menuRate").gameObject;
		gameCtrl.menuWaitAds = AddChild<Transform>(game, "menuWaitAds").gameObject;

		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	private static T AddChild<T>(GameObject parent, string name) where T : Component {
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	private static void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
		switch (scene.name) {
		case GameCtrl.HomeSceneName:
			new GameObject("Home").AddComponent<HomeCtrl>();
			break;
		case GameCtrl.ClassicTutorSceneName:
			new GameObject("ClassicTutor").AddComponent<ClassicTutorCtrl>();
			break;
		}
	}
}
