/*
 * Runs the menu scene and the modals laid over its level map. Start registers the singleton,
 * applies the sound settings, stores the boss camera's pose and, once the map has moved to the
 * player's spot, opens just one of these: the game complete screen, the next level's objective, or
 * the daily bonus. Each modal calls enableBlur to blur the map and block its buttons, and
 * backToMap undoes that. The boss intro and the game complete screen share one tap path: they
 * first set onTapAnywhere, then set bossCutSceneInput, and Update calls the callback on the next
 * click. The static scale helpers wrap LeanTween for the pop-in and bump animations used
 * throughout.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using I2.Loc;
using System;

// The controller of MenuScene: the level map, the modals over it, the boss intros and the daily bonus.
public class MenuManager : MonoBehaviour {
    public Text currentGoldText;
    public GameObject plusOnHeart;
    public Slider progressSlider;
    public GameObject[] levelButtons;
    public Camera[] allCams;
    public Camera levelObjCam;
    public FallingStuffScript fallingStuffObj;
    public FreeGiftDisplay freeGiftObj;
    public FogOfMap fogOfMapObj;
    public GetLivesModal getLivesModal;
    public InviteModal inviteModal;
    public InviteModal sendLivesModal;
    public InboxModal inboxModal;
    public Tutorial level4EndTutorialObj;
    public Tutorial level7EndTutorialObj;
    public GameObject level4EndTutorialhandObj;
    public GameObject level7EndTutorialhandObj;
    public GameObject playMenuCharacter;
    public Animator[] menuAnimators;
    public Image vignetteOverlay;
    public Color vignetteColorA;
    public Color vignetteColorB;

    // Boss intro and game complete.
    public RectTransform bossBacklay;
    public GameObject tapAnywhereObj;
    public GameObject[] sliderBosses;
    public GameObject gameCompleteObj;

    // Daily bonus.
    public GameObject dailyBonusObj;
    public dailyBonusElement[] dailyBonusElements;
    public Sprite GoldActive;
    public Sprite GoldAchived;
    public Sprite GoldNotAchived;
    public Sprite HeartActive;
    public Sprite HeartAchived;
    public Sprite HeartNotAchived;

    public static bool canDisableBlur = true;
    public static bool comingFromDirectShop;
    public static bool doOnceBlink;
    public static bool levelUnlocked;
    public static int lastLevelNo;

    // The daily bonus of each day in a row: 0 gold, 1 lives; and how much.
    static int[] dailyBonusTypes = { 0, 1, 0, 1, 0, 1, 0 };
    /// <summary>
    /// Both tables are indexed by the day, taken modulo dailyBonusAmounts.Length (7).
    /// checkDailyBonus indexes them by element index, so dailyBonusElements may not be longer than
    /// these arrays.
    /// </summary>
    static int[] dailyBonusAmounts = { 2, 1, 4, 2, 6, 3, 10 };

    /// <summary>
    /// Set in Start, so getInstance returns null until this scene's Start has run.
    /// </summary>
    private static MenuManager instance;
    bool showingObjective;
    bool showingBossIntro;
    bool bossCutSceneInput;
    /// <summary>
    /// Set by DisplayGameComplete or showBoss, and called once by Update. It must be assigned
    /// before setBossCutSceneInput(true), or the click would call a null delegate.
    /// </summary>
    Action onTapAnywhere;
    /// <summary>
    /// The type last passed to showBoss. A value of 1 makes closeBossIntro also hide the slider.
    /// </summary>
    int bossPopType;
    /// <summary>
    /// The boss camera's pose, captured in Start before anything moves it. showBoss uses it as the
    /// map camera's target.
    /// </summary>
    Vector3 bossCamPos;
    Quaternion bossCamRot;
    float bossCamFov;

    public static MenuManager getInstance()
    {
        return instance;
    }

    void Start()
    {
        // Assigned first, so the calls below and the delayed callbacks can reach this object
        // through getInstance.
        instance = this;
        StartScript.getInstance().setGameState(StartScript.gameStates.menuState);
        StartScript.getInstance().setMenuState(StartScript.menuStates.map);
        StartScript.getInstance().loadingObj.disableLoading();
        EffectManager.InitMenuEffects();
        EffectManager.LoadMenuEffects();
        // The music and effects stay as the player set them in Settings.
        AudioManager.ChangeMusicStatus(PlayerPrefs.GetInt("MuteMusicSetting") == 0);
        // A stored 0 means not muted. An unset key also reads as 0, so sound starts on for a new
        // player.
        AudioManager.changeSFXStatus(PlayerPrefs.GetInt("MuteSFXSetting") == 0);
        AudioManager.PlayMenuBGMusic();

        // A new player starts on level 1.
        if (GetPlayerLevel() == 0)
        {
            PlayerPrefs.SetInt("PlayerOnLevel", 1);
        }

        // Read before setActiveCamForBoss(false) switches this camera off. The pose is kept for
        // every later boss intro.
        bossCamPos = allCams[2].transform.localPosition;
        bossCamRot = allCams[2].transform.localRotation;
        bossCamFov = allCams[2].fieldOfView;
        setActiveCamForBoss(false);
        makeTapAnywhereActive(false);

        checkPlusOnHeart();

        // Once the map's objects have started.
        LeanTween.delayedCall(0.05f, () =>
        {
            newlevelmapScript.getInstace().setUpForMenuScene();
            // Each flag is cleared as it is used, so a request from the last level acts only once.
            // The daily bonus is checked only when no objective modal is already open.
            newlevelmapScript.getInstace().moveLevelMapToCurrentSpotAnimated(0.2f, 2f, true, () =>
            {
                OvalWorldScript.isAnimating = false;
                if (StartScript.shouldShowGameComplete)
                {
                    StartScript.shouldShowGameComplete = false;
                    DisplayGameComplete();
                }
                else if (StartScript.shouldLoadNextLevel)
                {
                    StartScript.shouldLoadNextLevel = false;
                    DisplayLevelObjective(StartScript.nextLevelToLoad);
                }
                else if (!showingObjective)
                {
                    checkDailyBonus();
                }
            });
            // Runs as soon as the map starts moving, not when the move ends.
            fogOfMapObj.init();
        });
    }

    void Update()
    {
        // The Text is written only when the gold count changed, not on every frame.
        string gold = StartScript.GetGoldCoins() + "";
        if (currentGoldText.text != gold)
        {
            currentGoldText.text = gold;
        }

        if (bossCutSceneInput && Input.GetMouseButtonDown(0))
        {
            // Input and the prompt are switched off before the callback runs, so each enabling
            // gives exactly one call.
            setBossCutSceneInput(false);
            makeTapAnywhereActive(false);
            onTapAnywhere();
        }
    }

    public int GetPlayerLevel()
    {
        // Reads 0 while the key is missing. Start writes 1 in that case.
        return PlayerPrefs.GetInt("PlayerOnLevel");
    }

    // The map scrolls no lower than the first level.
    public float getMinAngle()
    {
        return newlevelmapScript.getInstace().getScrollAngles(0);
    }

    public bool getShowingObjective()
    {
        return showingObjective;
    }

    public void setShowingObjective(bool _status)
    {
        showingObjective = _status;
    }

    public bool getShowingBossIntro()
    {
        return showingBossIntro;
    }

    // The map's animated characters move or stand still.
    public void playAnims(bool _status)
    {
        for (int i = 0; i < menuAnimators.Length; i++)
        {
            menuAnimators[i].enabled = _status;
        }
    }

    // A modal covers the map: the map blurs and its buttons stop listening.
    public void enableBlur()
    {
        BlurOptimized blur = newlevelmapScript.getInstace().mainCam.GetComponent<BlurOptimized>();
        // Set on every call. disbleBlur only switches the component off and leaves the size as it
        // is.
        blur.blurSize = 3f;
        blur.enabled = true;
        vignetteOverlay.color = vignetteColorB;
        newlevelmapScript.getInstace().setActiveButtonsListners(false);
    }

    public void disbleBlur()
    {
        newlevelmapScript.getInstace().mainCam.GetComponent<BlurOptimized>().enabled = false;
        vignetteOverlay.color = vignetteColorA;
        newlevelmapScript.getInstace().setActiveButtonsListners(true);
    }

    // Reads level levelNo and opens its level start modal.
    public void DisplayLevelObjective(int levelNo)
    {
        // Kept for DisplayGetLivesModal, which reads it to tell whether a level start is waiting.
        lastLevelNo = levelNo;
        // The order matters. readLevel sets currentMoves and currentTime from the file after this
        // reset, and resetting afterwards would set them back to 0.
        LevelData.resetLevelData();
        LevelData.readLevel(levelNo);

        StartScript.getInstance().setMenuState(StartScript.menuStates.levelObjective);
        AudioManager.PlayObjectiveUp();
        enableBlur();
        setShowingObjective(true);
        playAnims(false);
        ZipsackMenu.getInstance().zipsack_MapToLSModal();
        if (LevelData.targetMode == (int)Target.BED)
        {
            ZipsackMenu.getInstance().animateShowBEDNotifier();
        }

        LevelStartModal ls = LevelStartModal.getInstance();
        // The localized title has its "@" replaced by the number, so level 12 gives its title with
        // "12" in place.
        ls.titleText.text = ScriptLocalization.Level_.Replace("@", levelNo.ToString());
        ls.setTargetObjective(LevelData.currentLevelObj);
        for (int i = 0; i < ls.stars.Length; i++)
        {
            // For example, the key "Level12_Star2_Achieved" holding 1 shows the second star as
            // earned.
            bool achieved = PlayerPrefs.GetInt("Level" + levelNo + "_Star" + (i + 1) + "_Achieved") == 1;
            ls.stars[i].sprite = achieved ? ls.achievedStarSprite : ls.grayStarSprite;
        }
        // A booster stays locked until its intro pref holds 1.
        setBoosterUnlocked(ls.bombBooster, ls.bombIcon, ls.bombAvailableText, ls.blankImageBomb, PlayerPrefs.GetInt("introBombBoosterOnLoad") == 1);
        setBoosterUnlocked(ls.stripeBooster, ls.stripeIcon, ls.stripeAvailableText, ls.blankImageStripe, PlayerPrefs.GetInt("introStripeBoosterOnLoad") == 1);

        ls.levelStartModal.SetActive(true);
        ls.levelStartModal.transform.localPosition = ls.inActivePosition;
        LeanTween.moveLocal(ls.levelStartModal, ls.activePosition, 0.5f).setEase(LeanTweenType.easeOutBack);
        // Pending tweens on the leaderboard and the backlay are cancelled first, so an earlier
        // open or close can't pull them back.
        LeanTween.cancel(ls.levelLeaderboard);
        LeanTween.moveLocal(ls.levelLeaderboard, ls.LBActivePos, 0.5f).setEase(LeanTweenType.easeOutBack);
        ls.backLay.gameObject.SetActive(true);
        LeanTween.cancel(ls.backLay.gameObject);
        LeanTween.alpha(ls.backLay, 0.5f, 0.5f).setEase(LeanTweenType.easeInOutQuad);

        // The boosters unlock at levels 5 and 8, with a tutorial on the modal.
        if (PlayerPrefs.GetInt("introBombBoosterOnLoad") == 0 && levelNo >= 5)
        {
            // The bomb intro comes first. At level 9, with neither intro done, the bomb intro
            // plays now and the stripe intro waits for a later opening.
            doBoosterIntro(ls.bombBooster, ls.bombIcon, ls.bombAvailableText, ls.blankImageBomb, level4EndTutorialObj, level4EndTutorialhandObj, "BombBooster");
        }
        else if (PlayerPrefs.GetInt("introStripeBoosterOnLoad") == 0 && levelNo >= 8)
        {
            doBoosterIntro(ls.stripeBooster, ls.stripeIcon, ls.stripeAvailableText, ls.blankImageStripe, level7EndTutorialObj, level7EndTutorialhandObj, "HStripeBooster");
        }
    }

    void setBoosterUnlocked(Button booster, Image icon, Text availableText, Image blankImage, bool unlocked)
    {
        // The booster is reset through init before its visibility is set. When it is unlocked, the
        // available text keeps its current state.
        booster.GetComponent<Booster>().init();
        booster.interactable = unlocked;
        booster.image.enabled = unlocked;
        icon.gameObject.SetActive(unlocked);
        blankImage.gameObject.SetActive(!unlocked);
        if (!unlocked)
        {
            availableText.gameObject.SetActive(false);
        }
    }

    // The booster unlocks on the modal and the tutorial points at it; it comes with boosters to try, and
    // choosing it ends the intro (Booster.addBooster).
    void doBoosterIntro(Button booster, Image icon, Text availableText, Image blankImage, Tutorial tutorial, GameObject hand, string boosterPref)
    {
        LevelStartModal.showingBoosterIntro = true;
        if (PlayerPrefs.GetInt(boosterPref) == 0)
        {
            // Three boosters to try are given only when the count is 0. A player who already holds
            // some keeps their count.
            PlayerPrefs.SetInt(boosterPref, 3);
        }
        // The tutorial appears after 1.5 s, and the booster unlocks with its hand and effect 0.5 s
        // after that.
        LeanTween.delayedCall(1.5f, () =>
        {
            tutorial.gameObject.SetActive(true);
            tutorial.showNextMove();
            LeanTween.delayedCall(0.5f, () =>
            {
                setBoosterUnlocked(booster, icon, availableText, blankImage, true);
                hand.SetActive(true);
                EffectManager.playPEBoosterUnlock(booster.gameObject);
            });
        });
    }

    public void completeBombBoosterIntro()
    {
        completeBoosterIntro("introBombBoosterOnLoad");
    }

    public void completeStripeBoosterIntro()
    {
        completeBoosterIntro("introStripeBoosterOnLoad");
    }

    void completeBoosterIntro(string introPref)
    {
        // The flag is saved through DataSaver. After 0.4 s the level starts as if the modal's
        // start button had been pressed.
        PlayerPrefs.SetInt(introPref, 1);
        LevelStartModal.showingBoosterIntro = false;
        DataSaver.getInstance().setData();
        LeanTween.delayedCall(0.4f, () =>
        {
            LevelStartModal.getInstance().ButtonListener_Start();
        });
    }

    public void DisplayGetLivesModal()
    {
        // Out of lives on a level start: buying lives opens that level again (GetLivesModal.BuyForGold).
        LevelStartModal.getLivesCalled = lastLevelNo > 0 && LifeSystem.getInstance().getCurrentLifeCount() <= 0;
        AudioManager.PlayUIClick2();
        enableBlur();
        ZipsackMenu.getInstance().zipsack_MapToLifeRefillModal();
        getLivesModal.gameObject.SetActive(true);
        // The grey free-life button shows when no free life can be given.
        getLivesModal.greyButtonFreeLife.gameObject.SetActive(!StartScript.canGiveFreeLife());
        showModal(getLivesModal.dialogBox, getLivesModal.activePosition, getLivesModal.backLay);
    }

    public void DisplayInAppModal()
    {
        ZipsackMenu.getInstance().zipsack_MapToInAppModal();
        InAppModal.getInstance().showInAppModal();
        InAppModal.getInstance().activateGold();
    }

    public void DisplayInviteModal()
    {
        AudioManager.PlayUIClick2();
        ZipsackMenu.getInstance().zipsack_MapToInviteModal();
        inviteModal.gameObject.SetActive(true);
        showModal(inviteModal.inviteModal, inviteModal.activePosition, inviteModal.backLay);
    }

    public void DisplaySendLivesModal()
    {
        AudioManager.PlayUIClick2();
        ZipsackMenu.getInstance().zipsack_MapToSendLivesModal();
        sendLivesModal.gameObject.SetActive(true);
        showModal(sendLivesModal.inviteModal, sendLivesModal.activePosition, sendLivesModal.backLay);
    }

    // The modal's window pops in piece by piece over a dark backlay.
    void showModal(GameObject dialogBox, Vector3 activePosition, RectTransform backLay)
    {
        dialogBox.SetActive(true);
        // The window and then each child without the "DontScale" tag scale in, with each child
        // 0.03 s after the one before. The fifth scaled child starts at 0.12 s. A tagged child
        // keeps its scale and doesn't add to the delay.
        scaleElement(dialogBox, Vector3.zero, Vector3.one, 1f, 0f);
        float delay = 0f;
        foreach (Transform child in dialogBox.GetComponentsInChildren<Transform>())
        {
            if (!child.CompareTag("DontScale"))
            {
                scaleElement(child.gameObject, Vector3.zero, Vector3.one, 1f, delay);
                delay += 0.03f;
            }
        }
        LeanTween.moveLocal(dialogBox, activePosition, 0.5f).setEase(LeanTweenType.easeOutBack);
        backLay.gameObject.SetActive(true);
        // The cancel stops a fade still running from an earlier close, which would otherwise fight
        // the fade in.
        LeanTween.cancel(backLay.gameObject);
        LeanTween.alpha(backLay, 0.5f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
    }

    // Settings opens: the inbox closes.
    public void deselectSocial()
    {
        if (inboxModal.dialogBox.activeSelf)
        {
            // Closes the inbox only if its window is open.
            inboxModal.CloseLevelObjective();
        }
    }

    // The plus on the heart (get more lives) hides while lives are unlimited.
    public void checkPlusOnHeart()
    {
        // The unlimited-life flag is refreshed before it is read.
        GetLivesModal.checkisUnlimitedLifeOn();
        plusOnHeart.SetActive(!GetLivesModal.isUnlimitedLifeOn);
    }

    public void checkForcePermissionsForNotif()
    {
        PlayerPrefs.SetInt("NotifPermTaken", 1);
        // The permission is recorded, then the map comes back as after any modal.
        backToMap();
    }

    // After the last level.
    public void DisplayGameComplete()
    {
        enableBlur();
        gameCompleteObj.SetActive(true);
        scaleElement(gameCompleteObj, Vector3.zero, Vector3.one, 1f, 0f);
        // The callback is ready at once, but input is enabled only after 2 s, so taps before then
        // are ignored.
        onTapAnywhere = () =>
        {
            LeanTween.scale(gameCompleteObj, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
            {
                gameCompleteObj.SetActive(false);
                backToMap();
            });
        };
        LeanTween.delayedCall(2f, () =>
        {
            makeTapAnywhereActive(true);
            setBossCutSceneInput(true);
        });
    }

    // Back on the map from a level: after a boss level, the next boss shows himself once; on a boss prompt
    // level, the boss shows how close he is.
    public void checkForceBoss()
    {
        int levelNo = LevelData.levelNo;
        // Twenty levels per boss. Level 40 gives boss 2 and the pref key
        // "ForceBossOnMenuDoneBoss3".
        int boss = levelNo / 20;
        if ((levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL || levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL || levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL) && PlayerPrefs.GetInt("ForceBossOnMenuDoneBoss" + (boss + 1)) == 0)
        {
            // Stored before the intro plays, so each boss intro appears at most once.
            PlayerPrefs.SetInt("ForceBossOnMenuDoneBoss" + (boss + 1), 1);
            showBoss(boss, 0);
        }
        else if (GameManager.getInstance().levelEndVictory.canShowBossPrompt())
        {
            // The prompt is marked as shown for this level number.
            PlayerPrefs.SetInt("ForceBossPromptsOnLevel" + levelNo, 1);
            showBoss(boss, 1);
        }
        else
        {
            backToMap();
        }
    }

    // The map turns to the boss and the boss camera moves from the map camera to him; a tap ends it.
    void showBoss(int boss, int type)
    {
        newlevelmapScript map = newlevelmapScript.getInstace();
        bossPopType = type;
        showingBossIntro = true;
        playAnims(false);
        // The map gets the main camera's current pose as the start and the boss pose as the
        // target, then opens the popup.
        map.setInitPos(map.mainCam.transform.localPosition);
        map.setInitRot(map.mainCam.transform.localRotation);
        map.setInitFov(map.mainCam.fieldOfView);
        map.setTargetPos(bossCamPos);
        map.setTargetRot(bossCamRot);
        map.setTargetFov(bossCamFov);
        // A tap ends the intro through closeBossIntro.
        onTapAnywhere = closeBossIntro;
        map.showBossPopup(boss, type, sliderBosses[boss]);
    }

    void closeBossIntro()
    {
        if (bossPopType == 1)
        {
            // Only the prompt type hides the slider.
            newlevelmapScript.getInstace().setActiveSlider(false, true);
        }
        // The callback runs once the backlay has faded out. The camera goes off and the map is
        // marked done before the menu state comes back.
        animateBacklayOfBoss(false, () =>
        {
            setActiveCamForBoss(false);
            newlevelmapScript.getInstace().setDoneShowingBoss(true, false);
            showingBossIntro = false;
            backToMap();
        });
    }

    void backToMap()
    {
        // During a game the victory screen takes over the return to the menu. Otherwise this
        // undoes what enableBlur, playAnims(false) and setShowingObjective(true) did.
        if (StartScript.getInstance().curGameState == StartScript.gameStates.inGameState)
        {
            GameManager.getInstance().levelEndVictory.setupForEndToMenu(0, false);
        }
        else
        {
            disbleBlur();
            playAnims(true);
            setShowingObjective(false);
        }
    }

    public void setActiveCamForBoss(bool _status)
    {
        // The same camera whose pose Start captured as the boss pose.
        allCams[2].enabled = _status;
    }

    public void animateBacklayOfBoss(bool show, Action callBack)
    {
        // Earlier tweens are cancelled so a show and a hide can't overlap. Hiding switches the
        // backlay off before it calls callBack.
        LeanTween.cancel(bossBacklay.gameObject);
        if (show)
        {
            bossBacklay.gameObject.SetActive(true);
            LeanTween.alpha(bossBacklay, 0.6f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(callBack);
        }
        else
        {
            LeanTween.alpha(bossBacklay, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                bossBacklay.gameObject.SetActive(false);
                callBack();
            });
        }
    }

    public void makeTapAnywhereActive(bool _status)
    {
        tapAnywhereObj.SetActive(_status);
    }

    public void setBossCutSceneInput(bool _status)
    {
        bossCutSceneInput = _status;
    }

    // Once a day the daily bonus shows the row of days: the ones claimed, today's, and those to come.
    void checkDailyBonus()
    {
        // Only a claim stores today's date, so until the bonus is claimed the row shows on every
        // visit to the map.
        if (PlayerPrefs.GetString("dailyRewardDate") == DateTime.Today.ToString())
        {
            return;
        }
        // A stored counter of 9 gives day 2. The state passed is 1 for claimed, 0 for today and 2
        // for days still to come.
        int day = PlayerPrefs.GetInt("DailyRewardDays") % dailyBonusAmounts.Length;
        for (int i = 0; i < dailyBonusElements.Length; i++)
        {
            dailyBonusElements[i].setActiveType(dailyBonusTypes[i], dailyBonusAmounts[i], i < day ? 1 : (i == day ? 0 : 2));
        }
        enableBlur();
        ZipsackMenu.getInstance().zipsack_ToDailyReward();
        dailyBonusObj.SetActive(true);
        scaleElement(dailyBonusObj, Vector3.zero, Vector3.one, 1f, 0f);
    }

    // The daily bonus's claim button: today's reward, then the day after in the row (after the last, the first again).
    public void claimDailyBonus()
    {
        // A second claim on the same day does nothing.
        if (PlayerPrefs.GetString("dailyRewardDate") == DateTime.Today.ToString())
        {
            return;
        }
        int day = PlayerPrefs.GetInt("DailyRewardDays") % dailyBonusAmounts.Length;
        // Type 0 adds gold, and any other type adds lives.
        if (dailyBonusTypes[day] == 0)
        {
            StartScript.SetGoldCoins(StartScript.GetGoldCoins() + dailyBonusAmounts[day]);
        }
        else
        {
            LifeSystem.getInstance().setLifeCount(LifeSystem.getInstance().getCurrentLifeCount() + dailyBonusAmounts[day]);
        }
        PlayerPrefs.SetString("dailyRewardDate", DateTime.Today.ToString());
        // day + 1 is stored instead of the old counter + 1. After day 6 the value 7 is stored, and
        // 7 % 7 starts the row again at day 0.
        PlayerPrefs.SetInt("DailyRewardDays", day + 1);
        DataSaver.getInstance().setData();

        // Today's tile shows as claimed, and 1 s later the window scales out and the map comes
        // back.
        dailyBonusElements[day].setActiveType(dailyBonusTypes[day], dailyBonusAmounts[day], 1);
        LeanTween.scale(dailyBonusObj, Vector3.zero, 0.5f).setDelay(1f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            dailyBonusObj.SetActive(false);
            ZipsackMenu.getInstance().modalToMap();
            disbleBlur();
        });
    }

    // Scales obj from one scale to another in time after delay.
    public static void scaleElement(GameObject obj, Vector3 from, Vector3 to, float time, float delay)
    {
        obj.transform.localScale = from;
        // The ease follows the direction: easeInBack when shrinking to zero, and easeOutBack
        // otherwise.
        LeanTween.scale(obj, to, time).setDelay(delay).setEase(to == Vector3.zero ? LeanTweenType.easeInBack : LeanTweenType.easeOutBack);
    }

    // A bump: obj grows to scale * factor and back to scale in time after delay.
    public static void scaleElementUp(GameObject obj, Vector3 scale, float factor, float time, float delay)
    {
        // The time is split evenly, half growing and half shrinking back. Only the growth waits
        // for delay.
        LeanTween.scale(obj, scale * factor, time / 2f).setDelay(delay).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
        {
            LeanTween.scale(obj, scale, time / 2f).setEase(LeanTweenType.easeInQuad);
        });
    }

    // count beats in time after delay: obj grows from one scale to the other and back.
    public static void scaleElementUpDown(GameObject obj, Vector3 from, Vector3 to, float time, float delay, int count)
    {
        if (count <= 0)
        {
            return;
        }
        // Each call passes on time - beat and count - 1, so the beat stays the same. For time 1.2
        // and count 3, each beat is 0.4 and each half is 0.2. Only the first beat waits for delay.
        float beat = time / count;
        LeanTween.scale(obj, to, beat / 2f).setDelay(delay).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            LeanTween.scale(obj, from, beat / 2f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                scaleElementUpDown(obj, from, to, time - beat, 0f, count - 1);
            });
        });
    }
}
