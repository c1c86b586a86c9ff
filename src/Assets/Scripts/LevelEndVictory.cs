/*
 * Runs the victory screen shown after a level is won. showLevelEndVictory saves progress, stars
 * and achievements to PlayerPrefs, then schedules LeanTween animations for the star reveals, the
 * rewarded-ad attempts and the button pop-ins. NextLevel, RetryLevel and CloseButton are the
 * button handlers; each slides the screen away and then plays the map animation, opens the next
 * level's objective, or reloads a scene behind a loading bar. Rate-me is armed once per win
 * through canShowRateMe and shown on the first Next or Close press; its two handlers then call
 * NextLevel or CloseButton again, chosen by loadNextAfterRate. The remaining methods drive the
 * free gift roll, the booster intro tutorials on the level-start modal, and the invite and login
 * pop-ups.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class LevelEndVictory : MonoBehaviour {

    public GameObject spclOfferGameBtn;

    public GameObject freeGiftObj;
    public feedbackScript feedbackObj;

    /// <summary>
    /// starDiamondObj, starShinersObj, starsObj and stars are indexed in step with
    /// starStrip.starAchieved, so each needs at least three entries; the star reveal turns on
    /// entries 0 to 2 of each.
    /// </summary>
    public GameObject[] starDiamondObj;
    public GameObject[] starShinersObj;
    public Image[] starsObj;
    /// <summary>
    /// Plays the result animation at the 3 s slot of the victory sequence.
    /// </summary>
    public Animator starsAnimator;

    /// <summary>
    /// Victory panel. It slides in and out with LeanTween and scales in child by child.
    /// </summary>
    public RectTransform levelEndScreen;
    public Text levelTitle;
    public Image[] stars;
    public Text scoreAchieved;

    public Sprite achievedStarSprite;
    public Sprite grayStarSprite;

    /// <summary>
    /// Dimming layer behind the panel, faded to 0.6 alpha on show and to 0 on close.
    /// </summary>
    public RectTransform backLay;
    /// <summary>
    /// The three buttons are shrunk to zero scale on each win and popped back in by the timed calls
    /// in showLevelEndVictory.
    /// </summary>
    public RectTransform nextButton;
    public RectTransform retryButton;
    public RectTransform closeButtonObj;
    /// <summary>
    /// Armed in showLevelEndVictory and used up by the first NextLevel or CloseButton press, which
    /// clears it so the call made again from the rate-me handlers takes the normal path.
    /// </summary>
    private bool canShowRateMe = false;
    public bossAtEndScript bossAtEndObj;
    public static bool showingBossFromGameToMap = false;
    /// <summary>
    /// Levels on which a boss prompt is due. canShowBossPrompt matches the current level against
    /// these, and each entry has its own ForceBossPromptsOnLevel{n} flag in PlayerPrefs.
    /// getBossLevels returns this same array, not a copy.
    /// </summary>
    private int[] bossPrompts = { 3, 8, 13, 19, 23, 28, 33, 39, 43, 48, 53, 59, 63, 68, 73, 79 };
    bool debugBool = true;
    public static bool showingPermForNotification = false;

    [Header("Rate Me")]
    private bool loadNextAfterRate = false;
    /// <summary>
    /// Level-start modal. Every booster-intro method fetches its LevelStartModal component from
    /// this object on each use.
    /// </summary>
    public GameObject lsModal; 
    

    /// <summary>
    /// Its active and inactive positions are also used as the slide targets for the rate-me dialog.
    /// </summary>
    public InviteModal inviteModal;
    public FBLoginModal fbLoginModal;
    /// <summary>
    /// Child 0 of this canvas is the backdrop that is faded, and child 1 is the dialog that is slid
    /// and scaled. The rate-me methods rely on that child order.
    /// </summary>
    public Canvas rateMeCanvas;
    /// <summary>
    /// Set by handleDailyGift when the free gift goes through a rewarded ad instead of being
    /// granted at once.
    /// </summary>
    public static bool levelEndFreeGift = false;
    /// <summary>
    /// Entry point once a level is won. All PlayerPrefs writes happen synchronously here, while
    /// star reveals, ad attempts and buttons are timed by LeanTween from a shared 0.3 s delay.
    /// </summary>
    public void showLevelEndVictory() {
        // Cleared on every win. NextLevel and CloseButton test it to decide whether to play the
        // first map animation.
        newlevelmapScript.zippyInitMap = false;
        // The falling-stuff effect is enabled after 0.5 s and its object is switched off at 2.5 s,
        // which gives it a two second window.
        LeanTween.delayedCall(0.5f, () =>
        {
            
                GameManager.getInstance().fallingStufObj.enableObj(4);
            
        });
        LeanTween.delayedCall(2.5f, () => {
            GameManager.getInstance().fallingStufObj.gameObject.SetActive(false);
        });
                                                            

        StartScript.getInstance().setInGameState(StartScript.inGameStates.won);
        StartScript.FTUE_LOG(Plugin.GAME_WON);
        Monetization.shownPowerUpOnce = false;

        // Boss levels skip the free-gift and special-offer buttons; the empty branch leaves them
        // as they are.
        if (LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL || LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL || LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL || LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL)
        {


        }
        else
        {
            // FORCEFIRSTBTN moves to 1 on a normal win unless it has already reached 2, which is
            // never overwritten here.
            if (PlayerPrefs.GetInt("FORCEFIRSTBTN") != 2)
            {
                PlayerPrefs.SetInt("FORCEFIRSTBTN", 1);
            }
            // The free gift button follows FreeGiftDisplay's active status on every win, so it is
            // hidden again when the gift is not ready.
            if (FreeGiftDisplay.getGiftActiveStatus())
            {
                freeGiftObj.gameObject.SetActive(true);
            }
            else
            {
                freeGiftObj.gameObject.SetActive(false);
            }
            specialOfferScript.getInstance().makeBtnVisible();
        }

        // Rate-me is only considered from level 2 on, skipping level 5, and only while SHOWRATEME
        // is 1 and NEVERRATE is 0. Later checks in this method can still clear it.
        if(LevelData.levelNo >= 2 && LevelData.levelNo != 5)
        {
            if (PlayerPrefs.GetInt("SHOWRATEME") == 1 && PlayerPrefs.GetInt("NEVERRATE") == 0)
            {
                canShowRateMe = true;
            }
        }        

        // Every tutorial overlay and the green highlight are switched off so that none stays over
        // the victory screen.
        InputManager.showingTutorial = false;
        TutorialCanvas.getInstance().level1TutorialObj.gameObject.SetActive(false);
        TutorialCanvas.getInstance().level4TutorialObj.gameObject.SetActive(false);
        TutorialCanvas.getInstance().level7TutorialObj.gameObject.SetActive(false);
        TutorialCanvas.getInstance().level10TutorialObj.gameObject.SetActive(false);
        TutorialCanvas.getInstance().level11TutorialObj.gameObject.SetActive(false);
        GameManager.instance.greenHighlight.SetActive(false);

        // PlayerOnLevel holds the furthest unlocked level. Winning that level advances it by one
        // and submits it as score. Winning a level beyond it sets it to that level plus one.
        // Replaying an earlier level leaves it unchanged. Example: with 12 stored, winning 12
        // gives 13, and winning 10 leaves 12.
        int newPlayerOnLevel = PlayerPrefs.GetInt("PlayerOnLevel");

        if (newPlayerOnLevel == LevelData.levelNo)
        {
                // Level 80 does not unlock a next level here. PlayerOnLevel stays at 80 and
                // Level80Done is set instead.
                if (LevelData.levelNo != 80)
                {
                    PlayerPrefs.SetInt("PlayerOnLevel", newPlayerOnLevel + 1);
                    MenuManager.levelUnlocked = true;
                    
                    StartScript.submitScore(PlayerPrefs.GetInt("PlayerOnLevel"));
                }
                else
                {
                    PlayerPrefs.SetInt("PlayerOnLevel", LevelData.levelNo);
                    PlayerPrefs.SetInt("Level80Done", 1);
                }
            
        }
        else if (LevelData.levelNo > newPlayerOnLevel)
        {
            // Same level 80 cap as above, applied when the won level lies past the stored
            // frontier. No score is submitted on this path.
            if (LevelData.levelNo != 80)
            {
                PlayerPrefs.SetInt("PlayerOnLevel", LevelData.levelNo + 1);
                MenuManager.levelUnlocked = true;
            }
            else
            {
                PlayerPrefs.SetInt("PlayerOnLevel", LevelData.levelNo);
                PlayerPrefs.SetInt("Level80Done", 1);
            }
        }


        // The backdrop fades to 60% alpha over 1 s, starting together with the screen's slide-in
        // at 0.3 s.
        LeanTween.alpha(backLay, 0.6f, 1f).setDelay(0.3f);

        GameManager.showingLevelEnd = true;
        // Unity objects that have been destroyed compare equal to null, so the activation is
        // skipped for a destroyed screen.
        if(gameObject != null)
            gameObject.SetActive(true);

        // Levels 80 and 120 show the completion title. Other levels replace the '@' placeholder in
        // the localized level string with the level number, for example 7.
        string displayLevelTitle = string.Empty;
        if (LevelData.levelNo == 120 || LevelData.levelNo == 80)
        {
            displayLevelTitle  = I2.Loc.ScriptLocalization.Game_Completed;
        }
        else
        {
            displayLevelTitle = I2.Loc.ScriptLocalization.Level_ ;
            displayLevelTitle = displayLevelTitle.Replace("@", LevelData.levelNo.ToString());
        }
    
        levelTitle.text = displayLevelTitle;
        // The score counts up from 0 to currentScore over 2 s after a 1.8 s delay. Each update
        // reloads the localized Score template, turns its literal backslash-space-n into a space,
        // fills '@' with the floored value and pulses the label. On completion it plays the star
        // effect at the label and a larger pulse.
        LeanTween.value(scoreAchieved.gameObject, 0, LevelData.currentScore, 2f).setDelay(1.8f).setOnUpdate((float newVal) => {
            string localScoreStr = I2.Loc.ScriptLocalization.Score;
            localScoreStr = localScoreStr.Replace(@"\ n", " ");
            localScoreStr = localScoreStr.Replace("@", Mathf.FloorToInt(newVal).ToString());
            scoreAchieved.text = localScoreStr;
            MenuManager.scaleElementUp(scoreAchieved.gameObject, new Vector3(1, 1, 1), 1.1f, 0.1f, 0);
        }).setOnComplete(() =>
        {
            EffectManager.PlayStarAchievement(scoreAchieved.transform.position);
            MenuManager.scaleElementUp(scoreAchieved.gameObject, new Vector3(1, 1, 1), 1.2f, 0.1f, 0);
            });
        // The screen slides to its local origin with an overshoot ease, in step with the backdrop
        // fade.
        LeanTween.moveLocal(levelEndScreen.gameObject, Vector3.zero, 1f).setDelay(0.3f).setEase(LeanTweenType.easeOutBack);
        
        // The event name comes out as, for example, 'Level 7Completed' for level 7.
        Plugin.logEvent("Level " + LevelData.levelNo + "Completed");

        float scale = 1f;
        // The whole screen scales from zero over 1 s after 0.3 s. Then each transform under it
        // pops in 0.03 s after the previous one, starting at 1 s; the root is included because
        // GetComponentsInChildren returns it. With 10 transforms, the last one starts at 1.27 s.
        MenuManager.scaleElement(levelEndScreen.gameObject, Vector3.zero, new Vector3(scale, scale, scale), 1f, 0.3f);
        float delay = 1;
        foreach (Transform child in levelEndScreen.gameObject.GetComponentsInChildren<Transform>())
        {
            MenuManager.scaleElement(child.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1f, delay);
            delay += 0.03f;
        }




        GameManager gameManager = GameManager.getInstance();

        gameManager.starStrip.oneStarCompulsion(true);
        // Each per-star flag is written only while it is still 0, so a star once earned on a level
        // stays recorded even if a later replay earns fewer.
        if (PlayerPrefs.GetInt("Level" + LevelData.levelNo + "_Star1_Achieved") == 0)
        {
            PlayerPrefs.SetInt("Level" + LevelData.levelNo + "_Star1_Achieved", gameManager.starStrip.starAchieved[0] ? 1 : 0);
        }
        if (PlayerPrefs.GetInt("Level" + LevelData.levelNo + "_Star2_Achieved") == 0)
        {
            PlayerPrefs.SetInt("Level" + LevelData.levelNo + "_Star2_Achieved", gameManager.starStrip.starAchieved[1] ? 1 : 0);
        }
        if (PlayerPrefs.GetInt("Level" + LevelData.levelNo + "_Star3_Achieved") == 0)
        {
            PlayerPrefs.SetInt("Level" + LevelData.levelNo + "_Star3_Achieved", gameManager.starStrip.starAchieved[2] ? 1 : 0);
        }

        // starsEarned is set to the highest star achieved, checked from the third star down. The
        // logged event carries the same count, and a win with 0 stars logs nothing.
        if (gameManager.starStrip.starAchieved[2])
        {
            LevelData.starsEarned = 3;
            // The 3-star levels are stored as a list: '5StarLevels' holds the count, and
            // '5StarLevels1' to '5StarLevelsN' hold the level numbers. The loop scans them so that
            // a level is only added once.
            int isDuplicate = 0;
            

            if (PlayerPrefs.HasKey("5StarLevels"))
            {
                int savedLevels = PlayerPrefs.GetInt("5StarLevels");
                for (int a = 1; a <= savedLevels; a++)
                {
                    if (PlayerPrefs.GetInt("5StarLevels" + a.ToString()) == LevelData.levelNo)
                    {
                        isDuplicate = 1;
                    }
                }

            }
            
            if (isDuplicate == 0)
            {
                
                // Appends an entry. Example: with a count of 2 and entries 4 and 9, winning level
                // 12 with three stars makes the count 3 and sets '5StarLevels3' to 12.
                PlayerPrefs.SetInt("5StarLevels", PlayerPrefs.GetInt("5StarLevels", 0) + 1);
                PlayerPrefs.SetInt("5StarLevels" + PlayerPrefs.GetInt("5StarLevels"), LevelData.levelNo);

                // PICK_EM_ALONG_THE_WAY advances only for the first five entries, by the gap
                // between the count and the last count reported, which is then stored. At the
                // fifth entry the achievement blink flags are raised.
                if (PlayerPrefs.GetInt("5StarLevels", 0) < 6)
                {
                    StartScript.incrementAchievement(StartScript.getInstance().PICK_EM_ALONG_THE_WAY, PlayerPrefs.GetInt("5StarLevels", 0) - PlayerPrefs.GetInt("PICK_EM_ALONG_THE_WAY", 0));
                    PlayerPrefs.SetInt("PICK_EM_ALONG_THE_WAY", PlayerPrefs.GetInt("5StarLevels", 0));
                    if (PlayerPrefs.GetInt("5StarLevels", 0) == 5)
                    {
                        StartScript.achievementsBlink = true;
                        MenuManager.doOnceBlink = true;
                    }
                }
            }


            Plugin.logEventWithParams("Level " + LevelData.levelNo + "StarsEarned", "3");
        }
        else if (gameManager.starStrip.starAchieved[1])
        {
            Plugin.logEventWithParams("Level " + LevelData.levelNo + "StarsEarned", "2");
            LevelData.starsEarned = 2;
        }
        else if (gameManager.starStrip.starAchieved[0])
        {
            LevelData.starsEarned = 1;
            Plugin.logEventWithParams("Level " + LevelData.levelNo + "StarsEarned", "1");
        }
        else
        {
            LevelData.starsEarned = 0;
        }
  


        // Running tweens on the three buttons are cancelled and the buttons shrunk to zero, so
        // they stay hidden until the timed pop-ins below scale them back.
        LeanTween.cancel(nextButton.gameObject);
        LeanTween.cancel(retryButton.gameObject);
        LeanTween.cancel(closeButtonObj.gameObject);

        nextButton.transform.localScale = Vector3.zero;
        retryButton.transform.localScale = Vector3.zero;
        closeButtonObj.transform.localScale = Vector3.zero;

        float totalTime = 0;
        // Each ad attempt fires 0.15 s after its matching star slot, so the star reveal or button
        // pop-in at that slot starts first.
        float adTimeBeforeLevelCompletion = 0.15f;
        //Ad Code
        bool shownAd = false;

        // Timings inside are relative to this 0.3 s delay: star slots at 1.8, 2.4 and 3 s, and ad
        // attempts at 1.95, 2.55 and 3.15 s.
        LeanTween.delayedCall(0.3f, () => {

            // An earned first star is pulsed, then at 1.8 s lit white with its shiners, diamond,
            // sound and effect. A missing first star instead schedules the first ad attempt and
            // pops the buttons in at 1.8 s.
            if(gameManager.starStrip.starAchieved[0])
            {
                MenuManager.scaleElementUp(stars[0].gameObject, new Vector3(1, 1, 1), 1.2f, 1f, 1.8f);
                LeanTween.delayedCall(1.8f, () => {
                    // The null check covers images destroyed before this callback runs, since
                    // destroyed Unity objects compare equal to null.
                    if (stars[0] != null)
                    {
                        stars[0].color = Color.white;
                        starsObj[0].color = Color.white;

                        starShinersObj[0].gameObject.SetActive(true);
                        starDiamondObj[0].gameObject.SetActive(true);

                        totalTime += 1.8f;
                        AudioManager.PlayStarAchievement();
                        EffectManager.PlayStarAchievement(stars[0].transform.position);
                    }
                });
            }
            else
            {
                //Ad code 
                LeanTween.delayedCall(1.8f + adTimeBeforeLevelCompletion, () => {
                    
                    // First ad slot. A level-complete rewarded video is shown only if
                    // canShowExitAd allows it and UnityCheckForAd reports one ready. Showing it
                    // sets shownAd and calls resetExitAdSessions.
                    bool showLCAd1 = StartScript.canShowExitAd();
                    {
                        if (showLCAd1)
                        {
                            if (StartScript.UnityCheckForAd(true, StartScript.adPlacementIDs.LevelCompleteRewardedVideo))
                            {
                                Debug.Log("LC Ad 1");
                                shownAd = true;
                                StartScript.UnityDisplayAd(true, StartScript.adPlacementIDs.LevelCompleteRewardedVideo);
                        StartScript.resetExitAdSessions();}
                            else
                            {
                                Debug.Log("LC Ad 1 - Not Ready");
                            }
                        }
                        
                    }
                    
                     });

                // Buttons pop in staggered: retry at once, next 0.2 s later and close 0.4 s later,
                // each over 0.5 s with an overshoot.
                LeanTween.delayedCall(1.8f, () =>
                {
                    if (retryButton.gameObject != null)
                        LeanTween.scale(retryButton.gameObject, new Vector3(1, 1, 1), 0.5f).setEase(LeanTweenType.easeOutBack);
                    if (nextButton.gameObject != null)
                        LeanTween.scale(nextButton.gameObject, new Vector3(1, 1, 1), 0.5f).setDelay(0.2f).setEase(LeanTweenType.easeOutBack);
                    if (closeButtonObj.gameObject != null)
                        LeanTween.scale(closeButtonObj.gameObject, new Vector3(1, 1, 1), 0.5f).setDelay(0.4f).setEase(LeanTweenType.easeOutBack);

                });
            }

            // The second star mirrors the first at 2.4 s. When it is missing, the ad slot at 2.55
            // s is skipped if shownAd is already set.
            if (gameManager.starStrip.starAchieved[1])
            {
             
                MenuManager.scaleElementUp(stars[1].gameObject, new Vector3(1, 1, 1), 1.2f, 1f, 2.4f);
                LeanTween.delayedCall(2.4f, () => {
                    if (stars[1] != null)
                    {
                        stars[1].color = Color.white;
                        starsObj[1].color = Color.white;
                        starShinersObj[1].gameObject.SetActive(true);
                        starDiamondObj[1].gameObject.SetActive(true);

                        totalTime += 2.4f - totalTime;
                        AudioManager.PlayStarAchievement();
                        EffectManager.PlayStarAchievement(stars[1].transform.position);
                    }
                });
            }
            else
            {
                //Ad code
                LeanTween.delayedCall(2.4f + adTimeBeforeLevelCompletion, () => {
                    
                    bool showLCAd2 = StartScript.canShowExitAd();
                        if (!shownAd)
                        {
                            if (showLCAd2)
                            {
                                if (StartScript.UnityCheckForAd(true, StartScript.adPlacementIDs.LevelCompleteRewardedVideo))
                                {
                                    Debug.Log("LC Ad 2");
                                    shownAd = true;
                                    StartScript.UnityDisplayAd(true, StartScript.adPlacementIDs.LevelCompleteRewardedVideo);
                            StartScript.resetExitAdSessions();}
                                else
                                {
                                    Debug.Log("LC Ad 2 - Not Ready");
                                }
                            }
                            
                        }
                        else
                        {
                            Debug.Log("Already Shown ad on LC AD 1");
                        }
                    });

                LeanTween.delayedCall(2.4f, () =>
                {
                    if (retryButton.gameObject != null)
                        LeanTween.scale(retryButton.gameObject, new Vector3(1, 1, 1), 0.5f).setEase(LeanTweenType.easeOutBack);
                    if (nextButton.gameObject != null)
                        LeanTween.scale(nextButton.gameObject, new Vector3(1, 1, 1), 0.5f).setDelay(0.2f).setEase(LeanTweenType.easeOutBack);
                    if (closeButtonObj.gameObject != null)
                        LeanTween.scale(closeButtonObj.gameObject, new Vector3(1, 1, 1), 0.5f).setDelay(0.4f).setEase(LeanTweenType.easeOutBack);

                });
            }

            // The third star lights at 3 s when earned. There is no else branch, because the ad
            // and button steps at 3 s below run whatever the stars.
            if(gameManager.starStrip.starAchieved[2])
            {
                
                MenuManager.scaleElementUp(stars[2].gameObject, new Vector3(1, 1, 1), 1.2f, 1f, 3f);
                LeanTween.delayedCall(3f, () => {
                    if (stars[2] != null)
                    {
                        stars[2].color = Color.white;
                        starsObj[2].color = Color.white;
                        starShinersObj[2].gameObject.SetActive(true);
                        starDiamondObj[2].gameObject.SetActive(true);

                        totalTime += 3 - totalTime;
                        AudioManager.PlayStarAchievement();
                        EffectManager.PlayStarAchievement(stars[2].transform.position);
                    }
                });
            }
            // Last ad slot at 3.15 s, tried whenever no earlier slot showed an ad. Example: with
            // stars 1 and 2 earned and star 3 missing, this is the only slot that can show one.
            LeanTween.delayedCall(3+ adTimeBeforeLevelCompletion, () => {
            
            bool showLCAd3 = StartScript.canShowExitAd();
            if (!shownAd)
            {
                if (showLCAd3)
                {
                    if (StartScript.UnityCheckForAd(true, StartScript.adPlacementIDs.LevelCompleteRewardedVideo))
                    {
                        Debug.Log("LC Ad 3");
                        StartScript.UnityDisplayAd(true, StartScript.adPlacementIDs.LevelCompleteRewardedVideo);
                        StartScript.resetExitAdSessions();
                    }
                    else
                    {
                        Debug.Log("LC Ad 3 - Not ready");
                    }
                }
            }
            else
            {
                Debug.Log("Already Shown ad on LC AD 3");
            }
        });

            // At 3 s the result animation plays and the buttons pop in. If a missing star has
            // already scaled them, this scales them to the same size again.
            LeanTween.delayedCall(3, () =>
            {
            starsAnimator.Play("Star_ResultScreen_Anim");
            
                if (retryButton != null)
                    LeanTween.scale(retryButton.gameObject, new Vector3(1, 1, 1), 0.5f).setEase(LeanTweenType.easeOutBack);
                if (nextButton != null)
                    LeanTween.scale(nextButton.gameObject, new Vector3(1, 1, 1), 0.5f).setDelay(0.2f).setEase(LeanTweenType.easeOutBack);
                if (closeButtonObj.gameObject != null)
                    LeanTween.scale(closeButtonObj.gameObject, new Vector3(1, 1, 1), 0.5f).setDelay(0.4f).setEase(LeanTweenType.easeOutBack);

            });

            EffectManager.PlayVictoryScreenBG();
        });

        delay = 0f;

        // Appends to the running win/loss record instead of replacing it.
        LevelData.wonOrLost += "Won";
        // Default target for the next level; NextLevel and CloseButton set it again on their own
        // paths.
        StartScript.nextLevelToLoad = LevelData.levelNo + 1;
        // Milestone levels unlock their achievement, and every milestone from 20 up also cancels
        // the rate-me prompt.
        if (LevelData.levelNo == 1)
        {
            PlayerPrefs.SetInt("Achievement1", 1);
            StartScript.unlockAchievement(StartScript.getInstance().FEELING_ADVENTUROUS);

        }
        else if (LevelData.levelNo == 20)
        {
            StartScript.unlockAchievement(StartScript.getInstance().SHOO_AWAY_MONSTER);
            canShowRateMe = false;
        }
        else if (LevelData.levelNo == 40)
        {
            StartScript.unlockAchievement(StartScript.getInstance().NO_MONKEY_BUSINESS);
            canShowRateMe = false;
        }
        else if (LevelData.levelNo == 60)
        {
            StartScript.unlockAchievement(StartScript.getInstance().EASY_PEZY);
            canShowRateMe = false;
        }
        else if (LevelData.levelNo == 80)
        {
            StartScript.unlockAchievement(StartScript.getInstance().THANK_YOU_COME_AGAIN);
            canShowRateMe = false;
        }
        else if (LevelData.levelNo == 100)
        {
            StartScript.unlockAchievement(StartScript.getInstance().ARE_YOU_SERIOUS);
            canShowRateMe = false;
        }
        else if (LevelData.levelNo == 120)
        {
            
            canShowRateMe = false;
            StartScript.unlockAchievement(StartScript.getInstance().NA_NUN_NA_NA_NA);
            // Level 120 has no next level. The next button is hidden and retry is shifted a
            // quarter of the gap toward it; for example, retry at x 0 and next at x 200 give x 50.
            nextButton.gameObject.SetActive(false);
            Vector3 MidPointOFRePlayAndHome = (nextButton.transform.position - retryButton.transform.position) / 2;
            float pos = retryButton.transform.position.x + (MidPointOFRePlayAndHome.x / 2);
            retryButton.transform.position = new Vector3(pos, retryButton.transform.position.y, retryButton.transform.position.z);            
            StartScript.shouldShowGameComplete = true;
        }
        // A due boss prompt also cancels rate-me, so both pop-ups are not queued after the same
        // win.
        if (canShowBossPrompt())
        {
            canShowRateMe = false;
        }

        // TWIST_AND_TURNS is a progressive achievement for levels up to 50. It advances by the gap
        // between this level and the last one stored; for example, stored 5 and won 8 adds 3, then
        // 8 is stored.
        if (LevelData.levelNo <= 50)
        {
            StartScript.incrementAchievement(StartScript.getInstance().TWIST_AND_TURNS, LevelData.levelNo - PlayerPrefs.GetInt("TWIST_AND_TURNS", 0));
            PlayerPrefs.SetInt("TWIST_AND_TURNS", LevelData.levelNo);
            if (LevelData.levelNo == 50)
            {
                StartScript.achievementsBlink = true;
                MenuManager.doOnceBlink = true;
            }
        }
        // DONE_AND_DUSTED works the same way for levels up to 120.
        if (LevelData.levelNo <= 120)
        {
            StartScript.incrementAchievement(StartScript.getInstance().DONE_AND_DUSTED,LevelData.levelNo - PlayerPrefs.GetInt("DONE_AND_DUSTED", 0));
            PlayerPrefs.SetInt("DONE_AND_DUSTED", LevelData.levelNo);
            if (LevelData.levelNo == 120)
            {
                StartScript.achievementsBlink = true;
            }
        }

        // The score checks are independent, so 260000 unlocks all three achievements and 60000
        // unlocks only the 50000 one.
        if (LevelData.currentScore >= 150000)
        {
            StartScript.unlockAchievement(StartScript.getInstance().TAAAAADAAAAA);
            PlayerPrefs.SetInt("Achievement9", 1);
        }
        if (LevelData.currentScore >= 50000)
        {
            StartScript.unlockAchievement(StartScript.getInstance().IVE_GOT_THIS);
            PlayerPrefs.SetInt("Achievement10", 1);
        }
        if (LevelData.currentScore >= 250000)
        {
            StartScript.unlockAchievement(StartScript.getInstance().BUTTONLICIOUS);
            PlayerPrefs.SetInt("Achievement11", 1);
        }

         ZipsackInGame.getInstance().idleState();
        // DataSaver is called last, after every PlayerPrefs change in this method.
        DataSaver.getInstance().setData();
    }

    /// <summary>
    /// Handler for the next button. It chooses between rate-me, the map animation (boss prompt due,
    /// or a boss not yet shown on the map), the first map entry, or going straight to the next
    /// level's objective.
    /// </summary>
    public void NextLevel()
    {
        AudioManager.PlayUIClick2();
        StartScript.FTUE_LOG(Plugin.GAME_WON_NEXT);
        AudioManager.StopInGameBGMusic();
        // When a boss prompt is due, the mascot is not put back to active, and the map path is
        // forced below.
        bool isShowingBoss = false;
        if (canShowBossPrompt())
        { 
            isShowingBoss = true; 
        }
        if (!isShowingBoss)
        {
            ZipsackInGame.getInstance().goBackToActive();
        }
        // First press while rate-me is pending: the screen slides away and the rate dialog opens.
        // Its handlers call NextLevel again, which then takes the else path because canShowRateMe
        // is cleared here.
        if (canShowRateMe)
        {
            Debug.Log("Should show Rate me");
            loadNextAfterRate = true;
            onlyAnimateCloseLevelEndVictory();
            showRateMe();
            canShowRateMe = false;
        }
        else
        {
            bool boolToLoadMap = false;
            if (isShowingBoss)
            {
                boolToLoadMap = true;
            }

            bool boolToShowNotif = false;

            if ((PlayerPrefs.GetInt("NotifPermTaken") == 0 ) && LevelData.levelNo == 5 )
            {
                boolToShowNotif = true;
            }
            boolToShowNotif = false;
            if (boolToShowNotif)
            {
                StartScript.getInstance().switchCams(true);
                ZipsackInGame.getInstance().hideMe();
                onlyAnimateCloseLevelEndVictory();
                MenuManager.getInstance().checkForcePermissionsForNotif();
            }
            else
            {
                // For the first three bosses, a ForceBossOnMenuDoneBossN flag that is still 0
                // forces the map path; otherwise the boss just leaves the screen. The last boss
                // always leaves the screen and never forces the map on its own.
                if (LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL)
                {
                    if (PlayerPrefs.GetInt("ForceBossOnMenuDoneBoss2") == 0)
                    {
                        boolToLoadMap = true;
                    }
                    else
                    {
                        EvilPeakyPirate.getInstance().goOutOfScreen();
                    }

                }
                if (LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL)
                {
                    if (PlayerPrefs.GetInt("ForceBossOnMenuDoneBoss3") == 0)
                    {
                        boolToLoadMap = true;
                    }
                    else
                    {
                        EvilSillySpool.getInstance().goOutOfScreen();
                    }
                }
                if (LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL)
                {
                    if (PlayerPrefs.GetInt("ForceBossOnMenuDoneBoss4") == 0)
                    {
                        boolToLoadMap = true;
                    }
                    else
                    {
                        EvilWickedWoody.getInstance().goOutOfScreen();
                    }
                }
                if (LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL)
                {                    
                    EvilKingPin.getInstance().goOutOfScreen();
                }
                // Map path: the mascot is hidden, the screen slid away, the map animation started
                // for this level with final argument 2, and this level's boss removed.
                if (boolToLoadMap)
                {
                    ZipsackInGame.getInstance().hideMe();
                    onlyAnimateCloseLevelEndVictory();

                    newlevelmapScript.getInstace().inGameMapAnim(LevelData.levelNo,LevelData.levelNo,true,true,2);
                    if (LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL)
                    {
                        EvilPeakyPirate.getInstance().hideMe();
                    }
                    if (LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL)
                    {
                        EvilSillySpool.getInstance().goOutOfScreen();
                    }
                    if (LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL)
                    {
                        EvilWickedWoody.getInstance().hideMe();
                    }
                    if (LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL)
                    {
                        EvilKingPin.getInstance().hideMe();
                    }
                }
                else
                {
                    // Level 80 always goes to the map, with final argument 3, and marks the map as
                    // entered.
                    if (LevelData.levelNo == 80)
                    {
                        PlayerPrefs.SetInt("Level80Done", 1);
                        ZipsackInGame.getInstance().hideMe();
                        onlyAnimateCloseLevelEndVictory();
                        newlevelmapScript.getInstace().inGameMapAnim(LevelData.levelNo, LevelData.levelNo, true, true, 3);
                        newlevelmapScript.zippyInitMap = true;
                    }
                    else
                    {
                        // zippyInitMap was cleared in showLevelEndVictory, so the first-entry map
                        // animation runs unless the flag has been set again since the win.
                        if (!newlevelmapScript.zippyInitMap)
                        {
                            ZipsackInGame.getInstance().hideMe();
                            onlyAnimateCloseLevelEndVictory();
                            newlevelmapScript.getInstace().inGameMapAnim(LevelData.levelNo,LevelData.levelNo,true,true,0);
                            newlevelmapScript.zippyInitMap = true;                            
                        }
                        else
                        {                            
                                // Otherwise the screen slides to y -400 in 0.2 s, and once it is
                                // there the next level's objective opens in the menu.
                                LeanTween.move(levelEndScreen.gameObject, new Vector3(0, -400, 0), 0.2f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(()=> {
                                    int currentLevel = LevelData.levelNo;
                                    StartScript.nextLevelToLoad = currentLevel + 1;
                                    
                                    DisplayLevelObjective(StartScript.nextLevelToLoad);

                            });                            
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Retry needs a life. With one or more, the level is reloaded into LevelData and GameScene
    /// loaded behind the loading bar. With none, the screen closes as it would for the close
    /// button, and the get-lives modal opens a second later.
    /// </summary>
    public void RetryLevel()
    {
        AudioManager.StopInGameBGMusic();
        AudioManager.PlayUIClick2();
        StartScript.FTUE_LOG(Plugin.GAME_WON_RETRY);
        ZipsackInGame.getInstance().goBackToActive();
        if (LifeSystem.getInstance().getCurrentLifeCount() > 0)
        {
            StartScript.getInstance().loadingObj.gameObject.SetActive(true);
            StartScript.getInstance().loadingObj.GetComponent<CanvasGroup>().alpha = 1;
            StartScript.getInstance().loadingObj.updateSliderValue(0);

            LeanTween.move(levelEndScreen.gameObject, new Vector3(0, -400, 0), 0.2f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
                // The level number is kept before resetLevelData so that readLevel can reload the
                // same level.
                int currentLevel = LevelData.levelNo;
                LevelData.resetLevelData();
                LevelData.readLevel(currentLevel);
                LeanTween.alpha(backLay, 0f, 0.1f);
                EffectManager.UnloadGameEffects();
                // The loading bar fills from 0 to 45 over 0.5 s before the scene load is
                // requested.
                LeanTween.value(levelEndScreen.gameObject , 0, 45, 0.5f).setOnUpdate((float newVal) =>
                {
                    StartScript.getInstance().loadingObj.updateSliderValue(newVal);
                }).setOnComplete(() => StartScript.loadLevel("GameScene",null));

            });
        }
        else
        {
            CloseButton();
            LeanTween.delayedCall(1f, () => {
                MenuManager.getInstance().DisplayGetLivesModal();
            });
        }
    }

    /// <summary>
    /// True only when the current level is in bossPrompts and its ForceBossPromptsOnLevel flag is
    /// still 0, for example level 8 with no flag stored. It reads PlayerPrefs on each call, so the
    /// result changes once that flag is set.
    /// </summary>
    public bool canShowBossPrompt()
    {
        bool canShowBoss = false;
        for (int i = 0; i < bossPrompts.Length; i++)
        {
            if (LevelData.levelNo == bossPrompts[i] && PlayerPrefs.GetInt("ForceBossPromptsOnLevel" + bossPrompts[i] ) == 0 )
            {
                canShowBoss = true;
                break;
            }
        }
        return canShowBoss;
    }
    public int[] getBossLevels()
    {
        return bossPrompts;
    }
    /// <summary>
    /// Handler for the close button. It makes the same rate-me and boss-flag decisions as
    /// NextLevel, but a due boss prompt also leads to the map, and the fallback returns to
    /// MenuScene instead of opening the next objective.
    /// </summary>
    public void CloseButton()
    {
        StartScript.FTUE_LOG(Plugin.GAME_WON_CLOSE);
        AudioManager.PlayUIClick2();
        AudioManager.StopInGameBGMusic();
        

        if (canShowRateMe)
        {
            Debug.Log("Should show rate me");
            // With loadNextAfterRate false, the rate-me handlers come back here rather than to
            // NextLevel.
            loadNextAfterRate = false;
            onlyAnimateCloseLevelEndVictory();
            showRateMe();
            canShowRateMe = false;
        }
        else
        {
            bool boolToShowNotif = false;

            if ((PlayerPrefs.GetInt("NotifPermTaken") == 0) && LevelData.levelNo == 5)
            {
                boolToShowNotif = true;
            }
            boolToShowNotif = false;
            if (boolToShowNotif)
            {
                StartScript.getInstance().switchCams(true);
                ZipsackInGame.getInstance().hideMe();
                onlyAnimateCloseLevelEndVictory();
                MenuManager.getInstance().checkForcePermissionsForNotif();
            }
            else
            {
                // Any of the three first-boss flags still 0 on its own level, or a due boss
                // prompt, sends the player to the map.
                bool boolToLoadMap = false;

                if (PlayerPrefs.GetInt("ForceBossOnMenuDoneBoss2") == 0 && LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL)
                {
                    boolToLoadMap = true;
                }
                if (PlayerPrefs.GetInt("ForceBossOnMenuDoneBoss3") == 0 && LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL)
                {
                    boolToLoadMap = true;
                }
                if (PlayerPrefs.GetInt("ForceBossOnMenuDoneBoss4") == 0 && LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL)
                {
                    boolToLoadMap = true;
                }
                if(canShowBossPrompt())
                {
                    Debug.Log("Show boss pop up");

                    boolToLoadMap = true;
                }

                if (boolToLoadMap)
                {
                    ZipsackInGame.getInstance().hideMe();
                    onlyAnimateCloseLevelEndVictory();
                    newlevelmapScript.getInstace().inGameMapAnim(LevelData.levelNo, LevelData.levelNo, true, true,2);
                    if (LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL)
                    {
                        EvilPeakyPirate.getInstance().hideMe();
                    }
                    if (LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL)
                    {
                        EvilSillySpool.getInstance().goOutOfScreen();
                    }
                    if (LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL)
                    {
                        EvilWickedWoody.getInstance().hideMe();
                    }
                    if (LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL)
                    {
                        EvilKingPin.getInstance().hideMe();
                    }
                    // Before leaving for the map, this level is reloaded into LevelData and
                    // PlayerOnLevel is set to LevelData.levelNo plus one. levelNoFromInGame
                    // records the level the player came from.
                    int currentLevel = LevelData.levelNo;
                    LevelData.resetLevelData();
                    LevelData.readLevel(currentLevel);
                    StartScript.nextLevelToLoad = LevelData.levelNo + 1;
                    PlayerPrefs.SetInt("PlayerOnLevel", StartScript.nextLevelToLoad);
                    LevelData.levelNoFromInGame = currentLevel;
                }
                else
                {
                    if (!newlevelmapScript.zippyInitMap)
                    {
                        ZipsackInGame.getInstance().hideMe();
                        onlyAnimateCloseLevelEndVictory();
                        // First map entry after the win. The third argument is false here, unlike
                        // NextLevel's call.
                        newlevelmapScript.getInstace().inGameMapAnim(LevelData.levelNo, LevelData.levelNo, false, true, 0);
                        newlevelmapScript.zippyInitMap = true;
                    }
                    else
                    {
                        // Otherwise the menu is loaded behind the loading bar. levelNoFromInGame
                        // is set to -1 and shouldLoadNextLevel is raised before the scene request,
                        // which waits a further 0.6 s.
                        ZipsackInGame.getInstance().goBackToActive();
                        StartScript.getInstance().loadingObj.GetComponent<CanvasGroup>().alpha = 1;
                        StartScript.getInstance().loadingObj.gameObject.SetActive(true);
                        StartScript.getInstance().loadingObj.GetComponent<LoadingScreen>().updateSliderValue(0);

                        LeanTween.move(levelEndScreen.gameObject, new Vector3(0, -400, 0), 0.2f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
                            int currentLevel = LevelData.levelNo;
                            LevelData.resetLevelData();
                            LevelData.readLevel(currentLevel);
                            LeanTween.alpha(backLay, 0f, 0.1f);
                            LevelData.resetLevelData();
                            LevelData.levelNoFromInGame = -1;
                            EffectManager.UnloadGameEffects();
                            LeanTween.value(levelEndScreen.gameObject, 0, 45, 0.5f).setOnUpdate((float newVal) =>
                            {
                                StartScript.getInstance().loadingObj.GetComponent<LoadingScreen>().updateSliderValue(newVal);
                            }).setOnComplete(() => {
                                
                                StartScript.stopFading = true;
                                StartScript.shouldLoadNextLevel = true;


                                LeanTween.delayedCall(0.6f, () =>
                                {
                                    StartScript.getInstance().loadingObj.GetComponent<CanvasGroup>().alpha = 1f;
                                    StartScript.loadLevel("MenuScene", null);
                                });
                            });
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads GameScene behind the loading bar with the same 0-to-45 fill over 0.5 s as RetryLevel,
    /// without touching LevelData.
    /// </summary>
    public void playNextLevelFromIngame()
    {

        StartScript.getInstance().loadingObj.gameObject.SetActive(true);
        StartScript.getInstance().loadingObj.GetComponent<CanvasGroup>().alpha = 1;
        StartScript.getInstance().loadingObj.updateSliderValue(0);
        

            LeanTween.value(levelEndScreen.gameObject, 0, 45, 0.5f).setOnUpdate((float newVal) =>
            {
                StartScript.getInstance().loadingObj.updateSliderValue(newVal);
            }).setOnComplete(() => StartScript.loadLevel("GameScene", null));
        
    }

    /// <summary>
    /// Bomb booster intro. It flags the modal as showing an intro, makes the stripe booster the
    /// first sibling, and shows the level-4-end tutorial after 1.5 s. Then, 0.5 s later, it unlocks
    /// the bomb button and moves the tutorial hand onto it.
    /// </summary>
    private void doTheBombBoosterIntro()
    {
        LevelStartModal.showingBoosterIntro = true;
        lsModal.GetComponent<LevelStartModal>().stripeBooster.GetComponent<RectTransform>().SetAsFirstSibling();
        LeanTween.delayedCall(1.5f, () =>
        {
            TutorialCanvas.getInstance().level4EndTutorialObj.gameObject.SetActive(true);
            TutorialCanvas.getInstance().level4EndTutorialObj.showNextMove();

            LeanTween.delayedCall(0.5f, () =>
            {
                lsModal.GetComponent<LevelStartModal>().bombBooster.interactable = true;
                lsModal.GetComponent<LevelStartModal>().bombBooster.image.enabled = true;                
                lsModal.GetComponent<LevelStartModal>().bombIcon.gameObject.SetActive(true);
                lsModal.GetComponent<LevelStartModal>().bombAvailableText.gameObject.SetActive(true);
                lsModal.GetComponent<LevelStartModal>().blankImageBomb.gameObject.SetActive(false);

                // The hand is the third child of the tutorial's first child. SetParent with true
                // keeps its world position while it moves under the booster button.
                GameObject hand = TutorialCanvas.getInstance().level4EndTutorialObj.transform.GetChild(0).transform.GetChild(2).gameObject;
                hand.transform.SetParent(lsModal.GetComponent<LevelStartModal>().bombBooster.transform, true);

                EffectManager.playPEBoosterUnlock(lsModal.GetComponent<LevelStartModal>().bombBooster.gameObject);
            });


        });
        
    }
    /// <summary>
    /// Stripe version of the bomb intro, using the level-7-end tutorial and the stripe button with
    /// the same 1.5 s and 0.5 s delays.
    /// </summary>
    private void doTheStripeBoosterIntro()
    {
        LevelStartModal.showingBoosterIntro = true;
        LeanTween.delayedCall(1.5f, () =>
        {
            TutorialCanvas.getInstance().level7EndTutorialObj.gameObject.SetActive(true);
            TutorialCanvas.getInstance().level7EndTutorialObj.showNextMove();

            LeanTween.delayedCall(0.5f, () =>
            {
                lsModal.GetComponent<LevelStartModal>().stripeBooster.interactable = true;
                lsModal.GetComponent<LevelStartModal>().stripeBooster.image.enabled = true;                
                lsModal.GetComponent<LevelStartModal>().stripeIcon.gameObject.SetActive(true);
                lsModal.GetComponent<LevelStartModal>().stripeAvailableText.gameObject.SetActive(true);
                lsModal.GetComponent<LevelStartModal>().blankImageStripe.gameObject.SetActive(false);
                
                GameObject hand = TutorialCanvas.getInstance().level7EndTutorialObj.transform.GetChild(0).transform.GetChild(2).gameObject;
                hand.transform.SetParent(lsModal.GetComponent<LevelStartModal>().stripeBooster.transform, true);
                EffectManager.playPEBoosterUnlock(lsModal.GetComponent<LevelStartModal>().stripeBooster.gameObject);

            });


        });
    }
    /// <summary>
    /// Ends the bomb intro: the done flag is stored and persisted, the intro flag cleared, and the
    /// level start pressed 0.4 s later.
    /// </summary>
    public void completeBombBoosterIntro()
    {
        PlayerPrefs.SetInt("introBombBoosterOnLoad", 1);
        LevelStartModal.showingBoosterIntro = false;
        DataSaver.getInstance().setData();
        LeanTween.delayedCall(0.4f, () =>
        {
            lsModal.GetComponent<LevelStartModal>().ButtonListener_Start();
        });
    }

    /// <summary>
    /// Same steps for the stripe intro, with the done flag under its own key.
    /// </summary>
    public void completeStripeBoosterIntro()
    {
        PlayerPrefs.SetInt("introStripeBoosterOnLoad", 1);
        DataSaver.getInstance().setData();
        LevelStartModal.showingBoosterIntro = false;
        LeanTween.delayedCall(0.4f, () =>
        {
            lsModal.GetComponent<LevelStartModal>().ButtonListener_Start();
        });
    }

    public LevelStartModal getLSObj()
    {
        return lsModal.GetComponent<LevelStartModal>();
    }

    private void updateBoosterCount()
    {
        lsModal.GetComponent<LevelStartModal>().bombBooster.GetComponent<Booster>().init();
        lsModal.GetComponent<LevelStartModal>().stripeBooster.GetComponent<Booster>().init();
    }

    /// <summary>
    /// Switches from the end screen into menu state. The mascot is hidden and levelStarted cleared;
    /// then either the objective for levelsNo opens or the map state is restored, and the map's
    /// forEndGameToMenu runs in both cases.
    /// </summary>
    public void setupForEndToMenu(int levelsNo,bool shouldPop)
    {
        ZipsackInGame.getInstance().hideMe();
        LevelStartModal.levelStarted = false;
        StartScript.getInstance().setGameState(StartScript.gameStates.menuState);
        if(shouldPop)
        {
            MenuManager.getInstance().DisplayLevelObjective(levelsNo);
            StartScript.getInstance().setMenuState(StartScript.menuStates.levelObjective);
        }
        else
        {
            MenuManager.getInstance().disbleBlur();
            MenuManager.getInstance().playAnims(true);
            StartScript.getInstance().setMenuState(StartScript.menuStates.map);
            MenuManager.getInstance().setShowingObjective(false);
        }
        newlevelmapScript.getInstace().forEndGameToMenu();
    }
    public void DisplayLevelObjective(int levelsNo)
    {
        setupForEndToMenu(levelsNo, true);
    }

    /// <summary>
    /// Pops the invite modal: the panel and each child scale in 0.03 s apart, the panel slides to
    /// its active position, and earlier backdrop tweens are cancelled before it fades to 50%, so an
    /// older fade cannot override this one.
    /// </summary>
    public void DisplayInviteModal()
    {
        inviteModal.gameObject.SetActive(true);
        AudioManager.PlayUIClick2();

        MenuManager.scaleElement(inviteModal.inviteModal.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1f, 0);
        float delay = 0;
        foreach (Transform child in inviteModal.inviteModal.gameObject.GetComponentsInChildren<Transform>())
        {
            MenuManager.scaleElement(child.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1f, delay);
            delay += 0.03f;
        }
        delay = 0;
        LeanTween.moveLocal(inviteModal.inviteModal.gameObject, inviteModal.activePosition, 0.5f).setEase(LeanTweenType.easeOutBack);
        inviteModal.backLay.gameObject.SetActive(true);
        LeanTween.cancel(inviteModal.backLay.gameObject);
        LeanTween.alpha(inviteModal.backLay, 0.5f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
    }
    /// <summary>
    /// Same pop-in for the login dialog, except that children tagged DontScale are left unscaled
    /// and the stagger is 0.01 s.
    /// </summary>
    public void DisplayLoginModal()
    {
        AudioManager.PlayUIClick2();

        fbLoginModal.gameObject.SetActive(true);
        MenuManager.scaleElement(fbLoginModal.dialogBox.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1f, 0);
        float delay = 0;
        foreach (Transform child in fbLoginModal.dialogBox.gameObject.GetComponentsInChildren<Transform>())
        {
            if (!child.CompareTag("DontScale"))
            {
                MenuManager.scaleElement(child.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1f, delay);
                delay += 0.01f;
            }
        }
        delay = 0;
        LeanTween.moveLocal(fbLoginModal.dialogBox.gameObject, fbLoginModal.activePosition, 0.5f).setEase(LeanTweenType.easeOutBack);
        fbLoginModal.backLay.gameObject.SetActive(true);
        LeanTween.cancel(fbLoginModal.backLay.gameObject);
        LeanTween.alpha(fbLoginModal.backLay, 0.5f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
    }



    /// <summary>
    /// Rate button. RATE is set and the store listing URL opened, then the dialog slides to the
    /// invite modal's inactive position. Once there, the canvas is switched off and the pending
    /// button action resumes through NextLevel or CloseButton.
    /// </summary>
    public void rateMeScreen()
    {
        AudioManager.PlayUIClick2();
        PlayerPrefs.SetInt("RATE", 1);
        int neverRate = PlayerPrefs.GetInt("NEVERRATE",1);

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.buttons");

        LeanTween.moveLocal(rateMeCanvas.transform.GetChild(1).gameObject, inviteModal.inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            rateMeCanvas.transform.GetChild(1).gameObject.SetActive(false);
            rateMeCanvas.transform.GetChild(0).gameObject.SetActive(false);
            rateMeCanvas.gameObject.SetActive(false);
            if (loadNextAfterRate)
                NextLevel();
            else
                CloseButton();
        });

        // The backdrop fade-out runs in parallel with the slide, and any earlier tween on the
        // backdrop is cancelled first.
        LeanTween.cancel(rateMeCanvas.transform.GetChild(0).gameObject);
        LeanTween.alpha(rateMeCanvas.transform.GetChild(0).gameObject, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            rateMeCanvas.transform.GetChild(0).gameObject.SetActive(false);
        });



    }

    /// <summary>
    /// Dismiss button. RATEMECTR counts dismissals, and the second one sets NEVERRATE, after which
    /// showLevelEndVictory no longer arms rate-me. The pending action resumes when the backdrop
    /// fade ends, not when the slide ends.
    /// </summary>
    public void closeRateMeScreen()
    {
        PlayerPrefs.SetInt("RATEMECTR",PlayerPrefs.GetInt("RATEMECTR")+1);
        if(PlayerPrefs.GetInt("RATEMECTR") >= 2)
        {
            PlayerPrefs.SetInt("NEVERRATE", 1);
        }
        LeanTween.moveLocal(rateMeCanvas.transform.GetChild(1).gameObject, inviteModal.inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            rateMeCanvas.transform.GetChild(1).gameObject.SetActive(false);
            rateMeCanvas.transform.GetChild(0).gameObject.SetActive(false);

            
        });

        LeanTween.cancel(rateMeCanvas.transform.GetChild(0).gameObject);
        LeanTween.alpha(rateMeCanvas.transform.GetChild(0).gameObject, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            rateMeCanvas.transform.GetChild(0).gameObject.SetActive(false);
            rateMeCanvas.gameObject.SetActive(false);
            if (loadNextAfterRate)
                NextLevel();
            else
                CloseButton();
        });
    }

    /// <summary>
    /// Shows the rate dialog. RATEMESHOWN is set and SHOWRATEME cleared, so showLevelEndVictory
    /// will not arm rate-me again until SHOWRATEME is 1 once more. The dialog slides to the invite
    /// modal's active position.
    /// </summary>
    private void showRateMe()
    {
        PlayerPrefs.SetInt("RATEMESHOWN", 1);
        PlayerPrefs.SetInt("SHOWRATEME", 0);
        rateMeCanvas.gameObject.SetActive(true);
        rateMeCanvas.transform.GetChild(0).gameObject.SetActive(true);        
        rateMeCanvas.transform.GetChild(1).gameObject.SetActive(true);
        MenuManager.scaleElement(rateMeCanvas.transform.GetChild(1).gameObject, Vector3.zero, new Vector3(1, 1, 1), 1f, 0);
        float delay = 0;
        foreach (Transform child in rateMeCanvas.transform.GetChild(1).gameObject.GetComponentsInChildren<Transform>())
        {
            MenuManager.scaleElement(child.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1f, delay);
            delay += 0.03f;
        }
        delay = 0;
        LeanTween.moveLocal(rateMeCanvas.transform.GetChild(1).gameObject, inviteModal.activePosition, 0.5f).setEase(LeanTweenType.easeOutBack);
        rateMeCanvas.transform.GetChild(0).gameObject.SetActive(true);
        LeanTween.cancel(rateMeCanvas.transform.GetChild(0).gameObject);
        LeanTween.alpha(rateMeCanvas.transform.GetChild(0).gameObject, 0.5f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        StartScript.getInstance().setInGameState(StartScript.inGameStates.rateMeScreen);
    }

    /// <summary>
    /// Slides the victory screen to y -400 in 0.2 s, then starts the backdrop fade and deactivates
    /// the backdrop. No state or flags are reset here.
    /// </summary>
    public void onlyAnimateCloseLevelEndVictory()
    {
        LeanTween.move(levelEndScreen.gameObject, new Vector3(0, -400, 0), 0.2f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
            LeanTween.alpha(backLay, 0f, 0.1f);
            backLay.gameObject.SetActive(false);

        });
    }


    /// <summary>
    /// Grants the free gift and restarts its timer. FreeGiftCounter stops growing at the length of
    /// the timer table; with 3 timers, a counter of 2 becomes 3 and 3 stays 3. LastFreeGiftTime is
    /// stored as a UTC string.
    /// </summary>
    public void giftSuccess()
    {
        Plugin.logEvent("FreeGiftClaimed");
        freeGiftObj.gameObject.SetActive(false);
        giveGift();
        PlayerPrefs.SetString("LastFreeGiftTime", System.DateTime.UtcNow.ToString());
        if (PlayerPrefs.GetInt("FreeGiftCounter") < FreeGiftDisplay.getFreeGiftTimers().Length)
        {
            PlayerPrefs.SetInt("FreeGiftCounter", PlayerPrefs.GetInt("FreeGiftCounter") + 1);
        }
        initTimer();
    }
    
    /// <summary>
    /// Picks a gift from one random roll. When lives are full or unlimited, the roll is capped at
    /// 0.5, so only coin gifts come out.
    /// </summary>
    private void giveGift()
    {
        int giftType = 0;

        float min = 0;
        float max = 1;
        if (LifeSystem.getInstance().getCurrentLifeCount() >= LifeSystem.getInstance().getMaxLifeCount() || GetLivesModal.isUnlimitedLifeOn)
        {
            max = 0.5f;
        }
        // Roll mapping: below 0.2 gives 2 coins, below 0.4 gives 4 and up to 0.5 gives 6. Above
        // 0.5, below 0.7 gives 1 life, below 0.9 gives 2 lives and the rest gives 4. Example: 0.63
        // gives one life. Unity's float Range includes its max, so a capped roll of 0.5 yields 6
        // coins.
        float randomNo = UnityEngine.Random.Range(min, max);

        if (randomNo <= 0.5f)
        {
            if (randomNo < 0.2f)
            {
                giftType = 5;
            }
            else if (randomNo < 0.4f)
            {
                giftType = 6;
            }
            else
            {
                giftType = 7;
            }
        }
        else
        {
            if(randomNo <0.7f)
            {
                giftType = 1;
            }
            else if(randomNo < 0.9f)
            {
                giftType = 2;
            }
            else
            {
                giftType = 3;
            }
        }



        // Each gift shows its feedback at once and applies the life or coin change 2.5 s later,
        // reading the current count at that moment.
        int rewardLife = 0;
        switch (giftType)
        {
            case 1:
                {
                    rewardLife = 1;
                    int maxCanReward = LifeSystem.getInstance().getCurrentLifeCount() + rewardLife;
                    if (maxCanReward <= LifeSystem.getInstance().getMaxLifeCount())
                    {
                        rewardLife = rewardLife;
                    }
                    feedbackObj.setUpObj(7, "+" + rewardLife.ToString(), null);                    
                    LeanTween.delayedCall(2.5f, () => { 
                        LifeSystem.getInstance().setLifeCount(LifeSystem.getInstance().getCurrentLifeCount() + rewardLife); 
                });
                break;
                }

            case 2:
                {
                    rewardLife = 2;
                    int maxCanReward = LifeSystem.getInstance().getCurrentLifeCount() + rewardLife;
                    if (maxCanReward <= LifeSystem.getInstance().getMaxLifeCount())
                    {
                        rewardLife = rewardLife;
                    }
                    else
                    {
                        // Life rewards of 2 and 4 are trimmed to the room left below the maximum;
                        // with a maximum of 5 and 4 lives, a reward of 4 becomes 1.
                        rewardLife = LifeSystem.getInstance().getMaxLifeCount() - LifeSystem.getInstance().getCurrentLifeCount();
                    }
                    feedbackObj.setUpObj(7, "+" + rewardLife.ToString(), null);
                    LeanTween.delayedCall(2.5f, () => {
                        LifeSystem.getInstance().setLifeCount(LifeSystem.getInstance().getCurrentLifeCount() + rewardLife);
                    });
                    break;
                }

            case 3:
                {
                    rewardLife = 4;
                    int maxCanReward = LifeSystem.getInstance().getCurrentLifeCount() + rewardLife;
                    if (maxCanReward <= LifeSystem.getInstance().getMaxLifeCount())
                    {
                        rewardLife = rewardLife;
                    }
                    else
                    {
                        rewardLife = LifeSystem.getInstance().getMaxLifeCount() - LifeSystem.getInstance().getCurrentLifeCount();
                    }
                    feedbackObj.setUpObj(7, "+" + rewardLife.ToString(), null);
                    LeanTween.delayedCall(2.5f, () => {
                        LifeSystem.getInstance().setLifeCount(LifeSystem.getInstance().getCurrentLifeCount() + rewardLife);
                    });
                    break;
                }

            case 4:
                {
                    break;
                }
            case 5:
                {
                    feedbackObj.setUpObj(6, "+2", null);
                    LeanTween.delayedCall(2.5f, () =>
                    {
                        StartScript.SetGoldCoins(StartScript.GetGoldCoins() + 2);
                    });
                        
                    
                    break;
                }
            case 6:
                {
                    feedbackObj.setUpObj(6, "+4", null);
                    LeanTween.delayedCall(2.5f, () =>
                    {
                        StartScript.SetGoldCoins(StartScript.GetGoldCoins() + 4);
                    });
                        
                    
                    break;
                }
            case 7:
                {
                    feedbackObj.setUpObj(6, "+6", null);
                    LeanTween.delayedCall(2.5f, () =>
                    {
                        StartScript.SetGoldCoins(StartScript.GetGoldCoins() + 6);
                    });
                        
                    
                    break;
                }
            default:
                {
                    feedbackObj.setUpObj(6, "+1", null);
                    LeanTween.delayedCall(2.5f, () =>
                    {
                        StartScript.SetGoldCoins(StartScript.GetGoldCoins() + 1);
                    });

                    
                    break;
                }



        }
    }
    
    /// <summary>
    /// Seeds the gift time and counter on first use, then restarts the menu's free gift timer.
    /// </summary>
    private void initTimer()
    {
        if (!PlayerPrefs.HasKey("LastFreeGiftTime"))
        {
            PlayerPrefs.SetString("LastFreeGiftTime", System.DateTime.UtcNow.ToString());
        }
        if (!PlayerPrefs.HasKey("FreeGiftCounter"))
        {
            PlayerPrefs.SetInt("FreeGiftCounter", 0);
        }
        MenuManager.getInstance().freeGiftObj.initTimer();
    }
    

    /// <summary>
    /// The first claim is granted without an ad and FirstGiftGiven is set. Later claims play a
    /// rewarded video when one is ready and set levelEndFreeGift instead of granting the gift here;
    /// without a ready ad, the gift is granted directly.
    /// </summary>
    public void handleDailyGift()
    {
        
        if(PlayerPrefs.GetInt("FirstGiftGiven") == 0)
        {
            giftSuccess();
            PlayerPrefs.SetInt("FirstGiftGiven", 1);
        }
        else
        {
            
            if (StartScript.UnityCheckForAd(true,StartScript.adPlacementIDs.rewardedVideo))
            {
                StartScript.UnityDisplayAd(true,StartScript.adPlacementIDs.rewardedVideo);
                Plugin.logEvent("FreeGiftAdInit");
                levelEndFreeGift = true;
            }
            else
            {
                giftSuccess();
            }
        }
    }

    //handle Special Offer
    public void handleOfferDisplay()
    {
        // The special-offer pop-up is handled entirely by specialOfferScript.
        specialOfferScript.getInstance().handlePopUp();
    }



}
