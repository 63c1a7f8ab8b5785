using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.IO;

/// <summary>
/// Locations below minNumberForAssetBundles ship with the game; the others are downloaded once from
/// assetBundlesUrl into persistentDataPath before their level can load.
/// </summary>
public class AssetBundleManager : MonoBehaviour {

	public static AssetBundleManager Instance;
	public static int minNumberForAssetBundles;
	public static string assetBundlesUrl;

	void Awake () {
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	static string BundleName (int location) {
		return "location" + location + ".bundle";
	}

	public void AssetBundleDownloadSceneCheck () {
		int location = GlobalVariables.locationIndex;
		if (location < minNumberForAssetBundles || File.Exists (Path.Combine (Application.persistentDataPath, BundleName (location)))) {
			LoadScene ();
		} else if (!LevelSelectManager.levelSelectManager.isInternetAvailable) {
			ShowNoInternetPopup ();
		} else {
			StartCoroutine (DownloadAndLoad (location));
		}
	}

	IEnumerator DownloadAndLoad (int location) {
		GameObject downloadingPopup = InLevelSelect () ? LevelSelectControler.Instance.downloadingPopup : LevelControler.Instance.downloadingPopup;
		downloadingPopup.SetActive (true);
		WWW www = new WWW (assetBundlesUrl + BundleName (location));
		yield return www;
		downloadingPopup.SetActive (false);
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log ("Download of location " + location + " failed: " + www.error);
			ShowNoInternetPopup ();
		} else {
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllBytes (Path.Combine (Application.persistentDataPath, BundleName (location)), www.bytes);
			LoadScene ();
		}
	}

	void ShowNoInternetPopup () {
		// The gameplay scene has no such popup: there the level simply stays.
		if (InLevelSelect ()) {
			// The level pick blocked clicks; lift that so the popup and the level list answer again.
			LevelSelectControler.Instance.clickBlocker.SetActive (false);
			LevelSelectControler.Instance.menuManager.ShowPopUpMenu (LevelSelectControler.Instance.noInternetPopup);
		}
	}

	static bool InLevelSelect () {
		return SceneManager.GetActiveScene ().name == "LevelSelect";
	}

	void LoadScene () {
		if (InLevelSelect ()) {
			LevelSelectManager.levelSelectManager.StartCoroutine (LevelSelectManager.levelSelectManager.LoadLevelAfterDelay (1.1f));
		} else {
			GameplayManager.gameplayManager.StartCoroutine ("ReplayLevelCoroutine");
		}
	}
}
