/*
 * Plays the memory card game and the mosaic puzzle through GameHost commands (tap, click, wait,
 * show), entering each from level select through EnterLevel and then checking the managers' static
 * state, the HUD text, the coins and what was saved. The helpers read the dealt cards from
 * MemoryGameManager, pair cards by their index, and parse the show command's output into the
 * face-up cards or the piece number in each slot. Memory tests pick the difficulty before
 * entering. Mosaic tests can reseed Random after entering so that the shuffle is fixed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The card game (world 3 level 3) and the mosaic (world 3 level 2), played from the level-select
/// screen as a player would.
/// </summary>
public class CardAndMosaicTests : GameTest {

	/// <summary>
	/// Read fresh on every use, so it only holds cards once the level has loaded, and it reflects
	/// the current deal.
	/// </summary>
	static List<CardScript> Cards => MemoryGameManager.memoryGameManager.cards;

	static void EnterMemoryLevel (int difficulty) {
		// The difficulty goes in the third of four comma-separated slots, which is level index 2.
		// For example, difficulty 1 gives "0,0,1,0". The in-memory table is set to the same value,
		// so the two agree when the level starts.
		PlayerPrefs.SetString ("Difficulties_World2", "0,0," + difficulty + ",0");
		GlobalVariables.levelStarsDifficulty[2][2] = difficulty;
		EnterLevel (2, 2);
	}

	static CardScript PartnerOf (CardScript card) {
		// Single throws unless exactly one other card shares the index, so every call also checks
		// that the picture was dealt twice.
		return Cards.Single (other => other != card && other.index == card.index);
	}

	static CardScript OtherThan (params CardScript[] cards) {
		// Returns the first card whose picture differs from every given card's picture, so it
		// cannot pair with any of them. It throws once every picture has been used.
		return Cards.First (card => cards.All (other => other.index != card.index));
	}

	static string[] Shown () {
		// Each kept line is one face-up card, written as "name shows picture" and trimmed so it
		// can be compared exactly.
		return Run ("show").Split ('\n').Where (line => line.Contains (" shows ")).Select (line => line.Trim ()).ToArray ();
	}

	static bool Hinted (CardScript card) {
		// Looks at layer 0 of the animator on the card's first child.
		return card.transform.GetChild (0).GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("CardHintedAnimation");
	}

	/// <summary>
	/// Opens the mosaic level with the shuffle drawn from that seed.
	/// </summary>
	static void EnterMosaicLevel (int seed) {
		// Because the countdown is not waited out here, the shuffle is still to come, so the seed
		// set next decides it. The 3.2 s wait then plays the countdown.
		EnterLevel (2, 1, countdown: 0f);
		Random.InitState (seed);
		Wait (3.2f);
	}

	/// <summary>
	/// The pieces' numbers as the screen lists them, slot by slot.
	/// </summary>
	static int[] Board () {
		// "PieceNumber: " is 13 characters long, so Substring(13) is just the number. The lines
		// come in slot order.
		return Run ("show").Split ('\n').Where (line => line.StartsWith ("PieceNumber: ")).Select (line => int.Parse (line.Substring (13))).ToArray ();
	}

	static int InPlace (int[] board) {
		// Counts the slots holding their own number. For example, {2,1,3,4,5,6,7,8,9} gives 7.
		return board.Where ((number, slot) => number == slot + 1).Count ();
	}

	[Theory]
	[InlineData (0, 5)]
	[InlineData (1, 8)]
	[InlineData (2, 12)]
	public void MemoryLevelDealsPairsOfItsPicturesAndEndsOnTheLastPair (int difficulty, int pairs) {
		EnterMemoryLevel (difficulty);
		int coins = GlobalVariables.coins;

		// The dealt cards are counted in the manager's list and again among the panel's objects,
		// so a leftover card object in the panel would also fail.
		Assert.Equal (2 * pairs, Cards.Count);
		Assert.Equal (2 * pairs, GameHost.AllObjects (GameHost.FindObject ("CardGamePanel").transform).Count (t => t.GetComponent<CardScript> () != null));
		// Grouping by index checks three things: each picture is dealt exactly twice, both cards
		// of a pair share one image, and the pairs' images all differ.
		var pictures = Cards.GroupBy (card => card.index).ToList ();
		Assert.Equal (pairs, pictures.Count);
		Assert.All (pictures, pair => Assert.Equal (2, pair.Count ()));
		Assert.All (pictures, pair => Assert.Single (pair.Select (card => card.image).Distinct ()));
		Assert.Equal (pairs, pictures.Select (pair => pair.First ().image.name).Distinct ().Count ());
		Assert.All (Cards, card => Assert.Contains (card.image.name, LevelScene.HiddenObjectNames));
		if (difficulty == 2) {
			// The hard level keeps the scene's 6 x 5 layout and drops one of its three sets of six.
			string[] dropped = Enumerable.Range (1, 30).Select (i => "Card" + i.ToString ("00")).Except (Cards.Select (card => card.name)).ToArray ();
			// Whichever of the three sets is dropped, the six missing names, joined in order, must
			// match one of these.
			Assert.Contains (string.Join (",", dropped), new[] { "Card09,Card10,Card15,Card16,Card21,Card22", "Card03,Card04,Card13,Card18,Card27,Card28", "Card07,Card12,Card13,Card18,Card19,Card24" });
		}

		int hits = 0;
		foreach (var pair in pictures) {
			Run ("tap " + pair.First ().name);
			Run ("tap " + pair.Last ().name);
			// A found pair stays up: a tap on it turns nothing.
			Run ("tap " + pair.First ().name);
			hits++;
			string screen = Run ("show");
			// The counter reads "hits / pairs" and increases by one per found pair.
			Assert.Contains ("NumberOfHitsText: " + hits + " / " + pairs, screen);
			Assert.Contains (pair.First ().name + " shows " + pair.First ().image.name, screen);
			Assert.Contains (pair.Last ().name + " shows " + pair.First ().image.name, screen);
			if (hits < pairs) {
				Assert.True (GameplayManager.gameStarted);
			}
		}
		// This gives the level's end time to run before the final state is read.
		Run ("wait 1.2");

		Assert.Equal (2 * pairs, Shown ().Length);
		Assert.False (GameplayManager.gameStarted);
		// The score is 300 per pair and the reward is one coin per pair. For example, 5 pairs give
		// 1500 points and 5 coins.
		Assert.Equal (pairs * 100 * 3, GameplayManager.gameplayManager.score);
		Assert.Equal (coins + pairs, GlobalVariables.coins);
		Assert.Equal (coins + pairs, PlayerPrefs.GetInt ("Coins"));
		Assert.Contains ("GameOverScoreText: " + pairs * 300, Run ("show"));
	}

	[Fact]
	public void OnlyTwoDifferentCardsTurnAndAMissTurnsBack () {
		EnterMemoryLevel (0);
		CardScript first = Cards[0];
		CardScript second = OtherThan (first);
		CardScript third = OtherThan (first, second);

		// While paused, a tap turns nothing.
		Run ("click MemoryGameManager.PauseGame");
		Run ("tap " + first.name);
		Assert.Empty (Shown ());
		Run ("click MemoryGameManager.UnpauseGame");
		Run ("tap " + first.name);
		// A second tap on the card already up is not taken as the second card: only one card is
		// shown.
		Run ("tap " + first.name);
		Assert.Equal (new[] { first.name + " shows " + first.image.name }, Shown ());
		Run ("tap " + second.name);
		// With two cards up, a third tap turns nothing until they turn back.
		Run ("tap " + third.name);
		Assert.Equal (2, Shown ().Length);
		Assert.DoesNotContain (third.name + " shows " + third.image.name, Shown ());

		Run ("wait 1.2");
		Assert.Empty (Shown ());
		Assert.Equal (0, MemoryGameManager.hits);
		Assert.Contains ("NumberOfHitsText: 0 / 5", Run ("show"));
		Run ("tap " + third.name);
		Assert.Equal (new[] { third.name + " shows " + third.image.name }, Shown ());
	}

	[Fact]
	public void MemoryHintShowsAPairForItsCoins () {
		EnterMemoryLevel (1);
		int coins = GlobalVariables.coins;

		// A hint costs 25 coins and marks a pair without turning it face up.
		Run ("click GameplayManager.HintButtonPressed");

		Assert.Equal (coins - 25, GlobalVariables.coins);
		Assert.Equal (coins - 25, PlayerPrefs.GetInt ("Coins"));
		CardScript[] hinted = Cards.Where (Hinted).ToArray ();
		Assert.Equal (2, hinted.Length);
		Assert.Equal (hinted[0].index, hinted[1].index);
		Assert.Empty (Shown ());
		Assert.Contains (hinted[0].name + "/CardAnimationHolder [CardHintedAnimation]", Run ("show"));

		// Once that pair is found, the next hint shows another.
		Run ("tap " + hinted[0].name);
		Run ("tap " + hinted[1].name);
		Run ("wait 1.7");
		Run ("click GameplayManager.HintButtonPressed");
		Assert.Equal (coins - 50, GlobalVariables.coins);
		// Found cards are left out, so only the newly hinted pair counts.
		hinted = Cards.Where (card => Hinted (card) && !card.done).ToArray ();
		Assert.Equal (2, hinted.Length);
		Assert.Equal (hinted[0].index, hinted[1].index);
	}

	[Fact]
	public void MemoryHintShowsThePartnerOfTheTurnedCardAndNoneWhileTwoAreUp () {
		EnterMemoryLevel (0);
		int coins = GlobalVariables.coins;
		CardScript first = Cards[0];
		CardScript second = OtherThan (first);

		Run ("tap " + first.name);
		// While two cards are up, the hint is refused: no coins are taken and nothing is marked.
		Run ("tap " + second.name);
		Run ("click GameplayManager.HintButtonPressed");
		Assert.Equal (coins, GlobalVariables.coins);
		Assert.DoesNotContain (Cards, Hinted);

		Run ("wait 1.2");
		Run ("tap " + first.name);
		Run ("click GameplayManager.HintButtonPressed");
		Assert.Equal (coins - 25, GlobalVariables.coins);
		// With one card up, the hint marks only that card's partner.
		Assert.Equal (new[] { PartnerOf (first) }, Cards.Where (Hinted));
		Assert.Equal (new[] { first.name + " shows " + first.image.name }, Shown ());
		Run ("tap " + PartnerOf (first).name);
		Assert.Contains ("NumberOfHitsText: 1 / 5", Run ("show"));
	}

	[Fact]
	public void MosaicLevelStartsShuffledAndEndsWithAllPiecesInPlace () {
		EnterLevel (2, 1);
		int coins = GlobalVariables.coins;
		int[] board = Board ();
		Assert.Equal (Enumerable.Range (1, 9), board.OrderBy (number => number));
		Assert.True (InPlace (board) < 9);

		// Each pass clicks the piece that belongs in the slot, then the piece now there, so the
		// two swap and the slot is fixed. For example, [3,1,2,…] becomes [1,3,2,…] and then
		// [1,2,3,…]. The board is reread because every swap changes it.
		for (int slot = 0; slot < 9; slot++) {
			board = Board ();
			if (board[slot] != slot + 1) {
				Assert.True (MosaicGameManager.gameStarted);
				Run ("click MosaicGameManager.PieceClicked " + (slot + 1));
				Run ("click MosaicGameManager.PieceClicked " + board[slot]);
			}
		}
		Run ("wait 1.2");

		Assert.Equal (Enumerable.Range (1, 9), Board ());
		Assert.False (MosaicGameManager.gameStarted);
		Assert.False (GameplayManager.gameStarted);
		// A solved board of nine pieces gives 900 points and 9 coins.
		Assert.Equal (900, GameplayManager.gameplayManager.score);
		Assert.Equal (coins + 9, GlobalVariables.coins);
		Assert.Contains ("GameOverScoreText: 900", Run ("show"));
	}

	[Fact]
	public void TwoPressesSwapTheTwoPiecesPressedOnceTheTutorialIsClosed () {
		// The first play shows the tutorial, and the pieces wait until it is closed.
		EnterLevel (2, 1, tutorialSeen: false);
		int[] board = Board ();
		int a = board[0], b = board[8];
		Assert.Contains ("TutorialText: Tutorial", Run ("show"));
		// Until the tutorial is closed, piece clicks change nothing.
		Run ("click MosaicGameManager.PieceClicked " + a);
		Run ("click MosaicGameManager.PieceClicked " + b);
		Assert.Equal (board, Board ());
		Run ("click TutorialManager.CloseTutorial");
		Assert.True (GlobalVariables.tutorialCompletedMosaicGame);

		Run ("click MosaicGameManager.PieceClicked " + a);
		// One click only selects a piece. The second click swaps slots 0 and 8.
		Assert.Equal (board, Board ());
		Run ("click MosaicGameManager.PieceClicked " + b);

		int[] swapped = (int[])board.Clone ();
		swapped[0] = b;
		swapped[8] = a;
		Assert.Equal (swapped, Board ());
	}

	[Fact]
	public void MosaicNeverStartsSolved () {
		// With this seed the first shuffle leaves every piece where it is.
		EnterMosaicLevel (78046);

		Assert.True (MosaicGameManager.gameStarted);
		// Play still starts, and at least one piece is out of place.
		Assert.True (InPlace (Board ()) < 9);
	}

	[Fact]
	public void MosaicHintPlacesAPieceForItsCoinsEachTime () {
		EnterMosaicLevel (1);
		int coins = GlobalVariables.coins;
		int inPlace = InPlace (Board ());

		Run ("click GameplayManager.HintButtonPressed");
		// Each hint must place at least one more piece and take 25 coins.
		Assert.True (InPlace (Board ()) > inPlace);
		Assert.Equal (coins - 25, GlobalVariables.coins);

		inPlace = InPlace (Board ());
		Run ("wait 2");
		Run ("click GameplayManager.HintButtonPressed");
		Assert.True (InPlace (Board ()) > inPlace);
		Assert.Equal (coins - 50, GlobalVariables.coins);
	}
}
