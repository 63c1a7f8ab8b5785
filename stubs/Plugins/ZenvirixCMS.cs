// Stand-in of the ad SDK (interstitials and rewarded videos): no ad network here, so it only logs what it is asked.
using UnityEngine;

public class ZenvirixCMS : MonoBehaviour {

	public static ZenvirixCMS Instance;

	public static int startButtonInterstitial = 1;
	public static int forcePauseInterstitial = 2;
	public static int exitInterstitial = 3;

	void Awake () {
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void ShowInterstitial (int placement) {
		Debug.Log ("ZenvirixCMS: interstitial " + placement + " asked, no ad to show");
	}

	public void ShowChartboostAd () {
		Debug.Log ("ZenvirixCMS: Chartboost ad asked, no ad to show");
	}

	public void ShowExitInterstitial (int placement) {
		Debug.Log ("ZenvirixCMS: exit interstitial " + placement + " asked, no ad to show");
		Application.Quit ();
	}

	/// <summary>
	/// No ad network answers here, so there is never a video and never a reward.
	/// </summary>
	public bool IsVideoRewardAvailable (int placement) {
		Debug.Log ("ZenvirixCMS: rewarded video " + placement + " asked, no video available");
		return false;
	}
}
