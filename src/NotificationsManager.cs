using UnityEngine;

/// <summary>
/// Keeps the device's reminder notification in the selected language while notifications are on.
/// </summary>
public class NotificationsManager : MonoBehaviour {

	public int reminderId = 1;
	public long reminderDelaySeconds = 86400;

	void Start () {
		ChangeNotificationsAccordingToLanguage ();
	}

	public void ChangeNotificationsAccordingToLanguage () {
		if (GlobalVariables.notificationsOn) {
			LocalNotification.SendNotification (reminderId, reminderDelaySeconds, LanguageManager.nameOfApplication, LanguageManager.notificationText);
		}
	}

	public void CancelAllNotificationsLocaly () {
		LocalNotification.CancelAllNotifications ();
	}
}
