/*
 * Pauses and resumes play, hands out hints and ends the round, with the flags gamePaused and
 * gameStarted shared across these methods. A forced pause runs a visible countdown before the
 * continue button reappears, and UnpauseGame accepts a resume only while that button, the pause
 * buttons or the shop popup is showing. HintButtonPressed checks whether the player can afford a
 * hint and either calls ShowHint, sometimes after zooming the camera out, or pauses and opens the
 * video panel or the shop. When it pauses for the shop it saves the bonus and Amazon hint timers
 * so UnpauseGame can restart them. ShowHint then marks the hinted object for each game mode,
 * charging coins on non-Amazon builds and starting a refill timer on Amazon builds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
public partial class GameplayManager : MonoBehaviour
{
    /// <summary>
    /// Resumes only from a real pause screen. Either the game is started and paused with the pause
    /// buttons or continue button visible, or the shop popup is open, which HintButtonPressed opens
    /// after pausing. During the forced countdown both button holders are hidden, so a press then
    /// does nothing.
    /// </summary>
    public void UnpauseGame()
    {
        if ((gameStarted == true && gamePaused == true && (LevelControler.Instance.pauseButtonsHolder.activeInHierarchy == true || LevelControler.Instance.continueButtonHolder.activeInHierarchy == true)) || LevelControler.Instance.shopPopup.activeInHierarchy == true)
        {
            gamePaused = false;
            // A positive saved bonus remainder, such as the one HintButtonPressed stores, restarts
            // the bonus bar. A zero or negative value means the bonus had already run out, and the
            // bar stays stopped.
            if(bonusTimeLeftWhenPaused>0)
            {
                StartCoroutine("BonusProgresBarCoroutineAfterPause");
            }
            if(GlobalVariables.isAmazon)
            {
                // Amazon builds also resume the hint refill, from the remainder saved when the
                // game was paused.
                if (hintTimeLeftWhenPaused > 0)
                {
                    StartCoroutine("HintProgressAfterPauseCoroutine");
                }
            }
            
            menuManager.ClosePopUpMenu(LevelControler.Instance.pausePanel);
            // Amazon builds skip both the hint button animation and the native ad cleanup.
            if (!GlobalVariables.isAmazon)
            {
                // Stopping before starting keeps a single copy running, since StartCoroutine by
                // name would otherwise add a second one alongside the first.
                StopCoroutine("PLayHintButtonAnimation");
                StartCoroutine("PLayHintButtonAnimation");
             
                // Both branches cancel any pending ad load first. Then they hide only the native
                // ad, or both ads once ads were removed.
                if (GlobalVariables.removeAdsBought == false)
                {
                    LevelControler.Instance.pausePanel.transform.Find("PauseNativeAdHolder").GetComponent<FacebookNativeAd>().CancelLoading();
                    LevelControler.Instance.pausePanel.transform.Find("PauseNativeAdHolder").GetComponent<FacebookNativeAd>().HideNativeAd();
                }
                else
                {
                    LevelControler.Instance.pausePanel.transform.Find("PauseNativeAdHolder").GetComponent<FacebookNativeAd>().CancelLoading();
                    LevelControler.Instance.pausePanel.transform.Find("PauseNativeAdHolder").GetComponent<FacebookNativeAd>().HideBothAds();
                }
            }
            SoundManager.Instance.Play_ButtonClick();
        }
    }

    /// <summary>
    /// Forced pause, run with StartCoroutine. It does nothing unless the game is running and not
    /// already paused. It hides both button holders so UnpauseGame refuses to resume until the
    /// countdown ends and the continue button is shown again.
    /// </summary>
    IEnumerator PauseCountDownAfterRepetitveClicks()
    {
        if (gameStarted == true && gamePaused == false)
        {
            if (GlobalVariables.removeAdsBought == false)
            {
                // Without removed ads, the pause native ad starts loading as the panel opens.
                // UnpauseGame cancels that load if the player leaves first.
                LevelControler.Instance.pausePanel.transform.Find("PauseNativeAdHolder").GetComponent<FacebookNativeAd>().LoadAd();
            }
            else
            {
                LevelControler.Instance.pausePanel.transform.Find("PauseNativeAdHolder").GetComponent<FacebookNativeAd>().HideBothAds();
            }
            gamePaused = true;
            // The click timeout is reset here, just as HintButtonPressed resets it when it pauses
            // for the shop.
            clicksTimeoutStartTime = Time.time;
            clicksTimeoutCounter = 0;
            LevelControler.Instance.continueButtonHolder.SetActive(false);
            menuManager.ShowPopUpMenu(LevelControler.Instance.pausePanel);  
            LevelControler.Instance.pauseButtonsHolder.SetActive(false);
            // Invoke calls the method by name one second after the panel opens, while the
            // countdown is still running.
            Invoke("ShowForcePauseInterstitial", 1);
            // The count is truncated to whole seconds. A pauseCounterTime of 3.7 shows 3, 2 and 1
            // one second apart, then clears. A value below 1 skips the loop and shows the continue
            // button at once.
            for (int i = 0; i < (int)pauseCounterTime; i++)
            {
                LevelControler.Instance.pauseCounterText.text = ((int)pauseCounterTime - i).ToString();
                // Playing from normalized time 0 restarts the number animation for each digit,
                // even when that state is already playing.
                LevelControler.Instance.pauseCounterText.GetComponent<Animator>().Play("CounterNumber", 0, 0);
                yield return new WaitForSeconds(1);
            }
      
            LevelControler.Instance.pauseCounterText.text = string.Empty;
            LevelControler.Instance.continueButtonHolder.SetActive(true);
        }
    }

    /// <summary>
    /// Runs from the Invoke in the pause countdown. On Amazon builds it does nothing.
    /// </summary>
    public void ShowForcePauseInterstitial()
    {
        if (!GlobalVariables.isAmazon)
        {
            ZenvirixCMS.Instance.ShowInterstitial(ZenvirixCMS.forcePauseInterstitial);
        }
    }

    /// <summary>
    /// Ignored while paused. Three cases follow: a non-anagram mode with enough coins, anagram mode
    /// with at least half the cost, or else a path for too few coins that pauses and opens the
    /// video panel or the shop. A marker already playing HintActive blocks a new hint in the first
    /// and last cases.
    /// </summary>
    public void HintButtonPressed()
    {
        if (gamePaused == false)
        {
            // Coins must be at least hintCost, which ShowHint takes off. Anagram mode uses half of it: a
            // hintCost of 20 charges 10.
            if (GlobalVariables.coins >= GlobalVariables.hintCost && gameMode != (int)Modes.anagram)
            {
                if (LevelControler.Instance.hintHolder.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HintActive") == false)
                {
                    // When zoomed in, ShowHint runs only as the zoom-out callback, once zooming
                    // out has been started, rather than at once.
                    if (isZoomedIn == true)
                    {
                        Camera.main.GetComponent<CameraZoom>().StartZoomingOut(() => { ShowHint(); });
                    }
                    else
                    {
                        ShowHint();
                    }
                }
            }
            else if (GlobalVariables.coins >= (GlobalVariables.hintCost / 2) && gameMode == (int)Modes.anagram)
            {
                // The stored index is reused across presses. A new pick is made when none is set
                // (-1) or when the list has shrunk past it, e.g. index 4 with 3 objects left.
                // Random.Range with ints excludes the upper bound, so a pick from a non-empty list
                // is always in range.
                if(hintedObjectIndex==-1)
                {
                    hintedObjectIndex = UnityEngine.Random.Range(0, currentHiddenObjects.Count);
                    hintedGameObject = currentHiddenObjects[hintedObjectIndex];
                }
                else
                    if(hintedObjectIndex>=currentHiddenObjects.Count)
                    {
                        hintedObjectIndex = UnityEngine.Random.Range(0, currentHiddenObjects.Count);
                        hintedGameObject = currentHiddenObjects[hintedObjectIndex];
                    }
                // Each row's second child holds its label. The first row whose label equals the
                // hinted object's anagram or translation decides what happens, and the loop stops
                // there. If no row matches, nothing happens and no coins are taken.
                for (int i = 0; i < LevelControler.Instance.hiddenObjectsHolderInterface.childCount; i++)
                {
                    if (LevelControler.Instance.hiddenObjectsHolderInterface.GetChild(i).GetChild(1).GetComponent<Text>().text == currentHiddenObjects[hintedObjectIndex].anagram)
                    {
                        // A row already playing HiddenObjectAnagramSolve is mid-reveal, because
                        // ChangeAnagramIntoTranslation swaps its text only 0.25 s later. A press
                        // in that window is ignored instead of charging again.
                        if (LevelControler.Instance.hiddenObjectsHolderInterface.GetChild(i).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HiddenObjectAnagramSolve") == false)
                        {
                            ShowHint();
                        }
                        break;
                    }
                    // A row that already shows the translation gets the normal marker hint, with
                    // the same HintActive and zoom checks as the other modes.
                    if (LevelControler.Instance.hiddenObjectsHolderInterface.GetChild(i).GetChild(1).GetComponent<Text>().text == currentHiddenObjects[hintedObjectIndex].translation)
                    {
                        if (LevelControler.Instance.hintHolder.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HintActive") == false)
                        {
                            if (isZoomedIn == true)
                            {
                                Camera.main.GetComponent<CameraZoom>().StartZoomingOut(() => { ShowHint(); });
                            }
                            else
                            {
                                ShowHint();
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                // Not enough coins. Without in-app purchases the game pauses and offers the video
                // panel. With them it pauses and opens the shop.
                if (LevelControler.Instance.hintHolder.transform.GetChild(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HintActive") == false)
                {
                    if (GlobalVariables.hasInapps == false)
                    {
                        gamePaused = true;
                        menuManager.ShowPopUpMenu(LevelControler.Instance.watchVideoPanel);
                    }
                    else
                    {
                        // The pause bookkeeping runs only from a started, unpaused game with no
                        // popup open. The shop at the end opens either way.
                        if (gameStarted == true && gamePaused == false && menuManager.popupOpened == false)
                        {
                            gamePaused = true;

                            clicksTimeoutStartTime = Time.time;
                            clicksTimeoutCounter = 0;

                            // Stopping the bonus coroutine freezes the bar. The remainder computed
                            // next is what UnpauseGame uses to restart it.
                            StopCoroutine("BonusProgresBarCoroutine");

                            if (GlobalVariables.isAmazon)
                            {
                                StopCoroutine("HintProgressCoroutine");
                            }
                            

                            // With the bonus still running and nothing saved, the remainder is end
                            // minus now: bonusTime 10, bonusTimerStartTime 100 and Time.time 104
                            // give 6. Otherwise the saved value shrinks by the time since
                            // bonusTimerStartTime: saved 6, start 120 and now 123 give 3. An
                            // expired bonus with nothing saved goes negative, e.g. 0 + 100 - 115 =
                            // -15, which UnpauseGame treats as nothing to resume.
                            if ((bonusTime + bonusTimerStartTime) > Time.time && bonusTimeLeftWhenPaused <= 0)
                            {
                                bonusTimeLeftWhenPaused = (bonusTime + bonusTimerStartTime) - Time.time;
                            }
                            else
                            {
                                bonusTimeLeftWhenPaused = bonusTimeLeftWhenPaused + bonusTimerStartTime - Time.time;
                            }

                            if (GlobalVariables.isAmazon)
                            {
                                // The refill length depends on hintValue: 6 seconds for 0, 10 for
                                // 1, and 15 for any other value. It is measured from the
                                // hintFillStartTime set in ShowHint, and each case uses the same
                                // remainder rule as the bonus. Example: hintValue 1, start 50 and
                                // now 53 give 7.
                                if (hintValue == 0)
                                {
                                    if ((6 + hintFillStartTime) > Time.time && hintTimeLeftWhenPaused <= 0)
                                    {
                                        hintTimeLeftWhenPaused = (6 + hintFillStartTime) - Time.time;
                                    }
                                    else
                                    {
                                        hintTimeLeftWhenPaused = hintTimeLeftWhenPaused + hintFillStartTime - Time.time;
                                    }
                                }
                                else if (hintValue == 1)
                                {
                                    if ((10 + hintFillStartTime) > Time.time && hintTimeLeftWhenPaused <= 0)
                                    {
                                        hintTimeLeftWhenPaused = (10 + hintFillStartTime) - Time.time;
                                    }
                                    else
                                    {
                                        hintTimeLeftWhenPaused = hintTimeLeftWhenPaused + hintFillStartTime - Time.time;
                                    }
                                }
                                else
                                {
                                    if ((15 + hintFillStartTime) > Time.time && hintTimeLeftWhenPaused <= 0)
                                    {
                                        hintTimeLeftWhenPaused = (15 + hintFillStartTime) - Time.time;
                                    }
                                    else
                                    {
                                        hintTimeLeftWhenPaused = hintTimeLeftWhenPaused + hintFillStartTime - Time.time;
                                    }
                                }
                            }

                            StopCoroutine("PLayHintButtonAnimation");
                            SoundManager.Instance.Play_ButtonClick();
                          
                        }
                        // Opened even when the block above was skipped, for instance when
                        // menuManager already reports a popup open.
                        menuManager.ShowMenu(LevelControler.Instance.shopPopup);   
                    }
                  
                }
            }
        }
    }

    /// <summary>
    /// Every non-Amazon path charges coins by taking off hintCost, or half of it in anagram mode, and
    /// saves to PlayerPrefs right away. The Amazon path charges no coins at all: it starts a timed refill
    /// and disables the hint button instead.
    /// </summary>
    public void ShowHint()
    {
        if (GlobalVariables.isAmazon == false)
        {
            // Hidden-object modes activate one random child of hintHolder, move it to index 0 and
            // hide the rest. Every later call animates GetChild(0), so this reordering decides
            // which marker is shown.
            if (gameMode != (int)Modes.mosaicGame && gameMode != (int)Modes.memoryGame)
            {
                var randomIndex = UnityEngine.Random.Range(0, LevelControler.Instance.hintHolder.transform.childCount);
                LevelControler.Instance.hintHolder.transform.GetChild(randomIndex).gameObject.SetActive(true);
                LevelControler.Instance.hintHolder.transform.GetChild(randomIndex).SetAsFirstSibling();
                if (gameMode == (int)Modes.findTheDifference)
                {
                    // findTheDifference reuses the same random index in its second holder, and its
                    // hiding loop runs up to hintHolder's child count. That holder therefore needs
                    // at least as many children as hintHolder.
                    LevelControler.Instance.findTheDifferenceHintHolder.transform.GetChild(randomIndex).gameObject.SetActive(true);
                    LevelControler.Instance.findTheDifferenceHintHolder.transform.GetChild(randomIndex).SetAsFirstSibling();
                }
                for (int i = 1; i < LevelControler.Instance.hintHolder.transform.childCount; i++)
                {
                    LevelControler.Instance.hintHolder.transform.GetChild(i).gameObject.SetActive(false);
                    if (gameMode == (int)Modes.findTheDifference)
                    {
                        LevelControler.Instance.findTheDifferenceHintHolder.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
                // Only -1 triggers a fresh pick here. In anagram mode, HintButtonPressed has
                // already replaced an out-of-range index before calling.
                if (hintedObjectIndex == -1)
                {
                    hintedObjectIndex = UnityEngine.Random.Range(0, currentHiddenObjects.Count);
                    hintedGameObject = currentHiddenObjects[hintedObjectIndex];
                }
                // In flashlight mode the light is given the object's world position and sent to
                // it.
                if (gameMode == (int)Modes.flashlight)
                {
                    flashLightHolder.transform.GetChild(0).GetComponent<FlashLightControler>().hintObjectPosition = currentHiddenObjects[hintedObjectIndex].transform.position;
                    flashLightHolder.transform.GetChild(0).GetComponent<FlashLightControler>().GoToHintObject();
                }
                StartCoroutine("ShowMinusCoinsAnimation");
                // Anagram mode charges half the cost, using integer division. Example: a hintCost of 15
                // charges 7.
                if (gameMode != (int)Modes.anagram)
                {
                    GlobalVariables.coins -= GlobalVariables.hintCost;
                }
                else
                {
                    GlobalVariables.coins -= (GlobalVariables.hintCost / 2);

                }
                PlayerPrefs.SetInt("Coins", GlobalVariables.coins);
                PlayerPrefs.Save();
                // Anagram mode places the marker only when the row already shows its translation, as
                // handled below.
                if (gameMode != (int)Modes.anagram)
                {
                    SetObjectPositionToCanvasPosition(LevelControler.Instance.hintHolder, currentHiddenObjects[hintedObjectIndex].transform.FindChild("AnimationHolder/Pivot").transform.position);
                }
                if (gameMode == (int)Modes.findTheDifference)
                {
                    // halfScreenWidth is added to the world position before conversion, so the
                    // second marker sits that far to the right of the first.
                    SetObjectPositionToCanvasPosition(LevelControler.Instance.findTheDifferenceHintHolder, currentHiddenObjects[hintedObjectIndex].transform.FindChild("AnimationHolder/Pivot").transform.position + new Vector3(halfScreenWidth, 0,0));
                    LevelControler.Instance.findTheDifferenceHintHolder.transform.GetChild(0).GetComponent<Animator>().Play("HintActive",0,0);
                }

                if (gameMode != (int)Modes.anagram)
                {
                    LevelControler.Instance.hintHolder.transform.GetChild(0).GetComponent<Animator>().Play("HintActive", 0, 0);
                }
                else
                {
                    // Uses the same row lookup as HintButtonPressed. An anagram row is revealed,
                    // with its text swapped 0.25 s after the solve animation starts. A translation
                    // row gets the marker instead.
                    for (int i = 0; i < LevelControler.Instance.hiddenObjectsHolderInterface.childCount; i++)
                    {
                        if (LevelControler.Instance.hiddenObjectsHolderInterface.GetChild(i).GetChild(1).GetComponent<Text>().text == currentHiddenObjects[hintedObjectIndex].anagram)
                        {
                            StartCoroutine(ChangeAnagramIntoTranslation(LevelControler.Instance.hiddenObjectsHolderInterface.GetChild(i).GetChild(1).GetComponent<Text>(), currentHiddenObjects[hintedObjectIndex].translation));
                            LevelControler.Instance.hiddenObjectsHolderInterface.GetChild(i).GetComponent<Animator>().Play("HiddenObjectAnagramSolve", 0, 0);
                            break;
                        }
                        if (LevelControler.Instance.hiddenObjectsHolderInterface.GetChild(i).GetChild(1).GetComponent<Text>().text == currentHiddenObjects[hintedObjectIndex].translation)
                        {
                            SetObjectPositionToCanvasPosition(LevelControler.Instance.hintHolder, currentHiddenObjects[hintedObjectIndex].transform.FindChild("AnimationHolder/Pivot").transform.position);
                            LevelControler.Instance.hintHolder.transform.GetChild(0).GetComponent<Animator>().Play("HintActive", 0, 0);
                            break;
                        }
                    }
                }
                StopCoroutine("PLayHintButtonAnimation");
                StartCoroutine("PLayHintButtonAnimation");
                SoundManager.Instance.Play_HintClicked();
            }
           
            else if (gameMode == (int)Modes.mosaicGame)
            {
                
                // Mosaic hints charge the full hintCost, with no halving, and only while the
                // mosaic round runs with some element still unset. Otherwise the press costs
                // nothing.
                if (MosaicGameManager.gameStarted==true && LevelControler.Instance.mosaicGamePanelHolder.GetComponent<MosaicGameManager>().CheckIfAllElementsAreSet() == false)
                {

                    StartCoroutine("ShowMinusCoinsAnimation");
                    GlobalVariables.coins -= GlobalVariables.hintCost;
                    PlayerPrefs.SetInt("Coins", GlobalVariables.coins);
                    PlayerPrefs.Save();
                    StopCoroutine("PLayHintButtonAnimation");
                    StartCoroutine("PLayHintButtonAnimation");
                    LevelControler.Instance.hintHolder.transform.GetChild(0).GetComponent<Animator>().Play("HintActive", 0, 0);
                    SoundManager.Instance.Play_HintClicked();
                    LevelControler.Instance.mosaicGamePanelHolder.GetComponent<MosaicGameManager>().ShowHint();
                }
            }
            else if (gameMode == (int)Modes.memoryGame)
            {
                // Memory hints need the minus-coins display hidden, pairs still left to find, and
                // fewer than two cards currently clicked. If any check fails, nothing is charged.
                if(LevelControler.Instance.minusCoinsHolder.activeInHierarchy == false && cardGamePanelHolder.GetComponent<MemoryGameManager>().numberOfPairs > MemoryGameManager.hits && MemoryGameManager.clickedCards.Count < 2)
                {
                    StartCoroutine("ShowMinusCoinsAnimation");
                    GlobalVariables.coins -= GlobalVariables.hintCost;
                    PlayerPrefs.SetInt("Coins", GlobalVariables.coins);
                    PlayerPrefs.Save();
                    StopCoroutine("PLayHintButtonAnimation");
                    StartCoroutine("PLayHintButtonAnimation");
                    SoundManager.Instance.Play_HintClicked();
                    MemoryGameManager.memoryGameManager.ShowHint();

                }
            }
        }
        else
        {
            // Amazon builds take no coins. hintFillStartTime is stamped with the current time and
            // the refill coroutine starts. HintButtonPressed reads that timestamp to save the
            // remainder if the game pauses mid-refill.
            if (gameMode != (int)Modes.mosaicGame && gameMode != (int)Modes.memoryGame)
            {
                if (hintedObjectIndex == -1)
                {
                    hintedObjectIndex = UnityEngine.Random.Range(0, currentHiddenObjects.Count);
                    hintedGameObject = currentHiddenObjects[hintedObjectIndex];
                }

                if (gameMode == (int)Modes.flashlight)
                {
                    flashLightHolder.transform.GetChild(0).GetComponent<FlashLightControler>().hintObjectPosition = currentHiddenObjects[hintedObjectIndex].transform.position;
                    flashLightHolder.transform.GetChild(0).GetComponent<FlashLightControler>().GoToHintObject();
                }

                hintFillStartTime = Time.time;
                StartCoroutine("HintProgressCoroutine");
                // Hidden-object modes disable the button found by name under hintButtonAnimator,
                // while mosaic and memory modes use LevelControler.Instance.hintButton. All three
                // dim the icon to 0.33 alpha.
                LevelControler.Instance.hintButtonAnimator.transform.Find("HintButton").GetComponent<Button>().enabled = false;
                StopCoroutine("PLayHintButtonAnimation");

                if (gameMode != (int)Modes.anagram)
                {
                    SetObjectPositionToCanvasPosition(LevelControler.Instance.hintHolder, currentHiddenObjects[hintedObjectIndex].transform.FindChild("AnimationHolder/Pivot").transform.position);
                }
                if (gameMode == (int)Modes.findTheDifference)
                {
                    SetObjectPositionToCanvasPosition(LevelControler.Instance.findTheDifferenceHintHolder, currentHiddenObjects[hintedObjectIndex].transform.FindChild("AnimationHolder/Pivot").transform.position + new Vector3(halfScreenWidth, 0, 0));
                    LevelControler.Instance.findTheDifferenceHintHolder.transform.GetChild(0).GetComponent<Animator>().Play("HintActive", 0, 0);
                }
                if (gameMode != (int)Modes.anagram)
                {
                    LevelControler.Instance.hintHolder.transform.GetChild(0).GetComponent<Animator>().Play("HintActive", 0, 0);
                }
                else
                {
                    // Same row lookup as the non-Amazon path: reveal the anagram row, or place the
                    // marker on a translation row.
                    for (int i = 0; i < LevelControler.Instance.hiddenObjectsHolderInterface.childCount; i++)
                    {
                        if (LevelControler.Instance.hiddenObjectsHolderInterface.GetChild(i).GetChild(1).GetComponent<Text>().text == currentHiddenObjects[hintedObjectIndex].anagram)
                        {
                            StartCoroutine(ChangeAnagramIntoTranslation(LevelControler.Instance.hiddenObjectsHolderInterface.GetChild(i).GetChild(1).GetComponent<Text>(), currentHiddenObjects[hintedObjectIndex].translation));
                            LevelControler.Instance.hiddenObjectsHolderInterface.GetChild(i).GetComponent<Animator>().Play("HiddenObjectAnagramSolve", 0, 0);
                            break;
                        }
                        if (LevelControler.Instance.hiddenObjectsHolderInterface.GetChild(i).GetChild(1).GetComponent<Text>().text == currentHiddenObjects[hintedObjectIndex].translation)
                        {
                            SetObjectPositionToCanvasPosition(LevelControler.Instance.hintHolder, currentHiddenObjects[hintedObjectIndex].transform.FindChild("AnimationHolder/Pivot").transform.position);
                            LevelControler.Instance.hintHolder.transform.GetChild(0).GetComponent<Animator>().Play("HintActive", 0, 0);
                            break;
                        }
                    }
                }
                LevelControler.Instance.hintButtonIcon.color = new Color(1, 1, 1, 0.33f);
                SoundManager.Instance.Play_HintClicked();
                
            }
            else if (gameMode == (int)Modes.mosaicGame)
            {
                // Same start conditions as the non-Amazon mosaic case, but a refill timer replaces
                // the coin charge.
                if (MosaicGameManager.gameStarted == true && LevelControler.Instance.mosaicGamePanelHolder.GetComponent<MosaicGameManager>().CheckIfAllElementsAreSet() == false)
                {
                    LevelControler.Instance.hintHolder.transform.GetChild(0).GetComponent<Animator>().Play("HintActive", 0, 0);
                    hintFillStartTime = Time.time;
                    StartCoroutine("HintProgressCoroutine");
                    LevelControler.Instance.hintButton.enabled = false;
                    StopCoroutine("PLayHintButtonAnimation");
                    SoundManager.Instance.Play_HintClicked();
                    LevelControler.Instance.hintButtonIcon.color = new Color(1, 1, 1, 0.33f);
                    LevelControler.Instance.mosaicGamePanelHolder.GetComponent<MosaicGameManager>().ShowHint();
                }
               
            }
            else if(gameMode == (int)Modes.memoryGame)
            {
                // Same conditions as the non-Amazon memory case. The minus-coins check still
                // applies even though no coins are taken here.
                if (LevelControler.Instance.minusCoinsHolder.activeInHierarchy == false && cardGamePanelHolder.GetComponent<MemoryGameManager>().numberOfPairs > MemoryGameManager.hits && MemoryGameManager.clickedCards.Count < 2)
                {
                    SoundManager.Instance.Play_HintClicked();
                    hintFillStartTime = Time.time;
                    StartCoroutine("HintProgressCoroutine");
                    LevelControler.Instance.hintButton.enabled = false;
                    StopCoroutine("PLayHintButtonAnimation");
                    LevelControler.Instance.hintButtonIcon.color = new Color(1, 1, 1, 0.33f);
                    MemoryGameManager.memoryGameManager.ShowHint();
                }
            }
           
        }
        
    }

   
    /// <summary>
    /// Delays the label swap by 0.25 s. Until then the row still shows the anagram, which is why
    /// HintButtonPressed checks the HiddenObjectAnagramSolve state before charging again.
    /// </summary>
    public IEnumerator ChangeAnagramIntoTranslation(Text textComponent, string translationText)
    {
        yield return new WaitForSeconds(0.25f);
        textComponent.text = translationText;
    }

    /// <summary>
    /// Setting gamePaused to true and gameStarted to false makes HintButtonPressed and the pause
    /// countdown do nothing from here on. UnpauseGame can then act only through its shop popup
    /// branch.
    /// </summary>
    public void GameOver()
    {
        gamePaused = true;
        gameStarted = false;
        StopCoroutine("PLayHintButtonAnimation");
        // The game-over screen comes from a coroutine later on, while the difficulty prefs and the
        // score text are set in this same frame.
        StartCoroutine("ShowGameOverScreenAfterDelay");
        SetPrefsForDifficultiesForSelectedWorld();
        LevelControler.Instance.gameOverScoreText.text = score.ToString();
    }
}
