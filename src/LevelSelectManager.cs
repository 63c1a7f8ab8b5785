/*
 * Drives the world and level select menu. On scene load it fills thumbnails, star fills and texts
 * for every world card and level card from the progress tables in GlobalVariables. It then either
 * scrolls straight to the last played level or plays a queued unlock sequence described by
 * GlobalVariables.worldLevelUnlock. Player taps arrive through the public button methods. These
 * switch the visible world's level strip, launch a level by setting the GlobalVariables selection
 * and calling AssetBundleManager, or change settings saved in PlayerPrefs. Coroutines time the
 * animations, and selectedWorld, lastSelectedWorld and refreshLevelsWorking decide which level
 * strip is active.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// MonoBehaviour for the level select scene. Every UI reference comes through the
/// LevelSelectControler.Instance singleton. Most progress state lives in static GlobalVariables
/// fields, which this class both reads and writes.
/// </summary>
public class LevelSelectManager : MonoBehaviour {

	/// <summary>
	/// True once the level strip is showing. Awake sets it to true, and WorldSelected plays the
	/// WorldSelected opening animation only while it is still false.
	/// </summary>
	public bool levelSelectionVisible = false;
	/// <summary>
	/// Zero-based world index mirrored from GlobalVariables.selectedWorld. LevelSelected uses it to
	/// find the active level strip at child index selectedWorld+1 of levelsScrollRectsHolder.
	/// </summary>
	public int selectedWorld;
	/// <summary>
	/// Zero-based level index of the last launched level, kept alongside
	/// GlobalVariables.selectedLevel.
	/// </summary>
	public int selectedLevel;
	/// <summary>
	/// World whose level strip is currently active. RefreshLevelsCoroutine deactivates that strip
	/// before activating the new one, then copies selectedWorld into this field.
	/// </summary>
	public int lastSelectedWorld;
	/// <summary>
	/// Sum of stars over the non-story levels of all worlds. SetNewTotalNumberOfStars recalculates
	/// it, and locked world cards show it against their worldRequirements entry.
	/// </summary>
	private int totalPlayerStars = 0;
	/// <summary>
	/// Result of the last network check from SetInternetVariable. It is false whenever that check
	/// threw.
	/// </summary>
	public bool isInternetAvailable = false;
	/// <summary>
	/// Static handle to this manager, assigned only at the very end of Awake, after all other
	/// setup.
	/// </summary>
	public static LevelSelectManager levelSelectManager;
	/// <summary>
	/// Set while RefreshLevelsCoroutine is waiting. Further strip switches that arrive during that
	/// 0.34 second window are dropped instead of queued.
	/// </summary>
	private bool refreshLevelsWorking = false;
	/// <summary>
	/// Must be true for LevelSelected to react to taps. Awake resets it to true on every scene
	/// load.
	/// </summary>
	public bool canSelectLevel = true;

	private void Awake () {
		// With multi-touch off, only one touch is reported, so a single gesture cannot reach two
		// cards at once.
		Input.multiTouchEnabled = false;
		canSelectLevel = true;
		// Playing at normalized time 1.0 jumps straight to the last frame. The scene therefore
		// opens with the level strip already in place rather than animating in.
		LevelSelectControler.Instance.worldLevelAnimator.Play("WorldSelectedLevelSelectionVisible",0,1.0f);
		// Counts story levels consumed across all worlds. storyLocations is read in
		// world-then-level order, so this counter is shared by the whole outer loop instead of
		// being reset for each world.
		int storyLocationIndex = 0;
		for (int i = 0; i < GlobalVariables.levelStars.Length; i++) {
			//Setting World Thumbnails
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(i+1)).GetComponent<WorldInterface>().unlockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaSvetoveIChaptere[i];
			// Each world card first gets its default thumbnail on both the unlocked and the locked
			// image. An unlocked world may overwrite it below with its first level's location.
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(i+1)).GetComponent<WorldInterface>().lockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaSvetoveIChaptere[i];
			// Only unlocked worlds get level thumbnails. An unlocked world has a first-level star
			// value of 0 or more, and -1 marks a locked level or world.
			if (GlobalVariables.levelStars[i][0] >= 0) {
				GameObject currentLevelScrollRect = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder").gameObject;
				for (int j = 0; j < GlobalVariables.levelStars[i].Count; j++) {
					// Setting Level Thumbnails
					if (GlobalVariables.levelStars[i][j] >= 0) {
						// A nonzero levelLocations entry is a one-based index into
						// ListaThumbnailovaZaLokacije, hence the -1. For example, a value of 4
						// picks element 3. A value of 0 falls through to the story rules below.
						if (GlobalVariables.levelLocations[i][j] != 0) {
							currentLevelScrollRect.transform.Find("Level"+(j+1)).GetComponent<LevelInterface>().unlockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[GlobalVariables.levelLocations[i][j]-1];
							currentLevelScrollRect.transform.Find("Level"+(j+1)).GetComponent<LevelInterface>().lockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[GlobalVariables.levelLocations[i][j]-1];
							// The first level's location also becomes the world card's thumbnail,
							// replacing the default set above.
							if (j == 0) {
								LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(i+1)).GetComponent<WorldInterface>().unlockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[GlobalVariables.levelLocations[i][j]-1];
								LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(i+1)).GetComponent<WorldInterface>().lockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[GlobalVariables.levelLocations[i][j]-1];
							}
						} else if (GlobalVariables.levelTypes[i][j] == (int)Modes.storyMode) {
							// A story level with no fixed location takes the next unread entry of
							// storyLocations, parsed from a string and also one-based. For
							// example, if storyLocations holds "2" and then "5", the first such
							// level shows element 1 and the second element 4.
							currentLevelScrollRect.transform.Find("Level"+(j+1)).GetComponent<LevelInterface>().unlockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[Int32.Parse(GlobalVariables.storyLocations[storyLocationIndex])-1];
							currentLevelScrollRect.transform.Find("Level"+(j+1)).GetComponent<LevelInterface>().lockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[Int32.Parse(GlobalVariables.storyLocations[storyLocationIndex])-1];
							if (j == 0) {
								LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(i+1)).GetComponent<WorldInterface>().unlockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[Int32.Parse(GlobalVariables.storyLocations[storyLocationIndex])-1];
								LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(i+1)).GetComponent<WorldInterface>().lockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[Int32.Parse(GlobalVariables.storyLocations[storyLocationIndex])-1];
							}
							// Advanced only after a story level, so it always points at the next
							// unread storyLocations entry.
							storyLocationIndex++;
						} else {
							// Any other level without a fixed location reuses the location of the
							// most recent story level, which is the entry just before
							// storyLocationIndex.
							currentLevelScrollRect.transform.Find("Level"+(j+1)).GetComponent<LevelInterface>().unlockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[Int32.Parse(GlobalVariables.storyLocations[storyLocationIndex-1])-1];
							currentLevelScrollRect.transform.Find("Level"+(j+1)).GetComponent<LevelInterface>().lockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[Int32.Parse(GlobalVariables.storyLocations[storyLocationIndex-1])-1];
							if (j == 0) {
								LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(i+1)).GetComponent<WorldInterface>().unlockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[Int32.Parse(GlobalVariables.storyLocations[storyLocationIndex-1])-1];
								LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(i+1)).GetComponent<WorldInterface>().lockedThumbnailHolder.sprite = LevelSelectControler.Instance.ListaThumbnailovaZaLokacije[Int32.Parse(GlobalVariables.storyLocations[storyLocationIndex-1])-1];
							}
						}
					}
				}
			}
		}
		// Both fields start on the last chosen world. The first strip switch in
		// RefreshLevelsCoroutine then hides the strip that Awake activates below.
		lastSelectedWorld = GlobalVariables.selectedWorld;
		selectedWorld = GlobalVariables.selectedWorld;
		totalPlayerStars = GlobalVariables.totalPlayerStars;
		refreshLevelsWorking = false;
		// With the isAmazon flag set, the like button, add coins button and cross promotion holder
		// are removed from the scene.
		if (GlobalVariables.isAmazon) {
			// This lookup is null-checked because GameObject.Find returns null when no active
			// object has that name.
			if (GameObject.Find("FacebookLikeButton")) {
				GameObject.Find("FacebookLikeButton").SetActive (false);
			}
			GameObject.Find("AddCoinsButton").SetActive (false);
			GameObject.Find("CrossPromotionHolder").SetActive (false);
		}

		// Setting For World Selected Ye Player Rijesio Ovaj Level Sad a Treba Ga Prebacit
		if (GlobalVariables.worldLevelUnlock == string.Empty) {
			// An empty worldLevelUnlock means nothing new was unlocked, so the menu returns to the
			// last world and level. The scroller is placed directly, without lerping, by setting
			// currentElement, the target position and localPosition together.
			LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().currentElement = GlobalVariables.selectedWorld;
			// World snap positions run opposite to world index. With 6 worlds, world 0 uses
			// snapPositions[5] and world 5 uses snapPositions[0].
			LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().newLerpPosition = new Vector3(0,LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().snapPositions[LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().listOfElements.Count-GlobalVariables.selectedWorld-1],0);
			LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().SetVisibleElements();
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.localPosition = LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().newLerpPosition;

			// Strip names are one-based, so selectedWorld 2 activates World3ScrollRect. Its first
			// child carries the ScrollRectSnapController and the Level cards.
			GameObject selectedWorldLevels = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(GlobalVariables.selectedWorld+1)+"ScrollRect").gameObject;
			selectedWorldLevels.SetActive(true);
			// Position of the last played level among the strip's elements. That list can also
			// contain non-level entries, such as the native ad slot.
			int levelScrollSelectedIndex = selectedWorldLevels.transform.GetChild(0).GetComponent<ScrollRectSnapController>().listOfElements.IndexOf(selectedWorldLevels.transform.GetChild(0).GetComponent<ScrollRectSnapController>().listOfElements.Find((GameObject obj) => {return obj.name == "Level"+(GlobalVariables.selectedLevel+1).ToString();}));
			// While native ads are shown, a level at or before nativeAdIndex is shifted back one
			// element. For example, nativeAdIndex 3 and a level found at position 2 give
			// currentElement 1. No shift happens when isAmazon or removeAdsBought is set.
			if (levelScrollSelectedIndex <= selectedWorldLevels.transform.GetChild(0).GetComponent<ScrollRectSnapController>().nativeAdIndex && !GlobalVariables.isAmazon && !GlobalVariables.removeAdsBought) {
				levelScrollSelectedIndex -= 1;
			}
			selectedWorldLevels.transform.GetChild(0).GetComponent<ScrollRectSnapController>().currentElement = levelScrollSelectedIndex;
			selectedWorldLevels.transform.GetChild(0).GetComponent<ScrollRectSnapController>().newLerpPosition = new Vector3(selectedWorldLevels.transform.GetChild(0).GetComponent<ScrollRectSnapController>().snapPositions[levelScrollSelectedIndex],0,0);
			selectedWorldLevels.transform.GetChild(0).GetComponent<ScrollRectSnapController>().SetVisibleElements();
			selectedWorldLevels.transform.GetChild(0).transform.localPosition = selectedWorldLevels.transform.GetChild(0).GetComponent<ScrollRectSnapController>().newLerpPosition;
			// Play Animations
			StartCoroutine(SetAnimationsForSelectedWorld(selectedWorldLevels.transform.GetChild(0),-1,-1));

			// Check If We Need To Rate The App
			if (PlayerPrefs.GetInt("AlreadyRated") != 7 && PlayerPrefs.GetInt("Rate3") != 37 && PlayerPrefs.GetInt("Rate2") == 27 && PlayerPrefs.GetInt("SecondEnter") == 7 && GlobalVariables.levelStars[4][0] >= 0) {
				// PlayerPrefs.GetInt returns 0 for a missing key, so each marker test passes until
				// its marker is written. This prompt needs the Rate2 marker and an unlocked first
				// level in world index 4. It writes Rate3 so it fires only once.
				LevelSelectControler.Instance.menuManager.ShowPopUpMenu(LevelSelectControler.Instance.ratePopup);
				HideCurrentLevelNativeAd();
				PlayerPrefs.SetInt("Rate3", 37);
				PlayerPrefs.Save();
			}
			// Earlier prompt that needs an unlocked world index 1 and neither the Rate1 nor the
			// Rate2 marker. It runs after the Rate3 block, so the Rate2 it writes can only satisfy
			// that block on a later entry. At most one rate popup therefore opens per Awake.
			if (PlayerPrefs.GetInt("AlreadyRated") != 7 && PlayerPrefs.GetInt("Rate1") != 17 && PlayerPrefs.GetInt("Rate2") != 27 && PlayerPrefs.GetInt("SecondEnter") == 7 && GlobalVariables.levelStars[1][0] >= 0) {
				LevelSelectControler.Instance.menuManager.ShowPopUpMenu(LevelSelectControler.Instance.ratePopup);
				HideCurrentLevelNativeAd();
				PlayerPrefs.SetInt("Rate2", 27);
				PlayerPrefs.Save();
			}
			// Departing Animation For Loading
			if (!GlobalVariables.playLoadingDepartAnimation) {
				// When the departing loading animation is going to play, SetScrollRect is not
				// called here.
				selectedWorldLevels.transform.GetChild(0).GetComponent<ScrollRectSnapController>().SetScrollRect();
			}
			// Card contents are filled after positioning. On the unlock path below,
			// UnlockNewWorldOrLevel makes this call itself.
			SetWorldAndLevelsParameters();
		} else {
			// Ye Treba Da Se Unlock World Or Level
			if (!GlobalVariables.playWorldUnlockedOnStart) {
				// With playWorldUnlockedOnStart set, the unlock sequence waits for
				// PlayButtonPressed, which starts it and clears the flag; otherwise it starts now.
				// The string form of StartCoroutine lets the coroutine be stopped by name.
				StartCoroutine("UnlockNewWorldOrLevel");
			}
		}
		// Setting Top Info
		levelSelectionVisible = true;
		// The coin counter shows the stored total once here. Later changes to coins only reach the
		// counter where a method rewrites this text.
		LevelSelectControler.Instance.coinsNumber.text = GlobalVariables.coins.ToString();

		// Setting Loading Depart Animation
		if (GlobalVariables.playLoadingDepartAnimation) {
			// Runs in parallel with the rest of Awake. The overlay stays up for about 0.9 seconds
			// in total.
			StartCoroutine(ShowLoadingDepartAnimation());
		}
		// Setting Sound Icon Phase
		if (SoundManager.soundOn == 0) {
			// A SoundManager flag value of 0 means off. The off icons are only activated here and
			// never deactivated, so their starting state comes from the scene.
			LevelSelectControler.Instance.soundOffIcon.SetActive(true);
		}
		// Setting Music Icon Phase
		if (SoundManager.musicOn == 0) {
			LevelSelectControler.Instance.musicOffIcon.SetActive(true);
		}
		// Setting Notifications Turned ON;OFF
		if (GlobalVariables.notificationsOn) {
			// On shows the ON label with a white button. Off shows the OFF label with a grey of
			// 0.46 per channel, the same colors NotificationsButton uses when toggling.
			LevelSelectControler.Instance.notificationsOnText.gameObject.SetActive(true);
			LevelSelectControler.Instance.notificationsOffText.gameObject.SetActive(false);
			LevelSelectControler.Instance.notificationsButton.GetComponent<Image>().color = Color.white;
		} else {
			LevelSelectControler.Instance.notificationsOnText.gameObject.SetActive(false);
			LevelSelectControler.Instance.notificationsOffText.gameObject.SetActive(true);
			LevelSelectControler.Instance.notificationsButton.GetComponent<Image>().color = new Color(0.46f,0.46f,0.46f);
		}
		// Check If At Least One Tutorial Is Played If Yes Button Interactable If No Button Not Interactable
		if (!CheckIfAtLeastOneTutorialIsPlayed()) {
			// The reset tutorials button is only disabled here, never enabled, and only when no
			// tutorial completion key exists in PlayerPrefs.
			GameObject.Find("ResetTutorialsButton").GetComponent<Button>().interactable = false;
		}
		// Checking If We Need To Activate Reset Progress Button
		if (GlobalVariables.levelPoints[0][0] > 0) {
			// Reset progress becomes interactable once World1 Level1 has any points. ResetProgress
			// turns it off again.
			GameObject.Find("ResetProgressButton").GetComponent<Button>().interactable = true;
		}
		// Set In APP
		SetLanguageSelectionGraphics(LanguageManager.selectedLanguage);
		// Sets isInternetAvailable for this scene. OnApplicationPause checks again each time the
		// app resumes.
		SetInternetVariable();
		LevelSelectControler.Instance.coins600PriceText.text = ZenvirixAndroidInApps.coins600Price;
		LevelSelectControler.Instance.coins1500PriceText.text = ZenvirixAndroidInApps.coins1500Price;
		LevelSelectControler.Instance.coins2500PriceText.text = ZenvirixAndroidInApps.coins2500Price;
		// The coins1500RA and coins2500RA labels reuse the plain 1500 and 2500 prices and amounts.
		// coinsInappValues indices 0, 1 and 2 feed the 600, 1500 and 2500 packs.
		LevelSelectControler.Instance.coins1500RAPriceText.text = ZenvirixAndroidInApps.coins1500Price;
		LevelSelectControler.Instance.coins2500RAPriceText.text = ZenvirixAndroidInApps.coins2500Price;
		LevelSelectControler.Instance.removeAdsPriceText.text = ZenvirixAndroidInApps.removeAdsPrice;
		LevelSelectControler.Instance.coins600AmountText.text = GlobalVariables.coinsInappValues[0].ToString();
		LevelSelectControler.Instance.coins1500AmountText.text = GlobalVariables.coinsInappValues[1].ToString();
		LevelSelectControler.Instance.coins2500AmountText.text = GlobalVariables.coinsInappValues[2].ToString();
		LevelSelectControler.Instance.coins1500RAAmountText.text = GlobalVariables.coinsInappValues[1].ToString();
		LevelSelectControler.Instance.coins2500RAAmountText.text = GlobalVariables.coinsInappValues[2].ToString();
		// Once removeAdsBought is set, the combined coin packs are hidden and the plain packs 2
		// and 3 are shown. The remove ads button and the restore holder are also taken out of use.
		if (GlobalVariables.removeAdsBought) {
			LevelSelectControler.Instance.removeAdsButton.interactable = false;
			LevelSelectControler.Instance.removeAdsIconGameObject.SetActive(false);
			LevelSelectControler.Instance.removeAdsBoughtIconGameObject.SetActive(true);
			LevelSelectControler.Instance.restoreInappsHolder.SetActive(false);
			LevelSelectControler.Instance.coinsPack2PlusRemoveAdsHolder.SetActive(false);
			LevelSelectControler.Instance.coinsPack3PlusRemoveAdsHolder.SetActive(false);
			LevelSelectControler.Instance.coinsPack2Holder.SetActive(true);
			LevelSelectControler.Instance.coinsPack3Holder.SetActive(true);
		}
		// Published only after every step above has run.
		levelSelectManager = this;
		SoundManager.Instance.Play_MenuMusic();
	}

	// Internet Check
	public void SetInternetVariable() {
		// Asks the current Android activity, through the Java bridge, for its isNetworkAvailable
		// result. The using blocks dispose the Java references. Any exception from the bridge
		// leaves isInternetAvailable false and only writes a log line.
		try {
			using(var unityClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using(var currentActivityObject = unityClass.GetStatic<AndroidJavaObject>("currentActivity")) {
					isInternetAvailable = currentActivityObject.Call<bool>("isNetworkAvailable");
				}
			}
		} catch {
			isInternetAvailable = false;
			Debug.Log("Error Contacting Android!");
		}
	}

	private void Start() {
		// Labels are filled in Start, after Awake has built the cards. ClickedOnLanguage reuses
		// the same RefreshTexts routine after a language change.
		RefreshTexts();
		// Shows the update popup when the running gameVersionCode is lower than
		// gameVersionFromXML.
		if (GlobalVariables.gameVersionCode < GlobalVariables.gameVersionFromXML) {
			LevelSelectControler.Instance.menuManager.ShowPopUpMenu(LevelSelectControler.Instance.pleaseUpdateGamePopup);
		}
		// AlreadyLiked is written by FollowUsOnFacebookButtonClick. The reward text is shown only
		// while that marker is absent.
		if (PlayerPrefs.GetInt("AlreadyLiked") == 7) {
			LevelSelectControler.Instance.facebookLikeButton.SetActive(false);
		} else {
			LevelSelectControler.Instance.facebookLikeCoinsAndText.text = "+" + GlobalVariables.coinsForFacebookPageLike;
		}
	}

	private IEnumerator ShowLoadingDepartAnimation() {
		// Shows the overlay, waits 0.1 seconds, plays the departing animation from its start, then
		// hides the overlay 0.8 seconds later.
		LevelSelectControler.Instance.loadingHolder.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		LevelSelectControler.Instance.loadingHolder.transform.GetChild(0).GetComponent<Animator>().Play("LoadingTransitionDepartingMain",0,0);
		yield return new WaitForSeconds(0.8f);
		LevelSelectControler.Instance.loadingHolder.SetActive(false);
	}

	public void PlayAnimationsForCurrentWorld() {
		// Reapplies the idle animations to the selected world's strip without excluding any level
		// or world, then plays the click sound.
		GameObject selectedWorldLevels = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(GlobalVariables.selectedWorld+1)+"ScrollRect").gameObject;
		StartCoroutine(SetAnimationsForSelectedWorld(selectedWorldLevels.transform.GetChild(0),-1,-1));
		SoundManager.Instance.Play_ButtonClick();
	}

	// Set Idle Animations Offscreen
	private IEnumerator SetAnimationsForSelectedWorld(Transform scrollRectHolder, int notIndex, int notWorld) {
		// Delayed by 0.02 seconds, so it runs after the caller has finished activating and
		// positioning the strip. notIndex is a zero-based level number to leave untouched, and
		// notWorld is a world index forced into the locked look. Passing -1 for either excludes
		// nothing.
		yield return new WaitForSeconds(0.02f);
		// The level pass covers only the selected world. A star value of 0 or more plays unlocked
		// idle, and a negative one plays locked idle.
		for (int i = 0; i < GlobalVariables.levelTypes[GlobalVariables.selectedWorld].Count; i++) {
			if (GlobalVariables.levelStars[GlobalVariables.selectedWorld][i] >= 0) {
				if (i != notIndex) {
					scrollRectHolder.Find("Level"+(i+1)).GetComponent<Animator>().Play("LevelUnlockedIdle",0,0);
				}
			} else {
				if (i != notIndex) {
					scrollRectHolder.Find("Level"+(i+1)).GetComponent<Animator>().Play("LevelLockedIdle",0,0);
				}
			}
		}
		// An unlocked world other than notWorld hides its locked overlay, and every other world,
		// notWorld included, hides its unlocked overlay. Idle animations start only on worlds
		// whose Animator is still in the Empty state, so a world already idling or mid-animation
		// is not restarted.
		for (int i = 0; i < GlobalVariables.levelTypes.Length; i++) {
			if (GlobalVariables.levelStars[i][0] >= 0 && i != notWorld) {
				LevelSelectControler.Instance.worldsScrollRectHolder.transform.GetChild(i).GetComponent<WorldInterface>().lockedElementsHolder.SetActive(false);
				if (LevelSelectControler.Instance.worldsScrollRectHolder.transform.GetChild(i).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Empty")) {
					LevelSelectControler.Instance.worldsScrollRectHolder.transform.GetChild(i).GetComponent<Animator>().Play("WorldUnlockedIdle",0,0);
				}
			} else {
				LevelSelectControler.Instance.worldsScrollRectHolder.transform.GetChild(i).GetComponent<WorldInterface>().unlockedElementsHolder.SetActive(false);
				if (LevelSelectControler.Instance.worldsScrollRectHolder.transform.GetChild(i).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Empty")) {
					LevelSelectControler.Instance.worldsScrollRectHolder.transform.GetChild(i).GetComponent<Animator>().Play("WorldLockedIdle",0,0);
				}
			}
		}
	}

	// World And Level Unlock If They Unlocked Last Time
	private IEnumerator UnlockNewWorldOrLevel() {
		// clickBlocker stays up for the whole sequence and drops only at the end. That is about 5
		// seconds when a world unlocks and 3.1 seconds when worldUnlock[1] is "0".
		LevelSelectControler.Instance.clickBlocker.SetActive(true);
		// Cards are built first, so the card about to unlock already holds its final values behind
		// the locked look.
		SetWorldAndLevelsParameters();
		// worldLevelUnlock has two parts separated by '#', and each part is split on '_'.
		// worldUnlock[0] is the zero-based world, worldUnlock[1] is "1" when that world unlocks as
		// well, and levelUnlock[0] is the zero-based level. For example, "2_1#0" unlocks World3
		// together with its Level1.
		string[] worldUnlock = GlobalVariables.worldLevelUnlock.Split('#')[0].Split('_');
		string[] levelUnlock = GlobalVariables.worldLevelUnlock.Split('#')[1].Split('_');
		// Places the world scroller exactly as Awake does, using the same reversed snap index.
		LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().currentElement = Int32.Parse(worldUnlock[0]);
		LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().newLerpPosition = new Vector3(0,LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().snapPositions[LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().listOfElements.Count-Int32.Parse(worldUnlock[0])-1],0);
		LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().SetVisibleElements();
		LevelSelectControler.Instance.worldsScrollRectHolder.transform.localPosition = LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().newLerpPosition;

		// The selection moves to the unlocked world. Later taps and HideCurrentLevelNativeAd
		// therefore act on its strip.
		GlobalVariables.selectedWorld = Int32.Parse(worldUnlock[0]);
		selectedWorld = GlobalVariables.selectedWorld;
		lastSelectedWorld = GlobalVariables.selectedWorld;
		GameObject currentLevelSelectRect = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(Int32.Parse(worldUnlock[0])+1).ToString()+"ScrollRect").gameObject;
		currentLevelSelectRect.SetActive(true);
		// The card is found by name: Level followed by the one-based level number.
		GameObject unlockingLevelGameObject = currentLevelSelectRect.transform.GetChild(0).GetComponent<ScrollRectSnapController>().listOfElements.Find((GameObject obj) => {return obj.name == "Level"+(Int32.Parse(levelUnlock[0])+1).ToString();});
		// Forced into the locked look so that the unlock animation starts from it.
		unlockingLevelGameObject.GetComponent<LevelInterface>().unlockedHolder.SetActive(false);
		unlockingLevelGameObject.GetComponent<LevelInterface>().lockedHolder.SetActive(true);
		// When a whole world unlocks, the box holding youNeed3StarsText is hidden on the card.
		if (worldUnlock[1] == "1") {
			unlockingLevelGameObject.GetComponent<LevelInterface>().youNeed3StarsText.transform.parent.gameObject.SetActive(false);
		}
		int levelIndex = currentLevelSelectRect.transform.GetChild(0).GetComponent<ScrollRectSnapController>().listOfElements.IndexOf(unlockingLevelGameObject);
		// Same native ad shift as in Awake before the strip is snapped to the card.
		if (levelIndex <= currentLevelSelectRect.transform.GetChild(0).GetComponent<ScrollRectSnapController>().nativeAdIndex && !GlobalVariables.isAmazon && !GlobalVariables.removeAdsBought) {
			levelIndex -= 1;
		}
		currentLevelSelectRect.transform.GetChild(0).GetComponent<ScrollRectSnapController>().currentElement = levelIndex;
		currentLevelSelectRect.transform.GetChild(0).GetComponent<ScrollRectSnapController>().newLerpPosition = new Vector3(currentLevelSelectRect.transform.GetChild(0).GetComponent<ScrollRectSnapController>().snapPositions[levelIndex],0,0);
		currentLevelSelectRect.transform.GetChild(0).GetComponent<ScrollRectSnapController>().SetVisibleElements();
		currentLevelSelectRect.transform.GetChild(0).transform.localPosition = currentLevelSelectRect.transform.GetChild(0).GetComponent<ScrollRectSnapController>().newLerpPosition;

		// levelIndex is now a scroll element index. This loop subtracts every non-Level element
		// before it to get the level number SetAnimationsForSelectedWorld expects. For example,
		// element 4 with one ad entry before it becomes level 3.
		int levelIndexCounter = levelIndex;
		for (int i = 0; i < levelIndexCounter; i++) {
			if (!currentLevelSelectRect.transform.GetChild(0).GetComponent<ScrollRectSnapController>().listOfElements[i].name.Contains("Level")) {
				levelIndex -= 1;
			}
		}
		// A world unlock excludes both this level and this world, so both keep their locked look
		// until their own animations play. Otherwise, when ads are shown and the level lies before
		// nativeAdIndex, the excluded number is levelIndex+1.
		if (worldUnlock[1] == "1") {
			StartCoroutine(SetAnimationsForSelectedWorld(currentLevelSelectRect.transform.GetChild(0),levelIndex,Int32.Parse(worldUnlock[0])));
		} else {
			if (levelIndex < currentLevelSelectRect.transform.GetChild(0).GetComponent<ScrollRectSnapController>().nativeAdIndex && !GlobalVariables.isAmazon && !GlobalVariables.removeAdsBought) {
				StartCoroutine(SetAnimationsForSelectedWorld(currentLevelSelectRect.transform.GetChild(0),levelIndex+1,-1));
			} else {
				StartCoroutine(SetAnimationsForSelectedWorld(currentLevelSelectRect.transform.GetChild(0),levelIndex,-1));
			}
		}
		// The animation coroutine skips the excluded card, so the unlocking card is put into
		// locked idle here.
		unlockingLevelGameObject.GetComponent<Animator>().Play("LevelLockedIdle",0,0);
		unlockingLevelGameObject.GetComponent<LevelInterface>().unlockedHolder.SetActive(false);
		unlockingLevelGameObject.GetComponent<LevelInterface>().lockedHolder.SetActive(true);
		if (worldUnlock[1] == "1") {
			// World unlock steps: show the locked look and settle the strip, wait 1.4 seconds,
			// play the world unlock animation with sound, and wait 1.7 seconds. Then swap the
			// overlays and log a WorldUnlocked event with the one-based world number.
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(Int32.Parse(worldUnlock[0])+1).ToString()).GetComponent<WorldInterface>().lockedElementsHolder.SetActive(true);
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(Int32.Parse(worldUnlock[0])+1).ToString()).GetComponent<WorldInterface>().unlockedElementsHolder.SetActive(false);
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(Int32.Parse(worldUnlock[0])+1).ToString()).GetComponent<Animator>().Play("WorldLockedIdle",0,0);
			currentLevelSelectRect.transform.GetChild(0).GetComponent<ScrollRectSnapController>().SetScrollRect();
			yield return new WaitForSeconds(1.4f);
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(Int32.Parse(worldUnlock[0])+1).ToString()).GetComponent<Animator>().Play("WorldLockedUnlocked",0,0);
			SoundManager.Instance.Play_LevelUnlock();
			yield return new WaitForSeconds(1.7f);
			// Reaching one-based world 5 opens the rate popup unless the AlreadyRated marker is
			// present. No marker is written here, so this can repeat.
			if (Int32.Parse(worldUnlock[0])+1 == 5 && PlayerPrefs.GetInt("AlreadyRated") != 7) {
				LevelSelectControler.Instance.menuManager.ShowPopUpMenu(LevelSelectControler.Instance.ratePopup);
				HideCurrentLevelNativeAd();
			}
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(Int32.Parse(worldUnlock[0])+1).ToString()).GetComponent<WorldInterface>().lockedElementsHolder.SetActive(false);
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+(Int32.Parse(worldUnlock[0])+1).ToString()).GetComponent<WorldInterface>().unlockedElementsHolder.SetActive(true);
			GlobalVariables.globalVariables.FlurryEvent("WorldUnlocked","World",(Int32.Parse(worldUnlock[0])+1).ToString());
		}
		// Ako Je Summary Manji Od 1 To Znaci Da Se Level Ne Otkljucava Sa 3 Zvjezdice Vec Neki Drugi Uvjet
		if (worldUnlock[1] == "0") {
			// With "0" the level animation follows after 1.4 seconds. After a world unlock it
			// follows 0.2 seconds after the world animation has finished.
			yield return new WaitForSeconds(1.4f);
		} else {
			yield return new WaitForSeconds(0.2f);
		}
		unlockingLevelGameObject.GetComponent<Animator>().Play("LevelLockedUnlocked",0,0);
		// Cleared as soon as the level animation starts. A later scene load then takes the normal
		// path in Awake instead of replaying this sequence.
		GlobalVariables.worldLevelUnlock = string.Empty;
		SoundManager.Instance.Play_LevelUnlock();
		yield return new WaitForSeconds(1.7f);
		// Check If We Need To Rate The App
		if (PlayerPrefs.GetInt("AlreadyRated") != 7 && PlayerPrefs.GetInt("Rate3") != 37 && PlayerPrefs.GetInt("Rate2") == 27 && PlayerPrefs.GetInt("SecondEnter") == 7 && GlobalVariables.levelStars[4][0] >= 0) {
			// Same ordering as in Awake: the Rate3 prompt is tested first, so a Rate2 marker
			// written just below only counts on a later entry.
			LevelSelectControler.Instance.menuManager.ShowPopUpMenu(LevelSelectControler.Instance.ratePopup);
			HideCurrentLevelNativeAd();
			PlayerPrefs.SetInt("Rate3", 37);
			PlayerPrefs.Save();
		}
		if (PlayerPrefs.GetInt("AlreadyRated") != 7 && PlayerPrefs.GetInt("Rate2") != 27 && PlayerPrefs.GetInt("SecondEnter") == 7 && GlobalVariables.levelStars[1][0] >= 0) {
			LevelSelectControler.Instance.menuManager.ShowPopUpMenu(LevelSelectControler.Instance.ratePopup);
			PlayerPrefs.SetInt("Rate2", 27);
			PlayerPrefs.Save();
			HideCurrentLevelNativeAd();
		}
		// The card gets its unlocked look back and input is released only after any rate popup has
		// opened.
		unlockingLevelGameObject.GetComponent<LevelInterface>().unlockedHolder.SetActive(true);
		unlockingLevelGameObject.GetComponent<LevelInterface>().lockedHolder.SetActive(false);
		LevelSelectControler.Instance.clickBlocker.SetActive(false);
	}

	/// <summary>
	/// Rebuilds every world and level card from levelStars, levelPoints and the difficulty tables.
	/// Story levels show no stars and are left out of star totals.
	/// </summary>
	public void SetWorldAndLevelsParameters() {
		// The world count comes from the scroller's children, and each world's level count from
		// levelTypes[i]. j starts at 1 so it fits the one-based Level names directly, while j-1
		// indexes the tables.
		for (int i = 0; i < LevelSelectControler.Instance.worldsScrollRectHolder.transform.childCount; i++) {
			// Stars of the unlocked non-story levels in this world, shown on the world card
			// further down.
			int worldStars = 0;
			for (int j = 1; j < GlobalVariables.levelTypes[i].Count+1; j++) {
				// Level Unlocked
				if (GlobalVariables.levelStars[i][j-1] >= 0) {
					
					if (GlobalVariables.levelTypes[i][j-1] != (int)Modes.storyMode) {
						worldStars += GlobalVariables.levelStars[i][j-1];
					}

					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().lockedHolder.SetActive(false);
					// Written as stars out of 5, for example "3/5".
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().collectedStarsNumberText.text = GlobalVariables.levelStars[i][j-1].ToString()+"/5";
					// Each case below repeats one computation against its own threshold table,
					// starValuesLevel1 through starValuesLevel5, chosen by levelStarsDifficulty 0
					// through 4. Any other difficulty leaves every fill unchanged and
					// pointsToNextStar at 0.
					int pointsToNextStar = 0;
					switch (GlobalVariables.levelStarsDifficulty[i][j-1]) {

						// Easy
					case 0:
						// Thresholds are cumulative: entry k holds the points needed for star k+1,
						// so with s stars the next target is entry s. With a table of 100, 250,
						// 450, 700, 1000, a level with 2 stars and 300 points gets 450 - 300 =
						// 150. Five stars give 0.
						if (GlobalVariables.levelStars[i][j-1] < 5) {
							pointsToNextStar = GlobalVariables.starValuesLevel1[GlobalVariables.levelStars[i][j-1]] - GlobalVariables.levelPoints[i][j-1];
						} else {
							pointsToNextStar = 0;
						}
						// 1 Star
						if (GlobalVariables.levelStars[i][j-1] > -1) {
							// Star 1 fills as points divided by the first threshold, so 60 points
							// against 100 give 0.6. A fill of 1 or more turns the star white.
							Image star1 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star1FillImage;
							star1.fillAmount = (float)GlobalVariables.levelPoints[i][j-1] / GlobalVariables.starValuesLevel1[0];
							if (star1.fillAmount >= 1) {
								star1.color = Color.white;
							} 
						}
						// 2 Star
						if (GlobalVariables.levelStars[i][j-1] > 0) {
							// Each later star fills across its own band. Star 2 at 175 points is
							// (175-100)/(250-100) = 0.5. A star's fill is only set when the level
							// already holds the stars before it, so star k needs at least k-1
							// stars.
							Image star2 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star2FillImage;
							star2.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel1[0]) / (GlobalVariables.starValuesLevel1[1] - GlobalVariables.starValuesLevel1[0]);
							if (star2.fillAmount >= 1) {
								star2.color = Color.white;
							}
						}
						// 3 Star
						if (GlobalVariables.levelStars[i][j-1] > 1) {
							// Band from the second to the third threshold. 300 points with the
							// example table give (300-250)/(450-250) = 0.25.
							Image star3 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star3FillImage;
							star3.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel1[1]) / (GlobalVariables.starValuesLevel1[2] - GlobalVariables.starValuesLevel1[1]);
							if (star3.fillAmount >= 1) {
								star3.color = Color.white;
							}
						}
						// 4 Star
						if (GlobalVariables.levelStars[i][j-1] > 2) {
							// Band from the third to the fourth threshold.
							Image star4 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star4FillImage;
							star4.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel1[2]) / (GlobalVariables.starValuesLevel1[3] - GlobalVariables.starValuesLevel1[2]);
							if (star4.fillAmount >= 1) {
								star4.color = Color.white;
							}
						}
						// 5 Star
						if (GlobalVariables.levelStars[i][j-1] > 3) {
							// Last band, from the fourth to the fifth threshold. Only levels with
							// 4 or more stars touch it.
							Image star5 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star5FillImage;
							star5.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel1[3]) / (GlobalVariables.starValuesLevel1[4] - GlobalVariables.starValuesLevel1[3]);
							if (star5.fillAmount >= 1) {
								star5.color = Color.white;
							}
						}
						break;

						// Medium Hard
					case 1:
						// Same steps as the Easy case, read from starValuesLevel2.
						if (GlobalVariables.levelStars[i][j-1] < 5) {
							pointsToNextStar = GlobalVariables.starValuesLevel2[GlobalVariables.levelStars[i][j-1]] - GlobalVariables.levelPoints[i][j-1];
						} else {
							pointsToNextStar = 0;
						}
						// 1 Star
						if (GlobalVariables.levelStars[i][j-1] > -1) {
							Image star1 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star1FillImage;
							star1.fillAmount = (float)GlobalVariables.levelPoints[i][j-1] / GlobalVariables.starValuesLevel2[0];
							if (star1.fillAmount >= 1) {
								star1.color = Color.white;
							}
						}
						// 2 Star
						if (GlobalVariables.levelStars[i][j-1] > 0) {
							Image star2 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star2FillImage;
							star2.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel2[0]) / (GlobalVariables.starValuesLevel2[1] - GlobalVariables.starValuesLevel2[0]);
							if (star2.fillAmount >= 1) {
								star2.color = Color.white;
							}
						}
						// 3 Star
						if (GlobalVariables.levelStars[i][j-1] > 1) {
							Image star3 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star3FillImage;
							star3.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel2[1]) / (GlobalVariables.starValuesLevel2[2] - GlobalVariables.starValuesLevel2[1]);
							if (star3.fillAmount >= 1) {
								star3.color = Color.white;
							}
						}
						// 4 Star
						if (GlobalVariables.levelStars[i][j-1] > 2) {
							Image star4 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star4FillImage;
							star4.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel2[2]) / (GlobalVariables.starValuesLevel2[3] - GlobalVariables.starValuesLevel2[2]);
							if (star4.fillAmount >= 1) {
								star4.color = Color.white;
							}
						}
						// 5 Star
						if (GlobalVariables.levelStars[i][j-1] > 3) {
							Image star5 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star5FillImage;
							star5.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel2[3]) / (GlobalVariables.starValuesLevel2[4] - GlobalVariables.starValuesLevel2[3]);
							if (star5.fillAmount >= 1) {
								star5.color = Color.white;
							}
						}
						break;

						// Hard
					case 2:
						// Same steps as the Easy case, read from starValuesLevel3.
						if (GlobalVariables.levelStars[i][j-1] < 5) {
							pointsToNextStar = GlobalVariables.starValuesLevel3[GlobalVariables.levelStars[i][j-1]] - GlobalVariables.levelPoints[i][j-1];
						} else {
							pointsToNextStar = 0;
						}
						// 1 Star
						if (GlobalVariables.levelStars[i][j-1] > -1) {
							Image star1 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star1FillImage;
							star1.fillAmount = (float)GlobalVariables.levelPoints[i][j-1] / GlobalVariables.starValuesLevel3[0];
							if (star1.fillAmount >= 1) {
								star1.color = Color.white;
							}
						}
						// 2 Star
						if (GlobalVariables.levelStars[i][j-1] > 0) {
							Image star2 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star2FillImage;
							star2.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel3[0]) / (GlobalVariables.starValuesLevel3[1] - GlobalVariables.starValuesLevel3[0]);
							if (star2.fillAmount >= 1) {
								star2.color = Color.white;
							}
						}
						// 3 Star
						if (GlobalVariables.levelStars[i][j-1] > 1) {
							Image star3 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star3FillImage;
							star3.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel3[1]) / (GlobalVariables.starValuesLevel3[2] - GlobalVariables.starValuesLevel3[1]);
							if (star3.fillAmount >= 1) {
								star3.color = Color.white;
							}
						}
						// 4 Star
						if (GlobalVariables.levelStars[i][j-1] > 2) {
							Image star4 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star4FillImage;
							star4.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel3[2]) / (GlobalVariables.starValuesLevel3[3] - GlobalVariables.starValuesLevel3[2]);
							if (star4.fillAmount >= 1) {
								star4.color = Color.white;
							}
						}
						// 5 Star
						if (GlobalVariables.levelStars[i][j-1] > 3) {
							Image star5 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star5FillImage;
							star5.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel3[3]) / (GlobalVariables.starValuesLevel3[4] - GlobalVariables.starValuesLevel3[3]);
							if (star5.fillAmount >= 1) {
								star5.color = Color.white;
							}
						}
						break;

						// Really Hard
					case 3:
						// Same steps as the Easy case, read from starValuesLevel4.
						if (GlobalVariables.levelStars[i][j-1] < 5) {
							pointsToNextStar = GlobalVariables.starValuesLevel4[GlobalVariables.levelStars[i][j-1]] - GlobalVariables.levelPoints[i][j-1];
						} else {
							pointsToNextStar = 0;
						}
						// 1 Star
						if (GlobalVariables.levelStars[i][j-1] > -1) {
							Image star1 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star1FillImage;
							star1.fillAmount = (float)GlobalVariables.levelPoints[i][j-1] / GlobalVariables.starValuesLevel4[0];
							if (star1.fillAmount >= 1) {
								star1.color = Color.white;
							}
						}
						// 2 Star
						if (GlobalVariables.levelStars[i][j-1] > 0) {
							Image star2 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star2FillImage;
							star2.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel4[0]) / (GlobalVariables.starValuesLevel4[1] - GlobalVariables.starValuesLevel4[0]);
							if (star2.fillAmount >= 1) {
								star2.color = Color.white;
							}
						}
						// 3 Star
						if (GlobalVariables.levelStars[i][j-1] > 1) {
							Image star3 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star3FillImage;
							star3.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel4[1]) / (GlobalVariables.starValuesLevel4[2] - GlobalVariables.starValuesLevel4[1]);
							if (star3.fillAmount >= 1) {
								star3.color = Color.white;
							}
						}
						// 4 Star
						if (GlobalVariables.levelStars[i][j-1] > 2) {
							Image star4 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star4FillImage;
							star4.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel4[2]) / (GlobalVariables.starValuesLevel4[3] - GlobalVariables.starValuesLevel4[2]);
							if (star4.fillAmount >= 1) {
								star4.color = Color.white;
							}
						}
						// 5 Star
						if (GlobalVariables.levelStars[i][j-1] > 3) {
							Image star5 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star5FillImage;
							star5.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel4[3]) / (GlobalVariables.starValuesLevel4[4] - GlobalVariables.starValuesLevel4[3]);
							if (star5.fillAmount >= 1) {
								star5.color = Color.white;
							}
						}
						break;

						// Very Very Hard
					case 4:
						// Same steps as the Easy case, read from starValuesLevel5.
						if (GlobalVariables.levelStars[i][j-1] < 5) {
							pointsToNextStar = GlobalVariables.starValuesLevel5[GlobalVariables.levelStars[i][j-1]] - GlobalVariables.levelPoints[i][j-1];
						} else {
							pointsToNextStar = 0;
						}
						// 1 Star
						if (GlobalVariables.levelStars[i][j-1] > -1) {
							Image star1 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star1FillImage;
							star1.fillAmount = (float)GlobalVariables.levelPoints[i][j-1] / GlobalVariables.starValuesLevel5[0];
							if (star1.fillAmount >= 1) {
								star1.color = Color.white;
							}
						}
						// 2 Star
						if (GlobalVariables.levelStars[i][j-1] > 0) {
							Image star2 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star2FillImage;
							star2.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel5[0]) / (GlobalVariables.starValuesLevel5[1] - GlobalVariables.starValuesLevel5[0]);
							if (star2.fillAmount >= 1) {
								star2.color = Color.white;
							}
						}
						// 3 Star
						if (GlobalVariables.levelStars[i][j-1] > 1) {
							Image star3 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star3FillImage;
							star3.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel5[1]) / (GlobalVariables.starValuesLevel5[2] - GlobalVariables.starValuesLevel5[1]);
							if (star3.fillAmount >= 1) {
								star3.color = Color.white;
							}
						}
						// 4 Star
						if (GlobalVariables.levelStars[i][j-1] > 2) {
							Image star4 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star4FillImage;
							star4.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel5[2]) / (GlobalVariables.starValuesLevel5[3] - GlobalVariables.starValuesLevel5[2]);
							if (star4.fillAmount >= 1) {
								star4.color = Color.white;
							}
						}
						// 5 Star
						if (GlobalVariables.levelStars[i][j-1] > 3) {
							Image star5 = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().star5FillImage;
							star5.fillAmount = ((float)GlobalVariables.levelPoints[i][j-1] - GlobalVariables.starValuesLevel5[3]) / (GlobalVariables.starValuesLevel5[4] - GlobalVariables.starValuesLevel5[3]);
							if (star5.fillAmount >= 1) {
								star5.color = Color.white;
							}
						}
						break;
					default:
						break;


					}
					// Five stars hide the points-to-next-star box, and on a story level also the
					// play button. Below five, the remainder computed above is shown.
					if (GlobalVariables.levelStars[i][j-1] == 5) {
						LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().pointsToNextStarHolder.SetActive(false);
						if (GlobalVariables.levelTypes[i][j-1] == (int)Modes.storyMode) {
							LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().playButtonGameObject.SetActive(false);
						}
					} else {
						LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().remainingPointsToNextStarNumberText.text = pointsToNextStar.ToString();
					}
					// Story levels hide the star count, the star images and the points box,
					// whatever their star value.
					if (GlobalVariables.levelTypes[i][j-1] == (int)Modes.storyMode) {
						LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().numberOfColledtedStarsHolder.SetActive(false);
						LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().starsObjectsHolder.SetActive(false);
						LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().pointsToNextStarHolder.SetActive(false);
					}
				} else {// Level Is Locked
					// A locked level shows only its locked holder. Its star fills are not touched.
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().unlockedHolder.SetActive(false);
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().lockedHolder.SetActive(true);
				}
			}
			// Setting Latem Of Total Number Of Stars
			SetNewTotalNumberOfStars();

			// The total is recalculated over all worlds on every pass, so a locked world compares
			// its requirement against all stars earned, not only those in earlier worlds. An
			// unlocked world counts 5 per non-story level, so 8 levels including 1 story level
			// give "x/35".
			if (GlobalVariables.levelStars[i][0] >= 0) {
				int levelsWithoutStory = 0;
				for (int z = 0; z < GlobalVariables.levelTypes[i].Count; z++) {
					if (GlobalVariables.levelTypes[i][z] != (int)Modes.storyMode) {
						levelsWithoutStory += 1;
					}
				}
				levelsWithoutStory *= 5;
				LevelSelectControler.Instance.worldsScrollRectHolder.transform.GetChild(i).GetComponent<WorldInterface>().collectedStarsNumberText.text = worldStars.ToString()+"/"+levelsWithoutStory.ToString();
			} else {
				// Every card of a locked world hides the parent of its levelRequirementsHolder.
				// The world card shows totalPlayerStars against worldRequirements[i], for example
				// "42/60".
				for (int k = 1; k < GlobalVariables.levelTypes[i].Count+1; k++) {
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(i+1)+"ScrollRect/ScrollObjectHolder/Level"+k).GetComponent<LevelInterface>().levelRequirementsHolder.transform.parent.gameObject.SetActive(false);
				}
				LevelSelectControler.Instance.worldsScrollRectHolder.transform.GetChild(i).GetComponent<WorldInterface>().collectedStarsRequiredStars.text = totalPlayerStars.ToString()+"/"+GlobalVariables.worldRequirements[i].ToString();
			}
		}
	}

	public void WorldSelected(int worldIndex) {
		// For an unlocked world, the first tap opens the level strip and a tap on a different
		// world swaps in its strip. A tap on the world already shown does nothing. A locked world
		// also swaps in its strip, so its locked cards can be browsed, and it always plays the
		// locked click animation and sound.
		if (GlobalVariables.levelStars[worldIndex][0] >= 0) {
			if (!levelSelectionVisible) {
				GlobalVariables.selectedWorld = worldIndex;
				selectedWorld = worldIndex;
				levelSelectionVisible = true;
				LevelSelectControler.Instance.worldLevelAnimator.Play("WorldSelected",0,0);
			} else if (GlobalVariables.selectedWorld != worldIndex) {
				GlobalVariables.selectedWorld = worldIndex;
				LevelSelectControler.Instance.worldLevelAnimator.Play("WorldSelectedLevelSelectionVisible",0,0);
				selectedWorld = worldIndex;
				// Level strips sit at child index world+1 of levelsScrollRectsHolder.
				StartCoroutine(RefreshLevelsCoroutine(LevelSelectControler.Instance.levelsScrollRectsHolder.transform.GetChild(selectedWorld+1).gameObject));
			}
		} else {
			if (GlobalVariables.selectedWorld != worldIndex) {
				GlobalVariables.selectedWorld = worldIndex;
				LevelSelectControler.Instance.worldLevelAnimator.Play("WorldSelectedLevelSelectionVisible",0,0);
				selectedWorld = worldIndex;
				StartCoroutine(RefreshLevelsCoroutine(LevelSelectControler.Instance.levelsScrollRectsHolder.transform.GetChild(selectedWorld+1).gameObject));
			}
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.GetChild(worldIndex).GetComponent<Animator>().Play("WorldLockedClick",0,0);
			SoundManager.Instance.Play_LockedWorldClick();
		}
	}

	private IEnumerator RefreshLevelsCoroutine(GameObject selectedWorldLevelsScrollRectHolder) {
		// A call that arrives while another one is waiting is dropped. After 0.34 seconds the
		// strip of lastSelectedWorld is hidden, and the new strip is shown and snapped to element
		// 0 without lerping.
		if (!refreshLevelsWorking) {
			refreshLevelsWorking = true;
			yield return new WaitForSeconds(0.34f);
			LevelSelectControler.Instance.levelsScrollRectsHolder.transform.GetChild(lastSelectedWorld+1).gameObject.SetActive(false);
			lastSelectedWorld = selectedWorld;
			selectedWorldLevelsScrollRectHolder.SetActive(true);
			selectedWorldLevelsScrollRectHolder.transform.GetChild(0).GetComponent<ScrollRectSnapController>().currentElement = 0;
			selectedWorldLevelsScrollRectHolder.transform.GetChild(0).GetComponent<ScrollRectSnapController>().newLerpPosition = new Vector3(selectedWorldLevelsScrollRectHolder.transform.GetChild(0).GetComponent<ScrollRectSnapController>().snapPositions[selectedWorldLevelsScrollRectHolder.transform.GetChild(0).GetComponent<ScrollRectSnapController>().currentElement],0,0);
			selectedWorldLevelsScrollRectHolder.transform.GetChild(0).GetComponent<ScrollRectSnapController>().SetVisibleElements();
			selectedWorldLevelsScrollRectHolder.transform.GetChild(0).transform.localPosition = selectedWorldLevelsScrollRectHolder.transform.GetChild(0).GetComponent<ScrollRectSnapController>().newLerpPosition;
			// The flag is cleared before the idle animations start, so a new switch may begin
			// while they are still being applied.
			refreshLevelsWorking = false;
			StartCoroutine(SetAnimationsForSelectedWorld(selectedWorldLevelsScrollRectHolder.transform.GetChild(0),-1,-1));
		}
	}

	public void LevelSelected(int levelIndex) {
		// A tap counts only while the selected world's strip is active and canSelectLevel is true.
		if (LevelSelectControler.Instance.levelsScrollRectsHolder.transform.GetChild(selectedWorld+1).gameObject.activeInHierarchy && canSelectLevel) {
			// The world scroller's vertical velocity must be exactly 0, so a tap during a fling or
			// its slowdown is ignored.
			if (LevelSelectControler.Instance.worldsScrollRectHolder.transform.parent.GetComponent<ScrollRect>().velocity.y == 0) {
				// levelIndex is zero-based, and the card name adds one. A negative star value
				// means the level is locked.
				if (GlobalVariables.levelStars[GlobalVariables.selectedWorld][levelIndex] >= 0) {
					// clickBlocker is left on. gameMode and locationIndex are copied from the
					// level tables before sceneToLoad is set and
					// AssetBundleManager.AssetBundleDownloadSceneCheck is called.
					LevelSelectControler.Instance.clickBlocker.SetActive(true);
					GlobalVariables.selectedLevel = levelIndex;
					selectedLevel = levelIndex;
					GlobalVariables.gameMode = GlobalVariables.levelTypes[GlobalVariables.selectedWorld][GlobalVariables.selectedLevel];
					GlobalVariables.locationIndex = GlobalVariables.levelLocations[GlobalVariables.selectedWorld][GlobalVariables.selectedLevel];
					if (!GlobalVariables.alreadyEnteredLevelSelectPhase) {
						GlobalVariables.alreadyEnteredLevelSelectPhase = true;
					}
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(GlobalVariables.selectedWorld+1)+"ScrollRect/ScrollObjectHolder/Level"+(levelIndex+1)).GetComponent<Animator>().Play("LevelUnlockedClick",0,0);
					GlobalVariables.sceneToLoad = "Level";
					AssetBundleManager.Instance.AssetBundleDownloadSceneCheck();
					SoundManager.Instance.Stop_MenuMusic();
					SoundManager.Instance.Play_LevelSelected();
				} else {
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(GlobalVariables.selectedWorld+1)+"ScrollRect/ScrollObjectHolder/Level"+(levelIndex+1)).GetComponent<Animator>().Play("LevelLockedClick",0,0);
					SoundManager.Instance.Play_LockedWorldClick();
				}
			}
		}
	}

	public IEnumerator LoadLevelAfterDelay(float delay) {
		// Shows the loading overlay's arriving animation and loads LoadingScene after 1.1 seconds.
		LevelSelectControler.Instance.loadingHolder.SetActive(true);
		LevelSelectControler.Instance.loadingHolder.transform.GetChild(0).GetComponent<Animator>().Play("LoadingTransitionArriving",0,0);
		yield return new WaitForSeconds(1.1f);
		Application.LoadLevel("LoadingScene");
	}
	// Button Functions
	public void PlayButtonPressed() {
		// Check If The Not First Story Is Completed And Goes To Level Select Phase
		if (GlobalVariables.firstStoryCompleted) {
			
			// After the first story is completed, Play opens the LevelSelect menu with the strip
			// already at its last frame. It shows an interstitial, or a different ad call when
			// isAmazon is set.
			LevelSelectControler.Instance.menuManager.ShowMenu(LevelSelectControler.Instance.menuManager.transform.Find("LevelSelect").gameObject);
			Transform currentWorldLevelsHolder = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(GlobalVariables.selectedWorld+1)+"ScrollRect").transform.GetChild(0);
			LevelSelectControler.Instance.worldLevelAnimator.Play("WorldSelectedLevelSelectionVisible",0,1.0f);
			if (!GlobalVariables.isAmazon) {
				ZenvirixCMS.Instance.ShowInterstitial(ZenvirixCMS.startButtonInterstitial);
			} else {
				ZenvirixCMS.Instance.ShowChartboostAd();
			}
			// Play Animation For Just Unlocked World
			if (GlobalVariables.playWorldUnlockedOnStart) {
				// A queued unlock runs now instead of the plain idle animations. The flag is
				// cleared so neither Awake nor a later press starts it again.
				StartCoroutine("UnlockNewWorldOrLevel");
				GlobalVariables.playWorldUnlockedOnStart = false;
			} else {
				StartCoroutine(SetAnimationsForSelectedWorld(currentWorldLevelsHolder,-1,-1));
			}

			// Check If We Need To Rate The App
			if (PlayerPrefs.GetInt("AlreadyRated") != 7 && PlayerPrefs.GetInt("Rate1") != 17 && PlayerPrefs.GetInt("SecondEnter") == 7) {
				PlayerPrefs.SetInt("Rate1", 17);
				PlayerPrefs.Save();
				LevelSelectControler.Instance.menuManager.ShowPopUpMenu(LevelSelectControler.Instance.ratePopup);
				HideCurrentLevelNativeAd();
			}
		} else {
			// Before the first story is completed, Play skips the menu and launches World1 Level1
			// directly, with the same steps as LevelSelected.
			GlobalVariables.selectedWorld = 0;
			LevelSelectControler.Instance.clickBlocker.SetActive(true);
			GlobalVariables.selectedLevel = 0;
			selectedLevel = 0;
			GlobalVariables.gameMode = GlobalVariables.levelTypes[GlobalVariables.selectedWorld][GlobalVariables.selectedLevel];
			GlobalVariables.locationIndex = GlobalVariables.levelLocations[GlobalVariables.selectedWorld][GlobalVariables.selectedLevel];
			if (!GlobalVariables.alreadyEnteredLevelSelectPhase) {
				GlobalVariables.alreadyEnteredLevelSelectPhase = true;
			}
			LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(GlobalVariables.selectedWorld+1)+"ScrollRect/ScrollObjectHolder/Level1").GetComponent<Animator>().Play("LevelUnlockedClick",0,0);
			GlobalVariables.sceneToLoad = "Level";
			AssetBundleManager.Instance.AssetBundleDownloadSceneCheck();
			SoundManager.Instance.Stop_MenuMusic();
			SoundManager.Instance.Play_LevelSelected();

		}
		// The click sound plays on both branches.
		SoundManager.Instance.Play_ButtonClick();
	}



	public void ShowSettingsMenu() {
		SoundManager.Instance.Play_ButtonClick();
	}
	public void FollowUsOnFacebookButtonClick() {
		Application.OpenURL ("https://www.facebook.com/Lanredor.Games/");
		// Add coins
		GlobalVariables.coins += GlobalVariables.coinsForFacebookPageLike;
		// Coins are credited and saved when the page is opened. The AlreadyLiked marker makes
		// Start hide the button on every later load.
		PlayerPrefs.SetInt("Coins", GlobalVariables.coins);
		PlayerPrefs.SetInt("AlreadyLiked", 7);
		PlayerPrefs.Save();
		// The on-screen coin counter is only rewritten after the 1.6 second animation in
		// ShowPlusCoinsAnimationForLike.
		StartCoroutine("ShowPlusCoinsAnimationForLike");
		SoundManager.Instance.Play_ButtonClick();
		SoundManager.Instance.Play_AddCoins();
	}
	public void AddCoinsButtonClick() {
		// With hasInapps the shop opens as a full menu. Otherwise the watch video popup opens
		// instead.
		if (GlobalVariables.hasInapps) {
			LevelSelectControler.Instance.menuManager.ShowMenu(LevelSelectControler.Instance.shopPopup);
		} else {
			LevelSelectControler.Instance.menuManager.ShowPopUpMenu(LevelSelectControler.Instance.watchVideoPopup);
		}
		SoundManager.Instance.Play_ButtonClick();
	}
	public void WatchVideoAd() {
		// When isAmazon is set, no video check is made and only the click sound plays.
		if (!GlobalVariables.isAmazon) {
			// Check If Internet Is On If Yes Call Video Ad
			ZenvirixCMS.Instance.IsVideoRewardAvailable(6);
		}
		SoundManager.Instance.Play_ButtonClick();
	}
	public void CancelWatchingVideoAd() {
		SoundManager.Instance.Play_ButtonClick();
	}
	public void BackFromLanguageSelect() {
		SoundManager.Instance.Play_ButtonClick();
	}
	public void GoToLanguageSelect() {
		SoundManager.Instance.Play_ButtonClick();
	}
	public void SoundOnOff() {
		// Toggles between 1 and 0 and saves the value under SoundOn. The click is only requested
		// when switching back on.
		if (SoundManager.soundOn == 1) {
			SoundManager.soundOn = 0;
			LevelSelectControler.Instance.soundOffIcon.SetActive(true);
		} else {
			SoundManager.Instance.Play_ButtonClick();
			SoundManager.soundOn = 1;
			LevelSelectControler.Instance.soundOffIcon.SetActive(false);
		}
		PlayerPrefs.SetInt("SoundOn", SoundManager.soundOn);
		PlayerPrefs.Save();
	}
	public void MusicOnOff() {
		// Music is stopped before the flag goes to 0 and started after it goes to 1. The state is
		// saved under MusicOn.
		if (SoundManager.musicOn == 1) {
			SoundManager.Instance.Stop_MenuMusic();
			SoundManager.musicOn = 0;
			LevelSelectControler.Instance.musicOffIcon.SetActive(true);
		} else {
			SoundManager.musicOn = 1;
			SoundManager.Instance.Play_ButtonClick();
			SoundManager.Instance.Play_MenuMusic();
			LevelSelectControler.Instance.musicOffIcon.SetActive(false);
		}
		PlayerPrefs.SetInt("MusicOn",SoundManager.musicOn);
		PlayerPrefs.Save();
	}
	public void QuitGameButtonClick() {
		// Only the exit interstitial is requested here; nothing in this method quits the
		// application.
		if (!GlobalVariables.isAmazon) {
			ZenvirixCMS.Instance.ShowExitInterstitial(ZenvirixCMS.exitInterstitial);
		}
	}
	public void ShowCrosPromotion() {
		SoundManager.Instance.Play_ButtonClick();
		// The click sound plays even when isAmazon keeps the panel closed.
		if (!GlobalVariables.isAmazon) {
			LevelSelectControler.Instance.menuManager.ShowMenu(LevelSelectControler.Instance.crossPromotionPanel);
		}
	}
	public void ClickedOnLanguage(string newLanguage) {
		// The old marker is cleared first, while LanguageManager.selectedLanguage still names the
		// old language. Then the new marker is set and ChangeLanguage switches. Tips,
		// notifications and labels are rebuilt afterwards, so they pick up the new language.
		DeselectCurrentlySelectedLanguage();
		SetLanguageSelectionGraphics(newLanguage);
		LanguageManager.Instance.ChangeLanguage(newLanguage);
		GlobalVariables.globalVariables.GetComponent<TipsManager>().ParseTips();
		GlobalVariables.globalVariables.GetComponent<NotificationsManager>().ChangeNotificationsAccordingToLanguage();
		RefreshTexts();
		SoundManager.Instance.Play_ButtonClick();
	}
	/// <summary>
	/// Copies the current LanguageManager strings into every static label, then into each world
	/// card and level card. Labels keep their old text until this runs again.
	/// </summary>
	public void RefreshTexts() {
		//Tekstovi MainMenuPhase
		LevelSelectControler.Instance.hiddenObjectsMainText.text = LanguageManager.hiddenObjects;
		LevelSelectControler.Instance.nameOfTheApplicationText.text = LanguageManager.nameOfApplication;
		LevelSelectControler.Instance.startButtonText.text = LanguageManager.start;
		// The cross promotion holders rebuild their own app names rather than taking a string from
		// here.
		LevelSelectControler.Instance.startCrossPromotionHolder.GetComponent<StartCrossPromotion>().RefreshAppNames();
		LevelSelectControler.Instance.startCrossPromotionHeaderText.text = LanguageManager.moreSimilarGames;
		// Text Languages
		LevelSelectControler.Instance.englishLanguageText.text = LanguageManager.english;
		LevelSelectControler.Instance.frenchLanguageText.text = LanguageManager.french;
		LevelSelectControler.Instance.germanLanguageText.text = LanguageManager.german;
		LevelSelectControler.Instance.russianLanguageText.text = LanguageManager.russian;
		LevelSelectControler.Instance.italianLanguageText.text = LanguageManager.italian;
		LevelSelectControler.Instance.spanishLanguageText.text = LanguageManager.spanish;
		LevelSelectControler.Instance.portugeseLanguageText.text = LanguageManager.portuguese;
		LevelSelectControler.Instance.turkishLanguageText.text = LanguageManager.turkish;
		LevelSelectControler.Instance.dutchLanguageText.text = LanguageManager.dutch;
		LevelSelectControler.Instance.danishLanguageText.text = LanguageManager.danish;
		LevelSelectControler.Instance.finnishLanguageText.text = LanguageManager.finnish;
		LevelSelectControler.Instance.swedishLanguageText.text = LanguageManager.swedish;
		LevelSelectControler.Instance.serbianLanguageText.text = LanguageManager.serbian;
		LevelSelectControler.Instance.indonesianLanguageText.text = LanguageManager.indonesian;
		LevelSelectControler.Instance.ukranianLanguageText.text = LanguageManager.ukrainian;
		LevelSelectControler.Instance.selectYourLanguageText.text = LanguageManager.selectYourLanguage;
		//Tekstovi SettingsMenu
		LevelSelectControler.Instance.facebookLikeText.text = LanguageManager.like;
		LevelSelectControler.Instance.settingsText.text = LanguageManager.settings;
		LevelSelectControler.Instance.languageSelectButtonText.text = LanguageManager.language;
		LevelSelectControler.Instance.notificationsOnText.text = LanguageManager.notificationsON;
		LevelSelectControler.Instance.notificationsOffText.text = LanguageManager.notificationsOFF;
		LevelSelectControler.Instance.resetAllTutorialsButtonText.text = LanguageManager.resetAllTutorials;
		//Exit Popup And Crosspromotion
		LevelSelectControler.Instance.areYouReadyForOurNewGamesText.text = LanguageManager.areYouReadyForOurNewGames;
		LevelSelectControler.Instance.crosspromotionCharacterYesButtonText.text = LanguageManager.yes;
		LevelSelectControler.Instance.crosspromotionCharacterNoButtonText.text = LanguageManager.no;
		LevelSelectControler.Instance.crossPromotionPanel.GetComponent<ExitCrossPromotion>().RefreshAppNames();
		LevelSelectControler.Instance.moreSimilarGamesCrossPromoText.text = LanguageManager.moreSimilarGames;
		//Rate
		LevelSelectControler.Instance.rateHeaderText.text = LanguageManager.rate;
		LevelSelectControler.Instance.rateTakeMomentToReviewText.text = LanguageManager.pleaseTakeMomentToReview;
		LevelSelectControler.Instance.rateButtonText.text = LanguageManager.rate;
		LevelSelectControler.Instance.rateLaterButtonText.text = LanguageManager.later;
		//No Internet PopUp
		LevelSelectControler.Instance.pleaseTurnOnInternetConnectionText.text = LanguageManager.pleaseTurnOnInternetConnection;
		LevelSelectControler.Instance.noInternetConnectionText.text = LanguageManager.noInternetConnection;
		LevelSelectControler.Instance.noInternetConnectionOkText.text = LanguageManager.ok;
		//Loading Advertisment
		LevelSelectControler.Instance.downloadingContentForNewWorldText.text = LanguageManager.downloadingContentForNewWorld;
		LevelSelectControler.Instance.downloadingText.text = LanguageManager.downloading;
		// Watch Video Popup
		LevelSelectControler.Instance.watchVideoToGetMoreCoinsText.text = LanguageManager.watchVideoToGetMoreCoins;
		LevelSelectControler.Instance.watchVideoHeaderText.text = LanguageManager.watchVideo;
		LevelSelectControler.Instance.watchVideoNoText.text = LanguageManager.no;
		LevelSelectControler.Instance.watchVideoYesText.text = LanguageManager.yes;
		// Video Not Available Popup
		LevelSelectControler.Instance.videoNotAvailableText.text = LanguageManager.videoNotAvailable;
		LevelSelectControler.Instance.videoNotAvailableWatchVideoHeaderText.text = LanguageManager.watchVideo;
		LevelSelectControler.Instance.videoNotAvailableOkText.text = LanguageManager.ok;
		// Buy Coins Popup
		LevelSelectControler.Instance.restorInappsButtonText.text = LanguageManager.restore;
		LevelSelectControler.Instance.watchVideoShopButtonText.text = LanguageManager.watchVideo;
		LevelSelectControler.Instance.shopPopupShopText.text = LanguageManager.shop;
		LevelSelectControler.Instance.coins600BuyText.text = LanguageManager.buy;
		LevelSelectControler.Instance.coins1500BuyText.text = LanguageManager.buy;
		LevelSelectControler.Instance.coins2500BuyText.text = LanguageManager.buy;
		LevelSelectControler.Instance.coins1500BuyRemoveAdsText.text = LanguageManager.buy;
		LevelSelectControler.Instance.coins2500BuyRemoveAdsText.text = LanguageManager.buy;
		LevelSelectControler.Instance.removeAdsBuyText.text = LanguageManager.buy;
		// Reset Progress
		LevelSelectControler.Instance.resetProgressSettingsButtonText.text = LanguageManager.resetProgress;
		LevelSelectControler.Instance.resetProgressHeaderText.text = LanguageManager.resetProgress;
		LevelSelectControler.Instance.resetProgressYesButtonText.text = LanguageManager.yes;
		LevelSelectControler.Instance.resetProgressNoButtonText.text = LanguageManager.no;
		LevelSelectControler.Instance.resetProgressContentText.text = LanguageManager.areYouSureYouWantToResetProgress;
		// Please Update The Game
		LevelSelectControler.Instance.pleaseUpdateGameText.text = LanguageManager.pleaseUpdateGame;
		LevelSelectControler.Instance.pleaseUpdateGameYesButtnText.text = LanguageManager.yes;
		// Daily Reward
		LevelSelectControler.Instance.dailyRewardHeaderText.text = LanguageManager.dailyReward;
		//Tekstovi Svijetova
		for (int i = 1; i < GlobalVariables.levelStars.Length+1; i++) {
			// World headers use the one-based world number, so World3 reads as the localized world
			// word followed by " 3".
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+i).GetComponent<WorldInterface>().worldUnlockedHeaderText.text = LanguageManager.world +" "+ i;
			LevelSelectControler.Instance.worldsScrollRectHolder.transform.Find("World"+i).GetComponent<WorldInterface>().worldLockedHeaderText.text = LanguageManager.locked;
			//Tekstovi Levela
			for (int j = 1; j < GlobalVariables.levelStars[i-1].Count+1; j++) {
				// Level type codes 0 to 10 pick the header text. Any other code leaves the header
				// as it was.
				switch (GlobalVariables.levelTypes[i-1][j-1]) {
					// Klasican
				case 0:
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelUnlockedHeaderText.text = LanguageManager.classic;
					break;
					// TimeAttack
				case 1:
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelUnlockedHeaderText.text = LanguageManager.timeAttack;
					break;
					// Hidden Picture
				case 2:
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelUnlockedHeaderText.text = LanguageManager.hiddenPictures;
					break;
					// Silhouettes
				case 3:
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelUnlockedHeaderText.text = LanguageManager.silhouettes;
					break;
					// JumbledWords
				case 4:
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelUnlockedHeaderText.text = LanguageManager.jumbledWords;
					break;
					// Flashlight
				case 5:
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelUnlockedHeaderText.text = LanguageManager.flashlight;
					break;
					// SceneParts
				case 6:
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelUnlockedHeaderText.text = LanguageManager.sceneParts;
					break;
					//Alike pictures
				case 7:
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelUnlockedHeaderText.text = LanguageManager.findTheDifference;
					break;
					// Mosaic
				case 8:
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelUnlockedHeaderText.text = LanguageManager.mosaic;
					break;
					// Memory Game
				case 9:
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelUnlockedHeaderText.text = LanguageManager.memoryGame;
					break;
					// Story
				case 10:
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelUnlockedHeaderText.text = LanguageManager.story;
					break;

				default:
					break;
				}
				// Tekstovi Svih 3 Level State-ova
				// Level Unlocked State
				LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().remainingPointsToNextStarText.text = LanguageManager.pointsToNextStar;
				// The unlocked-state labels are set on every card, locked or not.
				LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().playButtonText.text = LanguageManager.play;
				// Level Locked State
				LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().levelLockedHeaderText.text = LanguageManager.locked;
				// The locked-state labels are also set on every card, so a card that switches
				// state later already carries them.
				LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/Level"+j).GetComponent<LevelInterface>().youNeed3StarsText.text = LanguageManager.youNeed3StarsToUnlockThisLevel;
				// Native Ad Install Now Text
				if (!GlobalVariables.isAmazon && !GlobalVariables.removeAdsBought) {
					// The native ad install label is written only while ads are shown. It is
					// rewritten once for each level of the world.
					LevelSelectControler.Instance.levelsScrollRectsHolder.transform.Find("World"+i+"ScrollRect/ScrollObjectHolder/NativeAdHolder/ZenvirixAd/ButtonInstall/ActionText").GetComponent<Text>().text = LanguageManager.installNow;
				}
			}
		}
	}

	/// <summary>
	/// Activates child 0 of the matching language button as the selection marker. A code not listed
	/// here marks nothing.
	/// </summary>
	public void SetLanguageSelectionGraphics(string language) {
		switch (language) {
		case "en":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("English").GetChild(0).gameObject.SetActive(true);
			break;
		case "fr":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("French").GetChild(0).gameObject.SetActive(true);
			break;
		case "de":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("German").GetChild(0).gameObject.SetActive(true);
			break;
		case "ru":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Russian").GetChild(0).gameObject.SetActive(true);
			break;
		case "it":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Italian").GetChild(0).gameObject.SetActive(true);
			break;
		case "es":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Spanish").GetChild(0).gameObject.SetActive(true);
			break;
		case "pt":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Portuguese").GetChild(0).gameObject.SetActive(true);
			break;
		case "tr":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Turkish").GetChild(0).gameObject.SetActive(true);
			break;
		case "nl":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Dutch").GetChild(0).gameObject.SetActive(true);
			break;
		case "da":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Danish").GetChild(0).gameObject.SetActive(true);
			break;
		case "fi":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Finnish").GetChild(0).gameObject.SetActive(true);
			break;
		case "sv":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Swedish").GetChild(0).gameObject.SetActive(true);
			break;
		case "sr":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Serbian").GetChild(0).gameObject.SetActive(true);
			break;
		case "in":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Indonesian").GetChild(0).gameObject.SetActive(true);
			break;
		case "uk":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Ukrainian").GetChild(0).gameObject.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Counterpart of SetLanguageSelectionGraphics that turns off the marker for
	/// LanguageManager.selectedLanguage. It must run before that value changes.
	/// </summary>
	public void DeselectCurrentlySelectedLanguage() {
		switch (LanguageManager.selectedLanguage) {
		case "en":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("English").GetChild(0).gameObject.SetActive(false);
			break;
		case "fr":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("French").GetChild(0).gameObject.SetActive(false);
			break;
		case "de":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("German").GetChild(0).gameObject.SetActive(false);
			break;
		case "ru":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Russian").GetChild(0).gameObject.SetActive(false);
			break;
		case "it":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Italian").GetChild(0).gameObject.SetActive(false);
			break;
		case "es":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Spanish").GetChild(0).gameObject.SetActive(false);
			break;
		case "pt":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Portuguese").GetChild(0).gameObject.SetActive(false);
			break;
		case "tr":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Turkish").GetChild(0).gameObject.SetActive(false);
			break;
		case "nl":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Dutch").GetChild(0).gameObject.SetActive(false);
			break;
		case "da":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Danish").GetChild(0).gameObject.SetActive(false);
			break;
		case "fi":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Finnish").GetChild(0).gameObject.SetActive(false);
			break;
		case "sv":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Swedish").GetChild(0).gameObject.SetActive(false);
			break;
		case "sr":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Serbian").GetChild(0).gameObject.SetActive(false);
			break;
		case "in":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Indonesian").GetChild(0).gameObject.SetActive(false);
			break;
		case "uk":
			LevelSelectControler.Instance.languageButtonsHolder.transform.Find("Ukrainian").GetChild(0).gameObject.SetActive(false);
			break;
		}
	}

	public void RateGameButton() {
		// Writes the AlreadyRated marker that every rate prompt check in this class tests, then
		// hands over to RateButtonClicked and closes the popup.
		PlayerPrefs.SetInt("AlreadyRated", 7);
		PlayerPrefs.Save();
		LevelSelectControler.Instance.menuManager.RateButtonClicked();
		LevelSelectControler.Instance.menuManager.ClosePopUpMenu(LevelSelectControler.Instance.ratePopup);
		SoundManager.Instance.Play_ButtonClick();
	}

	public void RateGameStar(int starNumber) {
		PlayerPrefs.SetInt("AlreadyRated", 7);
		PlayerPrefs.Save();
		// Colors the first starNumber images white, so 3 colors indices 0 to 2. The other images
		// keep their current color.
		for (int i = 0; i < LevelSelectControler.Instance.rateStarImagesFrom1to5.Length; i++) {
			if (i < starNumber) {
				LevelSelectControler.Instance.rateStarImagesFrom1to5[i].color = Color.white;
			}
		}
		LevelSelectControler.Instance.menuManager.RateButtonClicked();
		LevelSelectControler.Instance.menuManager.ClosePopUpMenu(LevelSelectControler.Instance.ratePopup);
		SoundManager.Instance.Play_ButtonClick();
	}

	public void RateGameLater() {
		// No marker is written, so the rate conditions can open the popup again later.
		PlayerPrefs.Save();
		LevelSelectControler.Instance.menuManager.ClosePopUpMenu(LevelSelectControler.Instance.ratePopup);
		SoundManager.Instance.Play_ButtonClick();
	}

	public void PlayButtonClickSound() {
		SoundManager.Instance.Play_ButtonClick();
	}

	public void NotificationsButton() {
		// Saves 0 or 1 under NotificationsOn and switches the labels and button tint to match.
		if (GlobalVariables.notificationsOn) {
			// Turn Notifications Off
			GlobalVariables.notificationsOn = false;
			PlayerPrefs.SetInt("NotificationsOn",0);
			PlayerPrefs.Save();
			// Cancel All Notifications
			GlobalVariables.globalVariables.GetComponent<NotificationsManager>().CancelAllNotificationsLocaly();
			LevelSelectControler.Instance.notificationsOnText.gameObject.SetActive(false);
			LevelSelectControler.Instance.notificationsOffText.gameObject.SetActive(true);
			LevelSelectControler.Instance.notificationsButton.GetComponent<Image>().color = new Color(0.46f,0.46f,0.46f);
			SoundManager.Instance.Play_ButtonClick();

		} else {
			// Turn Notifications On
			GlobalVariables.notificationsOn = true;
			PlayerPrefs.SetInt("NotificationsOn",1);
			PlayerPrefs.Save();
			LevelSelectControler.Instance.notificationsOnText.gameObject.SetActive(true);
			LevelSelectControler.Instance.notificationsOffText.gameObject.SetActive(false);
			LevelSelectControler.Instance.notificationsButton.GetComponent<Image>().color = Color.white;
			SoundManager.Instance.Play_ButtonClick();
		}
	}

	public void BackFromSettings() {
		// Jumps the world-level animation to its last frame and snaps the world scroller to its
		// nearest snap point.
		LevelSelectControler.Instance.worldLevelAnimator.Play("WorldSelectedLevelSelectionVisible",0,1.0f);
		LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().SetLerpPositionToClosestSnapPoint();
	}

	public IEnumerator ShowPlusCoinsAnimation() {
		// Shows the plus-coins popup with coinsForWatchedVideo for 1.6 seconds. Unlike the like
		// version, it does not rewrite the coin counter.
		LevelSelectControler.Instance.plusCoinsHolder.SetActive(true);
		LevelSelectControler.Instance.plusCoinsNumberText.text = "+"+GlobalVariables.coinsForWatchedVideo.ToString();
		LevelSelectControler.Instance.plusCoinsHolder.transform.GetChild(0).GetComponent<Animator>().Play("+Coins",0,0);
		yield return new WaitForSeconds(1.6f);
		LevelSelectControler.Instance.plusCoinsHolder.SetActive(false);
	}

	public IEnumerator ShowPlusCoinsAnimationForLike() {
		// Hides the like button right away, then rewrites the coin counter after the 1.6 second
		// animation.
		LevelSelectControler.Instance.facebookLikeButton.SetActive(false);
		LevelSelectControler.Instance.plusCoinsHolder.SetActive(true);
		LevelSelectControler.Instance.plusCoinsNumberText.text = "+"+GlobalVariables.coinsForFacebookPageLike.ToString();
		LevelSelectControler.Instance.plusCoinsHolder.transform.GetChild(0).GetComponent<Animator>().Play("+Coins",0,0);
		yield return new WaitForSeconds(1.6f);
		LevelSelectControler.Instance.coinsNumber.text = GlobalVariables.coins.ToString();
		LevelSelectControler.Instance.plusCoinsHolder.SetActive(false);
	}

	public void ShowCurrentLevelNativeAd() {
		if (!GlobalVariables.isAmazon) {
			if (!GlobalVariables.removeAdsBought) {
				// Finds the holder with GameObject.Find, which only returns an active object.
				// HideCurrentLevelNativeAd instead looks inside the selected world's strip.
				FacebookNativeAd nativeAdGameObject = GameObject.Find("NativeAdHolder").GetComponent<FacebookNativeAd>();
				nativeAdGameObject.LoadAd();
			}
		}
	}

	public void HideCurrentLevelNativeAd() {
		if (!GlobalVariables.isAmazon) {
			if (!GlobalVariables.removeAdsBought) {
				// Cancels any pending load and hides the ad in the selected world's strip. Each
				// rate popup opening calls this.
				FacebookNativeAd nativeAdGameObject = LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+(GlobalVariables.selectedWorld+1)+"ScrollRect/ScrollObjectHolder/NativeAdHolder").GetComponent<FacebookNativeAd>();
				nativeAdGameObject.CancelLoading();
				nativeAdGameObject.HideNativeAd();
			}
		}
	}

	void OnApplicationPause(bool paused) {
		// Called with paused false when the app returns to the foreground, so isInternetAvailable
		// is refreshed on resume.
		if (!paused) {
			// Check Internet
			SetInternetVariable();
		}
	}

	public bool CheckIfAtLeastOneTutorialIsPlayed() {
		// Tests only whether each key exists, not its value. The key list matches the one
		// ResetAllTutorials deletes.
		if (PlayerPrefs.HasKey("TutorialCompletedRegular")) {
			return true;
		}
		if (PlayerPrefs.HasKey("TutorialCompletedTimeAttack")) {
			return true;
		}
		if (PlayerPrefs.HasKey("TutorialCompletedPictures")) {
			return true;
		}
		if (PlayerPrefs.HasKey("TutorialCompletedSilhouettes")) {
			return true;
		}
		if (PlayerPrefs.HasKey("TutorialCompletedAnagram")) {
			return true;
		}
		if (PlayerPrefs.HasKey("TutorialCompletedFlashlight")) {
			return true;
		}
		if (PlayerPrefs.HasKey("TutorialCompletedSceneParts")) {
			return true;
		}
		if (PlayerPrefs.HasKey("TutorialCompletedFindTheDifference")) {
			return true;
		}
		if (PlayerPrefs.HasKey("TutorialCompletedMosaicGame")) {
			return true;
		}
		if (PlayerPrefs.HasKey("TutorialCompletedMemoryGame")) {
			return true;
		}
		return false;
	}

	public void ResetAllTutorials() {
		// Delete Prefs
		PlayerPrefs.DeleteKey("TutorialCompletedRegular");
		GlobalVariables.tutorialCompletedRegular = false;
		PlayerPrefs.DeleteKey("TutorialCompletedTimeAttack");
		GlobalVariables.tutorialCompletedTimeAttack = false;
		PlayerPrefs.DeleteKey("TutorialCompletedPictures");
		GlobalVariables.tutorialCompletedPictures = false;
		PlayerPrefs.DeleteKey("TutorialCompletedSilhouettes");
		GlobalVariables.tutorialCompletedSilhouettes = false;
		PlayerPrefs.DeleteKey("TutorialCompletedAnagram");
		GlobalVariables.tutorialCompletedAnagram = false;
		PlayerPrefs.DeleteKey("TutorialCompletedFlashlight");
		GlobalVariables.tutorialCompletedFlashlight = false;
		PlayerPrefs.DeleteKey("TutorialCompletedSceneParts");
		GlobalVariables.tutorialCompletedSceneParts = false;
		PlayerPrefs.DeleteKey("TutorialCompletedFindTheDifference");
		GlobalVariables.tutorialCompletedFindTheDifference = false;
		PlayerPrefs.DeleteKey("TutorialCompletedMosaicGame");
		GlobalVariables.tutorialCompletedMosaicGame = false;
		PlayerPrefs.DeleteKey("TutorialCompletedMemoryGame");
		GlobalVariables.tutorialCompletedMemoryGame = false;
		// Log Event In Flurry
		GlobalVariables.globalVariables.FlurryEvent("TutorialsResetButtonClicked");
		// Disable Button
		GameObject.Find("ResetTutorialsButton").GetComponent<Button>().interactable = false;
	}

	public void SetNewTotalNumberOfStars() {
		// Story levels and entries of 0 or below, including locked -1, are skipped. Levels with 3
		// stars, -1, and a story level with 5 give 3.
		totalPlayerStars = 0;
		for (int i = 0; i < GlobalVariables.levelStars.Length; i++) {
			for (int j = 0; j < GlobalVariables.levelStars[i].Count; j++) {
				if (GlobalVariables.levelStars[i][j] > 0 && GlobalVariables.levelTypes[i][j] != (int)Modes.storyMode) {
					totalPlayerStars += GlobalVariables.levelStars[i][j];
				}
			}
		}
	}

	public void AttemptBuyInapp(string ID) {
		// Only starts the purchase with the given product ID. This method does not change coins or
		// flags.
		ZenvirixAndroidInApps.Instance.BuyInApp(ID);
	}

	public void RestoreInapps() {
		// Only starts a restore of earlier purchases. This method does not change any state
		// itself.
		ZenvirixAndroidInApps.Instance.RestoreInapps();
	}

	public void GoToShopToUpdateGame() {
		// Opens the update page in the browser from the please update popup.
		Application.OpenURL("https://goo.gl/MFAZaz");
	}

	public void ResetProgress() {
		// Clears the story state, rewrites each world's StarsPoints_World and Difficulties_World
		// entries and the in-memory tables, then returns the UI to world 0.
		GlobalVariables.lastPlayedStoryWorld = -1;
		PlayerPrefs.SetInt("LastPlayedStoryWorld",-1);
		GlobalVariables.lastPlayedStoryWorld = -1;
		PlayerPrefs.SetInt("LastPlayedStoryLevel",-1);
		GlobalVariables.storyLocations.Clear ();
		GlobalVariables.choiceXmlNames.Clear ();
		PlayerPrefs.SetString ("StoryLocations", string.Empty);
		PlayerPrefs.SetString ("ChoiceXmls", string.Empty);

		for (int i = 0; i < GlobalVariables.levelTypes.Length; i++) {
			// Level entries are points,stars pairs joined by '#' with no trailing '#'. For worlds
			// of 3 levels, world 0 becomes "0,0#0,-1#0,-1" and every other world "0,-1#0,-1#0,-1".
			// Only World1 Level1 stays unlocked, with 0 stars.
			string worldStarDifficultyProgress = string.Empty;
			string worldStarsPoints = string.Empty;
			for (int j = 0; j < GlobalVariables.levelTypes[i].Count; j++) {
				// Zapis UnPrefova i Contanierova
				if (i == 0 && j == 0 ) {
					worldStarsPoints += "0,0#";
					GlobalVariables.levelStars[i][j] = 0;
					GlobalVariables.levelPoints[i][j] = 0;
				} else if (j < GlobalVariables.levelTypes[i].Count-1) {
					worldStarsPoints +="0,-1#";
					GlobalVariables.levelStars[i][j] = -1;
					GlobalVariables.levelPoints[i][j] = 0;
				} else {
					worldStarsPoints +="0,-1";
					GlobalVariables.levelStars[i][j] = -1;
					GlobalVariables.levelPoints[i][j] = 0;
				}

				// Zapis Difficulteta
				GlobalVariables.levelStarsDifficulty[i][j] = 0;
				// Difficulties become "0,0,0" for three levels. Difficulty 0 selects the
				// starValuesLevel1 table in SetWorldAndLevelsParameters.
				if (j == 0) {
					worldStarDifficultyProgress += "0";
				} else {
					worldStarDifficultyProgress += ",0";
				}
			}
			PlayerPrefs.SetString("StarsPoints_World"+i.ToString(),worldStarsPoints);
			PlayerPrefs.SetString("Difficulties_World"+i.ToString(),worldStarDifficultyProgress);
		}
		// World 0 is selected and the scroller placed directly, with the same reversed snap index
		// as Awake. RefreshLevelsCoroutine then swaps in World1's strip after its delay.
		GlobalVariables.selectedWorld = 0;
		selectedWorld = 0;
		LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().currentElement = GlobalVariables.selectedWorld;
		LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().newLerpPosition = new Vector3(0,LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().snapPositions[LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().listOfElements.Count-GlobalVariables.selectedWorld-1],0);
		LevelSelectControler.Instance.worldsScrollRectHolder.transform.localPosition = LevelSelectControler.Instance.worldsScrollRectHolder.GetComponent<ScrollRectSnapController>().newLerpPosition;
		LevelSelectControler.Instance.worldLevelAnimator.Play("WorldSelectedLevelSelectionVisible",0,0);
		StartCoroutine(RefreshLevelsCoroutine(LevelSelectControler.Instance.levelsScrollRectsHolder.transform.GetChild(selectedWorld+1).gameObject));
		// Setting Story Level
		if (GlobalVariables.levelTypes[0][0] == (int)Modes.storyMode) {
			// World1 Level1 is the one card that becomes unlocked again. Its play button, points
			// box and five star fills are restored here.
			LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+1.ToString()+"ScrollRect/ScrollObjectHolder/Level"+1.ToString()).GetComponent<LevelInterface>().playButtonGameObject.SetActive(true);
		}
		LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+1.ToString()+"ScrollRect/ScrollObjectHolder/Level"+1.ToString()).GetComponent<LevelInterface>().pointsToNextStarHolder.SetActive(true);
		LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+1.ToString()+"ScrollRect/ScrollObjectHolder/Level"+1.ToString()).GetComponent<LevelInterface>().star1FillImage.fillAmount = 0;
		LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+1.ToString()+"ScrollRect/ScrollObjectHolder/Level"+1.ToString()).GetComponent<LevelInterface>().star2FillImage.fillAmount = 0;
		LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+1.ToString()+"ScrollRect/ScrollObjectHolder/Level"+1.ToString()).GetComponent<LevelInterface>().star3FillImage.fillAmount = 0;
		LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+1.ToString()+"ScrollRect/ScrollObjectHolder/Level"+1.ToString()).GetComponent<LevelInterface>().star4FillImage.fillAmount = 0;
		LevelSelectControler.Instance.levelsScrollRectsHolder.transform.FindChild("World"+1.ToString()+"ScrollRect/ScrollObjectHolder/Level"+1.ToString()).GetComponent<LevelInterface>().star5FillImage.fillAmount = 0;

		// One Save covers all the PlayerPrefs writes above. The button stays disabled until Awake
		// finds points on World1 Level1 again.
		PlayerPrefs.Save();
		GameObject.Find("ResetProgressButton").GetComponent<Button>().interactable = false;
	}
}
