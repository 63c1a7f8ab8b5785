using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mosaic game, on the mosaic panel: its children are the pieces, child i belonging in slot i.
/// StartGame shuffles them; a piece's button calls PieceClicked with the piece's number (the one of
/// slot i is i + 1, as it shows), and two pieces pressed one after the other swap places.
/// </summary>
public class MosaicGameManager : MonoBehaviour {

	public static bool gameStarted;

	List<Transform> pieces = new List<Transform>();
	List<Vector2> slotPositions = new List<Vector2>();
	int[] slotOfPiece;
	int selectedPiece = -1;

	void Awake () {
		gameStarted = false;
		foreach (Transform piece in transform) {
			pieces.Add (piece);
			slotPositions.Add (piece.GetComponent<RectTransform> ().anchoredPosition);
		}
		slotOfPiece = new int[pieces.Count];
		for (int i = 0; i < pieces.Count; i++) {
			slotOfPiece[i] = i;
		}
	}

	public void StartGame () {
		do {
			for (int n = slotOfPiece.Length - 1; n > 0; n--) {
				int k = Random.Range (0, n + 1);
				int slot = slotOfPiece[k];
				slotOfPiece[k] = slotOfPiece[n];
				slotOfPiece[n] = slot;
			}
		} while (CheckIfAllElementsAreSet ());
		selectedPiece = -1;
		PlacePieces ();
		gameStarted = true;
	}

	/// <summary>
	/// Sets each piece at its slot, and orders the children by slot.
	/// </summary>
	void PlacePieces () {
		for (int slot = 0; slot < pieces.Count; slot++) {
			int piece = System.Array.IndexOf (slotOfPiece, slot);
			pieces[piece].GetComponent<RectTransform> ().anchoredPosition = slotPositions[slot];
			pieces[piece].SetAsLastSibling ();
		}
	}

	public void PieceClicked (int number) {
		int piece = number - 1;
		if (!gameStarted || !GameplayManager.gameStarted || GameplayManager.gamePaused || piece < 0 || piece >= pieces.Count) {
			return;
		}
		if (selectedPiece == -1) {
			selectedPiece = piece;
			SoundManager.Instance.Play_ButtonClick ();
			return;
		}
		SwapPieces (selectedPiece, piece);
		selectedPiece = -1;
	}

	void SwapPieces (int first, int second) {
		int slot = slotOfPiece[first];
		slotOfPiece[first] = slotOfPiece[second];
		slotOfPiece[second] = slot;
		PlacePieces ();
		SoundManager.Instance.Play_CorrectClick ();
		if (CheckIfAllElementsAreSet ()) {
			FinishGame ();
		}
	}

	public bool CheckIfAllElementsAreSet () {
		for (int i = 0; i < slotOfPiece.Length; i++) {
			if (slotOfPiece[i] != i) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Puts one misplaced piece in its slot, swapping it with the piece there. That ends the hint
	/// at once, so the hint marker goes back to idle, as it does when a hinted object is found, and
	/// the next hint can be given.
	/// </summary>
	public void ShowHint () {
		List<int> misplaced = new List<int>();
		for (int i = 0; i < slotOfPiece.Length; i++) {
			if (slotOfPiece[i] != i) {
				misplaced.Add (i);
			}
		}
		int piece = misplaced[Random.Range (0, misplaced.Count)];
		selectedPiece = -1;
		SwapPieces (piece, System.Array.IndexOf (slotOfPiece, piece));
		LevelControler.Instance.hintHolder.transform.GetChild (0).GetComponent<Animator> ().Play ("HintIdle", 0, 0f);
	}

	void FinishGame () {
		gameStarted = false;
		GameplayManager.gameplayManager.score = GlobalVariables.basicPointsValue * pieces.Count;
		GameplayManager.gameplayManager.coinsCollected = pieces.Count;
		GameplayManager.gameplayManager.GameOver ();
	}
}
