// Stand-in for Samsung in-app purchase (IAPSamsung, IAPSamsungManager, IAPSamsungItem): the store
// answers, but nothing is ever paid. requestProductData raises retrieveItemInfoFailureEvent and
// purchaseProduct raises purchasedItemFailureEvent; initIAP and showProgressDialog only log.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IAPSamsung {
	public static void initIAP(string itemGroupId, int mode, bool showSuccessDialog) { Record("initIAP " + itemGroupId + " mode " + mode); }
	public static void showProgressDialog(bool show) { Record("showProgressDialog " + show); }

	public static void requestProductData(int itemCount) {
		Record("requestProductData " + itemCount);
		IAPSamsungManager.RaiseRetrieveItemInfoFailure("store gave no item list");
	}

	public static void purchaseProduct(string productId) {
		Record("purchaseProduct " + productId);
		IAPSamsungManager.RaisePurchasedItemFailure("store did not take payment for " + productId);
	}

	static void Record(string call) { Debug.Log("IAPSamsung: " + call); }
}

public static class IAPSamsungManager {
	public static event Action<List<IAPSamsungItem>> retrieveItemInfoSuccessEvent;
	public static event Action<string> retrieveItemInfoFailureEvent;
	public static event Action<List<IAPSamsungItem>> retrievePurchasedItemInfoSuccessEvent;
	public static event Action<string> retrievePurchasedItemInfoFailureEvent;
	public static event Action<string> purchasedItemSuccessEvent;
	public static event Action<string> purchasedItemFailureEvent;

	// Raised by the calls above.
	public static void RaiseRetrieveItemInfoFailure(string error) { retrieveItemInfoFailureEvent?.Invoke(error); }
	public static void RaisePurchasedItemFailure(string error) { purchasedItemFailureEvent?.Invoke(error); }
}

// A store item; the game reads none of its members.
public class IAPSamsungItem { }
