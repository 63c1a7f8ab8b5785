using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the host does, in a fresh engine with its own PlayerPrefs folder,
/// and ends with no script error recorded.
/// </summary>
public abstract class GameTest : IDisposable {

	protected readonly string DataFolder = Path.Combine (Path.GetTempPath (), "hidden-objects-tests", Guid.NewGuid ().ToString ("N"));

	protected GameTest () {
		LocalNotification.scheduled.Clear ();
		EngineHost.Reset ();
		EngineHost.NetworkAvailable = true;
		GameHost.Start (DataFolder);
	}

	/// <summary>
	/// A new launch of the game on the same saved data.
	/// </summary>
	protected void Relaunch () {
		GameHost.Start (DataFolder);
	}

	protected static string Run (string command) {
		return GameHost.Execute (command);
	}

	protected static void Wait (float seconds) {
		EngineHost.Run (seconds);
	}

	protected static T Find<T> (string name) where T : Component {
		return GameHost.FindObject (name).GetComponent<T> ();
	}

	/// <summary>
	/// Opens a level from the level-select screen as a player would, with the level unlocked and,
	/// unless asked, its tutorial already seen; waits out the loading and the countdown.
	/// </summary>
	protected static void EnterLevel (int world, int level, bool tutorialSeen = true, float countdown = 3.2f) {
		GlobalVariables.firstStoryCompleted = true;
		GlobalVariables.levelStars[world][0] = Math.Max (0, GlobalVariables.levelStars[world][0]);
		GlobalVariables.levelStars[world][level] = Math.Max (0, GlobalVariables.levelStars[world][level]);
		if (tutorialSeen) {
			foreach (string mode in new[] { "Regular", "TimeAttack", "Pictures", "Silhouettes", "Anagram", "Flashlight", "SceneParts", "FindTheDifference", "MosaicGame", "MemoryGame" }) {
				typeof(GlobalVariables).GetField ("tutorialCompleted" + mode).SetValue (null, true);
			}
		}
		Run ("click LevelSelectManager.PlayButtonPressed");
		Run ("click LevelSelectManager.WorldSelected " + world);
		Wait (0.5f);
		Run ("click LevelSelectManager.LevelSelected " + level);
		Wait (2.4f);
		Assert.Equal ("Level", EngineHost.ActiveSceneName);
		Wait (countdown);
	}

	public virtual void Dispose () {
		Assert.Empty (EngineHost.Errors);
		try {
			Directory.Delete (DataFolder, true);
		} catch (IOException) {
		}
	}
}
