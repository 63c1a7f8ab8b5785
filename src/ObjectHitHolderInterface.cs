using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The effect shown over a found object: the multiplier and the points.
/// </summary>
public class ObjectHitHolderInterface : MonoBehaviour {

	public Text xText;
	public Text pointsNumberText;

	public void SetXText (string text) {
		xText.text = text;
	}

	public void SetPointsNumberText (string text) {
		pointsNumberText.text = text;
	}
}
