/*
 * Plays each hidden-object mode and the gameplay scene's controls through GameHost commands,
 * entering levels from level select through EnterLevel. It then checks the state of
 * GameplayManager and LevelControler, the HUD texts, animator states, the saved PlayerPrefs and
 * the coins. The helpers read the offered objects from currentHiddenObjects, read the rows in
 * child order from the LevelControler's row holder, and take animator states from an object's
 * first child. Several assertions rely on a starting balance of 100 coins, 100 points for a find
 * and hint costs of 25, or 12 in anagram mode. Ad and purchase calls are checked by capturing
 * Console output, which is restored in finally.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The gameplay scene: each hidden-object level type, the tutorial, taps, pause, hints,
/// zoom, the level's end and the scene's buttons, played from the level-select screen.
/// </summary>
public class GameplayTests : GameTest {

	static GameplayManager Gameplay => GameplayManager.gameplayManager;

	static LevelControler Level => LevelControler.Instance;

	static string Offered () {
		// This is the first offered object, used as the default tap target. It throws once nothing
		// is offered.
		return Gameplay.currentHiddenObjects[0].name;
	}

	/// <summary>
	/// Taps the offered objects until none is left.
	/// </summary>
	static void FindAll () {
		// The 40-tap cap ends the loop even if taps stop finding objects. In flashlight mode the
		// light is moved onto the object before each tap.
		for (int taps = 0; Gameplay.currentHiddenObjects.Count > 0 && taps < 40; taps++) {
			if (Gameplay.gameMode == (int)Modes.flashlight) {
				DragLightTo (Offered ());
			}
			Run ("tap " + Offered ());
		}
	}

	static void DragLightTo (string name) {
		// Drags from screen point (100, 100) onto the named object.
		Run ("drag 100 100 " + name);
	}

	/// <summary>
	/// The show command's lines about the rows' images.
	/// </summary>
	static string[] RowImages () {
		return Run ("show").Split ('\n').Where (line => line.StartsWith ("HiddenObjectRow(Clone) shows ")).ToArray ();
	}

	static string State (GameObject holder) {
		// This is the current state of the animator on the holder's first child.
		return holder.transform.GetChild (0).GetComponent<Animator> ().CurrentState;
	}

	static HiddenObjectInterface[] Rows () {
		// Rows are read in child order, so row i lines up with currentHiddenObjects[i].
		return Enumerable.Range (0, Level.hiddenObjectsHolderInterface.childCount).Select (i => Level.hiddenObjectsHolderInterface.GetChild (i).GetComponent<HiddenObjectInterface> ()).ToArray ();
	}

	[Theory]
	[InlineData (0, 0, Modes.storyMode)]
	[InlineData (0, 1, Modes.regular)]
	[InlineData (0, 2, Modes.timeAttack)]
	[InlineData (0, 3, Modes.pictures)]
	[InlineData (1, 0, Modes.silhouettes)]
	[InlineData (1, 1, Modes.anagram)]
	[InlineData (1, 2, Modes.flashlight)]
	[InlineData (1, 3, Modes.sceneParts)]
	[InlineData (2, 0, Modes.findTheDifference)]
	public void EachHiddenObjectLevelTypeSetsUpAndCanBeWon (int world, int level, Modes mode) {
		EnterLevel (world, level);
		Assert.Equal ((int)mode, Gameplay.gameMode);
		Assert.True (GameplayManager.gameStarted);
		HiddenObjectInterface[] rows = Rows ();
		ObjectProperties[] offered = Gameplay.currentHiddenObjects.ToArray ();
		// Apart from story and time attack, each level holds six objects, counting those offered
		// and those still waiting.
		if (mode != Modes.storyMode && mode != Modes.timeAttack) {
			Assert.Equal (6, offered.Length + Gameplay.remainingHiddenObjectsList.Count);
		}
		if (mode != Modes.storyMode && mode != Modes.findTheDifference) {
			Assert.Equal (5, rows.Length);
		}
		Assert.Equal (mode == Modes.storyMode, GameObject.Find ("StoryCanvas") != null);
		switch (mode) {
		case Modes.storyMode:
			Assert.Null (GameObject.Find ("SceneHolder/ObjectsHolder"));
			Assert.Null (GameObject.Find ("GameplayPanel/PauseButton"));
			Assert.False (Level.hiddenObjectsHolderInterface.gameObject.activeSelf);
			Assert.False (Level.hintButtonAnimator.gameObject.activeSelf);
			// Story mode has nothing to find, so the level is ended directly.
			Run ("click GameplayManager.GameOver");
			break;
		case Modes.regular:
		case Modes.anagram:
			for (int i = 0; i < rows.Length; i++) {
				Assert.False (rows[i].imagesGameplayHolder.activeSelf);
				Assert.Equal (mode == Modes.regular ? offered[i].translation : offered[i].anagram, rows[i].hiddenObjectText.text);
				// The anagram is a reordering of the same letters, and outside regular mode it
				// never equals the word itself.
				Assert.Equal (string.Concat (offered[i].translation.OrderBy (c => c)), string.Concat (offered[i].anagram.OrderBy (c => c)));
				Assert.True (mode == Modes.regular || offered[i].anagram != offered[i].translation);
			}
			FindAll ();
			break;
		case Modes.timeAttack:
			// Every object of the scene is offered in turn; near the centre the hit effect is the
			// plain one.
			Assert.Equal (LevelScene.HiddenObjectNames.Length, offered.Length + Gameplay.remainingHiddenObjectsList.Count);
			// The timer starts at 2:30 and counts down one second per played second.
			Assert.Equal ("2:30", Level.timeAttackTimerHolder.timerText.text);
			Wait (1f);
			Assert.Equal ("2:29", Level.timeAttackTimerHolder.timerText.text);
			while (Gameplay.currentHiddenObjects.Count > 0) {
				// This is the first idle hit effect before the tap, which is the one the tap
				// should use.
				int effect = Array.FindIndex (Level.hitGraphicsPool, item => !item.activeSelf);
				Run ("tap " + Offered ());
				Assert.Equal ("ObjectCorrectHit", State (Level.hitGraphicsPool[effect]));
				Wait (0.3f);
			}
			break;
		case Modes.pictures:
		case Modes.silhouettes:
			for (int i = 0; i < rows.Length; i++) {
				Assert.False (rows[i].textsGameplayHolder.activeSelf);
				Assert.Same (offered[i].objectSprite, rows[i].hiddenObjectImage.sprite);
				Assert.Equal (mode == Modes.silhouettes ? Color.black : Color.white, rows[i].hiddenObjectImage.color);
				Rect size = offered[i].objectSprite.textureRect;
				// Short, wide sprites get a 45-unit row image and all others 80. For example, a
				// 60×40 sprite gets 45 and a 40×40 sprite gets 80.
				Assert.Equal (size.height < 50 && size.width > 55 ? 45f : 80f, rows[i].hiddenObjectImage.GetComponent<RectTransform> ().sizeDelta.y);
			}
			// The row lines follow the order of the offered objects, and each ends with " (black)"
			// in silhouette mode.
			Assert.Equal (offered.Select (item => "HiddenObjectRow(Clone) shows " + item.objectSprite.name + (mode == Modes.silhouettes ? " (black)" : "")), RowImages ());
			Assert.All (Gameplay.remainingHiddenObjectsList.Concat (offered), item => Assert.True (mode == Modes.pictures || item.isSilhouette));
			FindAll ();
			break;
		case Modes.flashlight:
			// A tap leaves the light where it is: an offered object out of it is missed. A drag
			// takes the light onto it, and then a tap finds it.
			Transform light = GameObject.Find ("FlashLightHolder").transform.GetChild (0);
			// This picks the first offered object more than 2 world units from the light.
			ObjectProperties dark = offered.First (item => Vector2.Distance (item.transform.position, light.position) > 2f);
			Run ("tap " + dark.name);
			Assert.Equal (0, Gameplay.score);
			Assert.Contains (dark, Gameplay.currentHiddenObjects);
			DragLightTo (dark.name);
			Assert.True (Vector2.Distance (dark.transform.position, light.position) < 0.01f);
			Assert.Equal (0, Gameplay.score);
			Run ("tap " + dark.name);
			Assert.Equal (100, Gameplay.score);
			FindAll ();
			break;
		case Modes.sceneParts:
			Assert.Null (GameObject.Find ("SceneHolder/ObjectsHolder"));
			Texture render = GameObject.Find ("TextureRenderCamera").GetComponent<Camera> ().targetTexture;
			for (int i = 0; i < rows.Length; i++) {
				RawImage part = offered[i].transform.GetChild (0).GetChild (0).GetComponent<RawImage> ();
				Assert.StartsWith ("Part", offered[i].name);
				Assert.Same (render, part.texture);
				Assert.Same (render, rows[i].hiddenObjectRawImage.texture);
				Assert.Equal (part.uvRect, rows[i].hiddenObjectRawImage.uvRect);
			}
			// The strip a row shows, turned into a screen point as the README says, is where its part lies.
			float[] strip = RowImages ()[0].Split (' ').Where ((word, i) => i % 2 == 1 && i > 3 && i < 12).Select (word => float.Parse (word, System.Globalization.CultureInfo.InvariantCulture)).ToArray ();
			Assert.True (Vector2.Distance (new Vector2 (420f + 1080f * (strip[0] + strip[2] / 2f), 1080f * (strip[1] + strip[3] / 2f)), GameHost.ScreenPointOf (offered[0].name)) < 2f);
			// A part is a UI element: the hit effect shows over it.
			Run ("tap " + Offered ());
			// The object just found is the one no longer offered.
			ObjectProperties found = offered.First (item => !Gameplay.currentHiddenObjects.Contains (item));
			Assert.Equal (CanvasPosition (found.transform.Find ("AnimationHolder/Pivot").position), Level.hitGraphicsPool[0].GetComponent<RectTransform> ().anchoredPosition);
			FindAll ();
			break;
		case Modes.findTheDifference:
			// The main camera draws the left half of the screen, and the second camera is placed
			// at the same position.
			Assert.Equal (new Rect (0f, 0f, 0.5f, 1f), Camera.main.rect);
			Assert.Equal (Camera.main.transform.position, GameObject.Find ("FindTheDifferenceCamera").transform.position);
			Assert.Equal ("0 / 6", Level.findTheDifferenceText.text);
			Run ("tap " + Offered ());
			Assert.Equal ("1 / 6", Level.findTheDifferenceText.text);
			// The same object on the right picture, through the second camera.
			Vector3 right = GameObject.Find ("FindTheDifferenceCamera").GetComponent<Camera> ().WorldToScreenPoint (Gameplay.currentHiddenObjects[0].transform.position);
			// The second camera's point lies on the right half of the screen, and tapping it also
			// counts as a find.
			Assert.True (right.x > Screen.width / 2);
			Run ("tap " + right.x + " " + right.y);
			Assert.Equal ("2 / 6", Level.findTheDifferenceText.text);
			FindAll ();
			Assert.Equal ("6 / 6", Level.findTheDifferenceText.text);
			break;
		}
		Assert.Empty (Gameplay.currentHiddenObjects);
		Wait (1.2f);
		// 1.2 s after the last find, the finished panel shows, with the final score as its text.
		Assert.True (Level.levelFinishedPanel.activeSelf);
		Assert.Equal (Gameplay.score.ToString (), Level.gameOverScoreText.text);
		Assert.True (mode == Modes.storyMode || Gameplay.score > 0);
	}

	[Fact]
	public void TutorialShowsTheFirstTimeAndClosingItStartsPlay () {
		EnterLevel (0, 1, tutorialSeen: false);
		GameObject tutorial = GameObject.Find ("MenuManager/Tutorial");
		Assert.NotNull (tutorial);
		Assert.False (GameplayManager.gameStarted);
		Run ("tap " + Offered ());
		Assert.Equal (0, Gameplay.score);

		Run ("click TutorialManager.CloseTutorial");
		// This compares with == because a destroyed object equals null only through the engine's
		// == overload.
		Assert.True (tutorial == null);
		Assert.True (GameplayManager.gameStarted && !GameplayManager.gamePaused);
		Assert.True (GlobalVariables.tutorialCompletedRegular);
		Assert.Equal (1, PlayerPrefs.GetInt ("TutorialCompletedRegular"));
		Run ("tap " + Offered ());
		Assert.Equal (100, Gameplay.score);

		// Another launch: the flag is read back, no tutorial, and play starts after the countdown.
		Relaunch ();
		// With no countdown waited, play has not started yet. The 3 s wait lets it begin.
		EnterLevel (0, 1, tutorialSeen: false, countdown: 0f);
		Assert.False (GameplayManager.gameStarted);
		Wait (3f);
		Assert.True (GameplayManager.gameStarted && !GameplayManager.gamePaused);
		Assert.Null (GameObject.Find ("MenuManager/Tutorial"));
	}

	[Fact]
	public void TapsScoreWithTheBonusMultiplierAndMissesForceACountedPause () {
		EnterLevel (0, 1);
		// This taps the second offered object, so its row is refilled from the front of the
		// waiting list.
		ObjectProperties found = Gameplay.currentHiddenObjects[1];
		ObjectProperties next = Gameplay.remainingHiddenObjectsList[0];
		Run ("tap " + found.name);
		Assert.Equal (100, Gameplay.score);
		GameObject hit = Level.hitGraphicsPool[0];
		Assert.True (hit.activeSelf);
		Assert.Equal ("X 1", hit.GetComponent<ObjectHitHolderInterface> ().xText.text);
		Assert.Equal ("100 PTS", hit.GetComponent<ObjectHitHolderInterface> ().pointsNumberText.text);
		Assert.Equal ("ObjectClicked", found.transform.GetChild (0).GetComponent<Animator> ().CurrentState);
		// The found object's row now offers the next object, last in the list.
		Assert.DoesNotContain (found, Gameplay.currentHiddenObjects);
		Assert.Same (next, Gameplay.currentHiddenObjects.Last ());
		Assert.Equal (Gameplay.currentHiddenObjects.Select (item => item.translation), Rows ().Select (row => row.hiddenObjectText.text));

		// Finds within bonusTime of each other: 100, 200, 300, 400; with none left to offer, rows go.
		for (int i = 0; i < 3; i++) {
			Run ("tap " + Offered ());
		}
		Assert.Equal (1000, Gameplay.score);
		Assert.Contains ("X 4", Level.hitGraphicsPool.Select (effect => effect.GetComponent<ObjectHitHolderInterface> ().xText.text));
		// Six objects, four found: two are left, so two rows remain.
		Assert.Equal (2, Rows ().Length);

		// A miss closes the bonus window: the next find scores base points again.
		Run ("tap 960 1000");
		Assert.Equal ("ObjectMiss", State (Level.missGraphicsPool[0]));
		Assert.Equal (0f, Level.bonusPointsTimeBar.fillAmount);
		Run ("tap " + Offered ());
		// 1000 + 100: the find after the miss scores base points.
		Assert.Equal (1100, Gameplay.score);

		// Three quick misses: the counted pause, its interstitial a second later, then continue.
		StringWriter log = new StringWriter ();
		TextWriter console = Console.Out;
		Console.SetOut (log);
		try {
			for (int i = 0; i < 3; i++) {
				Run ("tap 960 1000");
			}
			Assert.True (GameplayManager.gamePaused);
			Assert.True (Level.pausePanel.activeSelf);
			Assert.False (Level.pauseButtonsHolder.activeSelf);
			// During the counted pause Escape does nothing, and the counter drops from 3 to 2
			// after a second.
			Assert.Equal ("3", Level.pauseCounterText.text);
			Run ("key Escape");
			Assert.True (GameplayManager.gamePaused);
			Wait (1.1f);
			Assert.Equal ("2", Level.pauseCounterText.text);
			Assert.Contains ("interstitial " + ZenvirixCMS.forcePauseInterstitial + " asked", log.ToString ());
		} finally {
			Console.SetOut (console);
		}
		Wait (2f);
		// Once the count ends, the continue button shows, and UnpauseGame resumes play.
		Assert.True (Level.continueButtonHolder.activeSelf);
		Run ("click GameplayManager.UnpauseGame");
		Assert.False (GameplayManager.gamePaused);
		Assert.False (Level.pausePanel.activeSelf);
	}

	[Fact]
	public void PauseAndResumeKeepTheBonusWindowAndStopTheTimer () {
		EnterLevel (0, 2);
		Run ("tap " + Offered ());
		Wait (2f);
		Run ("key Escape");
		Assert.True (GameplayManager.gamePaused);
		Assert.True (Level.pausePanel.activeSelf && Level.pauseButtonsHolder.activeSelf);
		string time = Level.timeAttackTimerHolder.timerText.text;
		Run ("tap " + Offered ());
		// Time spent paused neither scores taps nor runs the timer.
		Wait (10f);
		Assert.Equal (100, Gameplay.score);
		Assert.Equal (time, Level.timeAttackTimerHolder.timerText.text);
		Run ("key Escape");
		Assert.False (GameplayManager.gamePaused);
		Assert.False (Level.pausePanel.activeSelf);
		// Three seconds of the window were left at the pause.
		Wait (2f);
		Run ("tap " + Offered ());
		// The second find scores 200, so the 10 s pause did not use up the bonus window.
		Assert.Equal (300, Gameplay.score);

		Run ("click GameplayManager.PauseGame");
		Assert.True (GameplayManager.gamePaused && Level.pausePanel.activeSelf);
		Run ("click GameplayManager.UnpauseGame");
		Assert.False (GameplayManager.gamePaused);
		Run ("app pause");
		// Pausing the app does not pause play right away; resuming the app opens the pause panel.
		Assert.False (GameplayManager.gamePaused);
		Run ("app resume");
		Assert.True (GameplayManager.gamePaused && Level.pausePanel.activeSelf);
		Wait (5f);
		Run ("click GameplayManager.UnpauseGame");
		Wait (2f);
		Run ("tap " + Offered ());
		// After 2 s of play the third find scores 300, giving 600.
		Assert.Equal (600, Gameplay.score);

		// The time left runs out only while playing, then the level ends.
		Wait (140f);
		Assert.True (GameplayManager.gameStarted);
		Wait (10f);
		Assert.False (GameplayManager.gameStarted);
		Assert.Equal ("0:00", Level.timeAttackTimerHolder.timerText.text);
		Wait (1.2f);
		Assert.True (Level.levelFinishedPanel.activeSelf);
	}

	[Theory]
	[InlineData (0, 1, Modes.regular)]
	[InlineData (1, 1, Modes.anagram)]
	[InlineData (1, 2, Modes.flashlight)]
	[InlineData (1, 3, Modes.sceneParts)]
	[InlineData (2, 0, Modes.findTheDifference)]
	public void HintTakesItsCostAndMarksAnOfferedObject (int world, int level, Modes mode) {
		EnterLevel (world, level);
		// The player starts with 100 coins.
		int cost = mode == Modes.anagram ? 12 : 25;
		Run ("click GameplayManager.HintButtonPressed");
		ObjectProperties hinted = Gameplay.hintedGameObject;
		Assert.Contains (hinted, Gameplay.currentHiddenObjects);
		Assert.Equal (100 - cost, GlobalVariables.coins);
		Assert.Equal (100 - cost, PlayerPrefs.GetInt ("Coins"));
		Assert.True (Level.minusCoinsHolder.activeSelf);
		Assert.Equal ("-" + cost, Level.minusCoinsHolder.GetComponent<PlusMinusHolderInterface> ().plusMinusText.text);
		Vector3 pivot = hinted.transform.Find ("AnimationHolder/Pivot").position;
		if (mode == Modes.anagram) {
			// The word is solved first; the next hint points at it.
			HiddenObjectInterface row = Rows ()[Gameplay.currentHiddenObjects.IndexOf (hinted)];
			Assert.Equal ("HiddenObjectAnagramSolve", row.GetComponent<Animator> ().CurrentState);
			Assert.NotEqual ("HintActive", State (Level.hintHolder));
			Wait (0.3f);
			Assert.Equal (hinted.translation, row.hiddenObjectText.text);
			Run ("click GameplayManager.HintButtonPressed");
			Assert.Equal (100 - 2 * cost, GlobalVariables.coins);
		}
		Assert.Equal ("HintActive", State (Level.hintHolder));
		// The marker sits at the canvas point over the object's AnimationHolder/Pivot.
		Assert.Equal (CanvasPosition (pivot), Level.hintHolder.GetComponent<RectTransform> ().anchoredPosition);
		if (mode == Modes.findTheDifference) {
			Assert.Equal ("HintActive", State (Level.findTheDifferenceHintHolder));
			// The second marker is the same point shifted by halfScreenWidth, which lands on the
			// right picture.
			Assert.Equal (CanvasPosition (pivot + new Vector3 (Gameplay.halfScreenWidth, 0f, 0f)), Level.findTheDifferenceHintHolder.GetComponent<RectTransform> ().anchoredPosition);
		}
		if (mode == Modes.flashlight) {
			Transform light = GameObject.Find ("FlashLightHolder").transform.GetChild (0);
			Assert.Equal ((Vector2)hinted.transform.position, (Vector2)light.position);
		}
		// Found, the marker goes away (anagram mode keeps it, as ElementHitFunction says). Scene
		// parts may overlap: a part in front is found first.
		for (int taps = 0; Gameplay.currentHiddenObjects.Contains (hinted) && taps < 5; taps++) {
			Run ("tap " + hinted.name);
		}
		if (mode == Modes.anagram) {
			return;
		}
		Assert.Equal (-1, Gameplay.hintedObjectIndex);
		// Once the object is found, the marker moves off-screen to x -2200 and goes idle.
		Assert.Equal (-2200f, Level.hintHolder.GetComponent<RectTransform> ().anchoredPosition.x);
		Assert.Equal ("HintIdle", State (Level.hintHolder));
	}

	[Fact]
	public void AnagramHintDrawsAnotherObjectOnceItsRowIsPastTheEnd () {
		EnterLevel (1, 1);
		// With this seed the hint lands on the last of the five rows.
		UnityEngine.Random.InitState (4);
		Run ("click GameplayManager.HintButtonPressed");
		Assert.Equal (4, Gameplay.hintedObjectIndex);
		Wait (0.3f);
		// That object and the one offered in its place are found: four rows are left.
		Run ("tap " + Gameplay.currentHiddenObjects[4].name);
		// The object offered in its place is appended at index 4, so the same index is tapped
		// again. Six objects less two found leaves four, with none left to offer.
		Run ("tap " + Gameplay.currentHiddenObjects[4].name);
		Assert.Equal (4, Gameplay.currentHiddenObjects.Count);
		Run ("click GameplayManager.HintButtonPressed");
		Assert.Contains (Gameplay.hintedGameObject, Gameplay.currentHiddenObjects);
		// 100 − 12 − 12: two anagram hints were paid for.
		Assert.Equal (76, GlobalVariables.coins);
	}

	/// <summary>
	/// Where a UI element of the screen-sized canvas shows over that point of the world (over a
	/// scene part, itself a UI element, in scene-parts mode).
	/// </summary>
	static Vector2 CanvasPosition (Vector3 world) {
		// In scene-parts mode the world position is already a screen point. Subtracting half the
		// screen size measures from the canvas centre; for example, on a 1920×1080 screen, (960,
		// 540) becomes (0, 0).
		Vector3 screen = Gameplay.gameMode == (int)Modes.sceneParts ? world : Camera.main.WorldToScreenPoint (world);
		return new Vector2 (screen.x - Screen.width / 2f, screen.y - Screen.height / 2f);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void HintWithoutCoinsOpensTheShopOrTheVideoOfferWithPlayPaused (bool hasInapps) {
		EnterLevel (0, 1);
		// 24 is below the 25-coin hint cost, so nothing is taken and play pauses behind the shop
		// or the video offer.
		GlobalVariables.coins = 24;
		GlobalVariables.hasInapps = hasInapps;
		Run ("click GameplayManager.HintButtonPressed");
		Assert.Equal (24, GlobalVariables.coins);
		Assert.True (GameplayManager.gamePaused);
		Assert.Equal (hasInapps, Level.shopPopup.activeSelf);
		Assert.Equal (!hasInapps, Level.watchVideoPanel.activeSelf);
		Assert.NotEqual ("HintActive", State (Level.hintHolder));
		Run ("tap " + Offered ());
		Assert.Equal (0, Gameplay.score);
	}

	[Fact]
	public void ScrollWheelZoomsInAndBackOutAndAHintZoomsOutFirst () {
		EnterLevel (0, 1);
		float size = Camera.main.orthographicSize;
		Run ("scroll 1");
		Assert.True (Gameplay.isZooming);
		Wait (1f);
		Assert.True (Gameplay.isZoomedIn && !Gameplay.isZooming);
		Assert.True (Camera.main.orthographicSize < size);
		Run ("scroll -1");
		Wait (1f);
		Assert.False (Gameplay.isZoomedIn || Gameplay.isZooming);
		Assert.Equal (size, Camera.main.orthographicSize);
		Assert.Equal (new Vector3 (0f, 0f, -10f), Camera.main.transform.position);

		Run ("scroll 1");
		Wait (1f);
		Run ("click GameplayManager.HintButtonPressed");
		// The hint waits for the zoom-out: nothing is paid until the camera is back to its full
		// size a second later.
		Assert.Equal (100, GlobalVariables.coins);
		Wait (1f);
		Assert.Equal (size, Camera.main.orthographicSize);
		Assert.Equal (75, GlobalVariables.coins);
		Assert.Equal ("HintActive", State (Level.hintHolder));
		Assert.Equal (CanvasPosition (Gameplay.hintedGameObject.transform.Find ("AnimationHolder/Pivot").position), Level.hintHolder.GetComponent<RectTransform> ().anchoredPosition);
	}

	[Fact]
	public void LevelsEndSavesTheProgressAndContinueGoesBackToPlayTheUnlock () {
		// 9 stars elsewhere: the next star unlocks the second world (10).
		GlobalVariables.levelStars[0][2] = 5;
		GlobalVariables.levelStars[0][3] = 4;
		EnterLevel (0, 1);
		FindAll ();
		// The score then fills the saved data that follows.
		Assert.Equal (1800, Gameplay.score);
		Wait (1.2f);
		Assert.True (Level.levelFinishedPanel.activeSelf);
		Assert.Equal ("1800", Level.gameOverScoreText.text);
		Assert.Equal (111, PlayerPrefs.GetInt ("Coins"));
		// Each level's entry is "points,stars", with entries separated by '#'. Level 1 now reads
		// 1800 points and 5 stars.
		Assert.Equal ("0,0#1800,5#0,5#0,4", PlayerPrefs.GetString ("StarsPoints_World0"));
		Assert.Equal ("0,4,0,0", PlayerPrefs.GetString ("Difficulties_World0"));
		Assert.Equal ("0,0#0,-1#0,-1#0,-1", PlayerPrefs.GetString ("StarsPoints_World1"));
		Assert.Equal ("1_1#0", GlobalVariables.worldLevelUnlock);

		Run ("click GameplayManager.ContinueButtonPressed");
		Wait (1.2f);
		Assert.Equal ("LevelSelect", EngineHost.ActiveSceneName);
		Wait (5f);
		// After continuing, the level-select screen plays the unlock animations, clears
		// worldLevelUnlock and keeps the coins.
		Assert.Equal ("WorldLockedUnlocked", GameObject.Find ("World2").GetComponent<Animator> ().CurrentState);
		Assert.Equal ("LevelLockedUnlocked", GameHost.FindObject ("World2ScrollRect").transform.Find ("ScrollObjectHolder/Level1").GetComponent<Animator> ().CurrentState);
		Assert.Equal (string.Empty, GlobalVariables.worldLevelUnlock);
		Assert.Equal (111, GlobalVariables.coins);
	}

	/// <summary>
	/// One find (100 points) on a level with saved points and stars, then the level's end.
	/// </summary>
	[Theory]
	[InlineData (0, 1, 1150, 1, 0, 4, 4, "0_0#2")]
	[InlineData (0, 1, 1250, 2, 1, 3, 3, "0_0#2")]
	[InlineData (0, 1, 0, 2, 0, 2, 2, "")]
	[InlineData (0, 0, 0, 0, 0, 5, 4, "0_0#1")]
	[InlineData (2, 2, 5000, 0, 0, 5, 2, "2_0#3")]
	public void StarsDifficultyAndUnlockFollowTheRules (int world, int level, int points, int stars, int difficulty, int newStars, int newDifficulty, string unlock) {
		// The points, stars and difficulty tables, along with the saved difficulty string, are set
		// before entering, so the level starts from these values.
		GlobalVariables.levelPoints[world][level] = points;
		GlobalVariables.levelStars[world][level] = stars;
		GlobalVariables.levelStarsDifficulty[world][level] = difficulty;
		PlayerPrefs.SetString ("Difficulties_World" + world, string.Join (",", GlobalVariables.levelStarsDifficulty[world]));
		EnterLevel (world, level);
		bool hiddenObjects = Gameplay.currentHiddenObjects.Count > 0;
		// A level holds 6 + 2 × difficulty objects. For example, difficulty 1 gives 8, and story
		// levels give none.
		Assert.Equal (hiddenObjects ? 6 + 2 * difficulty : 0, Gameplay.currentHiddenObjects.Count + Gameplay.remainingHiddenObjectsList.Count);
		if (hiddenObjects) {
			Run ("tap " + Offered ());
		}
		Run ("click GameplayManager.GameOver");
		int score = hiddenObjects ? 100 : 0;
		// One find adds 100 to the saved points. For example, the first row saves "1250,4".
		Assert.Equal (points + score + "," + newStars, PlayerPrefs.GetString ("StarsPoints_World" + world).Split ('#')[level]);
		Assert.Equal (newDifficulty.ToString (), PlayerPrefs.GetString ("Difficulties_World" + world).Split (',')[level]);
		Assert.Equal (unlock, GlobalVariables.worldLevelUnlock);
		// FirstStoryCompleted is saved only when the ended level is a story level.
		Assert.Equal (GlobalVariables.levelTypes[world][level] == (int)Modes.storyMode, PlayerPrefs.GetInt ("FirstStoryCompleted") == 1);
	}

	static bool Playing (string name) {
		return GameHost.FindObject (name).GetComponent<AudioSource> ().isPlaying;
	}

	[Fact]
	public void SoundAndMusicSwitchesAreSavedAndAmbientAndIdleSoundsFollowTheMusic () {
		EnterLevel (0, 1);
		Assert.True (Playing ("GameplayMusic") && Playing ("Birds") && Playing ("Wind"));
		Run ("click GameplayManager.MusicOnOff");
		Assert.False (Playing ("GameplayMusic") || Playing ("Birds") || Playing ("Wind"));
		Assert.True (Level.musicOffIcon.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("MusicOn"));
		// With the music off, the ambient and idle sounds stay silent even over 25 s of play.
		Wait (25f);
		Assert.All (Gameplay.ambientAndIdleSounds, sound => Assert.False (sound.isPlaying));

		Run ("click GameplayManager.SoundOnOff");
		Assert.True (Level.soundOffIcon.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("SoundOn"));
		Run ("tap 960 1000");
		// With the sound off, a miss plays no "Wrong" sound.
		Assert.False (Playing ("Wrong"));

		// Saved: the next launch's level starts silent, until the switches are turned back on.
		Relaunch ();
		EnterLevel (0, 1);
		Assert.False (Playing ("GameplayMusic") || Playing ("Birds"));
		Assert.True (Level.musicOffIcon.activeSelf && Level.soundOffIcon.activeSelf);
		Run ("click GameplayManager.MusicOnOff");
		Run ("click GameplayManager.SoundOnOff");
		Assert.All (Gameplay.ambientAndIdleSounds, sound => Assert.True (sound.isPlaying));
		Assert.True (Playing ("GameplayMusic"));
		Assert.Equal (1, PlayerPrefs.GetInt ("MusicOn"));
		Assert.Equal (1, PlayerPrefs.GetInt ("SoundOn"));
		Run ("tap 960 1000");
		Assert.True (Playing ("Wrong"));
	}

	[Fact]
	public void WatchVideoAndInAppGrantNothingHereAndCheatKeysAndAspectRatioWork () {
		EnterLevel (0, 1);
		StringWriter log = new StringWriter ();
		TextWriter console = Console.Out;
		Console.SetOut (log);
		try {
			Run ("click GameplayManager.WatchVideoForFreeHint");
			Run ("click GameplayManager.AttemptToBuyInapp coins600");
		} finally {
			Console.SetOut (console);
		}
		Assert.Contains ("rewarded video 6 asked", log.ToString ());
		Assert.Contains ("purchase of coins600 failed", log.ToString ());
		Assert.Equal (100, GlobalVariables.coins);

		Run ("key C");
		// Key C finds the first offered object at once, and with nothing left waiting, five
		// objects stay offered.
		Assert.Equal (100, Gameplay.score);
		Assert.Equal (5, Gameplay.currentHiddenObjects.Count);
		Assert.Empty (Gameplay.remainingHiddenObjectsList);
		Run ("key UpArrow");
		Run ("key UpArrow");
		Run ("key DownArrow");
		// The base value is 100 plus 10000 after two ups and a down.
		Assert.Equal (10100, GlobalVariables.basicPointsValue);
		// The ratio is reduced to 16:9 from the screen's size.
		Assert.Equal (new Vector2 (16f, 9f), GameplayManager.GetAspectRatio (Screen.width, Screen.height));
	}

	[Theory]
	[InlineData ("RateGameButton", "AlreadyRated", 7)]
	[InlineData ("RateGameStar 3", "AlreadyRated", 7)]
	[InlineData ("RateGameLater", "Rate2", 27)]
	public void RatePopupButtonsSaveTheAnswerAndPlayTheLevelAgain (string button, string key, int value) {
		Relaunch ();
		EnterLevel (0, 1);
		Run ("click GameplayManager.GameOver");
		Wait (1.2f);
		Assert.True (Level.ratePopup.activeSelf);
		GameplayManager finished = Gameplay;
		Run ("click GameplayManager." + button);
		// The answer is saved as 7 under AlreadyRated for both rating buttons, and as 27 under
		// Rate2 for "later".
		Assert.Equal (value, PlayerPrefs.GetInt (key));
		Assert.False (Level.ratePopup.activeSelf);
		Assert.Equal (button != "RateGameLater", EngineHost.OpenedUrls.Contains ("https://store.example/app"));
		// Picking a star lights that many star images, so star 3 lights three.
		Assert.Equal (button.StartsWith ("RateGameStar") ? 3 : 0, Level.rateStarImagesFrom1to5.Count (star => star.color == Color.white));
		Wait (2.5f);
		Assert.Equal ("Level", EngineHost.ActiveSceneName);
		// The level reloads: the old manager is destroyed, and a new one starts play with score 0
		// after the countdown.
		Assert.True (finished == null);
		Wait (3f);
		Assert.True (GameplayManager.gameStarted);
		Assert.Equal (0, Gameplay.score);
	}

	[Theory]
	[InlineData (false, "", false)]
	[InlineData (true, "", true)]
	[InlineData (true, "AlreadyRated", false)]
	[InlineData (true, "Rate2", false)]
	public void RatePopupShowsAtTheLevelsEndFromTheSecondLaunchUntilAnswered (bool secondLaunch, string answered, bool shown) {
		if (secondLaunch) {
			Relaunch ();
		}
		if (answered != string.Empty) {
			PlayerPrefs.SetInt (answered, answered == "Rate2" ? 27 : 7);
		}
		EnterLevel (0, 1);
		Run ("click GameplayManager.GameOver");
		Wait (1.2f);
		Assert.True (Level.levelFinishedPanel.activeSelf);
		// The popup shows only from the second launch on, and only while neither AlreadyRated nor
		// Rate2 is saved.
		Assert.Equal (shown, Level.ratePopup.activeSelf);
	}
}
