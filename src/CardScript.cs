using UnityEngine;
using System.Collections;

/// <summary>
/// One card of the memory game. Child 0 holds the faces: child 0 the back, child 2 the front with
/// the picture. A press turns the card while play runs; at most two cards are up at a time.
/// </summary>
public class CardScript : MonoBehaviour {

	public int index;
	public Sprite image;
	public bool done;
	public float turnBackDelay = 1f;

	void OnMouseDown () {
		if (!GameplayManager.gameStarted || GameplayManager.gamePaused || MemoryGameManager.gamePaused || done
			|| MemoryGameManager.clickedCards.Count >= 2 || MemoryGameManager.clickedCards.Contains (this)) {
			return;
		}
		ShowFace (true);
		MemoryGameManager.clickedCards.Add (this);
		if (MemoryGameManager.clickedCards.Count < 2) {
			SoundManager.Instance.Play_ButtonClick ();
			return;
		}
		CardScript first = MemoryGameManager.clickedCards[0];
		if (first.index == index) {
			// A pair stays up.
			first.done = true;
			done = true;
			MemoryGameManager.clickedCards.Clear ();
			if (MemoryGameManager.memoryGameManager.hintCards.Contains (this)) {
				MemoryGameManager.memoryGameManager.hintCards.Clear ();
			}
			MemoryGameManager.hits++;
			MemoryGameManager.memoryGameManager.numberOfHitsTextHolder.text = MemoryGameManager.hits.ToString () + " / " + MemoryGameManager.memoryGameManager.numberOfPairs.ToString ();
			SoundManager.Instance.Play_CorrectClick ();
			if (MemoryGameManager.hits == MemoryGameManager.memoryGameManager.numberOfPairs) {
				MemoryGameManager.memoryGameManager.FinishedGame ();
			}
		} else {
			SoundManager.Instance.Play_Wrong ();
			StartCoroutine (TurnBack (first));
		}
	}

	IEnumerator TurnBack (CardScript first) {
		yield return new WaitForSeconds (turnBackDelay);
		first.ShowFace (false);
		ShowFace (false);
		MemoryGameManager.clickedCards.Clear ();
	}

	void ShowFace (bool front) {
		transform.GetChild (0).GetChild (0).gameObject.SetActive (!front);
		transform.GetChild (0).GetChild (2).gameObject.SetActive (front);
	}
}
