/*
 * Builds the "Level" scene in one pass: cameras, the scene holder with the hidden objects and
 * ambient sounds, then a centred canvas whose LevelControler is wired field by field to freshly
 * made placeholders, pools, menus and prefabs, and last the card game and the GameplayManager,
 * which is handed references to objects built earlier. Fields are assigned explicitly before
 * FillFields runs, because FillFields only fills the public fields that are still empty. Each
 * helper returns the root it built, so Build can store it straight into a controller field.
 * Positions are computed from loop indexes, so the layouts stay centred on the origin.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

/// <summary>
/// The host's builder of the "Level" scene: every level type's objects, as blank placeholders; the
/// gameplay manager's Start keeps those of GlobalVariables.gameMode and removes the rest.
/// </summary>
public static class LevelScene {

	/// <summary>
	/// Twenty-eight names, and their order matters: BuildHiddenObject derives each object's column,
	/// row, sprite size, silhouette flag and sounds from its index in this array.
	/// </summary>
	public static readonly string[] HiddenObjectNames = { "Apple", "Book", "Candle", "Clock", "Compass", "Crown", "Feather", "Globe", "Hammer", "Kettle",
		"Key", "Lamp", "Lantern", "Mirror", "Mushroom", "Pipe", "Ring", "Scissors", "Shell", "Umbrella", "Anchor", "Bell", "Bottle", "Brush", "Cup", "Dice", "Fan", "Flower" };

	public static void Build () {
		Scenes.BuildEventSystem ();
		GameObject mainCamera = Obj ("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.transform.position = new Vector3 (0, 0, -10);
		mainCamera.AddComponent<Camera> ().orthographic = true;
		mainCamera.AddComponent<Animator> ();
		mainCamera.AddComponent<CameraZoom> ();
		GameObject differenceCamera = Obj ("FindTheDifferenceCamera");
		differenceCamera.transform.position = new Vector3 (0, 0, -10);
		Camera secondCamera = differenceCamera.AddComponent<Camera> ();
		secondCamera.orthographic = true;
		// The viewport rect starts halfway across and is half the screen wide, so this camera
		// draws only on the right half.
		secondCamera.rect = new Rect (0.5f, 0f, 0.5f, 1f);
		GameObject renderCamera = Obj ("TextureRenderCamera");
		// This camera draws into a 1080 by 1080 texture with a 24-bit depth buffer instead of onto
		// the screen.
		renderCamera.AddComponent<Camera> ().targetTexture = new RenderTexture (1080, 1080, 24);

		GameObject sceneHolder = Obj ("SceneHolder");
		Obj ("BackgroundHolder", sceneHolder).AddComponent<SpriteRenderer> ().sprite = BlankSprite ("Background", 1920, 1080);
		GameObject objectsHolder = Obj ("ObjectsHolder", sceneHolder);
		for (int i = 0; i < HiddenObjectNames.Length; i++) {
			BuildHiddenObject (HiddenObjectNames[i], i, objectsHolder);
		}
		GameObject ambientSounds = Obj ("AmbientSoundsHolder");
		Sound ("Birds", ambientSounds, true);
		Sound ("Wind", ambientSounds, true);
		GameObject flashLightHolder = Obj ("FlashLightHolder");
		Obj ("FlashLight", flashLightHolder).AddComponent<FlashLightControler> ();

		// The canvas sits under its own ScenePrefab root and is placed at the screen's centre.
		GameObject canvas = Obj ("Canvas", Obj ("ScenePrefab"));
		canvas.transform.position = new Vector3 (Screen.width / 2f, Screen.height / 2f, 0f);
		LevelControler controler = Obj ("LevelControler", canvas).AddComponent<LevelControler> ();
		GameObject gameplayPanel = Obj ("GameplayPanel", canvas);
		Obj ("ScenePartsHolder", gameplayPanel);
		Obj ("PauseButton", gameplayPanel).AddComponent<Button> ();
		controler.hiddenObjectsHolderInterface = Obj ("HiddenObjectsHolderInterface", gameplayPanel).transform;
		controler.hintButtonAnimator = Obj ("HintButtonAnimator", gameplayPanel).AddComponent<Animator> ();
		GameObject hintButton = Obj ("HintButton", controler.hintButtonAnimator.gameObject);
		controler.hintButton = hintButton.AddComponent<Button> ();
		controler.hintButtonIcon = ImageObj ("HintButtonIcon", hintButton);
		controler.mosaicGameHintIcon = BlankSprite ("MosaicGameHintIcon");
		controler.bonusProgressHolder = Obj ("BonusProgressHolder", gameplayPanel);
		controler.bonusPointsTimeBar = ImageObj ("BonusPointsTimeBar", controler.bonusProgressHolder);
		controler.timerHolder = Obj ("TimerHolder", gameplayPanel);
		// The timer component sits on the timer holder itself, so timerHolder and
		// timeAttackTimerHolder name the same object.
		TimeAttackTimer timer = controler.timeAttackTimerHolder = controler.timerHolder.AddComponent<TimeAttackTimer> ();
		timer.timerText = TextObj ("TimerText", controler.timerHolder);
		controler.findTheDifferenceFrameHolder = Obj ("FindTheDifferenceFrameHolder", gameplayPanel);
		controler.memoryGameInterfaceHolder = Obj ("MemoryGameInterfaceHolder", gameplayPanel);
		controler.hintHolder = HintMarkers ("HintHolder", gameplayPanel);
		controler.findTheDifferenceHintHolder = HintMarkers ("FindTheDifferenceHintHolder", gameplayPanel);
		// Five miss effects, five hit effects and ten difference markers; only the hit effects get
		// the XText and PointsNumberText labels.
		controler.missGraphicsPool = Pool ("Miss", 5, gameplayPanel, false);
		controler.hitGraphicsPool = Pool ("Hit", 5, gameplayPanel, true);
		controler.findTheDifferencePool = Pool ("Difference", 10, gameplayPanel, false);
		controler.plusCoinsHolder = CoinsEffect ("PlusCoinsHolder", gameplayPanel);
		controler.minusCoinsHolder = CoinsEffect ("MinusCoinsHolder", gameplayPanel);

		MenuManager menuManager = controler.menuManager = Obj ("MenuManager", canvas).AddComponent<MenuManager> ();
		GameObject pausePanel = controler.pausePanel = Obj ("PausePanel", menuManager.gameObject, false);
		controler.pauseButtonsHolder = Obj ("PauseButtonsHolder", pausePanel);
		controler.continueButtonHolder = Obj ("ContinueButtonHolder", pausePanel);
		Obj ("PauseNativeAdHolder", pausePanel).AddComponent<FacebookNativeAd> ();
		controler.pauseCounterText = TextObj ("PauseCounterText", pausePanel);
		controler.pauseCounterText.gameObject.AddComponent<Animator> ();
		GameObject videoUnavailable = Obj ("VideoUnavailablePopup", menuManager.gameObject, false);
		controler.shopPopup = Obj ("ShopPopup", menuManager.gameObject, false);
		controler.watchVideoPanel = Obj ("WatchVideoPanel", menuManager.gameObject, false);
		controler.levelFinishedPanel = Obj ("LevelFinishedPanel", menuManager.gameObject, false);
		controler.ratePopup = Obj ("RatePopup", menuManager.gameObject, false);
		controler.downloadingPopup = Obj ("DownloadingPopup", menuManager.gameObject, false);
		controler.loadingHolder = Animated ("LoadingHolder", canvas, false);
		controler.soundOffIcon = Obj ("SoundOffIcon", gameplayPanel, false);
		controler.musicOffIcon = Obj ("MusicOffIcon", gameplayPanel, false);
		// Set before FillFields, which would otherwise fill these with blank objects.
		GameObject storyCanvas = controler.storyCanvas = Obj ("StoryCanvas");
		TextObj ("StoryText", storyCanvas, "Story");
		Obj ("StoryContinueButton", storyCanvas).AddComponent<Button> ();
		// The mosaic and the two prefabs are also assigned before FillFields, so FillFields leaves
		// these fields alone.
		controler.mosaicGamePanelHolder = BuildMosaic ();
		controler.hiddenObjectInterfacePrefab = BuildHiddenObjectRowPrefab ();
		controler.scenePartPrefab = BuildScenePartPrefab ();
		// Each field goes under the parent of the first prefix it starts with, and otherwise under
		// gameplayPanel. For example, fields starting with "gameOver" or "levelFinished" both land
		// on levelFinishedPanel, and "shop" and "removeAds" fields both land on the shop popup.
		FillFields (controler, gameplayPanel, ("pause", pausePanel), ("findTheDifference", controler.findTheDifferenceFrameHolder),
			("gameOver", controler.levelFinishedPanel), ("levelFinished", controler.levelFinishedPanel), ("videoAvailable", controler.watchVideoPanel),
			("videoUnavailable", videoUnavailable), ("shop", controler.shopPopup), ("removeAds", controler.shopPopup), ("rate", controler.ratePopup),
			("downloading", controler.downloadingPopup), ("readyText", gameplayPanel), ("goText", gameplayPanel));
		// The rate stars show unlit until the player picks one.
		foreach (Image star in controler.rateStarImagesFrom1to5) {
			// Star images that FillFields creates for this field go under the rate popup, because
			// the field's name starts with "rate".
			star.color = Color.gray;
		}

		// Built after FillFields; it adds its hit counter under memoryGameInterfaceHolder, which
		// was assigned earlier in Build.
		GameObject cardGamePanel = BuildCardGame (controler.memoryGameInterfaceHolder);

		// The GameplayManager is made last, once every object it is handed exists.
		GameplayManager gameplayManager = Obj ("GameplayManager").AddComponent<GameplayManager> ();
		gameplayManager.menuManager = menuManager;
		gameplayManager.tutorialPrefab = BuildTutorialPrefab ();
		gameplayManager.flashLightHolder = flashLightHolder;
		gameplayManager.findTheDifferenceCamera = differenceCamera;
		gameplayManager.cardGamePanelHolder = cardGamePanel;
		gameplayManager.textureRenderCamera = renderCamera;
	}

	/// <summary>
	/// Twenty-eight hidden objects in four columns of seven, fourteen on each side of the middle, so
	/// that find the difference, whose camera may move up to a quarter of the screen to a side, sees
	/// the fourteen objects of its highest difficulty: sprites on all, silhouettes on most, idle
	/// sounds on a few and click sounds on a few others.
	/// </summary>
	static void BuildHiddenObject (string name, int index, GameObject holder) {
		// Created inactive and activated only after all its components and children are added, so
		// Unity runs their Awake with the whole subtree already in place.
		GameObject hiddenObject = Obj (name, holder, false);
		float[] columns = { -3.6f, -1.2f, 1.2f, 3.6f };
		// The column is index % 4 and the row is index / 4, with rows 1.35 apart starting at 4.05.
		// Index 13 gives column -1.2 and row 3, so y = 4.05 - 4.05 = 0; index 27 gives (3.6,
		// -4.05).
		hiddenObject.transform.localPosition = new Vector3 (columns[index % 4], 4.05f - 1.35f * (index / 4), 0f);
		ObjectProperties properties = hiddenObject.AddComponent<ObjectProperties> ();
		properties.objectName = name;
		properties.translation = name;
		// Width runs from 40 to 70 and height from 40 to 60; index 5, for example, gets 50 by 60.
		properties.objectSprite = BlankSprite (name, 40 + 10 * (index % 4), 40 + 10 * (index % 3));
		// Only indexes 4, 9, 14, 19 and 24 are not silhouettes, which leaves 23 silhouettes out of
		// 28.
		properties.isSilhouette = index % 5 != 4;
		properties.objectPosition = hiddenObject.transform.localPosition;
		// Indexes 1, 8, 15 and 22 (Book, Hammer, Pipe, Bottle) get an idle sound. Click sounds go
		// to 3, 10, 17 and 24, so no object gets both.
		if (index % 7 == 1) {
			properties.soundIdle = EngineHost.MakeAudioClip (name + "Idle", 0.5f);
		}
		if (index % 7 == 3) {
			properties.soundClick = EngineHost.MakeAudioClip (name + "Click", 0.5f);
		}
		GameObject animationHolder = Obj ("AnimationHolder", hiddenObject);
		animationHolder.AddComponent<Animator> ();
		GameObject sprite = Obj ("ObjectSprite", animationHolder);
		sprite.AddComponent<SpriteRenderer> ().sprite = properties.objectSprite;
		// The sprite's collider is a unit square and starts disabled.
		sprite.AddComponent<BoxCollider2D> ().size = new Vector2 (1f, 1f);
		sprite.GetComponent<BoxCollider2D> ().enabled = false;
		Obj ("Pivot", animationHolder);
		// Sound gives the AudioHolder a default half-second clip, which the idle clip replaces
		// when the object has one.
		AudioSource audioHolder = Sound ("AudioHolder", animationHolder);
		if (properties.soundIdle != null) {
			audioHolder.clip = properties.soundIdle;
		}
		// The AnimationHolder's children are built in a fixed order (ObjectSprite, Pivot,
		// AudioHolder, ParticlesHolder), since the scripts look them up by name and child order.
		Obj ("ParticlesHolder", animationHolder).AddComponent<ParticleSystem> ();
		hiddenObject.SetActive (true);
	}

	static GameObject HintMarkers (string name, GameObject parent) {
		GameObject holder = Obj (name, parent);
		// Places the hint markers 2200 units to the left in their parent's anchored space.
		holder.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-2200f, 0f);
		// The markers animate themselves: the hint code plays child 0's Animator.
		Obj ("HintArrow", holder).AddComponent<Animator> ();
		// The circle starts inactive, while the arrow starts active.
		Obj ("HintCircle", holder, false).AddComponent<Animator> ();
		return holder;
	}

	/// <summary>
	/// Builds effects named name1 to nameN, each with an animated child and an EffectEnd that hides
	/// it again after its duration. All start inactive, and the array holds them in order 1 to N.
	/// </summary>
	static GameObject[] Pool (string name, int count, GameObject parent, bool withTexts) {
		GameObject pool = Obj (name + "GraphicsPool", parent);
		return Enumerable.Range (1, count).Select (i => {
			GameObject effect = Animated (name + i, pool);
			effect.AddComponent<EffectEnd> ();
			if (withTexts) {
				ObjectHitHolderInterface texts = effect.AddComponent<ObjectHitHolderInterface> ();
				texts.xText = TextObj ("XText", effect);
				texts.pointsNumberText = TextObj ("PointsNumberText", effect);
			}
			effect.SetActive (false);
			return effect;
		}).ToArray ();
	}

	static GameObject CoinsEffect (string name, GameObject parent) {
		GameObject effect = Animated (name, parent);
		// The label's name comes from the holder's name; "PlusCoinsHolder" gives "PlusCoinsText".
		effect.AddComponent<PlusMinusHolderInterface> ().plusMinusText = TextObj (name.Replace ("Holder", "Text"), effect);
		effect.SetActive (false);
		return effect;
	}

	/// <summary>
	/// Nine pieces, each a button with its number; MosaicGameManager sits on the panel, whose parent
	/// goes in the other level types.
	/// </summary>
	static GameObject BuildMosaic () {
		// The panel stays inactive under its "MosaicGame" root until the pieces and the
		// MosaicGameManager are added.
		GameObject panel = Obj ("MosaicGamePanel", Obj ("MosaicGame"), false);
		for (int i = 0; i < 9; i++) {
			GameObject piece = Obj ("Piece" + (i + 1), panel);
			// The pieces are laid out row by row from the top left, 200 units apart: piece 1 (i =
			// 0) at (-200, 200), piece 5 at (0, 0), piece 9 at (200, -200).
			piece.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ((i % 3 - 1) * 200f, (1 - i / 3) * 200f);
			piece.AddComponent<Image> ().sprite = BlankSprite ("MosaicPiece" + (i + 1));
			piece.AddComponent<Button> ();
			TextObj ("PieceNumber", piece, (i + 1).ToString ());
		}
		panel.AddComponent<MosaicGameManager> ();
		panel.SetActive (true);
		return panel;
	}

	static GameObject BuildHiddenObjectRowPrefab () {
		GameObject row = EngineHost.MakePrefab ("HiddenObjectRow");
		row.AddComponent<Animator> ();
		HiddenObjectInterface rowInterface = row.AddComponent<HiddenObjectInterface> ();
		rowInterface.imagesGameplayHolder = Obj ("ImagesGameplayHolder", row);
		rowInterface.hiddenObjectImage = ImageObj ("HiddenObjectImage", rowInterface.imagesGameplayHolder);
		rowInterface.hiddenObjectText = TextObj ("TextsGameplayHolder", row);
		// A single text object serves as both the row's label and its texts holder.
		rowInterface.textsGameplayHolder = rowInterface.hiddenObjectText.gameObject;
		return row;
	}

	static GameObject BuildScenePartPrefab () {
		GameObject part = EngineHost.MakePrefab ("ScenePart");
		GameObject animationHolder = Obj ("AnimationHolder", part);
		animationHolder.AddComponent<Animator> ();
		GameObject image = Obj ("ScenePartImage", animationHolder);
		image.AddComponent<RawImage> ();
		// The collider is sized in the image's UI units and starts disabled, like the hidden
		// objects' colliders.
		image.AddComponent<BoxCollider2D> ().size = new Vector2 (462f, 83f);
		image.GetComponent<BoxCollider2D> ().enabled = false;
		Obj ("Pivot", animationHolder);
		Sound ("AudioHolder", animationHolder);
		Obj ("ParticlesHolder", animationHolder).AddComponent<ParticleSystem> ();
		return part;
	}

	static GameObject BuildTutorialPrefab () {
		GameObject tutorial = EngineHost.MakePrefab ("Tutorial");
		tutorial.AddComponent<TutorialManager> ();
		TextObj ("TutorialText", tutorial, "Tutorial");
		Obj ("TutorialCloseButton", tutorial).AddComponent<Button> ();
		tutorial.SetActive (false);
		return tutorial;
	}

	/// <summary>
	/// Thirty cards in six columns of five (the hard layout), with the easy (10 places) and medium
	/// (16 places) layouts as prefabs.
	/// </summary>
	static GameObject BuildCardGame (GameObject interfaceHolder) {
		// The panel is a root object, inactive until its cards and layouts are set up.
		GameObject panel = Obj ("CardGamePanel", (Transform)null, false);
		MemoryGameManager memory = panel.AddComponent<MemoryGameManager> ();
		memory.cards = new List<CardScript> ();
		for (int i = 0; i < 30; i++) {
			// Names are zero-padded (Card01 to Card30), so sorting them by name keeps the numeric
			// order.
			GameObject card = Obj ("Card" + (i + 1).ToString ("00"), panel);
			// Six columns 2 apart and five rows 1.8 apart: Card01 at (-5, 3.6), Card30 at (5,
			// -3.6).
			card.transform.position = new Vector3 (-5f + 2f * (i % 6), 3.6f - 1.8f * (i / 6), 0f);
			card.AddComponent<BoxCollider2D> ().size = new Vector2 (1.6f, 1.6f);
			GameObject faces = Obj ("CardAnimationHolder", card);
			faces.AddComponent<Animator> ();
			Obj ("Back", faces).AddComponent<SpriteRenderer> ().sprite = BlankSprite ("CardBack");
			Obj ("Frame", faces).AddComponent<SpriteRenderer> ().sprite = BlankSprite ("CardFrame");
			// Child order is Back, Frame, Front. GameHost.Show reads child 2 of the animation
			// holder as the face-up check; the Front image gets no sprite here.
			Obj ("Image", Obj ("Front", faces, false)).AddComponent<SpriteRenderer> ();
			memory.cards.Add (card.AddComponent<CardScript> ());
		}
		// One layout prefab for each of the easy and medium difficulties; both sprite lists start
		// empty.
		memory.easyConfigs = new[] { CardLayout ("EasyConfig", 5, 2) };
		memory.mediumConfigs = new[] { CardLayout ("MediumConfig", 4, 4) };
		memory.listOfAllSprites = new List<Sprite> ();
		memory.selectedSprites = new List<Sprite> ();
		memory.numberOfHitsTextHolder = TextObj ("NumberOfHitsText", interfaceHolder);
		panel.SetActive (true);
		return panel;
	}

	static GameObject CardLayout (string name, int columns, int rows) {
		GameObject layout = EngineHost.MakePrefab (name);
		for (int i = 0; i < columns * rows; i++) {
			// Places sit 2.2 apart across and 2 apart down, centred on the prefab. With 5 columns
			// and 2 rows, Place1 is at (-4.4, 1) and Place10 at (4.4, -1).
			Obj ("Place" + (i + 1), layout).transform.localPosition = new Vector3 ((i % columns - (columns - 1) / 2f) * 2.2f, ((rows - 1) / 2f - i / columns) * 2f, 0f);
		}
		return layout;
	}
}
