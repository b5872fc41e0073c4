// Stand-in for the EasyAnalytics (Google Analytics) plug-in: sends nothing. Every call is kept in
// EasyAnalytics.Requests and logged; getClientId() returns one id made for the whole process.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EasyAnalytics {
	public static readonly EasyAnalytics Instance = new EasyAnalytics();
	public static readonly List<string> Requests = new List<string>();
	static readonly string clientId = Guid.NewGuid().ToString();

	EasyAnalytics() { }

	public void trackerWithTrackingId(string trackingId, bool debug) { Record("tracker " + trackingId); }
	public void setStartSession(bool start) { Record("startSession " + start); }
	public void sendView(string screen) { Record("view " + screen); }

	public void sendEventWith(string category, string action, string label, long value, bool dispatch) {
		Record("event " + category + "/" + action + "/" + label + "/" + value);
	}

	public void sendTransaction(string transactionId, long revenue, string affiliation, long tax, long shipping, string currency,
		string sku, string itemName, long price, long quantity, string itemCategory, bool dispatch) {
		Record("transaction " + transactionId + " " + itemName + " x" + quantity + " " + currency + " " + itemCategory);
	}

	public string getClientId() { return clientId; }

	static void Record(string call) {
		Requests.Add(call);
		Debug.Log("EasyAnalytics: " + call);
	}
}
