// Stand-in of the native-ad SDK: no ad is ever filled, it only logs what it is asked.
using UnityEngine;

public class FacebookNativeAd : MonoBehaviour {

	public void LoadAd () {
		Debug.Log ("FacebookNativeAd: load asked on " + name + ", no ad filled");
	}

	public void CancelLoading () {
		Debug.Log ("FacebookNativeAd: loading cancelled on " + name);
	}

	public void HideNativeAd () {
		Debug.Log ("FacebookNativeAd: hide asked on " + name);
	}

	public void HideBothAds () {
		Debug.Log ("FacebookNativeAd: hide both asked on " + name);
	}
}
