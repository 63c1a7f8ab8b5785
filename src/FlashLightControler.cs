using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The light of the flashlight mode (child 0 of the flashlight holder): is dragged by a press held
/// past a tap; only the hidden objects within its radius can be found.
/// </summary>
public class FlashLightControler : MonoBehaviour {

	public float radius = 1.5f;
	public List<ObjectProperties> objectsInsideFlashlight = new List<ObjectProperties>();
	public Vector3 hintObjectPosition;

	float pressStartTime;

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			pressStartTime = Time.time;
		}
		// A tap leaves the light where it is; a press held past the 0.2 s after which GameplayManager
		// takes it for a swipe drags the light.
		if (Input.GetMouseButton (0) && Time.time - pressStartTime >= 0.2f && GameplayManager.gameStarted && !GameplayManager.gamePaused) {
			Vector3 pointer = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			transform.position = new Vector3 (pointer.x, pointer.y, transform.position.z);
		}
		objectsInsideFlashlight.Clear ();
		if (GameplayManager.gameplayManager != null && GameplayManager.gameplayManager.hiddenObjectsHolder != null) {
			foreach (Transform hiddenObject in GameplayManager.gameplayManager.hiddenObjectsHolder.transform) {
				if (Vector2.Distance (hiddenObject.position, transform.position) <= radius) {
					objectsInsideFlashlight.Add (hiddenObject.GetComponent<ObjectProperties> ());
				}
			}
		}
	}

	public void GoToHintObject () {
		transform.position = new Vector3 (hintObjectPosition.x, hintObjectPosition.y, transform.position.z);
	}
}
