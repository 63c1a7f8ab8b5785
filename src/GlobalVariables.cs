/*
 * Loads level layout and tuning numbers from the GameData text asset and the player's progress
 * from PlayerPrefs into static fields that other code reads directly. Awake keeps one instance
 * alive across scenes, clears the session fields, then calls LoadGameData and LoadProgress in that
 * order. LoadProgress depends on that order: it sizes its per-world arrays from levelTypes and
 * falls back to the XML starting coins when no saved amount exists. The two FlurryEvent overloads
 * forward an event name, with no parameters or with one key and value, to FlurryAgent.LogEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// What the game keeps between scenes: the level data read from Resources/GameData.xml, the saved
/// progress read from PlayerPrefs (in the keys and formats LevelSelectManager.ResetProgress writes)
/// and the choices of the current session. It lives on the persistent "GlobalVariables" object,
/// beside TipsManager and NotificationsManager.
/// </summary>
public class GlobalVariables : MonoBehaviour {

	/// <summary>
	/// The instance Awake keeps. A later copy that wakes in another scene destroys its own game
	/// object and returns before resetting any field.
	/// </summary>
	public static GlobalVariables globalVariables;

	// Level data: one list a world, one entry a level
	public static List<int>[] levelTypes;
	/// <summary>
	/// Indexed [world][level], parallel to levelTypes. Each entry is a Level element's location
	/// attribute, taken in document order.
	/// </summary>
	public static List<int>[] levelLocations;
	/// <summary>
	/// One entry per World element, from its requirement attribute.
	/// </summary>
	public static int[] worldRequirements;
	/// <summary>
	/// These five arrays take the first five StarValues elements in order. With fewer than five,
	/// the indexing in LoadGameData throws.
	/// </summary>
	public static int[] starValuesLevel1;
	public static int[] starValuesLevel2;
	public static int[] starValuesLevel3;
	public static int[] starValuesLevel4;
	public static int[] starValuesLevel5;

	// Tuning values
	public static int basicPointsValue;
	/// <summary>
	/// Read through the integer helper and widened to float, so the XML must hold a whole number. A
	/// value such as 2.5 makes int.Parse throw. hintCountDownTime is read the same way.
	/// </summary>
	public static float bonusTime;
	public static int maxBonusMultiplier;
	public static int numberOfOfferedObjectsForSearching;
	public static float hintCountDownTime;
	public static int timeAttackModeTime;
	public static int hintCost;
	public static int coinsForWatchedVideo;
	public static int coinsForFacebookPageLike;
	public static int[] coinsInappValues;
	public static bool isAmazon;
	public static bool hasInapps;
	public static int gameVersionCode;
	public static int gameVersionFromXML;
	public static bool removeAdsBought;

	// Saved progress
	public static List<int>[] levelStars;
	/// <summary>
	/// Parallel to levelStars. Each saved level entry "points,stars" is split between the two
	/// lists.
	/// </summary>
	public static List<int>[] levelPoints;
	public static List<int>[] levelStarsDifficulty;
	/// <summary>
	/// Sums only positive star counts of levels that are not story mode. Locked levels hold -1 and
	/// fail the &gt; 0 test, so stars of 3, -1 and 2 total 5.
	/// </summary>
	public static int totalPlayerStars;
	public static int coins;
	public static bool notificationsOn;
	public static bool firstStoryCompleted;
	public static int lastPlayedStoryWorld;
	public static List<string> storyLocations = new List<string>();
	public static List<string> choiceXmlNames = new List<string>();
	public static bool tutorialCompletedRegular;
	public static bool tutorialCompletedTimeAttack;
	public static bool tutorialCompletedPictures;
	public static bool tutorialCompletedSilhouettes;
	public static bool tutorialCompletedAnagram;
	public static bool tutorialCompletedFlashlight;
	public static bool tutorialCompletedSceneParts;
	public static bool tutorialCompletedFindTheDifference;
	public static bool tutorialCompletedMosaicGame;
	public static bool tutorialCompletedMemoryGame;

	// This session's choices
	public static int selectedWorld;
	public static int selectedLevel;
	public static int gameMode;
	public static int locationIndex;
	public static string sceneToLoad;
	public static int lastPlayedWorld;
	public static int lastPlayedLevel;
	public static string lastTwoObjects = string.Empty;
	public static string worldLevelUnlock = string.Empty;
	public static bool playWorldUnlockedOnStart;
	public static bool playLoadingDepartAnimation;
	public static bool alreadyEnteredLevelSelectPhase;

	void Awake () {
		if (globalVariables != null && globalVariables != this) {
			Destroy (gameObject);
			return;
		}
		globalVariables = this;
		DontDestroyOnLoad (gameObject);

		selectedWorld = 0;
		selectedLevel = 0;
		lastPlayedWorld = -1;
		lastPlayedLevel = -1;
		lastTwoObjects = string.Empty;
		worldLevelUnlock = string.Empty;
		playWorldUnlockedOnStart = false;
		playLoadingDepartAnimation = false;
		alreadyEnteredLevelSelectPhase = false;
		// No store answers here, so ad removal is never bought.
		removeAdsBought = false;

		// LoadGameData must come first, since LoadProgress loops over levelTypes.Length and reads
		// coins as its fallback.
		LoadGameData ();
		LoadProgress ();

		// An earlier launch recorded under FirstEnter makes this one the second (or a later) one.
		if (PlayerPrefs.GetInt ("FirstEnter") == 7) {
			PlayerPrefs.SetInt ("SecondEnter", 7);
		} else {
			PlayerPrefs.SetInt ("FirstEnter", 7);
		}
		PlayerPrefs.Save ();
	}

	void LoadGameData () {
		// The root element holds one Settings element, StarValues elements and World elements with
		// Level children. A missing attribute makes int.Parse or the int cast throw, and Awake
		// stops there.
		XElement data = XDocument.Parse (Resources.Load<TextAsset> ("GameData").text).Root;
		XElement settings = data.Element ("Settings");
		Func<string, int> setting = (string name) => int.Parse ((string)settings.Attribute (name));
		basicPointsValue = setting ("basicPointsValue");
		bonusTime = setting ("bonusTime");
		maxBonusMultiplier = setting ("maxBonusMultiplier");
		numberOfOfferedObjectsForSearching = setting ("numberOfOfferedObjectsForSearching");
		hintCountDownTime = setting ("hintCountDownTime");
		timeAttackModeTime = setting ("timeAttackModeTime");
		hintCost = setting ("hintCost");
		coinsForWatchedVideo = setting ("coinsForWatchedVideo");
		coinsForFacebookPageLike = setting ("coinsForFacebookPageLike");
		// A comma-separated list. ParseInts trims each entry, so spaces after commas are accepted.
		coinsInappValues = ParseInts ((string)settings.Attribute ("coinsInappValues")).ToArray ();
		// The XAttribute bool cast takes XML boolean text, such as true or false.
		isAmazon = (bool)settings.Attribute ("isAmazon");
		hasInapps = (bool)settings.Attribute ("hasInapps");
		gameVersionCode = setting ("gameVersionCode");
		gameVersionFromXML = setting ("gameVersionFromXML");
		coins = setting ("startingCoins");
		AssetBundleManager.minNumberForAssetBundles = setting ("minNumberForAssetBundles");
		AssetBundleManager.assetBundlesUrl = (string)settings.Attribute ("assetBundlesUrl");

		// The text of each StarValues element is itself a comma list of integers.
		List<int[]> starTables = data.Elements ("StarValues").Select (e => ParseInts (e.Value).ToArray ()).ToList ();
		starValuesLevel1 = starTables[0];
		starValuesLevel2 = starTables[1];
		starValuesLevel3 = starTables[2];
		starValuesLevel4 = starTables[3];
		starValuesLevel5 = starTables[4];

		List<XElement> worlds = data.Elements ("World").ToList ();
		worldRequirements = worlds.Select (w => (int)w.Attribute ("requirement")).ToArray ();
		// Level elements are read in document order, so index j of levelTypes[i] and
		// levelLocations[i] refers to the same level.
		levelTypes = worlds.Select (w => w.Elements ("Level").Select (l => (int)l.Attribute ("type")).ToList ()).ToArray ();
		levelLocations = worlds.Select (w => w.Elements ("Level").Select (l => (int)l.Attribute ("location")).ToList ()).ToArray ();
	}

	void LoadProgress () {
		// A fresh install reads as a reset: the first level open, every other level locked.
		if (!PlayerPrefs.HasKey ("StarsPoints_World0")) {
			PlayerPrefs.SetInt ("LastPlayedStoryWorld", -1);
			PlayerPrefs.SetInt ("LastPlayedStoryLevel", -1);
			PlayerPrefs.SetString ("StoryLocations", string.Empty);
			PlayerPrefs.SetString ("ChoiceXmls", string.Empty);
			for (int i = 0; i < levelTypes.Length; i++) {
				// For a world with three levels this writes "0,0#0,-1#0,-1", meaning points 0 with
				// stars 0 for the open level and -1 for the locked ones. The next line writes
				// "0,0,0".
				PlayerPrefs.SetString ("StarsPoints_World" + i, string.Join ("#", levelTypes[i].Select ((type, j) => i == 0 && j == 0 ? "0,0" : "0,-1")));
				PlayerPrefs.SetString ("Difficulties_World" + i, string.Join (",", levelTypes[i].Select (type => "0")));
			}
			PlayerPrefs.Save ();
		}
		levelStars = new List<int>[levelTypes.Length];
		levelPoints = new List<int>[levelTypes.Length];
		levelStarsDifficulty = new List<int>[levelTypes.Length];
		for (int i = 0; i < levelTypes.Length; i++) {
			// Splitting on '#' gives one "points,stars" pair per level. The pair "0,-1" yields
			// points 0 and stars -1.
			string[] levels = PlayerPrefs.GetString ("StarsPoints_World" + i).Split ('#');
			levelPoints[i] = levels.Select (l => int.Parse (l.Split (',')[0])).ToList ();
			levelStars[i] = levels.Select (l => int.Parse (l.Split (',')[1])).ToList ();
			levelStarsDifficulty[i] = ParseInts (PlayerPrefs.GetString ("Difficulties_World" + i)).ToList ();
		}
		totalPlayerStars = 0;
		for (int i = 0; i < levelStars.Length; i++) {
			for (int j = 0; j < levelStars[i].Count; j++) {
				if (levelStars[i][j] > 0 && levelTypes[i][j] != (int)Modes.storyMode) {
					totalPlayerStars += levelStars[i][j];
				}
			}
		}

		// The XML startingCoins value loaded into coins is used only when no Coins key was saved.
		coins = PlayerPrefs.GetInt ("Coins", coins);
		// A missing key reads as 1, so notifications start on.
		notificationsOn = PlayerPrefs.GetInt ("NotificationsOn", 1) == 1;
		firstStoryCompleted = PlayerPrefs.GetInt ("FirstStoryCompleted") == 1;
		lastPlayedStoryWorld = PlayerPrefs.GetInt ("LastPlayedStoryWorld", -1);
		// RemoveEmptyEntries makes an empty saved string give an empty list rather than one empty
		// name.
		storyLocations = PlayerPrefs.GetString ("StoryLocations").Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList ();
		choiceXmlNames = PlayerPrefs.GetString ("ChoiceXmls").Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList ();
		tutorialCompletedRegular = PlayerPrefs.GetInt ("TutorialCompletedRegular") == 1;
		tutorialCompletedTimeAttack = PlayerPrefs.GetInt ("TutorialCompletedTimeAttack") == 1;
		tutorialCompletedPictures = PlayerPrefs.GetInt ("TutorialCompletedPictures") == 1;
		tutorialCompletedSilhouettes = PlayerPrefs.GetInt ("TutorialCompletedSilhouettes") == 1;
		tutorialCompletedAnagram = PlayerPrefs.GetInt ("TutorialCompletedAnagram") == 1;
		tutorialCompletedFlashlight = PlayerPrefs.GetInt ("TutorialCompletedFlashlight") == 1;
		tutorialCompletedSceneParts = PlayerPrefs.GetInt ("TutorialCompletedSceneParts") == 1;
		tutorialCompletedFindTheDifference = PlayerPrefs.GetInt ("TutorialCompletedFindTheDifference") == 1;
		tutorialCompletedMosaicGame = PlayerPrefs.GetInt ("TutorialCompletedMosaicGame") == 1;
		tutorialCompletedMemoryGame = PlayerPrefs.GetInt ("TutorialCompletedMemoryGame") == 1;
	}

	static IEnumerable<int> ParseInts (string list) {
		// The split is evaluated lazily when ToArray or ToList enumerates it. An empty input
		// yields one empty entry, which makes int.Parse throw.
		return list.Split (',').Select (v => int.Parse (v.Trim ()));
	}

	/// <summary>
	/// Logs the event with an empty parameter dictionary.
	/// </summary>
	public void FlurryEvent (string eventName) {
		FlurryAgent.LogEvent (eventName, new Dictionary<string, string> ());
	}

	public void FlurryEvent (string eventName, string key, string value) {
		FlurryAgent.LogEvent (eventName, new Dictionary<string, string> { { key, value } });
	}
}
