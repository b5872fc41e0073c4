// Stand-in for the Heyzap ads SDK (HeyzapAds, HZVideoAd, HZInterstitialAd): no ad is ever available
// (isAvailable is false); every show(tag) ends at once with the display listener receiving
// ("failed", tag). Calls other than isAvailable are kept in HeyzapAds.Requests and logged. Tests
// raise any other display state (e.g. "hide" after a watched video) with RaiseDisplay.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds {
	public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;
	public static readonly List<string> Requests = new List<string>();

	public static void start(string publisherId, int flags) { Record("start " + publisherId + " flags " + flags); }

	internal static void Record(string call) {
		Requests.Add(call);
		Debug.Log("Heyzap: " + call);
	}
}

public static class HZVideoAd {
	static Action<string, string> listener;

	public static void setDisplayListener(Action<string, string> displayListener) { listener = displayListener; }
	public static void fetch(string tag) { HeyzapAds.Record("video fetch " + tag); }
	public static bool isAvailable(string tag) { return false; }

	public static void show(string tag) {
		HeyzapAds.Record("video show " + tag);
		RaiseDisplay("failed", tag);
	}

	// Test hook: the display listener receives (state, tag).
	public static void RaiseDisplay(string state, string tag) { listener?.Invoke(state, tag); }
}

public static class HZInterstitialAd {
	static Action<string, string> listener;

	public static void setDisplayListener(Action<string, string> displayListener) { listener = displayListener; }
	public static void fetch(string tag) { HeyzapAds.Record("interstitial fetch " + tag); }

	public static void show(string tag) {
		HeyzapAds.Record("interstitial show " + tag);
		listener?.Invoke("failed", tag);
	}
}
