/*
 * Runs one booster button. init loads this kind's saved count from PlayerPrefs and shows either
 * the number or an add image. addBooster handles a tap: Stripe and Bomb toggle a selection, spend
 * or refund one stored unit and can advance their intro tutorials, while the other kinds open
 * ModalBooster or, with no stock, the in-app purchase modal. reduceAvailability lowers and saves
 * the count for the modal-driven kinds. A lock tip cloud is opened by
 * triggerNotUnlockedBoosterCloud and closed by the next tap seen in Update. The static flags
 * record which purchase path opened the in-app modal.
 */
using UnityEngine;
using UnityEngine.UI;

public class Booster : MonoBehaviour {

	/// <summary>
	/// Values start at 0. ExtraMoves and ExtraTime have no PlayerPrefs key in init, so for them
	/// availableCount keeps its inspector value.
	/// </summary>
	public enum Type
	{
		HStripe = 0,
		Bomb,
		NextButton,
		MagicBall,
		ColorSwap,
		Pick,
		Swap,
		ChangeShooter,
		ExtraMoves,
		ExtraTime,
        Shuffler

	}
	
	public GameObject gm;

    /// <summary>
    /// unlocksAtObj is the lock tip cloud and unlocksAtLevelText holds its localized unlock-level
    /// line; both are used only by the trigger and reset methods for the cloud.
    /// </summary>
    public GameObject unlocksAtObj;
    public Text unlocksAtLevelText;

	public Type boosterType;
	/// <summary>
	/// Mirrors this kind's PlayerPrefs count. For Stripe and Bomb, one unit is taken as soon as the
	/// booster is selected and given back on deselect, so the saved value never includes a selected
	/// unit.
	/// </summary>
	public int availableCount;
	public Text availableText;
	
	/// <summary>
	/// Flipped by every addBooster call that passes the early guards, whatever the kind, and
	/// cleared by buyBooster; resetTick and addBooster copy it onto tickObject.
	/// </summary>
	public bool selected;
	public bool empty;
	
	public static GameObject boosterAvailibilityText;
	public static GameObject boosterAvailibilityText2;
	public GameObject tickObject;
	public GameObject emptyObject;
	public GameObject addBoosterImg;
    public ModalBooster modalBoosterWindow;


    public Image lockImage;


    /// <summary>
    /// Set after a tutorial intro step is completed from this button; from then on addBooster drops
    /// every tap until init runs again.
    /// </summary>
    private bool avoidDoubleClick;
    /// <summary>
    /// True while the lock cloud is visible; it keeps resetNotUnlockedBoosterCloud from hiding the
    /// cloud twice.
    /// </summary>
    private bool showingLockTip;
	
	/// <summary>
	/// Both flags are set to true when buyBooster or buyIGBooster opens the in-app modal; nothing
	/// here sets them back to false.
	/// </summary>
	public static bool inGameStartGameBooster;
	public static bool inGameFourBooster;
	
    /// <summary>
    /// mainLSOBJ and mbMainObj are filled lazily with GameObject.Find on first use in buyBooster
    /// and buyIGBooster.
    /// </summary>
    private GameObject mainLSOBJ;
    private GameObject mainCANIAPOBJ;
    private GameObject mbMainObj;
    private GameObject canIAPMainObj;



	/// <summary>
	/// init is public, so other code can call it again to reload the count and clear
	/// avoidDoubleClick.
	/// </summary>
	void Start () {
		init ();
	}

	/// <summary>
	/// Checks the four in-game boosters; a missing PlayerPrefs key reads as 0. Counts {0,0,2,0}
	/// give a maximum of 2 and return true, and all zeros return false.
	/// </summary>
	public static bool hasBoostersLeft()
	{
		int [] boosters = { PlayerPrefs.GetInt("Pick") , PlayerPrefs.GetInt("MagicBall"), PlayerPrefs.GetInt("ColorSwap"), PlayerPrefs.GetInt("Shuffler")};
		
		if(Mathf.Max(boosters) <= 0)
			return false;
		return true;
	}
	
	/// <summary>
	/// Returns a 1-based position in the order Pick=1, MagicBall=2, ColorSwap=3, Shuffler=4. These
	/// are not Type enum values. Counts {0,3,0,1} build the list {2,4}, and Random.Range(0,2)
	/// (upper bound excluded) picks either entry. With no stock the list is empty and indexing
	/// throws, so callers need hasBoostersLeft to be true.
	/// </summary>
	public static int generatePopupBooster()
	{
		int [] boosters = {PlayerPrefs.GetInt("Pick"), PlayerPrefs.GetInt("MagicBall"), PlayerPrefs.GetInt("ColorSwap"), PlayerPrefs.GetInt("Shuffler") };
		
		System.Collections.Generic.List<int> avblBoosters = new System.Collections.Generic.List<int>();
		for(int i = 0; i < boosters.Length; i++)
		{
			if(boosters[i] >= 1)
			{
				avblBoosters.Add(i + 1);
			}
		}
		return avblBoosters[UnityEngine.Random.Range(0, avblBoosters.Count)];
	}
	
	/// <summary>
	/// Shows or hides the tick without touching selected.
	/// </summary>
	public void setTickStatus(bool status)
	{
		tickObject.gameObject.SetActive(status);
	}
	
	public void init()
	{
        // Clearing the guard here makes the button answer taps again after a tutorial intro has
        // locked it.
        avoidDoubleClick = false;

        if (lockImage != null)
            lockImage.gameObject.SetActive(false);

		// Picks this kind's PlayerPrefs key; GetInt returns 0 for a key that was never saved.
		if(boosterType == Type.HStripe)
			availableCount = PlayerPrefs.GetInt("HStripeBooster");
		else if(boosterType == Type.Bomb)
			availableCount = PlayerPrefs.GetInt("BombBooster");
		else if(boosterType == Type.NextButton)
			availableCount = PlayerPrefs.GetInt("NextButtonBooster");
		else if(boosterType == Type.Pick)
			availableCount = PlayerPrefs.GetInt("Pick");
		else if(boosterType == Type.Swap)
			availableCount = PlayerPrefs.GetInt("Swap");
		else if(boosterType == Type.ColorSwap)
			availableCount = PlayerPrefs.GetInt("ColorSwap");
		else if(boosterType == Type.MagicBall)
			availableCount = PlayerPrefs.GetInt("MagicBall");
		else if(boosterType == Type.ChangeShooter)
			availableCount = PlayerPrefs.GetInt("ChangeShooter");
        else if (boosterType == Type.Shuffler)
            availableCount = PlayerPrefs.GetInt("Shuffler");



        // In the menu, every kind shows its number when stock is positive and the add image
        // otherwise. In game, only Bomb and HStripe do this.
        if (StartScript.getInstance().curGameState == StartScript.gameStates.menuState)  // Menu
        {
            if (availableCount > 0)
            {
                addBoosterImg.gameObject.SetActive(false);
                availableText.text = availableCount + "";
                availableText.gameObject.SetActive(true);
            }
            else
            {
                addBoosterImg.gameObject.SetActive(true);
                availableText.text = " ";
                availableText.gameObject.SetActive(false);
            }
        }
        else
        {
            if (boosterType == Type.Bomb || boosterType == Type.HStripe)
            {
                if (availableCount > 0)
                {
                    addBoosterImg.gameObject.SetActive(false);
                    availableText.text = availableCount + "";
                    availableText.gameObject.SetActive(true);
                }
                else
                {
                    addBoosterImg.gameObject.SetActive(true);
                    availableText.text = " ";
                    availableText.gameObject.SetActive(false);
                }
            }
            else
            {
                // In-game boosters always show the number, "0" included, and the add image is left
                // as it was.
                availableText.text = availableCount + "";
            }
        }

	}
	
	/// <summary>
	/// On the menu's level objective screen, a mouse press or the start of the first touch closes
	/// the lock cloud. If one tap is reported both ways, the showingLockTip guard makes the second
	/// call return.
	/// </summary>
	void Update()
	{
        if (StartScript.getInstance().curGameState == StartScript.gameStates.menuState)
        {
            if (StartScript.getInstance().curMenuState == StartScript.menuStates.levelObjective)
            {
                if (Input.GetMouseButtonDown(0) && showingLockTip)
                {
                    resetNotUnlockedBoosterCloud();
                }

                if (Input.touchCount >= 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began && showingLockTip)
                    {
                        resetNotUnlockedBoosterCloud();
                    }
                }
            }
        }
	}

	/// <summary>
	/// Always shows the HUD background. Only MagicBall animates: its HUD icon scales toward 1.5x
	/// its current scale and back, with count passed as the repeat value, and its number label
	/// bumps to 1.1. The other kinds only log.
	/// </summary>
	public void animateIGCount(Booster.Type booster, int count)
	{
        HUDS.getInstance().showBG();

		if(booster == Booster.Type.Pick)
		{
			Debug.Log("Animate pick Icon");
		}
		else if(booster == Booster.Type.MagicBall)
		{
			Debug.Log("Animate MB Icon");
		
			MenuManager.scaleElementUpDown(InputManager.getInstance().magicBoosterIconInHUD.gameObject, InputManager.getInstance().magicBoosterIconInHUD.transform.localScale , InputManager.getInstance().magicBoosterIconInHUD.transform.localScale * 1.5f, 3f, 0f, count);
			MenuManager.scaleElementUp(InputManager.getInstance().magicBoosterNos.gameObject, InputManager.getInstance().magicBoosterNos.transform.localScale , 1.1f, 0.5f, 0f);
		}
		else if(booster == Booster.Type.ColorSwap)
		{
			Debug.Log("Animate CS Icon");
		}
		else if(booster == Booster.Type.Shuffler)
		{
			Debug.Log("Animate Shuffler Icon");
		}
	}


    /// <summary>
    /// Does nothing while a tutorial is showing. It fills the localized Level_ string by replacing
    /// "@" with the unlock level; for Bomb, "@" becomes "5". Kinds without a branch use level 1.
    /// </summary>
    public void triggerNotUnlockedBoosterCloud()
    {
        if (InputManager.showingTutorial)
        {
            return;
        }

        // Set before the cloud is shown so that Update's next tap check closes it.
        showingLockTip = true;

        // Update booster text based on level
        string strBoosterUnlocksText = I2.Loc.ScriptLocalization.Level_;
        int boosterUnlockLevel = 1;

        if (boosterType == Booster.Type.HStripe)
        {
            boosterUnlockLevel = 8;
        }
        else if (boosterType == Booster.Type.Bomb)
        {
            boosterUnlockLevel = 5;
        }
        else if (boosterType == Booster.Type.Pick)
        {
            boosterUnlockLevel = 12; 
        }
        else if (boosterType == Booster.Type.ColorSwap)
        {
            boosterUnlockLevel = 10;
        }
        else if (boosterType == Booster.Type.MagicBall)
        {
            boosterUnlockLevel = 11;
        }
        else if (boosterType == Booster.Type.Shuffler)
        {
            boosterUnlockLevel = 13;
        }

        strBoosterUnlocksText = strBoosterUnlocksText.Replace("@", boosterUnlockLevel.ToString());
        unlocksAtLevelText.text = strBoosterUnlocksText;

        unlocksAtObj.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the cloud only if it is showing, and raises GameManager.buttonClicked the same way
    /// addBooster does for its taps.
    /// </summary>
    public void resetNotUnlockedBoosterCloud()
    {
        if (!showingLockTip)
        {
            return;
        }

        unlocksAtObj.gameObject.SetActive(false);
        showingLockTip = false;
        GameManager.buttonClicked = true;
    }


    /// <summary>
    /// Handles a tap. After the guards, selected flips and the tick follows it. Stripe and Bomb
    /// then spend, refund or buy one unit. Pick, ColorSwap, MagicBall and Shuffler each open
    /// ModalBooster with an id (1, 3, 4, 6; Swap 2, ChangeShooter 5) and the current count, or
    /// buyIGBooster when the count is zero. Those kinds are not charged here.
    /// </summary>
    public void addBooster()
	{
        if (avoidDoubleClick)
        {
            return;
        }

        // Once a level is won or lost, booster taps are ignored.
        if (StartScript.getInstance().curGameState == StartScript.gameStates.inGameState)
        {
            if (StartScript.getInstance().curInGameState == StartScript.inGameStates.won || StartScript.getInstance().curInGameState == StartScript.inGameStates.defeat)
            {
                return;
            }
        }
        
        GameManager.buttonClicked = true;

        // Bomb taps are ignored while the level-start booster intro is showing, once the level-4
        // end tutorial is done.
        if (boosterType == Type.Bomb)
        {
            if (InputManager.tutorial4EndDone && LevelStartModal.showingBoosterIntro)
            {
                return;
            }
        }

        selected = !selected;
		
		if(tickObject != null)
		{
			if(selected == true)
			{
				if(!tickObject.activeSelf)
				{
					tickObject.SetActive(true);
				}
			}
			else
			{
				if(tickObject.activeSelf)
				{
					tickObject.SetActive(false);
				}
			}
		}
		
		// A Stripe tap with stock spends or refunds one unit right away and saves it. Starting
		// from 3: selecting saves 2, and deselecting saves 3 again. LevelData.stripeBoosterUsed
		// mirrors selected.
		if(boosterType == Type.HStripe && availableCount > 0)     // Stripe Booster
		{
            // The FirstBooster flag makes the achievement unlock only on the first booster ever
            // used.
            if (PlayerPrefs.GetInt("FirstBooster", 0) == 0)
            {
                StartScript.unlockAchievement(StartScript.getInstance().LETS_ROLL);
                PlayerPrefs.SetInt("FirstBooster", 1);
            }

            // The second argument is a per-kind id, "1" to "8", in the order of the branches
            // below.
            Plugin.logEventWithParams("BoosterUsed", "1");

            LevelData.stripeBoosterUsed = selected;

            if (selected == true)
            {
                availableCount--;
                AudioManager.PlayUIClick2();
            }
            else
            {
                availableCount++;
                AudioManager.PlayUIClick1();
            }

			PlayerPrefs.SetInt("HStripeBooster", availableCount);


            
            // Until the level-7 end tutorial is done, a Stripe tap finishes the stripe intro when
            // that tutorial is at move 0: in game on level 8, or in the menu from level 5 up.
            // moveNo++ keeps this from happening twice, and avoidDoubleClick locks the button.
            if (!InputManager.tutorial7EndDone)
            {
                if (StartScript.getInstance().curGameState == StartScript.gameStates.inGameState)
                {
                    if (LevelData.levelNo == 8 && TutorialCanvas.getInstance().level7EndTutorialObj.moveNo == 0)
                    {
                        GameObject levelEndVictoryObj = GameObject.Find("Canvas - LevelEndVictory");
                        levelEndVictoryObj.GetComponent<LevelEndVictory>().completeStripeBoosterIntro();
                        avoidDoubleClick = true;
                        TutorialCanvas.getInstance().level7EndTutorialObj.hideCurrentMove();
                        TutorialCanvas.getInstance().level7EndTutorialObj.moveNo++;
                    }
                }

                if (StartScript.getInstance().curGameState == StartScript.gameStates.menuState)
                {
                    GameObject canvasLSObj = GameObject.Find("Canvas_LevelStart");
                    Tutorial introTutorial = MenuManager.getInstance().level7EndTutorialObj;

                    if (LevelData.levelNo >= 5 && introTutorial.moveNo == 0)
                    {
                        GameObject menuManagerObj = GameObject.Find("_MenuManager");
                        avoidDoubleClick = true;
                        menuManagerObj.GetComponent<MenuManager>().completeStripeBoosterIntro();
                        introTutorial.hideCurrentMove();
                        introTutorial.moveNo++;
                    }
                }
            }
		}
		else if(boosterType == Type.HStripe && availableCount <= 0)
		{
            LevelData.stripeBoosterUsed = selected;
			
			if(selected == false)
			{
				availableCount++;
				PlayerPrefs.SetInt("HStripeBooster", availableCount);
                availableText.text = availableCount + "";
                AudioManager.PlayUIClick2();
                return;
            }
			else
			{
				// Selecting with nothing in stock opens the purchase flow, and buyBooster clears
				// selected again.
				buyBooster(boosterType);
			}
		}
		
		// Same spend, refund and save rule as Stripe, applied to the BombBooster key.
		if(boosterType == Type.Bomb && availableCount > 0)     // Bomb Booster
		{
            if (PlayerPrefs.GetInt("FirstBooster", 0) == 0)
            {
                StartScript.unlockAchievement(StartScript.getInstance().LETS_ROLL);
                PlayerPrefs.SetInt("FirstBooster", 1);
            }

            Plugin.logEventWithParams("BoosterUsed", "2");

			LevelData.bombBoosterUsed = selected;

			if(selected == true) 
			{
				availableCount--;
                AudioManager.PlayUIClick2();
            }
			else
			{
				availableCount++;
                AudioManager.PlayUIClick1();
            }

			PlayerPrefs.SetInt("BombBooster", availableCount);




            // Same one-time intro step as for Stripe, using the level-4 end tutorial; in game it
            // only fires on level 5.
            if (!InputManager.tutorial4EndDone)
            {
                if (StartScript.getInstance().curGameState == StartScript.gameStates.inGameState)
                {
                    if (LevelData.levelNo == 5 && TutorialCanvas.getInstance().level4EndTutorialObj.moveNo == 0)
                    {
                        GameObject levelEndVictoryObj = GameObject.Find("Canvas - LevelEndVictory");
                        levelEndVictoryObj.GetComponent<LevelEndVictory>().completeBombBoosterIntro();
                        avoidDoubleClick = true;
                        TutorialCanvas.getInstance().level4EndTutorialObj.hideCurrentMove();
                        TutorialCanvas.getInstance().level4EndTutorialObj.moveNo++;
                    }
                }



                if (StartScript.getInstance().curGameState == StartScript.gameStates.menuState)
                {
                    GameObject canvasLSObj = GameObject.Find("Canvas_LevelStart");
                    Tutorial introTutorial = MenuManager.getInstance().level4EndTutorialObj;

                    if (LevelData.levelNo >= 5 && introTutorial.moveNo == 0)
                    {
                        GameObject menuManagerObj = GameObject.Find("_MenuManager");
                        menuManagerObj.GetComponent<MenuManager>().completeBombBoosterIntro();
                        avoidDoubleClick = true;
                        introTutorial.hideCurrentMove();
                        introTutorial.moveNo++;
                    }
                }
            }

		}
		else if(boosterType == Type.Bomb && availableCount <= 0)
		{
			LevelData.bombBoosterUsed = selected;
			if(selected == false)
			{
				availableCount++;
				PlayerPrefs.SetInt("BombBooster", availableCount);
				availableText.text = availableCount + "";
                AudioManager.PlayUIClick2();
                return;
            }
			else
			{
				buyBooster(boosterType);
			}
		}

		if(boosterType == Type.Pick)
		{
            // Every guard returns before the count label refresh. The tap is refused while the
            // lock flag is set, while GameManager.checkingForPick is true, while the shooter cube
            // is color-swapped or is a Magic_Ball, or while an objective is shown.
            if (InputManager.lockPickBooster)
            {
                return;
            }

            if (GameManager.checkingForPick || GameManager.shooterCube.GetComponent<Cube>().isColorSwap || GameManager.shooterCube.GetComponent<Cube>().cubeType == Cube.Type.Magic_Ball)
            {
                return;
            }

            if (GameManager.showingObjective)
            {
                return;
            }

            // Zero stock goes straight to the in-game purchase modal. buyIGBooster sets
            // showingObjective, which makes later taps fail the guard above.
            if (availableCount > 0)
            {
                modalBoosterWindow.showModalBoosterWindow(1, availableCount);
                Plugin.logEventWithParams("BoosterUsed", "3");
            }
            else if (availableCount <= 0)
            {
                buyIGBooster(boosterType);
            }
		}
		else if(boosterType == Type.Swap)
		{
            modalBoosterWindow.showModalBoosterWindow(2, availableCount);
            Plugin.logEventWithParams("BoosterUsed", "4");
		}

		// Same guards as Pick; modal id 3.
		if(boosterType == Type.ColorSwap)
		{
            if (InputManager.lockColorSwap)
            {
                return;
            }

            if (GameManager.checkingForPick || GameManager.shooterCube.GetComponent<Cube>().isColorSwap || GameManager.shooterCube.GetComponent<Cube>().cubeType == Cube.Type.Magic_Ball)
            {
                return;
            }

            if (GameManager.showingObjective)
            {
                return;
            }

            if (boosterType == Type.ColorSwap && availableCount > 0)
            {
                modalBoosterWindow.showModalBoosterWindow(3, availableCount);
                Plugin.logEventWithParams("BoosterUsed", "5");
            }
            else if (boosterType == Type.ColorSwap && availableCount <= 0)
            {
                buyIGBooster(boosterType);
            }
		}

		// Same guards as Pick; modal id 4.
		if(boosterType == Type.MagicBall)
		{
            if (InputManager.lockMagicBooster)
            {
                return;
            }

            if (GameManager.checkingForPick || GameManager.shooterCube.GetComponent<Cube>().isColorSwap || GameManager.shooterCube.GetComponent<Cube>().cubeType == Cube.Type.Magic_Ball)
            {
                return;
            }

            if (GameManager.showingObjective)
            {
                return;
            }

            if (boosterType == Type.MagicBall && availableCount > 0)
            {
                modalBoosterWindow.showModalBoosterWindow(4, availableCount);
                Plugin.logEventWithParams("BoosterUsed", "6");
            }
            else if (boosterType == Type.MagicBall && availableCount <= 0)
            {
                buyIGBooster(boosterType);
            }
		}
		else if(boosterType == Type.ChangeShooter)
		{
            modalBoosterWindow.showModalBoosterWindow(5, availableCount);
            Plugin.logEventWithParams("BoosterUsed", "7");
		}

        // Same guards as Pick; modal id 6.
        if (boosterType == Type.Shuffler)
        {
            if (InputManager.lockShuffleBooster)
            {
                return;
            }

            if (GameManager.checkingForPick || GameManager.shooterCube.GetComponent<Cube>().isColorSwap || GameManager.shooterCube.GetComponent<Cube>().cubeType == Cube.Type.Magic_Ball)
            {
                return;
            }

            if (GameManager.showingObjective)
            {
                return;
            }

            if (availableCount > 0)
            {
                modalBoosterWindow.showModalBoosterWindow(6, availableCount);
                Plugin.logEventWithParams("BoosterUsed", "8");
            }
            else if (availableCount <= 0)
            {
                buyIGBooster(boosterType);
            }
            
        }

		// Refreshes the label on every path that reaches here. For the in-game kinds the count has
		// not changed.
		availableText.text = availableCount + "";

        // For the four in-game kinds, turns off the ZipsackInGame BoxCollider2D, if an instance
        // exists, once the modal or purchase flow opens. Nothing here turns it back on.
        if (boosterType == Type.Shuffler || boosterType == Type.Pick || boosterType == Type.ColorSwap || boosterType == Type.MagicBall)
        {
            if (ZipsackInGame.getInstance() != null)
            {
                ZipsackInGame.getInstance().GetComponent<BoxCollider2D>().enabled = false;
            }
        }
	}
	
	
	/// <summary>
	/// Lowers the count by one and saves it under this kind's key. At zero it does nothing. Stripe
	/// and Bomb have no branch here, so their saved counts come only from addBooster.
	/// </summary>
	public void reduceAvailability()
	{
		if(availableCount > 0)
		{
			availableCount--;
			availableText.text = availableCount + "";
			
			if(boosterType == Type.Pick)
			{
				PlayerPrefs.SetInt("Pick", availableCount);
			}
			else if(boosterType == Type.Swap)
			{
				PlayerPrefs.SetInt("Swap", availableCount);
			}
			else if(boosterType == Type.ColorSwap)
			{
				PlayerPrefs.SetInt("ColorSwap", availableCount);
			}
			else if(boosterType == Type.MagicBall)
			{
				PlayerPrefs.SetInt("MagicBall", availableCount);
			}
			else if(boosterType == Type.ChangeShooter)
			{
				PlayerPrefs.SetInt("ChangeShooter", availableCount);
			}
            else if (boosterType == Type.Shuffler)
            {
                PlayerPrefs.SetInt("Shuffler", availableCount);
            }
		}
	}
	
	/// <summary>
	/// Clears the selection, then opens the in-app modal on this booster's page. In the menu, it
	/// closes the level-start objective, keeps the blur, and opens the modal through MenuManager.
	/// In game, it closes the objective through the cached Canvas_LevelStart, marks
	/// inGameStartGameBooster, and switches the state to inApp.
	/// </summary>
	public void buyBooster(Booster.Type booster)
	{
        selected = false;

        if (StartScript.getInstance().curGameState == StartScript.gameStates.menuState)
        {
            GameObject canvasLSObj = GameObject.Find("Canvas_LevelStart");
            MenuManager.canDisableBlur = false;

            canvasLSObj.GetComponent<LevelStartModal>().CloseLevelObjective();
            MenuManager.getInstance().DisplayInAppModal();
            InAppModal.getInstance().activateBoosters(booster);
        }
            
        if (StartScript.getInstance().curGameState == StartScript.gameStates.inGameState)
        {            
            if(mainLSOBJ == null)
            {
                mainLSOBJ = GameObject.Find("Canvas_LevelStart");
            }

            mainLSOBJ.GetComponent<LevelStartModal>().closeLevelObjectiveForBooster();
            inGameStartGameBooster = true;

            InAppModal.getInstance().showInAppModal();
            StartScript.getInstance().setInGameState(StartScript.inGameStates.inApp);
            InAppModal.getInstance().activateBoosters(booster);
        }
	}
    
	/// <summary>
	/// showingObjective is set before the state check, so it is set even outside the game, and from
	/// then on addBooster refuses in-game booster taps. In game, it closes the ModalBooster canvas
	/// found by name, opens the in-app modal on this component's boosterType, hides the power-up
	/// suggestion unless closePowerUp is set, and calls playPauseAnim(false).
	/// </summary>
	public void buyIGBooster(Booster.Type booster)
	{
		GameManager.showingObjective = true;
		inGameFourBooster = true;

        if (StartScript.getInstance().curGameState == StartScript.gameStates.inGameState)
        {
            if (mbMainObj == null)
            {
                mbMainObj = GameObject.Find("Canvas - ModalBooster");
            }

            mbMainObj.GetComponent<ModalBooster>().closeButton();
            InAppModal.getInstance().showInAppModal();

            InAppModal.getInstance().activateBoosters(boosterType);

            if (!JammingTime.getInstance().gameManager.monetization.closePowerUp)
            {
                JammingTime.getInstance().hideSuggestPowerUp();
            }

            InputManager.getInstance().playPauseAnim(false);
        }
	}
	
	/// <summary>
	/// Copies selected onto the tick, for example after buyBooster has cleared it. A missing
	/// tickObject is allowed.
	/// </summary>
	public void resetTick()
	{
		if(tickObject != null)
		{
			if(selected == true)
			{
				if(!tickObject.activeSelf)
				{
					tickObject.SetActive(true);
				}
			}
			else
			{
				if(tickObject.activeSelf)
				{
					tickObject.SetActive(false);
				}
			}
		}
	}
}
