using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The content of a snapping list (the worlds, or one world's levels): its children are the
/// elements, each with a resting position of the content. A vertical list is snapped bottom-up, so
/// its positions run from the last element to the first: world w rests at snapPositions[Count-w-1].
/// </summary>
public class ScrollRectSnapController : MonoBehaviour {

	public bool vertical;
	public float lerpSpeed = 10f;
	public int currentElement;
	public Vector3 newLerpPosition;
	public List<float> snapPositions = new List<float>();
	public List<GameObject> listOfElements = new List<GameObject>();
	public int nativeAdIndex = -1;

	void Awake () {
		listOfElements.Clear ();
		snapPositions.Clear ();
		foreach (Transform element in transform) {
			listOfElements.Add (element.gameObject);
			snapPositions.Add (vertical ? -element.localPosition.y : -element.localPosition.x);
		}
		if (vertical) {
			snapPositions.Reverse ();
		}
		nativeAdIndex = listOfElements.FindIndex (element => element.name == "NativeAdHolder");
		newLerpPosition = transform.localPosition;
	}

	void Update () {
		transform.localPosition = Vector3.Lerp (transform.localPosition, newLerpPosition, Mathf.Clamp01 (lerpSpeed * Time.deltaTime));
	}

	public void SetVisibleElements () {
		for (int i = 0; i < listOfElements.Count; i++) {
			listOfElements[i].SetActive (Mathf.Abs (i - currentElement) <= 1);
		}
	}

	public void SetScrollRect () {
		transform.parent.GetComponent<ScrollRect> ().content = GetComponent<RectTransform> ();
	}

	public void SetLerpPositionToClosestSnapPoint () {
		float position = vertical ? transform.localPosition.y : transform.localPosition.x;
		int closest = 0;
		for (int i = 1; i < snapPositions.Count; i++) {
			if (Mathf.Abs (snapPositions[i] - position) < Mathf.Abs (snapPositions[closest] - position)) {
				closest = i;
			}
		}
		currentElement = vertical ? snapPositions.Count - closest - 1 : closest;
		newLerpPosition = vertical ? new Vector3 (0, snapPositions[closest], 0) : new Vector3 (snapPositions[closest], 0, 0);
		SetVisibleElements ();
	}
}
