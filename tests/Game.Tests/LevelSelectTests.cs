/*
 * Drives the level-select scene through the test host and checks what the player sees and what
 * gets saved. Launch writes saved preferences before a fresh start, while Reenter reloads the
 * scene inside the same session. Level, World and LevelList find the scene's cards by world and
 * level index. Plays, Playing and the "show" text dump are the probes for animations, sounds and
 * label text. Most tests first click Play to leave the main menu, then select worlds or levels and
 * wait for timed animations and scene loads.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level-select scene, played through the host: each job first, then the rules it
/// rests on.
/// </summary>
public class LevelSelectTests : GameTest {

	/// <summary>
	/// A world's saved stars as "points,stars" pairs joined by '#': the first level is open with 0
	/// points and 0 stars, and a -1 star count marks each of the other three levels as locked.
	/// </summary>
	const string Unlocked = "0,0#0,-1#0,-1#0,-1";
	/// <summary>
	/// First story done: the story level has 5 stars, level 1 is open with 0 stars, and levels 2
	/// and 3 stay locked at -1.
	/// </summary>
	const string StoryDone = "FirstStoryCompleted=1;StarsPoints_World0=0,5#0,0#0,-1#0,-1";

	static LevelSelectControler View => LevelSelectControler.Instance;

	/// <summary>
	/// A new launch on saved data: "Key=value" (ints saved as ints), or "Key" to delete it; ';'
	/// joins several.
	/// </summary>
	void Launch (params string[] saved) {
		// Each ';'-joined part is split on '='. A lone key has length 1 and is deleted. A value is
		// stored as an int only when the whole value parses, so star strings such as "0,5#0,0" are
		// stored as strings.
		foreach (string[] pref in saved.SelectMany (s => s.Split (';')).Select (s => s.Split ('='))) {
			if (pref.Length == 1) {
				PlayerPrefs.DeleteKey (pref[0]);
			} else if (int.TryParse (pref[1], out int number)) {
				PlayerPrefs.SetInt (pref[0], number);
			} else {
				PlayerPrefs.SetString (pref[0], pref[1]);
			}
		}
		// Preferences are written out before the relaunch, so the new start reads them.
		PlayerPrefs.Save ();
		// Relaunch comes last, so the scene starts on the preferences written above.
		Relaunch ();
	}

	/// <summary>
	/// The scene opens again in this session, as on the way back from a level.
	/// </summary>
	static void Reenter () {
		// Statics such as GlobalVariables keep their values here, unlike with Launch, so a test
		// can set flags before this call and the scene reads them on entry.
		Application.LoadLevel ("LevelSelect");
		// One short wait lets the new scene run its start-up before the asserts.
		Wait (0.1f);
	}

	/// <summary>
	/// Arguments are 0-based, but the hierarchy names are 1-based: Level(1, 2) resolves
	/// "World2ScrollRect/ScrollObjectHolder/Level3".
	/// </summary>
	static LevelInterface Level (int world, int level) {
		return View.levelsScrollRectsHolder.transform.Find ("World" + (world + 1) + "ScrollRect/ScrollObjectHolder/Level" + (level + 1)).GetComponent<LevelInterface> ();
	}

	/// <summary>
	/// Worlds are looked up by child position in the worlds holder, not by name.
	/// </summary>
	static WorldInterface World (int world) {
		return View.worldsScrollRectHolder.transform.GetChild (world).GetComponent<WorldInterface> ();
	}

	/// <summary>
	/// The list for world w is the holder's child w + 1, so LevelList(0) is child 1.
	/// </summary>
	static GameObject LevelList (int world) {
		return View.levelsScrollRectsHolder.transform.GetChild (world + 1).gameObject;
	}

	/// <summary>
	/// Only layer 0 of the Animator is checked, and only the state active at this moment, so a call
	/// right after a click sees the click animation.
	/// </summary>
	static bool Plays (Component item, string state) {
		return item.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName (state);
	}

	/// <summary>
	/// The lookup is by name, so the result is only as good as a single AudioSource of that name.
	/// </summary>
	static bool Playing (string sound) {
		return Find<AudioSource> (sound).isPlaying;
	}

	/// <summary>
	/// Console.Out is swapped for a buffer while the command runs, which captures ad calls the host
	/// writes there. The finally block puts the old writer back even if Run throws, so later tests
	/// still write to the real console.
	/// </summary>
	static string Log (string command) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		try {
			Run (command);
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ();
	}

	/// <summary>
	/// The ads-removed flag is static and outlives the scene, so it is cleared here to keep it from
	/// leaking into the next test.
	/// </summary>
	public override void Dispose () {
		GlobalVariables.removeAdsBought = false;
		base.Dispose ();
	}

	// Job 1

	[Fact]
	public void TheScreenShowsTheSavedProgress () {
		// World 0 here: the story level has 5 stars, which do not count; level 1 has 700 points
		// and 2 stars; the rest are locked.
		Launch ("FirstStoryCompleted=1", "Coins=345", "StarsPoints_World0=40,5#700,2#0,-1#0,-1");
		Run ("click LevelSelectManager.PlayButtonPressed");
		// "show" returns the screen as "Name: text" lines, so Contains checks a label together
		// with its value.
		string screen = Run ("show");
		Assert.Contains ("CoinsNumber: 345", screen);
		// Level card: 2 of the level's 5 stars. World card below: 2 of 15, one total for the three
		// non-story levels. The next world needs 10 stars, shown as 2/10.
		Assert.Contains ("CollectedStarsNumberText: 2/5", screen);
		// The 700 points leave 200 to the next star, so that star would be at 900.
		Assert.Contains ("RemainingPointsToNextStarNumberText: 200", screen);
		Assert.Contains ("CollectedStarsNumberText: 2/15", screen);
		Assert.Contains ("CollectedStarsRequiredStars: 2/10", screen);
		LevelInterface classic = Level (0, 1), story = Level (0, 0);
		Image[] stars = { classic.star1FillImage, classic.star2FillImage, classic.star3FillImage, classic.star4FillImage, classic.star5FillImage };
		// Rounded to two places because a partial fill is a fraction. Two stars are full, the
		// third is a third filled toward its 200-point gap, and the last two are empty.
		Assert.Equal (new[] { 1f, 1f, 0.33f, 0f, 0f }, stars.Select (s => (float)Math.Round (s.fillAmount, 2)));
		Assert.Equal (Color.white, classic.star2FillImage.color);
		// The story card shows no star, count or points panel and no play button, even though its
		// save holds 5 stars.
		Assert.False (story.starsObjectsHolder.activeSelf || story.numberOfColledtedStarsHolder.activeSelf || story.pointsToNextStarHolder.activeSelf);
		Assert.False (story.playButtonGameObject.activeSelf);
		Assert.True (Level (0, 2).lockedHolder.activeSelf);
		// The parent of world 1's requirements panel is hidden, because world 1 is still locked.
		Assert.False (Level (1, 0).levelRequirementsHolder.transform.parent.gameObject.activeSelf);
		Assert.Equal ("Location1", World (0).unlockedThumbnailHolder.sprite.name);
		Assert.Equal ("World2", World (1).lockedThumbnailHolder.sprite.name);
		Assert.Equal ("Location1", classic.unlockedThumbnailHolder.sprite.name);
		Assert.Equal ("1500", View.coins1500RAAmountText.text);
		Assert.False (View.pleaseUpdateGamePopup.activeSelf);
	}

	[Fact]
	public void AnOlderVersionAsksForTheUpdateAndOpensTheStorePage () {
		// A version code of 0 is lower than any required version, so the update popup opens on
		// entry.
		GlobalVariables.gameVersionCode = 0;
		Reenter ();
		Assert.True (View.pleaseUpdateGamePopup.activeSelf);
		Run ("click LevelSelectManager.GoToShopToUpdateGame");
		// The update button opens exactly one link, the store page, and nothing else.
		Assert.Equal (new[] { "https://goo.gl/MFAZaz" }, EngineHost.OpenedUrls);
	}

	[Theory]
	[InlineData ("StarsPoints_World1=" + Unlocked, "Rate2", 27)]
	[InlineData ("StarsPoints_World1=" + Unlocked + ";AlreadyRated=7", "Rate2", 0)]
	[InlineData ("StarsPoints_World1=" + Unlocked + ";FirstEnter", "Rate2", 0)]
	[InlineData ("StarsPoints_World4=" + Unlocked + ";Rate2=27", "Rate3", 37)]
	public void TheRatePromptOpensOnItsConditions (string saved, string key, int value) {
		// Per case: opening world 1 or world 4 can trigger a prompt. An AlreadyRated value or a
		// deleted FirstEnter key suppresses it. A zero expected value means no popup and the key
		// left unset.
		Launch (saved);
		Assert.Equal (value != 0, View.ratePopup.activeSelf);
		// When the prompt opens, the launch also writes the expected number under the given key.
		Assert.Equal (value, PlayerPrefs.GetInt (key));
	}

	[Fact]
	public void WithAdsRemovedTheShopSellsPlainPacksAndTheListHasNoAdSlot () {
		GlobalVariables.removeAdsBought = true;
		Reenter ();
		Assert.False (View.removeAdsButton.interactable);
		Assert.True (View.removeAdsBoughtIconGameObject.activeSelf && View.coinsPack2Holder.activeSelf && View.coinsPack3Holder.activeSelf);
		Assert.False (View.restoreInappsHolder.activeSelf || View.coinsPack2PlusRemoveAdsHolder.activeSelf);
		// With no ad slot inserted, the first entry of world 0's list is the level card itself.
		Assert.Equal ("Level1", LevelList (0).transform.GetChild (0).GetChild (0).name);
	}

	[Fact]
	public void AnAmazonBuildHidesTheStoreButtonsAndTheAdSlot () {
		GlobalVariables.isAmazon = true;
		GlobalVariables.firstStoryCompleted = true;
		Reenter ();
		// The follow button, the cross-promotion entry and the add-coins button are all hidden for
		// this store build.
		Assert.False (View.facebookLikeButton.activeSelf || View.startCrossPromotionHolder.activeSelf || Find<Button> ("AddCoinsButton").gameObject.activeSelf);
		// The play click logs an interstitial from the ad provider used on this build.
		Assert.Contains ("Chartboost", Log ("click LevelSelectManager.PlayButtonPressed"));
		Assert.Equal ("Level1", LevelList (0).transform.GetChild (0).GetChild (0).name);
	}

	// Job 2

	[Fact]
	public void PlayOpensTheFirstStoryThroughTheLoadingScene () {
		// No Launch, so this is a fresh start with the first story unfinished. Play goes straight
		// to the story level instead of the level list.
		Run ("click LevelSelectManager.PlayButtonPressed");
		Assert.True (Plays (Level (0, 0), "LevelUnlockedClick"));
		// About 1.2 s of click animation passes before LoadingScene, and a further 1.2 s before
		// the level scene.
		Wait (1.2f);
		Assert.Equal ("LoadingScene", EngineHost.ActiveSceneName);
		Wait (1.2f);
		Assert.Equal ("Level", EngineHost.ActiveSceneName);
		Assert.Equal ((int)Modes.storyMode, GlobalVariables.gameMode);
		// The story level plays location 1 in story mode.
		Assert.Equal (1, GlobalVariables.locationIndex);
	}

	[Fact]
	public void PlayAfterTheStoryShowsTheLevelsAnInterstitialAndTheFirstRatePrompt () {
		Launch (StoryDone);
		// The interstitial requested is the one configured for the start button.
		Assert.Contains ("interstitial " + ZenvirixCMS.startButtonInterstitial, Log ("click LevelSelectManager.PlayButtonPressed"));
		Assert.True (LevelList (0).activeInHierarchy);
		Assert.False (Find<Transform> ("MainMenu").gameObject.activeSelf);
		Assert.True (View.ratePopup.activeSelf);
		// The first rate prompt opens on this launch and stores 17 under Rate1.
		Assert.Equal (17, PlayerPrefs.GetInt ("Rate1"));
		// Idle states begin one frame or so after the list appears, hence the short wait.
		Wait (0.1f);
		Assert.True (Plays (Level (0, 1), "LevelUnlockedIdle"));
		Assert.True (Plays (Level (0, 2), "LevelLockedIdle"));
		Assert.True (Plays (World (1), "WorldLockedIdle"));
		// After "later" closes the popup, a second Play does not open it again in the same
		// session.
		Run ("click LevelSelectManager.RateGameLater");
		Run ("click LevelSelectManager.PlayButtonPressed");
		Assert.False (View.ratePopup.activeSelf);
	}

	[Fact]
	public void PlayRunsTheUnlockKeptForTheStartButton () {
		Launch ("FirstStoryCompleted=1", "StarsPoints_World0=0,5#900,3#0,0#0,-1");
		// A pending unlock held in the global string, with the flag telling Play to run it.
		GlobalVariables.worldLevelUnlock = "0_0#2";
		GlobalVariables.playWorldUnlockedOnStart = true;
		Reenter ();
		Assert.True (Find<Transform> ("MainMenu").gameObject.activeSelf);
		// Reentering the scene keeps the main menu up and leaves the pending unlock untouched;
		// only Play starts it.
		Assert.Equal ("0_0#2", GlobalVariables.worldLevelUnlock);
		Run ("click LevelSelectManager.PlayButtonPressed");
		// Play clears the flag at once, so the unlock can only start once.
		Assert.False (GlobalVariables.playWorldUnlockedOnStart);
		Wait (1.5f);
		Assert.True (Plays (Level (0, 2), "LevelLockedUnlocked"));
		// After the unlock animation the pending string is emptied, so a later entry won't replay
		// it.
		Assert.Empty (GlobalVariables.worldLevelUnlock);
	}

	// Job 3

	[Fact]
	public void AnUnlockedWorldSwapsTheLevelList () {
		// World 1 is unlocked with its first level open and the rest locked.
		Launch (StoryDone, "StarsPoints_World1=" + Unlocked);
		Run ("click LevelSelectManager.PlayButtonPressed");
		Run ("click LevelSelectManager.WorldSelected 1");
		// The list swap takes time; 0.4 s is enough for it to finish.
		Wait (0.4f);
		Assert.False (LevelList (0).activeSelf);
		Assert.True (LevelList (1).activeInHierarchy);
		// The selection is also stored globally, which other scenes and the return trip read.
		Assert.Equal (1, GlobalVariables.selectedWorld);
		Assert.True (Plays (Level (1, 0), "LevelUnlockedIdle"));
		Assert.True (Plays (Level (1, 1), "LevelLockedIdle"));
		// The world's header text changes along with the list.
		Assert.Contains ("LevelUnlockedHeaderText: Silhouettes", Run ("show"));
	}

	[Fact]
	public void ALockedWorldPlaysItsLockedClick () {
		Launch (StoryDone);
		Run ("click LevelSelectManager.PlayButtonPressed");
		Run ("click LevelSelectManager.WorldSelected 2");
		// World 2 has no saved progress, so it is locked. The click plays the locked animation and
		// sound, yet still shows its list, as the lines below check.
		Assert.True (Plays (World (2), "WorldLockedClick"));
		Assert.True (Playing ("LockedWorldClick"));
		Wait (0.4f);
		Assert.True (LevelList (2).activeInHierarchy);
		Assert.True (Plays (Level (2, 0), "LevelLockedIdle"));
	}

	// Job 4

	[Fact]
	public void AnUnlockedLevelLoadsWithItsModeAndLocation () {
		// In world 1, levels 0 and 1 hold 3 stars each, level 2 is open with 0 stars, and level 3
		// is locked.
		Launch (StoryDone, "StarsPoints_World1=0,3#0,3#0,0#0,-1");
		Run ("click LevelSelectManager.PlayButtonPressed");
		Run ("click LevelSelectManager.WorldSelected 1");
		Wait (0.4f);
		// Index 2 is 0-based within the selected world, so this picks Level(1, 2).
		Run ("click LevelSelectManager.LevelSelected 2");
		Assert.True (Plays (Level (1, 2), "LevelUnlockedClick"));
		// Menu music stops as soon as a level is chosen.
		Assert.False (Playing ("MenuMusic"));
		Wait (2.4f);
		Assert.Equal ("Level", EngineHost.ActiveSceneName);
		Assert.Equal ((int)Modes.flashlight, GlobalVariables.gameMode);
		// Per the game data, level 2 of world 1 runs in flashlight mode at location 2.
		Assert.Equal (2, GlobalVariables.locationIndex);
	}

	[Fact]
	public void ALockedLevelPlaysItsLockedClick () {
		Launch (StoryDone);
		Run ("click LevelSelectManager.PlayButtonPressed");
		// Level 2 of world 0 is locked in StoryDone, so the click only animates.
		Run ("click LevelSelectManager.LevelSelected 2");
		Assert.True (Plays (Level (0, 2), "LevelLockedClick"));
		Assert.True (Playing ("LockedWorldClick"));
		// No click blocker goes up for a locked level, and the scene stays where it is.
		Assert.False (View.clickBlocker.activeSelf);
		Wait (2.4f);
		Assert.Equal ("LevelSelect", EngineHost.ActiveSceneName);
	}

	[Fact]
	public void LevelsIgnoreTapsWhileTheWorldsScroll () {
		Launch (StoryDone);
		Run ("click LevelSelectManager.PlayButtonPressed");
		Wait (0.1f);
		// A nonzero velocity on the worlds' ScrollRect counts as scrolling, so the level tap below
		// must be ignored.
		View.worldsScrollRectHolder.transform.parent.GetComponent<ScrollRect> ().velocity = new Vector2 (0, 40);
		Run ("click LevelSelectManager.LevelSelected 1");
		Assert.True (Plays (Level (0, 1), "LevelUnlockedIdle"));
		Assert.False (View.clickBlocker.activeSelf);
	}

	// Job 5

	[Fact]
	public void FinishingTheStoryUnlocksTheNextLevelOnTheWayBack () {
		// From a fresh start this plays the story level, then ends it through the gameplay scene's
		// buttons.
		Run ("click LevelSelectManager.PlayButtonPressed");
		Wait (4f);
		Run ("click GameplayManager.GameOver");
		Wait (2f);
		Run ("click GameplayManager.ContinueButtonPressed");
		Wait (1.2f);
		Assert.Equal ("LevelSelect", EngineHost.ActiveSceneName);
		LevelInterface level = Level (0, 1);
		// Back on the list, level 1 is first shown still locked, and the click blocker stops taps
		// until the unlock finishes.
		Assert.True (level.gameObject.activeInHierarchy && level.lockedHolder.activeSelf);
		Assert.True (View.clickBlocker.activeSelf);
		Wait (1.5f);
		// The unlock animation starts about 1.5 s after return, with its sound, and clears the
		// pending string.
		Assert.True (Plays (level, "LevelLockedUnlocked"));
		Assert.True (Playing ("LevelUnlock"));
		Assert.Empty (GlobalVariables.worldLevelUnlock);
		Wait (1.7f);
		// After about 1.7 s more, the card has switched to its unlocked holder and the blocker is
		// down.
		Assert.True (level.unlockedHolder.activeSelf && !level.lockedHolder.activeSelf);
		Assert.False (View.clickBlocker.activeSelf);
	}

	[Fact]
	public void ReachingAWorldsStarsUnlocksItOnTheWayBack () {
		// The non-story levels hold 0 + 5 + 5 = 10 stars. A star earned on level 1 takes the total
		// past world 1's requirement of 10.
		Launch ("FirstStoryCompleted=1", "StarsPoints_World0=0,5#0,0#1500,5#1500,5");
		EnterLevel (0, 1);
		Run ("click GameplayManager.GameOver");
		Wait (2f);
		Run ("click GameplayManager.ContinueButtonPressed");
		Wait (1.2f);
		// On return the selection moves to world 1 by itself, and its list is shown while the
		// world card is still locked.
		Assert.Equal (1, GlobalVariables.selectedWorld);
		Assert.True (LevelList (1).activeInHierarchy);
		Assert.True (Plays (World (1), "WorldLockedIdle"));
		Wait (1.5f);
		Assert.True (Plays (World (1), "WorldLockedUnlocked"));
		Wait (2f);
		Assert.True (World (1).unlockedElementsHolder.activeSelf && !World (1).lockedElementsHolder.activeSelf);
		// The world unlocks first, then its first level plays the unlock animation; both come from
		// the same pending string, which ends up empty.
		Assert.True (Plays (Level (1, 0), "LevelLockedUnlocked"));
		Assert.Empty (GlobalVariables.worldLevelUnlock);
	}

	// Job 6

	[Fact]
	public void TurningNotificationsOffCancelsThemAndIsKept () {
		// A fresh start with notifications on has exactly one notification scheduled.
		Assert.Single (LocalNotification.scheduled);
		Run ("click LevelSelectManager.NotificationsButton");
		Assert.Empty (LocalNotification.scheduled);
		// The off state is saved, so the relaunch schedules nothing.
		Relaunch ();
		Assert.Empty (LocalNotification.scheduled);
		string screen = Run ("show");
		Assert.Contains ("NotificationsOffText: " + LanguageManager.notificationsOFF, screen);
		Assert.DoesNotContain ("NotificationsOnText", screen);
		// The button is tinted away from white while notifications are off.
		Assert.NotEqual (Color.white, View.notificationsButton.GetComponent<Image> ().color);
	}

	[Fact]
	public void TheAppComingBackChecksTheInternetBeforeADownload () {
		// World 3's level 0 needs downloaded content, unlike the shipped worlds.
		Launch (StoryDone, "StarsPoints_World3=" + Unlocked);
		EngineHost.NetworkAvailable = false;
		// Resume rereads network state, and the level pick acts on the value from the last resume.
		Run ("app resume");
		Run ("click LevelSelectManager.PlayButtonPressed");
		Run ("click LevelSelectManager.WorldSelected 3");
		Wait (0.4f);
		Run ("click LevelSelectManager.LevelSelected 0");
		Assert.True (View.noInternetPopup.activeSelf);
		EngineHost.NetworkAvailable = true;
		// After a second resume that sees the network, the same pick downloads and loads the
		// level.
		Run ("app resume");
		Run ("click LevelSelectManager.LevelSelected 0");
		Wait (2.5f);
		Assert.Equal ("Level", EngineHost.ActiveSceneName);
	}

	// Job 7

	[Fact]
	public void ALanguageChangesEveryTextTheTipsAndTheNotification () {
		Launch (StoryDone);
		Run ("click LevelSelectManager.PlayButtonPressed");
		// Collects every Text in all root objects that contains a letter, skipping the language
		// buttons, whose names are shown in their own language.
		Text[] texts = EngineHost.RootObjects.SelectMany (root => GameHost.AllObjects (root.transform)).Select (t => t.GetComponent<Text> ())
			.Where (t => t != null && t.text.Any (char.IsLetter) && !t.transform.IsChildOf (View.languageButtonsHolder.transform)).ToArray ();
		string[] english = texts.Select (t => t.text).ToArray ();
		Run ("click LevelSelectManager.ClickedOnLanguage de");
		// Every collected text must change, so any label left in English fails here.
		Assert.All (texts.Zip (english), pair => Assert.NotEqual (pair.Second, pair.First.text));
		// Lines are split on '\n' with '\r' trimmed, so a file with Windows line ends parses the
		// same.
		string[] german = Resources.Load<TextAsset> ("Languages/de").text.Split ('\n').Select (l => l.TrimEnd ('\r')).ToArray ();
		// Tips are the "tip=" lines of the file, in order, with the 4-character prefix cut off.
		Assert.Equal (german.Where (l => l.StartsWith ("tip=")).Select (l => l.Substring (4)), GlobalVariables.globalVariables.GetComponent<TipsManager> ().tips);
		Assert.Equal ("notificationText=" + LocalNotification.scheduled.Single ().message, german.Single (l => l.StartsWith ("notificationText=")));
		// A language button's child 0 is its check mark: German's check mark shows and English's
		// is hidden.
		Assert.False (Find<Transform> ("English").GetChild (0).gameObject.activeSelf);
		Assert.True (Find<Transform> ("German").GetChild (0).gameObject.activeSelf);
		// The choice is saved: after the relaunch German is still checked and the texts are in
		// German.
		Relaunch ();
		Assert.True (Find<Transform> ("German").GetChild (0).gameObject.activeSelf);
		Assert.Equal (LanguageManager.start, View.startButtonText.text);
		Assert.Equal ("de", LanguageManager.selectedLanguage);
	}

	// Job 8

	[Theory]
	[InlineData ("RateGameButton", 7, 0)]
	[InlineData ("RateGameStar 3", 7, 3)]
	[InlineData ("RateGameLater", 0, 0)]
	public void RatingClosesThePromptAndRemembersARating (string button, int alreadyRated, int whiteStars) {
		Launch (StoryDone);
		Run ("click LevelSelectManager.PlayButtonPressed");
		// Per case: the rate button saves 7 and opens the store with no stars lit. Star 3 saves 7,
		// opens the store and leaves three stars white. "Later" saves nothing and opens nothing.
		Run ("click LevelSelectManager." + button);
		Assert.False (View.ratePopup.activeSelf);
		Assert.Equal (alreadyRated, PlayerPrefs.GetInt ("AlreadyRated"));
		Assert.Equal (alreadyRated == 7 ? new[] { "https://store.example/app" } : new string[0], EngineHost.OpenedUrls);
		Assert.Equal (whiteStars, View.rateStarImagesFrom1to5.Count (s => s.color == Color.white));
	}

	// Job 9

	[Fact]
	public void TheFacebookLikeAddsCoinsOnce () {
		// From a fresh start with 100 coins, the follow button opens the page once and hides
		// itself.
		Run ("click LevelSelectManager.FollowUsOnFacebookButtonClick");
		Assert.Equal (new[] { "https://www.facebook.com/Lanredor.Games/" }, EngineHost.OpenedUrls);
		Assert.False (View.facebookLikeButton.activeSelf);
		Assert.Contains ("PlusCoinsNumberText: +50", Run ("show"));
		Assert.True (Playing ("AddCoins"));
		Wait (1.7f);
		// After the +50 animation, about 1.7 s, the counter reads 100 + 50 = 150 and the plus
		// panel hides.
		Assert.Equal ("150", View.coinsNumber.text);
		Assert.False (View.plusCoinsHolder.activeSelf);
		// Both the coins and the hidden button are saved, so the reward cannot be claimed twice.
		Relaunch ();
		Assert.Equal ("150", View.coinsNumber.text);
		Assert.False (View.facebookLikeButton.activeSelf);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void AddCoinsOpensTheShopOrTheVideoPopup (bool hasInapps) {
		GlobalVariables.hasInapps = hasInapps;
		Run ("click LevelSelectManager.AddCoinsButtonClick");
		// With in-app purchases available the shop opens; without them the video popup opens over
		// the main menu, which stays active.
		Assert.Equal (hasInapps, View.shopPopup.activeSelf);
		Assert.Equal (!hasInapps, View.watchVideoPopup.activeSelf);
		Assert.Equal (!hasInapps, Find<Transform> ("MainMenu").gameObject.activeSelf);
	}

	[Fact]
	public void VideosPurchasesAndRestoringGrantNothing () {
		Run ("click LevelSelectManager.AddCoinsButtonClick");
		// Each reward path is clicked in turn, and the host completes none of them.
		foreach (string command in new[] { "WatchVideoAd", "AttemptBuyInapp coins600", "AttemptBuyInapp removeads", "RestoreInapps" }) {
			Run ("click LevelSelectManager." + command);
		}
		Wait (2f);
		// Coins stay at the fresh 100 both on screen and after relaunch, and ads stay on.
		Assert.Equal ("100", View.coinsNumber.text);
		Assert.False (GlobalVariables.removeAdsBought);
		Assert.True (View.removeAdsButton.interactable);
		Relaunch ();
		Assert.Equal (100, GlobalVariables.coins);
	}

	[Fact]
	public void QuitShowsTheExitInterstitialThenQuits () {
		// The quit click asks for the exit interstitial before quitting; the host records the quit
		// request.
		Assert.Contains ("exit interstitial " + ZenvirixCMS.exitInterstitial, Log ("click LevelSelectManager.QuitGameButtonClick"));
		Assert.True (EngineHost.QuitRequested);
	}

	[Fact]
	public void CrossPromotionOpensItsPanel () {
		Run ("click LevelSelectManager.ShowCrosPromotion");
		Assert.True (View.crossPromotionPanel.activeInHierarchy);
		// The panel replaces the main menu, which is hidden.
		Assert.False (Find<Transform> ("MainMenu").gameObject.activeSelf);
	}

	[Fact]
	public void MenuButtonsClickAndBackFromSettingsSnapsTheWorlds () {
		Launch (StoryDone);
		Run ("click LevelSelectManager.PlayButtonPressed");
		// Each menu button plays the shared click sound. The one-second waits space the clicks
		// apart.
		foreach (string button in new[] { "ShowSettingsMenu", "GoToLanguageSelect", "BackFromLanguageSelect", "CancelWatchingVideoAd" }) {
			Wait (1f);
			Run ("click LevelSelectManager." + button);
			Assert.True (Playing ("ButtonClick"), button);
		}
		// -1150 lies between elements, nearest element 2, which rests at -1200.
		View.worldsScrollRectHolder.transform.localPosition = new Vector3 (0, -1150, 0);
		// Leaving settings snaps the worlds list to the nearest element.
		Run ("click LevelSelectManager.BackFromSettings");
		Wait (1f);
		ScrollRectSnapController worlds = View.worldsScrollRectHolder.GetComponent<ScrollRectSnapController> ();
		Assert.Equal (2, worlds.currentElement);
		Assert.Equal (-1200f, View.worldsScrollRectHolder.transform.localPosition.y, 0);
		// Only the current element and its neighbours stay active: with element 2 current,
		// elements 1 to 3.
		Assert.Equal (new[] { false, true, true, true, false }, worlds.listOfElements.Select (w => w.activeSelf));
	}

	// Job 10

	[Fact]
	public void ResettingTutorialsClearsThemAndDisablesTheButton () {
		// On a fresh start no tutorial is marked done, so the reset button is disabled.
		Assert.False (Find<Button> ("ResetTutorialsButton").interactable);
		Launch ("TutorialCompletedRegular=1", "TutorialCompletedMemoryGame=1");
		Assert.True (GlobalVariables.tutorialCompletedMemoryGame);
		Assert.True (Find<Button> ("ResetTutorialsButton").interactable);
		Run ("click LevelSelectManager.ResetAllTutorials");
		Assert.False (Find<Button> ("ResetTutorialsButton").interactable);
		// The reset clears both the globals and the saved keys.
		Assert.False (GlobalVariables.tutorialCompletedRegular || GlobalVariables.tutorialCompletedMemoryGame);
		Assert.False (PlayerPrefs.HasKey ("TutorialCompletedRegular") || PlayerPrefs.HasKey ("TutorialCompletedMemoryGame"));
	}

	[Fact]
	public void ResettingProgressGoesBackToAFreshStartAndIsSaved () {
		// The fresh start's saved worlds serve as the reference for what a reset must write back.
		string[] fresh = Enumerable.Range (0, 5).Select (w => PlayerPrefs.GetString ("StarsPoints_World" + w)).ToArray ();
		// Progress in two worlds plus saved difficulties, so the reset has something to undo in
		// each.
		Launch ("FirstStoryCompleted=1", "StarsPoints_World0=40,5#1500,5#700,2#0,0", "Difficulties_World0=0,4,2,0", "StarsPoints_World1=" + Unlocked);
		Assert.True (Find<Button> ("ResetProgressButton").interactable);
		Run ("click LevelSelectManager.PlayButtonPressed");
		// World 1 is selected first, so the reset's return to world 0 is visible.
		Run ("click LevelSelectManager.WorldSelected 1");
		Wait (0.4f);
		Run ("click LevelSelectManager.ResetProgress");
		Wait (0.4f);
		Assert.False (Find<Button> ("ResetProgressButton").interactable);
		// The reset snaps the selection back to world 0 and its list.
		Assert.Equal (0, GlobalVariables.selectedWorld);
		Assert.True (LevelList (0).activeInHierarchy && !LevelList (1).activeSelf);
		// The difficulties in memory too, which the level's end and the level cards read.
		Assert.All (GlobalVariables.levelStarsDifficulty, world => Assert.All (world, difficulty => Assert.Equal (0, difficulty)));
		Relaunch ();
		// After relaunch the saved stars match the fresh start for all five worlds, and
		// difficulties are all zero.
		Assert.Equal (fresh, Enumerable.Range (0, 5).Select (w => PlayerPrefs.GetString ("StarsPoints_World" + w)));
		Assert.Equal ("0,0,0,0", PlayerPrefs.GetString ("Difficulties_World0"));
		Assert.True (Level (0, 1).lockedHolder.activeSelf);
		// World 1 is locked again, and its requirement counter restarts at 0 of 10.
		Assert.Equal ("0/10", World (1).collectedStarsRequiredStars.text);
	}
}
