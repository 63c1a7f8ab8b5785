using UnityEngine;
using System;

/// <summary>
/// On the main camera: the scroll wheel zooms in towards the pointer and back out to the full view.
/// </summary>
public class CameraZoom : MonoBehaviour {

	public float zoomFactor = 0.5f;
	public float zoomSpeed = 8f;

	Camera zoomCamera;
	float normalSize;
	Vector3 normalPosition;
	float targetSize;
	Vector3 targetPosition;
	Action afterZoomOut;

	void Start () {
		zoomCamera = GetComponent<Camera> ();
	}

	void Update () {
		GameplayManager gameplay = GameplayManager.gameplayManager;
		if (gameplay == null) {
			return;
		}
		if (!gameplay.isZooming && !gameplay.isZoomedIn && afterZoomOut == null) {
			// At rest in the full view, which the level may have set: nothing to ease.
			normalSize = targetSize = zoomCamera.orthographicSize;
			normalPosition = targetPosition = transform.position;
		}
		float scroll = Input.GetAxis ("Mouse ScrollWheel");
		if (scroll != 0 && GameplayManager.gameStarted && !GameplayManager.gamePaused && afterZoomOut == null) {
			if (scroll > 0) {
				// The zoomed view stays inside the full view.
				targetSize = normalSize * zoomFactor;
				Vector3 pointer = zoomCamera.ScreenToWorldPoint (Input.mousePosition);
				float marginX = (normalSize - targetSize) * zoomCamera.aspect;
				float marginY = normalSize - targetSize;
				targetPosition = new Vector3 (Mathf.Clamp (pointer.x, normalPosition.x - marginX, normalPosition.x + marginX), Mathf.Clamp (pointer.y, normalPosition.y - marginY, normalPosition.y + marginY), normalPosition.z);
			} else {
				targetSize = normalSize;
				targetPosition = normalPosition;
			}
		}
		float step = zoomSpeed * Time.deltaTime;
		zoomCamera.orthographicSize = Mathf.MoveTowards (zoomCamera.orthographicSize, targetSize, step);
		transform.position = Vector3.MoveTowards (transform.position, targetPosition, step * 2f);
		gameplay.isZooming = zoomCamera.orthographicSize != targetSize || transform.position != targetPosition;
		gameplay.isZoomedIn = zoomCamera.orthographicSize < normalSize;
		if (afterZoomOut != null && !gameplay.isZooming) {
			Action action = afterZoomOut;
			afterZoomOut = null;
			action ();
		}
	}

	public void StartZoomingOut (Action action) {
		targetSize = normalSize;
		targetPosition = normalPosition;
		afterZoomOut = action;
	}
}
