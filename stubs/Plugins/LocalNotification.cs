// Stand-in of the device's local notifications: scheduled notifications are kept in a list instead of reaching a phone.
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification : MonoBehaviour {

	public class Notification {
		public int id;
		public long delaySeconds;
		public string title;
		public string message;
	}

	public static List<Notification> scheduled = new List<Notification> ();

	public static void SendNotification (int id, long delaySeconds, string title, string message) {
		scheduled.RemoveAll (n => n.id == id);
		scheduled.Add (new Notification { id = id, delaySeconds = delaySeconds, title = title, message = message });
		Debug.Log ("LocalNotification: " + id + " in " + delaySeconds + " s: " + title + " - " + message);
	}

	public static void CancelAllNotifications () {
		scheduled.Clear ();
		Debug.Log ("LocalNotification: all cancelled");
	}
}
