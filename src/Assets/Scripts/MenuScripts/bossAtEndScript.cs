/*
 * Runs the pop-up that appears at the end of a boss-milestone level. handleShowPopUp records a
 * per-level PlayerPrefs flag and calls processEndTime, which sets the progress slider, picks the
 * boss and taunt from the level number, and hides the in-game HUD and jam particles. It then
 * scales, slides and fades the panel in. The slider tween unlocks the tap-anywhere prompt and the
 * doneAnimSlider flag. Only after that does handleClose slide the panel out, fade the overlays,
 * restart the particles, hide that level band's boss and advance with levObj.NextLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class bossAtEndScript : MonoBehaviour {

    public GameObject settingsButton;
    public Text bossTauntText;
    public Text tapAnywhereText;
    public GameObject[] bossesObj;
    public Slider progressSlider;
    /// <summary>
    /// Local position the panel slides to on show; inActivePosition is where it slides back to on
    /// close.
    /// </summary>
    public Vector3 activePosition;
    public Vector3 inActivePosition;
    public RectTransform transpanelObj;
    public RectTransform vignetteTranspanelObj;
    public GameObject mainObj;
    public LevelEndVictory levObj;
    /// <summary>
    /// Becomes true on the slider tween's first update. Until then handleClose returns early, so
    /// taps during the 1.5 s slider delay are ignored.
    /// </summary>
    bool doneAnimSlider=false;

    // Use this for initialization
    void Start () {
        // Keeps the panel and the tap prompt hidden until handleShowPopUp runs.
        setCanvasObjsActive(false);
        setTapAnywhereActive(false);
    }

    void setCanvasObjsActive(bool setActive)
    {
        mainObj.gameObject.SetActive(setActive);
    }

    public void handleClose()
    {
        Debug.Log("Close boss at end pop up");

        if (!doneAnimSlider)
            return;

        // Stops the show tweens still running on the panel so they do not fight the exit move.
        LeanTween.cancel(mainObj.gameObject);
        LeanTween.moveLocal(mainObj.gameObject, inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(
                  () =>
                  {
                      mainObj.gameObject.SetActive(false);
                  }
                  );

        LeanTween.alpha(vignetteTranspanelObj.gameObject, 0.0f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        // This fade's completion callback does the teardown: it hides the overlay, restarts the
        // jam particles, hides the boss and loads the next level.
        LeanTween.alpha(transpanelObj.gameObject, 0.0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(
              () =>
              {
                  mainObj.SetActive(false);
                  transpanelObj.gameObject.SetActive(false);
                  JammingTime.getInstance().JamPS.GetComponent<ParticleSystem>().Play();

                  // The bands are 20 levels wide, for example level 45 hides EvilWickedWoody.
                  // Levels above 80 match no branch, so no boss is hidden.
                  if(LevelData.levelNo <= 20)
                  {
                      EvilPeakyPirate.getInstance().hideMe();
                  }
                  else if(LevelData.levelNo >20 && LevelData.levelNo <=40)
                  {
                      EvilSillySpool.getInstance().hideMe();
                  }
                  else if (LevelData.levelNo > 40 && LevelData.levelNo <= 60)
                  {
                      EvilWickedWoody.getInstance().hideMe();
                  }
                  else if (LevelData.levelNo > 60 && LevelData.levelNo <= 80)
                  {
                      EvilKingPin.getInstance().hideMe();
                  }

                  levObj.NextLevel();
             }
             );
    }

    public void handleShowPopUp()
    {
        Debug.Log("Show boss at end pop up");

        // Stores the key with the level number appended, for example "ForceBossPromptsOnLevel8"
        // set to 1.
        PlayerPrefs.SetInt("ForceBossPromptsOnLevel"+LevelData.levelNo, 1);

        processEndTime();

        // Grows the whole panel from zero to full scale over one second.
        MenuManager.scaleElement(mainObj.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1, 0);
        float delay = 0;
        // GetComponentsInChildren includes mainObj itself. The delay grows by 0.03 s for every
        // entry, including the skipped "DontScale" ones, so the fourth entry starts at 0.09 s.
        foreach (Transform child in mainObj.gameObject.GetComponentsInChildren<Transform>())
        {
            if(!child.CompareTag("DontScale"))
            MenuManager.scaleElement(child.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1, delay);
            delay += 0.03f;
        }
        delay = 0;

        LeanTween.moveLocal(mainObj, activePosition, 0.5f).setEase(LeanTweenType.easeOutBack);
        mainObj.gameObject.SetActive(true);
        transpanelObj.gameObject.SetActive(true);
        vignetteTranspanelObj.gameObject.SetActive(true);
        // The vignette and the plain overlay both fade to half alpha over 0.5 s, behind the panel.
        LeanTween.alpha(vignetteTranspanelObj, 0.5f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.alpha(transpanelObj, 0.5f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        StartScript.getInstance().setInGameState(StartScript.inGameStates.bossPrompts);

    }

    /// <summary>
    /// Prepares the slider, the character objects, the boss, the HUD and the particles before the
    /// panel is animated in.
    /// </summary>
    public void processEndTime()
    {
        animateSlider();
        zipsackActivities();
        bossActivities();
        uiActivities();
        psActivities();
    }

    public void psActivities()
    {
        JammingTime.getInstance().JamPS.GetComponent<ParticleSystem>().Stop();
    }

    public void uiActivities()
    {
        // Moves the star strip's slider far off screen and hides the HUD canvas and the settings
        // button.
        GameManager.getInstance().starStrip.slider.transform.localPosition = new Vector3(-1000, -1000, -1000);
        GameManager.getInstance().CanvasHUDS.gameObject.SetActive(false);
        settingsButton.gameObject.SetActive(false);
    }

    public void bossActivities()
    {
        activateCurBos();
        showBosses();
        activateBossTauntText();
    }

    /// <summary>
    /// Shows boss 0 to 3 according to the 20-level band. Levels above 80 show none.
    /// </summary>
    public void showBosses()
    {
        if(LevelData.levelNo<=20)
        {
            GameManager.getInstance().showBoss(0);
        }

        else if (LevelData.levelNo > 20 && LevelData.levelNo <= 40)
        {
            GameManager.getInstance().showBoss(1);
        }

        else if (LevelData.levelNo > 40 && LevelData.levelNo <= 60)
        {
            GameManager.getInstance().showBoss(2);
        }

        else if (LevelData.levelNo > 60 && LevelData.levelNo <= 80)
        {
            GameManager.getInstance().showBoss(3);
        }

    }

    public void zipsackActivities()
    {
        ZipsackInGame.getInstance().hideMe();
    }

    /// <summary>
    /// Pairs the levObj boss-level list with the taunt table by index: the level equal to
    /// bossLevels[2] gets the third taunt. If the level is not in the list, the text stays as it
    /// was.
    /// </summary>
    public void activateBossTauntText()
    {
        int[] bossLevels = levObj.getBossLevels();
         string[] bossTaunts = { ScriptLocalization.RatherBePirate, ScriptLocalization.StealFromTailor, ScriptLocalization.ReachedCloseToShip, ScriptLocalization.WalkThePlank, ScriptLocalization.AbondonedByTailor,
             ScriptLocalization.StitchAwayDreams, ScriptLocalization.RevengeBestServed,ScriptLocalization.StitchTogetherOnceForAll, ScriptLocalization.CannotKillAlreadyDead , ScriptLocalization.TheyCallMeDarkness,
             ScriptLocalization.BowToMe, ScriptLocalization.ChallengeMeEmbraceDefeat, ScriptLocalization.TookAwayEyes, ScriptLocalization.YouAreInMyTeriory, ScriptLocalization.PaybackTime , ScriptLocalization.ShatterExistence
           };

        for (int i = 0; i < bossLevels.Length; i++)
            if (LevelData.levelNo == bossLevels[i])
            {
                bossTauntText.text = bossTaunts[i];
                break;
            }
    }

    /// <summary>
    /// Keeps exactly the band's boss object active and turns off the rest. Because levelCategory
    /// starts at 0, levels above 80 fall back to the first boss, and level 45 gives index 2.
    /// </summary>
    public void activateCurBos()
    {
        int levelCategory=0;
        if (LevelData.levelNo <= 20)
        {
            levelCategory = 0;
        }

        else if (LevelData.levelNo > 20 && LevelData.levelNo <= 40)
        {
            levelCategory = 1;
        }

        else if (LevelData.levelNo > 40 && LevelData.levelNo <= 60)
        {
            levelCategory = 2;
        }

        else if (LevelData.levelNo > 60 && LevelData.levelNo <= 80)
        {
            levelCategory = 3;
        }
         
        for(int i=0;i<bossesObj.Length;i++)
        {
            if (i == levelCategory)
                bossesObj[i].gameObject.SetActive(true);
            else
                bossesObj[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps the four milestone levels in each 20-level band to milestones 0 to 3, for example 28
    /// gives 1. Any other level returns 0.
    /// </summary>
    public int getCurMileStone()
    {
        int curMileStone = 0;
        int[] bossLevels = levObj.getBossLevels();
        if(LevelData.levelNo == 3 || LevelData.levelNo == 23 || LevelData.levelNo == 43 || LevelData.levelNo == 63)
        {
            curMileStone = 0;
        }
        else if(LevelData.levelNo == 8 || LevelData.levelNo == 28 || LevelData.levelNo == 48 || LevelData.levelNo == 68)
        {
            curMileStone = 1;
        }
        else if (LevelData.levelNo == 13 || LevelData.levelNo == 33 || LevelData.levelNo == 53 || LevelData.levelNo == 73)
        {
            curMileStone = 2;
        }

        else if (LevelData.levelNo == 19 || LevelData.levelNo == 39 || LevelData.levelNo == 59 || LevelData.levelNo == 79)
        {
            curMileStone = 3;
        }

        return curMileStone;
    }

    /// <summary>
    /// Returns the milestone one step past getCurMileStone for the same levels, for example 28
    /// gives 2. Other levels return 0.
    /// </summary>
    public int getTargetMileStone()
    {
        int targetMileStone = 0;
        int[] bossLevels = levObj.getBossLevels();
        if (LevelData.levelNo == 3 || LevelData.levelNo == 23 || LevelData.levelNo == 43 || LevelData.levelNo == 63)
        {
            targetMileStone = 1;
        }
        else if (LevelData.levelNo == 8 || LevelData.levelNo == 28 || LevelData.levelNo == 48 || LevelData.levelNo == 68)
        {
            targetMileStone = 2;
        }
        else if (LevelData.levelNo == 13 || LevelData.levelNo == 33 || LevelData.levelNo == 53 || LevelData.levelNo == 73)
        {
            targetMileStone = 3;
        }

        else if (LevelData.levelNo == 19 || LevelData.levelNo == 39 || LevelData.levelNo == 59 || LevelData.levelNo == 79)
        {
            targetMileStone = 4;
        }

        return targetMileStone;
    }

    /// <summary>
    /// Converts milestones 0 to 4 into slider fractions 0, 0.3, 0.6, 0.8 and 1. For level 28 the
    /// slider jumps to 0.3, waits 1.5 s, then eases to 0.6 over 0.5 s. On a non-milestone level it
    /// tweens from 0 to 0, and that still unlocks the prompt.
    /// </summary>
    public void animateSlider()
    {
        int cur = getCurMileStone();
        int target = getTargetMileStone();
        float val = 0;
        switch (cur)
        {
            case 0:
                val = 0;
                break;

            case 1:
                val = 30 / 100f;
                break;

             case 2:
                val = 60 / 100f;
                break;

            case 3:
                val = 80 / 100f;
                break;

            case 4:
                val = 1f;
                break;
        }

        progressSlider.value = val;

        switch (target)
        {
            case 0:
                val = 0;
                break;

            case 1:
                val = 30 / 100f;
                break;

            case 2:
                val = 60 / 100f;
                break;

            case 3:
                val = 80 / 100f;
                break;

            case 4:
                val = 1f;
                break;
        }

        // setTapAnywhereActive(true) runs on every tween update, so the prompt and the close gate
        // open as soon as the tween starts moving, not when it finishes.
        LeanTween.value(progressSlider.gameObject, progressSlider.value, val, 0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad).setOnUpdate(
            (float newVal)=> {
                progressSlider.value = newVal;
                setTapAnywhereActive(true);
            }
            );        
    }

    /// <summary>
    /// The prompt's visibility and the close gate always change together.
    /// </summary>
    void setTapAnywhereActive(bool status)
    {
        tapAnywhereText.gameObject.SetActive(status);
        doneAnimSlider = status;
    }
}
