// Stand-in for the Google Play billing plug-in, a billing service that is not rebuilt: billing is
// supported, every purchase answers unpaid unless a test's own call sets answerPaid; a paid purchase
// is owned until consumed. Events are raised at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchase {
	public string productId;
}

public class GoogleSkuInfo {
	public string productId;
}

public static class GoogleIABManager {
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
	internal static void Inventory(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
	internal static void PurchaseSucceeded(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
	internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
	internal static void ConsumeSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
}

public static class GoogleIAB {
	// Only a test sets this; the store never takes money here.
	public static bool answerPaid;
	public static readonly List<string> owned = new List<string>();

	public static void init(string publicKey) {
		GoogleIABManager.BillingSupported();
	}

	public static void queryInventory(string[] skus) {
		// Each sku asked for comes back as sku info holding only its id, even one that no store
		// lists.
		GoogleIABManager.Inventory(
			skus.Where(owned.Contains).Select(s => new GooglePurchase { productId = s }).ToList(),
			skus.Select(s => new GoogleSkuInfo { productId = s }).ToList());
	}

	public static void purchaseProduct(string sku) {
		if (!answerPaid) {
			GoogleIABManager.PurchaseFailed("unpaid", 1);
			return;
		}
		// A sku that is already owned is added again and the purchase succeeds, whereas Google
		// Play answers a purchase of an owned, unconsumed item with an already-owned error.
		owned.Add(sku);
		GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = sku });
	}

	public static void consumeProduct(string sku) {
		owned.Remove(sku);
		GoogleIABManager.ConsumeSucceeded(new GooglePurchase { productId = sku });
	}
}

namespace Prime31 {
	public static class Utils {
		public static void logObject(object obj) {
			System.Collections.IEnumerable items = obj as System.Collections.IEnumerable;
			Debug.Log(items == null ? obj : string.Join(", ", items.Cast<object>().Select(i => i is GooglePurchase p ? p.productId : i is GoogleSkuInfo s ? s.productId : i)));
		}
	}
}
