/*
 * Keeps the level-select scene's menus, popups, shop, settings, language and cross-promotion
 * parts, assigned in the inspector, and publishes them through the static Instance. It declares no
 * logic: Awake only sets Instance, which is not kept across scene loads and points to whichever
 * copy awoke last.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The level-select scene's references, set by the scene: what LevelSelectManager reads.
/// </summary>
public class LevelSelectControler : MonoBehaviour {

	public static LevelSelectControler Instance;

	public MenuManager menuManager;

	public Animator worldLevelAnimator;

	public GameObject worldsScrollRectHolder;
	public GameObject levelsScrollRectsHolder;
	public GameObject ratePopup;
	public GameObject soundOffIcon;
	public GameObject musicOffIcon;
	public GameObject notificationsButton;
	public GameObject removeAdsIconGameObject;
	public GameObject removeAdsBoughtIconGameObject;
	public GameObject restoreInappsHolder;
	public GameObject coinsPack2PlusRemoveAdsHolder;
	public GameObject coinsPack3PlusRemoveAdsHolder;
	public GameObject coinsPack2Holder;
	public GameObject coinsPack3Holder;
	public GameObject pleaseUpdateGamePopup;
	public GameObject facebookLikeButton;
	public GameObject loadingHolder;
	public GameObject clickBlocker;
	public GameObject shopPopup;
	public GameObject watchVideoPopup;
	public GameObject crossPromotionPanel;
	public GameObject startCrossPromotionHolder;
	public GameObject languageButtonsHolder;
	public GameObject plusCoinsHolder;
	public GameObject downloadingPopup;
	public GameObject noInternetPopup;

	public Button removeAdsButton;

	/// <summary>
	/// One Image per rating star, ordered as assigned in the inspector, matching LevelControler's
	/// field of the same name for this scene's rate popup.
	/// </summary>
	public Image[] rateStarImagesFrom1to5;

	/// <summary>
	/// Two sprite lists; their order is the order set in the inspector, so any index into them
	/// follows that order.
	/// </summary>
	public List<Sprite> ListaThumbnailovaZaSvetoveIChaptere;
	public List<Sprite> ListaThumbnailovaZaLokacije;

	public Text coinsNumber;
	public Text notificationsOnText;
	public Text notificationsOffText;
	/// <summary>
	/// Price and amount texts come in matching sets for the 600, 1500 and 2500 packs and the 1500RA
	/// and 2500RA variants; removeAdsPriceText has no amount partner.
	/// </summary>
	public Text coins600PriceText;
	public Text coins1500PriceText;
	public Text coins2500PriceText;
	public Text coins1500RAPriceText;
	public Text coins2500RAPriceText;
	public Text removeAdsPriceText;
	public Text coins600AmountText;
	public Text coins1500AmountText;
	public Text coins2500AmountText;
	public Text coins1500RAAmountText;
	public Text coins2500RAAmountText;
	public Text facebookLikeCoinsAndText;
	public Text hiddenObjectsMainText;
	public Text nameOfTheApplicationText;
	public Text startButtonText;
	public Text startCrossPromotionHeaderText;
	/// <summary>
	/// Fifteen language name texts, as many as LanguageManager has language name fields.
	/// </summary>
	public Text englishLanguageText;
	public Text frenchLanguageText;
	public Text germanLanguageText;
	public Text russianLanguageText;
	public Text italianLanguageText;
	public Text spanishLanguageText;
	public Text portugeseLanguageText;
	public Text turkishLanguageText;
	public Text dutchLanguageText;
	public Text danishLanguageText;
	public Text finnishLanguageText;
	public Text swedishLanguageText;
	public Text serbianLanguageText;
	public Text indonesianLanguageText;
	public Text ukranianLanguageText;
	public Text selectYourLanguageText;
	public Text facebookLikeText;
	public Text settingsText;
	public Text languageSelectButtonText;
	public Text resetAllTutorialsButtonText;
	public Text areYouReadyForOurNewGamesText;
	public Text crosspromotionCharacterYesButtonText;
	public Text crosspromotionCharacterNoButtonText;
	public Text moreSimilarGamesCrossPromoText;
	public Text rateHeaderText;
	public Text rateTakeMomentToReviewText;
	public Text rateButtonText;
	public Text rateLaterButtonText;
	public Text pleaseTurnOnInternetConnectionText;
	public Text noInternetConnectionText;
	public Text noInternetConnectionOkText;
	public Text downloadingContentForNewWorldText;
	public Text downloadingText;
	public Text watchVideoToGetMoreCoinsText;
	public Text watchVideoHeaderText;
	public Text watchVideoNoText;
	public Text watchVideoYesText;
	public Text videoNotAvailableText;
	public Text videoNotAvailableWatchVideoHeaderText;
	public Text videoNotAvailableOkText;
	public Text restorInappsButtonText;
	public Text watchVideoShopButtonText;
	public Text shopPopupShopText;
	/// <summary>
	/// Buy button texts for the same five coin packs and for remove ads, beside the price texts
	/// above.
	/// </summary>
	public Text coins600BuyText;
	public Text coins1500BuyText;
	public Text coins2500BuyText;
	public Text coins1500BuyRemoveAdsText;
	public Text coins2500BuyRemoveAdsText;
	public Text removeAdsBuyText;
	public Text resetProgressSettingsButtonText;
	public Text resetProgressHeaderText;
	public Text resetProgressYesButtonText;
	public Text resetProgressNoButtonText;
	public Text resetProgressContentText;
	public Text pleaseUpdateGameText;
	public Text pleaseUpdateGameYesButtnText;
	public Text dailyRewardHeaderText;
	public Text plusCoinsNumberText;

	void Awake () {
		// Scripts that read Instance during another Awake of the same scene load may still find it
		// unset; from Start on, it is set.
		Instance = this;
	}
}
