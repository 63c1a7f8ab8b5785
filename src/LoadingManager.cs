using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The "LoadingScene" scene's script: shows a random tip, then loads GlobalVariables.sceneToLoad.
/// </summary>
public class LoadingManager : MonoBehaviour {

	public Text tipText;
	public float loadingTime = 1f;

	void Start () {
		List<string> tips = GlobalVariables.globalVariables.GetComponent<TipsManager> ().tips;
		if (tips.Count > 0) {
			tipText.text = tips[Random.Range (0, tips.Count)];
		}
		StartCoroutine (LoadSceneAfterTip ());
	}

	IEnumerator LoadSceneAfterTip () {
		yield return new WaitForSeconds (loadingTime);
		Application.LoadLevel (GlobalVariables.sceneToLoad);
	}
}
