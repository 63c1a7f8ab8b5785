using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The +coins or -coins effect.
/// </summary>
public class PlusMinusHolderInterface : MonoBehaviour {

	public Text plusMinusText;

	public void SetPlusMinusText (string text) {
		plusMinusText.text = text;
	}
}
