/*
 * Drives a level-select map that is a wheel turned about its X axis, with one button anchor per
 * child of buttonList. setUpForMenuScene builds or refreshes the buttons and sets hasInit, and
 * Update and LateUpdate do nothing until then. Update eases light, camera-background and fog
 * colours toward a palette chosen from levelmapAngle, then turns vertical mouse drags into
 * rotation with a decaying glide. After a level, inGameMapAnim arms camEndAnimate; LateUpdate then
 * blends the map and camera back to the menu pose, fades the blur, refreshes stars and hands over
 * to setPosRotAndPop. camLerpTime is shared by that end animation and the boss-intro camera lerp,
 * and each resets it to 0 when done.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The one instance is stored in Start and reached through getInstace, which many tween callbacks
/// below use instead of this.
/// </summary>
public class newlevelmapScript : MonoBehaviour {

	public GameObject starAndLabelPar;

	// Reference to VFX.
	public ParticleSystem buttonRingBossPE;

	/// <summary>
	/// Stopped, cleared and restarted with one emitted particle whenever the marker glove is placed
	/// or shown again.
	/// </summary>
	public ParticleSystem bubbleGlovePS;
	public Animator[] circleGlovePS;
	/// <summary>
	/// Hidden by scaling to zero and shown at a scale of 0.01 on every axis, so its size is the
	/// only visibility switch.
	/// </summary>
	public GameObject gloveObj;
	/// <summary>
	/// Keeps its own X rotation and copies Y and Z from the base of the selected button in
	/// setMarkerRot.
	/// </summary>
	public GameObject circleGloveObj;
	public float fogDensity = 1f;
	/// <summary>
	/// adjustBossMapCamInCull gives mainCam one of these two masks, depending on whether the boss
	/// close-up is showing.
	/// </summary>
	public LayerMask inBossCull;
	public LayerMask withoutBossCull;

	public static bool zippyInitMap = false;

	/// <summary>
	/// Indexed by boss number; moveLevelMapToCurrentSpotAnimated briefly hides the last entry for
	/// early players.
	/// </summary>
	public GameObject[] bosses;
	/// <summary>
	/// Switched off in the game view and on again on the menu and when the end animation finishes.
	/// </summary>
	public Camera textCamObj;

	private GameObject wheelObj;

	// Fix for boss intro screen input creeper.
	private bool animationInProgress = false;
	/// <summary>
	/// Parent of the level marker; it is moved to a button anchor and tilted 100 degrees past that
	/// anchor's X rotation.
	/// </summary>
	public GameObject peObj;
	/// <summary>
	/// Each child is a map anchor, and child i stands for level i + 1; its child count sizes every
	/// per-button array.
	/// </summary>
	public GameObject buttonList;
	public GameObject buttonPrefab;
   public Light direcLight;
   public Camera mainCam;

   /// <summary>
   /// Active only while the map angle is past worldSplitterAngle.
   /// </summary>
   public GameObject bubblePS;

   /// <summary>
   /// Set in Start; getInstace returns whichever instance ran Start last.
   /// </summary>
   private static newlevelmapScript instance;
   /// <summary>
   /// Set at the end of the first setupButtons call, so later calls only refresh; Update and
   /// LateUpdate return at once while it is false.
   /// </summary>
   private bool hasInit = false;
   private Vector3 firstPos;
   /// <summary>
   /// nextPos and currPos hold the pointer in this frame and the last; their Y difference is the
   /// drag amount.
   /// </summary>
   private Vector3 nextPos;
   private Vector3 currPos;

   private bool touchStatus;
   /// <summary>
   /// X Euler angle of the map in degrees; every write of it here also sets the rotation to (angle,
   /// 180, 0).
   /// </summary>
   private float levelmapAngle;
   /// <summary>
   /// The current colours move a fraction of the way toward these targets each frame in Update.
   /// </summary>
   private Color targetLightColor;
   private Color targetCamColor;

   private Color curLightColor;
   private Color curCamColor;

   private Color curFogColor;
   private Color targetFogColor;

   /// <summary>
   /// level0Color and camlevel0Color become the targets in setUpForMenuScene, and Update picks the
   /// level1 or level2 pairs from the angle.
   /// </summary>
   public Color level0Color;
   public Color level1Color;
   public Color level2Color;
   public Color level3Color;

   public Color camlevel0Color;
   public Color camlevel1Color;
   public Color camlevel2Color;
   public Color camlevel3Color;

   /// <summary>
   /// Passed to animateMapZippy when the end animation finishes; inGameMapAnim sets it false only
   /// for popType 0 with neither pop nor won.
   /// </summary>
   private bool shouldAnimateStarsOnLevelMap = true;
   /// <summary>
   /// While false, and while MenuManager reports a boss intro, LateUpdate lerps the boss camera.
   /// </summary>
   private bool doneShowingBoss = true;
   /// <summary>
   /// Rates at which camLerpTime climbs from 0 to 1: at 1.5 the boss lerp takes about 0.67 s, and
   /// at 1.2 the end animation about 0.83 s.
   /// </summary>
   private float camSpeedVal = 1.5f;
   private float camEndSpeedVal = 1.2f;

   private float direcVal = 1f;
   /// <summary>
   /// During an animated move the lower bound of the first palette becomes the current level's
   /// angle minus 35 degrees.
   /// </summary>
   private float blackCamPan = 35f;

   /// <summary>
   /// Twenty local offsets for the star-and-label block; the counter wraps, so button i gets entry
   /// i mod 20, for example button 23 gets entry 3.
   /// </summary>
   Vector3[] labelAndStarOffset = new Vector3[] {  new Vector3(0f, 0f, 0.0018f)
                                                  ,new Vector3(-0.003f, 0f, 0.0018f)
                                                  ,new Vector3(-0.002f, 0.002f, 0.001f)
                                                  ,new Vector3(-0.002f, 0.002f, 0f)
                                                  ,new Vector3(-0.001f, 0.002f, 0f)
                                                  ,new Vector3(-0.004f, 0.001f, 0.004f)
                                                  ,new Vector3(0f, 0.0035f, 0f)
                                                  ,new Vector3(-0.002f, 0.005f, 0f)
                                                  ,new Vector3(0f, 0.002f, 0f)
                                                  ,new Vector3(0f, 0.003f, 0f)
                                                  ,new Vector3(-0.001f, 0.002f, 0f)
                                                  ,new Vector3(0f, 0.002f, 0.0018f)
                                                  ,new Vector3(0f, 0.003f, 0f)
                                                  ,new Vector3(0f, 0.004f, 0f)
                                                  ,new Vector3(0f, 0.004f, 0f)
                                                  ,new Vector3(0f, 0.003f, 0f)
                                                  ,new Vector3(0.001f, 0.002f, 0.002f)
                                                  ,new Vector3(0f, 0.004f, 0f)
                                                  ,new Vector3(0f, 0.004f, 0f)
                                                  ,new Vector3(-0.002f, 0.002f, 0.0018f) };

   /// <summary>
   /// Level index 39 sits at 143.542 and index 40 at 163.099, so levels 41 to 80 fall in the second
   /// palette and the rest in the first.
   /// </summary>
   float worldSplitterAngle = 155f;
   Color fantasyColor = new Color(1f, 1f, 1f);
   Color aquaticColor = new Color(0f, 81f / 255f, 77f / 255f);

   /// <summary>
   /// All three arrays are indexed by level index, the same as the buttonList children.
   /// </summary>
   private BoxCollider[] buttons;
   private buttonScript[] buttonScriptObjs;
   private buttonInfoScript[] buttonInfoScriptObjs;

   private int labelAndStarOffsetCtr;

   private bool easeOutStatus;
   private bool easeStatus;
   /// <summary>
   /// 1 after a positive drag delta, 2 after a negative one; it selects the glide branch in Update.
   /// </summary>
   private int easeDir;
   /// <summary>
   /// Last frame's drag delta in pixels; during a glide it decays linearly toward zero.
   /// </summary>
   private float easeFactor;
   /// <summary>
   /// Twice the size of the release delta, in pixels per second, so any glide takes 0.5 s to reach
   /// zero.
   /// </summary>
   private float easeOutFactor;

   private float currWheelRot;
   private float prevWheelRot;
   private float wheelrotangle;

   // SCROLL VALS
   float mapOffsetVal = 100f;
   /// <summary>
   /// moveLevelMapToCurrentSpotAnimated starts this many degrees before the target for level 1, and
   /// mapOffsetVal degrees before it for any other level.
   /// </summary>
   float firstMapOffset = 60f;



   /// <summary>
   /// The same values as scrollAngles entries 19, 39, 59 and 79, the boss levels 20, 40, 60 and 80.
   /// </summary>
   float[] bossAngles = new float[] { 47.774f, 143.542f, 235.825f, 323.200f };

   /// <summary>
   /// One angle per level, 80 entries indexed by level minus one and never decreasing; repeated
   /// values put several levels at the same angle.
   /// </summary>
   float[] scrollAngles = new float[] {  -22.405f,-22.692f,-15.781f,-9.988001f,-9.988001f,-9.988001f,-9.373f,1.525f,1.525f
                                        ,1.525f,9.256001f,12.872f,15.207f,18.449f,25.316f,30.919f,37.069f,39.619f,44.13f
                                        ,47.774f,68.758f,70.107f,78.187f,81.901f,81.901f,81.901f,84.452f,95.05798f
                                        ,95.05798f,95.05798f,102.586f,104.365f,109.115f,112.031f,118.768f,125.64f,130.998f,131.665f,137.665f
                                        ,143.542f,163.099f,164.469f,171.611f,174.068f,175.555f,175.555f,177.13f,188.192f
                                        ,188.192f,188.192f,196.6f,198.795f,201.043f,206.7f,212.021f,219.307f,223.624f
                                        ,224.552f,231.251f,235.825f,255.448f,257.83002f,262.998f,268.305f,268.305f,268.305f
                                        ,270.448f,279.68f,279.68f,279.68f,289.107f,291.059f,295.00998f
                                        ,299.596f,305.263f,310.92902f
                                        ,317.69598f,319.926f,323.200f,323.200f};

   /// <summary>
   /// Each colour channel closes deltaTime * timeSpeed of its remaining gap per frame; at 60 fps
   /// that is 1/60 per frame, or about 63% of the gap after one second.
   /// </summary>
   float timeSpeed = 1f;
   /// <summary>
   /// Only one of the two LateUpdate lerps should run at a time, because both read and reset this
   /// value.
   /// </summary>
   float camLerpTime;
   /// <summary>
   /// Start poses of the lerps: inGameMapAnim captures them from the live camera and map, and the
   /// boss intro gets them from the setters.
   /// </summary>
   Quaternion initRot;
   Vector3 initPos;
   Quaternion worldRot;

   /// <summary>
   /// End pose of the boss camera (allCams[2]) lerp.
   /// </summary>
   float targetFov;
   Quaternion targetRot;
   Vector3 targetPos;
   float initFov;

   int bossNoShowing;

   bool uiClicked;

   float _initVecZ;
   bool rotateLevelAfterInput;
   float rotateLevelAfterInputTimer;
   int rotateLevelAfterInputDir;
   float rotationWheelAngle;

   /// <summary>
   /// Level index the marker goes to after the end animation; LateUpdate reads scrollAngles at this
   /// index minus one, so it must be at least 1.
   /// </summary>
   int afterAnimatePointerAt;

   bool shouldPop;
   bool camEndAnimate;
   bool hasWon;

   /// <summary>
   /// Chooses the delayed action when pop is set: 0 next level, 2 checkForceBoss, 3 game complete;
   /// other values do nothing there.
   /// </summary>
   int popType;

   /// <summary>
   /// Index into the pose arrays of resetInGameCamPos, wrapped to the array length.
   /// </summary>
   int inGameCamPose = 0;

   void Start()
   {
      instance = this;
   }

   /// <summary>
   /// The current colours start from the previous targets and the new targets are the level-0 pair,
   /// so Update eases from the old look. setupButtons has to run before setLevelTrans, because that
   /// uses the buttons array.
   /// </summary>
   public void setUpForMenuScene()
   {
      OvalWorldScript.setIsOnMenuStatus(true);
      transform.rotation = Quaternion.Euler(new Vector3(levelmapAngle, 180f, 0));
      curLightColor = targetLightColor;
      curCamColor = targetCamColor;

      targetLightColor = level0Color;
      targetCamColor = camlevel0Color;

      direcLight.color = curLightColor;
      mainCam.backgroundColor = curCamColor;
      setupButtons();
      setLevelTrans(true);
   }

   public void setUpForGameScene()
   {
      OvalWorldScript.setIsOnMenuStatus(false);
      setLevelTrans(false);
   }

   public static newlevelmapScript getInstace()
   {
      return instance;
   }

   /// <summary>
   /// Tweens drive the map through this method; it does not clamp to the min and max angles the way
   /// drag input does.
   /// </summary>
   public void setLevelMapAngle(float angle, bool debugMe = false)
   {
      levelmapAngle = angle;    
      transform.rotation = Quaternion.Euler(new Vector3(levelmapAngle, 180f, 0));
   }

   public float getLevelMapAngle()
   {
      return levelmapAngle;
   }

   /// <summary>
   /// Counts the star flags that equal 1; PlayerPrefs.GetInt gives 0 for a missing key, so a level
   /// that was never played shows no stars. Indices below PlayerOnLevel are unlocked: with
   /// PlayerOnLevel 5, indices 0 to 4 (levels 1 to 5) get the open mesh and visible text.
   /// </summary>
   void updateStarsAndButtons(int i, buttonScript button, buttonInfoScript buttonInfo)
   {
      int star1Status = PlayerPrefs.GetInt("Level" + (i + 1) + "_Star1_Achieved");
      int star2Status = PlayerPrefs.GetInt("Level" + (i + 1) + "_Star2_Achieved");
      int star3Status = PlayerPrefs.GetInt("Level" + (i + 1) + "_Star3_Achieved");
      int PlayernextLevel = PlayerPrefs.GetInt("PlayerOnLevel");
      int starCtr = 0;

      if (star1Status == 1) { starCtr += 1; } if (star2Status == 1) { starCtr += 1; } if (star3Status == 1) { starCtr += 1; }

      if (i < PlayernextLevel)
      {
         
         button.updateMesh(false);
         buttonInfo.setActiveText(true);

      }
      else
      {
        
         button.updateMesh(true);
         buttonInfo.setActiveText(false);
      }

      // Any index above 79 has no level, so its mesh is hidden whatever its lock state.
      if (i > 79) { button.setActiveMesh(false); }

      buttonInfo.updateStars(starCtr, false, null);

   }

   // For unlocking
   public void updateMeshes(int i,bool _lock)
   {

      // true gives the locked mesh and hides the number text, and false does the reverse;
      // setPosAndRot calls this to unlock after a win.
      buttonScriptObjs[i].updateMesh(_lock);
      buttonInfoScriptObjs[i].setActiveText(!_lock);

   }

   /// <summary>
   /// Runs the unlock and star rules again for every existing button, used on return visits instead
   /// of rebuilding.
   /// </summary>
   private void refreshLevelMaps()
   {
      for (int i = 0; i < buttonList.transform.childCount; i++)
      {
         updateStarsAndButtons(i, buttonScriptObjs[i], buttonInfoScriptObjs[i]);
      }
   }

   private void setupButtons()
   {
      if (hasInit)
      {
         refreshLevelMaps();
         return;
      }

      // Create helper BoxCollider List.
      buttons = new BoxCollider[buttonList.transform.childCount];
      // Builds one button per anchor the first time only.
      buttonScriptObjs = new buttonScript[buttonList.transform.childCount];
      buttonInfoScriptObjs = new buttonInfoScript[buttonList.transform.childCount];

      for (int i = 0; i < buttonList.transform.childCount; i++)
      {
         // A per-iteration copy, so each listener keeps its own level number instead of the loop
         // variable's final value.
         int captured = i;

         // Parented to the anchor; zeroing its local rotation and position below makes it sit
         // exactly on the anchor.
         var button = Instantiate(buttonPrefab, buttonList.transform.GetChild(i).gameObject.transform);
         button.name = "newbutton" + i;
         buttonScriptObjs[i] = button.GetComponent<buttonScript>();

         // The boss levels are 20, 40, 60 and 80.
         if (i == 19 || i == 39 || i == 59 || i == 79) { buttonScriptObjs[i].isBossLevel = true;  }

         button.transform.localRotation = Quaternion.Euler(Vector3.zero);
         button.transform.localPosition = Vector3.zero;
         GameObject starsAndLabel = buttonScriptObjs[i].starsAndLabelObj.gameObject;

         buttons[i] = button.GetComponent<BoxCollider>();
            // A press shows the objective for the 1-based level number.
            button.GetComponent<threedButtonScriptv2>().onInteraction.AddListener(() => {
            MenuManager.getInstance().DisplayLevelObjective(captured + 1);
            
            });
         button.GetComponent<threedButtonScriptv2>().pressedAnim.AddListener(() => {
            button.GetComponent<buttonScript>().animatorObj.Play("Button_Pressed_Anim 1");
         });        button.GetComponent<threedButtonScriptv2>().releasedAnim.AddListener(() => {
            button.GetComponent<buttonScript>().animatorObj.Play("Button_Released_Anim 1");
         });

         buttonInfoScriptObjs[i] = starsAndLabel.GetComponent<buttonInfoScript>();
         // Wraps the counter so the 20 offsets repeat.
         if (labelAndStarOffsetCtr >= labelAndStarOffset.Length) { labelAndStarOffsetCtr = 0; }
         buttonInfoScriptObjs[i].transform.localPosition = labelAndStarOffset[labelAndStarOffsetCtr];
         labelAndStarOffsetCtr++;

         var label = starsAndLabel.GetComponent<buttonInfoScript>();


         // Labels show the 1-based level number.
         label.buttonBrown.text = "" + (i + 1);
         label.buttonWhite.text = "" + (i + 1);

         starsAndLabel.name += i.ToString();

         // Sets the starting lock state and stars the same way refreshLevelMaps does later.
         updateStarsAndButtons(i, button.GetComponent<buttonScript>(), starsAndLabel.GetComponent<buttonInfoScript>());
         
      }

      hasInit = true;
   }

   /// <summary>
   /// Stops any glide and clears its direction and amounts; called on every new press and whenever
   /// a glide hits a limit or reaches zero.
   /// </summary>
   public void resetEase()
   {
      easeFactor = 0f;
      easeDir = 0;
      easeStatus = false;
      easeOutFactor = 0f;
      easeOutStatus = false;
   }

   /// <summary>
   /// Returns the anchor's world position offset by 0.029 in X and 0.02 in Y.
   /// </summary>
   public Vector3 getButtonPos(int _no)
   {
      return new Vector3(buttonList.transform.GetChild(_no).gameObject.transform.position.x + 0.029f
         ,buttonList.transform.GetChild(_no).gameObject.transform.position.y + 0.02f
         ,buttonList.transform.GetChild(_no).gameObject.transform.position.z);
   }

   public void setAnimationInProgess(bool status)
   {
      animationInProgress = status;
   }

   /// <summary>
   /// Counts the stars of the level at this index the same way as updateStarsAndButtons; callback
   /// goes on to updateStars, which the end animation uses to chain the next step.
   /// </summary>
   public void animateMapZippy(int playerOnLevel, bool animateStars = true, System.Action callback = null)
   {
      int star1Status = PlayerPrefs.GetInt("Level" + (playerOnLevel + 1) + "_Star1_Achieved");
      int star2Status = PlayerPrefs.GetInt("Level" + (playerOnLevel + 1) + "_Star2_Achieved");
      int star3Status = PlayerPrefs.GetInt("Level" + (playerOnLevel + 1) + "_Star3_Achieved");

      int starCtr = 0;

      if (star1Status == 1) { starCtr += 1; } if (star2Status == 1) { starCtr += 1; } if (star3Status == 1) { starCtr += 1; }

      buttonInfoScriptObjs[playerOnLevel].updateStars(starCtr, animateStars, callback);
   }

   public void setInitPos(Vector3 _Pos)
   {
      initPos = _Pos;
   }

   public void setInitRot(Quaternion _rot)
   {
      initRot = _rot;
   }

   public void setTargetFov(float _fov)
   {
      targetFov = _fov;
   }

   public void setTargetPos(Vector3 _Pos)
   {
      targetPos = _Pos;
   }

   public void setTargetRot(Quaternion _rot)
   {
      targetRot = _rot;
   }

   public void setInitFov(float _fov)
   {
      initFov = _fov;
   }

   /// <summary>
   /// Passing false starts the boss-camera lerp in LateUpdate, and makeBossBig picks the boss
   /// culling mask.
   /// </summary>
   public void setDoneShowingBoss(bool val, bool makeBossBig)
   {
      doneShowingBoss = val;
      adjustBossMapCamInCull(makeBossBig);
   }

   private void LateUpdate()
   {
      if (!hasInit) { return; }

      // Boss intro: moves the boss camera from the init pose to the target pose.
      if (MenuManager.getInstance().getShowingBossIntro() && !doneShowingBoss)
      {
         if (camLerpTime >= 0f)
         {
            // step can pass 1 on the last frame, but the Lerp calls clamp it to 0–1, so the pose
            // stops exactly on the target.
            camLerpTime += Time.deltaTime * camSpeedVal;

            float step = camLerpTime;

            MenuManager.getInstance().allCams[2].transform.localRotation = Quaternion.Lerp(initRot, targetRot, step);
            MenuManager.getInstance().allCams[2].transform.localPosition = Vector3.Lerp(initPos, targetPos, step);
            MenuManager.getInstance().allCams[2].fieldOfView = Mathf.Lerp(initFov, targetFov, step);
            // The reset to 0 lets the next lerp, boss or end animation, start from the beginning.
            if (camLerpTime >= 1f)
            {
               MenuManager.getInstance().playAnims(true);
               OvalWorldScript.isAnimating = false;
               doneShowingBoss = true;
               camLerpTime = 0f;
            }
         }

      }

      // End animation armed by inGameMapAnim.
      if (camEndAnimate)
      {
         if (camLerpTime >= 0f)
         {
            camLerpTime += Time.deltaTime * camEndSpeedVal;
            float step = camLerpTime;

            // Turns the map to the angle of index afterAnimatePointerAt - 1 and brings the camera
            // back to the menu pose used by resetMapCam.
            transform.rotation = Quaternion.Lerp(worldRot, Quaternion.Euler(new Vector3(scrollAngles[afterAnimatePointerAt - 1], 180f, 0)), step);
            mainCam.transform.localRotation = Quaternion.Lerp(initRot, Quaternion.Euler(new Vector3(25f, 0f, 0f)), step);
            mainCam.transform.localPosition = Vector3.Lerp(initPos, new Vector3(0f, 1f, -9.87f), step);

            // Blur.
            if (mainCam.transform.GetComponent<BlurOptimized>().blurSize > 0)
            {
               // This subtracts the running camLerpTime each frame, not the frame delta, so the
               // blur falls faster over time: at 60 fps with a rate of 1.2 the sums reach 3 after
               // about 17 frames, about 0.28 s. It is clamped at zero.
               var offset = mainCam.transform.GetComponent<BlurOptimized>().blurSize - camLerpTime;

               if (offset < 0f)
               { offset = 0f; }

               mainCam.transform.GetComponent<BlurOptimized>().blurSize = offset;
            }

            // Finishes by refreshing the stars of the level just played, then moves on through
            // setPosRotAndPop.
            if (camLerpTime >= 1f)
            {
               textCamObj.gameObject.SetActive(true);
               mainCam.GetComponent<BlurOptimized>().enabled = false;

                  animateMapZippy(LevelData.levelNo - 1, shouldAnimateStarsOnLevelMap, () => {

                     if (hasWon)
                     {
                        // Level 80 has no next level, so Zippy is not moved on after a win there.
                        if (LevelData.levelNo == 80)
                        {
                           setPosRotAndPop(shouldPop);
                        }
                        else
                        {
                        zipsackOnMapScript.getInstance().placeZippy(LevelData.levelNo, true, 1f, () => { setPosRotAndPop(shouldPop); });
                        }
                     }
                     else
                     {
                        setPosRotAndPop(shouldPop);
                     }
                  
                  });

               camLerpTime = 0f;
               camEndAnimate = false;
               textCamObj.gameObject.SetActive(true);
            }
         }
      }
   }

   /// <summary>
   /// Schedules the follow-up action 0.85 s later and places the marker right away. On a loss
   /// without pop the pointer is lowered by one, so the marker goes back to the previous level, for
   /// example from index 12 to 11.
   /// </summary>
   private void setPosRotAndPop(bool pop)
   {
      LeanTween.delayedCall(0.85f, () =>
      {
         if (pop)
         {
            if (popType == 0)
            {
               GameManager.getInstance().levelEndVictory.NextLevel();
            }
            else if (popType == 2)
            {
               MenuManager.getInstance().checkForceBoss();
            }
            else if (popType == 3)
            {
               MenuManager.getInstance().DisplayGameComplete();
            }
         }
         else
         {
            GameManager.getInstance().levelEndVictory.setupForEndToMenu(0, false);
         }})
      ;

      if (pop)
      {
         setPosAndRot(afterAnimatePointerAt, 0.25f);
         
         if (popType == 0)
         {
            // After a popType 0 pop the map turns to the pointer's angle over 0.7 s.
            float ang = scrollAngles[afterAnimatePointerAt];

            LeanTween.value(gameObject, getInstace().getLevelMapAngle(), ang, 0.7f).setEase(LeanTweenType.easeOutQuad)
                .setOnUpdate((float newVal) => {
                    getInstace().setLevelMapAngle(newVal, false);
                });
         }
      }
      else
      {
         if (!hasWon)
         {
            afterAnimatePointerAt--;
         }

         if (hasWon)
         {
            float ang = scrollAngles[afterAnimatePointerAt];

            LeanTween.value(gameObject, getInstace().getLevelMapAngle(), ang, 0.7f).setEase(LeanTweenType.easeOutQuad)
                .setOnUpdate((float newVal) => {
                    getInstace().setLevelMapAngle(newVal, false);
                });
         }

         setPosAndRot(afterAnimatePointerAt, 0.25f);
      }
   }

   /// <summary>
   /// Colour and fog easing runs every frame; drag input comes after the gates below.
   /// </summary>
   void Update()
   {
        if (!hasInit)
        {
            return;
        }

        // Angles below minAngle match neither branch, so the targets and fog keep their last
        // values.
        float minAngle = MenuManager.getInstance().getMinAngle();
      if (OvalWorldScript.isAnimating)
      {
         // For example PlayerOnLevel 30 reads scrollAngles[30] = 102.586, so the bound becomes
         // 67.586.
         minAngle = getCurAngle() - blackCamPan;
      }

      // First palette: light-level-1 colours, white fog ending at distance 2, no bubbles.
      if (levelmapAngle >= minAngle && levelmapAngle <= worldSplitterAngle)
      {
         targetLightColor = level1Color;
         targetCamColor = camlevel1Color;
         targetFogColor = fantasyColor;
         RenderSettings.fogEndDistance = 2f;
         if (bubblePS.activeSelf) { bubblePS.SetActive(false); }
      }
      else if (levelmapAngle > worldSplitterAngle)
      {
         // Second palette: level-2 colours, the dark teal fog ending at 0.6, and the bubble
         // particles.
         targetLightColor = level2Color;
         targetCamColor = camlevel2Color;
         targetFogColor = aquaticColor;
         RenderSettings.fogEndDistance = 0.6f;
         if (!bubblePS.activeSelf) { bubblePS.SetActive(true); }
      }

       // Each channel moves a share of its gap, so the colours approach the target without
       // overshooting while deltaTime * timeSpeed stays below 1.
       curLightColor.r += (targetLightColor.r - curLightColor.r) * Time.deltaTime * timeSpeed;
      curLightColor.g += (targetLightColor.g - curLightColor.g) * Time.deltaTime * timeSpeed;
      curLightColor.b += (targetLightColor.b - curLightColor.b) * Time.deltaTime * timeSpeed;

      curCamColor.r += (targetCamColor.r - curCamColor.r) * Time.deltaTime * timeSpeed;
      curCamColor.g += (targetCamColor.g - curCamColor.g) * Time.deltaTime * timeSpeed;
      curCamColor.b += (targetCamColor.b - curCamColor.b) * Time.deltaTime * timeSpeed;

      curFogColor.r += (targetFogColor.r - curFogColor.r) * Time.deltaTime * timeSpeed;
      curFogColor.g += (targetFogColor.g - curFogColor.g) * Time.deltaTime * timeSpeed;
      curFogColor.b += (targetFogColor.b - curFogColor.b) * Time.deltaTime * timeSpeed;

      if (direcLight != null)
      {
         direcLight.color = curLightColor;
      }

      if (mainCam != null)
      {
         mainCam.backgroundColor = curCamColor;
      }
      RenderSettings.fogColor = curFogColor;

      // Every one of these states blocks dragging but leaves the colour easing above running.
      if (camEndAnimate) { return; }

      if (OvalWorldScript.isAnimating) { return; }
      if (MenuManager.getInstance().getShowingBossIntro()) { return; }
      if (!OvalWorldScript.isOnMenu) { return; }
      if (animationInProgress) { return; }
      if (MenuManager.getInstance().getShowingObjective()) { return; }

      if (Input.GetMouseButtonDown(0))
      {
         touchStatus = true;
         firstPos = Input.mousePosition;
         currPos = Input.mousePosition;

         resetEase();
      }

      if (Input.GetMouseButtonUp(0))
      {
         touchStatus = false;
         // Makes easeOutFactor twice the size of the last frame's delta, and starts a glide only
         // when it exceeds 2, that is, when the last frame moved more than one pixel.
         easeOutFactor = Mathf.Abs(easeFactor) / 0.5f;
         if (easeOutFactor > 2f)
         {
            easeStatus = true;
         }

      }

      if (touchStatus)
      {
         nextPos = Input.mousePosition;

         // Screen Y grows upward, so moving the pointer down gives a positive delta and raises the
         // angle.
         direcVal = currPos.y - nextPos.y;

         if (direcVal > 0)
         {
            easeDir = 1;
            easeFactor = direcVal;
         }
         else if (direcVal < 0)
         {
            easeDir = 2;
            easeFactor = direcVal;
         }

         // The per-frame pixel delta is also scaled by deltaTime: 10 px in one frame at 60 fps
         // adds about 0.35 degrees.
         levelmapAngle += direcVal * (Time.deltaTime * 2.125f);
         // Clamps to the last level's angle and to the menu's minimum, and returns early on
         // either.
         if (levelmapAngle >= getMaxAngle())
         {
            levelmapAngle = getMaxAngle();
            transform.rotation = Quaternion.Euler(new Vector3(levelmapAngle, 180f, 0));
            return;
         }
         else if (levelmapAngle <= MenuManager.getInstance().getMinAngle())
         {
            levelmapAngle = MenuManager.getInstance().getMinAngle();
            transform.rotation = Quaternion.Euler(new Vector3(levelmapAngle, 180f, 0));
            return;
         }
         else
         {
            transform.rotation = Quaternion.Euler(new Vector3(levelmapAngle, 180f, 0));
         }

         currPos = Input.mousePosition;
      }

      // A glide moves easeFactor linearly to zero over 0.5 s. After a 10 px release the factor
      // falls from 10 at 20 per second, which adds about 10 × 2.125 × 0.25 ≈ 5.3 degrees in total.
      if (easeStatus)
      {
         // A positive factor counts down to zero.
         if (easeDir == 1)
         {
            levelmapAngle += easeFactor * (Time.deltaTime * 2.125f);

            if (levelmapAngle >= getMaxAngle())
            {
               levelmapAngle = getMaxAngle();
               transform.rotation = Quaternion.Euler(new Vector3(levelmapAngle, 180f, 0));

               resetEase();
            }
            else if (levelmapAngle <= MenuManager.getInstance().getMinAngle())
            {
               levelmapAngle = MenuManager.getInstance().getMinAngle();
               transform.rotation = Quaternion.Euler(new Vector3(levelmapAngle, 180f, 0));

               resetEase();
            }
            else
            {
               transform.rotation = Quaternion.Euler(new Vector3(levelmapAngle, 180f, 0));
               easeFactor -= Time.deltaTime * easeOutFactor;
            }

            if (easeFactor <= 0)
            {
               resetEase();
            }
         }
         else if (easeDir == 2)
         {
            // A negative factor counts up to zero; hitting a limit also ends the glide.
            levelmapAngle += easeFactor * (Time.deltaTime * 2.125f);

            if (levelmapAngle >= getMaxAngle())
            {
               levelmapAngle = getMaxAngle();
               transform.rotation = Quaternion.Euler(new Vector3(levelmapAngle, 180f, 0));

               resetEase();
            }
            else if (levelmapAngle <= MenuManager.getInstance().getMinAngle())
            {
               levelmapAngle = MenuManager.getInstance().getMinAngle();
               transform.rotation = Quaternion.Euler(new Vector3(levelmapAngle, 180f, 0));

               resetEase();
            }
            else
            {
               transform.rotation = Quaternion.Euler(new Vector3(levelmapAngle, 180f, 0));
               easeFactor += Time.deltaTime * easeOutFactor;
            }

            if (easeFactor >= 0)
            {
               resetEase();
            }   
         }
      }
   }

   /// <summary>
   /// Hides the glove, moves the marker to the anchor, then bounces the glove up to 0.01 over 0.7 s
   /// after delay and restarts the bubble effect.
   /// </summary>
   public void setMarkerPos(int _no, float delay)
   {
      gloveObj.transform.localScale = Vector3.zero;

      setActiveMarker(true);

      bubbleGlovePS.Stop();
      bubbleGlovePS.Clear(true);

      Vector3 gloveScaleVec = new Vector3(0.01f, 0.01f, 0.01f);
      peObj.transform.position = new Vector3(buttonList.transform.GetChild(_no).gameObject.transform.position.x
                                                            , buttonList.transform.GetChild(_no).gameObject.transform.position.y
                                                            , buttonList.transform.GetChild(_no).gameObject.transform.position.z);

      LeanTween.scale(gloveObj, gloveScaleVec, 0.7f).setDelay(delay).setEase(LeanTweenType.easeOutBounce);

      bubbleGlovePS.Play(true);
      bubbleGlovePS.Emit(1);
   }

   public void setMarkerRot(int _no)
   {
      // Tilts the marker 100 degrees past the anchor's X rotation and keeps its Y and Z.
      peObj.transform.rotation = Quaternion.Euler(buttonList.transform.GetChild(_no).gameObject.transform.rotation.eulerAngles.x + 100
                                                            , buttonList.transform.GetChild(_no).gameObject.transform.rotation.eulerAngles.y
                                                            , buttonList.transform.GetChild(_no).gameObject.transform.rotation.eulerAngles.z);
      circleGloveObj.transform.rotation = Quaternion.Euler(circleGloveObj.transform.rotation.eulerAngles.x, buttonScriptObjs[_no].baseObj.gameObject.transform.rotation.eulerAngles.y, buttonScriptObjs[_no].baseObj.gameObject.transform.rotation.eulerAngles.z);
   }

   public void setActiveMarker(bool _active)
   {
      peObj.gameObject.SetActive(_active);
   }
   
   // Used for TV Intros

   public void clearMarkerAndGloveForTV()
   {
      // Hides the glove and its bubbles but leaves the marker object active;
      // appearMarkerAndGloveForTV shows them again at full size with no tween.
      gloveObj.transform.localScale = Vector3.zero;
      bubbleGlovePS.Stop();
      bubbleGlovePS.Clear(true);
   }

   public void appearMarkerAndGloveForTV()
   {
      bubbleGlovePS.Play(true);
      bubbleGlovePS.Emit(1);

      Vector3 gloveScaleVec = new Vector3(0.01f, 0.01f, 0.01f);

      gloveObj.transform.localScale = gloveScaleVec;
   }

   /// <summary>
   /// Places and turns the marker; after a win it also unlocks that button.
   /// </summary>
   public void setPosAndRot(int _no, float posDelay)
   {
      setMarkerPos(_no, posDelay);
      setMarkerRot(_no);

      if (hasWon)
      {
         updateMeshes(_no, false);
      }
   }

   /// <summary>
   /// Same placement and rotation as setPosAndRot, without the glove tween, particles or unlocking.
   /// </summary>
   public void setMarkerPosAndRotForTV(int _no)
   {
      peObj.transform.position = new Vector3(buttonList.transform.GetChild(_no).gameObject.transform.position.x
                                                            , buttonList.transform.GetChild(_no).gameObject.transform.position.y
                                                            , buttonList.transform.GetChild(_no).gameObject.transform.position.z);

      setMarkerRot(_no);
   }

   /// <summary>
   /// Turns the button colliders on or off; on the menu, turning them off also marks the objective
   /// as showing, which blocks dragging in Update.
   /// </summary>
   public void setActiveButtonsListners(bool _status)
   {
      for (int i = 0; i < buttons.Length; i++)
      {
         buttons[i].enabled = _status;
      }

      if (OvalWorldScript.isOnMenu)
      {
         MenuManager.getInstance().setShowingObjective(!_status);
      }
   }

   /// <summary>
   /// Stores the direction, raises the flag and zeroes its timer.
   /// </summary>
   public void setInGameCamRotation(int dir, float step)
   {
      rotateLevelAfterInputDir = dir;
      rotateLevelAfterInput = true;
      rotateLevelAfterInputTimer = 0f;
   }

   /// <summary>
   /// The menu pose, position (0, 1, -9.87) with a 25 degree tilt, is also the end pose of the
   /// LateUpdate end animation.
   /// </summary>
   public void resetMapCam(bool _isMenu)
   {
      if (_isMenu)
      {
         Vector3 tmpTransTarget = new Vector3(0f, 1f, -9.87f);
         Vector3 tmpRotTarget = new Vector3(25, 0, 0);

         mainCam.transform.localPosition = tmpTransTarget;
         mainCam.transform.localRotation = Quaternion.Euler(tmpRotTarget);
      }
   }

   /// <summary>
   /// Turns fog on and fades the light's intensity from 0 to 0.7 over 4 s.
   /// </summary>
   public void animateMenuSceneFog(int level)
   {
      direcLight.intensity = 0f;

      LeanTween.value(gameObject, 0f, 0.7f, 4f)
          .setOnUpdate((float newVal) => {
              direcLight.intensity = newVal;
          });

      RenderSettings.fog = true;
   }

   /// <summary>
   /// Clears drag and glide state so no stale press carries over to the menu.
   /// </summary>
   public void forEndGameToMenu()
   {
      Input.simulateMouseWithTouches = true;
      OvalWorldScript.setIsOnMenuStatus(true);
      touchStatus = false;
      easeStatus = false;
   }

   /// <summary>
   /// Menu: buttons on, input state cleared, camera reset, blur off and text camera on. Game: map
   /// set to the current level's angle plus 20 degrees (level 1 gives -22.405 + 20 = -2.405),
   /// buttons off, camera in the game pose, blur at 3 and the marker hidden.
   /// </summary>
   public void setLevelTrans(bool _isMenu)
   {
      if (_isMenu)
      {
         setActiveButtonsListners(true);

         Input.simulateMouseWithTouches = true;
         touchStatus = false;
         easeStatus = false;


         resetMapCam(true);

         mainCam.GetComponent<BlurOptimized>().enabled = false;
      
         textCamObj.gameObject.SetActive(true);
      }
      else
      {
         gameObject.transform.localRotation = Quaternion.Euler(new Vector3(getScrollAngles(LevelData.levelNo - 1) + 20f, 180f, 0f));

         bubblePS.SetActive(false);

         setActiveButtonsListners(false);
         resetInGameCamPos();

         touchStatus = false;
         easeStatus = false;

         // The end animation in LateUpdate later fades this blur back down.
         mainCam.transform.GetComponent<BlurOptimized>().blurSize = 3f;
         mainCam.GetComponent<BlurOptimized>().enabled = true;
      
         textCamObj.gameObject.SetActive(false);
         setActiveMarker(false);
      }
   }


   // Manipulate the map cam for other callers.
   public void setOvalCamFOV(float fov)
   {
      // Cancelling the camera's tweens first keeps an earlier FOV tween from fighting this 0.3 s
      // tween.
      LeanTween.cancel(mainCam.gameObject);
      LeanTween.value(mainCam.gameObject, mainCam.fieldOfView, fov, .3f)
        .setOnUpdate((float newVal) => {
            mainCam.fieldOfView = newVal;
        });
   }

   public void adjustBossMapCamInCull(bool isInBossCull)
   {
      if (isInBossCull)
      {
         mainCam.cullingMask = inBossCull;
      }
      else
      {
         mainCam.cullingMask = withoutBossCull;
      }
   }

   /// <summary>
   /// Captures the start poses, stores the outcome flags and arms camEndAnimate, so LateUpdate
   /// starts the return from the next frame. It then resets Zippy's map, makes MenuScene the active
   /// scene, fades the light in and switches cameras and music.
   /// </summary>
   public void inGameMapAnim(int levelNo, int pointerAt, bool pop, bool won, int typePop = 0)
   {
      EffectManager.UnloadGameEffects();

      mainCam.fieldOfView = 35f;

      initRot = mainCam.transform.localRotation;
      initPos = mainCam.transform.localPosition;
      worldRot = transform.rotation;


      camEndAnimate = true;
      shouldPop = pop;
      hasWon = won;
      popType = typePop;
      afterAnimatePointerAt = pointerAt;

      // Stars animate in every case except popType 0 with neither pop nor won.
      if (popType == 0)
      {
         if (pop == false && won == false)
         {
            shouldAnimateStarsOnLevelMap = false;
         }
         else
         {
            shouldAnimateStarsOnLevelMap = true;
         }
      } else
      {
         shouldAnimateStarsOnLevelMap = true;
      }

      zipsackOnMapScript.getInstance().resetMap();

      zipsackOnMapScript.getInstance().placeZippy(levelNo,false,0.3f);
      GameManager.getInstance().jammingTime.hideJTStuff();
      GameManager.getInstance().hideInGameBosses();

      SceneManager.SetActiveScene(SceneManager.GetSceneByName("MenuScene"));
      animateMenuSceneFog(levelNo);

      StartScript.getInstance().switchCams(true);
      AudioManager.PlayMenuBGMusic();
   }

   /// <summary>
   /// Has one pose, so the counter always returns to 0.
   /// </summary>
   private void resetInGameCamPos()
   {

      Vector3[] positions = new Vector3[] { new Vector3(0.04f, 0.89f, -9.94f) };
      Vector3[] rotations = new Vector3[] { new Vector3(1.2f, -23f, 0f) };

      mainCam.transform.localPosition = positions[inGameCamPose];
      mainCam.transform.localEulerAngles = rotations[inGameCamPose];

      inGameCamPose++;
      if(inGameCamPose >= positions.Length) { inGameCamPose = 0; }
   }

   public void enableAllBoss()
   {
      for (int i = 0; i < bosses.Length; i++)
      {
         bosses[i].gameObject.SetActive(true);
      }
   }

   /// <summary>
   /// Turns off every boss except the given index; it does not turn that one on.
   /// </summary>
   public void disableBoss(int boss)
   {
      for (int i = 0; i < bosses.Length; i++)
      {
         if (i != boss)
         {
            bosses[i].gameObject.SetActive(false);
         }

      }
   }


   /// <summary>
   /// The last entry, 323.2 degrees, is the drag limit.
   /// </summary>
   public float getMaxAngle()
   {
      return scrollAngles[79];
   }

   public float getScrollAngles(int _i)
   {
      return scrollAngles[_i];
   }

   /// <summary>
   /// Uses PlayerOnLevel itself as the index, capped at 79; PlayerOnLevel 80 gives 323.2.
   /// </summary>
   public float getCurAngle()
   {
      int levelCompleted = PlayerPrefs.GetInt("PlayerOnLevel");
      if (levelCompleted >= 80)
      {
         levelCompleted = 79;
      }

      return scrollAngles[levelCompleted];
   }

   /// <summary>
   /// Turns the map to the boss angle over 0.5 s, then starts the boss camera lerp, sets up the
   /// slider from type, and unlocks tap and cut-scene input 2 s later.
   /// </summary>
   public void showBossPopup(int boss, int type, GameObject sliderBossObj)
   {

      float traversalTime = 0.5f;

      sliderBoss = sliderBossObj;

      MenuManager.getInstance().makeTapAnywhereActive(false);

      LeanTween.value(gameObject, getInstace().getLevelMapAngle(), bossAngles[boss], traversalTime).setEase(LeanTweenType.easeInOutQuad)
                .setOnUpdate((float newVal) => {
                    getInstace().setLevelMapAngle(newVal, false);
                }).setOnComplete(() => {

                    setDoneShowingBoss(false, true);
                    MenuManager.getInstance().setActiveCamForBoss(true);

                    MenuManager.getInstance().animateBacklayOfBoss(true, delegate { });

                    if (type == 0)
                    {
                        // Type 0 hides the slider at once, and type 1 scales it in and animates
                        // it.
                        setActiveSlider(false, false);
                    }
                    else if (type == 1)
                    {
                        setActiveSlider(true, true, boss);
                        animateSlider();
                    }

                    LeanTween.delayedCall(2f, () => {
                        MenuManager.getInstance().makeTapAnywhereActive(true);
                        MenuManager.getInstance().setBossCutSceneInput(true);
                    });
                });
   }

   public void takeToCurrent()
   {

      // Turns the map over 1 s from its current angle to the angle of index PlayerOnLevel - 1;
      // outside 1 to 80 the target stays at 0.
      int playerOnLevel = PlayerPrefs.GetInt("PlayerOnLevel");

      float startAngle = 0f;
      float ang = 0f;
      float speedVal = 1f;

      if (playerOnLevel == 1)
      {
         startAngle = scrollAngles[playerOnLevel - 1] - firstMapOffset;
         ang = scrollAngles[playerOnLevel - 1];

      }
      else if (playerOnLevel <= 80)
      {

         ang = scrollAngles[playerOnLevel - 1];
         startAngle = ang - mapOffsetVal;
      }

      LeanTween.value(gameObject, getInstace().getLevelMapAngle(), ang, speedVal).setEase(LeanTweenType.easeOutQuad)
                .setOnUpdate((float newVal) => {
                    getInstace().setLevelMapAngle(newVal, false);
                }).setOnComplete(() => {

                });
   }

   public void moveLevelMapToCurrentSpotAnimated(float _delay = 0.2f, float _speed = 2f, bool callBackCondn = false, System.Action Callback = null, bool animateLevelMap = true, int playerOnLevel = -1)
   {
      // -1 means use the stored PlayerOnLevel.
      if (playerOnLevel == -1)
      {
         playerOnLevel = PlayerPrefs.GetInt("PlayerOnLevel");
      }
      zipsackOnMapScript.getInstance().resetMap();
      OvalWorldScript.isAnimating = true;

      float startAngle = 0f;
      float ang = 0f;

      // Early players see the last boss hidden for 2.5 s.
      if (playerOnLevel <= 25)
      {
         bosses[bosses.Length - 1].gameObject.SetActive(false);
         LeanTween.delayedCall(2.5f, () =>
         {
            bosses[bosses.Length - 1].gameObject.SetActive(true);
         });
      }

      // For example level 30 aims at scrollAngles[29] = 95.058 and starts 100 degrees earlier at
      // -4.942; level 1 starts at -22.405 - 60 = -82.405.
      if (playerOnLevel == 1)
      {
         startAngle = scrollAngles[playerOnLevel - 1] - firstMapOffset;
         ang = scrollAngles[playerOnLevel - 1];

      }
      else if (playerOnLevel <= 80)
      {

         ang = scrollAngles[playerOnLevel - 1];
         startAngle = ang - mapOffsetVal;
      }

      // With animation off, it returns after resetting Zippy's map and raising isAnimating.
      if (!animateLevelMap) { Debug.Log("Cannot animate level map"); return; }

      // Jumps to the start angle, then after _delay tweens to the target over _speed seconds and
      // places Zippy and the marker.
      getInstace().setLevelMapAngle(startAngle);
      LeanTween.delayedCall(_delay, () =>
      {
         LeanTween.value(gameObject, getInstace().getLevelMapAngle(), ang, _speed).setEase(LeanTweenType.easeOutQuad)
                   .setOnUpdate((float newVal) => {
                       getInstace().setLevelMapAngle(newVal, false);
                   }).setOnComplete(() =>
                   {
                      zipsackOnMapScript.getInstance().modalToMap(playerOnLevel - 1);
                      setPosAndRot(playerOnLevel - 1, 1.1f);

                      // Callback runs 0.1 s later, and only when callBackCondn is true.
                      if(callBackCondn)
                      {
                          
                      float delay = 0.1f;
                         LeanTween.delayedCall(delay, () =>
                         {
                            Callback();
                         });
                     }
                   });
      });
   }

   // Hardcoded 20-80 logic.
   public int getCurMileStone()
   {
      // Uses the position inside each 20-level block: index 3 gives 0, 8 gives 1, 13 gives 2 and
      // 19 gives 3, and any other index also gives 0. For example PlayerOnLevel 29 gives index 28,
      // which gives 1.
      int val = 0;

      int playerOnLevel = PlayerPrefs.GetInt("PlayerOnLevel");
      playerOnLevel--;

      if (playerOnLevel == 3 || playerOnLevel == 23 || playerOnLevel == 43 || playerOnLevel == 63)
      {
         val = 0;
      }
      else if (playerOnLevel == 8 || playerOnLevel == 28 || playerOnLevel == 48 || playerOnLevel == 68)
      {
         val = 1;
      }
      else if (playerOnLevel == 13 || playerOnLevel == 33 || playerOnLevel == 53 || playerOnLevel == 73)
      {
         val = 2;
      }
      else if (playerOnLevel == 19 || playerOnLevel == 39 || playerOnLevel == 59 || playerOnLevel == 79)
      {
         val = 3;
      }

      return val;
   }

   // Hardcoded 20-80 logic.
   public int getTargetMileStone()
   {
      // One milestone ahead of getCurMileStone at the same indices: 3 gives 1, 8 gives 2, 13 gives
      // 3 and 19 gives 4, and any other index gives 0.
      int val = 0;

      int playerOnLevel = PlayerPrefs.GetInt("PlayerOnLevel");
      playerOnLevel--;

      if (playerOnLevel == 3 || playerOnLevel == 23 || playerOnLevel == 43 || playerOnLevel == 63)
      {
         val = 1;
      }
      else if (playerOnLevel == 8 || playerOnLevel == 28 || playerOnLevel == 48 || playerOnLevel == 68)
      {
         val = 2;
      }
      else if (playerOnLevel == 13 || playerOnLevel == 33 || playerOnLevel == 53 || playerOnLevel == 73)
      {
         val = 3;
      }
      else if (playerOnLevel == 19 || playerOnLevel == 39 || playerOnLevel == 59 || playerOnLevel == 79)
      {
         val = 4;
      }
      return val;
   }


    /// <summary>
    /// Set by showBossPopup; setActiveSlider scales it, so it must be assigned before an animated
    /// call.
    /// </summary>
    private GameObject sliderBoss;

   // Progress Slider Methods.
   public void setActiveSlider(bool _Status,bool animate,int boss = -1)
   {
      // Without animation it only toggles the slider. With animation, showing scales the boss
      // object and slider up from zero over 0.7 s and pins the slider's position, and hiding
      // scales both to zero and then deactivates the slider.
      if (!animate)
      {
         MenuManager.getInstance().progressSlider.gameObject.SetActive(_Status);
      }
      else
      {
         Vector3 targetScale = Vector3.zero;

         if (_Status)
         {
            targetScale = Vector3.one;
            MenuManager.getInstance().progressSlider.gameObject.transform.localScale = Vector3.zero;
            MenuManager.getInstance().progressSlider.gameObject.SetActive(true);
            LeanTween.scale(sliderBoss.gameObject, Vector3.one, 0.7f);
            LeanTween.scale(MenuManager.getInstance().progressSlider.gameObject, targetScale, 0.7f);
            MenuManager.getInstance().progressSlider.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-80f, 72.06982f, 0f);
         }
         else
         {
            targetScale = Vector3.zero;
            LeanTween.scale(sliderBoss.gameObject, Vector3.zero, 0.7f);

            LeanTween.scale(MenuManager.getInstance().progressSlider.gameObject, targetScale, 0.7f)
               .setOnComplete(() => { MenuManager.getInstance().progressSlider.gameObject.SetActive(false); })
               ;
         }
      }
   }

   // Progress Slider Methods.
   // Milestones map to slider values of 0f, 0.3f, 0.6f, 0.8f, 1f.
   public void animateSlider()
   {
      // Sets the slider to the current milestone's value at once, then tweens to the target's
      // value over 0.5 s after 1.5 s; PlayerOnLevel 29 goes from 0.3 to 0.6.
      var _cur = getCurMileStone();
      var _target = getTargetMileStone();

      float val = 0f;

      switch (_cur)
      {
         case 0: val = 0f; break;
         case 1: val = 0.3f; break;
         case 2: val = 0.6f; break;
         case 3: val = 0.8f; break;
         case 4: val = 1f; break;
      }

      Slider progressSlider = MenuManager.getInstance().progressSlider;

      progressSlider.value = val;

      switch (_target)
      {
         case 0: val = 0f; break;
         case 1: val = 0.3f; break;
         case 2: val = 0.6f; break;
         case 3: val = 0.8f; break;
         case 4: val = 1f; break;
      }

      LeanTween.value(progressSlider.gameObject, progressSlider.value, val, 0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad)
            .setOnUpdate((float newVal) => {
                progressSlider.value = newVal;
            });
   }

}
