/*
 * On menu start, clears local notifications and, when the setting is on (the default), schedules
 * three with the same localized text. It then waits for any open popup to close before granting
 * the daily bonus.
 */
using UnityEngine;
using System.Collections;


public class MainMenu : MonoBehaviour 
{
	
	IEnumerator Start()
	{
		if( PlayerPrefs.GetInt("NOTIFICATIONS_ON", 1) == 1)
		{
			PushNotificationsAndroid.instance.clearLocalNotifications();
			yield return new WaitForEndOfFrame();
			
			// The delays are 72000, 144000 and 216000, evenly spaced, and each call runs on a
			// later frame.
			PushNotificationsAndroid.instance.scheduleLocalNotification( Localization.instance.Get( "STR_NOTIFICATION_WOSH"), 60 * 60 * 20);
		
			yield return new WaitForEndOfFrame();
			
			PushNotificationsAndroid.instance.scheduleLocalNotification( Localization.instance.Get( "STR_NOTIFICATION_WOSH"), 60 * 60 * 40);
			
			yield return new WaitForEndOfFrame();
			
			PushNotificationsAndroid.instance.scheduleLocalNotification( Localization.instance.Get( "STR_NOTIFICATION_WOSH"), 60 * 60 * 60);
		}
		else 
		{
			PushNotificationsAndroid.instance.clearLocalNotifications();
			yield return new WaitForEndOfFrame();
		}
		
		StartCoroutine( ShowDailyReward());
		
		yield return null;
	}
	
	IEnumerator ShowDailyReward()
	{
		yield return new WaitForSeconds( 0.25f);
		
		PopUpManager pop = PopUpManager.GetInstance();
		// Polls every frame until no popup is on screen, so the bonus message gets its own turn.
		while( pop.inScreen)
		{
			yield return null;
		}
		
		// The popup shows 100 and AddGold grants 100, so the two values must stay equal.
		if( utils.CheckForTomorrow( true))
		{
			Localization loc = Localization.instance;
			PopUpManager.GetInstance().ShowChallengeMessage( loc.Get( "STR_DAILY_BONUS"),
												    loc.Get( "STR_DAILY_BONUS_MESSAGE"),
												    PopUpManager.PopUpButtons.Ok,
												    null,
												    string.Empty,
												    100,
												    0);
			Profile.AddGold( 100, true);
		}
		
		yield return null;
	}
}
