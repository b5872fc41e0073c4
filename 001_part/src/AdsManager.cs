using UnityEngine;

/// <summary>
/// Asks the ad services for ads. type tells the video listener in InitPlugins what a video was
/// for: free gold pays on hide, the forge falls back to an interstitial.
/// </summary>
public class AdsManager
{
	public enum Type
	{
		none,
		freegold,
		itemForge
	}

	public static Type type = Type.none;

	/// <summary>
	/// A placement's content, through the PlayHaven plugin, which falls back to other ads.
	/// </summary>
	public static void ShowAds(string placement)
	{
		if (PlayHavenPlugin.instance != null) {
			PlayHavenPlugin.instance.Request(placement);
		}
	}

	public static void ShowAdMob()
	{
		AdMobAndroid.requestInterstital(Constants.ADMOB_INTERSTITIAL_ID);
		if (AdMobAndroid.isInterstitalReady()) {
			AdMobAndroid.displayInterstital();
		}
	}

	public static void DisplayRewardVideo()
	{
		type = Type.freegold;
		HZVideoAd.show("default");
	}
}
