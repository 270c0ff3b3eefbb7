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
		case GameCtrl.ClassicSceneName:
			BuildClassic();
			break;
		case GameCtrl.StickSceneName:
			BuildStick();
			break;
		case GameCtrl.FlappySceneName:
			BuildFlappy();
			break;
		case GameCtrl.GameOverSceneName:
			BuildGameOver();
			break;
		}
	}

	// The art is not here: a blank placeholder sprite named after the object.
	private static GameObject NewSprite(string name, string tag = "Untagged") {
		var go = new GameObject(name) { tag = tag };
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		return go;
	}

	private static void AddCamera(float y, Transform target) {
		var go = new GameObject("Main Camera") { tag = "MainCamera" };
		go.transform.position = new Vector3(0, y, -10);
		go.AddComponent<Camera>().orthographicSize = 5;
		go.AddComponent<CameraFollow>().target = target;
	}

	// Prefabs stay inactive, as assets outside the scene would.
	private static PoolData Prefab(EntityType entityType, GameObject prefab, int initCount) {
		prefab.SetActive(false);
		return new PoolData { entityType = entityType, prefObject = prefab, initCount = initCount };
	}

	private static void AddPool(params PoolData[] poolDatas) {
		var go = new GameObject("pool");
		go.SetActive(false);
		go.AddComponent<PoolCtrl>().poolDatas = poolDatas;
		go.SetActive(true);
	}

	private static void BuildClassic() {
		var hero = NewSprite("hero");
		var character = hero.AddComponent<CharacterCtrl>();
		character.idleSprite = hero.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "idle" };
		character.runSprite1 = new Sprite { name = "run 1" };
		character.runSprite2 = new Sprite { name = "run 2" };
		character.jumpSprite = new Sprite { name = "jump" };
		hero.AddComponent<Rigidbody2D>();
		var heroCtrl = hero.AddComponent<ClassicHeroCtrl>();
		heroCtrl.character = character;
		// The bottom sits 0.93 below the hero's y, where PutHeroOnLand puts the land's top.
		heroCtrl.bottomCollider = AddBox(hero, false, new Vector2(0.8f, 0.2f), new Vector2(0, -0.83f));
		AddBox(hero, true, new Vector2(0.8f, 1.6f), new Vector2(0, 0.1f));

		AddCamera(5, hero.transform);
		AddPool(
			ClassicPrefab(EntityType.ClassicLand, "classic-land", false),
			ClassicPrefab(EntityType.ClassicSaw, "classic-saw", true, typeof(ClassicSawCtrl)),
			ClassicPrefab(EntityType.ClassicSpike, "classic-spike", true),
			ClassicPrefab(EntityType.ClassicBlock, "classic-block", true),
			// Balls belong to the block patterns.
			ClassicPrefab(EntityType.ClassicBall, "classic-block", true, typeof(ClassicBallCtrl)));

		var tutorBtn = new GameObject("tutorBtn", typeof(Image));
		var tutorText = new GameObject("tutorText", typeof(Text));
		tutorText.GetComponent<Text>().text = "?";
		tutorText.transform.parent = tutorBtn.transform;

		var battle = new GameObject("battle");
		var battleCtrl = battle.AddComponent<ClassicBattleCtrl>();
		battleCtrl.hero = heroCtrl;
		battleCtrl.scoreText = new GameObject("scoreText").AddComponent<Text>();
		battleCtrl.contactAudioSource = battle.AddComponent<AudioSource>();
		battleCtrl.tutorBtn = tutorBtn;
		battleCtrl.Colors = new[] { new Color(0.9f, 0.4f, 0.3f), new Color(0.3f, 0.6f, 0.9f), new Color(0.4f, 0.8f, 0.4f) };
	}

	private static BoxCollider2D AddBox(GameObject go, bool isTrigger, Vector2 size, Vector2 offset) {
		var box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = isTrigger;
		box.size = size;
		box.offset = offset;
		return box;
	}

	// A unit-size blank sprite that the battle scales, removed once out of the camera.
	private static PoolData ClassicPrefab(EntityType entityType, string tag, bool isTrigger, params System.Type[] ctrls) {
		var go = NewSprite(entityType.ToString(), tag);
		go.AddComponent<BoxCollider2D>().isTrigger = isTrigger;
		go.AddComponent<RemoveOutCamera>();
		foreach (var ctrl in ctrls) {
			go.AddComponent(ctrl);
		}
		return Prefab(entityType, go, 10);
	}

	private static void BuildStick() {
		var hero = NewSprite("hero");
		hero.AddComponent<Rigidbody2D>();
		hero.AddComponent<BoxCollider2D>();
		AddCamera(0, hero.transform);

		var column = NewSprite("StickColumn");
		column.AddComponent<StickColCtrl>();
		column.AddComponent<RemoveOutCamera>();
		var center = NewSprite("StickColCenter");
		center.AddComponent<RemoveOutCamera>();
		AddPool(Prefab(EntityType.StickColumn, column, 4),
			Prefab(EntityType.StickColCenter, center, 4),
			Prefab(EntityType.Stick, NewSprite("Stick"), 4));

		var battle = new GameObject("StickBattle").AddComponent<StickBattleCtrl>();
		battle.hero = hero;
		battle.scoreText = new GameObject("scoreText").AddComponent<Text>();
	}

	private static void BuildFlappy() {
		var hero = NewSprite("hero");
		hero.AddComponent<Rigidbody2D>();
		hero.AddComponent<BoxCollider2D>();
		var heroCtrl = hero.AddComponent<FlappyHeroCtrl>();
		AddCamera(0, hero.transform);

		var land = new GameObject("land") { tag = "land" };
		land.transform.position = new Vector3(0, -5, 0);
		land.transform.localScale = new Vector3(20, 1, 1);
		land.AddComponent<BoxCollider2D>();

		new GameObject("FlappyBattle").AddComponent<FlappyBattleCtrl>().hero = heroCtrl;
	}

	private static void BuildGameOver() {
		var gameOver = new GameObject("GameOver").AddComponent<GameOverCtrl>();
		gameOver.scoreText = new GameObject("scoreText").AddComponent<Text>();
		gameOver.bestScoreText = new GameObject("bestScoreText").AddComponent<Text>();
	}
}
