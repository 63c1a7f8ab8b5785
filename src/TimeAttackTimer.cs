using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The time attack countdown: counts down while the game runs unpaused, shows m:ss, and ends the
/// level at zero. GameplayManager sets minutes and seconds; other level types leave it idle.
/// </summary>
public class TimeAttackTimer : MonoBehaviour {

	public Text timerText;
	public int minutes;
	public int seconds;

	float timeLeft = -1f;

	void Update () {
		if (GlobalVariables.gameMode != (int)Modes.timeAttack || GameplayManager.gameplayManager == null) {
			return;
		}
		if (timeLeft < 0) {
			timeLeft = minutes * 60 + seconds;
		}
		if (GameplayManager.gameStarted && !GameplayManager.gamePaused) {
			timeLeft = Mathf.Max (0f, timeLeft - Time.deltaTime);
			if (timeLeft == 0) {
				GameplayManager.gameplayManager.GameOver ();
			}
		}
		int secondsLeft = Mathf.CeilToInt (timeLeft);
		timerText.text = (secondsLeft / 60).ToString () + ":" + (secondsLeft % 60).ToString ("00");
	}
}
