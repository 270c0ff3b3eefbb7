using UnityEngine;

public class Purchaser : MonoBehaviour {

	public const string ProductId_RemoveAds = "remove_ads";

	public static Purchaser Instance {
		get;
		private set;
	}

	/// <summary>
	/// Sent with the PurchaseFinish event.
	/// </summary>
	public class PurchaseFinishEventData {
		public bool success;
	}

	void Awake() {
		Instance = this;
	}

	public bool IsBoughtRemoveAds() {
		return Billing.IsBought(ProductId_RemoveAds);
	}
}
