/// <summary>
/// Banner size choices: one enum for Android ads, one for general banners.
/// </summary>
public enum AdMobAndroidAd
{
	phone320x50,
	tablet300x250,
	tablet468x60,
	tablet728x90,
	smartBanner
}


public enum AdMobBanner
{
	Phone_320x50,
	Tablet_300x250,
	Tablet_468x60,
	Tablet_728x90,
	SmartBanner
}
