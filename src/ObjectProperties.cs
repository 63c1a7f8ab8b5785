using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// One hidden object: its name, translation, anagram, pictures and sounds. Its children are
/// AnimationHolder (Animator) with ObjectSprite (the collider), Pivot, AudioHolder and
/// ParticlesHolder.
/// </summary>
public class ObjectProperties : MonoBehaviour {

	public string objectName;
	public Vector3 objectPosition;
	public Sprite objectSprite;
	public bool isSilhouette;
	public string translation;
	public string anagram;
	public AudioClip soundIdle;
	public AudioClip soundClick;
	public float minIdleSoundDelay = 8f;
	public float maxIdleSoundDelay = 20f;

	void Awake () {
		// The anagram mode shows the translation's letters in another order.
		if (string.IsNullOrEmpty (anagram) && !string.IsNullOrEmpty (translation)) {
			anagram = translation;
			for (int tries = 0; tries < 10 && anagram == translation; tries++) {
				anagram = new string (translation.OrderBy (letter => Random.value).ToArray ());
			}
		}
	}

	void Start () {
		if (soundIdle != null) {
			StartCoroutine ("IdleSoundCoroutine");
		}
	}

	IEnumerator IdleSoundCoroutine () {
		AudioSource audioHolder = transform.Find ("AnimationHolder/AudioHolder").GetComponent<AudioSource> ();
		while (true) {
			yield return new WaitForSeconds (Random.Range (minIdleSoundDelay, maxIdleSoundDelay));
			if (SoundManager.musicOn == 1) {
				audioHolder.clip = soundIdle;
				audioHolder.Play ();
			}
		}
	}

	public void StopIdleSoundCoroutine () {
		StopCoroutine ("IdleSoundCoroutine");
	}
}
