/*
 * Turns a short press-and-release into a 2D raycast, then checks the hit object against the
 * currently offered hidden objects before running ElementHitFunction or ElementMissFunction. A hit
 * scores points scaled by a multiplier that only grows while finds stay within bonusTime of each
 * other. It then swaps in the next object from the remaining list and ends the round once nothing
 * is offered. A miss closes the bonus window, plays a pooled miss effect and counts rapid misses
 * toward a lockout coroutine. Update ignores taps until gameStarted is true and gamePaused is
 * false, so StartGame (or the tutorial) must run first; mosaic, memory and story modes skip this
 * tap handling, and find-the-difference mode splits the screen between two cameras.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class GameplayManager : MonoBehaviour {
	
	/// <summary>
	/// Increases a whole divisor from 1 until ratio times divisor, rounded to two decimals, equals
	/// its nearest integer, and returns that product and divisor as width and height. For 1920x1080
	/// the ratio is 1.777…; divisors 1 to 8 give 1.78, 3.56, 5.33, 7.11, 8.89, 10.67, 12.44 and
	/// 14.22, none of them whole, while 9 gives 16.00, so the result is (16, 9).
	/// </summary>
	public static Vector2 GetAspectRatio(int x,int y) {
		float aspectRatio = (float)x/y;
		int divideBy = 0;
		while(true) {
			divideBy++;
			if(System.Math.Round(aspectRatio*divideBy,2) == Mathf.RoundToInt(aspectRatio*divideBy)) {
				break;
			}
		}
		return new Vector2((float)System.Math.Round(aspectRatio*divideBy,2),divideBy);
	}
	
	/// <summary>
	/// In-place Fisher-Yates shuffle: each slot from the end swaps with a random slot at or before
	/// it. The int overload of Random.Range excludes its upper bound, so n + 1 lets k equal n.
	/// Lists of zero or one element are left unchanged.
	/// </summary>
	public void ShuffleListElements<T>(List<T> list) {
		var n = list.Count;
		
		while (n > 1) {
			n--;
			var k = UnityEngine.Random.Range(0,n + 1);
			var value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}
	
	/// <summary>
	/// Both branches reset the score and multiplier. Mosaic mode also hands the round to
	/// MosaicGameManager. When a tutorial object exists, gamePaused and gameStarted are not
	/// touched here, so taps stay blocked until they are set elsewhere.
	/// </summary>
	void StartGame() {
		
		if(gameMode != (int)Modes.mosaicGame) {
			if(tutorialObject != null) {
				tutorialObject.GetComponent<TutorialManager>().ShowTutorial();
			}
			
			score = 0;
			
			currentBonusPointsMultiplier = 1;
			
			if(tutorialObject == null) {
				gamePaused = false;
				gameStarted  = true;
			}
			
			
			if(!GlobalVariables.isAmazon && gameMode != (int)Modes.storyMode) {
				StartCoroutine("PLayHintButtonAnimation");
			}
			
			
			bonusTimeLeftWhenPaused = 0f;
			
			// Placing the start bonusTime plus two seconds in the past means the bonus window has
			// already expired, so the first find scores base points and sets the multiplier to 2.
			bonusTimerStartTime = Time.time - bonusTime - 2f;
			
			if(GlobalVariables.isAmazon && gameMode != (int)Modes.storyMode) {
				StartCoroutine("PLayHintButtonAnimation");
			}
			
		} 
		
		if(gameMode == (int)Modes.mosaicGame) {
			if(tutorialObject != null) {
				tutorialObject.GetComponent<TutorialManager>().ShowTutorial();
			}
			
			score = 0;
			
			currentBonusPointsMultiplier = 1;
			
			if(tutorialObject == null) {
				gamePaused = false;
				gameStarted  = true;
			}
			
			if(!GlobalVariables.isAmazon) {
				StartCoroutine("PLayHintButtonAnimation");
			}
			
			bonusTimeLeftWhenPaused = 0f;
			
			bonusTimerStartTime = Time.time - bonusTime - 2f;
			
			// In mosaic mode with isAmazon, a timed hint fill starts from now instead of the hint
			// button animation.
			if(GlobalVariables.isAmazon) {
				hintFillStartTime = Time.time;
				StartCoroutine("HintProgressCoroutine");
			}
			
			LevelControler.Instance.mosaicGamePanelHolder.GetComponent<MosaicGameManager>().StartGame();
		}
		
		
	}
	
	/// <summary>
	/// Delays StartGame by 2.9 seconds of scaled time.
	/// </summary>
	IEnumerator StartGameCountdownPhase() {
		yield return new WaitForSeconds(2.9f);
		StartGame();
	}
	
	/// <summary>
	/// Returns the collider transform whose grandparent carries ObjectProperties, looking only at
	/// the first two hits, or null. Every hit transform must have a parent and a grandparent. In
	/// scene-parts mode pos is used as a world point directly and cam is not used.
	/// </summary>
	Transform RaycastFunction2D(Vector3 pos, Camera cam) {
		RaycastHit2D[] hits;
		if(gameMode != (int)Modes.sceneParts)
			hits = Physics2D.RaycastAll(cam.ScreenToWorldPoint(pos), Vector2.zero);
		else 
			hits = Physics2D.RaycastAll(pos, Vector2.zero);
		
		
		if(hits.Length > 0)
		{
			if(hits[0].transform.parent.parent.GetComponent<ObjectProperties>() != null) 
			{
				return hits[0].transform;
			} 
			else 
			{
				if(hits.Length > 1) 
				{
					if(hits[1].transform.parent.parent.GetComponent<ObjectProperties>() != null) 
					{
						return hits[1].transform;
					}
				}   
			}
		}
		return null;
	}
	
	/// <summary>
	/// Invoked 0.2 seconds after a press, so a release that comes later is not treated as a tap and
	/// is ignored.
	/// </summary>
	public void SetTouchToBeSwipe() {
		isTap = false;
	}
	
	void Update() {
		
		if(gameMode != (int)Modes.mosaicGame && gameMode != (int)Modes.memoryGame && gameMode != (int)Modes.storyMode) { 
			if(Input.GetMouseButtonDown(0) && gameStarted == true && gamePaused == false && EventSystem.current.currentSelectedGameObject == null) {
				isTap = true;
				// Cancelling first restarts the 0.2 second window on every new press instead of
				// letting an older invoke end it early.
				CancelInvoke("SetTouchToBeSwipe");
				Invoke("SetTouchToBeSwipe",0.2f);
			}
			
			if(Input.GetMouseButtonUp(0)  && isTap && gameStarted == true && gamePaused == false && EventSystem.current.currentSelectedGameObject == null && isZooming == false) {
				Transform colliderHit;
				
				// In find-the-difference mode, taps on the left half of the screen use the main camera and taps on
				// the right half use the difference camera.
				if(gameMode == (int)Modes.findTheDifference) {
					if(Input.mousePosition.x <= Screen.width/2)
						colliderHit = RaycastFunction2D(Input.mousePosition,Camera.main);
					else 
						colliderHit = RaycastFunction2D(Input.mousePosition,findTheDifferenceCamera.GetComponent<Camera>());
				} else {
					colliderHit = RaycastFunction2D(Input.mousePosition,Camera.main);
				}
				
				
				if(colliderHit != null) {
					// Only objects in currentHiddenObjects count, so hitting a hidden object that
					// is not yet offered is a miss.
					if(currentHiddenObjects.Contains(colliderHit.transform.parent.parent.GetComponent<ObjectProperties>())) {
						if(gameMode != (int)Modes.flashlight) {
							ElementHitFunction(colliderHit);
						} else {
							// In flashlight mode the object must also be inside the flashlight, otherwise
							// the tap is a miss.
							if(flashLightHolder.transform.GetChild(0).GetComponent<FlashLightControler>().objectsInsideFlashlight.Contains(colliderHit.transform.parent.parent.GetComponent<ObjectProperties>())) {
								ElementHitFunction(colliderHit);
							} else {
								ElementMissFunction();
							}
						}
					} else {
						ElementMissFunction();
					}
				} else {
					ElementMissFunction();
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(gamePaused == true) {
				UnpauseGame();
			} else {
				PauseGame();
			}
		}
		
		// The C key scores the first offered object through the same path as a tap, using its
		// AnimationHolder/ObjectSprite child.
		if(Input.GetKeyDown(KeyCode.C)) {
			if(gameMode == (int)Modes.regular || gameMode == (int)Modes.timeAttack || gameMode == (int)Modes.pictures || gameMode == (int)Modes.silhouettes || gameMode == (int)Modes.anagram || gameMode == (int)Modes.flashlight || gameMode == (int)Modes.findTheDifference) {
				if(currentHiddenObjects.Count > 0) {
					ElementHitFunction(currentHiddenObjects[0].transform.Find("AnimationHolder/ObjectSprite"));
				}
			}
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow))
			GlobalVariables.basicPointsValue += 10000;
		
		if(Input.GetKeyDown(KeyCode.DownArrow))
			GlobalVariables.basicPointsValue -= 10000;
		
	}
	
	/// <summary>
	/// Setting both the start time and the paused remainder to -bonusTime puts the bonus window in
	/// the past, so the next find scores only base points. A miss within clicksTimeoutTime of the
	/// previous miss or hit increments the counter; a later miss only restarts the timing. With a
	/// max of 3 and a timeout of 1 second, misses at 0.0, 0.5, 0.9 and 1.2 take the counter to 0,
	/// 1, 2, 3, which resets it and starts the lockout.
	/// </summary>
	void ElementMissFunction() {
		bonusTimerStartTime = -bonusTime;
		bonusTimeLeftWhenPaused = -bonusTime;
		LevelControler.Instance.bonusPointsTimeBar.fillAmount = 0f;
		ObjectMissAnimationPlay();
		if(Time.time < clicksTimeoutStartTime + clicksTimeoutTime) {
			clicksTimeoutStartTime = Time.time;
			clicksTimeoutCounter++;
			if(clicksTimeoutCounter == clicksTimeoutMaxClicks) {
				clicksTimeoutCounter = 0;
				StartCoroutine("PauseCountDownAfterRepetitveClicks");
			}
		} else {
			clicksTimeoutStartTime = Time.time;
		}
		SoundManager.Instance.Play_Wrong();
	}
	
	public void ElementHitFunction(Transform colliderHit) {
		
		
		// The collider is disabled first so that the same object cannot be scored twice.
		colliderHit.GetComponent<BoxCollider2D>().enabled = false;
		
		int tempIndex = currentHiddenObjects.IndexOf(colliderHit.transform.parent.parent.GetComponent<ObjectProperties>());
		
		
		// Inside the window the award uses the current multiplier, which then rises up to the max.
		// Outside it, the award is base points and the multiplier is set to 2. With base 100 and a
		// max of 4, quick finds score 100, 200, 300, 400, 400.
		if(bonusTimerStartTime + bonusTime > Time.time) {
			AddPoints(basicPointsValue * currentBonusPointsMultiplier);
			coinsCollected += 2;
			ObjectHitAnimationPlay(colliderHit.transform.parent.FindChild("Pivot").transform.position,basicPointsValue * currentBonusPointsMultiplier);
			if(currentBonusPointsMultiplier < maxBonusPointsMultiplier) {
				currentBonusPointsMultiplier++;
			}
			bonusTimerStartTime = Time.time;
		} else {
			// The multiplier is set to 1 before the hit effect, so the popup shows X 1.
			currentBonusPointsMultiplier = 1;
			AddPoints(basicPointsValue);
			bonusTimerStartTime = Time.time;
			coinsCollected += 1;
			ObjectHitAnimationPlay(colliderHit.transform.parent.FindChild("Pivot").transform.position,basicPointsValue);
			currentBonusPointsMultiplier = 2;
		}
		// When the found object is the hinted one, the hint is cleared and hintHolder is moved
		// off-screen to -2200 with its animator reset; anagram mode keeps it.
		if(hintedObjectIndex != -1 && hintedObjectIndex == tempIndex && gameMode != (int)Modes.anagram ) 
		{
			hintedObjectIndex = -1;
			LevelControler.Instance.hintHolder.GetComponent<RectTransform>().anchoredPosition = new Vector3(-2200f,0f,0f);
			LevelControler.Instance.hintHolder.transform.GetChild(0).GetComponent<Animator>().Play("HintIdle",0,0f);
			
		}
		
		// The next remaining object is enabled and appended before the found one is removed, so
		// tempIndex still points at the found object when the interface refresh reads it. Scene-parts
		// mode enables the ScenePartImage child instead.
		if(remainingHiddenObjectsList.Count > 0) 
		{ 
			if(gameMode != (int)Modes.sceneParts){
				remainingHiddenObjectsList[0].transform.FindChild("AnimationHolder/ObjectSprite").GetComponent<Collider2D>().enabled = true;
				
			} else {
				remainingHiddenObjectsList[0].transform.FindChild("AnimationHolder/ScenePartImage").GetComponent<Collider2D>().enabled = true;
			}
			currentHiddenObjects.Add(remainingHiddenObjectsList[0]);
		}
		RefreshInterfaceOfferedHiddenObjects(currentHiddenObjects[tempIndex]);
		
		if(remainingHiddenObjectsList.Count > 0) {
			remainingHiddenObjectsList.RemoveAt(0);
		}
		currentHiddenObjects.RemoveAt(tempIndex);
		
		
		// Removing the found object shifts later indices down by one, so the hinted index is
		// looked up again from hintedGameObject.
		if(hintedObjectIndex != -1 && hintedObjectIndex > tempIndex) 
		{
			hintedObjectIndex = currentHiddenObjects.IndexOf(hintedGameObject);
		}
		
		StopCoroutine("BonusProgresBarCoroutine");//bonusul se reporneste de la SFARSITUL OBIECTULUI
		// Stopping by name halts only coroutines started with a string, which is how both bar
		// coroutines are started here.
		StopCoroutine("BonusProgresBarCoroutineAfterPause");
		StartCoroutine("BonusProgresBarCoroutine");
		
		if(gameMode != (int)Modes.findTheDifference) {
			colliderHit.transform.parent.GetComponent<Animator>().Play("ObjectClicked",0,0f);
		}
		
		if(gameMode == (int)Modes.findTheDifference) {
			LevelControler.Instance.findTheDifferenceText.text = ((hiddenObjectsNumber - currentHiddenObjects.Count).ToString() + " / " + hiddenObjectsNumber.ToString());
		}
		
		// An object with its own click sound plays it on its AudioHolder source after stopping its
		// idle sound; otherwise the generic correct sound plays.
		if(colliderHit.transform.parent.parent.GetComponent<ObjectProperties>().soundClick != null && (SoundManager.soundOn == 1)) {
			
			colliderHit.transform.parent.FindChild("AudioHolder").GetComponent<AudioSource>().Stop();
			
			colliderHit.transform.parent.parent.GetComponent<ObjectProperties>().StopIdleSoundCoroutine();
			colliderHit.transform.parent.FindChild("AudioHolder").GetComponent<AudioSource>().clip = colliderHit.transform.parent.parent.GetComponent<ObjectProperties>().soundClick;
			
			colliderHit.transform.parent.FindChild("AudioHolder").GetComponent<AudioSource>().Play();
		} else {
			SoundManager.Instance.Play_CorrectClick();
		}
		
		if(colliderHit.transform.parent.FindChild("ParticlesHolder").GetComponent<ParticleSystem>() != null) {
			
			colliderHit.transform.parent.FindChild("ParticlesHolder").GetComponent<ParticleSystem>().Play();
		}
		
		//reinitializare contor pentru colldown intre cliuri
		clicksTimeoutStartTime = Time.time;
		clicksTimeoutCounter = 0;
		//reinitializare contor pentru colldown intre cliuri
		
		if(!GlobalVariables.isAmazon)
		{
			// Restarting the coroutine runs the hint button animation again from its beginning
			// after each find.
			StopCoroutine("PLayHintButtonAnimation");
			StartCoroutine("PLayHintButtonAnimation");
		}
		
		// The refill above keeps the offered list filled while remaining objects exist, so an
		// empty list means every object was found.
		if(currentHiddenObjects.Count == 0) {
			GameOver();
		}
		
	}
	
	/// <summary>
	/// Uses the first inactive miss effect in the pool, placed at the tap's world position with z
	/// set to 0. If every pooled effect is active, nothing is shown.
	/// </summary>
	public void ObjectMissAnimationPlay() {
		for(int i = 0; i < LevelControler.Instance.missGraphicsPool.Length ; i++) {
			if(LevelControler.Instance.missGraphicsPool[i].activeInHierarchy == false) {
				Vector3 posRemap = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				posRemap.z = 0f;
				
				LevelControler.Instance.missGraphicsPool[i].SetActive(true);
				SetObjectPositionToCanvasPosition(LevelControler.Instance.missGraphicsPool[i],posRemap);
				LevelControler.Instance.missGraphicsPool[i].transform.GetChild(0).GetComponent<Animator>().Play("ObjectMiss",0,0f);
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Uses the first inactive hit effect in the pool. In find-the-difference mode, taps on the right half shift the
	/// effect by halfScreenWidth so it lands on the right-hand scene.
	/// </summary>
	public void ObjectHitAnimationPlay(Vector3 position,int pointsNumber) { 
		for(int i = 0; i < LevelControler.Instance.hitGraphicsPool.Length ; i++) {
			if(LevelControler.Instance.hitGraphicsPool[i].activeInHierarchy == false) {
				LevelControler.Instance.hitGraphicsPool[i].SetActive(true);
				if(gameMode != (int)Modes.findTheDifference) {
					SetObjectPositionToCanvasPosition(LevelControler.Instance.hitGraphicsPool[i],position);
				} else {
					if(Input.mousePosition.x <= Screen.width/2)
					{
						SetObjectPositionToCanvasPosition(LevelControler.Instance.hitGraphicsPool[i],position);
					}
					else 
					{
						SetObjectPositionToCanvasPosition(LevelControler.Instance.hitGraphicsPool[i],position + new Vector3(halfScreenWidth,0f,0f));
					}
				}
				
				if(gameMode != (int)Modes.memoryGame) {
					LevelControler.Instance.hitGraphicsPool[i].GetComponent<ObjectHitHolderInterface>().SetXText("X " + currentBonusPointsMultiplier.ToString());
				} else {
					LevelControler.Instance.hitGraphicsPool[i].GetComponent<ObjectHitHolderInterface>().SetXText(string.Empty);
				}
				
				// The text is built from basicPointsValue, times 3 in memory mode, and not from the
				// multiplied award. Thousands are separated by dots: 2,500,000 becomes
				// "2.500.000 PTS" and 1,500 becomes "1.500 PTS".
				string tempStr = string.Empty;
				
				if(gameMode != (int)Modes.memoryGame) {
					if(basicPointsValue >= 1000000) {
						tempStr  += ((basicPointsValue/1000000).ToString() + ".");
						tempStr  += (((basicPointsValue%1000000)/1000).ToString("000") + "." + (basicPointsValue%1000).ToString("000") + " PTS");
					} else if(basicPointsValue >= 1000) {
						tempStr +=  ((basicPointsValue/1000).ToString() + "." + (basicPointsValue%1000).ToString("000") + " PTS");
					} else if(basicPointsValue < 1000) {
						tempStr +=  (basicPointsValue.ToString() + " PTS");
					}
				} else {
					if(basicPointsValue*3 >= 1000000) {
						tempStr  += ((basicPointsValue*3/1000000).ToString() + ".");
						tempStr  += (((basicPointsValue*3%1000000)/1000).ToString("000") + "." + (basicPointsValue*3%1000).ToString("000") + " PTS");
					} else if(basicPointsValue *3 >= 1000) {
						tempStr +=  ((basicPointsValue*3/1000).ToString() + "." + (basicPointsValue*3%1000).ToString("000") + " PTS");
					} else if(basicPointsValue*3 < 1000) {
						tempStr +=  ((basicPointsValue*3).ToString() + " PTS");
					}
				}
				
				LevelControler.Instance.hitGraphicsPool[i].GetComponent<ObjectHitHolderInterface>().SetPointsNumberText(tempStr);
				
				// Outside find-the-difference mode the direction comes from the world position against x ±4 and y
				// ±4.17; in that mode it comes from the tap's screen fractions 0.3, 0.5 and 0.7. The
				// checks run in order, so the first match wins, and positions near the centre get
				// the plain animation.
				if(gameMode != (int)Modes.findTheDifference) {
					if(position.x >= 4f && position.y >= 0f ||position.x >= 0f && position.y >= 4.17f) {
						LevelControler.Instance.hitGraphicsPool[i].transform.GetChild(0).GetComponent<Animator>().Play("ObjectCorrectHitRightUp",0,0f);
					} else if(position.x >= 4f && position.y <= 0f || position.x >= 0f && position.y <= -4.17f) {
						LevelControler.Instance.hitGraphicsPool[i].transform.GetChild(0).GetComponent<Animator>().Play("ObjectCorrectHitRightDown",0,0f);
					} else if(-4f >= position.x && position.y >= 0f || 0f >= position.x && position.y >= 4.17f) {
						LevelControler.Instance.hitGraphicsPool[i].transform.GetChild(0).GetComponent<Animator>().Play("ObjectCorrectHitLeftUp",0,0f);
					} else if(-4f >= position.x && position.y <= 0f || 0f >= position.x && position.y <= -4.17f) {
						LevelControler.Instance.hitGraphicsPool[i].transform.GetChild(0).GetComponent<Animator>().Play("ObjectCorrectHitLeftDown",0,0f);
					} else {
						LevelControler.Instance.hitGraphicsPool[i].transform.GetChild(0).GetComponent<Animator>().Play("ObjectCorrectHit",0,0f);
					}
				} else {
					if(Input.mousePosition.x >  Screen.width * 0.7f && Input.mousePosition.y > Screen.height/2 || Input.mousePosition.x >  Screen.width/2 && Input.mousePosition.y > Screen.height * 0.7f) {
						LevelControler.Instance.hitGraphicsPool[i].transform.GetChild(0).GetComponent<Animator>().Play("ObjectCorrectHitRightUp",0,0f);
					} else if(Input.mousePosition.x > Screen.width * 0.7f && Input.mousePosition.y < Screen.height/2 || Input.mousePosition.x > Screen.width/2 && Input.mousePosition.y < Screen.height * 0.3f) {
						LevelControler.Instance.hitGraphicsPool[i].transform.GetChild(0).GetComponent<Animator>().Play("ObjectCorrectHitRightDown",0,0f);
					} else if(Input.mousePosition.x < Screen.width * 0.3f && Input.mousePosition.y > Screen.height/2 ||  Input.mousePosition.x < Screen.width/2 && Input.mousePosition.y > Screen.height *0.7f) {
						LevelControler.Instance.hitGraphicsPool[i].transform.GetChild(0).GetComponent<Animator>().Play("ObjectCorrectHitLeftUp",0,0f);
					} else if(Input.mousePosition.x < Screen.width * 0.3f && Input.mousePosition.y < Screen.height/2 || Input.mousePosition.x < Screen.width/2 && Input.mousePosition.y < Screen.height * 0.3f) {
						LevelControler.Instance.hitGraphicsPool[i].transform.GetChild(0).GetComponent<Animator>().Play("ObjectCorrectHitLeftDown",0,0f);
					} else {
						LevelControler.Instance.hitGraphicsPool[i].transform.GetChild(0).GetComponent<Animator>().Play("ObjectCorrectHit",0,0f);
					}
					
					
					// Each difference uses two consecutive pool slots: one marker at the position
					// and one shifted by halfScreenWidth onto the other scene.
					for(int j = 0; j < LevelControler.Instance.findTheDifferencePool.Length; j++) {
						if(LevelControler.Instance.findTheDifferencePool[j].activeInHierarchy == false) {
							LevelControler.Instance.findTheDifferencePool[j].SetActive(true);
							SetObjectPositionToCanvasPosition(LevelControler.Instance.findTheDifferencePool[j],position);
							LevelControler.Instance.findTheDifferencePool[j].transform.GetChild(0).GetComponent<Animator>().Play("FindTheDifferenceCorrectFound",0,0f);
							
							LevelControler.Instance.findTheDifferencePool[j + 1].SetActive(true);
							SetObjectPositionToCanvasPosition(LevelControler.Instance.findTheDifferencePool[j + 1],position + new Vector3(halfScreenWidth,0f,0f));
							LevelControler.Instance.findTheDifferencePool[j + 1].transform.GetChild(0).GetComponent<Animator>().Play("FindTheDifferenceCorrectFound",0,0f);
							
							break;
						}
					}
				}
				
				// Only one hit effect is started per call.
				break;
			}
		}
	}
	
}
