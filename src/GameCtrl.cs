/*
 * Singleton that runs the game's scene flow and overlays. Home, play, tutor and game-over scenes
 * all go through LoadScene, which starts the fader and swaps the scene one Fader.Duration later.
 * PlayerPrefs keep a play counter and a black-version flag. At game over, the play counter decides
 * whether to ask for a rating, and a static counter spaces out interstitial ads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameCtrl : MonoBehaviour
{
	private const string KeyPlayCounter = "GameCtrl_KeyPlayCounter";
	private const string KeyBlackVersion = "GameCtrl_KeyBlackVersion";
	public const string FlappySceneName = "Flappy";
	public const string StickSceneName = "Stick";
	public const string GameOverSceneName = "GameOver";
	public const string HomeSceneName = "Home";
	public const string ClassicSceneName = "Classic";
	public const string ClassicTutorSceneName = "ClassicTutor";

	/// <summary>
	/// Set in Awake, so it holds whichever instance ran Awake last.
	/// </summary>
	public static GameCtrl Instance { get; private set; }
	public string CurrentPlayScene { get; private set; }
	public int CurrentScoreValue { get; private set; }
	public bool IsAskingRate { get; private set; }

	public Fader fader;
	public Slider micSensor;
	public GameObject menuRate;
	public GameObject menuWaitAds;

	/// <summary>
	/// Static, so it is shared by all instances. It is reset to 0 only when an interstitial is
	/// scheduled.
	/// </summary>
	private static int showAdCounter = 0;
	private State state;

	private void Awake ()
	{
		Instance = this;
	}

	private void Start ()
	{
		fader.gameObject.SetActive (false);
		micSensor.gameObject.SetActive (false);
		menuRate.SetActive (false);
		menuWaitAds.SetActive (false);
		SceneManager.LoadScene (HomeSceneName);
		state = State.Home;

		// The flag is written only when IsFirstOpen is true, and it is checked before
		// CheckFirstOpen runs.
		if (FirebaseUtil.IsFirstOpen ()) {
			PlayerPrefs.SetInt (KeyBlackVersion, 1);
		}
		FirebaseUtil.CheckFirstOpen ();
	}

	private void OnEnable ()
	{
		EventCtrl.Instance.AddListener ("InterstitialAdHidden", OnEvent_InterstitialAdHidden);
	}

	private void OnDisable ()
	{
		EventCtrl.Instance.RemoveListener ("InterstitialAdHidden", OnEvent_InterstitialAdHidden);
	}

	private void OnEvent_InterstitialAdHidden (object sender, object data)
	{
		menuWaitAds.SetActive (false);
	}

	public int GetPlayCounter ()
	{
		return PlayerPrefs.GetInt (KeyPlayCounter, 0);
	}

	public void Play (string sceneName)
	{
		state = State.Battling;
		CurrentPlayScene = sceneName;
		// The count rises before the game ends, so the tenth Play leaves it at 10 for ToGameOver.
		PlayerPrefs.SetInt (KeyPlayCounter, GetPlayCounter () + 1);

		ActionUtil.RunAction (this, Fader.Duration, delegate() {
			micSensor.gameObject.SetActive (true);
		});

		LoadScene (sceneName);
		AdCtrl.Instance.HideBanner ();
	}

	public void ToTutor ()
	{
		state = State.Tutor;
		micSensor.gameObject.SetActive (false);
		LoadScene (ClassicTutorSceneName);
	}

	public void ToHome ()
	{
		state = State.Home;
		micSensor.gameObject.SetActive (false);
		LoadScene (HomeSceneName);
	}

	public void ToGameOver (int scoreValue)
	{
		state = State.GameOver;
		CurrentScoreValue = scoreValue;
		micSensor.gameObject.SetActive (true);

		// Asks only after plays 10, 20, 30 and so on, unless already rated. Otherwise the banner
		// is shown.
		if (!SocialUtil.IsRated () && GetPlayCounter () > 0 && GetPlayCounter () % 10 == 0) {
			IsAskingRate = true;
			ActionUtil.RunAction (this, Fader.Duration, delegate() {
				menuRate.SetActive (true);
			});
		} else {
			IsAskingRate = false;
			AdCtrl.Instance.ShowBanner ();
		}

		LoadScene (GameOverSceneName);

		showAdCounter++;
		bool showAds = false;
		// If no interstitial is loaded on the fifth game over, the counter keeps rising and the
		// next game over with an ad ready shows one.
		if (!Instance.IsAskingRate && showAdCounter >= 5 && AdCtrl.Instance.IsInterstitialLoaded ()) {
			showAds = true;
			showAdCounter = 0;
			menuWaitAds.SetActive (true);
		}

		// showAds is captured here, and the ad appears only after the fade. The
		// OnEvent_InterstitialAdHidden handler then hides menuWaitAds.
		ActionUtil.RunAction (this, Fader.Duration, delegate() {
			if (showAds) {
				AdCtrl.Instance.ShowInterstitial ();
			}
		});
	}

	private void LoadScene (string sceneName)
	{
		fader.FadeIn ();

		// FadeOut begins in the same step as the scene swap, one Fader.Duration after FadeIn.
		ActionUtil.RunAction (this, Fader.Duration, delegate() {
			fader.FadeOut ();
			SceneManager.LoadScene (sceneName);
		});
	}

	public void OnTouchBtn_Rate ()
	{
		menuRate.SetActive (false);
		SocialUtil.Rate ();
	}

	public void OnTouchBtn_Later ()
	{
		menuRate.SetActive (false);
	}

	public bool IsBlackVersion ()
	{
		// An unset key reads as 0, so only a stored 1 counts.
		return PlayerPrefs.GetInt (KeyBlackVersion, 0) == 1;
	}

	private enum State
	{
		Home,
		Battling,
		GameOver,
		Pause,
		Tutor
	}
}
