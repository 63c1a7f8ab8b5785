// Stand-in of the analytics SDK: events are only logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAgent : MonoBehaviour {

	public static void LogEvent (string eventName, Dictionary<string, string> parameters) {
		string details = parameters == null ? string.Empty : string.Join (", ", parameters.Select (p => p.Key + "=" + p.Value));
		Debug.Log ("FlurryAgent: " + eventName + " " + details);
	}
}
