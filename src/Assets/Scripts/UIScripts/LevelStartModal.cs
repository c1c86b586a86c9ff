/*
 * Drives the level start popup, along with its booster buttons and a leaderboard panel. Every
 * close path runs three 0.5 second animations together: the modal slides to inActivePosition, the
 * leaderboard slides to LBInactivePos and the backdrop alpha fades to 0, with deactivation in the
 * completion callbacks. Static flags coordinate with other screens: showingBoosterIntro blocks
 * closing and starting, levelStarted blocks repeat starts until the scene load is queued, and
 * MenuManager.canDisableBlur decides whether the blur is removed. The instance is registered only
 * in Start, so getInstance returns null before then.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class LevelStartModal : MonoBehaviour {

public GameObject levelStartModal;

/// <summary>
/// inActivePosition is the local position that every close animation slides the modal to.
/// </summary>
public Vector3 inActivePosition;
public Vector3 activePosition;

	/// <summary>
	/// LBInactivePos is where the leaderboard panel slides on every close path.
	/// </summary>
	public Vector3 LBInactivePos;
	public Vector3 LBActivePos;

public RectTransform character; 

/// <summary>
/// Backdrop whose alpha fades to 0 on close; it is deactivated only after that fade completes.
/// </summary>
public RectTransform backLay; 

/// <summary>
/// While true, every close and start handler here returns at once, except the no-lives branch of
/// ButtonListener_Start.
/// </summary>
public static bool showingBoosterIntro;

public UnityEngine.UI.Text titleText;

public UnityEngine.UI.Text objectiveText;

public UnityEngine.UI.Text boosterText;

public UnityEngine.UI.Image[] stars;

public Sprite achievedStarSprite;

public Sprite grayStarSprite;

public UnityEngine.UI.Button bombBooster;

public UnityEngine.UI.Button stripeBooster;

public UnityEngine.UI.Image stripeIcon;

public UnityEngine.UI.Image bombIcon;

public UnityEngine.UI.Text stripeAvailableText;

public UnityEngine.UI.Text bombAvailableText;

public GameObject levelLeaderboard;

public RectTransform leaderboardPlayerObj1;
public RectTransform leaderboardPlayerObj2;
public RectTransform leaderboardPlayerObj3;

public UnityEngine.UI.Image leaderboardPlayerObj1Pic;
public UnityEngine.UI.Image leaderboardPlayerObj2Pic;
public UnityEngine.UI.Image leaderboardPlayerObj3Pic;


public UnityEngine.UI.Text leaderboardPlayerObj1Name;
public UnityEngine.UI.Text leaderboardPlayerObj2Name;
public UnityEngine.UI.Text leaderboardPlayerObj3Name;

public UnityEngine.UI.Text leaderboardPlayerObj1Score;
public UnityEngine.UI.Text leaderboardPlayerObj2Score;
public UnityEngine.UI.Text leaderboardPlayerObj3Score;


public RectTransform leaderboardInviteObj1;
public RectTransform leaderboardInviteObj2;
public RectTransform leaderboardInviteObj3;
private bool selfIncludedInLeaderboard=false;

public UnityEngine.UI.Image blankImageBomb;
public UnityEngine.UI.Image blankImageStripe;

public LevelEndVictory levelEndVicObj;


private static LevelStartModal instance = null;

	public static bool getLivesCalled=false;

/// <summary>
/// Set when Start is pressed and cleared 0.6 seconds later inside the delayed load callback. While
/// it is set, a second press does nothing and CloseLevelObjective skips its animations.
/// </summary>
public static bool levelStarted = false;


	/// <summary>
	/// Camera.main is looked up at call time, so the canvas gets whichever camera is main at that
	/// moment.
	/// </summary>
	public void init(){
		this.gameObject.GetComponent<Canvas> ().worldCamera = Camera.main;
	}
public static LevelStartModal getInstance(){
		return instance;
	}



void Start () {

instance=this;



}


public void populateLeaderBoard(int levelNo){

}



public void inviteMoreFriends(){
}




/// <summary>
/// Closes without the click sound or any booster bookkeeping. In a level it runs the three close
/// tweens and returns ZipsackInGame to its active state. Elsewhere it only handles the blur: if
/// canDisableBlur is set the blur is removed, otherwise the flag is re-armed and the menu state
/// switches to map.
/// </summary>
public void onlyAnimateCloseLevelObjective(){
		if(showingBoosterIntro){
			return;
		}
		if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
			LeanTween.moveLocal (levelStartModal, inActivePosition, 0.5f).setEase (LeanTweenType.easeInBack).setOnComplete (() => {
				
				levelStartModal.gameObject.SetActive (false);


			});
		// Cancelling first stops any tween still moving the leaderboard, so this close move does
		// not compete with an earlier one on the same object.
		LeanTween.cancel (levelLeaderboard);
		LeanTween.moveLocal(levelLeaderboard, LBInactivePos, 0.5f).setEase(LeanTweenType.easeInBack);
		
		LeanTween.cancel (backLay.gameObject);
		LeanTween.alpha (backLay, 0f, 0.5f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (() => {
				
			
				
					backLay.gameObject.SetActive (false);
				
					
			});

				ZipsackInGame.getInstance().goBackToActive();
			ZipsackInGame.getInstance().animateHideBEDNotifier();
		} else {
			if(MenuManager.canDisableBlur) {
				MenuManager.getInstance ().disbleBlur ();
			}

			else{
				MenuManager.canDisableBlur=true;

				StartScript.getInstance().setMenuState(StartScript.menuStates.map);

			}
		}
	}

/// <summary>
/// Unticks and deselects both boosters without touching their stored counts, and hides both
/// tutorial hands held by MenuManager.
/// </summary>
public void clearHandAndSelectedBG(){
	bombBooster.GetComponent<Booster> ().setTickStatus (false);
	stripeBooster.GetComponent<Booster> ().setTickStatus (false);
	bombBooster.GetComponent<Booster> ().selected = false;
	stripeBooster.GetComponent<Booster> ().selected = false;
	MenuManager.getInstance ().level4EndTutorialhandObj.gameObject.SetActive (false);
	MenuManager.getInstance ().level7EndTutorialhandObj.gameObject.SetActive (false);
}

/// <summary>
/// With no lives left, it closes the popup and opens the Get Lives modal one second later, after
/// the 0.5 second close tweens have finished. Otherwise the scene load is deferred 0.6 seconds so
/// the close animations can play first.
/// </summary>
public void ButtonListener_Start(){



		if (LifeSystem.getInstance ().getCurrentLifeCount () <= 0) {

			      CloseLevelObjective();

			LeanTween.delayedCall (1, ()=>{
				MenuManager.getInstance().DisplayGetLivesModal ();
			});
		} else {
			if (showingBoosterIntro) {
				return;
			}
			// levelStarted stays true until the delayed load runs, so repeated taps within those
			// 0.6 seconds are ignored.
			if ((levelStarted==false)) {
				levelStarted=true;
				AudioManager.PlayUIClick2 ();
				LeanTween.delayedCall (0.6f, () => {
					CanvasGroup loadingCanvas = StartScript.getInstance ().loadingObj.GetComponent<CanvasGroup> ();
					// Alpha is set to 1 before activation so the loading overlay appears fully
					// opaque from its first frame.
					loadingCanvas.alpha = 1;

					StartScript.getInstance ().loadingObj.gameObject.SetActive (true);
					StartScript.loadLevel ("GameScene");
					StartScript.FTUE_LOG (Plugin.LEVEL_POP_UP_ACCEPT);
					levelStarted=false;
				});



				// For example, level 12 logs the event name "LevelStarted 12".
				string currentLevelPlayAnalyticName = 			"LevelStarted " + LevelData.levelNo; 
				Plugin.logEvent (currentLevelPlayAnalyticName);
				LeanTween.moveLocal (levelStartModal, inActivePosition, 0.5f).setEase (LeanTweenType.easeInBack).setOnComplete (() => {
					levelStartModal.gameObject.SetActive (false);
				});

				// From the menu, the map view and the booster and hand hints are restored. In a
				// level, only the notifier is hidden.
				if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
				
					ZipsackMenu.getInstance().modalToMap ();
					ZipsackMenu.instance.animateHideBEDNotifier ();
					clearHandAndSelectedBG ();
				
				}
				if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				
					ZipsackInGame.getInstance ().animateHideBEDNotifier ();
				
				}
				// When coming from a retry with no power-up used, TriggerStartPowerPrompt is
				// stored as 1. ViewingRetry is then cleared in every case, so this check runs once
				// per retry.
				if (PlayerPrefs.GetInt ("PowerUpUsed") == 0 && PlayerPrefs.GetInt ("ViewingRetry") == 1) {
					PlayerPrefs.SetInt ("TriggerStartPowerPrompt", 1);
				}
				PlayerPrefs.SetInt ("ViewingRetry", 0);
				LeanTween.cancel (levelLeaderboard);
				LeanTween.moveLocal(levelLeaderboard, LBInactivePos, 0.5f).setEase(LeanTweenType.easeInBack);
		
				LeanTween.cancel (backLay.gameObject);
				LeanTween.alpha (backLay, 0f, 0.5f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (() => {
					backLay.gameObject.SetActive (false);
				});

			}
		}

	}


        

public void setTargetObjective(string levelObj){

objectiveText.text=levelObj;

}

/// <summary>
/// In a level, it plays the click and the close tweens, and resets both booster ticks only after
/// the backdrop fade completes. Outside a level it only removes the blur and leaves canDisableBlur
/// unchanged.
/// </summary>
public void closeLevelObjectiveForBooster(){
	if(showingBoosterIntro){
		return;
	}
	if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
		AudioManager.PlayUIClick1 ();
		LeanTween.moveLocal (levelStartModal, inActivePosition, 0.5f).setEase (LeanTweenType.easeInBack).setOnComplete (() => {

			levelStartModal.gameObject.SetActive (false);


		});
		LeanTween.cancel (levelLeaderboard);
		LeanTween.moveLocal(levelLeaderboard, LBInactivePos, 0.5f).setEase(LeanTweenType.easeInBack);
		
		LeanTween.cancel (backLay.gameObject);
		LeanTween.alpha (backLay, 0f, 0.5f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (() => {
			
			
			
			backLay.gameObject.SetActive (false);
			
			bombBooster.GetComponent<Booster> ().resetTick ();
			stripeBooster.GetComponent<Booster> ().resetTick ();
			
			
		});

		
	} else {
		MenuManager.getInstance().disbleBlur();
	}
}

/// <summary>
/// In each of the three slots, shows the invite placeholder and hides the player entry.
/// </summary>
public void clearLeaderboard(){
	leaderboardInviteObj1.gameObject.SetActive(true);
	leaderboardPlayerObj1.gameObject.SetActive(false);

	leaderboardInviteObj2.gameObject.SetActive(true);
	leaderboardPlayerObj2.gameObject.SetActive(false);

	leaderboardInviteObj3.gameObject.SetActive(true);
	leaderboardPlayerObj3.gameObject.SetActive(false);
}

/// <summary>
/// The animation and booster block runs only when no level start is pending. The analytics log, the
/// retry map animation and the blur handling run whenever the booster intro is not showing.
/// </summary>
public void CloseLevelObjective(){
	if(showingBoosterIntro){
		return;
	}
	if((levelStarted==false)){
		// The click sound plays only when the stored MuteSFXSetting is 0.
		if(PlayerPrefs.GetInt("MuteSFXSetting") == 0)
			AudioManager.PlayUIClick1 ();

	// A selected booster adds one back to its stored count, so a BombBooster count of 2 becomes 3.
	// Clearing selected stops a second close from adding it again.
	if (bombBooster.GetComponent<Booster> ().selected) {
		//	booster counter change the player prefs
		PlayerPrefs.SetInt ("BombBooster", PlayerPrefs.GetInt ("BombBooster") + 1);
		bombBooster.GetComponent<Booster> ().selected = false;
	}
	if (stripeBooster.GetComponent<Booster> ().selected) {
		//	booster counter change the player prefs
		PlayerPrefs.SetInt ("HStripeBooster", PlayerPrefs.GetInt ("HStripeBooster") + 1);
		stripeBooster.GetComponent<Booster> ().selected = false;
	}


		// Booster ticks are reset only once the modal has finished sliding out, so they stay
		// visible during the animation.
		LeanTween.moveLocal (levelStartModal, inActivePosition, 0.5f).setEase (LeanTweenType.easeInBack).setOnComplete (() => {

			bombBooster.GetComponent<Booster> ().resetTick ();
			stripeBooster.GetComponent<Booster> ().resetTick ();
			levelStartModal.gameObject.SetActive (false);

		});
		ZipsackMenu.getInstance().modalToMap ();
		ZipsackMenu.instance.animateHideBEDNotifier ();
		LeanTween.cancel (levelLeaderboard);

		LeanTween.moveLocal(levelLeaderboard, LBInactivePos, 0.5f).setEase(LeanTweenType.easeInBack);
		
		LeanTween.cancel (backLay.gameObject);
		LeanTween.alpha (backLay, 0f, 0.5f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (() => {
			backLay.gameObject.SetActive (false);

		});
		MenuManager.getInstance ().playAnims (true);
		}
	StartScript.FTUE_LOG (Plugin.LEVEL_POP_UP_CLOSE);
	// After a retry view, the map animation replays with the current level as both its start and
	// end.
	if (PlayerPrefs.GetInt ("ViewingRetry") == 1) {
		newlevelmapScript.getInstace ().inGameMapAnim (LevelData.levelNo, LevelData.levelNo, false, false, 0);
	}
	PlayerPrefs.SetInt ("ViewingRetry", 0);
	// canDisableBlur acts as a one-shot skip: when it is false, this close leaves the blur and
	// menu state alone and only re-arms the flag for the next close.
	if (MenuManager.canDisableBlur) {
		MenuManager.getInstance().disbleBlur ();		
		StartScript.getInstance().setMenuState(StartScript.menuStates.map);

	}

	else
		MenuManager.canDisableBlur = true;

}


}
