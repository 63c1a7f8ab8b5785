using UnityEngine;

/// <summary>
/// The tutorial of a level type, shown the first time that type is played.
/// </summary>
public class TutorialManager : MonoBehaviour {

	// Level types 0 to 9, named as their TutorialCompleted keys and tutorialCompleted flags.
	static readonly string[] modeNames = { "Regular", "TimeAttack", "Pictures", "Silhouettes", "Anagram", "Flashlight", "SceneParts", "FindTheDifference", "MosaicGame", "MemoryGame" };

	public void ShowTutorial () {
		gameObject.SetActive (true);
	}

	public void CloseTutorial () {
		string modeName = modeNames[GlobalVariables.gameMode];
		typeof(GlobalVariables).GetField ("tutorialCompleted" + modeName).SetValue (null, true);
		PlayerPrefs.SetInt ("TutorialCompleted" + modeName, 1);
		PlayerPrefs.Save ();
		Destroy (gameObject);
		GameplayManager.gamePaused = false;
		GameplayManager.gameStarted = true;
		SoundManager.Instance.Play_ButtonClick ();
	}
}
