using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

#if UNITY_ANDROID
using KATOOA;
#endif

public class InitPlugins : MonoBehaviour {
	
    [HideInInspector]
	public GameObject intro;
	[HideInInspector]
    public UILabel introLabel;
	[HideInInspector]
	public GameObject introTapLabel;
	public float[] introLabelDelay = new float[3];
	bool introDone = false;
	
	[HideInInspector]
	public GameObject loading;
	
	bool popupDismissed = false;
	
	void Awake() {
		
		string myLang = "English";
		
		if(Application.systemLanguage.ToString().Contains("Portuguese")) {
			myLang = "Portuguese";
		}
		
		if(Application.systemLanguage.ToString().Contains("Japanese")) {
			myLang = "Japanese";
		}
		
		PlayerPrefs.SetString( "Language", myLang );
		PlayerPrefs.Save();
	}
	
	void FacebookInitCallback() {
	}
	
	IEnumerator Start() {
		
		Profile.SetGold(PlayerPrefs.GetInt("gold", Constants.START_GOLD_AMOUNT));
		Profile.SetGem(PlayerPrefs.GetInt("gem", Constants.START_GEM_AMOUNT));

        HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);
		
		HZVideoAd.fetch ("default");
		HZVideoAd.setDisplayListener((adState, adTag) => {
			if (adState == "failed" || adState == "show") {
				HZVideoAd.fetch ("default");
			}
			
			if(adState == "failed") {
				if(AdsManager.type == AdsManager.Type.itemForge) {
					HZInterstitialAd.show ("default");
				}
				else if(AdsManager.type == AdsManager.Type.freegold) {
					PopUpManager.GetInstance().Show(Localization.instance.Get("STR_MAT_WATCH_VIDEO_TITLE"), 
					                                Localization.instance.Get("STR_MAT_VIDEO_NOT_AVAILABLE"), PopUpManager.PopUpButtons.Ok);
				}
			}
			
			if(adState == "audio_starting") {
				AudioListener.pause = true;
			}
			if(adState =="audio_finished") {
				AudioListener.pause = false;
			}	
			if(adState == "hide" && AdsManager.type == AdsManager.Type.freegold) {
				Profile.AddGold(Constants.VUNGLE_GOLD_REWARD);
				PopUpManager.GetInstance().Show(Localization.instance.Get("STR_MAT_WATCH_VIDEO_TITLE"), 
				                                string.Format(Localization.instance.Get("STR_GOLD_RECIEVED"), Constants.VUNGLE_GOLD_REWARD), PopUpManager.PopUpButtons.Ok);
				
				GameObject mainCamera = GameObject.Find("_Main Camera");
				if(mainCamera != null) {
					mainCamera.SendMessage("UpdateGoldUI", SendMessageOptions.RequireReceiver);
				}
			}			
		});
		
		HZInterstitialAd.fetch ("default");
		HZInterstitialAd.setDisplayListener((adState, adTag) => {
			if (adState == "failed") {
				AdsManager.ShowAdMob ();
				HZInterstitialAd.fetch ("default");
			}
			if (adState == "audio_starting") {
				AudioListener.pause = true;
			}
			if (adState =="audio_finished") {
				AudioListener.pause = false;
			}		
			if (adState == "show") {
				HZInterstitialAd.fetch (adTag);
			}
		});

		AchievementsManager.instance.Initialize();
		
		
		PushNotificationsAndroid.instance.clearLocalNotifications();
		 
		
		EasyAnalytics.Instance.trackerWithTrackingId(Constants.GOOGLE_ANALYTICS_ANDROID_ID,false);
		EasyAnalytics.Instance.setStartSession(true);
		EasyAnalytics.Instance.sendView("/DemonsAndDungeons");
		MATBinding.Init (Constants.MAT_ADVERTISER_ID, Constants.MAT_CONVERTION_KEY_ANDROID);
		
		bool isExistingUser = PlayerPrefs.GetInt(Constants.TUTORIAL_KEY, 0) > 0 ? true : false;
		if(isExistingUser) {
			MATBinding.SetExistingUser(true);
		}
		
		MATBinding.SetPackageName(Constants.MAT_PACKAGE_NAME);
		MATBinding.MeasureSession();
		
		NPGameSettings settings = new NPGameSettings();
		settings.RankingDisplayStyle = NPRankingDisplayStyle.Invisible;
		settings.NotificationPosition = NPNotificationPosition.BottomCenter;
		settings.RankingDisplayAlignment = NPRankingDisplayAlignment.Bottom;
		if (Application.platform == RuntimePlatform.Android) {
			Nextpeer.Init(Constants.NEXTPEER_GAMEKEY_ANDROID, settings);
		}
		
		LoadGame();
		
		yield return null;
	}
	
	void Sigin() {
	}
	
	void Close() {
		popupDismissed = true;
	}
	
	void LoadGame() {
		loading.SetActive(true);
		intro.SetActive(false);
		
		PlayerPrefs.SetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY, 0);
		
		Application.LoadLevel("menu_new");
	}
	
	
	
	
}
