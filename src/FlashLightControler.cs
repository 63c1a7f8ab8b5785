using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The light of the flashlight mode (child 0 of the flashlight holder): follows the pointer while
/// it is held; only the hidden objects within its radius can be found.
/// </summary>
public class FlashLightControler : MonoBehaviour {

	public float radius = 1.5f;
	public List<ObjectProperties> objectsInsideFlashlight = new List<ObjectProperties>();
	public Vector3 hintObjectPosition;

	void Update () {
		if (Input.GetMouseButton (0) && GameplayManager.gameStarted && !GameplayManager.gamePaused) {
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
