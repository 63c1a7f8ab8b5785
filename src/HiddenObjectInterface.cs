using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the list of objects to find: a text half and an image half.
/// </summary>
public class HiddenObjectInterface : MonoBehaviour {

	public GameObject imagesGameplayHolder;
	public GameObject textsGameplayHolder;
	public Text hiddenObjectText;
	public Image hiddenObjectImage;
	public RawImage hiddenObjectRawImage;

	public void SetRawImage (RawImage rawImage) {
		hiddenObjectRawImage = rawImage;
	}
}
