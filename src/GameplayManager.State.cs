/*
 * The rest of the gameplay scene's manager: the fields the other parts use, the scene's start
 * (Awake), pausing, scoring, the rows of offered objects, the level's end with its saved progress,
 * and the timed bars and animations the other parts start by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class GameplayManager : MonoBehaviour {

	public static GameplayManager gameplayManager;
	public static bool gameStarted;
	public static bool gamePaused;

	// Set by the scene
	public MenuManager menuManager;
	public GameObject tutorialPrefab;
	public GameObject flashLightHolder;
	public GameObject findTheDifferenceCamera;
	public GameObject cardGamePanelHolder;
	public GameObject textureRenderCamera;
	public float clicksTimeoutTime = 1f;
	public int clicksTimeoutMaxClicks = 3;
	public float pauseCounterTime = 3f;

	public int gameMode;
	public int score;
	public int coinsCollected;
	public int hiddenObjectsNumber;
	public int numberOfOfferedObjectsForSearching;
	public float hintCountDownTime;
	public int timeAttackModeTime;
	public int basicPointsValue;
	public int maxBonusPointsMultiplier;
	public float bonusTime;
	public int currentBonusPointsMultiplier;
	public float halfScreenWidth;
	public string[] difficultiesByLevels;

	public GameObject hiddenObjectsHolder;
	public Transform tutorialObject;
	public List<ObjectProperties> remainingHiddenObjectsList;
	public List<ObjectProperties> currentHiddenObjects;
	public List<AudioSource> ambientAndIdleSounds;
	public int hintedObjectIndex = -1;
	public ObjectProperties hintedGameObject;

	public bool isMovingZoomedImage;
	public bool isZooming;
	public bool isZoomedIn;
	bool isTap;

	float bonusTimerStartTime;
	float bonusTimeLeftWhenPaused;
	float clicksTimeoutStartTime;
	int clicksTimeoutCounter;
	float hintFillStartTime;
	float hintTimeLeftWhenPaused;
	int hintValue;

	void Awake () {
		halfScreenWidth = Camera.main.orthographicSize * Camera.main.aspect;
		gameStarted = false;
		gamePaused = true;
		SetTextsTranslations ();
		if (SoundManager.soundOn == 0) {
			LevelControler.Instance.soundOffIcon.SetActive (true);
		}
		if (SoundManager.musicOn == 0) {
			LevelControler.Instance.musicOffIcon.SetActive (true);
		}
		if (SoundManager.musicOn == 1) {
			SoundManager.Instance.Play_GameplayMusic ();
			if (GameObject.Find ("AmbientSoundsHolder") != null) {
				foreach (Transform ambientSound in GameObject.Find ("AmbientSoundsHolder").transform) {
					ambientSound.GetComponent<AudioSource> ().Play ();
				}
			}
		}
		StartCoroutine ("StartGameCountdownPhase");
	}

	/// <summary>
	/// Freezes the timers as the shop branch of HintButtonPressed does, then opens the pause panel.
	/// </summary>
	public void PauseGame () {
		if (gameStarted == true && gamePaused == false && menuManager.popupOpened == false) {
			gamePaused = true;
			clicksTimeoutStartTime = Time.time;
			clicksTimeoutCounter = 0;
			StopCoroutine ("BonusProgresBarCoroutine");
			StopCoroutine ("BonusProgresBarCoroutineAfterPause");
			if ((bonusTime + bonusTimerStartTime) > Time.time && bonusTimeLeftWhenPaused <= 0) {
				bonusTimeLeftWhenPaused = (bonusTime + bonusTimerStartTime) - Time.time;
			} else {
				bonusTimeLeftWhenPaused = bonusTimeLeftWhenPaused + bonusTimerStartTime - Time.time;
			}
			if (GlobalVariables.isAmazon) {
				StopCoroutine ("HintProgressCoroutine");
				StopCoroutine ("HintProgressAfterPauseCoroutine");
				if ((HintRefillTime () + hintFillStartTime) > Time.time && hintTimeLeftWhenPaused <= 0) {
					hintTimeLeftWhenPaused = (HintRefillTime () + hintFillStartTime) - Time.time;
				} else {
					hintTimeLeftWhenPaused = hintTimeLeftWhenPaused + hintFillStartTime - Time.time;
				}
			}
			StopCoroutine ("PLayHintButtonAnimation");
			SoundManager.Instance.Play_ButtonClick ();

			LevelControler.Instance.pauseCounterText.text = string.Empty;
			LevelControler.Instance.continueButtonHolder.SetActive (false);
			LevelControler.Instance.pauseButtonsHolder.SetActive (true);
			menuManager.ShowPopUpMenu (LevelControler.Instance.pausePanel);
			if (GlobalVariables.removeAdsBought == false) {
				LevelControler.Instance.pausePanel.transform.Find ("PauseNativeAdHolder").GetComponent<FacebookNativeAd> ().LoadAd ();
			} else {
				LevelControler.Instance.pausePanel.transform.Find ("PauseNativeAdHolder").GetComponent<FacebookNativeAd> ().HideBothAds ();
			}
		}
	}

	public void AddPoints (int points) {
		score += points;
	}

	public int GetNumberOfHiddenObjects () {
		difficultiesByLevels = PlayerPrefs.GetString ("Difficulties_World" + GlobalVariables.selectedWorld).Split (',');
		return 6 + 2 * int.Parse (difficultiesByLevels[GlobalVariables.selectedLevel]);
	}

	/// <summary>
	/// Places a UI element of the screen-sized canvas over a point of the world, as the main camera
	/// shows it. In scene-parts mode the hit effect and the hint go over a part, itself a UI element
	/// of that canvas whose position is already a screen point; only the miss effect comes with a
	/// point of the world there.
	/// </summary>
	public void SetObjectPositionToCanvasPosition (GameObject uiObject, Vector3 worldPosition) {
		Vector3 screenPosition = Camera.main.WorldToScreenPoint (worldPosition);
		if (gameMode == (int)Modes.sceneParts && !LevelControler.Instance.missGraphicsPool.Contains (uiObject)) {
			screenPosition = worldPosition;
		}
		uiObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (screenPosition.x - Screen.width / 2f, screenPosition.y - Screen.height / 2f);
	}

	/// <summary>
	/// The row of the found object (rows follow currentHiddenObjects' order) shows the newly offered
	/// object, which ElementHitFunction has just appended, and moves last; with none offered, the row
	/// goes.
	/// </summary>
	public void RefreshInterfaceOfferedHiddenObjects (ObjectProperties foundObject) {
		int rowIndex = currentHiddenObjects.IndexOf (foundObject);
		// Find the difference offers its objects without rows.
		if (rowIndex >= LevelControler.Instance.hiddenObjectsHolderInterface.childCount) {
			return;
		}
		Transform row = LevelControler.Instance.hiddenObjectsHolderInterface.GetChild (rowIndex);
		if (remainingHiddenObjectsList.Count == 0) {
			row.SetParent (null);
			Destroy (row.gameObject);
			return;
		}
		ObjectProperties offered = remainingHiddenObjectsList[0];
		HiddenObjectInterface rowInterface = row.GetComponent<HiddenObjectInterface> ();
		if (gameMode == (int)Modes.anagram) {
			rowInterface.hiddenObjectText.text = offered.anagram;
		} else if (gameMode == (int)Modes.pictures || gameMode == (int)Modes.silhouettes) {
			rowInterface.hiddenObjectImage.sprite = offered.objectSprite;
			bool shortAndWide = offered.objectSprite.textureRect.height < 50 && offered.objectSprite.textureRect.width > 55;
			RectTransform imageRect = rowInterface.hiddenObjectImage.GetComponent<RectTransform> ();
			imageRect.sizeDelta = new Vector2 (imageRect.sizeDelta.x, shortAndWide ? 45f : 80f);
		} else if (gameMode == (int)Modes.sceneParts) {
			RawImage partImage = offered.transform.GetChild (0).GetChild (0).GetComponent<RawImage> ();
			rowInterface.hiddenObjectRawImage.texture = partImage.texture;
			rowInterface.hiddenObjectRawImage.uvRect = partImage.uvRect;
		} else {
			rowInterface.hiddenObjectText.text = offered.translation;
		}
		row.GetComponent<Animator> ().Play ("HiddenObjectRefresh", 0, 0f);
		row.SetAsLastSibling ();
	}

	/// <summary>
	/// Saves the end of a level for the selected world and level: points, stars, difficulty, the
	/// unlocks they earn, and the coins collected.
	/// </summary>
	public void SetPrefsForDifficultiesForSelectedWorld () {
		int world = GlobalVariables.selectedWorld;
		int level = GlobalVariables.selectedLevel;
		GlobalVariables.levelPoints[world][level] += score;
		int[][] starValues = { GlobalVariables.starValuesLevel1, GlobalVariables.starValuesLevel2, GlobalVariables.starValuesLevel3, GlobalVariables.starValuesLevel4, GlobalVariables.starValuesLevel5 };
		int stars = starValues[GlobalVariables.levelStarsDifficulty[world][level]].Count (value => GlobalVariables.levelPoints[world][level] >= value);
		if (GlobalVariables.levelTypes[world][level] == (int)Modes.storyMode) {
			stars = 5;
			GlobalVariables.firstStoryCompleted = true;
			PlayerPrefs.SetInt ("FirstStoryCompleted", 1);
		}
		stars = Mathf.Max (stars, GlobalVariables.levelStars[world][level]);
		GlobalVariables.levelStars[world][level] = stars;
		GlobalVariables.levelStarsDifficulty[world][level] = Mathf.Min (stars, GlobalVariables.levelTypes[world][level] == (int)Modes.memoryGame ? 2 : 4);
		if (stars >= 3 && level + 1 < GlobalVariables.levelStars[world].Count && GlobalVariables.levelStars[world][level + 1] < 0) {
			GlobalVariables.levelStars[world][level + 1] = 0;
			GlobalVariables.worldLevelUnlock = world + "_0#" + (level + 1);
		}
		SetNewTotalNumberOfStars ();
		for (int i = 0; i < GlobalVariables.levelStars.Length; i++) {
			if (GlobalVariables.levelStars[i][0] < 0 && GlobalVariables.totalPlayerStars >= GlobalVariables.worldRequirements[i]) {
				GlobalVariables.levelStars[i][0] = 0;
				GlobalVariables.worldLevelUnlock = i + "_1#0";
				SaveWorldProgress (i);
			}
		}
		SaveWorldProgress (world);
		GlobalVariables.coins += coinsCollected;
		PlayerPrefs.SetInt ("Coins", GlobalVariables.coins);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Writes a world's progress in ResetProgress' format: "points,stars" pairs joined by '#', and
	/// the difficulties joined by ','.
	/// </summary>
	void SaveWorldProgress (int world) {
		PlayerPrefs.SetString ("StarsPoints_World" + world, string.Join ("#", GlobalVariables.levelPoints[world].Select ((points, j) => points + "," + GlobalVariables.levelStars[world][j])));
		PlayerPrefs.SetString ("Difficulties_World" + world, string.Join (",", GlobalVariables.levelStarsDifficulty[world]));
	}

	IEnumerator ShowGameOverScreenAfterDelay () {
		yield return new WaitForSeconds (1f);
		menuManager.ShowPopUpMenu (LevelControler.Instance.levelFinishedPanel);
		if (PlayerPrefs.GetInt ("SecondEnter") == 7 && PlayerPrefs.GetInt ("AlreadyRated") != 7 && PlayerPrefs.GetInt ("Rate2") != 27) {
			menuManager.ShowPopUpMenu (LevelControler.Instance.ratePopup);
		}
	}

	/// <summary>
	/// Empties the bonus bar over the bonus window that started at bonusTimerStartTime.
	/// </summary>
	IEnumerator BonusProgresBarCoroutine () {
		while (bonusTimerStartTime + bonusTime > Time.time) {
			LevelControler.Instance.bonusPointsTimeBar.fillAmount = (bonusTimerStartTime + bonusTime - Time.time) / bonusTime;
			yield return null;
		}
		LevelControler.Instance.bonusPointsTimeBar.fillAmount = 0f;
	}

	/// <summary>
	/// Resumes the bonus window with the time it had left when the game paused.
	/// </summary>
	IEnumerator BonusProgresBarCoroutineAfterPause () {
		bonusTimerStartTime = Time.time - (bonusTime - bonusTimeLeftWhenPaused);
		bonusTimeLeftWhenPaused = 0f;
		return BonusProgresBarCoroutine ();
	}

	/// <summary>
	/// The hint button shakes after hintCountDownTime seconds without a find.
	/// </summary>
	IEnumerator PLayHintButtonAnimation () {
		LevelControler.Instance.hintButtonAnimator.Play ("HintButtonIdle", 0, 0f);
		yield return new WaitForSeconds (hintCountDownTime);
		LevelControler.Instance.hintButtonAnimator.Play ("HintButtonShake", 0, 0f);
	}

	float HintRefillTime () {
		return hintValue == 0 ? 6f : (hintValue == 1 ? 10f : 15f);
	}

	/// <summary>
	/// The timed hint refill of the Amazon build: the hint button comes back once it is full.
	/// </summary>
	IEnumerator HintProgressCoroutine () {
		while (hintFillStartTime + HintRefillTime () > Time.time) {
			LevelControler.Instance.hintButtonIcon.fillAmount = (Time.time - hintFillStartTime) / HintRefillTime ();
			yield return null;
		}
		hintValue++;
		hintTimeLeftWhenPaused = 0f;
		LevelControler.Instance.hintButtonIcon.fillAmount = 1f;
		LevelControler.Instance.hintButtonIcon.color = Color.white;
		LevelControler.Instance.hintButton.enabled = true;
		LevelControler.Instance.hintButtonAnimator.transform.Find ("HintButton").GetComponent<Button> ().enabled = true;
	}

	IEnumerator HintProgressAfterPauseCoroutine () {
		hintFillStartTime = Time.time - (HintRefillTime () - hintTimeLeftWhenPaused);
		hintTimeLeftWhenPaused = 0f;
		return HintProgressCoroutine ();
	}

	public void StopAllAmbientAndIdleSounds () {
		foreach (AudioSource sound in ambientAndIdleSounds) {
			if (sound != null) {
				sound.Stop ();
			}
		}
	}

	public void PlayAllAmbientAndIdleSounds () {
		foreach (AudioSource sound in ambientAndIdleSounds) {
			if (sound != null) {
				sound.Play ();
			}
		}
	}

	/// <summary>
	/// The results panel's and the pause panel's quit button: back to the level select.
	/// </summary>
	public void ContinueButtonPressed () {
		SoundManager.Instance.Play_ButtonClick ();
		SoundManager.Instance.Stop_GameplayMusic ();
		StopAllAmbientAndIdleSounds ();
		GlobalVariables.sceneToLoad = "LevelSelect";
		Application.LoadLevel ("LoadingScene");
	}
}
