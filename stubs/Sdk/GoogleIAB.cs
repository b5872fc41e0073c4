// Stand-in for Google Play in-app billing (GoogleIAB, GoogleIABManager, GoogleIABEventListener): the
// billing service answers, but nothing is ever paid. queryInventory gets no product list
// and purchaseProduct raises purchaseFailedEvent; init only records. Calls are kept in
// GoogleIAB.Requests and logged. Tests raise query success and purchase success with
// GoogleIABManager.Raise*; GoogleIABEventListener forwards the events to the IAP component beside it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB {
	public static readonly List<string> Requests = new List<string>();

	public static void init(string publicKey) { Record("init"); }

	public static void queryInventory(string[] skus) {
		Record("queryInventory " + string.Join(",", skus));
	}

	public static void purchaseProduct(string sku) {
		Record("purchaseProduct " + sku);
		GoogleIABManager.RaisePurchaseFailed("billing service did not take payment for " + sku);
	}

	static void Record(string call) {
		Requests.Add(call);
		Debug.Log("GoogleIAB: " + call);
	}
}

public class GoogleIABManager : MonoBehaviour {
	// Prices by sku, in the order the products were listed.
	public static event Action<Dictionary<string, string>> queryInventorySucceededEvent;
	// (productId, orderId, receipt, signature)
	public static event Action<string, string, string, string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	// Raised by the calls above, and by tests.
	public static void RaiseQueryInventorySucceeded(Dictionary<string, string> pricesBySku) { queryInventorySucceededEvent?.Invoke(pricesBySku); }
	public static void RaisePurchaseSucceeded(string productId, string orderId, string receipt, string signature) { purchaseSucceededEvent?.Invoke(productId, orderId, receipt, signature); }
	public static void RaisePurchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }
}

// Forwards billing events to the IAP component on its own GameObject while enabled.
public class GoogleIABEventListener : MonoBehaviour {
	void OnEnable() {
		GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceeded;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
	}

	void OnDisable() {
		GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceeded;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
	}

	void QueryInventorySucceeded(Dictionary<string, string> pricesBySku) {
		IAP iap = GetComponent<IAP>();
		foreach (KeyValuePair<string, string> sku in pricesBySku)
			iap.ProductReceived(new IAPProduct { productID = sku.Key, price = sku.Value });
	}

	void PurchaseSucceeded(string productId, string orderId, string receipt, string signature) { GetComponent<IAP>().Purchased(productId, 1, orderId, receipt, signature); }
	void PurchaseFailed(string error) { GetComponent<IAP>().Error("Purchase failed", error); }
}
