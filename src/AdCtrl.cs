/*
 * Singleton ad manager. On enable it loads a hidden bottom banner through Google Mobile Ads and
 * preloads an AppLovin interstitial, unless Purchaser reports that ads were removed. On disable it
 * destroys the ad objects. It listens on EventCtrl for purchase results to hide the banner, and it
 * turns AppLovin's hidden-interstitial message into an InterstitialAdHidden event. Interstitials
 * prefer a loaded Google ad and fall back to AppLovin.
 */
using UnityEngine;
using System;

using GoogleMobileAds.Api;

public class AdCtrl : MonoBehaviour {

	public static AdCtrl Instance {
		get;
		private set;
	}
	public bool bannerShowing {
		get;
		private set;
	}
	private InterstitialAd interstitial;
	private BannerView bannerView;
	private Coroutine coroutineShowBanner;

	private bool inited;

	private const string Id_Banner = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";
	private const string Id_Interstitial = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";
	private const string Id_UnityGame = "UNITY_GAME_ID";

	void Awake() {
		Instance = this;
	}
	void OnEnable() {
		Init();

		// Needs EventCtrl.Instance to be set already, so EventCtrl's Awake must run before this
		// object is enabled.
		EventCtrl.Instance.AddListener("PurchaseFinish", OnPurchaseFinish);
	}
	void OnDisable() {
		if (inited) {
			Destroy();
		}

		EventCtrl.Instance.RemoveListener("PurchaseFinish", OnPurchaseFinish);
	}
	/// <summary>
	/// The data is cast without a check, so PurchaseFinish must carry a
	/// Purchaser.PurchaseFinishEventData; only a successful purchase hides the banner.
	/// </summary>
	private void OnPurchaseFinish(object sender, object data) {
		var eventData = (Purchaser.PurchaseFinishEventData) data;
		if (eventData.success) {
			HideBanner();
		}
	}

	/// <summary>
	/// Receives AppLovin messages sent to the object registered by name in Init. The next
	/// interstitial is preloaded before the close is announced.
	/// </summary>
	void onAppLovinEventReceived(string ev) {
		if (ev.Contains("HIDDENINTER")) {
			// hidden add
			AppLovin.PreloadInterstitial();

			EventCtrl.Instance.TriggerEvent("InterstitialAdHidden");
		}
	}
	private void Init() {
		// The flag is set before the ads-removed check, so a buyer still counts as initialized and
		// OnDisable still runs Destroy, which skips the null ad objects.
		inited = true;

		if (Purchaser.Instance.IsBoughtRemoveAds()) {
			return;
		}

		InitBanner();
		LoadBanner();
		// The banner is loaded right away but stays hidden until ShowBanner is called.
		HideBanner();

		AppLovin.InitializeSdk();
		AppLovin.SetUnityAdListener(gameObject.name);
		AppLovin.PreloadInterstitial();
	}
	private void Destroy() {
		inited = false;

		if (bannerView != null) {
			bannerView.Destroy();
			bannerView = null;
		}
		if (interstitial != null) {
			interstitial.Destroy();
			interstitial = null;
		}
	}
	public bool IsInited() {
		return inited;
	}
	private void InitBanner() {
		bannerView = new BannerView(Id_Banner, AdSize.SmartBanner, AdPosition.Bottom);
	}
	private void InitInterstitial() {
		interstitial = new InterstitialAd(Id_Interstitial);

		interstitial.OnAdClosed += HandleOnInterstitialAdClosed;
	}

	private AdRequest CreateAdRequest() {
		return new AdRequest
			.Builder()
			.Build();
	}

	private void LoadBanner() {
		bannerView.LoadAd(CreateAdRequest());
	}
	public void ShowBanner() {
		// A purchase made after Init is checked here too, so the banner is not shown once ads are
		// removed.
		if (bannerView != null && !Purchaser.Instance.IsBoughtRemoveAds()) {
			bannerView.Show();
			bannerShowing = true;
		}
	}
	public void HideBanner() {
		if (bannerView != null) {
			bannerView.Hide();
			bannerShowing = false;
			// A show coroutine held in coroutineShowBanner is also stopped and cleared.
			if (coroutineShowBanner != null) {
				StopCoroutine(coroutineShowBanner);
				coroutineShowBanner = null;
			}
		}
	}

	public bool IsInterstitialLoaded() {
		// Checks the networks in the same order that ShowInterstitial uses.
		if (interstitial != null && interstitial.IsLoaded()) {
			return true;
		}
		if (AppLovin.HasPreloadedInterstitial()) {
			return true;
		}
		return false;
	}
	public void ShowInterstitial() {
		if (Purchaser.Instance.IsBoughtRemoveAds()) {
			return;
		}

		if (interstitial != null && interstitial.IsLoaded()) {
			interstitial.Show();
		} else if (AppLovin.HasPreloadedInterstitial()) {
			AppLovin.ShowInterstitial();
		}
	}
	public void ShowInterstitialDelay(float delayTime) {
		// The ads-removed check runs when the delay ends, not when the show is requested.
		ActionUtil.RunAction(this, delayTime , () => {
			ShowInterstitial();
		});
	}
	private void LoadInterstitial() {
		if (interstitial != null) {
			interstitial.LoadAd(CreateAdRequest());
		}
	}

	/// <summary>
	/// Reloads after each close so the next ShowInterstitial has an ad ready.
	/// </summary>
	private void HandleOnInterstitialAdClosed(object sender, EventArgs args) {
		LoadInterstitial();
	}

	public bool IsRewardedVideoAvailable() {
		return false;
	}
	public static void ShowRewardVideo() {
	}
}
