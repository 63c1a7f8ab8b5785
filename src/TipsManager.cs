using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The loading screen's tips in the selected language: the "tip=" lines of its language file.
/// </summary>
public class TipsManager : MonoBehaviour {

	public List<string> tips = new List<string>();

	void Start () {
		ParseTips ();
	}

	public void ParseTips () {
		tips.Clear ();
		foreach (string line in Resources.Load<TextAsset> ("Languages/" + LanguageManager.selectedLanguage).text.Split ('\n')) {
			if (line.StartsWith ("tip=")) {
				tips.Add (line.Substring (4).TrimEnd ('\r'));
			}
		}
	}
}
