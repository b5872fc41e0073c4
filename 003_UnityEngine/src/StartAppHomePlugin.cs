/*
 * Keeps a StartApp ad loaded across scenes, reloading it on resume; quitting shows an ad whose
 * closing exits the app.
 */
using UnityEngine;
using StartApp;

public class StartAppHomePlugin : MonoBehaviour, StartApp.StartAppWrapper.AdDisplayListener
{
	private bool quitting = false;
	void Start()
	{
		quitting = false;
		if (Constants.OI_VERSION)
		{
			return;
		}
		DontDestroyOnLoad(this.gameObject);

		StartAppWrapper.loadAd();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if ( pauseStatus)
		{
		}
		else
		{
			StartAppWrapper.loadAd();
		}
	}

	void StartAppQuit()
	{
		Debug.Log("StartAppQuit");
		// Passing this as listener makes closing the ad reach adHidden, which quits.
		StartAppWrapper.showAd(this);
		quitting = true;
	}

	public void adHidden()
	{
		Debug.Log("StartApp adHidden -> Quit");
		Application.Quit();
	}
	public void adDisplayed()
	{
	}
	public void adClicked()
	{
	}


	void StartAppShowAd()
	{
		Debug.Log("StartAppShowAd");
		StartAppWrapper.showAd();
		// Preloads the next ad for later calls.
		StartAppWrapper.loadAd();
	}
}
