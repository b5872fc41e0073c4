// Stand-in for the Upsight (PlayHaven) SDK: the content server is not reachable. Every
// sendContentRequest(placement, ...) raises UpsightManager.contentRequestFailedEvent(placement,
// "content server not reachable"); init, requestAppOpen and trackInAppPurchase only log. Tests
// raise a dismissal and a purchase with UpsightManager.Raise*.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Upsight {
	public static void init(string token, string secret, string gcmProjectNumber) { Record("init " + token); }
	public static void requestAppOpen() { Record("requestAppOpen"); }

	public static void sendContentRequest(string placementId, bool purchaseCallback, bool purchaseRestore, Dictionary<string, object> dimensions) {
		Record("sendContentRequest " + placementId);
		UpsightManager.RaiseContentRequestFailed(placementId, "content server not reachable");
	}

	public static void trackInAppPurchase(string sku, int quantity, UpsightAndroidPurchaseResolution resolution, double price, string receipt, string store) {
		Record("trackInAppPurchase " + sku + " x" + quantity + " " + resolution + " " + price + " " + store);
	}

	static void Record(string call) { Debug.Log("Upsight: " + call); }
}

public static class UpsightManager {
	public static event Action<string> contentRequestLoadedEvent;
	public static event Action<string, string> contentRequestFailedEvent;
	public static event Action<string> contentWillDisplayEvent;
	public static event Action<string, string> contentDismissedEvent;
	public static event Action<UpsightPurchase> makePurchaseEvent;

	// Raised by sendContentRequest, and by tests.
	public static void RaiseContentRequestFailed(string placementId, string error) { contentRequestFailedEvent?.Invoke(placementId, error); }
	public static void RaiseContentDismissed(string placementId, string dismissType) { contentDismissedEvent?.Invoke(placementId, dismissType); }
	public static void RaiseMakePurchase(string productIdentifier) { makePurchaseEvent?.Invoke(new UpsightPurchase { productIdentifier = productIdentifier }); }
}

// A purchase asked for by Upsight content.
public class UpsightPurchase {
	public string productIdentifier;
}
