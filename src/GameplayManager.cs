/*
 * Sets up one level when the scene starts. Start reads the chosen mode and tuning values from
 * GlobalVariables and finds the holder of searchable objects. A per-mode switch then builds the
 * optional tutorial and destroys the cameras, panels and holders that belong to other modes. Next
 * it gathers ambient and idle AudioSources. For the object-search modes it fills
 * remainingHiddenObjectsList with distinct candidates, moves some into currentHiddenObjects and
 * builds one on-screen row for each. The last world, level and two object names go back into
 * GlobalVariables, so replaying the same level keeps those two objects among the picks; memory,
 * mosaic and story modes build no search lists here.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public partial class GameplayManager : MonoBehaviour
{
    /// <summary>
    /// Unity calls this once before the first frame. Order matters: hiddenObjectsHolder must be
    /// found before the switch, because the scene-parts case parents new parts under it and the
    /// search setup further down enumerates its children.
    /// </summary>
    void Start()
    {
        gameMode = GlobalVariables.gameMode;

        hiddenObjectsNumber = GetNumberOfHiddenObjects();
        // Together with hiddenObjectsNumber this bounds how many search rows are built: the row
        // loop below stops at whichever of the two is smaller.
        numberOfOfferedObjectsForSearching = GlobalVariables.numberOfOfferedObjectsForSearching;
        hintCountDownTime = GlobalVariables.hintCountDownTime;
        timeAttackModeTime = GlobalVariables.timeAttackModeTime;
        basicPointsValue = GlobalVariables.basicPointsValue;
        maxBonusPointsMultiplier = GlobalVariables.maxBonusMultiplier;
        bonusTime = GlobalVariables.bonusTime;
        coinsCollected = 0;

        // Zoom state starts cleared; the find-the-difference, scene-parts, mosaic, memory and
        // story cases also remove the CameraZoom component from the main camera.
        isMovingZoomedImage = false;
        isZooming = false;
        isZoomedIn = false;

        // Scene parts are UI elements built at run time under the gameplay canvas; every other
        // mode searches the objects placed under SceneHolder/ObjectsHolder. The path for the
        // current mode must exist, since the holder is used below without a null check.
        if (gameMode != (int)Modes.sceneParts)
        {
            hiddenObjectsHolder = GameObject.Find("SceneHolder/ObjectsHolder");
        }
        else
        {
            hiddenObjectsHolder = GameObject.Find("ScenePrefab/Canvas/GameplayPanel/ScenePartsHolder");
        }

        // Only very wide screens are affected: a 2340 by 1080 display has an aspect of about 2.17
        // and gets the fixed size, while 1920 by 1080 gives about 1.78 and keeps the size set in
        // the scene.
        if (Camera.main.aspect > 2f)
        {
            Camera.main.orthographicSize = 4.98f;
        }

        // Each case keeps what its own mode needs and destroys the rest. Destroy takes effect at
        // the end of the frame, so objects removed here, including hiddenObjectsHolder in the
        // mosaic and story cases, can still be read later in this same Start call.
        switch (gameMode)
        {
            case ((int)Modes.regular):

                // A tutorial is shown only while this mode's completion flag is unset; every case
                // except story mode repeats this block with its own flag.
                if (!GlobalVariables.tutorialCompletedRegular)
                {
                    // Instantiate appends "(Clone)" to the name, so the prefab's name is copied
                    // back onto the instance.
                    tutorialObject = Instantiate(tutorialPrefab).transform;
                    tutorialObject.name = tutorialPrefab.name;
                    // SetParent keeps the world transform by default, so the local scale is reset
                    // afterwards; zeroing both offsets puts the rect's edges exactly on its
                    // anchors inside the menu manager.
                    tutorialObject.SetParent(menuManager.transform);
                    RectTransform tutRect = tutorialObject.GetComponent<RectTransform>();
                    tutRect.offsetMin = Vector2.zero;
                    tutRect.offsetMax = Vector2.zero;
                    tutorialObject.localScale = Vector3.one;
                }

                Camera.main.GetComponent<Animator>().enabled = false;
                // Most cases repeat this list of removals; a case that needs one of these objects
                // leaves its line out, as flashlight keeps flashLightHolder and scene parts keeps
                // textureRenderCamera.
                Destroy(flashLightHolder);
                Destroy(findTheDifferenceCamera);
                Destroy(LevelControler.Instance.findTheDifferenceFrameHolder);
                // The mosaic panel is removed through its parent, so the whole surrounding object
                // goes with it.
                Destroy(LevelControler.Instance.mosaicGamePanelHolder.transform.parent.gameObject);
                Destroy(cardGamePanelHolder);
                Destroy(LevelControler.Instance.memoryGameInterfaceHolder);
                Destroy(textureRenderCamera);
                Destroy(LevelControler.Instance.storyCanvas);
                break;
            case ((int)Modes.timeAttack):

                if (!GlobalVariables.tutorialCompletedTimeAttack)
                {
                    tutorialObject = Instantiate(tutorialPrefab).transform;
                    tutorialObject.name = tutorialPrefab.name;
                    tutorialObject.SetParent(menuManager.transform);
                    RectTransform tutRect = tutorialObject.GetComponent<RectTransform>();
                    tutRect.offsetMin = Vector2.zero;
                    tutRect.offsetMax = Vector2.zero;
                    tutorialObject.localScale = Vector3.one;
                }

                Camera.main.GetComponent<Animator>().enabled = false;
                Destroy(flashLightHolder);
                Destroy(findTheDifferenceCamera);
                Destroy(LevelControler.Instance.findTheDifferenceFrameHolder);
                // The minutes come from integer division: with 150 the timer gets 2 minutes and
                // 150 % 60 = 30 seconds.
                LevelControler.Instance.timeAttackTimerHolder.minutes = timeAttackModeTime / 60;
                LevelControler.Instance.timeAttackTimerHolder.seconds = timeAttackModeTime % 60;
                Destroy(LevelControler.Instance.mosaicGamePanelHolder.transform.parent.gameObject);
                Destroy(cardGamePanelHolder);
                Destroy(LevelControler.Instance.memoryGameInterfaceHolder);
                Destroy(textureRenderCamera);
                Destroy(LevelControler.Instance.storyCanvas);
                break;
            case ((int)Modes.pictures):

                if (!GlobalVariables.tutorialCompletedPictures)
                {
                    tutorialObject = Instantiate(tutorialPrefab).transform;
                    tutorialObject.name = tutorialPrefab.name;
                    tutorialObject.SetParent(menuManager.transform);
                    RectTransform tutRect = tutorialObject.GetComponent<RectTransform>();
                    tutRect.offsetMin = Vector2.zero;
                    tutRect.offsetMax = Vector2.zero;
                    tutorialObject.localScale = Vector3.one;
                }

                Camera.main.GetComponent<Animator>().enabled = false;
                Destroy(flashLightHolder);
                Destroy(findTheDifferenceCamera);
                Destroy(LevelControler.Instance.findTheDifferenceFrameHolder);
                Destroy(LevelControler.Instance.mosaicGamePanelHolder.transform.parent.gameObject);
                Destroy(cardGamePanelHolder);
                Destroy(LevelControler.Instance.memoryGameInterfaceHolder);
                Destroy(textureRenderCamera);
                Destroy(LevelControler.Instance.storyCanvas);
                break;
            case ((int)Modes.silhouettes):

                if (!GlobalVariables.tutorialCompletedSilhouettes)
                {
                    tutorialObject = Instantiate(tutorialPrefab).transform;
                    tutorialObject.name = tutorialPrefab.name;
                    tutorialObject.SetParent(menuManager.transform);
                    RectTransform tutRect = tutorialObject.GetComponent<RectTransform>();
                    tutRect.offsetMin = Vector2.zero;
                    tutRect.offsetMax = Vector2.zero;
                    tutorialObject.localScale = Vector3.one;
                }

                Camera.main.GetComponent<Animator>().enabled = false;
                Destroy(flashLightHolder);
                Destroy(findTheDifferenceCamera);
                Destroy(LevelControler.Instance.findTheDifferenceFrameHolder);
                Destroy(LevelControler.Instance.mosaicGamePanelHolder.transform.parent.gameObject);
                Destroy(cardGamePanelHolder);
                Destroy(LevelControler.Instance.memoryGameInterfaceHolder);
                Destroy(textureRenderCamera);
                Destroy(LevelControler.Instance.storyCanvas);
                break;
            case ((int)Modes.anagram):

                if (!GlobalVariables.tutorialCompletedAnagram)
                {
                    tutorialObject = Instantiate(tutorialPrefab).transform;
                    tutorialObject.name = tutorialPrefab.name;
                    tutorialObject.SetParent(menuManager.transform);
                    RectTransform tutRect = tutorialObject.GetComponent<RectTransform>();
                    tutRect.offsetMin = Vector2.zero;
                    tutRect.offsetMax = Vector2.zero;
                    tutorialObject.localScale = Vector3.one;
                }

                Camera.main.GetComponent<Animator>().enabled = false;
                Destroy(flashLightHolder);
                Destroy(findTheDifferenceCamera);
                Destroy(LevelControler.Instance.findTheDifferenceFrameHolder);
                Destroy(LevelControler.Instance.mosaicGamePanelHolder.transform.parent.gameObject);
                Destroy(cardGamePanelHolder);
                Destroy(LevelControler.Instance.memoryGameInterfaceHolder);
                Destroy(textureRenderCamera);
                Destroy(LevelControler.Instance.storyCanvas);
                break;
            case ((int)Modes.flashlight):

                if (!GlobalVariables.tutorialCompletedFlashlight)
                {
                    tutorialObject = Instantiate(tutorialPrefab).transform;
                    tutorialObject.name = tutorialPrefab.name;
                    tutorialObject.SetParent(menuManager.transform);
                    RectTransform tutRect = tutorialObject.GetComponent<RectTransform>();
                    tutRect.offsetMin = Vector2.zero;
                    tutRect.offsetMax = Vector2.zero;
                    tutorialObject.localScale = Vector3.one;
                }

                // Unlike the other cases, flashLightHolder is not destroyed here because this mode
                // uses it.
                Camera.main.GetComponent<Animator>().enabled = false;
                Destroy(findTheDifferenceCamera);
                Destroy(LevelControler.Instance.findTheDifferenceFrameHolder);
                Destroy(LevelControler.Instance.mosaicGamePanelHolder.transform.parent.gameObject);
                Destroy(cardGamePanelHolder);
                Destroy(LevelControler.Instance.memoryGameInterfaceHolder);
                Destroy(textureRenderCamera);
                Destroy(LevelControler.Instance.storyCanvas);
                break;
            case ((int)Modes.sceneParts):

                if (!GlobalVariables.tutorialCompletedSceneParts)
                {
                    tutorialObject = Instantiate(tutorialPrefab).transform;
                    tutorialObject.name = tutorialPrefab.name;
                    tutorialObject.SetParent(menuManager.transform);
                    RectTransform tutRect = tutorialObject.GetComponent<RectTransform>();
                    tutRect.offsetMin = Vector2.zero;
                    tutRect.offsetMax = Vector2.zero;
                    tutorialObject.localScale = Vector3.one;
                }

                // Scene-parts mode searches generated UI parts instead of placed objects, so the
                // placed-object holder and the zoom component are removed; textureRenderCamera is
                // kept because every part displays its target texture.
                Camera.main.GetComponent<Animator>().enabled = false;
                Destroy(flashLightHolder);
                Destroy(findTheDifferenceCamera);
                Destroy(LevelControler.Instance.findTheDifferenceFrameHolder);
                Destroy(GameObject.Find("SceneHolder/ObjectsHolder").gameObject);
                Destroy(Camera.main.GetComponent<CameraZoom>());

                GameObject sceneImageCopy;
                // Each part shows a window 0.428 wide and 0.07704 tall of the rendered texture, in
                // UV units; only the window's lower-left corner is random.
                float sceneViewRatioX = 0.428f;
                float sceneViewRatioY = 0.07704f;
                float definitionX;
                float definitionY;
                // hiddenObjectsNumber parts are created, named Part1 to PartN; these names are
                // what the replay check below compares against lastTwoObjects.
                for (int j = 0; j < hiddenObjectsNumber; j++)
                {
                    sceneImageCopy = Instantiate(LevelControler.Instance.scenePartPrefab, Vector3.zero, Quaternion.identity);
                    sceneImageCopy.transform.SetParent(hiddenObjectsHolder.transform);
                    sceneImageCopy.transform.localScale = Vector3.one;
                    sceneImageCopy.transform.localPosition = Vector3.zero;

                    // The part gets a fresh ObjectProperties so the search code can treat it like
                    // a placed object; only its name and position are set here.
                    sceneImageCopy.AddComponent<ObjectProperties>();
                    sceneImageCopy.GetComponent<ObjectProperties>().objectName = "Part" + (j + 1).ToString();
                    sceneImageCopy.name = "Part" + (j + 1).ToString();
                    sceneImageCopy.GetComponent<ObjectProperties>().objectPosition = Vector3.zero;


                    // The corner is drawn so the window's left edge falls between 0 and 0.58 and
                    // its bottom edge between 0.16 and 0.91. The draws are independent, so two
                    // parts can overlap.
                    definitionX = UnityEngine.Random.Range(0.0f, 0.58f);
                    definitionY = UnityEngine.Random.Range(0.16f, 0.91f);
                    // All parts share one texture and differ only in uvRect, so each shows a
                    // different strip of the same render.
                    sceneImageCopy.transform.GetChild(0).GetChild(0).GetComponent<RawImage>().texture = textureRenderCamera.GetComponent<Camera>().targetTexture;
                    sceneImageCopy.transform.GetChild(0).GetChild(0).GetComponent<RawImage>().uvRect = new Rect(definitionX, definitionY, sceneViewRatioX, sceneViewRatioY);
                    // Maps the window's centre from UV units to a local position on a 1080-unit
                    // square centred on the holder; 1080 / 2 is integer division, giving 540. With
                    // definitionX 0 and definitionY 0.16 the centre is (0.214, 0.19852), so the
                    // part lands at about (-308.9, -325.6).
                    sceneImageCopy.transform.localPosition = new Vector2(1080 * (definitionX + (sceneViewRatioX / 2)) - 1080 / 2, 1080 * (definitionY + (sceneViewRatioY / 2)) - 1080 / 2);
                }

                // The holder scale is inversely proportional to the camera aspect: an aspect of
                // 1.778 keeps scale 1, an aspect of 2.0 gives about 0.889, and 1.5 gives about
                // 1.185.
                float hiddenObjectsNewScale = 1.778f / Camera.main.aspect;
                hiddenObjectsHolder.transform.localScale = new Vector3(hiddenObjectsNewScale, hiddenObjectsNewScale, 1f);

                Destroy(LevelControler.Instance.mosaicGamePanelHolder.transform.parent.gameObject);
                Destroy(cardGamePanelHolder);
                Destroy(LevelControler.Instance.memoryGameInterfaceHolder);
                Destroy(LevelControler.Instance.storyCanvas);
                break;
            case ((int)Modes.findTheDifference):

                if (!GlobalVariables.tutorialCompletedFindTheDifference)
                {
                    tutorialObject = Instantiate(tutorialPrefab).transform;
                    tutorialObject.name = tutorialPrefab.name;
                    tutorialObject.SetParent(menuManager.transform);
                    RectTransform tutRect = tutorialObject.GetComponent<RectTransform>();
                    tutRect.offsetMin = Vector2.zero;
                    tutRect.offsetMax = Vector2.zero;
                    tutorialObject.localScale = Vector3.one;
                }

                Camera.main.GetComponent<Animator>().enabled = false;
                Destroy(flashLightHolder);
                // The main camera now draws only the left half of the screen, viewport x from 0 to
                // 0.5.
                Camera.main.rect = new Rect(new Vector2(0, 0), new Vector2(0.5f, 1f));
                Destroy(Camera.main.GetComponent<CameraZoom>());
                // Both cameras move to the same x, so they frame the same region. The offset is
                // drawn between 0 and half of halfScreenWidth, and Range(0, 2) returns 0 or 1 to
                // pick its sign.
                float xOffset = UnityEngine.Random.Range(0f, halfScreenWidth / 2);
                int cameraCoordinate = UnityEngine.Random.Range(0, 2);
                if (cameraCoordinate == 0)
                {
                    Camera.main.transform.position = new Vector3(-xOffset, 0, -10);
                    findTheDifferenceCamera.transform.position = new Vector3(-xOffset, 0, -10);
                }
                else
                {
                    Camera.main.transform.position = new Vector3(xOffset, 0, -10);
                    findTheDifferenceCamera.transform.position = new Vector3(xOffset, 0, -10);
                }

                // The regular bonus bar is hidden and the field now points at this mode's own
                // progress image, so every later use of bonusPointsTimeBar, including the reset to
                // zero at the end of Start, acts on that image.
                LevelControler.Instance.bonusPointsTimeBar.enabled = false;
                LevelControler.Instance.bonusProgressHolder.SetActive(false);
                LevelControler.Instance.bonusPointsTimeBar = LevelControler.Instance.findTheDifferenceBonusProgressImage;
                // The counter starts at zero found; with 5 objects it reads "0 / 5".
                LevelControler.Instance.findTheDifferenceText.text = "0 / " + hiddenObjectsNumber.ToString();
                Destroy(LevelControler.Instance.mosaicGamePanelHolder.transform.parent.gameObject);
                Destroy(cardGamePanelHolder);
                Destroy(LevelControler.Instance.memoryGameInterfaceHolder);
                Destroy(textureRenderCamera);
                Destroy(LevelControler.Instance.storyCanvas);
                break;
            case ((int)Modes.mosaicGame):

                if (!GlobalVariables.tutorialCompletedMosaicGame)
                {
                    tutorialObject = Instantiate(tutorialPrefab).transform;
                    tutorialObject.name = tutorialPrefab.name;
                    tutorialObject.SetParent(menuManager.transform);
                    RectTransform tutRect = tutorialObject.GetComponent<RectTransform>();
                    tutRect.offsetMin = Vector2.zero;
                    tutRect.offsetMax = Vector2.zero;
                    tutorialObject.localScale = Vector3.one;
                }

                Camera.main.GetComponent<Animator>().enabled = false;
                Destroy(flashLightHolder);
                Destroy(findTheDifferenceCamera);
                Destroy(LevelControler.Instance.findTheDifferenceFrameHolder);
                LevelControler.Instance.bonusPointsTimeBar.enabled = false;
                LevelControler.Instance.bonusProgressHolder.SetActive(false);
                Destroy(Camera.main.GetComponent<CameraZoom>());
                // Mosaic mode swaps the hint button's icon and removes the placed-object holder;
                // it keeps its own panel and textureRenderCamera, which most other cases destroy.
                LevelControler.Instance.hintButtonIcon.sprite = LevelControler.Instance.mosaicGameHintIcon;
                Destroy(hiddenObjectsHolder);
                Destroy(cardGamePanelHolder);
                Destroy(LevelControler.Instance.memoryGameInterfaceHolder);
                Destroy(LevelControler.Instance.storyCanvas);
                break;
            case ((int)Modes.memoryGame):

                if (!GlobalVariables.tutorialCompletedMemoryGame)
                {
                    tutorialObject = Instantiate(tutorialPrefab).transform;
                    tutorialObject.name = tutorialPrefab.name;
                    tutorialObject.SetParent(menuManager.transform);
                    RectTransform tutRect = tutorialObject.GetComponent<RectTransform>();
                    tutRect.offsetMin = Vector2.zero;
                    tutRect.offsetMax = Vector2.zero;
                    tutorialObject.localScale = Vector3.one;
                }

                // Memory mode keeps cardGamePanelHolder and memoryGameInterfaceHolder and turns
                // off the bonus bar.
                Camera.main.GetComponent<Animator>().enabled = false;
                Destroy(flashLightHolder);
                Destroy(findTheDifferenceCamera);
                Destroy(LevelControler.Instance.findTheDifferenceFrameHolder);
                LevelControler.Instance.bonusPointsTimeBar.enabled = false;
                LevelControler.Instance.bonusProgressHolder.SetActive(false);
                Destroy(Camera.main.GetComponent<CameraZoom>());
                Destroy(LevelControler.Instance.mosaicGamePanelHolder.transform.parent.gameObject);
                Destroy(textureRenderCamera);
                Destroy(LevelControler.Instance.storyCanvas);
                break;
            // Story mode shows no tutorial, search list, hint button, pause button or timer, and
            // of the mode-specific objects keeps only storyCanvas.
            case ((int)Modes.storyMode):
                LevelControler.Instance.hiddenObjectsHolderInterface.gameObject.SetActive(false);
                LevelControler.Instance.hintButtonAnimator.gameObject.SetActive(false);
                Destroy(GameObject.Find("GameplayPanel/PauseButton"));
                Destroy(GameObject.Find("SceneHolder/ObjectsHolder").gameObject);
                Destroy(Camera.main.GetComponent<CameraZoom>());
                Destroy(flashLightHolder);
                Destroy(findTheDifferenceCamera);
                Destroy(LevelControler.Instance.findTheDifferenceFrameHolder);
                LevelControler.Instance.bonusPointsTimeBar.enabled = false;
                LevelControler.Instance.bonusProgressHolder.SetActive(false);
                Destroy(LevelControler.Instance.timerHolder);
                Destroy(LevelControler.Instance.mosaicGamePanelHolder.transform.parent.gameObject);
                Destroy(cardGamePanelHolder);
                Destroy(LevelControler.Instance.memoryGameInterfaceHolder);
                Destroy(textureRenderCamera);
                break;
        }

        // remainingHiddenObjectsList holds candidates not yet offered; currentHiddenObjects holds
        // those in the search list. Within this method objects move only from the first list to
        // the second.
        remainingHiddenObjectsList = new List<ObjectProperties>();
        currentHiddenObjects = new List<ObjectProperties>();

        // Children of AmbientSoundsHolder are added first, then the idle sources of hidden
        // objects; a child without an AudioSource adds a null entry, because GetComponent returns
        // null for a missing component.
        ambientAndIdleSounds = new List<AudioSource>();
        if (GameObject.Find("AmbientSoundsHolder") != null)
        {
            GameObject ambientSounds = GameObject.Find("AmbientSoundsHolder");
            foreach (Transform item in ambientSounds.transform)
            {
                ambientAndIdleSounds.Add(item.GetComponent<AudioSource>());
            }
        }

        // Only objects whose ObjectProperties has a soundIdle contribute, and each of them must
        // have an AnimationHolder/AudioHolder child with an AudioSource. In mosaic and story modes
        // the holder has already been passed to Destroy but exists until the frame ends, so this
        // loop still runs over it.
        foreach (Transform hiddenObject in hiddenObjectsHolder.transform)
        {
            if (hiddenObject.GetComponent<ObjectProperties>().soundIdle != null)
            {
                ambientAndIdleSounds.Add(hiddenObject.Find("AnimationHolder/AudioHolder").GetComponent<AudioSource>());
            }
        }

        // -1 is not a valid list index.
        hintedObjectIndex = -1;

        remainingHiddenObjectsList.Clear();
        currentHiddenObjects.Clear();

        // This branch covers regular, pictures, silhouettes, anagram, flashlight, scene-parts and
        // find-the-difference modes. Time attack has its own branch below, and memory, mosaic and
        // story leave both lists empty.
        if (GlobalVariables.gameMode != (int)Modes.timeAttack && GlobalVariables.gameMode != (int)Modes.memoryGame && GlobalVariables.gameMode != (int)Modes.mosaicGame
            && GlobalVariables.gameMode != (int)Modes.storyMode)
        {
            // objectCount first counts objects added to remainingHiddenObjectsList and is later reset to
            // count the rows created.
            int objectCount = 0;

            // The carry-over of the last two objects applies only to regular, anagram, flashlight
            // and scene-parts modes; the other three clear the stored pair so a new one is written
            // after selection.
            if (gameMode != (int)Modes.findTheDifference && gameMode != (int)Modes.pictures && gameMode != (int)Modes.silhouettes)
            {
                // On a replay of the same world and level, the two objects named in
                // lastTwoObjects, stored as "nameA,nameB", are added first. The stored pair is
                // cleared only after both are found; if just one matches, objectCount stays at 1, the pair
                // stays stored and is not replaced below.
                if (GlobalVariables.lastPlayedWorld == GlobalVariables.selectedWorld && GlobalVariables.lastPlayedLevel == GlobalVariables.selectedLevel
                    && GlobalVariables.lastTwoObjects != string.Empty)
                {
                    string[] lastObjects = GlobalVariables.lastTwoObjects.Split(',');
                    // Children are scanned in order, and the scan stops once both names have
                    // matched.
                    for (int j = 0; j < hiddenObjectsHolder.transform.childCount; j++)
                    {
                        if (hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>().objectName == lastObjects[0] ||
                            hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>().objectName == lastObjects[1])
                        {
                            remainingHiddenObjectsList.Add(hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>());
                            objectCount++;
                            if (objectCount == 2)
                            {
                                GlobalVariables.lastTwoObjects = string.Empty;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                GlobalVariables.lastTwoObjects = string.Empty;
            }

            if (gameMode != (int)Modes.findTheDifference)
            {
                if (gameMode != (int)Modes.pictures && gameMode != (int)Modes.silhouettes)
                {
                    // Random indexes are drawn until hiddenObjectsNumber distinct objects are in
                    // the list; Contains rejects repeats, so the loop ends only when the holder
                    // has at least that many children. The carried-over pair counts toward the
                    // total: with 8 wanted and 2 carried over, 6 more are drawn.
                    while (objectCount < hiddenObjectsNumber)
                    {
                        int j = UnityEngine.Random.Range(0, hiddenObjectsHolder.transform.childCount);
                        if (!remainingHiddenObjectsList.Contains(hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>()))
                        {
                            remainingHiddenObjectsList.Add(hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>());
                            objectCount++;
                        }
                    }
                }
                else
                {
                    if (gameMode == (int)Modes.pictures)
                    {
                        // Pictures mode needs an image for every row, so only objects with an
                        // objectSprite are candidates; the same distinct-draw loop follows and
                        // needs at least hiddenObjectsNumber such objects.
                        List<ObjectProperties> listOfObjectsWithSprites = new List<ObjectProperties>();
                        for (int j = 0; j < hiddenObjectsHolder.transform.childCount; j++)
                        {
                            if (hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>().objectSprite != null)
                            {
                                listOfObjectsWithSprites.Add(hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>());
                            }
                        }
                        while (objectCount < hiddenObjectsNumber)
                        {
                            int j = UnityEngine.Random.Range(0, listOfObjectsWithSprites.Count);
                            if (!remainingHiddenObjectsList.Contains(listOfObjectsWithSprites[j]))
                            {
                                remainingHiddenObjectsList.Add(listOfObjectsWithSprites[j]);
                                objectCount++;
                            }
                        }
                    }
                    else if (gameMode == (int)Modes.silhouettes)
                    {
                        // Silhouette candidates must also have isSilhouette set, on top of having
                        // a sprite.
                        List<ObjectProperties> listOfObjectsWithSprites = new List<ObjectProperties>();
                        for (int j = 0; j < hiddenObjectsHolder.transform.childCount; j++)
                        {
                            if (hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>().objectSprite != null && hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>().isSilhouette)
                            {
                                listOfObjectsWithSprites.Add(hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>());
                            }
                        }
                        while (objectCount < hiddenObjectsNumber)
                        {
                            int j = UnityEngine.Random.Range(0, listOfObjectsWithSprites.Count);
                            if (!remainingHiddenObjectsList.Contains(listOfObjectsWithSprites[j]))
                            {
                                remainingHiddenObjectsList.Add(listOfObjectsWithSprites[j]);
                                objectCount++;
                            }
                        }
                    }
                }
            }
            else
            {
                // Only objects whose world x lies within halfScreenWidth / 2 - 0.3 of the main
                // camera's x qualify, using the camera position set in the switch above. With
                // halfScreenWidth 4 and the camera at x 1.5 the limit is 1.7, accepting x from
                // -0.2 to 3.2.
                List<ObjectProperties> goodObjectsList = new List<ObjectProperties>();
                for (int j = 0; j < hiddenObjectsHolder.transform.childCount; j++)
                {
                    if (Mathf.Abs(hiddenObjectsHolder.transform.GetChild(j).position.x - Camera.main.transform.position.x) <= halfScreenWidth / 2 - 0.3f)
                    {
                        goodObjectsList.Add(hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>());
                    }
                }
                while (objectCount < hiddenObjectsNumber)
                {
                    int j = UnityEngine.Random.Range(0, goodObjectsList.Count);
                    if (!remainingHiddenObjectsList.Contains(goodObjectsList[j]))
                    {
                        remainingHiddenObjectsList.Add(goodObjectsList[j]);
                        objectCount++;
                    }
                }
            }

            // The list goes through ShuffleListElements before its first two entries are read as
            // the stored pair.
            ShuffleListElements(remainingHiddenObjectsList);


            // The world and level are recorded so the next Start can recognise a replay of this
            // level.
            GlobalVariables.lastPlayedWorld = GlobalVariables.selectedWorld;
            GlobalVariables.lastPlayedLevel = GlobalVariables.selectedLevel;
            // A pair is written only when none is stored, and the list then needs at least two
            // entries. After a full carry-over the pair was cleared above, so the new first two
            // entries replace it.
            if (GlobalVariables.lastTwoObjects == string.Empty)
            {
                GlobalVariables.lastTwoObjects = remainingHiddenObjectsList[0].objectName + "," + remainingHiddenObjectsList[1].objectName;
            }

            objectCount = 0;
            if (gameMode != (int)Modes.findTheDifference)
            {
                // Rows are created until numberOfOfferedObjectsForSearching is reached, and the
                // break below caps them at hiddenObjectsNumber: offering 5 of 8 builds 5 rows and
                // leaves 3 candidates waiting, while offering 5 of 3 builds 3 rows and empties the
                // list.
                while (objectCount < numberOfOfferedObjectsForSearching)
                {
                    // Each row takes a random remaining candidate, so the row order is random
                    // apart from the shuffle.
                    int j = UnityEngine.Random.Range(0, remainingHiddenObjectsList.Count);
                    GameObject hiddenObjectItem = Instantiate(LevelControler.Instance.hiddenObjectInterfacePrefab, Vector3.zero, LevelControler.Instance.hiddenObjectInterfacePrefab.transform.rotation);
                    hiddenObjectItem.transform.SetParent(LevelControler.Instance.hiddenObjectsHolderInterface);
                    hiddenObjectItem.transform.localScale = Vector3.one;

                    // The collider sits on a different child for generated scene parts than for
                    // placed objects; here it is enabled for each object as it enters the search
                    // list.
                    if (gameMode != (int)Modes.sceneParts)
                    {
                        remainingHiddenObjectsList[j].transform.FindChild("AnimationHolder/ObjectSprite").GetComponent<Collider2D>().enabled = true;
                    }
                    else
                    {
                        remainingHiddenObjectsList[j].transform.FindChild("AnimationHolder/ScenePartImage").GetComponent<Collider2D>().enabled = true;
                    }

                    // The object is added to currentHiddenObjects before RemoveAt drops it from
                    // the candidates; the row code below reads it back as the last entry of
                    // currentHiddenObjects.
                    currentHiddenObjects.Add(remainingHiddenObjectsList[j]);
                    remainingHiddenObjectsList.RemoveAt(j);

                    // Each mode hides the half of the row it does not use: text modes hide
                    // imagesGameplayHolder and picture modes hide textsGameplayHolder.
                    switch (gameMode)
                    {
                        case ((int)Modes.regular):
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().imagesGameplayHolder.SetActive(false);
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectText.text = currentHiddenObjects[currentHiddenObjects.Count - 1].translation;
                            break;
                        case ((int)Modes.timeAttack):
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().imagesGameplayHolder.SetActive(false);
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectText.text = currentHiddenObjects[currentHiddenObjects.Count - 1].translation;
                            break;
                        case ((int)Modes.pictures):
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().textsGameplayHolder.SetActive(false);
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.sprite = currentHiddenObjects[currentHiddenObjects.Count - 1].objectSprite;

                            // Short, wide sprites get an image 45 units tall and all others 80,
                            // keeping the width. A 60 by 40 sprite gets 45, while a 50 by 40
                            // sprite gets 80 because its width is not over 55.
                            if (currentHiddenObjects[currentHiddenObjects.Count - 1].objectSprite.textureRect.height < 50 && currentHiddenObjects[currentHiddenObjects.Count - 1].objectSprite.textureRect.width > 55)
                            {
                                hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.GetComponent<RectTransform>().sizeDelta =
                                    new Vector2(hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.GetComponent<RectTransform>().sizeDelta.x, 45f);
                            }
                            else
                            {
                                hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.GetComponent<RectTransform>().sizeDelta =
                                    new Vector2(hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.GetComponent<RectTransform>().sizeDelta.x, 80f);
                            }

                            break;
                        case ((int)Modes.silhouettes):
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().textsGameplayHolder.SetActive(false);
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.sprite = currentHiddenObjects[currentHiddenObjects.Count - 1].objectSprite;
                            // Image multiplies the sprite's colours by this colour, so black turns
                            // every visible pixel black and only the outline shape shows.
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.color = Color.black;

                            if (currentHiddenObjects[currentHiddenObjects.Count - 1].objectSprite.textureRect.height < 50 && currentHiddenObjects[currentHiddenObjects.Count - 1].objectSprite.textureRect.width > 55)
                            {
                                hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.GetComponent<RectTransform>().sizeDelta =
                                    new Vector2(hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.GetComponent<RectTransform>().sizeDelta.x, 45f);
                            }
                            else
                            {
                                hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.GetComponent<RectTransform>().sizeDelta =
                                    new Vector2(hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.GetComponent<RectTransform>().sizeDelta.x, 80f);
                            }

                            break;
                        case ((int)Modes.anagram):
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().imagesGameplayHolder.SetActive(false);
                            // Anagram rows show the object's anagram string instead of its
                            // translation.
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectText.text = currentHiddenObjects[currentHiddenObjects.Count - 1].anagram;
                            break;
                        case ((int)Modes.flashlight):
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().imagesGameplayHolder.SetActive(false);
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectText.text = currentHiddenObjects[currentHiddenObjects.Count - 1].translation;
                            break;
                        case ((int)Modes.sceneParts):
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().textsGameplayHolder.SetActive(false);
                            GameObject emptyImage = hiddenObjectItem.GetComponent<HiddenObjectInterface>().hiddenObjectImage.gameObject;
                            // DestroyImmediate is needed because a GameObject can hold only one
                            // Graphic component; with Destroy the Image would remain until the
                            // frame ends and AddComponent<RawImage> would fail.
                            DestroyImmediate(emptyImage.GetComponent<Image>());
                            RawImage emptyImageRaw = emptyImage.AddComponent<RawImage>();
                            // The row copies the part's texture and uvRect, so it shows the same
                            // strip of the render as the part in the scene.
                            emptyImageRaw.texture = currentHiddenObjects[currentHiddenObjects.Count - 1].transform.GetChild(0).GetChild(0).GetComponent<RawImage>().texture;
                            emptyImageRaw.uvRect = currentHiddenObjects[currentHiddenObjects.Count - 1].transform.GetChild(0).GetChild(0).GetComponent<RawImage>().uvRect;
                            hiddenObjectItem.GetComponent<HiddenObjectInterface>().SetRawImage(emptyImageRaw);
                            break;
                    }

                    objectCount++;
                    // The cap is hiddenObjectsNumber, not the size of the remaining list.
                    if (objectCount == hiddenObjectsNumber)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Find-the-difference offers every selected object at once, with no rows built,
                // and then empties remainingHiddenObjectsList.
                for (int j = 0; j < remainingHiddenObjectsList.Count; j++)
                {
                    currentHiddenObjects.Add(remainingHiddenObjectsList[j]);

                    remainingHiddenObjectsList[j].transform.FindChild("AnimationHolder/ObjectSprite").GetComponent<Collider2D>().enabled = true;
                    // Each object goes on layer 9 or 10 by its own coin flip. SpriteRenderers
                    // directly under AnimationHolder and their SpriteRenderer children change
                    // layer; deeper descendants do not. Every child of ParticlesHolder changes
                    // regardless of its components.
                    int cameraCoordinate = UnityEngine.Random.Range(0, 2);
                    if (cameraCoordinate == 0)
                    {
                        foreach (Transform child in remainingHiddenObjectsList[j].transform.Find("AnimationHolder"))
                        {
                            if (child.GetComponent<SpriteRenderer>() != null)
                            {
                                child.gameObject.layer = 9;
                                if (child.childCount > 0)
                                {
                                    foreach (Transform secondLevelChild in child)
                                    {
                                        if (secondLevelChild.GetComponent<SpriteRenderer>() != null)
                                        {
                                            secondLevelChild.gameObject.layer = 9;
                                        }
                                    }
                                }
                            }
                        }
                        // Every selected object must have an AnimationHolder/ParticlesHolder
                        // child.
                        foreach (Transform child in remainingHiddenObjectsList[j].transform.Find("AnimationHolder/ParticlesHolder"))
                        {
                            child.gameObject.layer = 9;
                        }
                    }
                    else
                    {
                        foreach (Transform child in remainingHiddenObjectsList[j].transform.Find("AnimationHolder"))
                        {
                            if (child.GetComponent<SpriteRenderer>() != null)
                            {
                                child.gameObject.layer = 10;
                                if (child.childCount > 0)
                                {
                                    foreach (Transform secondLevelChild in child)
                                    {
                                        if (secondLevelChild.GetComponent<SpriteRenderer>() != null)
                                        {
                                            secondLevelChild.gameObject.layer = 10;
                                        }
                                    }
                                }
                            }
                        }
                        foreach (Transform child in remainingHiddenObjectsList[j].transform.Find("AnimationHolder/ParticlesHolder"))
                        {
                            child.gameObject.layer = 10;
                        }
                    }
                }
                remainingHiddenObjectsList.Clear();
            }
        }
        else if (GlobalVariables.gameMode == (int)Modes.timeAttack)
        {
            // Time attack takes every object in the holder as a candidate, with no carried-over
            // pair and no hiddenObjectsNumber cap. Rows are limited only by
            // numberOfOfferedObjectsForSearching, which must not exceed the number of children.
            int j = 0;
            for (; j < hiddenObjectsHolder.transform.childCount; j++)
            {
                remainingHiddenObjectsList.Add(hiddenObjectsHolder.transform.GetChild(j).GetComponent<ObjectProperties>());
            }
            ShuffleListElements(remainingHiddenObjectsList);


            // lastTwoObjects is left unchanged in this mode.
            GlobalVariables.lastPlayedWorld = GlobalVariables.selectedWorld;
            GlobalVariables.lastPlayedLevel = GlobalVariables.selectedLevel;

            j = 0;
            for (; j < numberOfOfferedObjectsForSearching; j++)
            {
                int k = UnityEngine.Random.Range(0, remainingHiddenObjectsList.Count);
                GameObject hiddenObjectItem = Instantiate(LevelControler.Instance.hiddenObjectInterfacePrefab, Vector3.zero, LevelControler.Instance.hiddenObjectInterfacePrefab.transform.rotation);
                hiddenObjectItem.transform.SetParent(LevelControler.Instance.hiddenObjectsHolderInterface);
                hiddenObjectItem.transform.localScale = Vector3.one;

                remainingHiddenObjectsList[k].transform.FindChild("AnimationHolder/ObjectSprite").GetComponent<Collider2D>().enabled = true;

                currentHiddenObjects.Add(remainingHiddenObjectsList[k]);
                remainingHiddenObjectsList.RemoveAt(k);

                // The row's children are addressed by index: child 0 is hidden, and child 1 must
                // carry a Text for the translation.
                hiddenObjectItem.transform.GetChild(0).gameObject.SetActive(false);
                hiddenObjectItem.transform.GetChild(1).GetComponent<Text>().text = currentHiddenObjects[currentHiddenObjects.Count - 1].translation;
            }
        }

        // Runs for every mode; in find-the-difference it resets the replacement image assigned in
        // the switch.
        LevelControler.Instance.bonusPointsTimeBar.fillAmount = 0;

        // Assigned last, after every list, row and panel above is in place.
        gameplayManager = this;
    }
}
