/*
 * Runs the in-game booster dialog: it opens a confirm window for a chosen booster, offers either
 * "use" or "buy" depending on the remaining count, and applies the booster's board effect once the
 * player confirms. showModalBoosterWindow records the booster number in currentBoosterNo, which
 * BuyBooster and YesButton later switch on. Booster 5 first opens a colour pane instead, and
 * ChangeButtonBooster then stores the colour and opens the same window. YesButton applies the
 * effect and then calls NoButton, which slides the window off and returns to gameplay.
 * Coordination with the rest of the game runs through static GameManager flags, chiefly
 * showingObjective, which this code sets while a dialog is up.
 */
using UnityEngine;
using UnityEngine.UI;


public class ModalBooster : MonoBehaviour {

	public RectTransform modalBoosterWindow;
	public RectTransform backLay;
	/// <summary>
	/// Indexed by booster number minus one: YesButton uses slot 0 for booster 1 through slot 5 for
	/// booster 6.
	/// </summary>
	public RectTransform[] boosterButtons;

	public RectTransform changeBoosterSelectionPane;


	/// <summary>
	/// Booster number of the dialog in progress: 1 pick, 2 swap, 3 colour swap, 4 magic ball, 5
	/// colour change, 6 shuffle.
	/// </summary>
	private int currentBoosterNo;
	public HUDS huds;

	public GameObject pickBoosterImage;
	public GameObject colorSwapBoosterImage;
	public GameObject magicBoosterImage;
	public GameObject shuffleBoosterImage;

	public GameObject useBoosterObj;
	public GameObject buyBoosterObj;

	public Text currentGoldText;

	private InAppModal inAppModal;
    
	public Booster pickBoosterButton;
	public Booster colorSwapBoosterButton;
	public Booster magicBallBoosterButton;
	public Booster shufflerBoosterButton;

	public Text questionBuy;
	public Text questionUse;

	/// <summary>
	/// One entry per selectable colour; only the first LevelData.maxColors are shown, so the array
	/// needs at least that many entries.
	/// </summary>
	public RectTransform [] CBColors; 
	/// <summary>
	/// Colour index chosen in the colour pane, later passed to GameManager.assignShooter when
	/// booster 5 is confirmed.
	/// </summary>
	public int selectedChangeColor;

	/// <summary>
	/// Set to true by the colour swap and magic ball boosters.
	/// </summary>
	public static bool cannotDeductMove;
	/// <summary>
	/// False while the window is opening or open; becomes true only when NoButton's slide-out
	/// finishes.
	/// </summary>
	public bool boosterLeftScreen;


	void Start(){
		// The InAppModal instance is fetched after a short delay, so BuyBooster's out-of-gold
		// branch depends on this having run first.
		LeanTween.delayedCall (0.05f, ()=>{
			inAppModal = InAppModal.getInstance();		
		});
	}
	/// <summary>
	/// boosterNo selects the booster; boosterAvailableCount only decides between the use and buy
	/// prompts (any value above zero gives "use").
	/// </summary>
	public void showModalBoosterWindow(int boosterNo,int boosterAvailableCount){
		// Ignored while another overlay, a blast or a tutorial is active. Because opening sets
		// showingObjective, a second call while the dialog is open also returns here.
		if (GameManager.showingObjective || GameManager.showingLevelEnd || GameManager.blasting || InputManager.showingTutorial) {
			return ;
		}
		InputManager.getInstance ().playPauseAnim (false);
		StartScript.getInstance ().setInGameState (StartScript.inGameStates.useBoosters);



		this.gameObject.SetActive (true);
		currentGoldText.text = StartScript.GetGoldCoins ().ToString ();


		// Numbers 2 and 5 match none of these branches, so the images keep whatever visibility
		// they already had.
		if (boosterNo == 1) {
			pickBoosterImage.SetActive (true);
			colorSwapBoosterImage.SetActive (false);
			magicBoosterImage.SetActive (false);
			shuffleBoosterImage.SetActive (false);
		} else if (boosterNo == 3) {
			pickBoosterImage.SetActive (false);
			colorSwapBoosterImage.SetActive (true);
			magicBoosterImage.SetActive (false);
			shuffleBoosterImage.SetActive (false);
		} else if (boosterNo == 4) {
			pickBoosterImage.SetActive (false);
			colorSwapBoosterImage.SetActive (false);
			magicBoosterImage.SetActive (true);
			shuffleBoosterImage.SetActive (false);
		} else if (boosterNo == 6) {
			pickBoosterImage.SetActive (false);
			colorSwapBoosterImage.SetActive (false);
			magicBoosterImage.SetActive (false);
			shuffleBoosterImage.SetActive (true);
		}

		ZipsackInGame.getInstance().comeNearModal();
		LeanTween.delayedCall(1, ()=>{
			ZipsackInGame.getInstance().alertState();
		});



		GameManager.buttonClicked = true;
		this.boosterLeftScreen = false;


		currentBoosterNo = boosterNo;

		if (boosterAvailableCount > 0) {
			if (boosterNo == 1) {
				questionUse.text = I2.Loc.ScriptLocalization.UsePick;
			} else if (boosterNo == 3) {
				questionUse.text = I2.Loc.ScriptLocalization.UseInterchanger;
			} else if (boosterNo == 4) {
				questionUse.text = I2.Loc.ScriptLocalization.UseColorBomb;
			} else if (boosterNo == 6) {
				questionUse.text = I2.Loc.ScriptLocalization.UseShuffler;
			}
			useBoosterObj.SetActive (true);
			buyBoosterObj.SetActive (false);
		} else {
			if (boosterNo == 1) {
				questionBuy.text = "Out of Scoopers";
			} else if (boosterNo == 3) {
				questionBuy.text = "Out of Interchangers";
			} else if (boosterNo == 4) {
				questionBuy.text = "Out of Color Bomb";
			} else if (boosterNo == 6) {
				questionBuy.text = "Out of Scrambler";
			}
			useBoosterObj.SetActive (false);
			buyBoosterObj.SetActive (true);
		}

		// Every booster except 5 opens the confirm window directly; booster 5 opens the colour
		// pane, but only when checkingForChange is not already set.
		if (currentBoosterNo != 5) {
			AudioManager.PlayUIClick3 ();

			LeanTween.delayedCall (0.5f, () => {
				AudioManager.PlayUISweep ();
			});

			LeanTween.alpha (backLay, 0.6f, 1f);
			GameManager.showingObjective = true;
			backLay.gameObject.SetActive (true);
			modalBoosterWindow.gameObject.SetActive (true);
			LeanTween.moveLocal (modalBoosterWindow.gameObject, Vector3.zero, 0.8f).setEase (LeanTweenType.easeOutBack); 



			// The window scales in after 0.2 s while it also slides to the centre with an
			// overshoot ease.
			MenuManager.scaleElement (modalBoosterWindow.gameObject, Vector3.zero, new Vector3 (1, 1, 1), 1f, 0.2f);



			// Children are staggered 0.03 s apart from 0.1 s: the first scales at 0.10 s, the
			// second at 0.13 s, the third at 0.16 s. GetComponentsInChildren includes the window's
			// own transform, so the root receives a second scale tween here.
			float delay = 0.1f;
			foreach (Transform child in modalBoosterWindow.gameObject.GetComponentsInChildren<Transform>()) {
				MenuManager.scaleElement (child.gameObject, Vector3.zero, new Vector3 (1, 1, 1), 1f, delay);
				delay += 0.03f;
			}
			delay = 0f;
		} else if (!GameManager.checkingForChange) {

			AudioManager.PlayChangePop ();
			GameManager.checkingForChange = true;
			LeanTween.alpha (huds.bgOverlay, 0.6f, 1f);

			GameManager.showingObjective = true;
			huds.bgOverlay.gameObject.SetActive (true);
			this.changeBoosterSelectionPane.gameObject.SetActive (true);
			// Hide all colour buttons, then show only as many as the level uses: with maxColors =
			// 4, entries 0–3 are visible and the rest stay hidden.
			foreach (RectTransform t in CBColors) {
				t.gameObject.SetActive (false);
			}
			for( int n = 0 ; n < LevelData.maxColors;n++){
				CBColors[n].gameObject.SetActive (true);
			}
		

			float delay = 0f;
			foreach (Transform child in changeBoosterSelectionPane.gameObject.GetComponentsInChildren<Transform>()) {
				MenuManager.scaleElement (child.gameObject, Vector3.zero, new Vector3 (1, 1, 1), 1f, delay);
				delay += 0.02f;
			}
			delay = 0f;

		}

	}

	/// <summary>
	/// Reverses the colour pane's scale-in with the same 0.02 s stagger. showingObjective is
	/// cleared only when the overlay fade completes, 0.9 s later.
	/// </summary>
	public void hideChangeButton(){
		GameManager.buttonClicked = true;
		GameManager.checkingForChange = false;
		LeanTween.alpha (huds.bgOverlay, 0f,0.9f).setOnComplete (()=>{
			GameManager.showingObjective = false;
		});


		float delay = 0f;
		foreach (Transform child in changeBoosterSelectionPane.gameObject.GetComponentsInChildren<Transform>()) {
			MenuManager.scaleElement (child.gameObject,  new Vector3 (1, 1, 1), Vector3.zero, 1f, delay);
			delay += 0.02f;
		}
		delay = 0f;
	}

	/// <summary>
	/// Second step of booster 5: it remembers the picked colour and opens the confirm window with
	/// the same animation that showModalBoosterWindow uses for the other boosters. The colour pane
	/// is left as it is.
	/// </summary>
	public void ChangeButtonBooster(int colorNo){
		GameManager.buttonClicked = true;
		AudioManager.PlayUIClick3 ();

		GameManager.showingObjective = true;
		LeanTween.delayedCall (0.5f, () => {
			AudioManager.PlayUISweep ();
		});

		selectedChangeColor = colorNo;
		LeanTween.alpha (backLay, 0.6f, 1f);
		backLay.gameObject.SetActive (true);
		modalBoosterWindow.gameObject.SetActive (true);
		LeanTween.moveLocal (modalBoosterWindow.gameObject, Vector3.zero, 0.8f).setEase (LeanTweenType.easeOutBack); 



		MenuManager.scaleElement (modalBoosterWindow.gameObject, Vector3.zero, new Vector3 (1, 1, 1), 1f, 0.2f);



		float delay = 0.1f;
		foreach (Transform child in modalBoosterWindow.gameObject.GetComponentsInChildren<Transform>()) {
			MenuManager.scaleElement (child.gameObject, Vector3.zero, new Vector3 (1, 1, 1), 1f, delay);
			delay += 0.03f;
		}
		delay = 0f;
	}

	/// <summary>
	/// Costs 5 gold. On success it raises the stored count for the current booster, refreshes that
	/// booster's button, and reopens the dialog in "use" mode. Otherwise it hides the dialog and
	/// shows the in-app purchase modal.
	/// </summary>
	public void BuyBooster(){

		if (StartScript.GetGoldCoins () >= 5) {
			ZipsackInGame.getInstance().goBackToActive();
			
			AudioManager.PlayInGameBGMusic ();

			// Gold is deducted before the switch, so cases 2, 5 and unknown numbers still cost 5
			// gold without adding a booster.
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - 5);
			switch (currentBoosterNo) {
			case 1:
				
				PlayerPrefs.SetInt ("Pick", PlayerPrefs.GetInt ("Pick") + 1);
				pickBoosterButton.init ();
				break;
			case 2:
				

				break;

		case 3:
				PlayerPrefs.SetInt ("ColorSwap", PlayerPrefs.GetInt ("ColorSwap") + 1);
				colorSwapBoosterButton.init ();
				break;
			case 4:
				PlayerPrefs.SetInt ("MagicBall", PlayerPrefs.GetInt ("MagicBall") + 1);
				magicBallBoosterButton.init ();
				break;
			case 5:
				


			break;
		case 6:
				PlayerPrefs.SetInt ("Shuffler", PlayerPrefs.GetInt ("Shuffler") + 1);
				shufflerBoosterButton.init ();
			break;
			default:
			break;
			}
			LeanTween.alpha (backLay, 0f, 0.25f);
			// Once the window has slid down, the overlay flags are cleared so the guard in
			// showModalBoosterWindow lets the reopen through. Passing 3 only makes the count
			// positive, which selects the "use" prompt.
			LeanTween.moveLocal (modalBoosterWindow.gameObject, new Vector3(0f, -400f, 0), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
				GameManager.showingObjective = false;
				GameManager.showingLevelEnd = false;
				this.gameObject.SetActive (false);
				showModalBoosterWindow(currentBoosterNo,3);
			});
		} else {

			Booster.inGameFourBooster = true;
			LeanTween.alpha (backLay, 0f, 0.25f);
			LeanTween.moveLocal (modalBoosterWindow.gameObject, new Vector3(0f, -400f, 0), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
				this.gameObject.SetActive (false);
				
			});
			// Waits 0.25 s so the purchase modal appears once the booster window has finished its
			// slide-down.
			LeanTween.delayedCall (0.25f, () => {
				inAppModal.showInAppModal ();
			});
		}
		// Runs after either branch, so the label shows the reduced balance right away; for
		// example, 12 gold becomes 7.
		currentGoldText.text = StartScript.GetGoldCoins () + "";
	}

	/// <summary>
	/// Maps a button slot to a booster number: slot 1→1, 2→4, 3→3, 4→6. Any other value leaves
	/// currentBoosterNo unchanged.
	/// </summary>
	public void setCurBoosterNo( int no){
		if(no == 1){
			currentBoosterNo = 1;
		}else if(no == 2){
			currentBoosterNo = 4;
		}else if(no == 3){
			currentBoosterNo = 3;
		}else if(no == 4){
			currentBoosterNo = 6;
		}
	}
	/// <summary>
	/// Applies the effect of currentBoosterNo, then closes the dialog through NoButton and puts the
	/// game back in the gameplay state.
	/// </summary>
	public void YesButton(){
		ZipsackInGame.getInstance().goBackToActive();
		GameManager.buttonClicked = true;

		AudioManager.PlayUIClick1 ();


		switch (currentBoosterNo) {
		case 1:
			GameManager.checkingForPick = true;
			InputManager.canShoot = false;
			boosterButtons [0].GetComponent<Booster> ().reduceAvailability ();
			LevelData.pickBoosterUsed ++;

			PlayerPrefs.SetInt ("PowerUpUsed", 1);

			// Slots 1–4 are greyed out so no other booster can be used while this one is pending.
			InputManager.getInstance ().setGreyOutBoosterStatus (1, true);
			InputManager.getInstance ().setGreyOutBoosterStatus (2, true);
			InputManager.getInstance ().setGreyOutBoosterStatus (3, true);
			InputManager.getInstance ().setGreyOutBoosterStatus (4, true);
			break;
		case 2:
			GameManager.checkingForSwap  = true;
			InputManager.canRotateLeft = false;
			InputManager.canRotateRight = false;
			boosterButtons [1].GetComponent<Booster> ().reduceAvailability ();
			break;
		case 3:
			 
			AudioManager.PlayCSForm();

			EffectManager.PlayCSFormation ();
			ModalBooster.cannotDeductMove = true;
			GameManager.isColorSwap = true;
			GameManager.shooterCube.GetComponent<Cube> ().isColorSwap = true;
			GameManager.shooterCube.GetComponent<Cube> ().setActiveColorSwap (true);
			InputManager.getInstance ().setGreyOutBoosterStatus (1, true);
			InputManager.getInstance ().setGreyOutBoosterStatus (2, true);
			InputManager.getInstance ().setGreyOutBoosterStatus (3, true);
			InputManager.getInstance ().setGreyOutBoosterStatus (4, true);
			boosterButtons [2].GetComponent<Booster> ().reduceAvailability ();
			
			LevelData.csBoosterUsed ++;
			PlayerPrefs.SetInt ("PowerUpUsed", 1);
			break;
		case 4:
			 
			AudioManager.PlayMBForm();

			EffectManager.PlayMBFormation ();
			ModalBooster.cannotDeductMove = true;
			GameManager.isMagicBall = true;
			GameObject oldCube = GameManager.shooterCube;
			// The old shooter shrinks away over 0.6 s and is then nullified. The local copy keeps
			// the lambda pointing at the old cube after GameManager.shooterCube is replaced on the
			// next line.
			LeanTween.scale (oldCube, Vector3.zero, 0.6f).setOnComplete (() => {
				GameManager.nullifyCube (oldCube);
			});
			GameManager.assignShooter (GameManager.getCubeColor (Cube.Type.Magic_Ball));
			GameManager.shooterCube.transform.localScale = Vector3.zero;
			// The new magic ball starts at scale zero; earlier tweens on it are cancelled so they
			// cannot fight the grow to 2.5 × defaultScale over 0.4 s.
			LeanTween.cancel (GameManager.shooterCube);
			LeanTween.scale (GameManager.shooterCube, new Vector3 (GameManager.defaultScale * 2.5f, GameManager.defaultScale * 2.5f, GameManager.defaultScale * 2.5f), 0.4f);
			boosterButtons [3].GetComponent<Booster> ().reduceAvailability ();

			PlayerPrefs.SetInt ("PowerUpUsed", 1);
			LevelData.magicBoosterUsed ++;
			InputManager.getInstance ().setGreyOutBoosterStatus (1, true);
			InputManager.getInstance ().setGreyOutBoosterStatus (2, true);
			InputManager.getInstance ().setGreyOutBoosterStatus (3, true);
			InputManager.getInstance ().setGreyOutBoosterStatus (4, true);
			break;
		case 5:
			AudioManager.PlayChangeBooster();

			EffectManager.PlayMBFormation ();
			GameObject oldCube1 = GameManager.shooterCube;
			LeanTween.scale (oldCube1, Vector3.zero, 0.6f).setOnComplete (() => {
				GameManager.nullifyCube (oldCube1);
			});
			GameManager.assignShooter (this.selectedChangeColor);
			GameManager.shooterCube.transform.localScale = Vector3.zero;
			boosterButtons [4].GetComponent<Booster> ().reduceAvailability ();
			GameManager.showingObjective = true;
			break;
		case 6:
			boosterButtons [5].GetComponent<Booster> ().reduceAvailability ();
			// Setting blasting blocks showModalBoosterWindow while the shuffle runs.
			GameManager.blasting = true;


			GameManager.blastingInViewZone = false;
			GameManager.zoomCamera (false);
			LevelData.shuffleBoosterUsed ++;


			LeanTween.delayedCall (0.5f, ()=>{
				AudioManager.PlayShufflerBooster();
			});

			PlayerPrefs.SetInt ("PowerUpUsed", 1);
			// Fisher–Yates style shuffle over the grid: column i is paired with a random column in
			// 0..i and row j with a random row in 0..j. With 3 columns and 4 rows, the first step
			// swaps [2,3] with some cell in [0..2, 0..3]. Cells are skipped if either side is
			// invisible, concrete, a bed or caged, so those cubes keep their positions.
			for (int i = LevelData.noOfPartitions-1; i >= 0; i--) {
				int randCol = UnityEngine.Random.Range (0, i + 1);
				for (int j = LevelData.noOfCubeRows-1 ; j >= 0; j--) {
					int randCube = UnityEngine.Random.Range (0, j + 1);
					GameObject temp = GameManager.cubes [i, j];
					if(GameManager.cubes[i,j].GetComponent<Cube>().cubeType == Cube.Type.Invisible ||
						GameManager.cubes[i,j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker ||
					   GameManager.cubes[i,j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator ||
					   GameManager.cubes[i,j].GetComponent<Cube>().cubeType == Cube.Type.Concrete ||
						GameManager.cubes[i,j].GetComponent<Cube>().cubeType == Cube.Type.BED1 ||
					GameManager.cubes[i,j].GetComponent<Cube>().cubeType == Cube.Type.BED2 ||
					GameManager.cubes[i,j].GetComponent<Cube>().cubeType == Cube.Type.BED3 ||
					GameManager.cubes[i, j].GetComponent<Cube> ().isCaged) {
						continue;
					}
					if(GameManager.cubes[randCol,randCube].GetComponent<Cube>().cubeType == Cube.Type.Invisible ||
						GameManager.cubes[randCol,randCube].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker ||
						GameManager.cubes[randCol,randCube].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator ||
						GameManager.cubes[randCol,randCube].GetComponent<Cube>().cubeType == Cube.Type.Concrete ||
						GameManager.cubes[randCol,randCube].GetComponent<Cube>().cubeType == Cube.Type.BED1 ||
						GameManager.cubes[randCol,randCube].GetComponent<Cube>().cubeType == Cube.Type.BED2 ||
						GameManager.cubes[randCol,randCube].GetComponent<Cube>().cubeType == Cube.Type.BED3 ||
						GameManager.cubes[randCol, randCube].GetComponent<Cube> ().isCaged) {
						continue;
					}
					GameManager.cubes [i, j] = GameManager.cubes [randCol, randCube];
					GameManager.cubes [randCol, randCube] = temp;

				}
			}
			// After the swaps each cube's x and y and its parent column are reset to match its new
			// array slot, so the grid data and the scene hierarchy agree.
			for (int i = 0; i < LevelData.noOfPartitions; i++) {
				for (int j = 0; j < LevelData.noOfCubeRows; j++) {
					GameManager.cubes [i, j].GetComponent<Cube> ().x = i;
					GameManager.cubes [i, j].GetComponent<Cube> ().y = j;
					GameManager.cubes [i, j].transform.parent = GameManager.columns [i].transform;




				}
			}
			for (int i = 0; i < LevelData.noOfPartitions; i++) {
				for (int j = 0; j < LevelData.noOfCubeRows; j++) {

					// Copies are needed because the lambda runs later; C# for-loop variables are
					// shared across iterations, so the lambda would otherwise see their final
					// values and index past the array.
					int iIndex = i;
					int jIndex = j;
					LeanTween.delayedCall (0.5f, () => {
						float yPos = 0;

						float scaleVal = 0;
						// Mode 0 spaces rows with an extra per-row offset and grows scale by
						// incrementScale per row; mode 1 uses a fixed scale and even row spacing.
						if (LevelData.gameMode == 0) {
							yPos = (GameManager.defaultPosition) + jIndex * GameManager.incrPosition + GameManager.getIncrementPos (jIndex);



							scaleVal = GameManager.defaultScale + jIndex * GameManager.incrementScale;
						} else if (LevelData.gameMode == 1) {
							scaleVal = GameManager.defaultScale;
							yPos = GameManager.defaultPositionY + (jIndex * GameManager.incrPositionY);


						}
						Vector3 v = new Vector3 (0, yPos, 0);
						LeanTween.moveLocal (GameManager.cubes [iIndex, jIndex], v, 1f).setEase (LeanTweenType.easeInOutQuad);
						LeanTween.scale (GameManager.cubes [iIndex, jIndex], new Vector3 (scaleVal, scaleVal, scaleVal), 1f).setEase (LeanTweenType.easeInOutQuad);
						LeanTween.rotateLocal (GameManager.cubes [iIndex, jIndex], new Vector3 (1f, 1f, 1f), 1f).setEase (LeanTweenType.easeInOutQuad);

					});
				}
			}
			// The match check runs at 2 s, after the 0.5 s delay and the 1 s movement tweens have
			// finished.
			LeanTween.delayedCall (2f, () => {GameObject.Find ("_GameManager").GetComponent<GameManager>().checkForMatches();});
			break;
		default:
			break;
		}
		if(ZipsackInGame.getInstance() != null){
			ZipsackInGame.getInstance().GetComponent<BoxCollider2D>().enabled = true;
		}
		// Confirming reuses NoButton's slide-out, so the mascot's cry state and click sound play
		// here too.
		NoButton ();


		StartScript.getInstance().setInGameState(StartScript.inGameStates.gamePlay);
	}

	/// <summary>
	/// Slides the window up and out over 0.7 s. Only when that slide completes are
	/// boosterLeftScreen and showingObjective updated, so new dialogs stay blocked until then.
	/// </summary>
	public void NoButton(){
		ZipsackInGame.getInstance().goBackToActive();
		ZipsackInGame.getInstance().cryState();
		GameManager.buttonClicked = true;
		AudioManager.PlayUIClick2();
		LeanTween.alpha (backLay, 0f, 0.5f).setOnComplete (()=>{
			backLay.gameObject.SetActive (false);
		});
		LeanTween.moveLocal (modalBoosterWindow.gameObject, new Vector3(0f, 400f, 0), 0.7f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
			boosterLeftScreen = true;
			GameManager.showingObjective = false;
			modalBoosterWindow.gameObject.SetActive (false);
		});
		if(ZipsackInGame.getInstance() != null){
			ZipsackInGame.getInstance().GetComponent<BoxCollider2D>().enabled = true;
			InputManager.getInstance().playPauseAnim(true);
		}

		StartScript.getInstance().setInGameState(StartScript.inGameStates.gamePlay);

	}

	/// <summary>
	/// Performs the same slide-out as NoButton but leaves showingObjective, the mascot and the
	/// in-game state unchanged.
	/// </summary>
	public void closeButton(){
		GameManager.buttonClicked = true;
		AudioManager.PlayUIClick2();

		LeanTween.alpha (backLay, 0f, 0.5f).setOnComplete (()=>{
			backLay.gameObject.SetActive (false);
		});
		LeanTween.moveLocal (modalBoosterWindow.gameObject, new Vector3(0f, 400f, 0), 0.7f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
			modalBoosterWindow.gameObject.SetActive (false);
		});
	}
}
