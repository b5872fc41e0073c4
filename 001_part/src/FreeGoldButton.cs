/*
 * Asks the player in a pop-up whether to watch a reward video. OK makes the stored ButtonAction
 * call ShowVideo on a target object, which starts the ad through AdsManager.
 */
using UnityEngine;
using System.Collections;

public class FreeGoldButton : MonoBehaviour {
	
	/// <summary>
	/// Static, so the latest request from any instance replaces the pending action.
	/// </summary>
	public static ButtonAction actionOK;

	//no more MAT
	public void FreeGold() {
	}
	
	public void FreeGoldVungle() {
		actionOK = new ButtonAction();
		// Targets a scene object found by name rather than this one, so ShowVideo runs on that
		// object.
		GameObject videoButton = GameObject.Find("ButtonFreeGoldVungle");
		actionOK.Init(videoButton, "ShowVideo" , null);
		string msg = string.Format(Localization.instance.Get("STR_MAT_WATCH_VIDEO_QUESTION"), Constants.VUNGLE_GOLD_REWARD);
		PopUpManager.GetInstance().Show(Localization.instance.Get("STR_MAT_WATCH_VIDEO_TITLE"), msg, PopUpManager.PopUpButtons.OkCancel, actionOK);
	}
	
	public void FreeGoldVungleInGame() {
		actionOK = new ButtonAction();
		actionOK.Init(gameObject, "ShowVideo" , null);
		string msg = string.Format(Localization.instance.Get("STR_MAT_WATCH_VIDEO_QUESTION"), Constants.VUNGLE_GOLD_REWARD);
		PopUpManager.GetInstance().Show(Localization.instance.Get("STR_MAT_WATCH_VIDEO_TITLE"), msg, PopUpManager.PopUpButtons.OkCancel, actionOK);
	}
	
	
	//this is called by ButtonAction from PopUpManager
	public IEnumerator ShowVideo() {
		
		AdsManager.DisplayRewardVideo();
		
		yield return null;
	}
}
