/*
 * Plays the game's effects and music through one AudioSource each, gated by the static soundOn and
 * musicOn flags, which other scripts such as ObjectProperties also read. Awake keeps a single
 * instance across scene loads and restores both flags from PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// One AudioSource a sound. Effects play only while soundOn is 1, music only while musicOn is 1.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;
	/// <summary>
	/// 1 means on; any other value means off, since each check shown compares with 1.
	/// </summary>
	public static int soundOn = 1;
	public static int musicOn = 1;

	public AudioSource buttonClick;
	public AudioSource correctClick;
	public AudioSource wrong;
	public AudioSource hintClicked;
	public AudioSource levelSelected;
	public AudioSource levelUnlock;
	public AudioSource lockedWorldClick;
	public AudioSource addCoins;
	public AudioSource menuMusic;
	public AudioSource gameplayMusic;

	/// <summary>
	/// A duplicate destroys itself and returns before reading PlayerPrefs, leaving the surviving
	/// instance and its flags unchanged.
	/// </summary>
	void Awake () {
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
		soundOn = PlayerPrefs.GetInt ("SoundOn", 1);
		musicOn = PlayerPrefs.GetInt ("MusicOn", 1);
	}

	void PlaySound (AudioSource source) {
		if (soundOn == 1) {
			source.Play ();
		}
	}

	void PlayMusic (AudioSource source) {
		if (musicOn == 1) {
			source.Play ();
		}
	}

	public void Play_ButtonClick () { PlaySound (buttonClick); }
	public void Play_CorrectClick () { PlaySound (correctClick); }
	public void Play_Wrong () { PlaySound (wrong); }
	public void Play_HintClicked () { PlaySound (hintClicked); }
	public void Play_LevelSelected () { PlaySound (levelSelected); }
	public void Play_LevelUnlock () { PlaySound (levelUnlock); }
	public void Play_LockedWorldClick () { PlaySound (lockedWorldClick); }
	public void Play_AddCoins () { PlaySound (addCoins); }
	public void Play_MenuMusic () { PlayMusic (menuMusic); }
	/// <summary>
	/// Stopping ignores musicOn, so a track already playing stops even after music is turned off.
	/// </summary>
	public void Stop_MenuMusic () { menuMusic.Stop (); }
	public void Play_GameplayMusic () { PlayMusic (gameplayMusic); }
	public void Stop_GameplayMusic () { gameplayMusic.Stop (); }
}
