/*
 * Keeps the gameplay scene's panels, prefabs, graphics arrays, texts and buttons, assigned in the
 * inspector, and publishes them through the static Instance so gameplay scripts need no scene
 * searches. It has no logic: Awake only sets Instance, which is not kept across scene loads and
 * points to whichever copy awoke last.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The gameplay scene's references, set by the scene: what GameplayManager reads.
/// </summary>
public class LevelControler : MonoBehaviour {

	public static LevelControler Instance;

	public MenuManager menuManager;

	public Animator hintButtonAnimator;

	public GameObject findTheDifferenceFrameHolder;
	public GameObject mosaicGamePanelHolder;
	public GameObject memoryGameInterfaceHolder;
	public GameObject storyCanvas;
	public GameObject scenePartPrefab;
	public GameObject bonusProgressHolder;
	public GameObject timerHolder;
	public GameObject hiddenObjectInterfacePrefab;
	/// <summary>
	/// MosaicGameManager.ShowHint plays the "HintIdle" state on the Animator of this object's first
	/// child, so that child must carry an Animator with that state.
	/// </summary>
	public GameObject hintHolder;
	public GameObject pauseButtonsHolder;
	public GameObject continueButtonHolder;
	public GameObject shopPopup;
	public GameObject pausePanel;
	public GameObject watchVideoPanel;
	public GameObject findTheDifferenceHintHolder;
	public GameObject minusCoinsHolder;
	public GameObject loadingHolder;
	public GameObject soundOffIcon;
	public GameObject musicOffIcon;
	public GameObject plusCoinsHolder;
	public GameObject ratePopup;
	public GameObject levelFinishedPanel;
	public GameObject downloadingPopup;

	public Transform hiddenObjectsHolderInterface;

	public Button hintButton;

	public Image bonusPointsTimeBar;
	public Image findTheDifferenceBonusProgressImage;
	public Image hintButtonIcon;

	/// <summary>
	/// One Image per rating star, in the order assigned in the inspector.
	/// </summary>
	public Image[] rateStarImagesFrom1to5;

	public GameObject[] missGraphicsPool;
	public GameObject[] hitGraphicsPool;
	public GameObject[] findTheDifferencePool;

	public Sprite mosaicGameHintIcon;

	/// <summary>
	/// Typed as the TimeAttackTimer component, so readers reach its minutes, seconds and timerText
	/// without GetComponent.
	/// </summary>
	public TimeAttackTimer timeAttackTimerHolder;

	public Text findTheDifferenceText;
	public Text pauseCounterText;
	public Text gameOverScoreText;
	public Text pauseText;
	public Text pauseContinueText;
	public Text pauseResumeText;
	public Text pauseQuitText;
	public Text levelFinishedPointsWonText;
	public Text levelFinishedCoinsRewardText;
	public Text levelFinishedPointsToNextStarText;
	public Text levelFinishedContinueText;
	public Text levelFinishedFillStarText;
	public Text levelFinishedDoubleCoinsText;
	public Text videoAvailableWatchVideoToGetMoreCoinsText;
	public Text videoAvailableWatchVideoText;
	public Text videoAvailableNoText;
	public Text videoAvailableYesText;
	public Text videoUnavailableVideoNotAvailableText;
	public Text videoUnavailableWatchVideoText;
	public Text videoUnavailableOkText;
	public Text shopRestoreText;
	public Text shopWatchVideoText;
	public Text shopShopText;
	public Text shopCoins600BuyText;
	public Text shopCoins1500BuyText;
	public Text shopCoins2500BuyText;
	public Text shopCoins1500RABuyText;
	public Text shopCoins2500RABuyText;
	public Text removeAdsBuyText;
	public Text readyText;
	public Text goText;
	public Text downloadingText;
	public Text downloadingContentText;
	public Text rateHeaderText;
	public Text rateTakeMomentToReviewText;
	public Text rateButtonText;
	public Text rateLaterButtonText;

	void Awake () {
		// Instance is set in Awake, so scripts that read it should do so from Start or later,
		// after every Awake of the loaded scene has run.
		Instance = this;
	}
}
