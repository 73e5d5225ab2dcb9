/*
 * Connects the Google in-app billing plugin's events to game state. OnEnable subscribes one
 * handler per billing event and OnDisable removes each, so handlers run only while the component
 * is enabled. An inventory query leads either to consuming every owned purchase or to buying every
 * listed SKU, and each successful consume immediately starts a new purchase of the same product. A
 * successful purchase updates encrypted player prefs, the ad manager and on-screen UI according to
 * the product id, then hides the purchase waiting overlay, which query and purchase failures also
 * hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class BillingEventListener : MonoBehaviour {

	/// <summary>
	/// Resolved in OnEnable, which Unity calls before Start, so it is set before any handler
	/// subscribed there can run.
	/// </summary>
	private AdManager adManager;		
	private BillingManager bm;
	private AnalyticsManager analyticsManager;
	/// <summary>
	/// Holds the coin total just written by a coin purchase; it is recomputed from prefs each time,
	/// so it carries no state between purchases.
	/// </summary>
	private int money;
	
	void Start () {
		// BillingManager must sit on this same GameObject; its isInitDone flag is raised by
		// billingSupportedEvent.
		bm = gameObject.GetComponent<BillingManager>();	
		analyticsManager = GameObject.Find("AnalyticsManager").GetComponent<AnalyticsManager>();
	}
	
	void OnEnable() {
		if (adManager == null) {
			adManager = GameObject.Find("AdManager").GetComponent<AdManager>();
		}
		// Each += here has a matching -= in OnDisable; without the removal, the static events
		// would keep a reference to a disabled or destroyed listener.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	void OnDisable() {
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	void billingSupportedEvent() {
		// The not-supported handler leaves this flag unchanged.
		bm.isInitDone = true;
	}
	
	void billingNotSupportedEvent(string error) {
	}
	
	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		Prime31.Utils.logObject(purchases);
		Prime31.Utils.logObject(skus);
		
		// With outstanding purchases, each one is consumed, and consumePurchaseSucceededEvent then
		// buys that product again; with none, a purchase is started for every SKU the query
		// returned. For example, two owned items and three SKUs give two consume calls and no
		// direct purchases.
		if (purchases.Count > 0) {
			foreach (GooglePurchase p in purchases) {
				GoogleIAB.consumeProduct(p.productId);
			}
		} else {
			foreach (GoogleSkuInfo sku in skus) {
				GoogleIAB.purchaseProduct(sku.productId);
			}	
		}
	}
	
	void queryInventoryFailedEvent(string error) {
		// Hides the waiting overlay so the player is not left blocked after a failed query.
		HideWaitting();
	}
	
	void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature) {
	}
	
	void purchaseSucceededEvent(GooglePurchase purchase) {
		// Product ids are matched exactly; an id that matches none of the four branches changes
		// nothing but still reaches HideWaitting below.
		if (purchase.productId.Equals("com.jalriro.trafficracingescape.removeads")) {
			// Persists the ad-free flag so it survives restarts, then hides the current banners at
			// once.
			PlayerPrefsEncryption.SetInt("000000x100", 1);
			adManager.remove_ads = true;
			adManager.HideBanner();
            adManager.HideStickeez();
            GameObject removeAdsBtn = GameObject.Find("RemoveAdsBtn");
            removeAdsBtn.SetActive(false);
            analyticsManager.LogEvent("In App Purchase", "Remove ads successful");
        } else if (purchase.productId.Equals("com.jalriro.trafficracingescape.buy50k")) {
			// Adds to the stored balance, which defaults to 0 when nothing is saved; e.g. a stored
			// 12000 becomes 62000, which is saved and shown in the TotalMoney label.
			money = PlayerPrefsEncryption.GetInt("000000x20", 0) + 50000;
			PlayerPrefsEncryption.SetInt("000000x20", money);
			UILabel totalMoney = GameObject.Find("TotalMoney").GetComponent<UILabel>();
			totalMoney.text = money.ToString();
			SelectCarManager selectCarManager = GameObject.Find("SelectCarManager").GetComponent<SelectCarManager>();
			// Called after the new balance is saved, so anything it reads from prefs already sees
			// the new value.
			selectCarManager.ShowCarSelected();
			analyticsManager.LogEvent("In App Purchase", "Buy 50k successful");
		} else if (purchase.productId.Equals("com.jalriro.trafficracingescape.buy500k")) {
			money = PlayerPrefsEncryption.GetInt("000000x20", 0) + 500000;
			PlayerPrefsEncryption.SetInt("000000x20", money);
			UILabel totalMoney = GameObject.Find("TotalMoney").GetComponent<UILabel>();
			totalMoney.text = money.ToString();
			SelectCarManager selectCarManager = GameObject.Find("SelectCarManager").GetComponent<SelectCarManager>();
			selectCarManager.ShowCarSelected();
			analyticsManager.LogEvent("In App Purchase", "Buy 500k successful");
		} else if (purchase.productId.Equals("com.jalriro.trafficracingescape.unlockallcars")) {
            // Writes 1 to nine stored keys, then disables UnlockAllCarsBtn so this purchase cannot
            // be started from it again.
            PlayerPrefsEncryption.SetInt("000000x22", 1);
            PlayerPrefsEncryption.SetInt("000000x23", 1);
            PlayerPrefsEncryption.SetInt("000000x24", 1);
            PlayerPrefsEncryption.SetInt("000000x25", 1);
            PlayerPrefsEncryption.SetInt("000000x26", 1);
            PlayerPrefsEncryption.SetInt("000000x27", 1);
            PlayerPrefsEncryption.SetInt("000000x28", 1);
            PlayerPrefsEncryption.SetInt("000000x29", 1);
            PlayerPrefsEncryption.SetInt("000000x210", 1);
            GameObject.Find("UnlockAllCarsBtn").GetComponent<UIButton>().isEnabled = false;
			SelectCarManager selectCarManager = GameObject.Find("SelectCarManager").GetComponent<SelectCarManager>();
			selectCarManager.ShowCarSelected();
            analyticsManager.LogEvent("In App Purchase", "Unlock all cars");
        }
		HideWaitting();
	}
	
	void purchaseFailedEvent(string error, int response) {
		HideWaitting();
	}
	
	void consumePurchaseSucceededEvent(GooglePurchase purchase) {
		// Buying again right after each consume lets a consumable product be bought repeatedly;
		// together with the inventory handler this forms a query, consume, purchase chain.
		GoogleIAB.purchaseProduct(purchase.productId);
	}
	
	void consumePurchaseFailedEvent(string error) {
	}
	
	void HideWaitting () {
		// GameObject.Find returns only active objects, so once the overlay is hidden, later calls
		// find nothing and do nothing.
		GameObject obj = null;
		obj = GameObject.Find("Purchase_Watting_Bg");
		if (obj != null) {
			obj.SetActive(false);
		}
	}
}
