// Stand-in for the Pushwoosh notifications SDK: nothing reaches the phone. The component keeps the
// scheduled local notifications in `scheduled` (message and delay; clearLocalNotifications empties
// it), and logs each call.
using System.Collections.Generic;
using UnityEngine;

public class PushNotificationsAndroid : MonoBehaviour {
	public class Notification {
		public string message;
		public int seconds;
	}

	public static PushNotificationsAndroid instance;
	public readonly List<Notification> scheduled = new List<Notification>();

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void clearLocalNotifications() {
		scheduled.Clear();
		Debug.Log("Pushwoosh: clearLocalNotifications");
	}

	public void scheduleLocalNotification(string message, int seconds) {
		scheduled.Add(new Notification { message = message, seconds = seconds });
		Debug.Log("Pushwoosh: scheduleLocalNotification in " + seconds + "s: " + message);
	}

	public void setIntTag(string tagName, int value) {
		Debug.Log("Pushwoosh: setIntTag " + tagName + " = " + value);
	}
}
