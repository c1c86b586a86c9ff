/*
 * Shows and drives the defeat screen after a lost level. showLevelEndDefeat fills the panel,
 * prices a "keep playing" continue from keepPlayingCounter and animates it in. The player then
 * either pays gold in KeepPlayingLevel to resume with extra time or moves, or presses CloseButton
 * twice: the first press takes a life and brings up the retry box, and the second returns to the
 * map. RetryLevel reloads the same level, or opens the get-lives modal when no lives are left.
 * Most of the state lives in shared statics on LevelData, GameManager and StartScript rather than
 * in this component.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.Advertisements;
using System;

public class LevelEndDefeat : MonoBehaviour {
    public RectTransform levelEndScreen;
    public RectTransform backLay;
    public UnityEngine.UI.Text keepPlayingValue;
    public RectTransform extraTimeObj;
    public RectTransform extraMoveObj;
    InAppModal inAppModal;
    public GameObject keepPlayingObj;
    public GameObject retryObj;
    public GameObject bossesImg;
    public GameObject elementsImg;
    public Text currentGoldText;
    public Text currentLifeText;
    public Text lifeTimerText;
    public Text GameOverSubstitude;
    public Text reasonText;
    public Text scoreText;
    public LevelEndVictory levelEndVictoryObj;
    public Text levelNoText;
    /// <summary>
    /// Static so other code can tell whether a paid continue happened; Start clears it and
    /// KeepPlayingLevel sets it.
    /// </summary>
    public static bool keepPlayingPressed;
    public GetLivesInGameModal getLivesModal;
    /// <summary>
    /// Picks the gold price tier in the two cost switches. At the starting value of -1 it falls to
    /// the default branch, so the price is 500.
    /// </summary>
    public int keepPlayingCounter = -1;
    /// <summary>
    /// Makes CloseButton a two-step action: the first press shows the retry box, the second leaves
    /// to the map. showLevelEndDefeat resets it.
    /// </summary>
    public bool closeClickedOnce = false;
    public Text gameLostStatusText;

    public void Start () {
        // The InAppModal instance is fetched 0.05 s after Start instead of at once. It is only
        // read in the not-enough-gold branch of KeepPlayingLevel.
        LeanTween.delayedCall(0.05f, () => inAppModal = InAppModal.getInstance());
        keepPlayingPressed = false;
    }

    public void showLevelEndDefeat() {
        // Turns off the character's collider so it can't be clicked while the defeat panel is up.
        // KeepPlayingLevel and CloseButton turn it back on.
        ZipsackInGame.getInstance().GetComponent<BoxCollider2D>().enabled = false;
        PlayerPrefs.SetInt("WINSTREAK", 0);
        StartScript.FTUE_LOG(Plugin.GAME_LOST);
        EffectManager.stopWheelShake();
        InputManager.getInstance().playPauseAnim(false);
        Debug.Log("Winstreak refreshed.");

        // Time levels offer extra time and moves levels offer extra moves, so only one of the two
        // offer objects is shown.
        if (LevelData.isTimeLevel)
        {
            extraTimeObj.gameObject.SetActive(true);
            extraMoveObj.gameObject.SetActive(false);
            GameOverSubstitude.text = ScriptLocalization.OutOfTime;
        }
        else
        {
            extraTimeObj.gameObject.SetActive(false);
            extraMoveObj.gameObject.SetActive(true);
            GameOverSubstitude.text = ScriptLocalization.OutOfMoves;
        }
        string levelString = ScriptLocalization.Level_;
        // The localized "Level" string carries an "@" placeholder that is swapped for the level
        // number.
        levelString = levelString.Replace("@", LevelData.levelNo.ToString()) ;
        levelNoText.text = levelString;
        reasonText.text = reasonsText();

        string score = ScriptLocalization.Score;
        // The search text is the three characters backslash, space, n, which are replaced by a
        // space so the score reads on one line.
        score = score.Replace("\\ n", " ");
        score = score.Replace("@", LevelData.currentScore.ToString());
        scoreText.text = score;

        InputManager.showingTutorial = false;
        // With the default counter of -1 this stores 0.
        LevelData.extraMoves = keepPlayingCounter + 1;
        closeClickedOnce = false;
        GameManager.instance.greenHighlight.SetActive(false);
        gameLostStatusText.text = LevelData.currentLevelObj;

        keepPlayingObj.SetActive(true);
        retryObj.SetActive(false);

        currentGoldText.text = StartScript.GetGoldCoins() + "";
        currentLifeText.text = LifeSystem.getInstance().getCurrentLifeCount() + "";

        int costs = 0;
        // The same price table is repeated in KeepPlayingLevel, so the price shown here and the
        // price charged there only agree while both switches match. For example, counter 3 gives
        // 39 gold, and anything outside 0 to 10 gives 500.
        switch (keepPlayingCounter) {
            case 0:
                costs = 9;
                break;
            case 1:
                costs = 14;
                break;
            case 2:
                costs = 25;
                break;
            case 3:
                costs = 39;
                break;
            case 4:
                costs = 55;
                break;
            case 5:
                costs = 69;
                break;
            case 6:
                costs = 92;
                break;
            case 7:
                costs = 125;
                break;
            case 8:
                costs = 180;
                break;
            case 9:
                costs = 275;
                break;
            case 10:
                costs = 390;
                break;
            default:
                costs = 500;
                break;
        }
        
        ZipsackInGame.getInstance().hopState();
        keepPlayingValue.text = costs+"";
        AudioManager.PlayDefeat();
        LeanTween.alpha(backLay, 0.6f, 1.0f).setDelay(0.3f);
        GameManager.showingLevelEnd = true;
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first loss on level 12 writes
        // "Level12Attempts" = 1.
        PlayerPrefs.SetInt("Level" + LevelData.levelNo + "Attempts", PlayerPrefs.GetInt("Level" + LevelData.levelNo + "Attempts") + 1);
        gameObject.SetActive(true);

        LeanTween.moveLocal(levelEndScreen.gameObject, Vector3.zero, 1.0f).setDelay(0.3f).setEase(LeanTweenType.easeOutBack);
        ///ANIMATE.
        float scale = 1f;
        MenuManager.scaleElement(levelEndScreen.gameObject, Vector3.zero, new Vector3(scale, scale, scale), 1.0f, 0.3f);
        float delay = 1.0f;
        // GetComponentsInChildren also returns the root's own Transform, so the root is scaled a
        // second time unless it is tagged DontScale. Each untagged transform starts 0.03 s after
        // the previous one: 1.00 s, 1.03 s, 1.06 s and so on.
        foreach (Transform child in levelEndScreen.gameObject.GetComponentsInChildren<Transform>())
        {
            if(child.tag != "DontScale")
            {
                MenuManager.scaleElement(child.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1.0f, delay);
                delay += 0.03f;
            }
        }
        delay = 0;
        //END
        StartScript.getInstance().setInGameState(StartScript.inGameStates.defeat);
    }

    /// <summary>
    /// Refreshes the life-refill countdown every frame while the panel is active.
    /// </summary>
    void Update () {
        lifeTimerText.text = LifeSystem.getInstance().getTimeLeft();
	}

    /// <summary>
    /// Recomputes the price from keepPlayingCounter with the same table showLevelEndDefeat
    /// displayed, then either charges it and resumes, or hides the panel and opens the gold store.
    /// </summary>
    public void KeepPlayingLevel() {
        keepPlayingPressed = true;
        AudioManager.PlayUIClick2();
        // The collider is re-enabled on both the paid branch and the store branch.
        ZipsackInGame.getInstance().GetComponent<BoxCollider2D>().enabled = true;
        int costs = 0;
        switch (keepPlayingCounter) {
            case 0:
                costs = 9;
                break;
            case 1:
                costs = 14;
                break;
            case 2:
                costs = 25;
                break;
            case 3:
                costs = 39;
                break;
            case 4:
                costs = 55;
                break;
            case 5:
                costs = 69;
                break;
            case 6:
                costs = 92;
                break;
            case 7:
                costs = 125;
                break;
            case 8:
                costs = 180;
                break;
            case 9:
                costs = 275;
                break;
            case 10:
                costs = 390;
                break;
            default:
                costs = 500;
                break;
        }
        
        if (StartScript.GetGoldCoins() >= costs) {
            InputManager.getInstance().playPauseAnim(true);
            Plugin.logEventWithParams("KeepPlaying",""+LevelData.levelNo);
            ZipsackInGame.getInstance().goBackToActive();
            AudioManager.PlayInGameBGMusic();
            StartScript.unlockAchievement(StartScript.getInstance().NOT_GIVING_UP);
            PlayerPrefs.SetInt("Achievement6", 1);
            // Gold is deducted only after the balance check above, so the balance can't go below
            // zero here. For example, 40 gold with a price of 39 leaves 1.
            StartScript.SetGoldCoins(StartScript.GetGoldCoins() - (costs));
            if (LevelData.isTimeLevel)
            {
                // These lines set the counters outright rather than adding to them: 10 time units
                // on time levels, 5 moves otherwise.
                LevelData.currentTime = 10;
                HUDS.UpdateTimeDisplay();
            }
            else
            {
                LevelData.currentMoves = 5;
                HUDS.UpdateMoveDisplay();
            }
            LeanTween.alpha(backLay, 0.0f, 0.25f);
            GameManager.showingLevelEnd = false;
            // Re-arms the low-moves warnings so they can trigger again during the continued play.
            GameManager.getInstance().jammingTime.canShow5Moves = true;
            GameManager.getInstance().jammingTime.canShowLastMove = true;
            LeanTween.moveLocal(levelEndScreen.gameObject, new Vector3(0, -600, 0), 0.25f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
                gameObject.SetActive(false);
            });
            if (LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL) {
                GameManager.getInstance().rowUnlock();
            }
           
            StartScript.getInstance().setInGameState(StartScript.inGameStates.gamePlay);
        }
        else {
            LeanTween.alpha(backLay, 0.0f, 0.25f);
            LeanTween.moveLocal(levelEndScreen.gameObject, new Vector3(0, -600, 0), 0.25f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
                gameObject.SetActive(false);
             });
            // Waits 0.25 s, the same length as the slide-out above, before the store modal opens.
            LeanTween.delayedCall(0.25f, ()=>{
                inAppModal.activateGold();
                inAppModal.showInAppModal();
            });
        }

        // Runs on both branches, so the label shows either the reduced balance or the unchanged
        // one.
        currentGoldText.text = StartScript.GetGoldCoins() + "";
    }

    void DisplayGetLives()
    {
        AudioManager.PlayUIClick2();
        getLivesModal.gameObject.SetActive(true);
        // The grey cover over the free-life button is shown only when a free life can't be given.
        if (StartScript.canGiveFreeLife())
        {
            getLivesModal.greyButtonFreeLife.gameObject.SetActive(false);
        }
        else
        {
            getLivesModal.greyButtonFreeLife.gameObject.SetActive(true);
        }
        //Animate here.
        MenuManager.scaleElement(getLivesModal.dialogBox.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1.0f, 0);
        float delay = 0;
        foreach (Transform child in getLivesModal.dialogBox.gameObject.GetComponentsInChildren<Transform>())
        {
            if (child.tag != "DontScale")
            {
                MenuManager.scaleElement(child.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1.0f, delay);
                delay += 0.03f;
            }
        }
        delay = 0;
        //END
        LeanTween.moveLocal(getLivesModal.dialogBox.gameObject, getLivesModal.activePosition, 0.5f).setEase(LeanTweenType.easeOutBack);
        getLivesModal.backLay.gameObject.SetActive(true);
        // Stops any running fade on the modal's backdrop before fading it to 0.5 alpha, so two
        // tweens don't fight over its alpha.
        LeanTween.cancel(getLivesModal.backLay.gameObject);
        LeanTween.alpha(getLivesModal.backLay, 0.5f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
    }

    public void RetryLevel()
    {
        // With zero or fewer lives the retry is refused: the get-lives modal opens and nothing
        // below runs.
        if (LifeSystem.getInstance().getCurrentLifeCount() <= 0)
        {
            Plugin.logEventWithParams("LevelRetryGameOverLivesOver", LevelData.levelNo.ToString());
            DisplayGetLives();
            return;
        }

        

        Plugin.logEventWithParams("LevelRetryGameOver",""+LevelData.levelNo);
        ZipsackInGame.getInstance().goBackToActive();
        hideRetryBox();
        // This completion callback runs after the 0.2 s slide-out, so the statistics lines after
        // this call run first. They therefore read the lost level's data before resetLevelData
        // clears it.
        LeanTween.moveLocal(levelEndScreen.gameObject, new Vector3(0, -600, 0), 0.2f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(()=>
        {
            int currentLevel = LevelData.levelNo;
            
            StartScript.nextLevelToLoad = currentLevel;
            // The level number is saved before the reset and then re-read, so the same level is
            // reloaded.
            LevelData.resetLevelData();
            LevelData.readLevel(currentLevel);
            LeanTween.alpha(backLay, 0.0f, 0.1f);
            EffectManager.UnloadGameEffects();
            // A further 0.2 s later the camera switches and the objective screen for the reloaded
            // level appears. The BED notifier shows only for BED-target levels.
            LeanTween.delayedCall(0.2f, () =>
            {
                PlayerPrefs.SetInt("ViewingRetry",1);
                StartScript.getInstance().switchCams(true);
                levelEndVictoryObj.gameObject.SetActive(true);
                levelEndVictoryObj.DisplayLevelObjective(StartScript.nextLevelToLoad);

                if (LevelData.targetMode == (int)Target.BED)
                {
                    ZipsackInGame.instance.animateShowBEDNotifier();
                }
                else {
                    ZipsackInGame.instance.hideBEDNotifier();
                }
            });

        });

        // Records how many frozen packets were cleared, as the target minus those still frozen.
        // For example, a target of 8 with 3 left gives 5.
        LevelData.packetsCleared = LevelData.targetFrozen - LevelData.currentFrozen;
        // Appends each BED count followed by a colon. For example, counts {3, 0, 2} add "3:0:2:".
        for (int valIndex = 0; valIndex < LevelData.elementsBEDCount.Length; valIndex++) {
            LevelData.bedCondition += "" + LevelData.elementsBEDCount[valIndex] + ":";
        }

        for (int collectNo = 0; collectNo < LevelData.uniqueCollectorNo; collectNo++) {
            // Each collector has two columns in targetCollectX, and both are appended
            // colon-separated.
            for (int column = 0; column < 2; column++) {
                LevelData.collectCondition += "" + LevelData.targetCollectX[collectNo, column] + ":";
            }
        }
        LevelData.wonOrLost += "Lost";
    }

    public void CloseButton() {
        ZipsackInGame.getInstance().goBackToActive();
        ZipsackInGame.getInstance().GetComponent<BoxCollider2D>().enabled = true;

        AudioManager.PlayUIClick2();
        // The first press takes a life only if one is left, so the count never goes below zero
        // here. The retry box appears either way.
        if (!closeClickedOnce) {
            if (LifeSystem.getInstance().getCurrentLifeCount() > 0)
            {
                LifeSystem.getInstance().consumeLife(1);
            }
                showRetryBox();
            closeClickedOnce = true;
        }
        else {

            hideRetryBox();
            ZipsackInGame.getInstance().hideMe();
            // The second press leaves the level and runs the map animation on the current level
            // number. It returns early, so cryState below runs only after the first press.
            newlevelmapScript.getInstace().inGameMapAnim(LevelData.levelNo,LevelData.levelNo,false,false,0);
            InputManager.getInstance().disbleBlur();
            return;
        }
        ZipsackInGame.getInstance().cryState();        
    }

    public void hideRetryBox() {
        // Moves the retry box back to its parked position below the screen.
        LeanTween.moveLocal(retryObj.gameObject, new Vector3(15, -537, 0), 1.0f).setEase(LeanTweenType.easeOutBack);
    }

    public void showRetryBox() {
        // Drops the defeat panel and fades the backdrop over 0.2 s, then the retry box arrives in
        // stages: the camera zooms out at 0.2 s and the box animates in at 1.5 s.
        Monetization.shownPowerUpOnce = false;
        InputManager.getInstance().playExitAnim();
        retryObj.SetActive(true);
        LeanTween.move(levelEndScreen.gameObject, new Vector3(0, -400, 0), 0.2f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.alpha(backLay, 0.0f, 0.2f);
        GameManager.getInstance().destroyGridAtGameOver();

        // The exit ad is shown only when the session allows it and a rewarded video is ready. The
        // session counter is reset only after an ad is actually shown.
        if (StartScript.canShowExitAd() && StartScript.UnityCheckForAd(true, StartScript.adPlacementIDs.LevelFailedRewardedVideo))
        {
            StartScript.UnityDisplayAd(true, StartScript.adPlacementIDs.LevelFailedRewardedVideo);
            StartScript.resetExitAdSessions();
        }
        LeanTween.delayedCall(0.2f, () => {
            GameManager.zoomCamera(false);

        });
        LeanTween.delayedCall(1.5f, () => {
            LeanTween.alpha(backLay, 0.3f, 1.0f);
            GameManager.showingLevelEnd = true;
            gameObject.SetActive(true);
            LeanTween.moveLocal(retryObj.gameObject, new Vector3(15, 0, 0), 1.0f).setEase(LeanTweenType.easeOutBack);

            float scale = 1f;
            // On screens with an aspect ratio of 2.0 or more, the box is scaled to 0.85 so it
            // fits.
            if(StartScript.aspectRatio >= 2.0f)
            {
                scale = 0.85f;
            }
            MenuManager.scaleElement(retryObj.gameObject, Vector3.zero, new Vector3(scale, scale, scale), 1.0f, 0.6f);
            float delay = 1.0f;
            foreach (Transform child in retryObj.gameObject.GetComponentsInChildren<Transform>())
            {
                if (child.tag != "DontScale")
                {
                    MenuManager.scaleElement(child.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1.0f, delay);
                    delay += 0.03f;
                }
            }
            delay = 0;
        });
    }

    /// <summary>
    /// Returns the localized loss reason. Boss levels are matched by level number before the target
    /// mode is checked. elementsImg is shown only for BED targets and hidden on every other branch
    /// that sets a message.
    /// </summary>
    string reasonsText() {
        string reasonMessage = "";
        // Six boss levels pass this test, but only four have an inner branch. The Frown Clown and
        // Chubby Chief levels therefore return an empty message and leave elementsImg as it was.
        if (LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL || LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL || LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL ||
            LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL || LevelData.levelNo == GameManager.FROWN_CLOWN_BOSS_LEVEL || LevelData.levelNo == GameManager.CHUBBY_CHIEF_BOSS_LEVEL) {
            if (LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL) {
                elementsImg.SetActive(false);
                reasonMessage = ScriptLocalization.LostToCptButtons;

            }
            else if (LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL) {
                elementsImg.SetActive(false);
                reasonMessage = ScriptLocalization.LostToNeedles;
            }
            else if (LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL) {
                elementsImg.SetActive(false);
                reasonMessage = ScriptLocalization.LostToReaper;
            }
            else if (LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL) {
                elementsImg.SetActive(false);
                reasonMessage = ScriptLocalization.LostToKingPin;
            }
        }
        else if(LevelData.targetMode == (int)Target.Score) {
            elementsImg.SetActive(false);
            reasonMessage = ScriptLocalization.DidNotReachTargetScore;

        }
        else if (LevelData.targetMode == (int)Target.Clear){
            elementsImg.SetActive(false);
            reasonMessage = ScriptLocalization.DidNotReachClearPackets;
        }
        else if (LevelData.targetMode == (int)Target.BED){
            elementsImg.SetActive(true);
            reasonMessage = ScriptLocalization.DidNotCollectElements;
        }
        else if (LevelData.targetMode == (int)Target.Collect){
            elementsImg.SetActive(false);
            reasonMessage = ScriptLocalization.DidNotCollectButtons;
        }
        // An empty string comes back when no branch matched.
        return reasonMessage;
    }
}
