using UnityEngine;

/// <summary>
/// Host stand-in of an effect clip's closing animation event: hides the effect's object once the
/// clip would have ended, so its pool can use it again.
/// </summary>
public class EffectEnd : MonoBehaviour {

	public float duration = 1f;
	float shownSince = -1f;

	void Update () {
		if (shownSince < 0) {
			shownSince = Time.time;
		} else if (Time.time - shownSince >= duration) {
			shownSince = -1f;
			gameObject.SetActive (false);
		}
	}
}
