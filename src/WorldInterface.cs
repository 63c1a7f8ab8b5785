using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One world's card on the level-select screen.
/// </summary>
public class WorldInterface : MonoBehaviour {

	public Image unlockedThumbnailHolder;
	public Image lockedThumbnailHolder;
	public GameObject unlockedElementsHolder;
	public GameObject lockedElementsHolder;
	public Text worldUnlockedHeaderText;
	public Text worldLockedHeaderText;
	public Text collectedStarsNumberText;
	public Text collectedStarsRequiredStars;
}
