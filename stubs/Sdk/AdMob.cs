// Stand-in for the AdMob Android plugin: no interstitial ever loads, so none is ready or shown;
// requests are recorded and logged.
using System.Collections.Generic;
using UnityEngine;

public static class AdMobAndroid
{
	public static List<string> requests = new List<string>();

	public static void requestInterstital(string adUnitId)
	{
		requests.Add(adUnitId);
		Debug.Log("AdMob: interstitial requested, no fill");
	}

	public static bool isInterstitalReady()
	{
		return false;
	}

	public static void displayInterstital()
	{
		Debug.Log("AdMob: no interstitial to display");
	}
}
