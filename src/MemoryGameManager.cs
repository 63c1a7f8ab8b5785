using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the card-matching mode: picks pictures, deals pairs to cards, lays them out by difficulty
/// and gives hints.
/// </summary>
public class MemoryGameManager : MonoBehaviour {

	public List<CardScript> cards;

	public List<Sprite> listOfAllSprites;
	public List<Sprite> selectedSprites;

	/// <summary>
	/// Static and shared across scene loads, so Awake clears it for each new game.
	/// </summary>
	public static List<CardScript> clickedCards = new List<CardScript>();

	public static int hits;
	public int numberOfPairs;

	public static bool gamePaused;
	public int difficulty;

	public Transform configHolder;

	public GameObject [] easyConfigs;
	public GameObject [] mediumConfigs;
	public GameObject configObject;


	//config for hard mode difficulty
	int[] config1;
	int[] config2;
	int[] config3;

	public Text numberOfHitsTextHolder;

	//tutorial variable
	public List<CardScript> hintCards;

	public static MemoryGameManager memoryGameManager;

	public List<int> randomizedIndices = new List<int>();


	public void SelectSpritesForGame() {//select sprites that will be used in the puzzles
		// The hidden-object pictures are gathered before their holder is destroyed below;
		// reversing the order leaves nothing to gather.
		foreach (Transform child in GameplayManager.gameplayManager.hiddenObjectsHolder.transform) {
			if (child.GetComponent<ObjectProperties> () != null && child.GetComponent<ObjectProperties> ().objectSprite != null) {
				listOfAllSprites.Add (child.GetComponent<ObjectProperties> ().objectSprite);
			}
		}

		//delete BG and hidden object holder
		Destroy (GameplayManager.gameplayManager.hiddenObjectsHolder);
		Destroy (GameObject.Find ("SceneHolder/BackgroundHolder"));

	
		//set difficulty number of pairs and pattern from the config file
		int r;
		// Easy and medium lay cards out from a random prefab config; hard keeps the scene layout
		// and only drops cards, so it sets no configObject.
		switch (difficulty) {
		case 0:
			r = Random.Range (0, easyConfigs.Length);
			configObject = Instantiate (easyConfigs [r], Vector2.zero, easyConfigs [r].transform.rotation);
			configObject.transform.position = Vector3.zero;
			configObject.transform.localScale = Vector3.one;
			numberOfPairs = 5;
			break;
		case 1:
			r = Random.Range (0, mediumConfigs.Length);
			configObject = Instantiate (mediumConfigs [r], Vector2.zero, mediumConfigs [r].transform.rotation);
			configObject.transform.position = Vector3.zero;
			configObject.transform.localScale = Vector3.one;
			numberOfPairs = 8;
			break;
		case 2:
			numberOfPairs = 12;
			break;
		default:
			break;
		}

	
		numberOfHitsTextHolder.text = "0 / " + numberOfPairs.ToString ();

		//select X number of images from all sprites
		while (selectedSprites.Count < numberOfPairs) {
			r = Random.Range (0, listOfAllSprites.Count);
			selectedSprites.Add (listOfAllSprites [r]);
			// Remove takes the first equal entry, so identical sprites in the list still leave one
			// each time.
			listOfAllSprites.Remove (listOfAllSprites [r]);
		}
	}

	public void PauseGame() {
		gamePaused = GameplayManager.gameStarted;
	}

	public void UnpauseGame() {
		gamePaused = false;
	}

	void RandomizeIndices() {//randomize pair indices in order to set the cards in random number to the game
		List<int> pairList = new List<int>();
		for (int i = 0; i < numberOfPairs; i++) {
			//add a pair of indices
			pairList.Add (i);
			pairList.Add (i);
		}

		// Each index is present twice, giving numberOfPairs * 2 entries; for easy, 5 pairs shuffle
		// into 10.
		while (randomizedIndices.Count < numberOfPairs * 2) {
			int r = Random.Range (0, pairList.Count);
			randomizedIndices.Add (pairList [r]);
			pairList.Remove (pairList[r]);
		}
	}

	public void SetSpritesAndIndicesToCards () {

		int count = cards.Count;
		switch (difficulty) {
		// Cards beyond the first 10 are removed at random, leaving one card per shuffled index.
		case 0://easy difficulty, remove 20 of 30 cards
			for (int i = 10; i < count; i++) {
				int r = Random.Range (0, cards.Count);
				GameObject toDestroy = cards[r].gameObject;
				cards.RemoveAt (r);
				Destroy (toDestroy);
			}
			//set indexes and sprites from randomized indices list
			for (int i = 0; i < randomizedIndices.Count; i++) {
				if (cards [i].gameObject.activeInHierarchy) {
					cards[i].index = randomizedIndices [i];
					cards [i].image = selectedSprites [randomizedIndices [i]];

					cards [i].transform.GetChild (0).GetChild (2).GetChild (0).GetComponent <SpriteRenderer> ().sprite 
					= selectedSprites [randomizedIndices [i]];

					//set config position and scale
					cards [i].transform.localScale = configObject.transform.GetChild (i).transform.localScale;
					cards [i].transform.position = configObject.transform.GetChild (i).transform.position;
				}
			}

			break;
		case 1://medium difficulty, remove 14 of 30 cards
			for (int i = 16; i < count; i++) {
				int r = Random.Range (0, cards.Count);
				GameObject toDestroy = cards[r].gameObject;
				cards.RemoveAt (r);
				Destroy (toDestroy);
			}

			//set indexes and sprites from randomized indices list
			for (int i = 0; i < randomizedIndices.Count; i++) {
				if (cards [i].gameObject.activeInHierarchy) {
					cards[i].index = randomizedIndices [i];
					cards [i].image = selectedSprites [randomizedIndices [i]];

					cards [i].transform.GetChild (0).GetChild (2).GetChild (0).GetComponent <SpriteRenderer> ().sprite 
					= selectedSprites [randomizedIndices [i]];

					//set config position and scale
					cards [i].transform.localScale = configObject.transform.GetChild (i).transform.localScale;
					cards [i].transform.position = configObject.transform.GetChild (i).transform.position;
				}
			}
			break;
		case 2://hard difficulty, remove 6 of 30 cards

			int cardsToRemove = Random.Range (0, 3);

			switch (cardsToRemove) {
			case 0:
				// Indices are removed from the last listed down, so earlier removals never shift
				// later ones; each list must be in ascending order. With 30 cards, removing 6
				// leaves 24 for 12 pairs.
				for (int i = 0; i < config1.Length; i++) {
					GameObject toDestroy = cards[config1[config1.Length - 1 - i]].gameObject;
					cards.RemoveAt (config1 [config1.Length - 1 - i]);
					Destroy (toDestroy);
				}
				break;
			case 1:
				for (int i = 0; i < config2.Length; i++) {
					GameObject toDestroy = cards[config2[config2.Length - 1 - i]].gameObject;
					cards.RemoveAt (config2 [config2.Length - 1 - i]);
					Destroy (toDestroy);
				}
				break;
			case 2:
				for (int i = 0; i < config3.Length; i++) {
					GameObject toDestroy = cards[config3[config3.Length - 1 - i]].gameObject;
					cards.RemoveAt (config3 [config3.Length - 1 - i]);
					Destroy (toDestroy);
				}
				break;
			default:
				break;
			}

			//set indexes and sprites from randomized indices list
			for (int i = 0; i < randomizedIndices.Count; i++) {
				if (cards [i].gameObject.activeInHierarchy) {
					cards[i].index = randomizedIndices [i];
					cards [i].image = selectedSprites [randomizedIndices [i]];

					cards [i].transform.GetChild (0).GetChild (2).GetChild (0).GetComponent <SpriteRenderer> ().sprite 
					= selectedSprites [randomizedIndices [i]];
				}
			}

			break;
		default:
			break;
		}
	}


	public void FinishedGame () { //win game
		//set game to be not open and started
		GameplayManager.gameStarted = false;
		// Score is pairs times basic points times 3; easy with 5 pairs and 10 basic points gives
		// 150.
		GameplayManager.gameplayManager.score = numberOfPairs * GlobalVariables.basicPointsValue * 3;

		switch (difficulty) {
		case 0:
			GameplayManager.gameplayManager.coinsCollected = 5;
			break;
		case 1:
			GameplayManager.gameplayManager.coinsCollected = 8;
			break;
		case 2:
			GameplayManager.gameplayManager.coinsCollected = 12;
			break;
		default:
			break;
		}

		GameplayManager.gameplayManager.GameOver ();
	}

	void Awake () {
		gamePaused = false;

		//set all configs in the hard mode
		config1 = new int[] { 8, 9, 14, 15, 20, 21 };
		config2 = new int[] { 2, 3, 12, 17, 26, 27 };
		config3 = new int[] { 6, 11, 12, 17, 18, 23 };

		hits = 0;

		memoryGameManager = this;

		//hint variable
		hintCards = new List<CardScript> ();
		clickedCards.Clear ();

		// Only memory mode starts the card game on its own here.
		if (GlobalVariables.gameMode == (int)Modes.memoryGame) {
			StartGame ();
		}
	}

	public void StartGame() {
		StartCoroutine ("StartGameCoroutine");
	}

	IEnumerator StartGameCoroutine () {
		// A short wait gives the rest of the scene a moment to set up before the hidden objects
		// are read.
		yield return new WaitForSeconds (0.04f);
		GameplayManager.gameplayManager.GetNumberOfHiddenObjects ();

		//set difficulty
		difficulty = int.Parse(GameplayManager.gameplayManager.difficultiesByLevels [GlobalVariables.selectedLevel]);
	
		SelectSpritesForGame ();
		RandomizeIndices ();
		SetSpritesAndIndicesToCards ();
	}

	/// <summary>
	/// With no card turned, the same saved pair is replayed on later calls; with one card turned,
	/// that card is shown and its partner is hinted.
	/// </summary>
	public void ShowHint () {
		if (clickedCards.Count == 0) {
			if (hintCards.Count == 0) {
				bool found = false;
				// Loops until an unmatched card is found; if every card is done it never exits.
				while (!found) {
					int r = Random.Range (0, cards.Count);
					if (!cards [r].done) {
						//show first pair card
						hintCards.Add (cards [r]);
						found = true;
						break;
					}
				}

				for (int i = 0; i < cards.Count; i++) {
					if (cards [i].index == hintCards [0].index && cards[i] != hintCards[0]) {//found card pair of the same index
						hintCards.Add (cards [i]);
						break;
					}
				}

				//play animation for both cards
				for (int i = 0; i < hintCards.Count; i++) {
					hintCards [i].transform.GetChild (0).GetComponent <Animator> ().Play ("CardHintedAnimation", 0, 0f);
				}
			} else { //set hint for only one pair
				for (int i = 0; i < hintCards.Count; i++) {
					hintCards [i].transform.GetChild (0).GetComponent <Animator> ().Play ("CardHintedAnimation", 0, 0f);
				}
			}
		} else if (clickedCards.Count == 1) {
			//first remove all hint cards
			hintCards.Clear ();

			hintCards.Add (clickedCards [0]);
			hintCards [0].transform.GetChild (0).GetChild (0).gameObject.SetActive (false);
			hintCards [0].transform.GetChild (0).GetChild (2).gameObject.SetActive (true);
			for (int i = 0; i < cards.Count; i++) {
				if (cards [i].index == hintCards [0].index && cards[i] != hintCards[0]) {//found card pair of the same index
					hintCards.Add (cards [i]);
					break;
				}
			}

			//play animation for one card only that player has clicked
			hintCards [1].transform.GetChild (0).GetComponent <Animator> ().Play ("CardHintedAnimation", 0, 0f);
		}
	}

}
