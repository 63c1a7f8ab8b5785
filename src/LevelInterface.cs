/*
 * Holds references to one level card's parts, assigned in the inspector: separate unlocked and
 * locked views with their thumbnails and headers, five star fill images, and texts for points and
 * the play button. It declares no methods; every value it shows comes from scripts that set these
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level's card in a world's level list.
/// </summary>
public class LevelInterface : MonoBehaviour {

	public Image unlockedThumbnailHolder;
	public Image lockedThumbnailHolder;
	public GameObject unlockedHolder;
	public GameObject lockedHolder;
	public GameObject pointsToNextStarHolder;
	public GameObject playButtonGameObject;
	public GameObject numberOfColledtedStarsHolder;
	public GameObject starsObjectsHolder;
	public GameObject levelRequirementsHolder;
	public Image star1FillImage;
	public Image star2FillImage;
	public Image star3FillImage;
	public Image star4FillImage;
	public Image star5FillImage;
	public Text levelUnlockedHeaderText;
	public Text levelLockedHeaderText;
	public Text collectedStarsNumberText;
	public Text remainingPointsToNextStarText;
	public Text remainingPointsToNextStarNumberText;
	public Text playButtonText;
	public Text youNeed3StarsText;
}
