/*
 * Turns touch, keyboard and gamepad input into play on a wheel of cube columns (gameMode 0) or a
 * sliding strip of columns (gameMode 1). Dragging rotates, a tap fires the shooter cube into the
 * column on top, a tap just right of the shooter switches shooters, and a two-finger pinch zooms.
 * Start must run first: it sets the static instance and gameManager used by the static rotate,
 * shoot and hint methods, and reads booster locks and tutorial progress from PlayerPrefs.
 * Tutorials steer play by toggling the static flags canShoot, canRotateLeft, canRotateRight and
 * canSwitch. They advance on presses in checkTutorialInput and on shots in shootCube.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Speed of the automatic spin in degrees per second. Update adds 0.005 to it each frame and
	/// holds it at 50 once it passes that, so on a level that spins by itself the wheel slowly
	/// speeds up.
	/// </summary>
	private float autoSpinSpeed = 10.0f;
	/// <summary>
	/// Sign of the automatic spin, 1 or -1. Every accepted shot flips it, so the spin reverses
	/// after each shot. It is static and Start does not reset it, so it keeps its last value from
	/// one level to the next.
	/// </summary>
	private static int autoSpinDirection = 1;


	public joystickButtonScript[] alteVikGetLivesArr;
	public joystickButtonScript[] alteVikKeepPlayingArr;
	public joystickButtonScript[] alteVikBombInAppArr;
	public joystickButtonScript[] alteVikStripeInAppArr;
	public joystickButtonScript[] alteVikPickInAppArr;
	public joystickButtonScript[] alteVikColorSwapInAppArr;
	public joystickButtonScript[] alteVikMagicBallInAppArr;
	public joystickButtonScript[] alteVikShufflerInAppArr;
	public joystickButtonScript[] alteVikBoosterUseArr;
	public joystickButtonScript[] alteVikAdd3MovesArr;
	public joystickButtonScript[] alteVikWinArr;
	public joystickButtonScript[] alteVikLevelObjectiveArr;
	public joystickButtonScript[] alteVikRetryArr;
	public joystickButtonScript[] alteVikPowerUpMenuArr;
	public joystickButtonScript[] alteVikPauseMenuArr;
	/// <summary>
	/// Camera whose BlurOptimized effect enableBlur and disbleBlur switch on and off; the camera
	/// must carry that component or those calls throw.
	/// </summary>
	public Camera gridCamObj;

	/// <summary>
	/// GameManager found by name in Start. It is static so that the static rotate, shoot and hint
	/// methods can reach it, which means those methods throw on their first dereference if they are
	/// called before Start.
	/// </summary>
	static GameManager gameManager;
	
	/// <summary>
	/// Permission flags for the four player actions. Start sets all of them true, then clears them
	/// on tutorial levels whose tutorial is unfinished. Tutorial steps reopen them one at a time,
	/// and the rotate and shoot methods refuse to act while the matching flag is false.
	/// </summary>
	public static bool canShoot = true;
	public static bool canRotateLeft = true;
	public static bool canRotateRight = true;
	public static bool canSwitch = true;

	/// <summary>
	/// Set when a press begins in the switch zone right of the shooter and cleared when that press
	/// ends. shootCube returns at once while it is set, so a switch tap never also fires a shot.
	/// </summary>
	public static bool switchAvoidShoot;

	/// <summary>
	/// Animators played by state name from playEntryAnim, playPauseAnim, exitForJT and
	/// playExitAnim; each state name used there must exist in the matching controller.
	/// </summary>
	public Animator buttonCan;
	public Animator canHudAnimator;
	public Animator hudAnimator;
	public Animator zoomAnimator;
	public Animator settingAnimator;



	
	/// <summary>
	/// True from the start of a wheel rotation until its tween completion callback runs. Rotate
	/// calls, shots and a release's tap handling all back off while it is set, so rotations happen
	/// one column at a time.
	/// </summary>
	static bool rotationInProgress;
	/// <summary>
	/// True from an accepted shot until the flying cube's tween finishes, or until an aborted path
	/// resets it. A further shot attempt meanwhile only plays a click sound.
	/// </summary>
	static bool shootInProgress;
	/// <summary>
	/// Press lifecycle flags. clickStart marks a press in progress. Once clickEnd is set, the rest
	/// of that press is cancelled, so it neither drags the wheel nor shoots on release. Tutorial
	/// steps and presses near the screen edges set clickEnd at press time to consume the touch.
	/// </summary>
	static bool clickStart;
	static bool clickEnd;
	

	/// <summary>
	/// World-space anchor of a gameMode 0 drag. It is replaced by the current point on every Moved
	/// frame unless the press began in the shoot zone, so distances and angles are measured from
	/// one frame to the next.
	/// </summary>
	Vector3 startPosition;
	Vector3 currentPosition;
	/// <summary>
	/// Screen-space anchor for gameMode 1 drag steps. It moves to the finger after every step, so
	/// one long drag yields several one-column steps.
	/// </summary>
	Vector3 startTouchPos;
	/// <summary>
	/// Press and release times. A release counts as a tap only when the press lasted between 0.01
	/// and 2 seconds.
	/// </summary>
	float startTime;
	float endTime;
	/// <summary>
	/// isSwipe suppresses the tap action on release. swipedLeft keeps the last drag direction and
	/// decides which way a release flick turns the wheel.
	/// </summary>
	bool isSwipe;
	bool swipedLeft;
	/// <summary>
	/// Fraction of screen size a gameMode 1 drag must cover for one step. It is 0.03 for the first
	/// step of a press and 0.02 afterwards, and is reset at release.
	/// </summary>
	float rotationFactor;

	/// <summary>
	/// Column and row of the latest shot. The delayed effect callbacks read them, and so does the
	/// cleanup of overflow rows after the shot lands.
	/// </summary>
	public static int shootedColumn;
	public static int shootedJIndex;

	/// <summary>
	/// Game clock in seconds, plus its value at the last shot. The clock advances only outside the
	/// objective, level-end and blasting phases, and the gap between the two drives hint checks and
	/// the sleep animation.
	/// </summary>
	public static float LastShootTime;
	public static float TotalGameTime;

	/// <summary>
	/// Per-column lists filled by GenerateSwipePath. Entry [i, k] holds the cell of the k-th
	/// non-blocker cube in column i, and -1 after the last one.
	/// </summary>
	public static int[,] swipePathIndexI;
	public static int[,] swipePathIndexJ;

	/// <summary>
	/// Recomputed every frame in Update; true while the current level's tutorial still has steps
	/// left to show.
	/// </summary>
	public static bool showingTutorial;
	
	
	float currentDistance;
	/// <summary>
	/// Column on top when the press began. A release flicks one column only if the drag has not
	/// already carried another column to the top.
	/// </summary>
	int startColumnOnTop;
	
	/// <summary>
	/// Unsigned angles in degrees from Vector3.Angle, measured between angleMeasuringVector and the
	/// anchor point and the current touch point.
	/// </summary>
	float startAngle;
	float currentAngle;
	
	/// <summary>
	/// Reference direction straight up the y axis, set in Start. Touch angles are measured against
	/// it, seen from the world origin.
	/// </summary>
	Vector3 angleMeasuringVector;
	
	/// <summary>
	/// allowedHoldTime is the number of seconds the finger stayed within 0.15 world units of the
	/// previous frame's point; a release flick needs it under 0.2. changeInAngle is the sum of
	/// absolute angle changes over the press; a press under 0.3 s that stays under 1.5 counts as a
	/// tap.
	/// </summary>
	float allowedHoldTime;
	float changeInAngle;
	float holdTime;
	
	/// <summary>
	/// Set when the press began inside the shoot zone around the shooter. Such a press never drags
	/// the wheel and is cleared at release.
	/// </summary>
	bool touchInCenter;
	
	/// <summary>
	/// Gamepad source polled near the end of every Update.
	/// </summary>
	public PadController gamePadController;

	/// <summary>
	/// Set in Start only on the KING_PIN_BOSS_LEVEL. The wheel then spins by itself and drags stop
	/// rotating it.
	/// </summary>
	bool autoSpinOn;

	/// <summary>
	/// Blocks tutorial steps from advancing while a tutorial transition is still playing. Most
	/// steps set it, and delayed calls clear it once the next step is visible.
	/// </summary>
	public static bool waitingForTutorial;


	/// <summary>
	/// Set in Start; getInstance returns null until then.
	/// </summary>
	private static InputManager instance;
	public static InputManager getInstance()
	{
		return instance;
	}

	/// <summary>
	/// Tutorial icons that fly to their HUD slots when a booster is unlocked. They are hidden and
	/// restored together with the HUD booster animations.
	/// </summary>
	public static UITransformHandler colorSwapIconForTutorial;
	public static UITransformHandler magicBoosterIconForTutorial;
	public static UITransformHandler pickIconForTutorial;
	public static UITransformHandler shuffleIconForTutorial;


	/// <summary>
	/// HUD booster buttons, with their icons and counters below. Start looks all of them up from
	/// the scene.
	/// </summary>
	[HideInInspector]
	public GameObject colorSwapInHUD;

	[HideInInspector]
	public GameObject magicBoosterInHUD;

	[HideInInspector]
	public GameObject pickBoosterInHUD;

	[HideInInspector]
	public GameObject shuffleBoosterInHUD;


	[HideInInspector]
	public GameObject colorSwapIconInHUD;

	[HideInInspector]
	public GameObject magicBoosterIconInHUD;

	[HideInInspector]
	public GameObject pickBoosterIconInHUD;

	[HideInInspector]
	public GameObject shuffleBoosterIconInHUD;


	[HideInInspector]
	public Text colorSwapBoosterNos;

	[HideInInspector]
	public Text magicBoosterNos;

	[HideInInspector]
	public Text pickBoosterNos;

	[HideInInspector]
	public Text shuffleBoosterNos;


	/// <summary>
	/// True while the matching booster is locked. Start reads them from PlayerPrefs, and the unlock
	/// methods clear them once their delay has passed.
	/// </summary>
	public static bool lockColorSwap;
	public static bool lockMagicBooster;
	public static bool lockPickBooster;
	public static bool lockShuffleBooster;

	/// <summary>
	/// Set by every accepted shot; Start resets only hasShooted.
	/// </summary>
	public static bool hasShooted;
	public static bool hasShootedForBED;

	public static bool canPause;

	bool isAnimatingPause;

	/// <summary>
	/// Active state of each tutorial booster icon, saved when the HUD animations are hidden and
	/// restored when they are shown again.
	/// </summary>
	bool prevIconTutPickStatus;
	bool prevIconTutShufflerStatus;
	bool prevIconTutCSStatus;
	bool prevIconTutMBStatus;

	/// <summary>
	/// Set when a press switches shooters. The switch then happens only once per press, and the
	/// release neither flicks the wheel nor shoots.
	/// </summary>
	bool shootersSwitched;

	/// <summary>
	/// Tutorial progress flags. Start loads them from PlayerPrefs and checkTutorialInput sets them
	/// when a tutorial finishes. tutorial4EndDone and tutorial7EndDone mirror the
	/// introBombBoosterOnLoad and introStripeBoosterOnLoad prefs.
	/// </summary>
	public static bool tutorial1Done;
	public static bool tutorial2Done;
	public static bool tutorial4Done;
	public static bool tutorial7Done;
	public static bool tutorial10Done;
	public static bool tutorial11Done;
	public static bool tutorial12Done;
	public static bool tutorial13Done;
	public static bool tutorial4EndDone;
	public static bool tutorial7EndDone;

	/// <summary>
	/// Screen point of the press, advanced by the small-swipe fallback in gameMode 0 so that later
	/// fallback steps measure from there.
	/// </summary>
	Vector3 firstPos;
	bool hasFirstPos;
	Vector3 swapStartMousePos;

	public static bool waitingForTouch;

	/// <summary>
	/// Booster popup. On a tap it either hides its change button or, once boosterLeftScreen is set,
	/// lets the tap aim the pick booster.
	/// </summary>
	public ModalBooster modalBoosterWindow;
	public LevelEndVictory levelEndVictoryCanvas;

	/// <summary>
	/// Materials swapped onto the first child sprite of each SingleCube(Clone) in the column that
	/// wraps around during a gameMode 1 slide. The in-stencil material is used during the slide,
	/// and the mask material is put back once the column has jumped to the other end.
	/// </summary>
	public Material drawInStencilMaterial;
	public Material drawMaskStencilMaterial;

	/// <summary>
	/// Lets the first accepted shot of each level bump the exit-ad and shop session counters. Start
	/// sets it and shootCube clears it.
	/// </summary>
	public static bool canAddToSessions;

	/// <summary>
	/// Resets the not-unlocked cloud on all four HUD boosters. It needs the HUD references that
	/// Start assigns.
	/// </summary>
	public void checkForShowingLockTips()
	{
		Booster[] activeBoosters = new Booster[4] { colorSwapInHUD.GetComponent<Booster>(), magicBoosterInHUD.GetComponent<Booster>(), pickBoosterInHUD.GetComponent<Booster>(), shuffleBoosterInHUD.GetComponent<Booster>() };
		for (int i = 0; i < 4; i++)
		{
			activeBoosters[i].resetNotUnlockedBoosterCloud();
		}
	}


	// Use this for initialization
	void Start()
	{
		// Published for getInstance, because the static shoot, rotate and pick code reaches
		// instance fields and materials through it.
		instance = this;
		Input.simulateMouseWithTouches = false;
		hasShooted = false;

		// Static fields keep their values from one level to the next, so a pending free move and
		// the session flag are reset here for the new level.
		ModalBooster.cannotDeductMove = false;

		canAddToSessions = true;

		// The map setup runs through LeanTween 0.05 s later, after this Start has returned.
		LeanTween.delayedCall(0.05f, () =>
		{
			newlevelmapScript.getInstace().setUpForGameScene();
		});
		// The GameManager is found by the object name _GameManager; Start throws if no such object
		// exists.
		gameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();

		// closeAddMoves and closePowerUp each swallow one shot in shootCube. They are cleared so
		// the new level does not lose its first shot.
		gameManager.monetization.closeAddMoves = false;
		gameManager.monetization.closePowerUp = false;

		 // The booster buttons are found by object name. Each must exist in the scene and carry a
		 // HudElementScript, which supplies the icon and counter references below.
		 colorSwapInHUD = GameObject.Find("CSButtonBooster").gameObject;
		magicBoosterInHUD = GameObject.Find("MagicButtonBooster").gameObject;
		pickBoosterInHUD = GameObject.Find("PickButtonBooster").gameObject;
		shuffleBoosterInHUD = GameObject.Find("ShufflerButtonBooster").gameObject;

		colorSwapIconInHUD = colorSwapInHUD.GetComponent<HudElementScript>().iconHud;
		magicBoosterIconInHUD = magicBoosterInHUD.GetComponent<HudElementScript>().iconHud;
		pickBoosterIconInHUD = pickBoosterInHUD.GetComponent<HudElementScript>().iconHud;
		shuffleBoosterIconInHUD = shuffleBoosterInHUD.GetComponent<HudElementScript>().iconHud;

		colorSwapBoosterNos = colorSwapInHUD.GetComponent<HudElementScript>().counterText;
		magicBoosterNos = magicBoosterInHUD.GetComponent<HudElementScript>().counterText;
		pickBoosterNos = pickBoosterInHUD.GetComponent<HudElementScript>().counterText;
		shuffleBoosterNos = shuffleBoosterInHUD.GetComponent<HudElementScript>().counterText;

		// A lock pref of 0 means locked; GetInt also returns 0 for a missing key, so a fresh
		// install starts locked. A locked booster hides its icon and count and shows the lock
		// image. Any other value unlocks it.
		if (PlayerPrefs.GetInt("lockColorSwap") == 0)
		{
			colorSwapInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
			colorSwapIconInHUD.gameObject.SetActive(false);
			lockColorSwap = true;
			colorSwapBoosterNos.text = " ";
			colorSwapInHUD.GetComponent<HudElementScript>().setLockedImgActive(true);
		}
		else
		{
			colorSwapIconInHUD.gameObject.SetActive(true);
			lockColorSwap = false;
			colorSwapInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
			colorSwapInHUD.GetComponent<HudElementScript>().setLockedImgActive(false);
		}

		if (PlayerPrefs.GetInt("lockMagicBooster") == 0)
		{
			magicBoosterIconInHUD.gameObject.SetActive(false);
			lockMagicBooster = true;
			magicBoosterNos.text = " ";
			magicBoosterInHUD.GetComponent<HudElementScript>().setLockedImgActive(true);
			magicBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
		}
		else
		{
			magicBoosterIconInHUD.gameObject.SetActive(true);
			lockMagicBooster = false;
			magicBoosterInHUD.GetComponent<HudElementScript>().setLockedImgActive(false);
			magicBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
		}

		if (PlayerPrefs.GetInt("lockPickBooster") == 0)
		{
			lockPickBooster = true;
			pickBoosterNos.text = string.Empty;
			pickBoosterIconInHUD.gameObject.SetActive(false);
			pickBoosterInHUD.GetComponent<HudElementScript>().setLockedImgActive(true);
			pickBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
		}
		else
		{
			lockPickBooster = false;
			pickBoosterIconInHUD.gameObject.SetActive(true);
			pickBoosterInHUD.GetComponent<HudElementScript>().setLockedImgActive(false);
			pickBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
		}

		if (PlayerPrefs.GetInt("lockShuffleBooster") == 0)
		{
			lockShuffleBooster = true;
			shuffleBoosterNos.text = " ";
			shuffleBoosterIconInHUD.gameObject.SetActive(false);
			shuffleBoosterInHUD.GetComponent<HudElementScript>().setLockedImgActive(true);
			shuffleBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
		}
		else
		{
			lockShuffleBooster = false;
			shuffleBoosterIconInHUD.gameObject.SetActive(true);
			shuffleBoosterInHUD.GetComponent<HudElementScript>().setLockedImgActive(false);
			shuffleBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
		}
		
		// Everything is allowed by default. The checks below take permissions away only where a
		// tutorial is still pending.
		canShoot = true;
		canRotateLeft = true;
		canRotateRight = true;
		canSwitch = true;
		
		angleMeasuringVector = new Vector3(0, 15, 0);
		
		if (LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL)
		{
			autoSpinOn = true;
		}
		// Levels 1, 2, 4, 7, 10 and 11 follow one pattern. If the level's Done pref is not 1,
		// every action is disabled until checkForTutorial and the tutorial steps reopen them, and
		// the up-down animation object is hidden.
		if (LevelData.levelNo == 1)
		{
			if (PlayerPrefs.GetInt("Tutorial1Done") == 1)
			{
				tutorial1Done = true;
			}
			else
			{
				canShoot = false;
				canSwitch = false;
				canRotateLeft = false;
				canRotateRight = false;
				tutorial1Done = false;
				ZipsackInGame.getInstance().hideUpDownAnimObj();
			}
		}
		
		if (LevelData.levelNo == 2)
		{
			if (PlayerPrefs.GetInt("Tutorial2Done") == 1)
			{
				tutorial2Done = true;
			}
			else
			{
				canShoot = false;
				canSwitch = false;
				canRotateLeft = false;
				canRotateRight = false;
				tutorial2Done = false;
				ZipsackInGame.getInstance().hideUpDownAnimObj();
			}
		}
		
		if (LevelData.levelNo == 4)
		{
			if (PlayerPrefs.GetInt("Tutorial4Done") == 1)
			{
				tutorial4Done = true;
			}
			else
			{
				canShoot = false;
				canSwitch = false;
				canRotateLeft = false;
				canRotateRight = false;
				tutorial4Done = false;
				ZipsackInGame.getInstance().hideUpDownAnimObj();
			}
		}
		
		// These two intro prefs are read on every level, not only on their own tutorial level.
		if (PlayerPrefs.GetInt("introBombBoosterOnLoad") == 1)
		{
			tutorial4EndDone = true;
		}
		else
			tutorial4EndDone = false;
		
		if (PlayerPrefs.GetInt("introStripeBoosterOnLoad") == 1)
		{
			tutorial7EndDone = true;
		}
		else
			tutorial7EndDone = false;
		
		if (LevelData.levelNo == 7)
		{
			if (PlayerPrefs.GetInt("Tutorial7Done") == 1)
			{
				tutorial7Done = true;
			}
			else
			{
				canShoot = false;
				canSwitch = false;
				canRotateLeft = false;
				canRotateRight = false;
				tutorial7Done = false;
				ZipsackInGame.getInstance().hideUpDownAnimObj();
			}
		}
		
		if (LevelData.levelNo == 10)
		{
			if (PlayerPrefs.GetInt("Tutorial10Done") == 1)
			{
				tutorial10Done = true;
			}
			else
			{
				canShoot = false;
				canSwitch = false;
				canRotateLeft = false;
				canRotateRight = false;
				tutorial10Done = false;
				ZipsackInGame.getInstance().hideUpDownAnimObj();
			}
		}
		
		if (LevelData.levelNo == 11)
		{
			if (PlayerPrefs.GetInt("Tutorial11Done") == 1)
			{
				tutorial11Done = true;
			}
			else
			{
				canShoot = false;
				canSwitch = false;
				canRotateLeft = false;
				canRotateRight = false;
				tutorial11Done = false;
				ZipsackInGame.getInstance().hideUpDownAnimObj();
			}
		}
		
		// The tutorial12Done and tutorial13Done prefs are read on every level. While either is
		// unset, canShoot starts false whatever the level, and the up-down animation is hidden
		// only on level 12 or 13 itself.
		if (PlayerPrefs.GetInt("tutorial12Done") == 1)
		{
			tutorial12Done = true;
		}
		else
		{
			tutorial12Done = false;
			canShoot = false;

			if(LevelData.levelNo == 12)
			{
				ZipsackInGame.getInstance().hideUpDownAnimObj();
			}
		}
		
		if (PlayerPrefs.GetInt("tutorial13Done") == 1)
		{
			tutorial13Done = true;
		}
		else
		{
			tutorial13Done = false;
			canShoot = false;
			if(LevelData.levelNo == 13)
			{
				ZipsackInGame.getInstance().hideUpDownAnimObj();
			}
		}
		
		// Reset so that the add-moves offer is not treated as already shown in this level.
		Monetization.shownAddMoves = false;
	}
	
	/// <summary>
	/// Plays the entry states of the HUD, zoom, settings and side HUD animators by name.
	/// </summary>
	public void playEntryAnim()
	{
		hudAnimator.Play("GameScene_Hud_entry");
		zoomAnimator.Play("GameScene_Hud_ZoomButton");
		settingAnimator.Play("GameScene_Hud_entry_SettingsButton 1");
		canHudAnimator.Play("GameScene_HudS_entry 1");
	}
	public void enableBlur()
	{
		gridCamObj.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
	}
	public void disbleBlur()
	{
		gridCamObj.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = false;
	}
	/// <summary>
	/// With _Entry true, plays the pause-entry states, shows the booster animations again, starts
	/// the star animation and turns the blur off. With false, it plays the pause-exit states, hides
	/// the booster animations, stops the stars and turns the blur on.
	/// </summary>
	public void playPauseAnim(bool _Entry)
	{
		if (_Entry)
		{
			hudAnimator.Play("GameScene_Hud_Pause_entry");
			canHudAnimator.Play("GameScene_HudS_Pause_entry 1");
			zoomAnimator.Play("GameScene_Hud_Pause_ZoomButton");
			setAnimateableObj(true);
			gameManager.playStarAnim(true);
			disbleBlur();
		}
		else
		{
			zoomAnimator.Play("GameScene_Hud_Pause_EXIT_ZoomButton");
			hudAnimator.Play("GameScene_Hud_Pause_EXIT 1");
			canHudAnimator.Play("GameScene_HudS_Pause_EXIT");
			setAnimateableObj(false);
			gameManager.playStarAnim(false);
			enableBlur();
		}
	}
	/// <summary>
	/// Plays only the zoom and settings exit states and leaves the main HUD where it is.
	/// </summary>
	public void exitForJT()
	{
		zoomAnimator.Play("GameScene_Hud_EXIT_ZoomButton");
		settingAnimator.Play("GameScene_Hud_EXIT_SettingsButton 2");
	}
	/// <summary>
	/// Leaves the level. It plays every HUD exit state and asks the GameManager to destroy the grid
	/// when one exists. Then it stops the booster animations and hides the tutorial booster icons
	/// after saving their active states, as setAnimateableObj(false) does.
	/// </summary>
	public void playExitAnim()
	{
		gameManager.exitAnim();

		hudAnimator.Play("GameScene_Hud_EXIT 1");
		zoomAnimator.Play("GameScene_Hud_EXIT_ZoomButton");
		settingAnimator.Play("GameScene_Hud_EXIT_SettingsButton 2");
		canHudAnimator.Play("GameScene_HudS_EXIT");
		if (GameManager.getInstance() != null)
		{
			GameManager.getInstance().destroyGridAtGameOver();
		}

		magicBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
		colorSwapInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
		pickBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
		shuffleBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
		prevIconTutShufflerStatus = shuffleIconForTutorial.gameObject.activeInHierarchy;
		prevIconTutMBStatus = magicBoosterIconForTutorial.gameObject.activeInHierarchy;
		prevIconTutCSStatus = colorSwapIconForTutorial.gameObject.activeInHierarchy;
		prevIconTutPickStatus = pickIconForTutorial.gameObject.activeInHierarchy;
		pickIconForTutorial.gameObject.SetActive(false);
		colorSwapIconForTutorial.gameObject.SetActive(false);
		magicBoosterIconForTutorial.gameObject.SetActive(false);
		shuffleIconForTutorial.gameObject.SetActive(false);

	}
	/// <summary>
	/// true shows the booster animation again for each unlocked booster (pref 1) and restores its
	/// tutorial icon to the state saved by the last hide. false stops all four animations, saves
	/// the icon states and hides the icons. Calls should alternate, because a second false saves
	/// the already hidden state, which the next true then restores.
	/// </summary>
	public void setAnimateableObj(bool _status)
	{
		if (_status)
		{
			if (PlayerPrefs.GetInt("lockShuffleBooster") == 1)
			{
				shuffleBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
				shuffleIconForTutorial.gameObject.SetActive(prevIconTutShufflerStatus);
			}
			if (PlayerPrefs.GetInt("lockMagicBooster") == 1)
			{
				magicBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
				magicBoosterIconForTutorial.gameObject.SetActive(prevIconTutMBStatus);
			}
			if (PlayerPrefs.GetInt("lockColorSwap") == 1)
			{
				colorSwapInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
				colorSwapIconForTutorial.gameObject.SetActive(prevIconTutCSStatus);
			}
			if (PlayerPrefs.GetInt("lockPickBooster") == 1)
			{
				pickBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
				pickIconForTutorial.gameObject.SetActive(prevIconTutPickStatus);
			}
		}
		else
		{
			magicBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
			colorSwapInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
			pickBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
			shuffleBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(false);
			prevIconTutShufflerStatus = shuffleIconForTutorial.gameObject.activeInHierarchy;
			prevIconTutMBStatus = magicBoosterIconForTutorial.gameObject.activeInHierarchy;
			prevIconTutCSStatus = colorSwapIconForTutorial.gameObject.activeInHierarchy;
			prevIconTutPickStatus = pickIconForTutorial.gameObject.activeInHierarchy;
			pickIconForTutorial.gameObject.SetActive(false);
			colorSwapIconForTutorial.gameObject.SetActive(false);
			magicBoosterIconForTutorial.gameObject.SetActive(false);
			shuffleIconForTutorial.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Writes the unlock to PlayerPrefs at once. After delay seconds it shows the MagicBall count
	/// and the HUD icon, hides the tutorial icon and clears lockMagicBooster. The four grey-out
	/// calls run immediately, and because the pref is already 1, this booster is greyed out along
	/// with every other unlocked one.
	/// </summary>
	public void unlockMagicBooster(float delay)
	{
		PlayerPrefs.SetInt("lockMagicBooster", 1);
		LeanTween.delayedCall(delay, () =>
		{
			magicBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
			magicBoosterInHUD.GetComponent<HudElementScript>().setLockedImgActive(false);
			magicBoosterNos.text = PlayerPrefs.GetInt("MagicBall").ToString();
			magicBoosterIconInHUD.gameObject.SetActive(true);
			magicBoosterIconForTutorial.gameObject.SetActive(false);
			lockMagicBooster = false;
		});
		getInstance().setGreyOutBoosterStatus(3, true);
		getInstance().setGreyOutBoosterStatus(4, true);
		getInstance().setGreyOutBoosterStatus(1, true);
		getInstance().setGreyOutBoosterStatus(2, true);
	}
	
	/// <summary>
	/// Same order as unlockMagicBooster, for the color swap booster and its ColorSwap count; all
	/// unlocked boosters, this one included, are greyed out at once.
	/// </summary>
	public void unlockColorSwap(float delay)
	{
		PlayerPrefs.SetInt("lockColorSwap", 1);
		LeanTween.delayedCall(delay, () =>
		{
			
			colorSwapBoosterNos.text = PlayerPrefs.GetInt("ColorSwap").ToString();

			colorSwapIconInHUD.gameObject.SetActive(true);
			colorSwapIconForTutorial.gameObject.SetActive(false);

			lockColorSwap = false;
			colorSwapInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
			colorSwapInHUD.GetComponent<HudElementScript>().setLockedImgActive(false);
		});
		getInstance().setGreyOutBoosterStatus(3, true);
		getInstance().setGreyOutBoosterStatus(4, true);
		getInstance().setGreyOutBoosterStatus(1, true);
		getInstance().setGreyOutBoosterStatus(2, true);
	}
	/// <summary>
	/// Unlocks the pick booster: the pref is written now and the HUD updates after delay. Unlike
	/// the magic and color swap unlocks, it greys out no booster.
	/// </summary>
	public void unlockPickBooster(float delay)
	{
		PlayerPrefs.SetInt("lockPickBooster", 1);
		
		LeanTween.delayedCall(delay, () =>
		{
			pickBoosterNos.text = PlayerPrefs.GetInt("Pick").ToString();
			
			pickBoosterIconInHUD.gameObject.SetActive(true);
			pickIconForTutorial.gameObject.SetActive(false);
			
			pickBoosterInHUD.GetComponent<HudElementScript>().setLockedImgActive(false);
			lockPickBooster = false;
			pickBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
		});
	}
	/// <summary>
	/// Shuffle counterpart of unlockPickBooster, showing the Shuffler count after the delay.
	/// </summary>
	public void unlockShuffleBooster(float delay)
	{
		PlayerPrefs.SetInt("lockShuffleBooster", 1);
		LeanTween.delayedCall(delay, () =>
		{
			shuffleBoosterNos.text = PlayerPrefs.GetInt("Shuffler").ToString();
			
			shuffleBoosterIconInHUD.gameObject.SetActive(true);
			shuffleIconForTutorial.gameObject.SetActive(false);
			
			shuffleBoosterInHUD.GetComponent<HudElementScript>().setLockedImgActive(false);
			lockShuffleBooster = false;
			shuffleBoosterInHUD.GetComponent<HudElementScript>().setAnimatebleObjActive(true);
		});
	}

	/// <summary>
	/// Starts the current level's tutorial when it is unfinished. For levels 1, 2, 4, 7, 10 and 11
	/// it hides the objective after 3 s. Only when no move has been used and no transition is
	/// pending, it shows the first step after 1 s and sets that step's permissions 1 s later.
	/// Levels 12 and 13 lock all input at once and show the pick or shuffle icon.
	/// </summary>
	public void checkForTutorial()
	{

		if (!tutorial1Done && LevelData.levelNo == 1)
		{
			LeanTween.delayedCall(3.0f, () =>
			{
				gameManager.hideObjective();
			});
			// targetMoves minus currentMoves counts the moves used, since each shot lowers
			// currentMoves. Example: 20 and 20 starts the tutorial, while 20 and 19, after one
			// shot, skips it.
			if ((LevelData.targetMoves - LevelData.currentMoves) == 0 && !waitingForTutorial)
			{
				LeanTween.delayedCall(1.0f, () =>
				{
					ZipsackInGame.getInstance().idle4State();

					TutorialCanvas.getInstance().level1TutorialObj.gameObject.SetActive(true);
					TutorialCanvas.getInstance().level1TutorialObj.showNextMove();
					LeanTween.delayedCall(1.0f, () =>
					{
						// Level 1 opens with only rightward rotation allowed. Update advances the
						// step once column 8 reaches the top.
						canShoot = false;
						canSwitch = false;
						canRotateLeft = false;
						canRotateRight = true;
					});
				});
			}
		}
		
		
		if (!tutorial2Done && LevelData.levelNo == 2)
		{
			LeanTween.delayedCall(3.0f, () =>
			{
				gameManager.hideObjective();
			});
			if ((LevelData.targetMoves - LevelData.currentMoves) == 0 && !waitingForTutorial)
			{
				LeanTween.delayedCall(1.0f, () =>
				{
					ZipsackInGame.getInstance().idle4State();

					TutorialCanvas.getInstance().level2TutorialObj.gameObject.SetActive(true);
					TutorialCanvas.getInstance().level2TutorialObj.showNextMove();
					LeanTween.delayedCall(1.0f, () =>
					{
						canShoot = false;
						// Level 2 opens with only shooter switching allowed.
						canSwitch = true;
						canRotateLeft = false;
						canRotateRight = false;
					});
				});
			}
		}
		
		if (!tutorial4Done && LevelData.levelNo == 4)
		{
			LeanTween.delayedCall(3.0f, () =>
			{
				gameManager.hideObjective();
			});
			if ((LevelData.targetMoves - LevelData.currentMoves) == 0 && !waitingForTutorial)
			{
				LeanTween.delayedCall(1.0f, () =>
				{
					ZipsackInGame.getInstance().idle4State();

					TutorialCanvas.getInstance().level4TutorialObj.gameObject.SetActive(true);
					TutorialCanvas.getInstance().level4TutorialObj.showNextMove();
					LeanTween.delayedCall(1.0f, () =>
					{
						// Levels 4, 7, 10 and 11 open with only shooting allowed and a hint on the
						// column on top.
						canShoot = true;
						canSwitch = false;
						canRotateLeft = false;
						gameManager.showColumnHint(GameManager.columnOnTop, false, Cube.Type.Color1);
						canRotateRight = false;
					});
				});
				
			}
		}
		
		if (!tutorial7Done && LevelData.levelNo == 7)
		{

			LeanTween.delayedCall(3.0f, () =>
			{
				gameManager.hideObjective();
			});
			if ((LevelData.targetMoves - LevelData.currentMoves) == 0 && !waitingForTutorial)
			{
				LeanTween.delayedCall(1.0f, () =>
				{
					ZipsackInGame.getInstance().idle4State();

					TutorialCanvas.getInstance().level7TutorialObj.gameObject.SetActive(true);
					TutorialCanvas.getInstance().level7TutorialObj.showNextMove();
					LeanTween.delayedCall(1.0f, () =>
					{
						canShoot = true;
						canSwitch = false;
						canRotateLeft = false;
						gameManager.showColumnHint(GameManager.columnOnTop, false, Cube.Type.Color1);
						canRotateRight = false;
					});
				});
			}
		}
		
		if (!tutorial10Done && LevelData.levelNo == 10)
		{
			LeanTween.delayedCall(3.0f, () =>
			{
				gameManager.hideObjective();
			});
			if ((LevelData.targetMoves - LevelData.currentMoves) == 0 && !waitingForTutorial)
			{
				LeanTween.delayedCall(1.0f, () =>
				{
					ZipsackInGame.getInstance().idle4State();

					TutorialCanvas.getInstance().level10TutorialObj.gameObject.SetActive(true);
					TutorialCanvas.getInstance().level10TutorialObj.showNextMove();
					LeanTween.delayedCall(1.0f, () =>
					{
						canShoot = true;
						canSwitch = false;
						canRotateLeft = false;
						gameManager.showColumnHint(GameManager.columnOnTop, false, Cube.Type.Color1);
						canRotateRight = false;
					});
				});
			}
		}
		
		if (!tutorial11Done && LevelData.levelNo == 11)
		{
			LeanTween.delayedCall(3.0f, () =>
			{
				gameManager.hideObjective();
			});
			if ((LevelData.targetMoves - LevelData.currentMoves) == 0 && !waitingForTutorial)
			{
				LeanTween.delayedCall(1.0f, () =>
				{
					ZipsackInGame.getInstance().idle4State();

					TutorialCanvas.getInstance().level11TutorialObj.gameObject.SetActive(true);
					TutorialCanvas.getInstance().level11TutorialObj.showNextMove();
					LeanTween.delayedCall(1.0f, () =>
					{
						canShoot = true;
						canSwitch = false;
						canRotateLeft = false;
						gameManager.showColumnHint(GameManager.columnOnTop, false, Cube.Type.Color1);
						canRotateRight = false;
					});
				});
			}
		}
		
		// Levels 12 and 13 disable every action and consume the current press. waitingForTutorial
		// stays set for 2 s, so a tap cannot dismiss the step before it appears at 1 s.
		if (!tutorial12Done && LevelData.levelNo == 12)
		{
			canShoot = false;
			canSwitch = false;
			canRotateLeft = false;
			canRotateRight = false;
			waitingForTutorial = true;
			clickEnd = true;
			
			LeanTween.delayedCall(3.0f, () =>
			{
				gameManager.hideObjective();
			});
			LeanTween.delayedCall(1.0f, () =>
			{
				TutorialCanvas.getInstance().level12TutorialObj.gameObject.SetActive(true);
				TutorialCanvas.getInstance().level12TutorialObj.showNextMove();
				ZipsackInGame.getInstance().idle4State();
				showBoosterTutorialSteady(pickIconForTutorial);
			});
			LeanTween.delayedCall(2.0f, () =>
			{
				waitingForTutorial = false;
			});
		}
		
		if (!tutorial13Done && LevelData.levelNo == 13)
		{
			canShoot = false;
			canSwitch = false;
			canRotateLeft = false;
			canRotateRight = false;
			waitingForTutorial = true;
			clickEnd = true;
			
			LeanTween.delayedCall(3.0f, () =>
			{
				gameManager.hideObjective();
			});
			LeanTween.delayedCall(1.0f, () =>
			{
				TutorialCanvas.getInstance().level13TutorialObj.gameObject.SetActive(true);
				TutorialCanvas.getInstance().level13TutorialObj.showNextMove();
				ZipsackInGame.getInstance().idle4State();
				showBoosterTutorialSteady(shuffleIconForTutorial);
			});
			LeanTween.delayedCall(2.0f, () =>
			{
				waitingForTutorial = false;
			});
		}
	}
	
	/// <summary>
	/// Classifies where a press began relative to the shooter on screen; it only acts during live
	/// gameplay, outside the objective screen and jamming time. A press in the shoot zone sets
	/// touchInCenter. A press in the strip just right of it switches shooters once per press and
	/// clears clickStart, so the press cannot drag.
	/// </summary>
	private void shootCenterAndswitchLogic(Vector3 _pos)
	{
		if (GameManager.showingObjective)
		{
			return;
		}
		if (StartScript.getInstance().curGameState != StartScript.gameStates.inGameState)
		{
			return;
		}
		if (StartScript.getInstance().curInGameState != StartScript.inGameStates.gamePlay)
		{
			return;
		}
		if (JammingTime.instance.itsJammingTime)
		{
			return;
		}
		// Zones are boxes around the shooter's screen position. Example on a 1000x2000 screen with
		// the shooter at x 500: the shoot zone spans x 400 to 550 (400 to 530 when zoomed out) and
		// y 300 either side of the shooter. The switch zone runs from just past 550 (or 530) to
		// 600.
		Vector3 centerPos = Camera.main.WorldToScreenPoint(GameManager.shooter.transform.position);

		float shootZoneWidth = 0.05f;
		if (GameManager.isZoomedOutMode)
			shootZoneWidth = 0.03f;
		
		float minShoot = centerPos.x - Screen.width * 0.1f;
		float maxShoot = centerPos.x + Screen.width * shootZoneWidth;
		
		float minHeight = centerPos.y - Screen.height * 0.15f;
		float maxHeight = centerPos.y + Screen.height * 0.15f;
		
		
		float minSwitch = centerPos.x + (Screen.width * shootZoneWidth + 0.01f);
		float maxSwitch = centerPos.x + Screen.width * 0.1f;
		
		
		if (_pos.x >= (minShoot) && _pos.x <= (maxShoot) && _pos.y >= (minHeight) && _pos.y <= (maxHeight))
		{
			touchInCenter = true;
		}
		// The switch zone starts just past the end of the shoot zone, so a press triggers at most
		// one of them.
		if (_pos.x >= (minSwitch) && _pos.x <= (maxSwitch) && _pos.y >= (minHeight) && _pos.y <= (maxHeight))
		{
			switchAvoidShoot = true;
			// switchingShooterInProgress and shootersSwitched prevent a second switch while one is
			// animating or within the same press.
			if (!shootersSwitched && !GameManager.switchingShooterInProgress)
			{
				GameManager.switchShooters();
				shootersSwitched = true;
				clickStart = false;
			}
		}
	}
	
	/// <summary>
	/// Does nothing outside the in-game state. Each frame it does tutorial bookkeeping, works out
	/// the column on top from the wheel angle, advances the clock, checks hints, runs the auto-spin
	/// and the time-level countdown, and then handles single-touch press, drag and release, pinch,
	/// keyboard and gamepad input.
	/// </summary>
	void Update()
	{
		if (StartScript.getInstance().curGameState != StartScript.gameStates.inGameState)
		{
			return;
		}
		// Each bound is the tutorial's step count; for example level 1 is still showing while its
		// moveNo is below 6, and level 2 while it is below 2.
		if (LevelData.levelNo == 1 && TutorialCanvas.getInstance().level1TutorialObj.moveNo < 6 && !tutorial1Done ||
		    LevelData.levelNo == 2 && TutorialCanvas.getInstance().level2TutorialObj.moveNo < 2 && !tutorial2Done ||
		    LevelData.levelNo == 4 && TutorialCanvas.getInstance().level4TutorialObj.moveNo < 4 && !tutorial4Done ||
		    LevelData.levelNo == 7 && TutorialCanvas.getInstance().level7TutorialObj.moveNo < 4 && !tutorial7Done ||
		    LevelData.levelNo == 10 && TutorialCanvas.getInstance().level10TutorialObj.moveNo < 2 && !tutorial10Done ||
		    LevelData.levelNo == 11 && TutorialCanvas.getInstance().level11TutorialObj.moveNo < 3 && !tutorial11Done ||
		    LevelData.levelNo == 12 && TutorialCanvas.getInstance().level12TutorialObj.moveNo < 2 && !tutorial12Done ||
		    LevelData.levelNo == 13 && TutorialCanvas.getInstance().level13TutorialObj.moveNo < 2 && !tutorial13Done)
		{
			showingTutorial = true;
		}
		else
		{
			showingTutorial = false;
		}
		
		if (!tutorial1Done)
		{
			// Level 1 step 0 waits for the player to turn column 8 to the top. It then snaps the
			// wheel to that column's exact angle, moves to the next step and allows only shooting,
			// and clickEnd consumes the current drag.
			if (LevelData.levelNo == 1 && TutorialCanvas.getInstance().level1TutorialObj.moveNo == 0 && !waitingForTutorial && GameManager.columnOnTop == 8)
			{
				TutorialCanvas.getInstance().level1TutorialObj.hideCurrentMove();
				TutorialCanvas.getInstance().level1TutorialObj.showNextMove();
				// The target angle (noOfPartitions - columnOnTop) * angleOfRotation is the mapping
				// that the column-on-top calculation below inverts.
				LeanTween.rotate(GameManager.theGameWheel, new Vector3(0, 0, (LevelData.noOfPartitions - GameManager.columnOnTop) * GameManager.angleOfRotation), 0.20f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
				{
					rotationInProgress = false;
					checkHintsAfterRotation();
				});
				clickEnd = true;
				canRotateLeft = false;
				canRotateRight = false;
				canSwitch = false;
				canShoot = true;

				gameManager.showColumnHint(GameManager.columnOnTop, false, Cube.Type.Color1);

				StartScript.FTUE_LOG(Plugin.TUTORIAL_STEP_1);
			}
			// Step 3 does the same once column 5 is on top, and this time allows switching as
			// well.
			if (LevelData.levelNo == 1 && TutorialCanvas.getInstance().level1TutorialObj.moveNo == 3 && !waitingForTutorial && GameManager.columnOnTop == 5)
			{	
				TutorialCanvas.getInstance().level1TutorialObj.hideCurrentMove();
				TutorialCanvas.getInstance().level1TutorialObj.showNextMove();
				LeanTween.rotate(GameManager.theGameWheel, new Vector3(0, 0, (LevelData.noOfPartitions - GameManager.columnOnTop) * GameManager.angleOfRotation), 0.20f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
				{
					rotationInProgress = false;
					checkHintsAfterRotation();
				});
				clickEnd = true;
				canRotateLeft = false;
				canRotateRight = false;
				canSwitch = true;
				canShoot = true;

				StartScript.FTUE_LOG(Plugin.TUTORIAL_STEP_4);
				gameManager.showColumnHint(GameManager.columnOnTop, false, Cube.Type.Color1);		
		}
		}
		


		// In gameMode 0 the column on top follows the wheel's z angle, rounded to the nearest
		// partition. Example with 12 partitions of 30 degrees: z 95 gives index 3 with remainder
		// 5, so column 9. z 350 gives 11 with remainder 20, which is over 15 and wraps to index 0,
		// so column 0.
		if (LevelData.gameMode == 0)
		{			
			int colOnTop = Mathf.FloorToInt(GameManager.theGameWheel.transform.rotation.eulerAngles.z / GameManager.angleOfRotation);
			if (colOnTop < 0) colOnTop = 0;
			if ((GameManager.theGameWheel.transform.rotation.eulerAngles.z % GameManager.angleOfRotation) > (GameManager.angleOfRotation / 2))
			{
				if (colOnTop >= (LevelData.noOfPartitions - 1))
					colOnTop = 0;
				else
					colOnTop++;
			}
			if (colOnTop == 0)
			{
				colOnTop = 0;
			}
			else
			{
				// Index k, counted in the direction of rotation, maps to column noOfPartitions -
				// k, while index 0 stays column 0.
				colOnTop = LevelData.noOfPartitions - colOnTop;
			}
			
			// Plays the rotation sound once each time a new column reaches the top, free dragging
			// included.
			if (GameManager.columnOnTop != colOnTop)
			{
				AudioManager.PlayRotation();
				GameManager.columnOnTop = colOnTop;
			}
		}
		
		if (!GameManager.showingLevelEnd && !GameManager.showingObjective && !GameManager.blasting)
		{
			TotalGameTime += Time.deltaTime;
		}
		
		// Idle time before hints are checked: 0.25 s on levels up to 2, 1.5 s on levels 3 to 5,
		// and 4 s after that.
		float tempMaximumHintWaitingTimeWithoutMatches = 4.0f;
		if (LevelData.levelNo <= 2)
		{
			tempMaximumHintWaitingTimeWithoutMatches = 0.25f;
		}
		else if (LevelData.levelNo > 2 && LevelData.levelNo <= 5)
		{
			tempMaximumHintWaitingTimeWithoutMatches = 1.5f;
		}
		else
		{
			tempMaximumHintWaitingTimeWithoutMatches = 4.0f;
		}
		// shootCube clears checkedForHints, so this check becomes possible again after every shot
		// once the idle time has passed.
		if (Mathf.Abs(TotalGameTime - LastShootTime) > tempMaximumHintWaitingTimeWithoutMatches && !GameManager.checkedForHints)
		{			
			if (gameManager != null)
			{
				gameManager.checkForHints();
			}
		}
		
		
		// The sleep sound and sleep state play on every frame between 10 and 11 seconds after the
		// last shot, not just once.
		if (Mathf.Abs(TotalGameTime - LastShootTime) > 10 && Mathf.Abs(TotalGameTime - LastShootTime) < 11 && !GameManager.targetCleared && !GameManager.showingLevelEnd)
		{
			AudioManager.PlayZippySleep();
			gameManager.zipsackCharacter.sleepState();
		}
		
		// Example: starting at 10, the speed gains 0.005 per frame, so at 60 frames per second it
		// reaches 50 after about 8000 frames, a little over two minutes. The wheel then turns at
		// 50 degrees per second in autoSpinDirection.
		if (autoSpinOn && !GameManager.blasting && !GameManager.showingLevelEnd && !ZipsackInGame.gamePaused)
		{
			if (autoSpinSpeed > 50)
			{
				autoSpinSpeed = 50;
			}
			else
			{
				autoSpinSpeed += 0.005f;
			}
			GameManager.theGameWheel.transform.Rotate(Vector3.forward, autoSpinSpeed * Time.deltaTime * autoSpinDirection);
		}
		// Time levels count down only while shooting is allowed and no popup, objective, level end
		// or blast is showing.
		if (LevelData.isTimeLevel && canShoot && LevelData.currentTime > 0 && !GameManager.showingObjective && !GameManager.showingLevelEnd && !GameManager.blasting && GameManager.getInstance().monetization.hidden && !Monetization.showingPowerUpPopUp)
		{
			LevelData.currentTime -= Time.deltaTime;
			GameManager.getInstance().triggerTimeAdPowerUp();
			HUDS.UpdateTimeDisplay();
		}
		
		
		// Single-touch handling is skipped while a pinch zoom is active.
		if (Input.touchCount == 1 && !pinchZoomed)
		{
			Touch touch = Input.GetTouch(0);
			
			if (touch.phase == TouchPhase.Began)
			{
				// clickStart is set before the extra-moves check, so a press that returns early
				// still counts as started. Its release returns at the same check.
				clickStart = true;
				clickEnd = false;
				firstPos = touch.position;
				
				if (!gameManager.monetization.canShowExtraMoves)
				{
					Debug.Log("showing extra moves");
					return;
				}
				
				// Tutorial steps advance on the press itself, before any rotation, and several of
				// them set clickEnd to consume it.
				checkTutorialInput();
				// Cancels any running snap or flick tween so the finger takes over the wheel.
				LeanTween.cancel(GameManager.theGameWheel);
				currentAngle = 0;
				startTime = Time.time;
				// The touch is projected to world space at the camera's distance, so the drag
				// angle is measured around the world origin.
				if (GameManager.isZoomedOutMode)
				{
					startPosition = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -Camera.main.transform.position.z));
				}
				else
				{
					startPosition = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -Camera.main.transform.position.z));
				}
				// Remembered so that the release can tell whether the drag has already carried
				// another column to the top.
				startColumnOnTop = GameManager.columnOnTop;
				startTouchPos = touch.position;
				startAngle = Vector3.Angle(angleMeasuringVector, startPosition);
				isSwipe = false;
				
				shootCenterAndswitchLogic(touch.position);
				// Presses in the top 15% of the screen, or in the outer 10% on either side, are
				// consumed at once and neither drag nor shoot.
				if(touch.position.y > Screen.height*0.85f || touch.position.x < Screen.width*0.1f || touch.position.x > Screen.width*0.9f)
				{
					clickEnd = true;
				}
				
				// On the objective or level-end screens every press is consumed. When fast forward
				// is available, the press also sets timeScale to 2.5. A release sets it back to 1
				// only if the objective is no longer showing and JammingTime's end was not
				// skipped.
				if (GameManager.showingObjective || GameManager.showingLevelEnd)
				{
					if (GameManager.fastForwardAvailable)
					{
						clickEnd = true;
						Time.timeScale = 2.5f;
					}
				}
				if (GameManager.showingObjective || GameManager.showingLevelEnd)
				{
					clickEnd = true;
				}
				
				// In gameMode 1 the first drag step needs 3% of the screen.
				if (LevelData.gameMode == 0)
				{
					rotationFactor = 5.0f;
				}
				else if (LevelData.gameMode == 1)
				{
					rotationFactor = 0.03f;
				}
				
				allowedHoldTime = 0;
				changeInAngle = 0;
				holdTime = 0;
				
			}
			if (touch.phase == TouchPhase.Moved)
			{
				if (!gameManager.monetization.canShowExtraMoves)
				{
					Debug.Log("showing extra moves");
					return;
				}
				
				// With auto-spin on, a drag never rotates the wheel by hand; see the else branch.
				if (!autoSpinOn)
				{
					// Only a live press that nothing has consumed can drag.
					if (clickStart && !clickEnd)
					{
						if (LevelData.gameMode == 0)
						{
							isSwipe = true;
							rotationInProgress = true;
							if (GameManager.isZoomedOutMode)
							{
								currentPosition = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -Camera.main.transform.position.z));
							}
							else
							{
								currentPosition = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -Camera.main.transform.position.z));
							}
							
							
							currentAngle = Vector3.Angle(angleMeasuringVector, currentPosition);
							
							// Vector3.Angle is unsigned, so the sign is corrected here. On the
							// left half (x < 0) the angle grows the other way, so the change is
							// negated. A positive change on the right half, or a negative one on
							// the left half, is recorded as a left swipe.
							float angleChange = -(currentAngle - startAngle);
							
							changeInAngle += Mathf.Abs(angleChange);
							
							if (startPosition.x < 0 || currentPosition.x < 0)
							{
								if (angleChange != 0)
								{
									if (angleChange > 0)
									{
										swipedLeft = false;
									}
									else
									{
										swipedLeft = true;
									}
								}
								angleChange = -angleChange;
							}
							else
							{
								if (angleChange != 0)
								{
									if (angleChange > 0)
									{
										swipedLeft = true;
									}
									else
									{
										swipedLeft = false;
									}
								}
							}
							
							
							// Movement under 0.15 world units since the last frame counts as
							// holding still; any larger step resets the hold time.
							if (Vector3.Distance(startPosition, currentPosition) < 0.15f)
							{
								allowedHoldTime += Time.deltaTime;
							}
							else
							{
								allowedHoldTime = 0;
							}
							
							
							// Each frame rotates by that frame's change and then makes the current
							// point the new anchor.
							if (!touchInCenter)
							{
								startAngle = currentAngle;
								startPosition = currentPosition;
								float rotationAmmount = angleChange;
								float minAngleChange = -0.5f;
								float maxAngleChange = 0.5f;
								// Very small changes, under 0.5 degrees while the press has turned
								// 10 degrees or less in total, fall back to horizontal screen
								// movement since firstPos, at one degree per 3.5 pixels. Example:
								// 7 pixels to the right rotates by -2 degrees and counts as a
								// right swipe.
								if (angleChange > minAngleChange && angleChange < maxAngleChange && angleChange != 0 && changeInAngle <= 10.0f)
								{
									Vector2 swipe = (touch.position - (Vector2)firstPos);
									float swipeLength = Mathf.Abs(Vector2.Distance(touch.position, firstPos));
									if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y) && swipeLength >= 1.0f)
									{
										if (swipe.x > 0.0f)
										{
											rotationAmmount = -(swipeLength / 3.5f);
											swipedLeft = false;
										}
										else
										{
											rotationAmmount = (swipeLength / 3.5f);
											swipedLeft = true;
										}
									}
									firstPos = touch.position;
								}
								
								
								
								// The flag for the swipe's direction gates the rotation, so a
								// tutorial can allow one direction only.
								if (canRotateLeft && swipedLeft)
								{
									GameManager.theGameWheel.transform.Rotate(Vector3.forward, rotationAmmount);
								}
								if (canRotateRight && !swipedLeft)
								{
									GameManager.theGameWheel.transform.Rotate(Vector3.forward, rotationAmmount);
								}
							}
						}
						else if (LevelData.gameMode == 1)
						{
							// gameMode 1 sets changeInAngle high, so a press that has moved can
							// never pass the release's tap test on angle.
							changeInAngle = 50.0f;
							currentPosition = touch.position;
							
							// A move of more than 1% of the width or 2% of the height marks the
							// press as a swipe, which suppresses the tap action on release.
							if (Mathf.Abs(startTouchPos.x - currentPosition.x) > Screen.width * 0.01f || Mathf.Abs(startTouchPos.y - currentPosition.y) > Screen.height * 0.02f)
							{
								isSwipe = true;
							}
							
							if (!touchInCenter)
							{
								if (!GameManager.isZoomedOutMode && startTouchPos.y < (Screen.height * 0.5f) && LevelData.gameMode == 0)
								{
									if ((startTouchPos.x - currentPosition.x) > (Screen.width * rotationFactor))
									{
										rotateWheelRight(-1);
										swipedLeft = false;
										startTouchPos = currentPosition;
										rotationFactor = 0.02f;
									}
									else if ((currentPosition.x - startTouchPos.x) > (Screen.width * rotationFactor))
									{
										rotateWheelLeft(-1);
										swipedLeft = true;
										startTouchPos = currentPosition;
										rotationFactor = 0.02f;
									}
								}
								else
								{
									// Horizontal steps: moving left by more than rotationFactor of
									// the width rotates left, and moving right rotates right.
									// After each step the anchor moves to the finger and later
									// steps need only 2%. Example on a 1000-pixel-wide screen: the
									// first step needs 30 pixels and each further one 20.
									if ((startTouchPos.x - currentPosition.x) > (Screen.width * rotationFactor))
									{
										rotateWheelLeft(-1);
										swipedLeft = true;
										startTouchPos = currentPosition;
										rotationFactor = 0.02f;
									}
									else if ((currentPosition.x - startTouchPos.x) > (Screen.width * rotationFactor))
									{
										rotateWheelRight(-1);
										swipedLeft = false;
										startTouchPos = currentPosition;
										rotationFactor = 0.02f;
									}
								}
								
								// Vertical steps depend on which half the anchor is in: on the
								// left half moving down rotates left, on the right half moving
								// down rotates right. They need twice the fraction of the screen
								// height. A step that arrives while a slide is still running is
								// ignored by the rotate method, but the anchor still moves.
								if (startTouchPos.x < (Screen.width * 0.5f))
								{
									if ((startTouchPos.y - currentPosition.y) > (Screen.height * rotationFactor * 2f))
									{
										rotateWheelLeft(-1);
										swipedLeft = true;
										startTouchPos = currentPosition;
										rotationFactor = 0.02f;
									}
									else if ((currentPosition.y - startTouchPos.y) > (Screen.height * rotationFactor * 2f))
									{
										rotateWheelRight(-1);
										swipedLeft = false;
										startTouchPos = currentPosition;
										rotationFactor = 0.02f;
									}
								}
								else if (startTouchPos.x >= (Screen.width * 0.5f))
								{
									if ((startTouchPos.y - currentPosition.y) > (Screen.height * rotationFactor * 2f))
									{
										rotateWheelRight(-1);
										swipedLeft = false;
										startTouchPos = currentPosition;
										rotationFactor = 0.02f;
										
									}
									else if ((currentPosition.y - startTouchPos.y) > (Screen.height * rotationFactor * 2f))
									{
										rotateWheelLeft(-1);
										swipedLeft = true;
										startTouchPos = currentPosition;
										rotationFactor = 0.02f;
									}
								}
							}
						}
					}
				}
				else
				{
					// On the auto-spin boss level every drag counts as a swipe. The release then
					// does not shoot, and while the flag is set shootCube drops one attempt and
					// clears it.
					if (LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL)
					{
						isSwipe = true;
					}
					// Only tracks the finger so the hold time is measured; the wheel keeps
					// spinning by itself.
					if (LevelData.gameMode == 0)
					{
						if (GameManager.isZoomedOutMode)
						{
							currentPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
						}
						else
						{
							currentPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
						}
						currentAngle = Vector3.Angle(angleMeasuringVector, currentPosition);
						if (Vector3.Distance(startPosition, currentPosition) < 0.15f)
						{
							allowedHoldTime += Time.deltaTime;
						}
						else
						{
							allowedHoldTime = 0;
						}
						if (!touchInCenter)
						{
							startAngle = currentAngle;
							startPosition = currentPosition;
						}
					}
					else if (LevelData.gameMode == 1)
					{
						if (Vector3.Distance(startPosition, currentPosition) < 0.15f)
						{
							allowedHoldTime += Time.deltaTime;
						}
						else
						{
							allowedHoldTime = 0;
						}
					}
				}
				
			}
			if (touch.phase == TouchPhase.Ended)
			{
				endTime = Time.time;
				
				// A press shorter than 0.3 s that turned the wheel less than 1.5 degrees is
				// treated as a tap even if it moved slightly, and the rotation gate is released.
				if ((endTime - startTime) < 0.3f && changeInAngle < 1.5f)
				{
					isSwipe = false;
					rotationInProgress = false;
					checkHintsAfterRotation();
				}
				
				if (!gameManager.monetization.canShowExtraMoves)
				{
					Debug.Log("showing extra moves swipe");
					return;
				}

				// Undoes the press's fast forward, except while the objective is showing or after
				// JammingTime's end was skipped.
				if (!JammingTime.hasSkippedTheEnd && !GameManager.showingObjective)
				{
					Time.timeScale = 1;
				}
				
				rotationFactor = 5.0f;
				// gameMode 0 release: a swipe with a short hold that has not yet carried another
				// column to the top flicks exactly one column in the swipe direction. Anything
				// else snaps to the nearest column. A press that switched shooters leaves the
				// wheel where it is.
				if (LevelData.gameMode == 0 && !shootersSwitched)
				{
					if (rotationInProgress && startColumnOnTop == GameManager.columnOnTop && isSwipe && allowedHoldTime < 0.2f)
					{
						if (swipedLeft)
						{
							if (canRotateLeft)
							{
								// Turning left from column 0 wraps: the angle 1 * angleOfRotation
								// is column noOfPartitions - 1. Example with 12 columns and column
								// 5 on top: the target is column 4, at (12 - 4) * angle.
								if (GameManager.columnOnTop == 0)
								{
									LeanTween.rotate(GameManager.theGameWheel, new Vector3(0, 0, (0 + 1) * GameManager.angleOfRotation), 0.20f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
									{
										rotationInProgress = false;
										checkHintsAfterRotation();
									});
								}
								else
								{
									int colOnTop = GameManager.columnOnTop - 1;
									LeanTween.rotate(GameManager.theGameWheel, new Vector3(0, 0, (LevelData.noOfPartitions - colOnTop) * GameManager.angleOfRotation), 0.20f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
									{
										rotationInProgress = false;
										checkHintsAfterRotation();
									});
								}
							}
						}
						else
						{
							if (canRotateRight)
							{
								// Turning right from the last column wraps to angle 0, which is
								// column 0.
								if (GameManager.columnOnTop >= (LevelData.noOfPartitions - 1))
								{
									LeanTween.rotate(GameManager.theGameWheel, new Vector3(0, 0, 0 * GameManager.angleOfRotation), 0.20f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
									{
										rotationInProgress = false;
										checkHintsAfterRotation();
									});
								}
								else
								{
									int colOnTop = GameManager.columnOnTop + 1;
									LeanTween.rotate(GameManager.theGameWheel, new Vector3(0, 0, (LevelData.noOfPartitions - colOnTop) * GameManager.angleOfRotation), 0.20f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
									{
										rotationInProgress = false;
										checkHintsAfterRotation();
									});
								}
							}
						}
					}
					else
					{
						settleWheel();
					}
				}
				
				
				// Tap actions need a press of 0.01 to 2 seconds that is not a swipe. In order of
				// priority, a tap closes the booster change button, aims the pick booster, or
				// shoots when no rotation is running.
				if ((endTime - startTime) > 0.01f && (endTime - startTime) < 2.0f)
				{
					
					
					if (!isSwipe)
					{
						if (GameManager.checkingForChange)
						{
							modalBoosterWindow.hideChangeButton();
						}
						else if (GameManager.checkingForPick && modalBoosterWindow.boosterLeftScreen)
						{
							Vector3 touchPos = touch.position;
							touchPos.z = 0;
							
							// The pick target is the cube closest to the tap on screen, over all
							// columns and the first noOfCubeRows rows, provided it lies within 6%
							// of the screen width. Example: on a 1080-pixel-wide screen the
							// nearest cube must be under 64.8 pixels away.
							float[,] cubeDistances = new float[LevelData.noOfPartitions, LevelData.noOfCubeRows];
							
							float minDist = 0;
							
							for (int i = 0; i < LevelData.noOfPartitions; i++)
							{
								for (int j = 0; j < LevelData.noOfCubeRows; j++)
								{
									Vector3 cubePos = Camera.main.WorldToScreenPoint(GameManager.cubes[i, j].transform.position);
									cubePos.z = 0;
									
									cubeDistances[i, j] = Vector3.Distance(touchPos, cubePos);
									if (i == 0 && j == 0)
									{
										minDist = cubeDistances[i, j];
									}
									if (minDist > cubeDistances[i, j])
									{
										minDist = cubeDistances[i, j];
									}
								}
							}
							
							float viableMinDist = Screen.width * 6.0f / 100.0f;
							
							pickLogic(minDist, viableMinDist, cubeDistances);
						}
						else if (!rotationInProgress)
						{
							// Any tap that gets this far resets the character to idle, even when
							// the shot is then refused.
							gameManager.zipsackCharacter.idleState();
							// The shot needs an unconsumed press, no shooter switch during it, and
							// shooting to be allowed.
							if (!clickEnd && !shootersSwitched && canShoot)
							{
								shootCube();
							}
						}
						
					}
				}
				
				// Resets the per-press state whatever happened, so the next press starts clean.
				clickStart = false;
				clickEnd = true;
				shootersSwitched = false;
				touchInCenter = false;
				switchAvoidShoot = false;
			}
		}
		else if (Input.touchCount == 2)
		{
			// Two fingers go to pinch detection; three or more touches are ignored.
			detectPinch();
		}
		
		
		// A or Left arrow held calls rotateWheelLeft every frame. Because calls are ignored while
		// a rotation runs, holding the key turns one column per 0.2 s tween.
		if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			clickStart = true;
			clickEnd = false;
			gameManager.zipsackCharacter.idleState();
		}
		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
		{
			rotateWheelLeft(-1);
			gameManager.zipsackCharacter.idleState();
		}
		if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
		{
			clickStart = false;
			clickEnd = true;
			gameManager.zipsackCharacter.idleState();
		}
		
		
		// D or Right arrow mirrors the left keys for rightward rotation.
		if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			clickStart = true;
			clickEnd = false;
			gameManager.zipsackCharacter.idleState();
		}
		if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
		{
			rotateWheelRight(-1);
			gameManager.zipsackCharacter.idleState();
		}
		if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
		{
			clickStart = false;
			clickEnd = true;
			gameManager.zipsackCharacter.idleState();
		}
		// Shoots when W goes down or when the Up arrow is released.
		if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
		{
			shootCube();
			gameManager.zipsackCharacter.idleState();
		}
		
		// Gamepad input is read only when at least one connected pad is a known type. Held LEFT or
		// RIGHT rotates like the keys; a B press switches shooters, otherwise an A press shoots;
		// and UP calls zoomMode.
		int padCount = gamePadController.PadCount();
		bool known = false;
		for (int i = 0; i < padCount; i++)
		{
			known |= gamePadController.KnownPad(i);
		}
		if (padCount > 0 && known)
		{
			if (gamePadController.isDown(ControllerButtons.LEFT))
			{
				
				rotateWheelLeft(-1);
			}
			else
				if (gamePadController.isDown(ControllerButtons.RIGHT))
			{
				rotateWheelRight(-1);
			}
			if (gamePadController.isPressed(ControllerButtons.BUTB))
			{
				GameManager.switchShooters();
			}
			else
				if (gamePadController.isPressed(ControllerButtons.BUTA))
			{
				shootCube();
			}
			if (gamePadController.isPressed(ControllerButtons.UP))
			{
				gameManager.zoomMode();
			}
		}
		// Clears the flag that makes shootCube refuse, so it blocks shots only until the end of
		// this Update.
		GameManager.buttonClicked = false;
	}
	
	/// <summary>
	/// Applies the pick booster to the cube whose distance equals minDist. Nothing happens when
	/// even the nearest cube is not closer than viableMinDist. The break leaves only the row loop,
	/// so an equally near cube in another column is handled too. Each outcome clears
	/// checkingForPick, ungreys the boosters and reruns match checks after a delay.
	/// </summary>
	private void pickLogic(float minDist, float viableMinDist, float[,] cubeDistances)
	{
		if (minDist < viableMinDist)
		{
			for (int i = 0; i < LevelData.noOfPartitions; i++)
			{
				for (int j = 0; j < LevelData.noOfCubeRows; j++)
				{
					if (minDist == cubeDistances[i, j])
					{
						bool isSpecial = false;
						// A row-clearing (_H) cube clears its row 0.15 s later. isSpecial is set
						// only inside that delayed call, so the plain-cube branch below also runs
						// for this cube right away, where the _H test keeps it away from
						// destroyCubes and doTheShifting.
						if (GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_H
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_H
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_H
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_H
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_H
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_H
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_H
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
						{
							// A for loop's variables are shared across iterations, so the delayed
							// call needs its own copies.
							int iIndex = i;
							int jIndex = j;
							LeanTween.delayedCall(0.15f, () =>
							{
								Debug.Log("Pick 1");
								GameManager.blastingInViewZone = false;
								EffectManager.wheelShake(3);
								gameManager.destroyRow(iIndex, jIndex);
								isSpecial = true;
								GameManager.checkingForPick = false;
								getInstance().setGreyOutBoosterStatus(1, false);
							});
							GameManager.checkingForPick = false;
							getInstance().setGreyOutBoosterStatus(1, false);
							getInstance().setGreyOutBoosterStatus(2, false);
							getInstance().setGreyOutBoosterStatus(3, false);
							getInstance().setGreyOutBoosterStatus(4, false);
							// Match checks run at 0.5 s and again at 2 s; the first one also
							// reopens shooting.
							LeanTween.delayedCall(0.50f, () =>
							{
								Debug.Log("Pick 2");
								EffectManager.wheelShake(3);
								canShoot = true;
								gameManager.checkForMatches();
							});
							LeanTween.delayedCall(2.0f, () =>
							{
								Debug.Log("Pick 3");
								EffectManager.wheelShake(3);
								gameManager.checkForMatches();
							});
						}
						// A bomb (_B) cube is detonated at once, with the same follow-up match
						// checks.
						if (GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_B
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_B
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_B
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_B
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_B
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_B
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_B
						    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
						{
							Debug.Log("Pick 4");
							EffectManager.wheelShake(3);
							gameManager.destroyBomb(i, j);
							isSpecial = true;
							GameManager.checkingForPick = false;
							getInstance().setGreyOutBoosterStatus(1, false);
							getInstance().setGreyOutBoosterStatus(2, false);
							getInstance().setGreyOutBoosterStatus(3, false);
							getInstance().setGreyOutBoosterStatus(4, false);
							LeanTween.delayedCall(0.50f, () =>
							{
								Debug.Log("Pick 5");
								EffectManager.wheelShake(3);
								canShoot = true;
								gameManager.checkForMatches();
							});
							LeanTween.delayedCall(2.0f, () =>
							{
								Debug.Log("Pick 6");
								EffectManager.wheelShake(3);
								gameManager.checkForMatches();
							});
						}
						// Concrete loses one level per pick, on both the cube and its concrete
						// overlay. At level 1 or below both are hidden and the cube is marked for
						// destruction. Example: concreteLevel 3 becomes 2 and the cube stays.
						if (GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
						{
							Debug.Log("Pick 7");
							EffectManager.wheelShake(3);
							AudioManager.PlayPickBooster();
							EffectManager.PlayScoreEffect(GameManager.cubes[i, j].transform.position, GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType), 1000 + string.Empty);
							EffectManager.PlayConcreteHit(GameManager.cubes[i, j].transform.position);
							if (GameManager.cubes[i, j].GetComponent<Concrete>().concreteLevel <= 1)
							{
								Debug.Log("Pick 8");
								GameManager.cubes[i, j].SetActive(false);
								GameManager.concrete[i, j].SetActive(false);
								GameManager.cubes[i, j].GetComponent<Cube>().toBeDestroyed = true;
								GameManager.cubes[i, j].GetComponent<Concrete>().concreteLevel = 0;
								
								GameManager.concrete[i, j].GetComponent<Concrete>().concreteLevel = 0;
							}
							else
							{
								Debug.Log("Pick 9");
								GameManager.cubes[i, j].GetComponent<Concrete>().concreteLevel--;
								GameManager.concrete[i, j].GetComponent<Concrete>().concreteLevel--;
							}
							isSpecial = true;
							GameManager.checkingForPick = false;
							getInstance().setGreyOutBoosterStatus(1, false);
							getInstance().setGreyOutBoosterStatus(2, false);
							getInstance().setGreyOutBoosterStatus(3, false);
							getInstance().setGreyOutBoosterStatus(4, false);
							LeanTween.delayedCall(0.50f, () =>
							{
								canShoot = true;
								gameManager.checkForMatches();
							});
						}
						// A caged cube loses one cage level per pick, and the cage is removed when
						// its level was 1 or below. The cube itself stays and is not marked for
						// destruction.
						if (GameManager.cubes[i, j].GetComponent<Cube>().isCaged)
						{
							Debug.Log("Pick 10");
							AudioManager.PlayPickBooster();
							EffectManager.PlayScoreEffect(GameManager.cubes[i, j].transform.position, GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType), 1000 + string.Empty);
							EffectManager.PlayCageHit(GameManager.cubes[i, j].transform.position);
							if (GameManager.cubes[i, j].GetComponent<Cube>().isCaged)
							{
								Debug.Log("Pick 11");
								if (GameManager.cubes[i, j].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
								{
									GameManager.cubes[i, j].GetComponent<Cube>().setActiveCaged(false);
								}
								GameManager.cubes[i, j].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
								GameManager.cubes[i, j].GetComponent<Cube>().toBeDestroyed = false;
								EffectManager.wheelShake(3);
							}
							else
							{
								if (GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.BED1
								    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.BED2
								    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.BED3
								    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible
								    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker
								    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator)
								{
									return;
								}
								Debug.Log("Pick 12");
								GameManager.cubes[i, j].SetActive(false);
								GameManager.cubes[i, j].GetComponent<Cube>().toBeDestroyed = true;
								EffectManager.wheelShake(3);
							}
							isSpecial = true;
							GameManager.checkingForPick = false;
							getInstance().setGreyOutBoosterStatus(1, false);
							getInstance().setGreyOutBoosterStatus(2, false);
							getInstance().setGreyOutBoosterStatus(3, false);
							getInstance().setGreyOutBoosterStatus(4, false);
							LeanTween.delayedCall(0.50f, () =>
							{
								canShoot = true;
								gameManager.checkForMatches();
							});
						}
						
						// A plain cube: BED and invisible types end the method untouched. Any
						// other cube explodes and is marked, the board is cleared and shifted
						// unless it is an _H cube, and match checks follow 1.3 s later.
						if (!isSpecial)
						{
							Debug.Log("Pick 13");
							if (GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.BED1
							    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.BED2
							    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.BED3
							    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible
							    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker
							    || GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator)
							{
								return;
							}
							EffectManager.wheelShake(3);
							AudioManager.PlayPickBooster();
							EffectManager.PlayScoreEffect(GameManager.cubes[i, j].transform.position, GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType), 1000 + string.Empty);
							EffectManager.PlayMatchExplosion(i, j, GameManager.checkCubeType(GameManager.cubes[i, j].GetComponent<Cube>().cubeType));
							GameManager.cubes[i, j].GetComponent<Cube>().toBeDestroyed = true;
							if (GameManager.cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Color1_H
							    && GameManager.cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Color2_H
							    && GameManager.cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Color3_H
							    && GameManager.cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Color4_H
							    && GameManager.cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Color5_H
							    && GameManager.cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Color6_H
							    && GameManager.cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Color7_H
							    && GameManager.cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Color8_H)
							{
								gameManager.destroyCubes();
								gameManager.doTheShifting();
							}		
							LeanTween.delayedCall(1.30f, () =>
							{
								canShoot = true;
								gameManager.checkForMatches();
							});
							GameManager.checkingForPick = false;
							getInstance().setGreyOutBoosterStatus(1, false);
							getInstance().setGreyOutBoosterStatus(2, false);
							getInstance().setGreyOutBoosterStatus(3, false);
							getInstance().setGreyOutBoosterStatus(4, false);
						}
						
						// Stops scanning this column's rows after the first cube at the nearest
						// distance.
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Snaps the wheel to the nearest partition with the same rounding as Update, sets columnOnTop
	/// at once and clears rotationInProgress when the 0.2 s tween completes. The tween targets the
	/// raw index times the angle, while columnOnTop gets the mapped column. Example with 12
	/// partitions of 30 degrees at z 100: index 3, so the wheel settles at 90 degrees with column 9
	/// on top.
	/// </summary>
	void settleWheel()
	{
		int colOnTop = Mathf.FloorToInt(GameManager.theGameWheel.transform.rotation.eulerAngles.z / GameManager.angleOfRotation);
		if ((GameManager.theGameWheel.transform.rotation.eulerAngles.z % GameManager.angleOfRotation) > (GameManager.angleOfRotation / 2))
		{
			if (colOnTop >= (LevelData.noOfPartitions - 1))
				colOnTop = 0;
			else
				colOnTop++;
		}
		if (colOnTop == 0)
		{
			GameManager.columnOnTop = 0;
		}
		else
		{
			GameManager.columnOnTop = LevelData.noOfPartitions - colOnTop;
		}
		LeanTween.rotate(GameManager.theGameWheel, new Vector3(0, 0, colOnTop * GameManager.angleOfRotation), 0.20f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
		{
			rotationInProgress = false;
			checkHintsAfterRotation();
		});
	}
	
	/// <summary>
	/// Refreshes hints after a rotation only in gameMode 0 while zoomed out, and only when the
	/// GameManager reports hints already in view.
	/// </summary>
	public static void checkHintsAfterRotation()
	{
		if (LevelData.gameMode == 0 && GameManager.isZoomedOutMode)
		{
			if (gameManager.areExisitingHintsInViewZone())
			{
				GameManager.checkForNewHints();
			}
		}
	}
	
	/// <summary>
	/// Swaps two cubes in the GameManager grid, rewrites their x and y, reparents each under its
	/// new column and tweens both over 0.2 s to the height, scale and rotation of their new rows.
	/// In gameMode 0 height and scale grow with the row; gameMode 1 keeps a constant scale and a
	/// linear height.
	/// </summary>
	private void swapElements(int i, int j, int x, int y)
	{
		GameObject cubeTemp = GameManager.cubes[i, j];
		GameManager.cubes[i, j] = GameManager.cubes[x, y];
		GameManager.cubes[x, y] = cubeTemp;
		GameManager.cubes[i, j].GetComponent<Cube>().x = i;
		GameManager.cubes[i, j].GetComponent<Cube>().y = j;
		GameManager.cubes[i, j].transform.parent = GameManager.columns[i].transform;
		int row = j;
		
		float tempPosition = 0;
		float tempScale = 0;
		if (LevelData.gameMode == 0)
		{
			tempPosition = GameManager.defaultPosition + row * GameManager.incrPosition + GameManager.getIncrementPos(row);
			tempScale = GameManager.defaultScale + row * GameManager.incrementScale;
		}
		else if (LevelData.gameMode == 1)
		{
			tempScale = GameManager.defaultScale;
			tempPosition = GameManager.defaultPositionY + row * GameManager.incrPositionY;
		}
		
		LeanTween.moveLocal(GameManager.cubes[i, j], new Vector3(0.0f, tempPosition, 0), 0.2f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.scale(GameManager.cubes[i, j], new Vector3(tempScale, tempScale, tempScale), 0.2f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.rotateLocal(GameManager.cubes[i, j], Vector3.zero, 0.2f).setEase(LeanTweenType.easeInOutQuad);
		
		GameManager.cubes[x, y].GetComponent<Cube>().x = x;
		GameManager.cubes[x, y].GetComponent<Cube>().y = y;
		GameManager.cubes[x, y].transform.parent = GameManager.columns[x].transform;
		row = y;
		
		tempPosition = 0.0f;
		tempScale = 0.0f;
		if (LevelData.gameMode == 0)
		{
			tempPosition = GameManager.defaultPosition + row * GameManager.incrPosition + GameManager.getIncrementPos(row);
			tempScale = GameManager.defaultScale + row * GameManager.incrementScale;
		}
		else if (LevelData.gameMode == 1)
		{
			tempScale = GameManager.defaultScale;
			tempPosition = GameManager.defaultPositionY + row * GameManager.incrPositionY;
		}
		
		LeanTween.moveLocal(GameManager.cubes[x, y], new Vector3(0.0f, tempPosition, 0), 0.2f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.scale(GameManager.cubes[x, y], new Vector3(tempScale, tempScale, tempScale), 0.2f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.rotateLocal(GameManager.cubes[x, y], Vector3.zero, 0.2f).setEase(LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// Builds, for each column, the list of its non-blocker cells in row order. The outer index
	/// always equals the column. Example: in a 4-row level, column i with an Invisible_Blocker in
	/// row 1 gives (i,0), (i,2), (i,3), -1. A later -1 never overwrites an entry, because the write
	/// index never exceeds j. GameManager.cubes must be filled for all noOfRows rows.
	/// </summary>
	public static void GenerateSwipePath() {
		swipePathIndexI = new int[LevelData.noOfPartitions, LevelData.noOfRows];
		swipePathIndexJ = new int[LevelData.noOfPartitions, LevelData.noOfRows];
		int swipePathIndex = 0;
		for (int i = 0; i < LevelData.noOfPartitions; i++)
		{
			int validCubeIndex = 0;
			for (int j = 0; j < LevelData.noOfRows; j++)
			{
				swipePathIndexI[i, j] = -1;
				swipePathIndexJ[i, j] = -1;
				if (GameManager.cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker) {
					swipePathIndexI[swipePathIndex, validCubeIndex] = i;
					swipePathIndexJ[swipePathIndex, validCubeIndex] = j;
					validCubeIndex++;
				}
				
			}
			swipePathIndex++;
		}
	}
	
	/// <summary>
	/// Rotates one column to the left. It does nothing while rotating, blasting, showing the
	/// objective or level end, while left rotation is not allowed, or while the extra-moves offer
	/// is up. A rotTime of -1 means the 0.2 s default.
	/// </summary>
	public static void rotateWheelLeft(float rotTime)
	{
		if (rotationInProgress || GameManager.blasting || GameManager.showingObjective || GameManager.showingLevelEnd || !canRotateLeft)
		{
			return;
		}
		
		if (!gameManager.monetization.canShowExtraMoves)
		{
			Debug.Log("showing extra moves");
			return;
		}
		
		newlevelmapScript.getInstace().setInGameCamRotation(2,2);
		
		
		if (rotTime == -1)
		{
			rotTime = 0.2f;
		}
		// gameMode 0 turns the wheel by +angleOfRotation and updates columnOnTop immediately,
		// wrapping 0 to noOfPartitions - 1, so code that reads it during the tween already sees
		// the new column.
		if (LevelData.gameMode == 0)
		{
			rotationInProgress = true;
			LeanTween.rotateAround(GameManager.theGameWheel, Vector3.forward, GameManager.angleOfRotation, rotTime).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
			{
				rotationInProgress = false;
				checkHintsAfterRotation();
			});

			if (GameManager.columnOnTop == 0)
			{
				GameManager.columnOnTop = LevelData.noOfPartitions - 1;
			}
			else
			{
				GameManager.columnOnTop--;
			}
		}
		else if (LevelData.gameMode == 1)
		{
			// gameMode 1 ignores rotTime and slides every column one slot left in 0.0875 s. The
			// firstIndex column draws with the in-stencil material during the slide. When the
			// slide ends, that column jumps to the right end, gets the mask material back and
			// becomes lastIndex; firstIndex then advances with wrap, and columnOnTop increases,
			// the opposite of gameMode 0.
			rotTime = 0.0875f;
			AudioManager.PlayRotation();
			rotationInProgress = true;
			for (int i = 0; i < GameManager.columns[GameManager.firstIndex].transform.childCount; i++)
			{
				if (GameManager.columns[GameManager.firstIndex].transform.GetChild(i).name == "SingleCube(Clone)")
				{
					GameManager.columns[GameManager.firstIndex].transform.GetChild(i).transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = getInstance().drawInStencilMaterial;
				}
			}
			for (int i = 0; i < LevelData.noOfPartitions; i++)
			{
				LeanTween.moveLocal(GameManager.columns[i], new Vector3(GameManager.columns[i].transform.localPosition.x - GameManager.incrPositionX, GameManager.columns[i].transform.localPosition.y, GameManager.columns[i].transform.localPosition.z), rotTime).setEase(LeanTweenType.easeInOutQuad);
			}
			
			GameManager.makeBufferColumn(true, rotTime);
			LeanTween.delayedCall(rotTime, () =>
			{
				// Example with 12 columns: x becomes defaultPositionX + 11 * incrPositionX, the
				// rightmost slot.
				GameManager.columns[GameManager.firstIndex].transform.localPosition = new Vector3(GameManager.defaultPositionX + (GameManager.incrPositionX * (LevelData.noOfPartitions - 1)), GameManager.columns[GameManager.lastIndex].transform.localPosition.y, GameManager.columns[GameManager.lastIndex].transform.localPosition.z);
				for (int i = 0; i < GameManager.columns[GameManager.firstIndex].transform.childCount; i++)
				{
					if (GameManager.columns[GameManager.firstIndex].transform.GetChild(i).name == "SingleCube(Clone)")
					{
						GameManager.columns[GameManager.firstIndex].transform.GetChild(i).transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = getInstance().drawMaskStencilMaterial;
					}
				}
				rotationInProgress = false;
				checkHintsAfterRotation();
				GameManager.lastIndex = GameManager.firstIndex;
				if (GameManager.firstIndex == (LevelData.noOfPartitions - 1))
				{
					GameManager.firstIndex = 0;
				}
				else
				{
					GameManager.firstIndex++;
				}
				if (GameManager.columnOnTop >= (LevelData.noOfPartitions - 1))
				{
					GameManager.columnOnTop = 0;
				}
				else
				{
					GameManager.columnOnTop++;
				}
			});
			
		}
	}
	
	/// <summary>
	/// Mirror of rotateWheelLeft. In gameMode 0 it turns by -angleOfRotation and columnOnTop rises,
	/// wrapping to 0. In gameMode 1 the columns slide right, the lastIndex column jumps to
	/// defaultPositionX and becomes firstIndex, and columnOnTop falls.
	/// </summary>
	public static void rotateWheelRight(float rotTime)
	{
		if (rotationInProgress || GameManager.blasting || GameManager.showingObjective || GameManager.showingLevelEnd || !canRotateRight)
		{
			return;
		}
		
		if (!gameManager.monetization.canShowExtraMoves)
		{
			Debug.Log("showing extra moves");
			return;
		}
		
		newlevelmapScript.getInstace().setInGameCamRotation(1,2);
		if (rotTime == -1)
		{
			rotTime = 0.2f;
		}
		if (LevelData.gameMode == 0)
		{
			rotationInProgress = true;
			LeanTween.rotateAround(GameManager.theGameWheel, Vector3.forward, -GameManager.angleOfRotation, rotTime).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
			                                                                                                                                                             {
				rotationInProgress = false;
				checkHintsAfterRotation();
			});

			if (GameManager.columnOnTop >= (LevelData.noOfPartitions - 1))
			{
				GameManager.columnOnTop = 0;
			}
			else
			{
				GameManager.columnOnTop++;
			}
		}
		else if (LevelData.gameMode == 1)
		{
			rotTime = 0.0875f;
			AudioManager.PlayRotation();
			rotationInProgress = true;
			for (int i = 0; i < GameManager.columns[GameManager.lastIndex].transform.childCount; i++)
			{
				if (GameManager.columns[GameManager.lastIndex].transform.GetChild(i).name == "SingleCube(Clone)")
				{
					GameManager.columns[GameManager.lastIndex].transform.GetChild(i).transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = getInstance().drawInStencilMaterial;
				}
			}
			for (int i = 0; i < LevelData.noOfPartitions; i++)
			{
				LeanTween.moveLocal(GameManager.columns[i], new Vector3(GameManager.columns[i].transform.localPosition.x + GameManager.incrPositionX, GameManager.columns[i].transform.localPosition.y, GameManager.columns[i].transform.localPosition.z), rotTime).setEase(LeanTweenType.easeInOutQuad);
			}
			GameManager.makeBufferColumn(false, rotTime);
			LeanTween.delayedCall(rotTime, () =>
			{
				GameManager.columns[GameManager.lastIndex].transform.localPosition = new Vector3(GameManager.defaultPositionX, GameManager.columns[GameManager.lastIndex].transform.localPosition.y, GameManager.columns[GameManager.lastIndex].transform.localPosition.z);
				for (int i = 0; i < GameManager.columns[GameManager.lastIndex].transform.childCount; i++)
				{
					if (GameManager.columns[GameManager.lastIndex].transform.GetChild(i).name == "SingleCube(Clone)")
					{
						GameManager.columns[GameManager.lastIndex].transform.GetChild(i).transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = getInstance().drawMaskStencilMaterial;
					}
				}
				rotationInProgress = false;
				checkHintsAfterRotation();
				GameManager.firstIndex = GameManager.lastIndex;
				if (GameManager.lastIndex == 0)
				{
					GameManager.lastIndex = (LevelData.noOfPartitions - 1);
				}
				else
				{
					GameManager.lastIndex--;
				}
				if (GameManager.columnOnTop == 0)
				{
					GameManager.columnOnTop = LevelData.noOfPartitions - 1;
				}
				else
				{
					GameManager.columnOnTop--;
				}
			});
			
		}
	}

	
	/// <summary>
	/// Fires the shooter cube into the column on top. Guards return first: an out-of-range column,
	/// a blast, a switch press, a pinch, busy or disallowed states (with a click), a locked row or
	/// a concrete or caged first cell (with a cannot-shoot sound), open offers, and the one-shot
	/// close flags. An accepted shot takes one of three branches by shooter type, then deducts a
	/// move and restarts the hint timer.
	/// </summary>
	public static void shootCube()
	{
		if (GameManager.columnOnTop >= LevelData.noOfPartitions || GameManager.columnOnTop < 0)
		{
			return;
		}
		
		if (GameManager.blasting)
		{
			return;
		}
		if (switchAvoidShoot)
		{
			return;
		}
		if (pinchZoomed)
		{
			return;
		}
		if (shootInProgress || GameManager.showingObjective || GameManager.showingLevelEnd || !canShoot || rotationInProgress ||GameManager.buttonClicked)
		{
			AudioManager.PlayUIClick3();
			return;
		}
		GameManager.burstCounter = 0;
		AudioManager.StopZippySound();
		// With row locking on, a locked column on top refuses the shot; by this point burstCounter
		// has already been reset and the Zippy sound stopped.
		if (LevelData.rowLockingOn && GameManager.rowLocked[GameManager.columnOnTop])
		{
			AudioManager.playCannotShootSound();
			return;
		}
		
		// The first cell of the column on top must be neither concrete nor caged; this is checked
		// only on levels that contain either.
		if (LevelData.containsCage || LevelData.containsConcrete)
		{
			if (GameManager.cubes[GameManager.columnOnTop, 0].GetComponent<Cube>().cubeType == Cube.Type.Concrete
			    || GameManager.cubes[GameManager.columnOnTop, 0].GetComponent<Cube>().isCaged)
			{
				AudioManager.playCannotShootSound();
				return;
			}
		}
		
		if (!gameManager.monetization.canShowExtraMoves)
		{
			return;
		}

		if(!gameManager.monetization.canShowPowerUp)
		{
			return;
		}

		// Each close flag swallows exactly one shot attempt and clears itself.
		if (gameManager.monetization.closeAddMoves)
		{
			gameManager.monetization.closeAddMoves = false;
			return;
		}
		if (gameManager.monetization.closePowerUp)
		{
			gameManager.monetization.closePowerUp = false;
			return;
		}
		
		// On the auto-spin boss level, a shot attempt after a drag is dropped once.
		if (LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL && getInstance().isSwipe)
		{
			getInstance().isSwipe = false;
			return;
		}
		// Only the first accepted shot since Start counts toward the session counters.
		if (canAddToSessions)
		{
			StartScript.increaseExitAdSession(1);
			specialOfferScript.increaseShopSession(1);
			canAddToSessions = false;
		}
		
		
		hasShootedForBED = true;
		hasShooted = true;
		
		Cube shotCube = GameManager.shooterCube.GetComponent<Cube>();
		
		// shootJ is the first row, counting from 0, that holds a visible cube in the column on
		// top. It stays 0 when every cell is empty or invisible, and shootedJIndex then keeps its
		// previous value. Example: rows 0 and 1 Invisible and row 2 a color cube gives 2.
		int shootJ = 0;
		for (int i = 0; i < LevelData.noOfCubeRows; i++)
		{
			if (GameManager.cubes[GameManager.columnOnTop, i] != null && GameManager.cubes[GameManager.columnOnTop, i].GetComponent<Cube>() != null && GameManager.cubes[GameManager.columnOnTop, i].GetComponent<Cube>().cubeType != Cube.Type.Invisible && GameManager.cubes[GameManager.columnOnTop, i].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker && GameManager.cubes[GameManager.columnOnTop, i].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator)
			{
				
				shootJ = i;
				shootedJIndex = shootJ;
				break;
			}
		}

		if (!GameManager.blasting)
		{
			autoSpinDirection *= -1;
			
			gameManager.lastCageAddCounter++;

			LeanTween.cancel(GameManager.shooterCube);
			// blasting is cleared in this method only on the aborted path below, so further shots
			// and rotations are refused until it is cleared.
			shootInProgress = true;
			GameManager.blasting = true;
			shootedColumn = GameManager.columnOnTop;
			
			
			// Squash-and-stretch of the shooter anchor: five scale tweens chained by delay, back
			// to 1 by 0.65 s.
			LeanTween.scale(gameManager.shooterAnchor, new Vector3(1.1f, 0.9f, 1), 0.1f).setEase(LeanTweenType.easeInOutQuad);
			LeanTween.scale(gameManager.shooterAnchor, new Vector3(0.9f, 1.1f, 1), 0.1f).setDelay(0.1f).setEase(LeanTweenType.easeInOutQuad);
			LeanTween.scale(gameManager.shooterAnchor, new Vector3(1.05f, 0.95f, 1), 0.15f).setDelay(0.2f).setEase(LeanTweenType.easeInOutQuad);
			LeanTween.scale(gameManager.shooterAnchor, new Vector3(0.95f, 1.05f, 1), 0.15f).setDelay(0.35f).setEase(LeanTweenType.easeInOutQuad);
			LeanTween.scale(gameManager.shooterAnchor, new Vector3(1, 1, 1), 0.15f).setDelay(0.5f).setEase(LeanTweenType.easeInOutQuad);
			
			// Magic ball: the shooter flies into the column at row shootJ over 0.4 s and plays its
			// explosion on arrival. After 1 s the spent shooter is removed and a new next shooter
			// is created. No grid cubes are moved in this branch.
			if (shotCube.cubeType == Cube.Type.Magic_Ball)
			{
				GameManager.isMagicBall = true;
				
				// In gameMode 0 both special shots call zoomCamera(false) first.
				if (LevelData.gameMode == 0)
				{
					GameManager.zoomCamera(false);
				}
				
				AudioManager.PlayShoot();
				
				gameManager.waitForDestruction = 1;
				
				int row = shootJ;
				
				float tempPosition = 0;
				float tempScale = 0;
				if (LevelData.gameMode == 0)
				{
					tempPosition = GameManager.defaultPosition + row * GameManager.incrPosition + GameManager.getIncrementPos(row);
					tempScale = GameManager.defaultScale + row * GameManager.incrementScale;
				}
				else if (LevelData.gameMode == 1)
				{
					tempScale = GameManager.defaultScale;
					tempPosition = GameManager.defaultPositionY + row * GameManager.incrPositionY;
				}

				GameManager.shooterCube.transform.parent = GameManager.columns[GameManager.columnOnTop].transform;

				LeanTween.moveLocal(GameManager.shooterCube, new Vector3(0.0f, tempPosition, 0), 0.4f).setEase(LeanTweenType.easeInOutQuad)
					.setOnComplete(() =>
				{
					EffectManager.PlayMBExplosion(shootedColumn, shootedJIndex, GameManager.checkCubeType(GameManager.cubes[shootedColumn, shootedJIndex].GetComponent<Cube>().cubeType));
					EffectManager.PlayScoreEffect(GameManager.shooter.transform.position, GameManager.checkCubeType(GameManager.cubes[shootedColumn, shootedJIndex].GetComponent<Cube>().cubeType), 500 + string.Empty);
				});
				LeanTween.delayedCall(2.7f, () => { EffectManager.wheelShake(3); });
				LeanTween.scale(GameManager.shooterCube, new Vector3(tempScale, tempScale, tempScale), 0.2f).setEase(LeanTweenType.easeInOutQuad);
				
				GameManager.shooterCube.name.Replace("_ShooterCube", string.Empty);
				
				// The next shooter dips to y -0.4 and then settles at -0.27 while growing to
				// shooterScale.
				LeanTween.moveLocal(GameManager.nextShooter, new Vector3(0.0f, -0.4f, -1.4f), 0.225f).setEase(LeanTweenType.easeInOutQuad);
				LeanTween.moveLocal(GameManager.nextShooter, new Vector3(0.0f, -0.27f, -1.4f), 0.225f).setDelay(0.2f).setEase(LeanTweenType.easeInOutQuad);
				LeanTween.scale(GameManager.nextShooter, new Vector3(GameManager.shooterScale, GameManager.shooterScale, GameManager.shooterScale), 0.5f);

				getInstance().setGreyOutBoosterStatus(3, false);
				getInstance().setGreyOutBoosterStatus(4, false);
				getInstance().setGreyOutBoosterStatus(1, false);
				getInstance().setGreyOutBoosterStatus(2, false);
				// After 1 s the spent shooter is hidden, detached and nullified if it still
				// exists, and then the next shooter is promoted.
				LeanTween.delayedCall(1.0f, () =>
				{
					shootInProgress = false;
					if (GameManager.shooterCube != null)
					{
						GameManager.shooterCube.SetActive(false);
						GameManager.shooterCube.transform.parent = null;
						GameManager.nullifyCube(GameManager.shooterCube);
					}

					GameManager.assignNextShooter();
					// Random.Range with int bounds excludes the upper one, so the index runs from
					// 0 to maxColors - 1 and picks one of the level's colors.
					int randomIndex = UnityEngine.Random.Range(0, LevelData.maxColors);
					randomIndex = LevelData.levelColors[randomIndex];
					GameManager.nextShooter = GameManager.createNextShooter(randomIndex);
				});
			}
			else if (shotCube.isColorSwap)
			{
				AudioManager.PlayShoot();
				
				GameManager.isColorSwap = true;
				
				if (LevelData.gameMode == 0)
				{
					GameManager.zoomCamera(false);
				}
				
				gameManager.waitForDestruction = 1;
				
				int row = shootJ;
				
				float tempPosition = 0;
				float tempScale = 0;
				if (LevelData.gameMode == 0)
				{
					tempPosition = GameManager.defaultPosition + row * GameManager.incrPosition + GameManager.getIncrementPos(row);
					tempScale = GameManager.defaultScale + row * GameManager.incrementScale;
				}
				else if (LevelData.gameMode == 1)
				{
					tempScale = GameManager.defaultScale;
					tempPosition = GameManager.defaultPositionY + row * GameManager.incrPositionY;
				}

				GameManager.shooterCube.transform.parent = GameManager.columns[GameManager.columnOnTop].transform;

				LeanTween.moveLocal(GameManager.shooterCube, new Vector3(0.0f, tempPosition, 0), 0.4f).setEase(LeanTweenType.easeInOutQuad)
					.setOnComplete(() =>
				{
					EffectManager.PlayCSExplosion(shootedColumn, shootedJIndex, GameManager.checkCubeType(GameManager.cubes[shootedColumn, shootedJIndex].GetComponent<Cube>().cubeType), GameManager.checkCubeType(GameManager.shooterCube.GetComponent<Cube>().cubeType));
					EffectManager.PlayScoreEffect(GameManager.shooter.transform.position, GameManager.checkCubeType(GameManager.cubes[shootedColumn, shootedJIndex].GetComponent<Cube>().cubeType), 500 + string.Empty);
				});
				LeanTween.delayedCall(3.0f, () => { EffectManager.wheelShake(3); });
				LeanTween.scale(GameManager.shooterCube, new Vector3(tempScale, tempScale, tempScale), 0.2f).setEase(LeanTweenType.easeInOutQuad);
				
				GameManager.shooterCube.name.Replace("_ShooterCube", string.Empty);
				
				LeanTween.moveLocal(GameManager.nextShooter, new Vector3(GameManager.xNextShooterPos, -0.4f, -1.4f), 0.225f).setEase(LeanTweenType.easeInOutQuad);
				LeanTween.moveLocal(GameManager.nextShooter, new Vector3(0.0f, -0.27f, -1.4f), 0.225f).setDelay(0.2f).setEase(LeanTweenType.easeInOutQuad);
				LeanTween.scale(GameManager.nextShooter, new Vector3(GameManager.shooterScale, GameManager.shooterScale, GameManager.shooterScale), 0.5f);
				
				LeanTween.delayedCall(1.0f, () =>
				{
					if (GameManager.shooterCube != null)
					{
						shootInProgress = false;
						GameManager.shooterCube.SetActive(false);
						GameManager.shooterCube.transform.parent = null;
						GameManager.shooterCube.GetComponent<Cube>().setActiveColorSwap(false);
						GameManager.nullifyCube(GameManager.shooterCube);
					}

					GameManager.assignNextShooter();
					int randomIndex = UnityEngine.Random.Range(0, LevelData.maxColors);
					randomIndex = LevelData.levelColors[randomIndex];
					GameManager.nextShooter = GameManager.createNextShooter(randomIndex);
				});
				getInstance().setGreyOutBoosterStatus(3, false);
				getInstance().setGreyOutBoosterStatus(4, false);
				getInstance().setGreyOutBoosterStatus(1, false);
				getInstance().setGreyOutBoosterStatus(2, false);
			}
			else
			{
				// Normal shot, which pushes the column. The path is built row by row: where a cell
				// is caged or concrete, it steps to the left neighbour, otherwise the right one,
				// wrapping at the ends, and stays in the new column for the following rows. If
				// both neighbours are blocked, the shot is cancelled.
				AudioManager.PlayShoot();
				
				int[] path = new int[LevelData.noOfRows];
				int[] pathJ = new int[LevelData.noOfRows];
				int column = GameManager.columnOnTop;
				for (int j = 0; j < LevelData.noOfRows; j++)
				{
					if (GameManager.cubes[column, j].GetComponent<Cube>().isCaged
					    || GameManager.cubes[column, j].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
					{
						int _rightColumn = 0;
						int _leftColumn = 0;
						// Example with 12 columns: column 0 has neighbours 11 and 1, and column 11
						// has 10 and 0.
						if (column == 0)
						{
							_leftColumn = LevelData.noOfPartitions - 1;
						}
						else
						{
							_leftColumn = column - 1;
						}
						if (column == LevelData.noOfPartitions - 1)
						{
							_rightColumn = 0;
						}
						else
						{
							_rightColumn = column + 1;
						}
						
						if (!GameManager.cubes[_leftColumn, j].GetComponent<Cube>().isCaged
						    && GameManager.cubes[_leftColumn, j].GetComponent<Cube>().cubeType != Cube.Type.Concrete)
						{
							column = _leftColumn;
						}
						else if (!GameManager.cubes[_rightColumn, j].GetComponent<Cube>().isCaged
						         && GameManager.cubes[_rightColumn, j].GetComponent<Cube>().cubeType != Cube.Type.Concrete)
						{
							column = _rightColumn;
						}
						else
						{
							// On a cancelled shot blasting and shootInProgress are released, but
							// earlier effects of this call remain (spin reversal, cage counter,
							// hasShooted, session counters), and no move is deducted.
							shootInProgress = false;
							GameManager.blasting = false;
							return;
						}
					}
					
					path[j] = column;
					pathJ[j] = j;
				}
				
				
				int row = shootJ;
				
				float tempPosition = 0;
				float tempScale = 0;
				if (LevelData.gameMode == 0)
				{
					tempPosition = GameManager.defaultPosition + row * GameManager.incrPosition + GameManager.getIncrementPos(row);
					tempScale = GameManager.defaultScale + row * GameManager.incrementScale;
				}
				else if (LevelData.gameMode == 1)
				{
					tempScale = GameManager.defaultScale;
					tempPosition = GameManager.defaultPositionY + row * GameManager.incrPositionY;
				}
				
				// The shooter flies to row shootJ of the column on top over 0.3 s.
				LeanTween.moveLocal(GameManager.shooterCube, new Vector3(0.0f, tempPosition, 0), 0.3f).setEase(LeanTweenType.easeInOutQuad);
				LeanTween.scale(GameManager.shooterCube, new Vector3(tempScale, tempScale, tempScale), 0.3f).setEase(LeanTweenType.easeInOutQuad);
				
				bool checkForMatchesFlag = false;
				// The cube in the last row of the final path column is pushed out, so it is
				// detached from its column first.
				GameManager.cubes[column, LevelData.noOfRows - 1].transform.parent = null;
				// Shifts from the second-to-last row down to shootJ. Each visible cube moves to
				// the next visible row after it, so invisible cells keep their place. Example:
				// with rows 0 to 6 and row 4 invisible, the cube in row 3 moves to row 5.
				for (int i = LevelData.noOfRows - 2; i >= shootJ; i--)
				{
					if (GameManager.cubes[path[i], pathJ[i]] != null && GameManager.cubes[path[i], pathJ[i]].GetComponent<Cube>().cubeType != Cube.Type.Invisible && GameManager.cubes[path[i], pathJ[i]].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker && GameManager.cubes[path[i], pathJ[i]].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator)
					{
						int actualIndex = 1;
						for (int j = 1; i + j < LevelData.noOfRows; j++)
						{
							if (GameManager.cubes[path[i + j], pathJ[i + j]].GetComponent<Cube>().cubeType != Cube.Type.Invisible && GameManager.cubes[path[i + j], pathJ[i + j]].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker && GameManager.cubes[path[i + j], pathJ[i + j]].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator)
							{
								actualIndex = i + j;
								break;
							}
						}
						row = actualIndex;
						
						tempPosition = 0;
						tempScale = 0;
						if (LevelData.gameMode == 0)
						{
							tempPosition = GameManager.defaultPosition + row * GameManager.incrPosition + GameManager.getIncrementPos(row);
							tempScale = GameManager.defaultScale + row * GameManager.incrementScale;
						}
						else if (LevelData.gameMode == 1)
						{
							tempScale = GameManager.defaultScale;
							tempPosition = GameManager.defaultPositionY + row * GameManager.incrPositionY;
						}

						GameManager.cubes[path[actualIndex], pathJ[actualIndex]] = GameManager.cubes[path[i], pathJ[i]];
						GameManager.cubes[path[actualIndex], pathJ[actualIndex]].GetComponent<Cube>().x = path[actualIndex];
						GameManager.cubes[path[actualIndex], pathJ[actualIndex]].GetComponent<Cube>().y = pathJ[actualIndex];
						GameManager.cubes[path[actualIndex], pathJ[actualIndex]].transform.parent = GameManager.columns[path[actualIndex]].transform;


						// Rows at or beyond noOfCubeRows are overflow rows. Cubes sent there are
						// placed 3 units further out, and the first tween to finish hides the
						// overflow rows of the shot column.
						if (row >= LevelData.noOfCubeRows)
						{
							tempPosition += 3;
						}
						
						// A BED cube pushed into the last row records its cell in GameManager's
						// bed1 to bed3 coordinates.
						if (GameManager.cubes[path[actualIndex], pathJ[actualIndex]].GetComponent<Cube>().cubeType == Cube.Type.BED1
						    || GameManager.cubes[path[actualIndex], pathJ[actualIndex]].GetComponent<Cube>().cubeType == Cube.Type.BED2
						    || GameManager.cubes[path[actualIndex], pathJ[actualIndex]].GetComponent<Cube>().cubeType == Cube.Type.BED3)
						{
							if (pathJ[actualIndex] == LevelData.noOfRows - 1)
							{
								if (GameManager.cubes[path[actualIndex], pathJ[actualIndex]].GetComponent<Cube>().cubeType == Cube.Type.BED1)
								{
									GameManager.bed1I = path[actualIndex];
									GameManager.bed1J = pathJ[actualIndex];
								}
								if (GameManager.cubes[path[actualIndex], pathJ[actualIndex]].GetComponent<Cube>().cubeType == Cube.Type.BED2)
								{
									GameManager.bed2I = path[actualIndex];
									GameManager.bed2J = pathJ[actualIndex];
								}
								if (GameManager.cubes[path[actualIndex], pathJ[actualIndex]].GetComponent<Cube>().cubeType == Cube.Type.BED3)
								{
									GameManager.bed3I = path[actualIndex];
									GameManager.bed3J = pathJ[actualIndex];
								}
							}
						}
						
						// Cancels tweens still running on the cube so that this move takes over.
						LeanTween.cancel(GameManager.cubes[path[actualIndex], pathJ[actualIndex]]);
						LeanTween.moveLocal(GameManager.cubes[path[actualIndex], pathJ[actualIndex]], new Vector3(0.0f, tempPosition, 0), 0.4f).setEase(LeanTweenType.easeInOutQuad)
							.setOnComplete(() =>
						{
							shootInProgress = false;

							// checkForMatchesFlag is shared by all these callbacks, so only the
							// first tween to finish schedules the match check, 0.35 s later.
							if (!checkForMatchesFlag)
							{
								
								LeanTween.delayedCall(0.35f, () =>
								{
									gameManager.checkForMatches();
								});

								checkForMatchesFlag = true;

								for (int iIndex = LevelData.noOfCubeRows; iIndex < LevelData.noOfRows; iIndex++)
								{
									GameManager.cubes[shootedColumn, iIndex].SetActive(false);
								}
								
							}
						});
						LeanTween.scale(GameManager.cubes[path[actualIndex], pathJ[actualIndex]], new Vector3(tempScale, tempScale, tempScale), 0.4f).setEase(LeanTweenType.easeInOutQuad);
						LeanTween.rotateLocal(GameManager.cubes[path[actualIndex], pathJ[actualIndex]], new Vector3(1f, 1f, 1f), 0.4f).setEase(LeanTweenType.easeInOutQuad);
					}
				}
				
				// The shooter takes the freed cell at row shootJ of the path, becomes a board cube
				// with the suffix removed from its name, and gets its grid coordinates.
				GameManager.cubes[path[shootJ], pathJ[shootJ]] = GameManager.shooterCube;
				GameManager.cubes[path[shootJ], pathJ[shootJ]].transform.parent = GameManager.columns[path[shootJ]].transform;
				GameManager.cubes[path[shootJ], pathJ[shootJ]].transform.localRotation = Quaternion.identity;
				GameManager.cubes[path[shootJ], pathJ[shootJ]].name = GameManager.cubes[path[shootJ], pathJ[shootJ]].name.Replace("_ShooterCube", string.Empty);
				GameManager.cubes[path[shootJ], pathJ[shootJ]].GetComponent<Cube>().x = path[shootJ];
				GameManager.cubes[path[shootJ], pathJ[shootJ]].GetComponent<Cube>().y = pathJ[shootJ];

				LeanTween.moveLocal(GameManager.nextShooter, new Vector3(0.0f, -0.4f, -1.4f), 0.225f).setEase(LeanTweenType.easeInOutQuad);
				LeanTween.moveLocal(GameManager.nextShooter, new Vector3(0.0f, -0.27f, -1.4f), 0.225f).setDelay(0.2f).setEase(LeanTweenType.easeInOutQuad);
				LeanTween.scale(GameManager.nextShooter, new Vector3(GameManager.shooterScale, GameManager.shooterScale, GameManager.shooterScale), 0.5f);
				
				
				// After 0.2 s the next shooter becomes the current one and a new next shooter is
				// created. On level 1 step 2 it uses the level's start shooter instead of a random
				// color.
				LeanTween.delayedCall(0.20f, () =>
				{
					GameManager.assignNextShooter();
					int randomIndex = UnityEngine.Random.Range(0, LevelData.maxColors);
					randomIndex = LevelData.levelColors[randomIndex];
					if (LevelData.levelNo == 1 && TutorialCanvas.getInstance().level1TutorialObj.moveNo == 2)
					{
						
						GameManager.nextShooter = GameManager.createNextShooter(LevelData.shooterAtStart);
						StartScript.FTUE_LOG(Plugin.TUTORIAL_STEP_3);
					}
					else
					{
						GameManager.nextShooter = GameManager.createNextShooter(randomIndex);
					}
				});

				
				
				// Level 1 steps that advance on a shot. Step 1 locks input, then after 0.39 s
				// pauses every tween except the tutorial's own and highlights three cells of
				// column 8. The next press resumes the tweens through checkTutorialInput.
				if (!tutorial1Done)
				{
					if (LevelData.levelNo == 1 && TutorialCanvas.getInstance().level1TutorialObj.moveNo == 1 && !waitingForTutorial)
					{
						waitingForTutorial = true;
						TutorialCanvas.getInstance().level1TutorialObj.hideCurrentMove();
						TutorialCanvas.getInstance().level1TutorialObj.showNextMove();
						LeanTween.delayedCall(0.39f, () =>
						{
							LeanTween.pauseAll();
							TutorialCanvas.getInstance().level1TutorialObj.unpauseLeanTweens();
							waitingForTutorial = false;
							gameManager.greenParHolder.gameObject.SetActive(false);
							Vector2[] checkCubeArr = new Vector2[] { new Vector2(8, 0), new Vector2(8, 1), new Vector2(8, 2) };
							stopTutAnim = false;
							instance.animateTutBaseElements(checkCubeArr);
						});
						canShoot = false;
						canRotateLeft = false;
						canRotateRight = false;
						canSwitch = false;

						StartScript.FTUE_LOG(Plugin.TUTORIAL_STEP_2);

					}
					else if (LevelData.levelNo == 1 && TutorialCanvas.getInstance().level1TutorialObj.moveNo == 4 && !waitingForTutorial)
					{
						// Step 4 allows only shooting, then after 0.39 s shows the next step,
						// pauses the board and highlights cells (5,1), (5,2) and (4,2).
						TutorialCanvas.getInstance().level1TutorialObj.hideCurrentMove();
						canShoot = true;
						canRotateLeft = false;
						canRotateRight = false;
						canSwitch = false;

						StartScript.FTUE_LOG(Plugin.TUTORIAL_STEP_5);

						LeanTween.delayedCall(0.39f, () =>
						{
							TutorialCanvas.getInstance().level1TutorialObj.showNextMove();
							LeanTween.pauseAll();
							TutorialCanvas.getInstance().level1TutorialObj.unpauseLeanTweens();
							waitingForTutorial = false;
							gameManager.greenParHolder.gameObject.SetActive(false);
							Vector2[] checkCubeArr = new Vector2[] { new Vector2(5, 1), new Vector2(5, 2), new Vector2(4, 2) };
							stopTutAnim = false;
							instance.animateTutBaseElements(checkCubeArr);
						});
					}
				}
				
				
				
				// Level 4 steps 0 and 2 lock input and pause the board the same way after 0.35 s,
				// then highlight neighbouring cells. A true entry in negativeDelays makes that
				// cell pulse together with the one before it.
				if (!tutorial4Done)
				{
					if (LevelData.levelNo == 4 && TutorialCanvas.getInstance().level4TutorialObj.moveNo == 0 && !waitingForTutorial)
					{
						TutorialCanvas.getInstance().level4TutorialObj.hideCurrentMove();
						TutorialCanvas.getInstance().level4TutorialObj.showNextMove();
						waitingForTutorial = true;
						LeanTween.delayedCall(0.35f, () =>
						{
							LeanTween.pauseAll();
							TutorialCanvas.getInstance().level4TutorialObj.unpauseLeanTweens();
							waitingForTutorial = false;
							
							gameManager.greenParHolder.gameObject.SetActive(false);
							
							Vector2[] validCubes = new Vector2[] { new Vector2(5, 0), new Vector2(5, 1), new Vector2(6, 1), new Vector2(4, 1) };
							bool[] negativeDelays = new bool[] { false, false, false, true };
							stopTutAnim = false;
							instance.animateTutBaseElements(validCubes, negativeDelays, Cube.Type.Invisible);
						});
						canShoot = false;
						canRotateLeft = false;
						canRotateRight = false;
						canSwitch = false;

					}
					else if (LevelData.levelNo == 4 && TutorialCanvas.getInstance().level4TutorialObj.moveNo == 2 && !waitingForTutorial)
					{
						TutorialCanvas.getInstance().level4TutorialObj.hideCurrentMove();
						TutorialCanvas.getInstance().level4TutorialObj.showNextMove();

						waitingForTutorial = true;
						
						LeanTween.delayedCall(0.35f, () =>
						{
							LeanTween.pauseAll();
							TutorialCanvas.getInstance().level4TutorialObj.unpauseLeanTweens();
							waitingForTutorial = false;

							gameManager.greenParHolder.gameObject.SetActive(false);
							Vector2[] validCubes = new Vector2[] { new Vector2(5, 1), new Vector2(5, 0), new Vector2(5, 2), new Vector2(4, 2), new Vector2(4, 1), new Vector2(4, 0), new Vector2(6, 0), new Vector2(6, 1), new Vector2(6, 2) };
							bool[] negativeDelays = new bool[] { false, false, true, true, true, true, true, true, true };
							stopTutAnim = false;
							instance.animateTutBaseElements(validCubes, negativeDelays, GameManager.cubes[5, 1].GetComponent<Cube>().cubeType);
						});
						canShoot = false;
						canRotateLeft = false;
						canRotateRight = false;
						canSwitch = false;
					}
					
				}
				
				
				
				// Level 7 steps 0 and 2 follow the same pattern. Step 2 also calls
				// zoomCamera(false) and highlights the whole of row 2 from the centre outwards in
				// pairs.
				if (!tutorial7Done)
				{
					if (LevelData.levelNo == 7 && TutorialCanvas.getInstance().level7TutorialObj.moveNo == 0 && !waitingForTutorial)
					{
						TutorialCanvas.getInstance().level7TutorialObj.hideCurrentMove();
						TutorialCanvas.getInstance().level7TutorialObj.showNextMove();
						waitingForTutorial = true;
						LeanTween.delayedCall(0.3f, () =>
						{
							LeanTween.pauseAll();
							TutorialCanvas.getInstance().level7TutorialObj.unpauseLeanTweens();
							waitingForTutorial = false;
							gameManager.greenParHolder.gameObject.SetActive(false);
							
							Vector2[] validCubes = new Vector2[] { new Vector2(5, 1), new Vector2(6, 1), new Vector2(4, 1), new Vector2(6, 2), new Vector2(4, 2) };
							bool[] negativeDelays = new bool[] { false, false, true, false, true };
							stopTutAnim = false;
							instance.animateTutBaseElements(validCubes, negativeDelays, Cube.Type.Invisible);
						});
						canShoot = false;
						canRotateLeft = false;
						canRotateRight = false;
						canSwitch = false;

					}
					else if (LevelData.levelNo == 7 && TutorialCanvas.getInstance().level7TutorialObj.moveNo == 2 && !waitingForTutorial)
					{
						TutorialCanvas.getInstance().level7TutorialObj.hideCurrentMove();
						TutorialCanvas.getInstance().level7TutorialObj.showNextMove();
						GameManager.cameraMoving = false;
						GameManager.zoomCamera(false);

						waitingForTutorial = true;
						
						LeanTween.delayedCall(0.39f, () =>
						{
							LeanTween.pauseAll();
							TutorialCanvas.getInstance().level7TutorialObj.unpauseLeanTweens();
							
							waitingForTutorial = false;

							gameManager.showColumnHint(GameManager.columnOnTop, false, Cube.Type.Color1);
							gameManager.greenParHolder.gameObject.SetActive(false);
							Vector2[] validCubes = new Vector2[] { new Vector2(5, 2), new Vector2(6, 2), new Vector2(4, 2), new Vector2(7, 2), new Vector2(3, 2), new Vector2(8, 2), new Vector2(2, 2), new Vector2(9, 2), new Vector2(1, 2), new Vector2(10, 2), new Vector2(0, 2), new Vector2(11, 2) };
							bool[] negativeDelays = new bool[] { false, false, true, false, true, false, true, false, true, false, true, false };
							stopTutAnim = false;
							instance.animateTutBaseElements(validCubes, negativeDelays, GameManager.cubes[5, 2].GetComponent<Cube>().cubeType);
						});
						canShoot = false;
						canRotateLeft = false;
						canRotateRight = false;
						canSwitch = false;
					}
					
				}
				
				// Level 10 step 0 locks input and shows the next step and the color swap icon
				// after 5 s.
				if (!tutorial10Done)
				{
					if (LevelData.levelNo == 10 && TutorialCanvas.getInstance().level10TutorialObj.moveNo == 0 && !waitingForTutorial)
					{
						waitingForTutorial = true;
						TutorialCanvas.getInstance().level10TutorialObj.hideCurrentMove();
						LeanTween.delayedCall(5.0f, () =>
						{
							TutorialCanvas.getInstance().level10TutorialObj.showNextMove();
							showBoosterTutorialSteady(colorSwapIconForTutorial);
							waitingForTutorial = false;
						});
						gameManager.showColumnHint(GameManager.columnOnTop, false, Cube.Type.Color1);
						canShoot = false;
						canRotateLeft = false;
						canRotateRight = false;
						canSwitch = false;

					}
				}
				if (!tutorial11Done)
				{
					// Level 11 step 0 does the same for the magic booster after 6 s, without
					// setting waitingForTutorial.
					if (LevelData.levelNo == 11 && TutorialCanvas.getInstance().level11TutorialObj.moveNo == 0 && !waitingForTutorial)
					{
						TutorialCanvas.getInstance().level11TutorialObj.hideCurrentMove();
						LeanTween.delayedCall(6.0f, () =>
						{
							TutorialCanvas.getInstance().level11TutorialObj.showNextMove();
							showBoosterTutorialSteady(magicBoosterIconForTutorial);
						});
						gameManager.showColumnHint(GameManager.columnOnTop, false, Cube.Type.Color1);
						canShoot = false;
						canRotateLeft = false;
						canRotateRight = false;
						canSwitch = false;

					}
				}
				
			}
			
			
			// Moves are deducted only on move-limited levels with moves left; a pending free move
			// from ModalBooster is used up instead.
			if (!LevelData.isTimeLevel && LevelData.currentMoves > 0)
			{
				if (!ModalBooster.cannotDeductMove)
				{
					LevelData.currentMoves--;
					HUDS.UpdateMoveDisplay();
				}
				else
				{
					ModalBooster.cannotDeductMove = false;
				}
				
			}
			
			
			// Restarts the idle timer and allows the next hint check.
			LastShootTime = TotalGameTime;
			GameManager.checkedForHints = false;
			hasShootedForBED = true;
		}
	}
	
	/// <summary>
	/// Shows the booster tutorial steady.
	/// </summary>
	/// <param name="gameObj">Game object.</param>
	public static void showBoosterTutorialSteady(UITransformHandler gameObj)
	{
		// Places the icon at its activePosition at double scale, without animation.
		gameObj.gameObject.SetActive(true);
		gameObj.transform.localPosition = gameObj.activePosition;
		gameObj.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
	}
	
	/// <summary>
	/// Pulses the icon to 1.5 times its inactive scale over the first half of animTime and back
	/// over the second half. It then moves the icon first among its siblings, so later siblings
	/// draw over it.
	/// </summary>
	public static void boostersTutorialAnim(UITransformHandler gameObj, float animTime)
	{
		gameObj.gameObject.SetActive(true);
		LeanTween.scale(gameObj.gameObject, gameObj.inActiveScale * 1.5f, animTime * 0.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.scale(gameObj.gameObject, gameObj.inActiveScale, animTime * 0.5f).setDelay(animTime * 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
		                                                                                                                                                              {
			gameObj.GetComponent<RectTransform>().SetAsFirstSibling();
		});
	}
	
	/// <summary>
	/// Moves the object in local space over time seconds along a Bezier path built from pos1, pos3,
	/// pos2 and pos4 in that order; callers pass the icon's current position first and the HUD
	/// icon's position last.
	/// </summary>
	public static void playBezirEffect(UITransformHandler UIgameObject, Vector3 pos1, Vector3 pos2, Vector3 pos3, Vector3 pos4, float time, float delay)
	{
		
		LTBezierPath ltPath = new LTBezierPath(new Vector3[] { pos1, pos3, pos2, pos4 });
		LeanTween.moveLocal(UIgameObject.gameObject, ltPath.pts, time).setOrientToPath(false).setEase(LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// Advances tutorials on a new press. Each step is keyed by level, the tutorial's moveNo and a
	/// clear waitingForTutorial. It resumes tweens paused by shootCube, shows or hides steps and
	/// sets permissions, and usually sets clickEnd so the dismissing press does nothing else.
	/// Finishing a tutorial writes its Done pref and saves through DataSaver.
	/// </summary>
	private void checkTutorialInput()
	{
		if (!tutorial1Done)
		{
			// Step 2 allows only leftward rotation; clickEnd keeps this press from dragging, so
			// the rotation starts with the next press.
			if (LevelData.levelNo == 1 && TutorialCanvas.getInstance().level1TutorialObj.moveNo == 2 && !waitingForTutorial)
			{
				LeanTween.resumeAll();
				TutorialCanvas.getInstance().level1TutorialObj.hideCurrentMove();
				TutorialCanvas.getInstance().level1TutorialObj.showNextMove();
				canRotateLeft = true;
				canRotateRight = false;
				canShoot = false;
				canSwitch = false;
				clickEnd = true;
				StartScript.FTUE_LOG(Plugin.TUTORIAL_STEP_3);
			}
			
			// Step 5 ends the level 1 tutorial and reopens every action.
			if (LevelData.levelNo == 1 && TutorialCanvas.getInstance().level1TutorialObj.moveNo == 5 && !waitingForTutorial)
			{
				LeanTween.resumeAll();
				TutorialCanvas.getInstance().level1TutorialObj.hideCurrentMove();
				StartScript.FTUE_LOG(Plugin.TUTORIAL_STEP_6);
				canShoot = true;
				canRotateLeft = true;
				canRotateRight = true;
				canSwitch = true;
				clickEnd = true;
				PlayerPrefs.SetInt("Tutorial1Done", 1);
				ZipsackInGame.getInstance().showUpDownAnimObj();
				tutorial1Done = true;
				DataSaver.getInstance().setData();
			}
			
			
		}
		
		if (!tutorial4Done)
		{
			// Level 4 step 1 allows only shooting; after 2 s it shows the next step, and 0.75 s
			// later it hints the column.
			if (LevelData.levelNo == 4 && TutorialCanvas.getInstance().level4TutorialObj.moveNo == 1 && !waitingForTutorial)
			{
				LeanTween.resumeAll();
				TutorialCanvas.getInstance().level4TutorialObj.hideCurrentMove();
				waitingForTutorial = true;
				LeanTween.delayedCall(2.0f, () =>
				                      {
					TutorialCanvas.getInstance().level4TutorialObj.showNextMove();
					waitingForTutorial = false;
					LeanTween.delayedCall(0.75f, () =>
					                      {
						gameManager.showColumnHint(GameManager.columnOnTop, false, Cube.Type.Color1);
					});
				});
				canRotateLeft = false;
				canRotateRight = false;
				canShoot = true;
				canSwitch = false;
				clickEnd = true;
			}
			
			// Step 3 finishes level 4 and raises moveNo to 4, so the step-4 block below also runs
			// in this same call and raises it to 5.
			if (LevelData.levelNo == 4 && TutorialCanvas.getInstance().level4TutorialObj.moveNo == 3 && !waitingForTutorial)
			{
				LeanTween.resumeAll();
				TutorialCanvas.getInstance().level4TutorialObj.hideCurrentMove();
				waitingForTutorial = false;
				canRotateLeft = true;
				canRotateRight = true;
				canShoot = true;
				canSwitch = true;
				clickEnd = true;
				PlayerPrefs.SetInt("Tutorial4Done", 1);
				tutorial4Done = true;
				TutorialCanvas.getInstance().level4TutorialObj.moveNo++;
				ZipsackInGame.getInstance().showUpDownAnimObj();
				DataSaver.getInstance().setData();
			}
			
			if (LevelData.levelNo == 4 && TutorialCanvas.getInstance().level4TutorialObj.moveNo == 4 && !waitingForTutorial)
			{
				TutorialCanvas.getInstance().level4TutorialObj.hideCurrentMove();
				
				canRotateLeft = true;
				canRotateRight = true;
				canShoot = true;
				canSwitch = true;
				clickEnd = true;
				ZipsackInGame.getInstance().showUpDownAnimObj();
				PlayerPrefs.SetInt("Tutorial4Done", 1);
				tutorial4Done = true;
				TutorialCanvas.getInstance().level4TutorialObj.moveNo++;
				DataSaver.getInstance().setData();
			}
		}
		
		if (!tutorial7Done)
		{
			// Level 7 step 1 allows only shooting and hints the column after 2 s.
			if (LevelData.levelNo == 7 && TutorialCanvas.getInstance().level7TutorialObj.moveNo == 1 && !waitingForTutorial)
			{
				LeanTween.resumeAll();
				TutorialCanvas.getInstance().level7TutorialObj.hideCurrentMove();
				TutorialCanvas.getInstance().level7TutorialObj.showNextMove();
				canRotateLeft = false;
				canRotateRight = false;
				canShoot = true;
				canSwitch = false;
				
				LeanTween.delayedCall(2.0f, () =>
				                      {
					gameManager.showColumnHint(GameManager.columnOnTop, false, Cube.Type.Color1);
				});
				clickEnd = true;
			}
			
			// As on level 4, step 3 finishes the tutorial and the step-4 block below then runs in
			// the same call.
			if (LevelData.levelNo == 7 && TutorialCanvas.getInstance().level7TutorialObj.moveNo == 3 && !waitingForTutorial)
			{
				LeanTween.resumeAll();
				waitingForTutorial = false;
				TutorialCanvas.getInstance().level7TutorialObj.hideCurrentMove();
				canRotateLeft = true;
				canRotateRight = true;
				canShoot = true;
				canSwitch = true;
				clickEnd = true;
				PlayerPrefs.SetInt("Tutorial7Done", 1);
				tutorial7Done = true;
				TutorialCanvas.getInstance().level7TutorialObj.moveNo++;
				ZipsackInGame.getInstance().showUpDownAnimObj();
				DataSaver.getInstance().setData();
			}
			
			if (LevelData.levelNo == 7 && TutorialCanvas.getInstance().level7TutorialObj.moveNo == 4 && !waitingForTutorial)
			{
				TutorialCanvas.getInstance().level7TutorialObj.hideCurrentMove();
				
				canRotateLeft = true;
				canRotateRight = true;
				canShoot = true;
				canSwitch = true;
				clickEnd = true;
				PlayerPrefs.SetInt("Tutorial7Done", 1);
				tutorial7Done = true;
				TutorialCanvas.getInstance().level7TutorialObj.moveNo++;
				ZipsackInGame.getInstance().showUpDownAnimObj();
				DataSaver.getInstance().setData();
			}
		}
		
		if (!tutorial10Done)
		{
			// Level 10 step 1 reparents the tutorial icon under the HUD button, keeping its world
			// position. The icon flies there along a Bezier path while pulsing. The color swap
			// booster unlocks after 1 s, when only shooting is allowed.
			if (LevelData.levelNo == 10 && TutorialCanvas.getInstance().level10TutorialObj.moveNo == 1 && !waitingForTutorial)
			{
				if (waitingForTutorial)
				{
					return;
				}
				TutorialCanvas.getInstance().level10TutorialObj.hideCurrentMove();
				waitingForTutorial = true;
				colorSwapIconForTutorial.gameObject.transform.SetParent(colorSwapInHUD.transform, true);
				playBezirEffect(colorSwapIconForTutorial, colorSwapIconForTutorial.transform.localPosition, new Vector3(-80.8f, -76.0f, 0.0f), new Vector3(-53.3f, 1.4f, 0.0f), colorSwapIconInHUD.transform.localPosition, 1.0f, 0.0f);
				boostersTutorialAnim(colorSwapIconForTutorial, 1.0f);
				unlockColorSwap(1.0f);
				LeanTween.delayedCall(1.0f, () =>
				                      {
					
					TutorialCanvas.getInstance().level10TutorialObj.showNextMove();
					waitingForTutorial = false;
					canRotateLeft = false;
					canRotateRight = false;
					canShoot = true;
					canSwitch = false;
					clickEnd = true;
				});
			}
			else if (LevelData.levelNo == 10 && TutorialCanvas.getInstance().level10TutorialObj.moveNo == 2 && !waitingForTutorial)
			{
				TutorialCanvas.getInstance().level10TutorialObj.hideCurrentMove();
				
				canRotateLeft = true;
				canRotateRight = true;
				canShoot = true;
				canSwitch = true;
				clickEnd = true;
				PlayerPrefs.SetInt("Tutorial10Done", 1);
				tutorial10Done = true;
				TutorialCanvas.getInstance().level10TutorialObj.moveNo++;
				ZipsackInGame.getInstance().showUpDownAnimObj();
				DataSaver.getInstance().setData();
			}
		}
		
		if (!tutorial11Done)
		{
			// Level 11 step 1 does the same for the magic booster.
			if (LevelData.levelNo == 11 && TutorialCanvas.getInstance().level11TutorialObj.moveNo == 1 && !waitingForTutorial)
			{
				if (waitingForTutorial)
				{
					return;
				}
				TutorialCanvas.getInstance().level11TutorialObj.hideCurrentMove();
				waitingForTutorial = true;
				magicBoosterIconForTutorial.gameObject.transform.SetParent(magicBoosterInHUD.transform, true);
				playBezirEffect(magicBoosterIconForTutorial, magicBoosterIconForTutorial.transform.localPosition, new Vector3(-80.8f, -76.0f, 0.0f), new Vector3(-53.3f, 1.4f, 0.0f), magicBoosterIconInHUD.transform.localPosition, 1.0f, 0.0f);
				boostersTutorialAnim(magicBoosterIconForTutorial, 1.0f);
				unlockMagicBooster(1.0f);
				LeanTween.delayedCall(1.0f, () =>
				                      {
					
					TutorialCanvas.getInstance().level11TutorialObj.showNextMove();
					waitingForTutorial = false;
					canRotateLeft = false;
					canRotateRight = false;
					canShoot = true;
					canSwitch = false;
					clickEnd = true;
				});
			}
			else if (LevelData.levelNo == 11 && TutorialCanvas.getInstance().level11TutorialObj.moveNo == 2 && !waitingForTutorial)
			{
				TutorialCanvas.getInstance().level11TutorialObj.hideCurrentMove();
				
				canRotateLeft = true;
				canRotateRight = true;
				canShoot = true;
				canSwitch = true;
				clickEnd = true;
				PlayerPrefs.SetInt("Tutorial11Done", 1);
				tutorial11Done = true;
				TutorialCanvas.getInstance().level11TutorialObj.moveNo++;
				ZipsackInGame.getInstance().showUpDownAnimObj();
				DataSaver.getInstance().setData();
			}
		}
		
		// Levels 12 and 13 finish on their first press: the icon flies to its HUD slot, every
		// action reopens at once, and the pick or shuffle booster unlocks after 1 s. Their Done
		// prefs use the lower-case keys that Start reads.
		if (!tutorial12Done && LevelData.levelNo == 12 && TutorialCanvas.getInstance().level12TutorialObj.moveNo == 0 && !waitingForTutorial)
		{
			if (waitingForTutorial)
			{
				return;
			}
			waitingForTutorial = true;
			TutorialCanvas.getInstance().level12TutorialObj.hideCurrentMove();
			pickIconForTutorial.gameObject.transform.SetParent(pickBoosterInHUD.transform, true);
			boostersTutorialAnim(pickIconForTutorial, 1.0f);
			playBezirEffect(pickIconForTutorial, pickIconForTutorial.transform.localPosition, new Vector3(-80.8f, -76.0f, 0.0f), new Vector3(-53.3f, 1.4f, 0.0f), pickBoosterIconInHUD.transform.localPosition, 1.0f, 0.0f);
			clickEnd = true;
			canShoot = true;
			canRotateLeft = true;
			canRotateRight = true;
			canSwitch = true;
			unlockPickBooster(1.0f);
			
			PlayerPrefs.SetInt("tutorial12Done", 1);
			ZipsackInGame.getInstance().showUpDownAnimObj();
			tutorial12Done = true;
			TutorialCanvas.getInstance().level12TutorialObj.moveNo++;
			DataSaver.getInstance().setData();
		}
		if (!tutorial13Done && LevelData.levelNo == 13 && TutorialCanvas.getInstance().level13TutorialObj.moveNo == 0 && !waitingForTutorial)
		{
			if (waitingForTutorial)
			{
				return;
			}
			waitingForTutorial = true;
			TutorialCanvas.getInstance().level13TutorialObj.hideCurrentMove();
			shuffleIconForTutorial.gameObject.transform.SetParent(shuffleBoosterInHUD.transform, true);
			boostersTutorialAnim(shuffleIconForTutorial, 1.0f);
			playBezirEffect(shuffleIconForTutorial, shuffleIconForTutorial.transform.localPosition, new Vector3(-70.8f, -66.0f, 0.0f), new Vector3(-43.3f, 0.4f, 0.0f), shuffleBoosterIconInHUD.transform.localPosition, 1.0f, 0.0f);
			clickEnd = true;
			canShoot = true;
			canRotateLeft = true;
			canRotateRight = true;
			canSwitch = true;
			unlockShuffleBooster(1.0f);
			
			PlayerPrefs.SetInt("tutorial13Done", 1);
			ZipsackInGame.getInstance().showUpDownAnimObj();
			tutorial13Done = true;
			TutorialCanvas.getInstance().level13TutorialObj.moveNo++;
			DataSaver.getInstance().setData();
		}
		
		// Boss intros: the first press on each boss level hides the intro and resumes play through
		// continueGameAfterBossIntro.
		if (LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL && TutorialCanvas.getInstance().level20TutorialObj.moveNo == 0 && !waitingForTutorial)
		{
			TutorialCanvas.getInstance().level20TutorialObj.hideCurrentMove();
			gameManager.continueGameAfterBossIntro();
			TutorialCanvas.getInstance().level20TutorialObj.moveNo++;
		}
		if (LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL && TutorialCanvas.getInstance().level40TutorialObj.moveNo == 0 && !waitingForTutorial)
		{
			TutorialCanvas.getInstance().level40TutorialObj.hideCurrentMove();
			gameManager.continueGameAfterBossIntro();
			TutorialCanvas.getInstance().level40TutorialObj.moveNo++;
		}
		if (LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL && TutorialCanvas.getInstance().level60TutorialObj.moveNo == 0 && !waitingForTutorial)
		{
			
			TutorialCanvas.getInstance().level60TutorialObj.hideCurrentMove();
			gameManager.continueGameAfterBossIntro();
			TutorialCanvas.getInstance().level60TutorialObj.moveNo++;
		}
		if (LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL && TutorialCanvas.getInstance().level80TutorialObj.moveNo == 0 && !waitingForTutorial)
		{
			TutorialCanvas.getInstance().level80TutorialObj.hideCurrentMove();
			gameManager.continueGameAfterBossIntro();
			TutorialCanvas.getInstance().level80TutorialObj.moveNo++;

		}
	}
	
	/// <summary>
	/// Greys out (status true) or restores (false) one booster's icon and counter colour and its
	/// HUD animation: 1 is pick, 2 shuffle, 3 color swap and 4 magic. Locked boosters are left as
	/// they are. Only values 1 to 4 are valid, because other values leave the references null.
	/// </summary>
	public  void setGreyOutBoosterStatus(int no, bool status)
	{
		Color tempColor = Color.white;
		Image tempImgHud = null;
		Text tempTextHud = null;
		HudElementScript tempHudElement = null;
		
		if (no == 1)
		{
			tempImgHud = pickBoosterIconInHUD.GetComponent<Image>();
			tempTextHud = pickBoosterNos;
			tempHudElement = pickBoosterInHUD.GetComponent<HudElementScript>();
		}
		else if (no == 2)
		{
			tempImgHud = shuffleBoosterIconInHUD.GetComponent<Image>();
			tempTextHud = shuffleBoosterNos;
			tempHudElement = shuffleBoosterInHUD.GetComponent<HudElementScript>();
		}
		else if (no == 3)
		{
			tempImgHud = colorSwapIconInHUD.GetComponent<Image>();
			tempTextHud = colorSwapBoosterNos;
			tempHudElement = colorSwapInHUD.GetComponent<HudElementScript>();
		}
		else if (no == 4)
		{
			tempImgHud = magicBoosterIconInHUD.GetComponent<Image>();
			tempTextHud = magicBoosterNos;
			tempHudElement = magicBoosterInHUD.GetComponent<HudElementScript>();
		}
		if (no == 1)
		{
			if (PlayerPrefs.GetInt("lockPickBooster") == 0)
			{
				return;	
			}
		}
		else if (no == 2)
		{
			if (PlayerPrefs.GetInt("lockShuffleBooster") == 0)
			{
				return;
			}
		}
		else if (no == 3)
		{
			if (PlayerPrefs.GetInt("lockColorSwap") == 0)
			{
				return;
			}
		}
		else if (no == 4)
		{
			if (PlayerPrefs.GetInt("lockMagicBooster") == 0)
			{
				return;
			}
		}
		if (status)
		{
			tempColor = Color.grey;
			
			tempHudElement.setAnimatebleObjActive(false);
			
			// The color swap and magic boosters also start or stop the wheel shake.
			if (no == 3 || no == 4)
			{
				EffectManager.wheelShake(4);
			}
		}
		else
		{
			tempColor = Color.white;
			
			tempHudElement.setAnimatebleObjActive(true);
			
			if (no == 3 || no == 4)
			{
				EffectManager.stopWheelShake();
			}
		}
		// The colour is applied to both icon and counter, after the lock check has passed.
		tempImgHud.color = tempColor;
		tempTextHud.color = tempColor;
		
	}
	
	/// <summary>
	/// Returns the GameManager found in Start, or null before that.
	/// </summary>
	public static GameManager getGameManagerObj()
	{
		return gameManager;
	}
	
	public static void setClickEnd(bool status)
	{
		clickEnd = status;
	}
	
	public static void setClickStart(bool status)
	{
		clickStart = status;
	}

	/// <summary>
	/// Set by detectPinch after one zoom step and held until a finger of the pair lifts. While it
	/// is set, single-touch handling and shootCube do nothing.
	/// </summary>
	public static bool pinchZoomed;
	
	/// <summary>
	/// Compares the distance between two fingers with the previous frame's. A spread of more than 1
	/// pixel calls zoomCamera(false) unless already zoomed out; a pinch of more than 1 pixel calls
	/// zoomCamera(true) when zoomed out. The other cases report an invalid pinch. Only one step is
	/// taken per gesture. Example: fingers 300 pixels apart that were 296 give a difference of -4,
	/// a spread.
	/// </summary>
	public void detectPinch()
	{
		if (StartScript.getInstance().curGameState == StartScript.gameStates.inGameState && StartScript.getInstance().curInGameState == StartScript.inGameStates.gamePlay)
		{
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);
			
			// A lifted or cancelled finger ends the gesture and consumes the press, so the
			// remaining finger neither drags nor shoots.
			if (touchZero.phase == TouchPhase.Ended || touchOne.phase == TouchPhase.Ended || touchZero.phase == TouchPhase.Canceled || touchOne.phase == TouchPhase.Canceled)
			{
				pinchZoomed = false;
				clickEnd = true;
				return;
			}
			
			if (pinchZoomed)
			{
				return;
			}
			// Previous positions are rebuilt from deltaPosition, the movement since the last
			// frame.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float currentMagnitude = (touchZero.position - touchOne.position).magnitude;
			float difference = prevMagnitude - currentMagnitude;

			if (difference < (-1f))
			{
				if (!GameManager.isZoomedOutMode)
				{
					GameManager.zoomCamera(false);
				}
				else
				{
					GameManager.getInstance().invalidPinchZoom(true);
				}
				
				pinchZoomed = true;
			}
			else if (difference > (1f))
			{
				if (GameManager.isZoomedOutMode)
				{
					GameManager.zoomCamera(true);
				}
				else
				{
					GameManager.getInstance().invalidPinchZoom(false);
				}
				pinchZoomed = true;
			}
		}
	}
	/// <summary>
	/// When true, the looping highlight in animateTutBaseElements stops at its next check.
	/// shootCube sets it false before each start.
	/// </summary>
	public static bool stopTutAnim = false;
	/// <summary>
	/// Pulses the given cells with a stagger of 0.25 s, stops them with the same stagger and
	/// restarts itself, until stopTutAnim is true. A true entry in negateDelays pulls that cell
	/// back to the previous cell's time; negateDelays must be at least as long as _matches.
	/// Example: four cells with false, false, false, true start at 0, 0.25, 0.5 and 0.5 s, stop
	/// from 0.75 s, and the next cycle starts at 1.75 s.
	/// </summary>
	public void animateTutBaseElements(Vector2[] _matches, bool[] negateDelays = null, Cube.Type cubeType = Cube.Type.Invisible)
	{
		if (stopTutAnim)
		{
			for (int i = 0; i < _matches.Length; i++)
			{
				gameManager.stopWheelBaseAnimation((int)_matches[i].x, (int)_matches[i].y, 0);
			}
			return;
		}
		float delay = 0;
		float speed = 0.2f;
		float delayOffseter = 0.25f;

		{
				for (int i = 0; i < _matches.Length; i++)
			{
				if (negateDelays != null && negateDelays.Length > 0 && negateDelays[i])
				{
						delay -= delayOffseter;
				}
					gameManager.animateWheelBaseTut((int)_matches[i].x, (int)_matches[i].y, delay, speed, cubeType);
				delay += delayOffseter;
			}
			// The callback resets the captured delay only when it runs, so the restart below is
			// still computed from the full stagger length.
			LeanTween.delayedCall(delay, () =>
			                      {
				delay = 0;
				for (int i = 0; i < _matches.Length; i++)
				{
					if (negateDelays != null && negateDelays.Length > 0 && negateDelays[i])
					{
						delay -= delayOffseter;
					}
					gameManager.stopWheelBaseAnimation((int)_matches[i].x, (int)_matches[i].y, delay);
					delay += delayOffseter;
				}
			});
		}



		LeanTween.delayedCall(delay + delay + delayOffseter, () =>
		                          {
			// Checked again when the cycle ends, so a stop requested mid-cycle takes effect then.
			if (stopTutAnim)
			{
				for (int i = 0; i < _matches.Length; i++)
				{
					gameManager.stopWheelBaseAnimation((int)_matches[i].x, (int)_matches[i].y, 0);
				}
				return;
			}
			animateTutBaseElements(_matches, negateDelays, cubeType);
		});

	}

}
