/*
 * Drives the in-level heads-up display. initialize finds the score, moves, time and objective
 * panels by GameObject name and stores them in static fields. It shows either the time or the
 * moves panel, depending on LevelData.isTimeLevel. The static Update methods can then be called
 * from anywhere to rewrite a panel from LevelData, putting the value into a localized template at
 * '@'; they depend on initialize having run first. showObjectiveUp and showObjectiveDown play a
 * timed intro that shows the level objective over a dimmed overlay, then turn pausing and shooting
 * back on.
 */
using UnityEngine;
using I2.Loc;

public class HUDS: MonoBehaviour
{
    public static Canvas HUDCanvas;
    public GameObject BGForInApp;
    private static RectTransform scoreDisplay;
    public static RectTransform moveDisplay;
    private static RectTransform timeDisplay;
    private static RectTransform objectiveDisplay;
    public RectTransform startLevelObjective;
    public RectTransform bgOverlay;
    public AnimationCurve rotAnimCurve;
    private static GameManager gameManager;
    public static UnityEngine.UI.Text addedTimeText;
    /// <summary>
    /// Set to the most recent HUDS whose Start has run; getInstance returns null before then.
    /// </summary>
    public static HUDS intance;
    public static HUDS getInstance()
    {
        return intance;
    }
	void Start () 
    {
	    gameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();
	    // Pausing stays off until the objective intro in showObjectiveUp turns it back on.
	    InputManager.canPause = false;
	    intance = this;
	}
    /// <summary>
    /// Every lookup here uses an exact GameObject name, so the HUD objects must already exist in
    /// the scene. The static Update methods dereference the fields set here.
    /// </summary>
    public void initialize()
    {
        HUDCanvas = GameObject.Find("Canvas - HUDS").GetComponent<Canvas>();
        scoreDisplay = GameObject.Find("ScoreDisplay").GetComponent<RectTransform>();
        moveDisplay = GameObject.Find("MovesDisplay").GetComponent<RectTransform>();
        timeDisplay = GameObject.Find("TimeDisplay").GetComponent<RectTransform>();
        objectiveDisplay = GameObject.Find("ObjectiveDisplay").GetComponent<RectTransform>();
        addedTimeText = GameObject.Find("addedTimeText").GetComponent<UnityEngine.UI.Text>();
        addedTimeText.gameObject.SetActive(false);
        UpdateScoreDisplay();
        // Only one of the time and moves panels stays active, and showObjectiveDown later checks
        // activeSelf to pick which one to pulse.
        if (LevelData.isTimeLevel)
        {
            UpdateTimeDisplay();
            moveDisplay.gameObject.SetActive(false);
        }
        else
        {
            UpdateMoveDisplay();
            timeDisplay.gameObject.SetActive(false);
        }
        // Start may not have run yet when initialize is called, so the manager is looked up here
        // if it is still null.
        if(gameManager == null)
        {
            gameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();
        }
        gameManager.starStrip.initialize();
        UpdateObjectiveDisplay(LevelData.shortCurrentLevelObj);
    }
    public void showBG()
    {
        BGForInApp.gameObject.SetActive(true);
    }
    public static void UpdateScoreDisplay()
    {
        if (gameManager == null)
        {
            gameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();
        }
        string finalString = ScriptLocalization.Score;
        // Localized templates mark a line break as backslash-space-n or n-space-backslash; both
        // become real newlines.
        finalString = finalString.Replace("\\ n", "\n");
        finalString = finalString.Replace("n \\", "\n");
        // n0 adds group separators and no decimals, so a score of 1234567 shows as 1,234,567 under
        // a comma-grouping culture.
        finalString = finalString.Replace("@", string.Format("{0:n0}", LevelData.currentScore));
        scoreDisplay.GetComponentInChildren<UnityEngine.UI.Text>().text = finalString;
        gameManager.starStrip.updateStarStrip();
        MenuManager.scaleElementUp(scoreDisplay.GetComponentInChildren<UnityEngine.UI.Text>().gameObject, scoreDisplay.transform.localScale, 1.2f, 1.0f, 0);
    }

    public static void UpdateMoveDisplay()
    {
        // Outside the in-game state the call is ignored and the panel keeps its last text.
        if (StartScript.getInstance().curGameState == StartScript.gameStates.inGameState)
        {
            // A negative move count is written back into LevelData as zero, not just shown as
            // zero.
            if (LevelData.currentMoves <= 0)
            {
                LevelData.currentMoves = 0;
            }
            string finalString = ScriptLocalization.MovesLeft;
            finalString =  finalString.Replace("@", LevelData.currentMoves.ToString());
            finalString = finalString.Replace("\\ n", "\n");
            finalString = finalString.Replace("n \\", "\n");
            moveDisplay.GetComponentInChildren<UnityEngine.UI.Text>().text = finalString;
            MenuManager.scaleElementUp(moveDisplay.GetComponentInChildren<UnityEngine.UI.Text>().gameObject, scoreDisplay.transform.localScale, 1.2f, 1.0f, 0);
        }
    }
    public static void UpdateTimeDisplay()
    {
        if (StartScript.getInstance().curGameState == StartScript.gameStates.inGameState)
        {
            // For example, currentTime 125.7 gives minutes 2 and seconds 5, which the zero padding
            // below shows as 02:05.
            int minutes = Mathf.FloorToInt(LevelData.currentTime / 60F);
            int seconds = Mathf.FloorToInt(LevelData.currentTime % 60F);
            // Just below zero, e.g. currentTime -0.3, both floors give -1 because C# % keeps the
            // sign; clamping them makes the display read 00:00.
            if (minutes == -1)
                minutes = 0;
            if (seconds == -1)
                seconds = 0;
            string niceTime = "0" + minutes + ":" + seconds;

            if (seconds < 10)
            {
                    niceTime = "0" + minutes + ":0" + seconds;
            }
            // Reaching zero here is what asks GameManager to check for the end of a timed level,
            // so this display update is part of the timeout path.
            if (minutes <= 0 && seconds <= 0)
            {
                gameManager.checkForLevelEnd();
            }
            if (timeDisplay != null)
            {
                string finalString = ScriptLocalization.TimeLeft;
                finalString = finalString.Replace("@", niceTime);
                finalString = finalString.Replace("\\ n", "\n");
                finalString = finalString.Replace("n \\", "\n");
                timeDisplay.GetComponentInChildren<UnityEngine.UI.Text>().text = finalString;
            }
        }
    }
    public static void UpdateObjectiveDisplay(string objective)
    {
        objectiveDisplay.GetComponentInChildren<UnityEngine.UI.Text>().text = objective.ToString();
        MenuManager.scaleElementUp(objectiveDisplay.GetComponentInChildren<UnityEngine.UI.Text>().gameObject, scoreDisplay.transform.localScale, 1.2f, 1.0f, 0);
    }
    public void showObjectiveUp()
    {
        // Timing: the objective appears 1.3 s after the call. Pausing comes back and the objective
        // is dismissed 2 s later. Shooting is enabled 1 s after that, unless a tutorial is
        // showing.
        LeanTween.delayedCall(1.3f, () =>
        {
            AudioManager.PlayObjectiveUp();
            bgOverlay.gameObject.SetActive(true);
            LeanTween.alpha(bgOverlay, 0.6f, 0.7f);
            startLevelObjective.GetComponentInChildren<UnityEngine.UI.Text>().text = LevelData.currentLevelObj;
            LeanTween.moveLocal(startLevelObjective.gameObject, new Vector3(0, -30, 0), 0.7f).setEase(LeanTweenType.easeOutBack);
            MenuManager.scaleElement(startLevelObjective.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1.0f, 0);

            LeanTween.delayedCall(2f, () =>
            {
                InputManager.canPause = true;
                showObjectiveDown();
                LeanTween.delayedCall(1f, () =>
                {
                    if(!InputManager.showingTutorial)
                    {
                        InputManager.canShoot = true;
                    }
                });
            });
        });

    }
    public void showObjectiveDown()
    {
        LeanTween.delayedCall(0.2f, () =>
        {
            AudioManager.PlayObjectiveDown();
        });
        // The score pulses first, then moves or time, then the objective's children, with start
        // delays of 0.4, 0.6 and 0.8 s, giving a staggered sweep.
        MenuManager.scaleElementUp(scoreDisplay.GetComponentInChildren<UnityEngine.UI.Text>().gameObject, scoreDisplay.transform.localScale, 1.3f, 1.0f, 0.4f);
        if (moveDisplay.gameObject.activeSelf)
        {
            MenuManager.scaleElementUp(moveDisplay.GetComponentInChildren<UnityEngine.UI.Text>().gameObject, scoreDisplay.transform.localScale, 1.3f, 1.0f, 0.6f);
        }
        else if (timeDisplay.gameObject.activeSelf)
        {
            MenuManager.scaleElementUp(timeDisplay.GetComponentInChildren<UnityEngine.UI.Text>().gameObject, scoreDisplay.transform.localScale, 1.3f, 1.0f, 0.6f);
        }
        RectTransform[] objDs = objectiveDisplay.GetComponentsInChildren<RectTransform>();
        foreach(RectTransform objD in objDs)
        {
            // GetComponentsInChildren also returns objectiveDisplay itself, so it is skipped and
            // only its descendants pulse.
            if(objD != objectiveDisplay)
            {
                MenuManager.scaleElementUp(objD.gameObject, objD.transform.localScale, 1.1f, 1.0f, 0.8f);
            }
        }
        LeanTween.alpha(bgOverlay, 0f, 0.7f).setOnComplete(() => 
        {
             GameManager.instance.greenHighlight.SetActive(true);
             bgOverlay.gameObject.SetActive(false);
             // On level 1, showingObjective is left unchanged here.
             if (LevelData.levelNo != 1)
             {
                 GameManager.showingObjective = false;
             }
         });
        LeanTween.moveLocal(startLevelObjective.gameObject, new Vector3(0, 500, 0), 0.3f).setEase(LeanTweenType.easeInQuad);
    }

    
}
