/*
 * Holds the scene-wide state of a cube-matching puzzle and runs level setup when the scene starts.
 * Start publishes the component as a static instance and resets static flags. It restores the
 * audio mute settings, loads effects, then runs the setup steps in a fixed order: variables,
 * cubes, boss, play mode, wheel, BED values and highlighter. It then assigns the current shooter,
 * builds a hidden next shooter, prepares the swipe path and the row-lock flags, and places the
 * camera for the screen's aspect ratio. Many grids and flags are static, so other scripts read and
 * change them through the class name, not a reference.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour {
    public Sprite raysSprite;
    public Sprite[] bedSprites;
    public GameObject[] cubePrefabs;
    public GameObject greenParHolder;
    public GameObject flatPatternObj;
    public GameObject flatHighlighterObj;
    public GameObject shooterObj;
    public GameObject cannon;
    public GameObject zoomOutTutObj;
    public GameObject mainCanvasObj;
    public Camera uiCamObj;
    public GameObject[] inGameCams;
    public ModalBack modalBackObj;
    public Settings settingsObj;
    public FallingStuffScript fallingStufObj;

    /// <summary>
    /// Static two-dimensional grids of scene objects. Being static, they belong to the class rather
    /// than to one component and keep their contents across scene loads until they are reassigned.
    /// </summary>
    public static GameObject[,] cubes;
    public static GameObject[,] frozen;
    public static GameObject[,] concrete;
    public static GameObject[,] flatBGCubes;
    public static GameObject[,] wheelBase;
    public static GameObject flatBufferColumn;

    public static GameObject[] flatBufferColumnBGs;
    public static GameObject[] flatBufferColumnCubes;
    public static GameObject[] flatBufferColumnFrozens;
    public static GameObject[] flatBufferColumnConcretes;
    public static GameObject[] columns;
    public static GameObject theGameWheel;
    public static GameObject shooter;
    public static GameObject shooterCube;
    public static GameObject[] hintShootAtColumns;
    public GameObject highlighter12;
    public GameObject highlighter15;
    public GameObject highlighter18;
    public GameObject arrowAnimator12;
    public GameObject arrowAnimator15;
    public GameObject arrowAnimator18;
    public GameObject partitionPrefab;

    public GameObject spawnerAxis;
    public GameObject shooterAnchor;
    public GameObject hintToShoot;
    public GameObject bringElementDownToShoot;
    public SpriteRenderer nextBaseUp;
    public GameObject centerCircle;
    public GameObject wheelModeGameObj;
    public static int columnOnTop;
    public GameObject flatPatternBase;
    public AnimationCurve buttonBounceCurve;
    public static float angleOfRotation;
    public SpriteRenderer wheelBaseSprite;
    public GameObject flatBase;
    public GameObject flatBaseSprite;
    public static float defaultPosition;
    public static float incrPosition;
    public static float defaultScale;
    public static float incrementScale;

    public static float defaultPositionX;
    public static float incrPositionX;
    public static float defaultPositionY;
    public static float incrPositionY;
    public static float pointerHintPosY;
    public GameObject flatHighlighter;
    public static float shooterScale;
    public static bool blasting;
    public static bool showingObjective;

    public static bool showingLevelEnd;
    
    public Vector3 pivot;
    public int waitForDestruction;

    public HUDS CanvasHUDS;
    public StarStrip starStrip;
    public GameObject starStripSlider;
    public LevelEndVictory levelEndVictory;
    public LevelEndDefeat levelEndDefeat;

    public Boss bossCanvas;

    // pools for loading cube faster
    private static GameObject[,] cubePools;
    /// <summary>
    /// Static like the pool grid above, so both are shared by every user of the class.
    /// </summary>
    private static int[] MAX_CUBE_POOL_INDEX;


    GameObject frozenRef;

    GameObject concreteRef;

    /// <summary>
    /// Colour codes come in three bands of eight: base colours are 0 to 7, the H variants 8 to 15
    /// and the B variants 16 to 23, so a variant is the base plus 8 or 16. For example, COLOR3 is
    /// 2, COLOR3_H is 10 and COLOR3_B is 18. Special kinds follow at 24 to 28, and the three BED
    /// codes at 29 to 31 are public so other classes can compare against them.
    /// </summary>
    const int COLOR1_COLOR = 0;
    const int COLOR2_COLOR = 1;
    const int COLOR3_COLOR = 2;
    const int COLOR4_COLOR = 3;
    const int COLOR5_COLOR = 4;
    const int COLOR6_COLOR = 5;
    const int COLOR7_COLOR = 6;
    const int COLOR8_COLOR = 7;
    const int COLOR1_H_COLOR = 8;
    const int COLOR2_H_COLOR = 9;
    const int COLOR3_H_COLOR = 10;
    const int COLOR4_H_COLOR = 11;
    const int COLOR5_H_COLOR = 12;
    const int COLOR6_H_COLOR = 13;
    const int COLOR7_H_COLOR = 14;
    const int COLOR8_H_COLOR = 15;
    const int COLOR1_B_COLOR = 16;
    const int COLOR2_B_COLOR = 17;
    const int COLOR3_B_COLOR = 18;
    const int COLOR4_B_COLOR = 19;
    const int COLOR5_B_COLOR = 20;
    const int COLOR6_B_COLOR = 21;
    const int COLOR7_B_COLOR = 22;
    const int COLOR8_B_COLOR = 23;
    const int CONCRETE_COLOR = 24;
    const int MAGIC_BALL_COLOR = 25;
    const int INVISIBLE_COLOR = 26;
    const int INVISIBLE_BLOCK_COLOR = 27;
    const int INVISIBLE_SEPERATOR_COLOR = 28;
    public const int BED1_COLOR = 29;
    public const int BED2_COLOR = 30;
    public const int BED3_COLOR = 31;

    GameObject[] partitions;

    int matchIndex;
    int matchSize;
    int checkAll;
    int checkVal;
    int matchComboCount;
    bool directMatch;

    public bool destroyingRow;
    bool rowDestroyed;

    /// <summary>
    /// Start allocates this only when row locking is on, with one flag per partition; otherwise
    /// Start leaves it as it was.
    /// </summary>
    public static bool[] rowLocked;

    public static GameObject nextShooter;
    public Objectives objectivesDisplay;

    public static StartScript startScript;

    /// <summary>
    /// Assigned in Start rather than Awake, so getInstance returns the previous value, or null, to
    /// any script that asks before this Start has run.
    /// </summary>
    public static GameManager instance;

    // setting specific to a level
    public bool isBossLevel;

    public GameObject greenHighlight;

    public static bool isMagicBall;
    public static bool isColorSwap;

    public ZipsackInGame zipsackCharacter;
    GameObject originalZoomButton;

    public static GameObject cameras;
    GameObject audioManagerObj;

    public const float baseShooterPosX = 0f;
    /// <summary>
    /// Z depth given to the next shooter's local position in Start; the two first-level constants
    /// are used for level 1, which hides the next shooter.
    /// </summary>
    public const float zNextShooterPos = 1.5f;
    public const float firstLevelYNextShooterPos = -0.35f;
    public const float firstLevelNextShooterScale = 0f;

    private int BEDOnGrid = 0;
    private int BEDOnGridSpawned = 0;
    private Dictionary<string, Vector3> matches = new Dictionary<string, Vector3>();
    private string countKey = string.Empty;

    /// <summary>
    /// Separate positions for the circular and the flat layouts of the next-up marker and the next
    /// shooter.
    /// </summary>
    private Vector3 baseNextUpCircularPos = new Vector3(2.9f, 0.71f, 1.31f);
    private Vector3 baseNextUpFlatPos = new Vector3(3.5f, -0.4f, 1.31f);
    public GameObject baseToFirst;
    public GameObject baseAnchor;
    public GameObject FlatBase1;
    public GameObject FlatBase2;

    private float xNextShooterPosCircular = 2.92f;
    private float yNextShooterPosCircular = 0.97f;

    private float xNextShooterPosFlat = 3.49f;
    private float yNextShooterPosFlat = 0.08f;

    
    private Vector3 centerCircleScale = Vector3.zero;

    private int[] baseToFullColumns = new int[] {};
    private int[] baseToFirstColumns = new int[] {};

    public static int firstIndex;
    public static int lastIndex;

    public HelpModal helpModal;

    private Vector3 starStripPos = Vector3.zero;

    private bool alreadyDestroying = false;

    public InGameBG BG_1;
    public Sprite BG1;
    public Sprite BG2;
    public Sprite BG3;
    public Sprite BG4;
    public static bool switchingShooterInProgress;
    public static bool added3Moves;
    public VO vo;

    /// <summary>
    /// Field initialisers run when the component is created, before Start, so this copies whatever
    /// LevelData.noOfCubeRows holds at that moment.
    /// </summary>
    int randomJMain = LevelData.noOfCubeRows;

    public static bool checkingForPick = false;
    public static bool checkingForSwap = false;
    int zippyPlayedCount = 0;

    public int lastCageAddCounter;
    public static int burstCounter;
    public GameObject eyeBlink;
    public GameObject normal;
    public GameObject cageBossThrowTrail;
    public GameObject concreteBossThrowTrail;
    public GameObject invisibleBossThrowTrail;
    public GameObject addRowLockEffect;
    public static bool playingBiggerAnimation;
    public Monetization monetization;
    int hintShootOnColumn;
    GameObject[] hintCubes;
    public static bool hintFound;
    int lastVo;
    public static bool checkedForHints;
    int[] BEDElementsCount;
    int BEDTotalElements;
    bool userMadeMatch;
    bool destroyDualStripeBombs;
    int stripeCounter;
    public static bool triggerBed1;
    public static bool triggerBed2;
    public static bool triggerBed3;
    public bool cageAbove;
    bool shiftingCages;
    float checkCallDelay;
    public JammingTime jammingTime;
    public static bool checkingForChange;
    public static bool targetCleared;
    public static bool levelCompleted;
    public static bool cameraMoving;
    public static GameObject zoomOutIcon;
    public static GameObject zoomInIcon;
    public static bool buttonClicked;
    [HideInInspector]
    public static bool MovesLeftManager;
    bool isAnimatingZoom;
    public static bool playerHasZoomed;
    public static bool playerZoomedOutStatus;
    bool hasInitGridCamFov;
    public static bool fastForwardAvailable;

    int RowsForBEDCounter = -1;
    /// <summary>
    /// Three slots, with the counter starting at -1; Start sets the counter back to -1 on every
    /// level load.
    /// </summary>
    int[] RowsForBED = new int[3];
    float initGridCamFov = -1f;

    public static GameManager getInstance()
    {
        return instance;
    }

    /// <summary>
    /// Order matters here: the boss flag is decided before initiazlizeBoss and decideModeOnLevel,
    /// and the shooters are created only after the wheel and cubes are set up.
    /// </summary>
    void Start()
    {
        // Static flags keep their values across scene loads, so each one is reset here before the
        // new level starts.
        playerHasZoomed = false;
        bed1I = bed2I = bed3I = -1;
        bed1J = bed2J = bed3J = -1;
        nestedBurstsAllowed = true;
        jammingTime.rocketsBlasted = false;
        fastForwardAvailable = true;
        instance = this;
        Settings.watchedAD = false;
        jammingTime.itsJammingTime = false;
        RowsForBEDCounter = -1;
        // Game time runs 1.91 times faster than real time, which speeds up every time-scaled
        // tween, delay and physics step.
        Time.timeScale = 1.91f;

        // Needs an object named StartUpObject in the scene; if there is none, Find returns null
        // and the GetComponent call throws.
        startScript = GameObject.Find("StartUpObject").GetComponent<StartScript>();
        audioManagerObj = GameObject.FindGameObjectWithTag("audiomanager");
        zoomOutIcon = GameObject.FindGameObjectWithTag("zoomOut");
        zoomInIcon = GameObject.FindGameObjectWithTag("zoomIn");
        // Only the zoom-out icon shows at the start. The parent of the zoom-out icon is kept as
        // the original zoom button.
        zoomInIcon.gameObject.SetActive(false);
        originalZoomButton = zoomOutIcon.transform.parent.gameObject;

        // PlayerPrefs.GetInt returns 0 for a key that has never been saved, so on a fresh install
        // both music and sound effects start on.
        if (PlayerPrefs.GetInt("MuteMusicSetting") == 0)
        {
            AudioManager.musicIsOn = true;
            AudioManager.ChangeMusicStatus(true);
        }
        else
        {
            AudioManager.musicIsOn = false;
            AudioManager.ChangeMusicStatus(false);
        }

        if (PlayerPrefs.GetInt("MuteSFXSetting") == 0)
        {
            AudioManager.sfxIsOn = true;
            AudioManager.changeSFXStatus(true);
        }
        else
        {
            AudioManager.sfxIsOn = false;
            AudioManager.changeSFXStatus(false);
        }
		
        showingObjective = true;

        EffectManager.InitGameEffects();
        EffectManager.LoadGameEffects();

        initVariables();
        initializeCubes();

        // Only the six boss-level constants set this flag. Nothing here sets it to false, so a
        // true value from the inspector stays.
        if (LevelData.levelNo == FROWN_CLOWN_BOSS_LEVEL || LevelData.levelNo == KING_PIN_BOSS_LEVEL || LevelData.levelNo == PEAKY_PIRATE_BOSS_LEVEL || LevelData.levelNo == SILLY_SPOOL_BOSS_LEVEL || LevelData.levelNo == WICKED_WOODY_BOSS_LEVEL || LevelData.levelNo == CHUBBY_CHIEF_BOSS_LEVEL)
        {
            isBossLevel = true;
        }
        initiazlizeBoss();

        decideModeOnLevel();

        setUpWheel();

        initBEDElementVal();
        
        checkDefaultHighlighter();
        
        // From level 21 on, hints are switched off and saved as HintsOff = 1 unless
        // autoHintsSwitchedOff holds a nonzero value. A missing key reads as 0, so this happens by
        // default; the settings panel then reloads its hint state.
        if (LevelData.levelNo > 20 && PlayerPrefs.GetInt("autoHintsSwitchedOff") == 0)
        {
            isHintOn = false;
            PlayerPrefs.SetInt("HintsOff", 1);
            settingsObj.initHints();
        }
        // A level loaded directly skips the objective screen and instead calls placeCubes at the
        // end of Start.
        if (!StartScript.getInstance().loadLevelDirect)
        {
            showObjective();
        }

        assignShooter(LevelData.shooterAtStart);

        // The integer Random.Range excludes its upper bound, so with maxColors of 4 the index is 0
        // to 3. That index is then mapped through levelColors to a real colour code.
        int randomColor = UnityEngine.Random.Range(0, LevelData.maxColors);
        randomColor = LevelData.levelColors[randomColor];
        // On level 10 the next shooter repeats the starting shooter instead of a random colour.
        if (LevelData.levelNo == 10)
        {
            nextShooter = createNextShooter(LevelData.shooterAtStart);
        }
        else
        {
            nextShooter = createNextShooter(randomColor);
        }

        // Both branches cancel any running tween before resetting position and scale, so no tween
        // can overwrite them; the next shooter always starts at zero scale. Level 1 also hides the
        // next-up base and uses the first-level offset.
        if (LevelData.levelNo == 1)
        {
            nextBaseUp.gameObject.SetActive(false);
            LeanTween.cancel(nextShooter);
            nextShooter.transform.localPosition = new Vector3(0, firstLevelYNextShooterPos, 0);
            nextShooter.transform.localScale = Vector3.zero;
        }
        else
        {
            nextBaseUp.gameObject.SetActive(true);
            LeanTween.cancel(nextShooter);
            nextShooter.transform.localPosition = new Vector3(xNextShooterPos, yNextShooterPos, zNextShooterPos);
            nextShooter.transform.localScale = Vector3.zero;
        }

        // The current shooter cube also starts invisible at zero scale.
        LeanTween.cancel(shooterCube);
        shooterCube.transform.localScale = Vector3.zero;

        InputManager.GenerateSwipePath();

        if (LevelData.rowLockingOn)
        {
            // A new bool array already holds false in every slot, and the loop sets each flag to
            // false explicitly.
            rowLocked = new bool[LevelData.noOfPartitions];
            for (int i = 0; i < LevelData.noOfPartitions; i++)
            {
                rowLocked[i] = false;
            }
        }

        initForResolution();

        // Runs last, after the camera has been placed and the shooters created.
        if (StartScript.getInstance().loadLevelDirect) {
            placeCubes();
        }
    }

    /// <summary>
    /// Cycles through voice effects 0 to 4. With lastVo at 4, effect 4 plays, the counter becomes 5
    /// and wraps to 0. If a voice is still playing right after the call, the extra-moves popup
    /// waits 1.6 seconds; otherwise it opens at once.
    /// </summary>
    public void handleDebugVoEffect()
    {
        vo.PlayVOEffect(lastVo++);
        if (lastVo > 4)
        {
            lastVo = 0;
        }
		float delay = 0f;
		if(vo.isPlaying) 
		{
			delay = 1.6f;
		}
        LeanTween.delayedCall(delay, () =>
        {
            monetization.extraMovesPopUp();
        });
    }

    /// <summary>
    /// Chooses the camera rig position by aspect-ratio band. A 4:3 screen (1.33) falls in the first
    /// band and sits farther back at z -130 with x 0.4. A 16:9 screen (1.78) uses z -110. Ratios
    /// below 1 leave the position unchanged.
    /// </summary>
    void initForResolution()
    {
        if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f)
        {
            cameras.transform.localPosition = new Vector3(0.4f, 9.3f, -130f);
        }
        else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f)
        {
            cameras.transform.localPosition = new Vector3(0f, 9.3f, -110f);
        }
        else if (StartScript.aspectRatio >= 1.6f)
        {
            cameras.transform.localPosition = new Vector3(0f, 9.3f, -110f);
        }
    }

    /// <summary>
    /// Boss codes map as 0 PeakyPirate, 1 SillySpool, 2 WickedWoody and 3 KingPin; any other value
    /// does nothing. showBoss uses the same mapping.
    /// </summary>
    void hideBoss(int bossType)
    {
     
        if (bossType == 0) { EvilPeakyPirate.getInstance().hideMe(); }
        if (bossType == 1) { EvilSillySpool.getInstance().hideMe(); }
        if (bossType == 2) { EvilWickedWoody.getInstance().hideMe(); }
        if (bossType == 3) { EvilKingPin.getInstance().hideMe(); }
    }

    public void showBoss(int bossType)
    {

        if (bossType == 0) { EvilPeakyPirate.getInstance().showMe(); }
        if (bossType == 1) { EvilSillySpool.getInstance().showMe(); }
        if (bossType == 2) { EvilWickedWoody.getInstance().showMe(); }
        if (bossType == 3) { EvilKingPin.getInstance().showMe(); }
    }

    /// <summary>
    /// Loads the villain prefab from Resources, instantiates it and stores its component in that
    /// villain's static instance. On the villain's own boss level it stays visible. On the listed
    /// related levels, such as 3, 8, 13 and 19 for PeakyPirate, it is created and then hidden at
    /// once. FrownClown and ChubbyChief are created only on their own boss levels.
    /// </summary>
    void initiazlizeBoss()
    {
        if (LevelData.levelNo == FROWN_CLOWN_BOSS_LEVEL)
        {
            EvilFrownClown.instance = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Villains/EvilFrownClown"))).GetComponent<EvilFrownClown>();
        }
        else if (LevelData.levelNo == KING_PIN_BOSS_LEVEL || LevelData.levelNo == 63 || LevelData.levelNo == 68 || LevelData.levelNo == 73 || LevelData.levelNo == 79)
        {
            EvilKingPin.instance = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Villains/EvilKingPin"))).GetComponent<EvilKingPin>();
            if (LevelData.levelNo != KING_PIN_BOSS_LEVEL) { hideBoss(3); }
        }
        else if (LevelData.levelNo == PEAKY_PIRATE_BOSS_LEVEL || LevelData.levelNo == 3 || LevelData.levelNo == 8 || LevelData.levelNo == 13 || LevelData.levelNo == 19)
        {
            EvilPeakyPirate.instance = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Villains/EvilPeakyPirate"))).GetComponent<EvilPeakyPirate>();
            if (LevelData.levelNo != PEAKY_PIRATE_BOSS_LEVEL) { hideBoss(0); }
        }
        else if (LevelData.levelNo == SILLY_SPOOL_BOSS_LEVEL || LevelData.levelNo == 23 || LevelData.levelNo == 28 || LevelData.levelNo == 33 || LevelData.levelNo == 39)
        {
            EvilSillySpool.instance = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Villains/EvilSillySpool"))).GetComponent<EvilSillySpool>();
            if (LevelData.levelNo != SILLY_SPOOL_BOSS_LEVEL) { hideBoss(1); }
        }
        else if (LevelData.levelNo == WICKED_WOODY_BOSS_LEVEL || LevelData.levelNo == 43 || LevelData.levelNo == 48 || LevelData.levelNo == 53 || LevelData.levelNo == 59)
        {
            EvilWickedWoody.instance = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Villains/EvilWickedWoody"))).GetComponent<EvilWickedWoody>();
            if (LevelData.levelNo != WICKED_WOODY_BOSS_LEVEL) { hideBoss(2); }
        }
        else if (LevelData.levelNo == CHUBBY_CHIEF_BOSS_LEVEL)
        {
            EvilChubbyChief.instance = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Villains/EvilChubbyChief"))).GetComponent<EvilChubbyChief>();
        }
    }

    /// <summary>
    /// Shows the input manager's button canvas and plays the stripe explosion sound together.
    /// </summary>
    public void startButtonEffect()
    {
        InputManager.getInstance().buttonCan.gameObject.SetActive(true);
        AudioManager.PlayStripeExplosion();
    }
}
