/*
 * Covers what the game carries between scenes and launches: data tables, saved progress, language
 * texts and tips, sound and notification switches, menus and popups, content download for a
 * location, and the loading scene's hand-off. Preferences are written directly or through menu
 * clicks, then Relaunch starts over so the game reads them. PickFirstLevel and GoOffline prepare
 * the download check. Bundle names where a downloaded location would be stored.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the game keeps between scenes and launches: level data, saved progress, texts, sounds,
/// menus, the download check and the loading scene.
/// </summary>
public class PersistenceTests : GameTest {

	static bool Shows (string name) {
		return GameHost.FindObject (name).activeInHierarchy;
	}

	static string[] SavedWorlds () {
		// Five entries, each "stars|difficulties" for one world, so a single comparison covers the
		// whole saved progress.
		return Enumerable.Range (0, 5).Select (w => PlayerPrefs.GetString ("StarsPoints_World" + w) + "|" + PlayerPrefs.GetString ("Difficulties_World" + w)).ToArray ();
	}

	static string Bundle (int location) {
		return Path.Combine (Application.persistentDataPath, "location" + location + ".bundle");
	}

	/// <summary>
	/// Picks the first level of a world (unlocked for the test) from the level list, without running
	/// a frame after the pick.
	/// </summary>
	static void PickFirstLevel (int world) {
		// Only the in-memory state is changed: marking the story done and setting level 0's stars
		// from -1 to 0 opens the first level without touching preferences.
		GlobalVariables.firstStoryCompleted = true;
		GlobalVariables.levelStars[world][0] = 0;
		Run ("click LevelSelectManager.PlayButtonPressed");
		Run ("click LevelSelectManager.WorldSelected " + world);
		Wait (0.5f);
		// GameHost.Click is called directly rather than through Run, so no frame runs after it.
		// The caller can then see popups the instant the level is picked.
		GameHost.Click ("LevelSelectManager.LevelSelected", "0");
	}

	static void GoOffline () {
		// SetInternetVariable makes the scene read the flag again; setting it alone would leave
		// the scene's stored state unchanged.
		EngineHost.NetworkAvailable = false;
		Run ("click LevelSelectManager.SetInternetVariable");
	}

	[Fact]
	public void FirstStartReadsAsAReset () {
		string[] saved = SavedWorlds ();
		// A fresh save opens only the first level of world 0, and every difficulty starts at zero.
		Assert.Equal ("0,0#0,-1#0,-1#0,-1|0,0,0,0", saved[0]);
		Assert.Equal (new[] { 0, -1, -1, -1 }, GlobalVariables.levelStars[0]);
		Assert.All (GlobalVariables.levelStars.Skip (1), world => Assert.All (world, stars => Assert.Equal (-1, stars)));
		Assert.Equal (0, GlobalVariables.totalPlayerStars);
		Assert.Equal ("100", Find<Text> ("CoinsNumber").text);
		Assert.NotEqual (7, PlayerPrefs.GetInt ("SecondEnter"));
		Run ("click LevelSelectManager.ResetProgress");
		// A reset on a fresh save writes the same strings back, so a first start and a reset store
		// the same state.
		Assert.Equal (saved, SavedWorlds ());
	}

	[Fact]
	public void GameDataGivesWorldsStarTablesAndTuning () {
		Assert.Equal (new[] { 10, 1, 3, 8 }, GlobalVariables.levelTypes[4]);
		Assert.Equal (new[] { 3, 3, 3, 3 }, GlobalVariables.levelLocations[2]);
		Assert.Equal (new[] { 0, 10, 25, 40, 55 }, GlobalVariables.worldRequirements);
		Assert.Equal (new[] { 1519, 3038, 4556, 6075, 7594 }, GlobalVariables.starValuesLevel5);
		// Three tuning values are compared as one tuple; the last is a minimum read by the content
		// download manager.
		Assert.Equal ((25, 150, 4), (GlobalVariables.hintCost, GlobalVariables.timeAttackModeTime, AssetBundleManager.minNumberForAssetBundles));
	}

	[Fact]
	public void SavedProgressIsReadOnTheNextLaunch () {
		PlayerPrefs.SetString ("StarsPoints_World0", "900,5#1300,4#700,2#0,0");
		PlayerPrefs.SetString ("Difficulties_World0", "0,4,2,0");
		PlayerPrefs.SetString ("StarsPoints_World1", "400,1#0,-1#0,-1#0,-1");
		PlayerPrefs.SetString ("StoryLocations", "1,5");
		PlayerPrefs.SetInt ("FirstStoryCompleted", 1);
		PlayerPrefs.SetInt ("TutorialCompletedAnagram", 1);
		PlayerPrefs.Save ();
		Relaunch ();
		// Each "points,stars" pair splits into the points and stars tables by level index.
		Assert.Equal (new[] { 5, 4, 2, 0 }, GlobalVariables.levelStars[0]);
		Assert.Equal (new[] { 900, 1300, 700, 0 }, GlobalVariables.levelPoints[0]);
		Assert.Equal (new[] { 0, 4, 2, 0 }, GlobalVariables.levelStarsDifficulty[0]);
		Assert.Equal (new[] { 1, -1, -1, -1 }, GlobalVariables.levelStars[1]);
		// The story level's five stars don't count.
		Assert.Equal (7, GlobalVariables.totalPlayerStars);
		// The story locations string is split on ',' into strings, not numbers.
		Assert.Equal (new[] { "1", "5" }, GlobalVariables.storyLocations);
		Assert.True (GlobalVariables.firstStoryCompleted && GlobalVariables.tutorialCompletedAnagram);
		Assert.False (GlobalVariables.tutorialCompletedRegular);
	}

	[Fact]
	public void SwitchesChosenInOneLaunchAreThereInTheNext () {
		Run ("click LevelSelectManager.SoundOnOff");
		Run ("click LevelSelectManager.MusicOnOff");
		Run ("click LevelSelectManager.NotificationsButton");
		Run ("click LevelSelectManager.ClickedOnLanguage fr");
		Run ("click LevelSelectManager.FollowUsOnFacebookButtonClick");
		// A new process starts with the switches' defaults.
		SoundManager.soundOn = SoundManager.musicOn = 1;
		Relaunch ();
		Assert.Equal ((0, 0), (SoundManager.soundOn, SoundManager.musicOn));
		Assert.True (Shows ("SoundOffIcon") && Shows ("MusicOffIcon"));
		Assert.False (Find<AudioSource> ("MenuMusic").isPlaying);
		Assert.False (GlobalVariables.notificationsOn);
		Assert.Empty (LocalNotification.scheduled);
		// The French start label shows that the chosen language was saved.
		Assert.Equal ("Commencer", Find<Text> ("StartButtonText").text);
		Assert.Equal ("150", Find<Text> ("CoinsNumber").text);
		// On the second launch SecondEnter is saved as 7, a value a first start never stores.
		Assert.Equal (7, PlayerPrefs.GetInt ("SecondEnter"));
	}

	[Fact]
	public void EveryLanguageFileGivesEveryTextTranslatedAndThreeTips () {
		// Every public static string on LanguageManager is a translated text, except the selected
		// language code.
		FieldInfo[] texts = typeof(LanguageManager).GetFields (BindingFlags.Public | BindingFlags.Static).Where (f => f.FieldType == typeof(string) && f.Name != "selectedLanguage").ToArray ();
		TipsManager tipsManager = GlobalVariables.globalVariables.GetComponent<TipsManager> ();
		string englishNotification = LanguageManager.notificationText;
		string englishTip = tipsManager.tips[0];
		foreach (string code in Scenes.LanguageCodes) {
			foreach (FieldInfo text in texts) {
				// The texts are cleared before each language, so a key missing from a file stays
				// null and fails below instead of keeping the last language's text.
				text.SetValue (null, null);
			}
			LanguageManager.Instance.ChangeLanguage (code);
			tipsManager.ParseTips ();
			Assert.All (texts, text => Assert.False (string.IsNullOrWhiteSpace ((string)text.GetValue (null)), code + ": " + text.Name));
			Assert.Equal (3, tipsManager.tips.Count);
			// Apart from English, each file must give its own notification text and first tip; the
			// English values are read before the loop, from the language loaded at start.
			Assert.True (code == "en" || (LanguageManager.notificationText != englishNotification && tipsManager.tips[0] != englishTip), code);
		}
	}

	[Fact]
	public void NotificationsOffStayOffThroughALanguageChange () {
		Run ("click LevelSelectManager.NotificationsButton");
		Assert.Empty (LocalNotification.scheduled);
		Run ("click LevelSelectManager.ClickedOnLanguage it");
		// Switching language refreshes the notification text, but does not schedule a notification
		// while they are off.
		Assert.Empty (LocalNotification.scheduled);
	}

	[Fact]
	public void EffectsPlayOnlyWithSoundOnAndMusicOnlyWithMusicOn () {
		AudioSource click = Find<AudioSource> ("ButtonClick");
		Run ("click LevelSelectManager.SoundOnOff");
		// With sound off the click effect is not played; once sound is back on, the same click
		// plays.
		Run ("click LevelSelectManager.PlayButtonClickSound");
		Assert.False (click.isPlaying);
		Run ("click LevelSelectManager.SoundOnOff");
		Run ("click LevelSelectManager.PlayButtonClickSound");
		Assert.True (click.isPlaying);
		Assert.True (Find<AudioSource> ("MenuMusic").isPlaying);
		Run ("click LevelSelectManager.MusicOnOff");
		// With music off, no music plays, even when gameplay music is asked for directly.
		SoundManager.Instance.Play_GameplayMusic ();
		Assert.False (Find<AudioSource> ("GameplayMusic").isPlaying);
		// Each switch is saved on its own: sound stays 1 while music is 0.
		Assert.Equal ((1, 0), (PlayerPrefs.GetInt ("SoundOn"), PlayerPrefs.GetInt ("MusicOn")));
		Run ("click LevelSelectManager.MusicOnOff");
		Assert.True (Find<AudioSource> ("MenuMusic").isPlaying);
	}

	[Fact]
	public void MenusSwapAndPopupsOpenAndClose () {
		MenuManager menus = Find<MenuManager> ("MenuManager");
		GlobalVariables.firstStoryCompleted = true;
		Run ("click LevelSelectManager.PlayButtonPressed");
		Assert.False (Shows ("MainMenu"));
		Assert.True (Shows ("LevelSelect"));
		Run ("click MenuManager.ShowPopUpMenu RatePopup");
		// Opening a popup through MenuManager sets popupOpened, and the rate button clears it.
		Assert.True (menus.popupOpened && Shows ("RatePopup"));
		Run ("click LevelSelectManager.RateGameButton");
		Assert.False (menus.popupOpened || Shows ("RatePopup"));
		Assert.Equal ("https://store.example/app", EngineHost.OpenedUrls.Single ());
	}

	[Fact]
	public void ShippedLocationLoadsAtOnceEvenOffline () {
		GoOffline ();
		// World 3's levels are at location 3, the last one shipped with the game.
		PickFirstLevel (2);
		// The shipped location loads without a download popup, even offline, and goes straight to
		// the loading holder.
		Assert.False (Shows ("DownloadingPopup"));
		Assert.True (Shows ("LoadingHolder"));
		Wait (1.2f);
		Assert.Equal ("LoadingScene", EngineHost.ActiveSceneName);
		Assert.Equal ("Level", GlobalVariables.sceneToLoad);
		// No bundle file is written for a shipped location.
		Assert.False (File.Exists (Bundle (3)));
	}

	[Fact]
	public void DownloadableLocationDownloadsOnceBehindThePopup () {
		// World 4's first level uses location 4, which is downloaded and shows the popup while it
		// loads.
		PickFirstLevel (3);
		Assert.True (Shows ("DownloadingPopup"));
		Wait (2.4f);
		Assert.Equal ("Level", EngineHost.ActiveSceneName);
		// The stored bundle must match the server file byte for byte.
		Assert.Equal (File.ReadAllBytes (Path.Combine (System.AppContext.BaseDirectory, "ContentServer", "location4.bundle")), File.ReadAllBytes (Bundle (4)));
		// Downloaded: replaying the level no longer asks the server.
		AssetBundleManager.assetBundlesUrl = "file://NoSuchServer/";
		// In the gameplay scene the check replays the level.
		Run ("click GameplayManager.RateGameLater");
		// This replay is served from the stored bundle, so no download popup opens even though the
		// server address no longer exists.
		Assert.False (Shows ("DownloadingPopup"));
		Wait (1.2f);
		Assert.Equal ("LoadingScene", EngineHost.ActiveSceneName);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void MissingContentOfflineOrOnAnErrorShowsTheNoInternetPopup (bool offline) {
		// Two routes to the same outcome: no network, or a server address that fails.
		if (offline) {
			GoOffline ();
		} else {
			AssetBundleManager.assetBundlesUrl = "file://NoSuchServer/";
		}
		// World 5 uses location 5, which is not yet stored and must be downloaded.
		PickFirstLevel (4);
		Wait (1.5f);
		Assert.Equal ("LevelSelect", EngineHost.ActiveSceneName);
		Assert.True (Shows ("NoInternetPopup"));
		// On failure the download popup and the click blocker are both taken down, so the list is
		// usable again.
		Assert.False (Shows ("DownloadingPopup") || Shows ("ClickBlocker"));
		// A failed download leaves no partial file behind.
		Assert.False (File.Exists (Bundle (5)));
	}

	[Fact]
	public void LoadingSceneShowsATipThenHandsOnToTheSceneAsked () {
		// The global-variables object is kept, so the test can check that it survives the round
		// trip.
		GlobalVariables kept = GlobalVariables.globalVariables;
		GlobalVariables.sceneToLoad = "LevelSelect";
		Application.LoadLevel ("LoadingScene");
		Wait (0.1f);
		Assert.Equal ("LoadingScene", EngineHost.ActiveSceneName);
		// The tip shown comes from the tips list held by the kept global object.
		Assert.Contains (Find<Text> ("TipText").text, kept.GetComponent<TipsManager> ().tips);
		Wait (1f);
		// After about a second the loading scene hands on to the scene named in sceneToLoad.
		Assert.Equal ("LevelSelect", EngineHost.ActiveSceneName);
		Assert.Same (kept, GlobalVariables.globalVariables);
		foreach (string persistent in new[] { "SoundManager", "LanguageManager", "AssetBundleManager" }) {
			// Each persistent manager must exist once among the root objects, so no scene load
			// duplicates them.
			Assert.Single (EngineHost.RootObjects, root => root.name == persistent);
		}
	}
}
