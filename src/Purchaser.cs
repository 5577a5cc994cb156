/*
 * Registers four consumable coin packs and one non-consumable ad-free product with Unity IAP in
 * Start. Purchases work only after OnInitialized stores the controller. ProcessPurchase credits
 * coins or sets the ad-free flag, saves the coin counts and refreshes the menu's coin text.
 * Failures are only printed.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener {

	public static Purchaser purchaseMan;

	const string product_1_Dollar = "coins_1";
	const string product_5_Dollar = "coins_5";
	const string product_10_Dollar = "coins_10";
	const string product_20_Dollar = "coins_20";
	const string product_Ad_Free = "ad_free";

	IStoreController controller;

	void Awake () {
		purchaseMan = this;
	}

	void Start () {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		builder.AddProduct (product_1_Dollar, ProductType.Consumable);
		builder.AddProduct (product_5_Dollar, ProductType.Consumable);
		builder.AddProduct (product_10_Dollar, ProductType.Consumable);
		builder.AddProduct (product_20_Dollar, ProductType.Consumable);
		builder.AddProduct (product_Ad_Free, ProductType.NonConsumable);
		UnityPurchasing.Initialize (this, builder);
	}

	/// <summary>
	/// Until the store has initialized, a purchase only prints a message.
	/// </summary>
	void BuyProductID (string id) {
		if (controller == null) {
			print ("Purchase failed: store not initialized");
			return;
		}
		controller.InitiatePurchase (id);
	}

	public void Buy_Product_1_Dollar () {
		BuyProductID (product_1_Dollar);
	}

	public void Buy_Product_5_Dollar () {
		BuyProductID (product_5_Dollar);
	}

	public void Buy_Product_10_Dollar () {
		BuyProductID (product_10_Dollar);
	}

	public void Buy_Product_20_Dollar () {
		BuyProductID (product_20_Dollar);
	}

	public void Buy_Ad_Free () {
		BuyProductID (product_Ad_Free);
	}

	/// <summary>
	/// These are fixed strings, not prices read from the store.
	/// </summary>
	public string[] GetPricesText () {
		return new string[] { "$1", "$5", "$10", "$20" };
	}

	public void OnInitialized (IStoreController controller_, IExtensionProvider extensions) {
		controller = controller_;
	}

	public void OnInitializeFailed (InitializationFailureReason error) {
		print ("Store initialization failed: " + error);
	}

	/// <summary>
	/// Each pack gives 1000 coins per dollar: coins_5 gives 5000. Ad-free stores its flag in prefs
	/// and in Bank.isAdFree.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) {
		string id = args.purchasedProduct.definition.id;

		if (id == product_1_Dollar) {
			Bank.myBank.myMoney += 1000;
		} else if (id == product_5_Dollar) {
			Bank.myBank.myMoney += 5000;
		} else if (id == product_10_Dollar) {
			Bank.myBank.myMoney += 10000;
		} else if (id == product_20_Dollar) {
			Bank.myBank.myMoney += 20000;
		} else if (id == product_Ad_Free) {
			PlayerPrefs.SetInt ("IsAdFree", 9287);
			Bank.isAdFree = true;
		}

		ProgressManager.progress.SaveCoins ();
		// This relies on an object tagged UI carrying MenuUIManager, as the menu scene builds.
		GameObject.FindGameObjectWithTag ("UI").GetComponent<MenuUIManager> ().UpdateCoinsText ();

		// Complete tells Unity IAP the purchase is finished.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason) {
		print ("Purchase failed: " + product.definition.id + ", " + failureReason);
	}
}
