/*
 * Handles the gameplay scene's button actions and short UI effects for the partial GameplayManager
 * class. The sound and music toggles flip static flags on SoundManager, show or hide the matching
 * off icon, and save the new value to PlayerPrefs at once. The three rate-popup handlers each save
 * a PlayerPrefs flag, close the popup and play the click sound. They then either run the asset
 * bundle download check or restart the current scene through ReplayLevelCoroutine, depending on
 * the location index. The coin animation coroutines show a holder, set its text, play its
 * animation and hide it again after 1.6 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class GameplayManager : MonoBehaviour {

	/// <summary>
	/// Restarts the current scene through the loading scene. It stores the active scene's name in
	/// sceneToLoad, shows the loading holder and plays its arriving animation from the start, then
	/// waits 1.1 seconds before loading. The rate handlers start this coroutine by its name as a
	/// string, so renaming the method breaks those calls only at runtime.
	/// </summary>
	IEnumerator ReplayLevelCoroutine() {
		GlobalVariables.playLoadingDepartAnimation = true;
		GlobalVariables.sceneToLoad = SceneManager.GetActiveScene().name;
		LevelControler.Instance.loadingHolder.SetActive (true);
		LevelControler.Instance.loadingHolder.transform.GetChild (0).GetComponent<Animator> ().Play ("LoadingTransitionArriving", 0, 0f);
		yield return new WaitForSeconds (1.1f);
		Application.LoadLevel ("LoadingScene");
	}

	/// <summary>
	/// Any soundOn value other than 1 counts as off and switches to on. Saving right after the
	/// branch keeps the choice across restarts.
	/// </summary>
	public void SoundOnOff() {
		//sound enable/disable
		if(SoundManager.soundOn == 1) {
			SoundManager.soundOn = 0;
			LevelControler.Instance.soundOffIcon.SetActive (true);
		} else {
			SoundManager.Instance.Play_ButtonClick ();
			SoundManager.soundOn = 1;
			LevelControler.Instance.soundOffIcon.SetActive (false);
		}
		PlayerPrefs.SetInt("SoundOn", SoundManager.soundOn);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Turning music off also stops every ambient and idle sound. Turning it on sets musicOn to 1
	/// before the music and ambient sounds are started.
	/// </summary>
	public void MusicOnOff() {
		//music enable/disable
		if(SoundManager.musicOn == 1) {
			SoundManager.Instance.Stop_GameplayMusic ();
			SoundManager.musicOn = 0;
			LevelControler.Instance.musicOffIcon.SetActive (true);
			StopAllAmbientAndIdleSounds ();
		} else {
			SoundManager.musicOn = 1;
			SoundManager.Instance.Play_ButtonClick ();
			SoundManager.Instance.Play_GameplayMusic ();
			LevelControler.Instance.musicOffIcon.SetActive (false);
			PlayAllAmbientAndIdleSounds ();
		}
		PlayerPrefs.SetInt ("MusicOn", SoundManager.musicOn);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// When isAmazon is true, the video request is skipped, but the click sound still plays in both
	/// cases.
	/// </summary>
	public void WatchVideoForFreeHint() {
		//video watch for free hint
		if(!GlobalVariables.isAmazon) {
			ZenvirixCMS.Instance.IsVideoRewardAvailable (6);
		}
		SoundManager.Instance.Play_ButtonClick ();
	}



	public void PlayButtonClickSound () {
		//play button click sound
		SoundManager.Instance.Play_ButtonClick ();
	}
		
	/// <summary>
	/// Recomputes the total from scratch, so calling it more than once never double counts. Story
	/// levels and entries of 0 or less add nothing.
	/// </summary>
	public void SetNewTotalNumberOfStars () {
		//update total number of stars
		GlobalVariables.totalPlayerStars = 0;
		// levelTypes must match the shape of levelStars at every [i][j], or the type check indexes
		// out of range. For example, stars {3, 2} with the second level in story mode give a total
		// of 3.
		for (int i = 0; i < GlobalVariables.levelStars.Length; i++) {
			for (int j = 0; j < GlobalVariables.levelStars [i].Count; j++) {
				if (GlobalVariables.levelStars [i] [j] > 0 && GlobalVariables.levelTypes [i] [j] != (int)Modes.storyMode) {
					GlobalVariables.totalPlayerStars += GlobalVariables.levelStars [i] [j];
				}
			}
		}
	}

	public void SetTextsTranslations () {
		//set texts translation in gameplay scene
		LevelControler.Instance.pauseText.text = LanguageManager.pause;
		LevelControler.Instance.pauseContinueText.text = LanguageManager.continue_;
		LevelControler.Instance.pauseResumeText.text = LanguageManager.continue_;
		LevelControler.Instance.pauseQuitText.text = LanguageManager.quit;
		LevelControler.Instance.levelFinishedPointsWonText.text = LanguageManager.pointsWon;
		LevelControler.Instance.levelFinishedCoinsRewardText.text = LanguageManager.coinsReward20;
		LevelControler.Instance.levelFinishedPointsToNextStarText.text = LanguageManager.pointsToNextStar;
		LevelControler.Instance.levelFinishedContinueText.text = LanguageManager.continue_;
		LevelControler.Instance.levelFinishedFillStarText.text = LanguageManager.fillStar;
		LevelControler.Instance.levelFinishedDoubleCoinsText.text = LanguageManager.doubleCoins;
		LevelControler.Instance.videoAvailableWatchVideoToGetMoreCoinsText.text = LanguageManager.watchVideoToGetMoreCoins;
		LevelControler.Instance.videoAvailableWatchVideoText.text = LanguageManager.watchVideo;
		LevelControler.Instance.videoAvailableNoText.text = LanguageManager.no;
		LevelControler.Instance.videoAvailableYesText.text = LanguageManager.yes;
		LevelControler.Instance.videoUnavailableVideoNotAvailableText.text = LanguageManager.videoNotAvailable;
		LevelControler.Instance.videoUnavailableWatchVideoText.text = LanguageManager.watchVideo;
		LevelControler.Instance.videoUnavailableOkText.text = LanguageManager.ok;
		LevelControler.Instance.shopRestoreText.text = LanguageManager.restore;
		LevelControler.Instance.shopWatchVideoText.text = LanguageManager.watchVideo;
		LevelControler.Instance.shopShopText.text = LanguageManager.shop;
		LevelControler.Instance.shopCoins600BuyText.text = LanguageManager.buy;
		LevelControler.Instance.shopCoins1500BuyText.text = LanguageManager.buy;
		LevelControler.Instance.shopCoins2500BuyText.text = LanguageManager.buy;
		LevelControler.Instance.shopCoins1500RABuyText.text = LanguageManager.buy;
		LevelControler.Instance.shopCoins2500RABuyText.text = LanguageManager.buy;
		LevelControler.Instance.removeAdsBuyText.text = LanguageManager.buy;
		LevelControler.Instance.readyText.text = LanguageManager.ready;
		LevelControler.Instance.goText.text = LanguageManager.go;
		LevelControler.Instance.downloadingText.text = LanguageManager.downloading;
		LevelControler.Instance.downloadingContentText.text = LanguageManager.downloadingContentForNewWorld;
		LevelControler.Instance.rateHeaderText.text = LanguageManager.rate;
		LevelControler.Instance.rateTakeMomentToReviewText.text = LanguageManager.pleaseTakeMomentToReview;
		LevelControler.Instance.rateButtonText.text = LanguageManager.rate;
		LevelControler.Instance.rateLaterButtonText.text = LanguageManager.later;
	}

	/// <summary>
	/// The text comes from coinsForWatchedVideo, so a value of 20 shows "+20". Run this with
	/// StartCoroutine. If it starts again within 1.6 seconds, the earlier run still hides the
	/// holder at its own 1.6-second mark.
	/// </summary>
	public IEnumerator ShowPlusCoinsAnimation () {
		//show +coins animation
		LevelControler.Instance.plusCoinsHolder.SetActive (true);
		LevelControler.Instance.plusCoinsHolder.GetComponent<PlusMinusHolderInterface> ().SetPlusMinusText ("+" + GlobalVariables.coinsForWatchedVideo.ToString ());
		LevelControler.Instance.plusCoinsHolder.transform.GetChild (0).GetComponent<Animator> ().Play ("+Coins", 0, 0f);
		yield return new WaitForSeconds (1.6f);
		LevelControler.Instance.plusCoinsHolder.SetActive (false);
	}

	/// <summary>
	/// The cost shown here is only text. This coroutine changes no coin balance.
	/// </summary>
	public IEnumerator ShowMinusCoinsAnimation () {
		//show -coins animation
		LevelControler.Instance.minusCoinsHolder.SetActive (true);
		// In anagram mode the shown cost is half of hintCost, using integer division, so a cost of
		// 25 shows "-12".
		if (gameMode != (int)Modes.anagram) {
			LevelControler.Instance.minusCoinsHolder.GetComponent<PlusMinusHolderInterface> ().SetPlusMinusText ("-" + GlobalVariables.hintCost.ToString ());
		} else {
			LevelControler.Instance.minusCoinsHolder.GetComponent<PlusMinusHolderInterface> ().SetPlusMinusText ("-" + (GlobalVariables.hintCost/2).ToString ());
		}
		LevelControler.Instance.minusCoinsHolder.transform.GetChild (0).GetComponent<Animator> ().Play ("-Coins", 0, 0f);
		yield return new WaitForSeconds (1.6f);
		LevelControler.Instance.minusCoinsHolder.SetActive (false);
	}

	/// <summary>
	/// Only clears the flag and touches no pause UI.
	/// </summary>
	public void UnpauseGameAfterWatchedVideo () {
		gamePaused = false;
	}

	/// <summary>
	/// Unity passes false when the app regains focus from the background, so the game comes back
	/// paused instead of resuming mid-play.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if(!paused) {
			PauseGame ();
		}
	}

	/// <summary>
	/// Hands the product ID unchanged to the in-app purchase singleton. This method does no
	/// validation or UI work of its own.
	/// </summary>
	public void AttemptToBuyInapp(string ID)
	{
		ZenvirixAndroidInApps.Instance.BuyInApp (ID);
	}

	public void RestoreInapps()
	{
		ZenvirixAndroidInApps.Instance.RestoreInapps();
	}

	public void GoToShopToUpdateGame () {
		Application.OpenURL("https://store.example/app");
	}

	/// <summary>
	/// Marks the game as rated and opens the store page. Then it either runs the bundle check, when
	/// locationIndex is at or above minNumberForAssetBundles, or replays the level. If the
	/// threshold were 5, location 4 would replay and location 5 would run the check.
	/// </summary>
	public void RateGameButton () {//user clicked on rate and the game is marked as already rated
		PlayerPrefs.SetInt ("AlreadyRated", 7);
		PlayerPrefs.Save ();

		RateButtonClicked(); //take user to the store page

		//close rate popup
		LevelControler.Instance.menuManager.ClosePopUpMenu (LevelControler.Instance.ratePopup);

		SoundManager.Instance.Play_ButtonClick();

		if (GlobalVariables.locationIndex >= AssetBundleManager.minNumberForAssetBundles) {
			AssetBundleManager.Instance.AssetBundleDownloadSceneCheck ();
		} else {
			//reload the level
			StartCoroutine ("ReplayLevelCoroutine");
		}
	}

	/// <summary>
	/// Colors white only the star images whose index is below starNumber, so 3 lights indices 0 to
	/// 2. A value of 0 or less lights none, and a value above the array length lights all. Stars
	/// that are not reached keep their current color. Everything after the loop matches
	/// RateGameButton.
	/// </summary>
	public void RateGameStar (int starNumber) {//user clicked on stars below to rate the game
		PlayerPrefs.SetInt ("AlreadyRated", 7);
		PlayerPrefs.Save ();

		//make stars come up til the wanted number stars
		for (int i = 0; i < LevelControler.Instance.rateStarImagesFrom1to5.Length; i++) {
			if (i < starNumber) {
				LevelControler.Instance.rateStarImagesFrom1to5 [i].color = Color.white;
			}
		}

		RateButtonClicked();

		//close rate popup
		LevelControler.Instance.menuManager.ClosePopUpMenu (LevelControler.Instance.ratePopup);

		SoundManager.Instance.Play_ButtonClick();


		if (GlobalVariables.locationIndex >= AssetBundleManager.minNumberForAssetBundles) {
			AssetBundleManager.Instance.AssetBundleDownloadSceneCheck ();
		} else {
			//reload the level
			StartCoroutine ("ReplayLevelCoroutine");
		}
	}

	/// <summary>
	/// Saves under its own key instead of the rated key and does not open the store. Its close and
	/// continue path is the same as in the other two rate handlers.
	/// </summary>
	public void RateGameLater () {//user dismissed popup and plays the game
		PlayerPrefs.SetInt ("Rate2", 27);
		PlayerPrefs.Save ();

		//close rate popup
		LevelControler.Instance.menuManager.ClosePopUpMenu (LevelControler.Instance.ratePopup);

		SoundManager.Instance.Play_ButtonClick();

		if (GlobalVariables.locationIndex >= AssetBundleManager.minNumberForAssetBundles) {
			AssetBundleManager.Instance.AssetBundleDownloadSceneCheck ();
		} else {
			//reload the level
			StartCoroutine ("ReplayLevelCoroutine");
		}
	}

	/// <summary>
	/// Called by both RateGameButton and RateGameStar. GoToShopToUpdateGame opens the same address
	/// separately, so a change to the store address must be made in both places.
	/// </summary>
	public void RateButtonClicked() //take user to the store page
	{
		Application.OpenURL("https://store.example/app");
	}
}
