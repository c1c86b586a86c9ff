/*
 * Drives a settings and pause panel that one script serves on the main menu, the level map and
 * in-game, with `settingsType` choosing which branch each handler runs. `Start` restores the saved
 * music and sound flags into `AudioManager`, matches the Play Games indicators and buttons to the
 * sign-in state, and sets up hints in game. `SettingsButton` opens or closes the modal and flips
 * `isOn`, but first checks shared static flags from `GameManager`, `InputManager` and
 * `StartScript` and returns early while another overlay or animation is running. Audio choices are
 * written back to PlayerPrefs when the app resumes, and `StartScript` sign-in events recolour the
 * Play Games controls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Settings : MonoBehaviour {

	public Button googleAchBtn;
	public Button googleLBBtn;
	public GameObject GPGrey;
	public GameObject GPGreen;

	public GameObject GPAchGrey;
	public GameObject GPAchGreen;
	public GameObject GPLBGrey;
	public GameObject GPLBGreen;

	public LanguageSystem langSysObj;

	/// <summary>
	/// Picks the branch that `SettingsButton`, `BackButton` and `OnApplicationPause` take.
	/// </summary>
	public enum Type {
		Menu,
		LevelMap,
		Game
	}

	[HideInInspector]
	public static bool MovesLeft= false;

	public Image hintCancelImg;
	public Image hintOnImg;
	public RectTransform SettingsBGPanel;
	/// <summary>
	/// True while the modal is open; each `SettingsButton` branch flips it at its end, and
	/// `BackButton` on the level map flips it directly.
	/// </summary>
	public bool isOn;
	public RectTransform ButtonPanel;
	public RectTransform settingsButton;
	public ModalBack modalBack;
	public GameObject settingsModal;
	public GameObject gameSettingsModal;
	public MenuManager menu;
	public Type settingsType;
	public GameObject musicToggle;
	public GameObject sfxToggle;
	public GameObject fbToggle;
	public GameObject fbGrey;
	public GameObject langLayout;
	public Image settingsFlag;
	public Sprite[] flags;

    /// <summary>
    /// Raised when the level-map modal opens or closes and cleared 0.75 s later, so repeated taps
    /// in menu state are ignored until the 0.5 s scale tween has ended.
    /// </summary>
    bool isAnimatingSettings;

	public RectTransform modalBackWindow;
	public RectTransform backLay;

	// Use this for initialization
	public void Start () {
        // Zero means on and any other value means off. The SFX key is read only if the music key
        // exists, and a missing SFX key reads as 0, so sound effects count as on.
        if (PlayerPrefs.HasKey("MuteMusicSetting"))
        {
            if(PlayerPrefs.GetInt("MuteMusicSetting") == 0)
            {
                AudioManager.musicIsOn = true;
            } else
            {
                AudioManager.musicIsOn = false;
            }
            if(PlayerPrefs.GetInt("MuteSFXSetting") == 0)
            {
                AudioManager.sfxIsOn = true;
            }
            else
            {
                AudioManager.sfxIsOn = false;
            }
        }
		// Each toggle object is shown when its channel is off.
		musicToggle.SetActive(!AudioManager.musicIsOn);
		sfxToggle.SetActive(!AudioManager.sfxIsOn); 
		// The null checks let a scene leave out some of these indicators or buttons.
		if(Prime31.PlayGameServices.isSignedIn()){
			if (GPGreen != null)
				GPGreen.SetActive (true);
			if (GPAchGreen != null)
				GPAchGreen.SetActive (true);
			if (GPLBGreen != null)
				GPLBGreen.SetActive (true);
			if (GPGrey != null)
				GPGrey.SetActive (false);
			if (GPAchGrey != null)
				GPAchGrey.SetActive (false);
			if (GPLBGrey != null)
				GPLBGrey.SetActive (false);
			if (googleLBBtn != null)
				googleLBBtn.interactable = true;
			if (googleAchBtn != null)
				googleAchBtn.interactable = true;
		} else {
			if (GPGreen != null)
				GPGreen.SetActive (false);
			if (GPGrey != null)
				GPGrey.SetActive (true);
			if (GPAchGrey != null)
				GPAchGrey.SetActive (true);
			if (GPLBGrey != null)
				GPLBGrey.SetActive (true);
			if (GPAchGreen != null)
				GPAchGreen.SetActive (false);
			if (GPLBGreen != null)
				GPLBGreen.SetActive (false);
			if (googleLBBtn != null)
				googleLBBtn.interactable = false;
			if (googleAchBtn != null)
				googleAchBtn.interactable = false;
		}

		// Any stored "FB_ID" counts as connected and hides the grey overlay.
		if (PlayerPrefs.HasKey ("FB_ID")) {
			fbGrey.SetActive(false);
		} else {
			fbGrey.SetActive(true);
		}
			
		if(settingsType==Type.Game)
		{
			initHints();
		}
	}
		
	public void setDefaultFlag(int lang){
		langSysObj.setLangName (lang);
		updateLang ();
	}

	/// <summary>
	/// Unlike `setDefaultFlag`, this also passes the choice to `StartScript.changeLanguage` before
	/// updating the label and checkmarks.
	/// </summary>
	public void handleChangeLang(int lang){
		StartScript.changeLanguage(lang);
		langSysObj.setLangName (lang);
		updateLang ();
	}
	public  void updateLang(){
		// The child at the index stored in "LANGLOADED" gets its "checkMark" scaled to one and all
		// others to zero, so child order must match language indices; for example, a stored 2
		// marks the third child, and a missing key marks the first.
		for(int i=0; i<langLayout.transform.childCount; i++){	
			if(i==PlayerPrefs.GetInt("LANGLOADED")){
				langLayout.transform.GetChild (i).transform.Find ("checkMark").gameObject.transform.localScale= Vector3.one;
			}else{
				langLayout.transform.GetChild (i).transform.Find ("checkMark").gameObject.transform.localScale = Vector3.zero;
			}
		}
	}

	public void SettingsButton()
	{
		// The three guards are checked in order: a level-map modal still animating, moves-left
		// mode in game, and a moment when input cannot pause.
		if((StartScript.getInstance().curGameState== StartScript.gameStates.menuState) && settingsType==Type.LevelMap && isAnimatingSettings)
		{
			return;
		}
		if(StartScript.getInstance().curGameState== StartScript.gameStates.inGameState && MovesLeft)
		{
			return;
		}
		if(StartScript.getInstance().curGameState== StartScript.gameStates.inGameState && !InputManager.canPause)
		{
			return;
		}
		// Clears in-game flags that may be left over from a level, so they cannot block the
		// Game-type check below.
		if(StartScript.getInstance().curGameState== StartScript.gameStates.menuState)
		{
			GameManager.targetCleared= false;
			InputManager.showingTutorial= false;
			GameManager.showingLevelEnd = false;
		}
		if(settingsType==Type.Game)
		{
			// Any objective, level-end, blast, tutorial or voice-over playback in progress blocks
			// opening or closing.
			if(GameManager.showingObjective || GameManager.showingLevelEnd || GameManager.blasting || InputManager.showingTutorial || GameManager.getInstance().vo.isPlaying || GameManager.targetCleared || GameManager.showingLevelEnd)
				return;
		}
		if(isOn == false)
		{
			AudioManager.PlaySettingsUp();
			if(settingsType == Type.LevelMap)
			{
				isAnimatingSettings = true;
				MenuManager.getInstance().deselectSocial();
				// Zipsack
				ZipsackMenu.getInstance().zipsack_MapToLifeRefillModal();
				// Zipsack end
				updateLang ();
				setDefaultFlag(StartScript.curLang);
				settingsModal.SetActive(true);

				// The background fades to half alpha over 0.3 s, while every child not tagged
				// "DontScale" grows from zero to full size over 0.5 s.
				LeanTween.alpha(SettingsBGPanel, 0.5f, 0.3f);

				foreach(Transform child in settingsModal.gameObject.GetComponentsInChildren<Transform>()) {
					if(!child.CompareTag("DontScale"))
					{
						MenuManager.scaleElement(child.gameObject,new Vector3(0,0,0),new Vector3(1,1,1),0.5f,0f);
					}
				}
				StartScript.getInstance().setMenuState(StartScript.menuStates.pause);

				MenuManager.getInstance().enableBlur();
				LeanTween.delayedCall(0.75f, ()=>{
					isAnimatingSettings = false;
				});
			} else if(settingsType == Type.Game)
			{
				// Shooting, rotating and switching stay disabled until the close branch turns them
				// back on.
				ZipsackInGame.gamePaused = true;
				GameManager.buttonClicked= true;
				InputManager.canShoot= false;
				InputManager.canRotateLeft= false;
				InputManager.canRotateRight= false;
				InputManager.canSwitch= false;


				// Stops the close branch's pending 0.5 s tween, whose completion deactivates this
				// modal; without it, a quick reopen would be hidden by the earlier close.
				LeanTween.cancel(gameSettingsModal);
				gameSettingsModal.SetActive(true);
				LeanTween.alpha(SettingsBGPanel, 0.5f, 0.3f);

				foreach(Transform child in gameSettingsModal.gameObject.GetComponentsInChildren<Transform>()) {
					if(!child.CompareTag("DontScale"))
					{
						MenuManager.scaleElement(child.gameObject,new Vector3(0,0,0),new Vector3(1,1,1),0.5f,0f);
					}
				}
				StartScript.getInstance().setInGameState(StartScript.inGameStates.pause);
                InputManager.getInstance().playPauseAnim(false);
			}
			isOn = true;
		}
		else
		{
			AudioManager.PlaySettingsDown();
			if(settingsType == Type.LevelMap)
			{
                isAnimatingSettings = true;
				LeanTween.alpha (SettingsBGPanel, 0.0f, 0.1f);
				foreach(Transform child in settingsModal.gameObject.GetComponentsInChildren<Transform>()) {
					if(!child.CompareTag("DontScale"))
					{
						MenuManager.scaleElement(child.gameObject,new Vector3(1,1,1),new Vector3(0,0,0),0.5f,0f);
					}
				}

				// The modal is deactivated only after the 0.5 s scale-down has finished.
				LeanTween.delayedCall(0.5f, ()=>{
					settingsModal.SetActive(false);
                    
				});
				ZipsackMenu.getInstance().modalToMap();
				MenuManager.getInstance().disbleBlur();	

				LeanTween.delayedCall(0.75f, ()=>{
					isAnimatingSettings = false;
				});
			}
			else if(settingsType==Type.Game)
			{
                ZipsackInGame.gamePaused = false;
                InputManager.canShoot = true;
                InputManager.canRotateLeft = true;
                InputManager.canRotateRight = true;
                InputManager.canSwitch = true;
                LeanTween.alpha (SettingsBGPanel, 0.0f, 0.1f);

				foreach(Transform child in gameSettingsModal.gameObject.GetComponentsInChildren<Transform>()) {
					if(!child.CompareTag("DontScale"))
					{
						MenuManager.scaleElement(child.gameObject,new Vector3(1,1,1),new Vector3(0,0,0),0.5f,0f);
					}
				}
                // The empty update makes this tween a 0.5 s timer bound to `gameSettingsModal`, so
                // the `LeanTween.cancel` on open can stop it.
                LeanTween.value(gameSettingsModal, 0, 0.5f, 0.5f).setOnUpdate((float newVal) => {

                }).setOnComplete(() => {
                    gameSettingsModal.SetActive(false);
                });

				StartScript.getInstance().setInGameState(StartScript.inGameStates.gamePlay);
                InputManager.getInstance().playPauseAnim(true);
            }
			isOn = false;
		}
	}
    
	/// <summary>
	/// Toggles through `AudioManager`, then redraws the overlay from the new flag.
	/// </summary>
	public void MusicToggle()
	{	
		if(MovesLeft) {
			return;
		}
		Debug.Log ("Music Toggle :" + !AudioManager.musicIsOn);
		GameManager.buttonClicked= true;		
		AudioManager.ToggleAllMusic();	
		AudioManager.PlayUIClick1 ();
		musicToggle.SetActive(!AudioManager.musicIsOn);
	}

	public void SFXToggle()
	{
		if(MovesLeft) {
			return;
		}
		Debug.Log ("SFX Toggle :" + !AudioManager.sfxIsOn);
		GameManager.buttonClicked= true;
		AudioManager.ToggleAllSFX();
		AudioManager.PlayUIClick1 ();
		sfxToggle.SetActive(!AudioManager.sfxIsOn);
	}
	public void Info()
	{
		// Plays the click, then opens an external web page.
		AudioManager.PlayUIClick1 ();
		Application.OpenURL ("http://www.studio.example");
	}

	public void facebookToggle(){

	}

	/// <summary>
	/// Signing out stores "DontAutoAuth" = 1 and greys the controls at once. Signing in stores 0
	/// and only starts authentication; the green state arrives later through the `OnGPSuccess`
	/// handler.
	/// </summary>
	public void playGameToggle(){

		if(Prime31.PlayGameServices.isSignedIn())
		{
			Prime31.PlayGameServices.signOut();
			PlayerPrefs.SetInt("DontAutoAuth",1);
			changeToGrey();
		}else{
			PlayerPrefs.SetInt("DontAutoAuth",0);
			Prime31.PlayGameServices.authenticate();
		}

	}

	/// <summary>
	/// Unlike `Start`, this has no null checks, so both objects must be assigned.
	/// </summary>
	public void changeGPToActive(bool _status){
		GPGrey.SetActive (!_status);
		GPGreen.SetActive (_status);
	}
	public void homeButton() {
		if(MovesLeft) {
			return;
		}

		// With no shot fired and no timed level, the player leaves at once. Otherwise
		// `SettingsButton` closes the pause modal (while `isOn` is true), a confirmation window
		// opens, and the state becomes `pauseExit`.
		if(!InputManager.hasShooted && !LevelData.isTimeLevel){
			LeanTween.cancelAll(true);
			ZipsackInGame.gamePaused = false;
			ZipsackInGame.getInstance().goBackToActive();
			GameManager.buttonClicked= true;
			AudioManager.PlayUIClick1 ();  
			GameManager.getInstance().destroyGridAtGameOver();
			modalBackWindow.gameObject.transform.localScale= Vector3.zero;
			// The window is hidden by scaling it to zero and slides to y = -400 over 0.2 s. When
			// that finishes, the level number is saved before `resetLevelData` and used to reread
			// the same level, and the map animation starts 1.5 s later.
			LeanTween.moveLocal(modalBackWindow.gameObject, new Vector3(0,-400,0), 0.2f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(()=>{
				int tempLevelNo = LevelData.levelNo;
				LevelData.resetLevelData ();
				LevelData.readLevel (tempLevelNo);
				modalBackWindow.gameObject.SetActive(false);
				backLay.gameObject.SetActive(false);
				LeanTween.alpha(backLay, 0, 0.1f);
				EffectManager.UnloadGameEffects();
				AudioManager.StopInGameBGMusic ();	
				LeanTween.delayedCall(1.5f, ()=>{
					newlevelmapScript.getInstace().inGameMapAnim(LevelData.levelNo, LevelData.levelNo, false, false, 0);
					InputManager.getInstance ().disbleBlur();
				});
				ZipsackInGame.getInstance().hideMe();
				foreach(Transform child in gameSettingsModal.gameObject.GetComponentsInChildren<Transform>()) {
					if(!child.CompareTag("DontScale"))
					{
						MenuManager.scaleElement(child.gameObject,new Vector3(1,1,1),new Vector3(0,0,0),0.5f,0f);
					}
				}
				LeanTween.delayedCall(0.5f,()=>{
					gameSettingsModal.SetActive(false);
				});
				Plugin.logEvent("PAUSE_EXIT_LEVEL_"+LevelData.levelNo);
			});
		}
		else{
			modalBack.updateModalBackWindow();
			SettingsButton();
			modalBack.showModalBackWindow();
			StartScript.getInstance().setInGameState(StartScript.inGameStates.pauseExit);
		}
	}

	public void BackButton()
	{
		if(settingsType == Type.Menu)
		{
			// On the main menu, the button panel shrinks with an ease-in-back curve and is
			// deactivated when the tween ends.
			LeanTween.scale(ButtonPanel.gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(()=>{
				ButtonPanel.gameObject.SetActive(false);
				ZipsackMenu.getInstance().modalToMap();
			});
		}
		else if(settingsType == Type.LevelMap)
		{
			// Closes without calling `SettingsButton`, so `isOn` is flipped here; `modalToMap`
			// runs both at once and again when the 0.5 s scale ends.
			isOn = !isOn;
			menu.vignetteOverlay.color= menu.vignetteColorA;
			LeanTween.scale(settingsModal, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(()=>{
                settingsModal.SetActive(false);
				ZipsackMenu.getInstance().modalToMap();
				});
			ZipsackMenu.getInstance().modalToMap();
			MenuManager.getInstance().disbleBlur();

			StartScript.getInstance ().setMenuState (StartScript.menuStates.map);
			AudioManager.PlayUIClick1 ();
		}
		else if(settingsType == Type.Game)
		{
			// `isOn` is true while the pause modal is open, so this call takes the close branch.
			SettingsButton();
			GameManager.buttonClicked= true;
		}
	}

	/// <summary>
	/// When set, the next `OnApplicationPause` call only clears it and returns, so one pause or
	/// resume pair is ignored.
	/// </summary>
	static public bool watchedAD = false;

    /// <summary>
    /// Level-map instances ignore pause events. On pause, the audio flags are reloaded from
    /// PlayerPrefs and the pause modal opens only during plain gameplay. Once open, the state is
    /// `pause`, so a second pause does not close it again.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
		if(settingsType == Type.LevelMap) {
			return;
		}

		if(watchedAD)
		{
			watchedAD = false;
			return;
		}

        if (paused)
        {
            if (PlayerPrefs.HasKey("MuteMusicSetting"))
            {
                if (PlayerPrefs.GetInt("MuteMusicSetting") == 0)
                {
                    AudioManager.musicIsOn = true;
                }
                else
                {
                    AudioManager.musicIsOn = false;
                }
                if (PlayerPrefs.GetInt("MuteSFXSetting") == 0)
                {
                    AudioManager.sfxIsOn = true;
                }
                else
                {
                    AudioManager.sfxIsOn = false;
                }
            }

            if (!InputManager.showingTutorial && !GameManager.targetCleared && !GameManager.showingLevelEnd && !GameManager.blasting && StartScript.getInstance().curInGameState == StartScript.inGameStates.gamePlay && !TutorialCanvas.getInstance().isAnyOfTutorialActive())
            {
				SettingsButton ();
            }
        }
        else
        {
            // Writes 0 for on and 1 for off, the same encoding `Start` reads.
            if (AudioManager.musicIsOn)
            {
                PlayerPrefs.SetInt("MuteMusicSetting", 0);
            }
            else
            {
                PlayerPrefs.SetInt("MuteMusicSetting", 1);
            }
            if (AudioManager.sfxIsOn)
            {
                PlayerPrefs.SetInt("MuteSFXSetting", 0);
            }
            else
            {
                PlayerPrefs.SetInt("MuteSFXSetting", 1);
            }
        }
    }

	/// <summary>
	/// Flips `GameManager.isHintOn`, swaps the two icons, and stores "HintsOff" as 1 (off) or 0
	/// (on). Every toggle also sets "autoHintsSwitchedOff" to 1.
	/// </summary>
	public void handleHintToggle ()
	{
		if (GameManager.isHintOn) {
			GameManager.isHintOn = false;
			hintCancelImg.gameObject.SetActive (true);
			hintOnImg.gameObject.SetActive (false);
			PlayerPrefs.SetInt ("HintsOff", 1);
		} else {
			GameManager.isHintOn = true;
			hintCancelImg.gameObject.SetActive (false);
			hintOnImg.gameObject.SetActive (true);
			PlayerPrefs.SetInt ("HintsOff", 0);
		}
		AudioManager.PlayUIClick1 ();
		PlayerPrefs.SetInt ("autoHintsSwitchedOff", 1);
	}

	public void initHints(){
		// A missing "HintsOff" reads as 0, so hints start on.
		if(PlayerPrefs.GetInt("HintsOff")==1){
			GameManager.isHintOn=false;
			hintCancelImg.gameObject.SetActive(true);
			hintOnImg.gameObject.SetActive(false);    
		}else{
			GameManager.isHintOn=true;
			hintCancelImg.gameObject.SetActive(false);
			hintOnImg.gameObject.SetActive(true);    
		}

	}


	//GoogleAchievement and LeaderBoard
	#region google

	void changeToGreen(){
		// Acts only in menu state, so sign-in events that arrive during a level leave the controls
		// as they are.
		if(StartScript.getInstance().curGameState==StartScript.gameStates.menuState){	
			GPGreen.gameObject.SetActive (true);
			GPGrey.gameObject.SetActive (false);
			GPAchGreen.SetActive(true);
			GPAchGrey.SetActive(false);
			GPLBGreen.SetActive(true);
			GPLBGrey.SetActive(false);
			googleLBBtn.interactable=true;
			googleAchBtn.interactable=true;
		}
	}

	void changeToGrey(){
		if(StartScript.getInstance().curGameState==StartScript.gameStates.menuState){	
			GPGreen.gameObject.SetActive (false);
			GPGrey.gameObject.SetActive (true);
			GPAchGreen.SetActive(false);
			GPAchGrey.SetActive(true);
			GPLBGreen.SetActive(false);
			GPLBGrey.SetActive(true);
			googleLBBtn.interactable=false;
			googleAchBtn.interactable=false;
		}
	}

	/// <summary>
	/// Subscribing on enable and unsubscribing on disable keeps the static `StartScript` events
	/// from calling an inactive instance.
	/// </summary>
	void OnEnable()
	{
		StartScript.OnGPSuccess += changeToGreen;
		StartScript.OnGPFailure += changeToGrey;
	}

	void OnDisable()
	{
		StartScript.OnGPSuccess -= changeToGreen;
		StartScript.OnGPFailure -= changeToGrey;
	}
	#endregion
}
