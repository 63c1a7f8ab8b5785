/*
 * Registers the three scene builders by name, and builds the level-select scene together with the
 * objects that persist across scenes. BuildLevelSelect makes the persistent managers only while
 * GlobalVariables.globalVariables is null, then the camera, a centred canvas, the menus and
 * popups, settings, language buttons, top bar and world lists. Fields set explicitly or by
 * reflection come before FillFields, which fills only the ones still empty. At the end, a flag
 * decides whether the main menu or the level select is the open menu. The loading scene is just an
 * event system and a tip label.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneBuilder;

/// <summary>
/// The host's scene builders: "LevelSelect" (the first scene, with the persistent objects),
/// "LoadingScene" and "Level" (in LevelScene).
/// </summary>
public static class Scenes {

	/// <summary>
	/// Labels for the language buttons; each is matched to a controller field by its first four
	/// letters.
	/// </summary>
	public static readonly string[] LanguageButtons = { "English", "French", "German", "Russian", "Italian", "Spanish", "Portuguese", "Turkish", "Dutch", "Danish", "Finnish", "Swedish", "Serbian", "Indonesian", "Ukrainian" };
	/// <summary>
	/// Aligned by index with LanguageButtons, fifteen entries each; "Indonesian" at index 13 pairs
	/// with "in".
	/// </summary>
	public static readonly string[] LanguageCodes = { "en", "fr", "de", "ru", "it", "es", "pt", "tr", "nl", "da", "fi", "sv", "sr", "in", "uk" };

	/// <summary>
	/// Binds scene names to their builders; GameHost.Start then loads "LevelSelect" first.
	/// </summary>
	public static void Register () {
		EngineHost.RegisterScene ("LevelSelect", BuildLevelSelect);
		EngineHost.RegisterScene ("LoadingScene", BuildLoadingScene);
		EngineHost.RegisterScene ("Level", LevelScene.Build);
	}

	/// <summary>
	/// The objects kept across scenes, built with the first scene.
	/// </summary>
	static void BuildPersistentObjects () {
		GameObject globals = Obj ("GlobalVariables");
		globals.AddComponent<GlobalVariables> ();
		globals.AddComponent<TipsManager> ();
		globals.AddComponent<NotificationsManager> ();

		// The sound manager is built inactive and activated only after all its sources are
		// assigned, so its Awake sees them filled.
		GameObject sounds = Obj ("SoundManager", (Transform)null, false);
		SoundManager soundManager = sounds.AddComponent<SoundManager> ();
		soundManager.buttonClick = Sound ("ButtonClick", sounds);
		soundManager.correctClick = Sound ("CorrectClick", sounds);
		soundManager.wrong = Sound ("Wrong", sounds);
		soundManager.hintClicked = Sound ("HintClicked", sounds);
		soundManager.levelSelected = Sound ("LevelSelected", sounds);
		soundManager.levelUnlock = Sound ("LevelUnlock", sounds);
		soundManager.lockedWorldClick = Sound ("LockedWorldClick", sounds);
		soundManager.addCoins = Sound ("AddCoins", sounds);
		// With loop set, Sound gives the two music sources a 60-second looping clip; the effect
		// sounds get half-second clips.
		soundManager.menuMusic = Sound ("MenuMusic", sounds, true);
		soundManager.gameplayMusic = Sound ("GameplayMusic", sounds, true);
		sounds.SetActive (true);

		Obj ("LanguageManager").AddComponent<LanguageManager> ();
		Obj ("AssetBundleManager").AddComponent<AssetBundleManager> ();
		Obj ("ZenvirixCMS").AddComponent<ZenvirixCMS> ();
		Obj ("ZenvirixAndroidInApps").AddComponent<ZenvirixAndroidInApps> ();
	}

	public static void BuildEventSystem () {
		Obj ("EventSystem").AddComponent<EventSystem> ();
	}

	static void BuildLoadingScene () {
		BuildEventSystem ();
		GameObject canvas = Obj ("Canvas");
		LoadingManager loading = Obj ("LoadingManager", canvas).AddComponent<LoadingManager> ();
		loading.tipText = TextObj ("TipText", canvas);
	}

	static void BuildLevelSelect () {
		// A non-null GlobalVariables.globalVariables means the persistent set already exists, so
		// returning to this scene doesn't build a second one.
		if (GlobalVariables.globalVariables == null) {
			BuildPersistentObjects ();
		}
		BuildEventSystem ();
		Obj ("Main Camera").AddComponent<Camera> ().tag = "MainCamera";

		GameObject canvas = Obj ("Canvas");
		canvas.transform.position = new Vector3 (Screen.width / 2f, Screen.height / 2f, 0f);
		LevelSelectControler controler = Obj ("LevelSelectControler", canvas).AddComponent<LevelSelectControler> ();

		// Menus: the main menu shows first; the level select opens from it; popups above both.
		MenuManager menuManager = Obj ("MenuManager", canvas).AddComponent<MenuManager> ();
		controler.menuManager = menuManager;
		GameObject mainMenu = Obj ("MainMenu", menuManager.gameObject);
		// The main menu is the open menu unless the flag at the end of this method switches to the
		// level select.
		menuManager.currentMenu = mainMenu;
		GameObject levelSelect = Obj ("LevelSelect", menuManager.gameObject);
		controler.startCrossPromotionHolder = Obj ("CrossPromotionHolder", mainMenu);
		controler.startCrossPromotionHolder.AddComponent<StartCrossPromotion> ();
		controler.crossPromotionPanel = Obj ("CrossPromotionPanel", menuManager.gameObject, false);
		controler.crossPromotionPanel.AddComponent<ExitCrossPromotion> ();
		GameObject shop = controler.shopPopup = Obj ("ShopPopup", menuManager.gameObject, false);
		controler.coinsPack2Holder = Obj ("CoinsPack2Holder", shop, false);
		controler.coinsPack3Holder = Obj ("CoinsPack3Holder", shop, false);
		controler.removeAdsBoughtIconGameObject = Obj ("RemoveAdsBoughtIconGameObject", shop, false);
		controler.removeAdsButton = Obj ("RemoveAdsButton", shop).AddComponent<Button> ();
		controler.ratePopup = Obj ("RatePopup", menuManager.gameObject, false);
		controler.noInternetPopup = Obj ("NoInternetPopup", menuManager.gameObject, false);
		controler.downloadingPopup = Obj ("DownloadingPopup", menuManager.gameObject, false);
		controler.watchVideoPopup = Obj ("WatchVideoPopup", menuManager.gameObject, false);
		controler.pleaseUpdateGamePopup = Obj ("PleaseUpdateGamePopup", menuManager.gameObject, false);
		GameObject videoNotAvailable = Obj ("VideoNotAvailablePopup", menuManager.gameObject, false);
		GameObject resetProgress = Obj ("ResetProgressPopup", menuManager.gameObject, false);
		GameObject dailyReward = Obj ("DailyRewardPopup", menuManager.gameObject, false);

		// Settings and language panels slide in by animation; their buttons are always in the scene.
		GameObject settings = Obj ("Settings", canvas);
		GameObject buttonsHolder = Obj ("ButtonsHolder", settings);
		Obj ("ResetTutorialsButton", buttonsHolder).AddComponent<Button> ();
		// The reset-progress button is built non-interactable.
		Obj ("ResetProgressButton", buttonsHolder).AddComponent<Button> ().interactable = false;
		controler.facebookLikeButton = Obj ("FacebookLikeButton", buttonsHolder);
		controler.notificationsButton = Obj ("NotificationsButton", buttonsHolder);
		controler.notificationsButton.AddComponent<Image> ();
		controler.soundOffIcon = Obj ("SoundOffIcon", settings, false);
		controler.musicOffIcon = Obj ("MusicOffIcon", settings, false);
		GameObject languageSelect = Obj ("LanguageSelect", canvas);
		controler.languageButtonsHolder = Obj ("LanguageButtonsHolder", languageSelect);
		for (int i = 0; i < LanguageButtons.Length; i++) {
			GameObject button = Obj (LanguageButtons[i], controler.languageButtonsHolder);
			Obj ("SelectedMarker", button, false);
			// Picks the first public field whose lowercased name starts with the button's first
			// four letters and ends in "LanguageText" ("Serbian" matches on "serb"). First throws
			// if no field matches. This runs before FillFields, so these fields are not filled a
			// second time.
			typeof(LevelSelectControler).GetFields ().First (f => f.Name.ToLowerInvariant ().StartsWith (LanguageButtons[i].ToLowerInvariant ().Substring (0, 4)) && f.Name.EndsWith ("LanguageText"))
				.SetValue (controler, TextObj (LanguageButtons[i] + "Text", button));
		}

		GameObject topBar = Obj ("TopBar", canvas);
		Obj ("AddCoinsButton", topBar).AddComponent<Button> ();
		controler.plusCoinsHolder = Animated ("PlusCoinsHolder", topBar, false);
		controler.loadingHolder = Animated ("LoadingHolder", canvas, false);
		controler.clickBlocker = Obj ("ClickBlocker", canvas, false);
		controler.worldLevelAnimator = Obj ("WorldLevelAnimator", levelSelect).AddComponent<Animator> ();
		BuildWorlds (controler, levelSelect);

		// Five blank thumbnails each for the locations and for the worlds and chapters.
		controler.ListaThumbnailovaZaLokacije = Enumerable.Range (1, 5).Select (i => BlankSprite ("Location" + i)).ToList ();
		controler.ListaThumbnailovaZaSvetoveIChaptere = Enumerable.Range (1, 5).Select (i => BlankSprite ("World" + i)).ToList ();
		// The first matching prefix wins, so longer prefixes come before the shorter ones they
		// extend: "facebookLikeCoins" before "facebookLike", "watchVideoShop" before "watchVideo",
		// "coins1500RA" before "coins1500". The two pack-plus-remove-ads holders are assigned
		// inside the argument list, before FillFields runs, so their own fields are skipped.
		// Unmatched fields go under levelSelect.
		FillFields (controler, levelSelect,
			("hiddenObjectsMain", mainMenu), ("nameOfThe", mainMenu), ("startButton", mainMenu), ("startCrossPromotion", controler.startCrossPromotionHolder),
			("selectYourLanguage", languageSelect), ("facebookLikeCoins", controler.facebookLikeButton), ("facebookLike", controler.facebookLikeButton),
			("settings", settings), ("languageSelectButton", buttonsHolder), ("notifications", controler.notificationsButton),
			("resetAllTutorials", buttonsHolder), ("resetProgressSettings", buttonsHolder), ("resetProgress", resetProgress),
			("areYouReady", controler.crossPromotionPanel), ("crosspromotion", controler.crossPromotionPanel), ("moreSimilarGamesCrossPromo", controler.crossPromotionPanel),
			("rate", controler.ratePopup), ("pleaseTurnOn", controler.noInternetPopup), ("noInternet", controler.noInternetPopup),
			("downloading", controler.downloadingPopup), ("watchVideoShop", shop), ("watchVideo", controler.watchVideoPopup), ("videoNotAvailable", videoNotAvailable),
			("restor", shop), ("shop", shop), ("coins1500RA", controler.coinsPack2PlusRemoveAdsHolder = Obj ("CoinsPack2PlusRemoveAdsHolder", shop)),
			("coins1500BuyRemoveAds", controler.coinsPack2PlusRemoveAdsHolder), ("coins2500RA", controler.coinsPack3PlusRemoveAdsHolder = Obj ("CoinsPack3PlusRemoveAdsHolder", shop)),
			("coins2500BuyRemoveAds", controler.coinsPack3PlusRemoveAdsHolder), ("coins600", shop), ("coins1500", controler.coinsPack2Holder), ("coins2500", controler.coinsPack3Holder),
			("removeAds", shop), ("pleaseUpdate", controler.pleaseUpdateGamePopup), ("dailyReward", dailyReward),
			("coinsNumber", topBar), ("plusCoins", controler.plusCoinsHolder));

		// The rate popup's stars start grey: a rating tints the chosen ones white.
		foreach (Image star in controler.rateStarImagesFrom1to5) {
			// Grey at 0.46 on each channel, for the stars FillFields placed under the rate popup.
			star.color = new Color (0.46f, 0.46f, 0.46f);
		}

		// Added after every object and field it might look up exists.
		Obj ("LevelSelectManager", canvas).AddComponent<LevelSelectManager> ();
		// The level select opens from the main menu, once its lists are set up; back from a level
		// it stays open, where a pending unlock plays.
		if (GlobalVariables.alreadyEnteredLevelSelectPhase) {
			// Hides the main menu and makes the level select the open menu.
			mainMenu.SetActive (false);
			menuManager.currentMenu = levelSelect;
		} else {
			// The level select stays hidden until it is opened from the main menu.
			levelSelect.SetActive (false);
		}
	}

	/// <summary>
	/// The worlds' vertical list (World1 at the bottom) and each world's horizontal level list, whose
	/// first element is the native ad.
	/// </summary>
	static void BuildWorlds (LevelSelectControler controler, GameObject levelSelect) {
		GameObject worldsScrollRect = Obj ("WorldsScrollRect", levelSelect);
		worldsScrollRect.AddComponent<ScrollRect> ();
		// The holder stays inactive until all five worlds and its snap controller are added, and
		// is activated at the end of BuildWorlds.
		GameObject worlds = controler.worldsScrollRectHolder = Obj ("WorldsHolder", worldsScrollRect, false);
		GameObject levelLists = controler.levelsScrollRectsHolder = Obj ("LevelsScrollRectsHolder", levelSelect);
		Obj ("LevelsHeader", levelLists);
		for (int w = 1; w <= 5; w++) {
			GameObject world = Obj ("World" + w, worlds);
			// Worlds stack upward 600 units apart: World1 at y = 0, World5 at y = 2400.
			world.transform.localPosition = new Vector3 (0, (w - 1) * 600, 0);
			world.AddComponent<Animator> ();
			WorldInterface worldInterface = world.AddComponent<WorldInterface> ();
			worldInterface.unlockedElementsHolder = Obj ("UnlockedElementsHolder", world);
			worldInterface.lockedElementsHolder = Obj ("LockedElementsHolder", world);
			// "unlocked…" fields don't start with "locked", so the two groups go to their own
			// holders; unmatched fields go under the world itself.
			FillFields (worldInterface, world, ("unlocked", worldInterface.unlockedElementsHolder), ("worldUnlocked", worldInterface.unlockedElementsHolder),
				("collectedStarsNumber", worldInterface.unlockedElementsHolder), ("locked", worldInterface.lockedElementsHolder),
				("worldLocked", worldInterface.lockedElementsHolder), ("collectedStarsRequired", worldInterface.lockedElementsHolder));

			// One hidden horizontal list for each world, all under LevelsScrollRectsHolder after
			// its header.
			GameObject levelList = Obj ("World" + w + "ScrollRect", levelLists, false);
			levelList.AddComponent<ScrollRect> ();
			GameObject levels = Obj ("ScrollObjectHolder", levelList);
			// The native ad is the list's first element while ads show (not on Amazon, not once removed).
			if (!GlobalVariables.isAmazon && !GlobalVariables.removeAdsBought) {
				// Built before the levels, so when present it is the list's first child.
				GameObject nativeAd = Obj ("NativeAdHolder", levels);
				nativeAd.AddComponent<FacebookNativeAd> ();
				TextObj ("ActionText", Obj ("ButtonInstall", Obj ("ZenvirixAd", nativeAd)));
			}
			for (int l = 1; l <= 4; l++) {
				GameObject level = Obj ("Level" + l, levels);
				// Levels sit 500 apart along x, from 500 to 2000.
				level.transform.localPosition = new Vector3 (l * 500, 0, 0);
				level.AddComponent<Animator> ();
				LevelInterface levelInterface = level.AddComponent<LevelInterface> ();
				GameObject unlocked = levelInterface.unlockedHolder = Obj ("UnlockedHolder", level);
				GameObject locked = levelInterface.lockedHolder = Obj ("LockedHolder", level);
				GameObject requirements = Obj ("RequirementsPanel", locked);
				levelInterface.levelRequirementsHolder = Obj ("LevelRequirementsHolder", requirements);
				levelInterface.youNeed3StarsText = TextObj ("YouNeed3StarsText", requirements);
				levelInterface.starsObjectsHolder = Obj ("StarsObjectsHolder", unlocked);
				levelInterface.pointsToNextStarHolder = Obj ("PointsToNextStarHolder", unlocked);
				levelInterface.numberOfColledtedStarsHolder = Obj ("NumberOfColledtedStarsHolder", unlocked);
				levelInterface.playButtonGameObject = Obj ("PlayButton", unlocked);
				// Star fields go under the stars holder and the locked fields under the locked
				// holder; everything else goes under the unlocked holder.
				FillFields (levelInterface, unlocked, ("star", levelInterface.starsObjectsHolder), ("remainingPoints", levelInterface.pointsToNextStarHolder),
					("collectedStars", levelInterface.numberOfColledtedStarsHolder), ("playButton", levelInterface.playButtonGameObject),
					("locked", locked), ("levelLocked", locked));
				foreach (Image star in new[] { levelInterface.star1FillImage, levelInterface.star2FillImage, levelInterface.star3FillImage, levelInterface.star4FillImage, levelInterface.star5FillImage }) {
					// Each star image starts with its fill at zero.
					star.fillAmount = 0;
				}
			}
			// Every level list gets a snap controller; the worlds' list gets one set to vertical
			// below.
			levels.AddComponent<ScrollRectSnapController> ();
		}
		worlds.AddComponent<ScrollRectSnapController> ().vertical = true;
		worlds.SetActive (true);
	}
}
