// Stand-in for the MobileAppTracking (MAT) SDK: measures nothing. Every call is logged.
using System.Collections.Generic;
using UnityEngine;

public static class MATBinding {
	/// <summary>
	/// conversionKey is ignored here; the MAT SDK's Init uses it with the advertiser id to set up
	/// measurement.
	/// </summary>
	public static void Init(string advertiserId, string conversionKey) { Record("Init " + advertiserId); }
	public static void SetExistingUser(bool existing) { Record("SetExistingUser " + existing); }
	public static void SetPackageName(string packageName) { Record("SetPackageName " + packageName); }
	public static void SetUserId(string userId) { Record("SetUserId " + userId); }
	public static void MeasureSession() { Record("MeasureSession"); }

	public static void MeasureActionWithEventItems(string eventName, MATItem[] items, int itemCount, string referenceId, double revenue,
		string currency, int transactionState, string receipt, string receiptSignature) {
		List<string> names = new List<string>();
		for (int i = 0; i < itemCount; i++) names.Add(items[i].name + " x" + items[i].quantity);
		Record("MeasureAction " + eventName + " [" + string.Join(", ", names) + "] ref " + referenceId + " revenue " + revenue);
	}

	static void Record(string call) { Debug.Log("MAT: " + call); }
}

public class MATItem {
	public string name;
	public double unitPrice;
	public int quantity;
	public double revenue;
}
