/*
 * Loads a language's text file from Resources and copies each key=value line into the public
 * static string field of the same name, so any script can read the current texts; keys with no
 * matching field, such as tip lines, are ignored. Awake keeps a single instance across scene loads
 * and loads the language saved in PlayerPrefs, or "en" when none is saved. ChangeLanguage saves
 * each new choice.
 */
using UnityEngine;
using System.Reflection;

/// <summary>
/// Holds every text of the game in the selected language. Resources/Languages/&lt;code&gt;.txt holds
/// "key=value" lines, one key a field below ("continue" fills continue_); tip lines are read by
/// TipsManager.
/// </summary>
public class LanguageManager : MonoBehaviour {

	public static LanguageManager Instance;
	public static string selectedLanguage;

	public static string areYouReadyForOurNewGames, areYouSureYouWantToResetProgress, buy, classic, coinsReward20, continue_;
	public static string dailyReward, danish, doubleCoins, downloading, downloadingContentForNewWorld, dutch, english;
	public static string fillStar, findTheDifference, finnish, flashlight, french, german, go, hiddenObjects, hiddenPictures;
	public static string indonesian, installNow, italian, jumbledWords, language, later, like, locked, memoryGame;
	public static string moreSimilarGames, mosaic, nameOfApplication, no, noInternetConnection, notificationsOFF, notificationsON;
	public static string ok, pause, play, pleaseTakeMomentToReview, pleaseTurnOnInternetConnection, pleaseUpdateGame;
	public static string pointsToNextStar, pointsWon, portuguese, quit, rate, ready, resetAllTutorials, resetProgress, restore;
	public static string russian, sceneParts, selectYourLanguage, serbian, settings, shop, silhouettes, spanish, start, story;
	public static string swedish, timeAttack, turkish, ukrainian, videoNotAvailable, watchVideo, watchVideoToGetMoreCoins;
	public static string world, yes, youNeed3StarsToUnlockThisLevel, notificationText;

	/// <summary>
	/// A second copy destroys itself and returns before loading, so only the first instance loads
	/// and owns the static texts.
	/// </summary>
	void Awake () {
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
		ChangeLanguage (PlayerPrefs.GetString ("Language", "en"));
	}

	public void ChangeLanguage (string code) {
		foreach (string line in Resources.Load<TextAsset> ("Languages/" + code).text.Split ('\n')) {
			int separator = line.IndexOf ('=');
			// A separator above 0 skips lines without '=' and lines with an empty key; "ok=Yes"
			// gives key "ok" and value "Yes".
			if (separator > 0) {
				string key = line.Substring (0, separator);
				FieldInfo field = typeof(LanguageManager).GetField (key) ?? typeof(LanguageManager).GetField (key + "_");
				if (field != null) {
					// The fields are static, so the target is null; a repeated key keeps its last
					// value.
					field.SetValue (null, line.Substring (separator + 1).TrimEnd ('\r'));
				}
			}
		}
		selectedLanguage = code;
		PlayerPrefs.SetString ("Language", code);
		PlayerPrefs.Save ();
	}
}
