// Stand-in of the in-app billing SDK: there is no store to ask, so every purchase fails (unpaid) and nothing is granted or restored.
using UnityEngine;

public class ZenvirixAndroidInApps : MonoBehaviour {

	public static ZenvirixAndroidInApps Instance;

	// Prices come from the store; with no store they stay empty.
	public static string coins600Price = string.Empty;
	public static string coins1500Price = string.Empty;
	public static string coins2500Price = string.Empty;
	public static string removeAdsPrice = string.Empty;

	void Awake () {
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void BuyInApp (string id) {
		Debug.Log ("ZenvirixAndroidInApps: purchase of " + id + " failed, no store available");
	}

	public void RestoreInapps () {
		Debug.Log ("ZenvirixAndroidInApps: restore asked, nothing to restore");
	}
}
