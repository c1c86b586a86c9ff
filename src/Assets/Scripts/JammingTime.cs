/*
 * Runs the end-of-level sequence and a few in-level popups. StartJT records the level results,
 * fades in a glow and slides two rockets in, then 1.5 s later calls BurstAllSpecials. That turns
 * up to four remaining moves or seconds into cube trails, adds 500 points for each unit beyond
 * four, and counts the HUD down to zero over 3 s, after which BlastTheRockets shows the victory
 * screen and stores the best score. All sequencing is done with LeanTween delayed calls, and the
 * steps share state through static LevelData and GameManager fields plus rocketsBlasted,
 * itsJammingTime and curJammingState. One instance registers itself in Start and starts inactive;
 * each show method turns the object back on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static helpers reach this component through instance/getInstance. Because Start deactivates it,
/// callers must use those references rather than scene searches that skip inactive objects.
/// </summary>
public class JammingTime : MonoBehaviour
{
    /// <summary>
    /// Skip button; StartJT shows it, and fastForwardGame and BlastTheRockets hide it.
    /// </summary>
    public GameObject skipObj;
    /// <summary>
    /// Popup panels. Each show method scales one of them in from zero and back out, except the
    /// power-up suggestion, which stays until hideSuggestPowerUp.
    /// </summary>
    public RectTransform jamTime, movesLeft5, movesLeft3, lastMove, levelCompleted, suggestBuyPowerUp, suggestBuyPowerUpBG,suggestBuyPowerUpTimeBG;
    public Text suggestBuyPowerUpText;
    /// <summary>
    /// Wait before the rockets launch when moves ran out, and before power-up flags are cleared on
    /// time levels. StartJT lowers it from 1.5 to 0.4 when no moves or time are left.
    /// </summary>
    float delayTime = 1.5f;
    public RectTransform rocketLeft, rocketRight, zipsack;
    public GameObject mainBG;
    public GameManager gameManager;
    public GameObject endBGParticles;
    public GameObject bgGlow;

    /// <summary>
    /// True from StartJT until BlastTheRockets fires the rockets; the delayed time-decrement and
    /// power-up-clearing callbacks check it before acting.
    /// </summary>
    public bool itsJammingTime;
    public enum JammingStates {
        Grid,
        Shooter,
        AssignSpecial,
    }
    /// <summary>
    /// AssignSpecialForMoves does nothing unless this is AssignSpecial, so a call to
    /// BurstAllSpecialsOnShooter (which sets Shooter) blocks it until BurstAllSpecials sets
    /// AssignSpecial again.
    /// </summary>
    public JammingStates curJammingState;
    public GameObject JamPS;
    /// <summary>
    /// Shared by every delayed trail callback in AssignSpecialForMoves; each callback writes it and
    /// reads it back within the same run, so no value carries between trails.
    /// </summary>
    int typeOfSpecial;
    /// <summary>
    /// Set once the rockets launch; it makes AssignSpecialForMoves return early and BlastTheRockets
    /// skip its launch block.
    /// </summary>
    public bool rocketsBlasted;
    public static JammingTime instance;
    /// <summary>
    /// Static so it survives across instances; set by fastForwardGame and cleared by
    /// BlastTheRockets.
    /// </summary>
    public static bool hasSkippedTheEnd;
    /// <summary>
    /// True only while the level-completed popup is animating; showLevelCompleted clears it in its
    /// final callback.
    /// </summary>
    public bool showingLevelCompletedPopUp;
    /// <summary>
    /// Keeps a single instance: a second copy destroys itself before registering, and the first one
    /// registers and then deactivates so nothing shows until a method turns it on.
    /// </summary>
    void Start()
    {
        if(instance){
            Destroy(gameObject);
            return;
        }

        instance = this;

        // Make sure to disable it on start.

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// One-shot guards for the "5 moves" and "last move" popups; they are never set back to true in
    /// this class.
    /// </summary>
    public bool canShow5Moves = true;
    public bool canShowLastMove = true;
    /// <summary>
    /// Adds score directly to LevelData and refreshes the HUD, without any match effect; used to
    /// pay out leftover moves or seconds at 500 each.
    /// </summary>
    public static void addFakeScore(int score)
    {
        LevelData.currentScore += score;
        HUDS.UpdateScoreDisplay();
    }

    /// <summary>
    /// Turns off only the glow and end particles; the rockets and panels are left as they are.
    /// </summary>
    public void hideJTStuff()
    {
        bgGlow.SetActive(false);
        endBGParticles.SetActive(false);
    }

    /// <summary>
    /// Entry point of the end sequence. It must run before BurstAllSpecials, because it sets
    /// itsJammingTime, delayTime and the rocket positions that the later steps rely on.
    /// </summary>
    public void StartJT()
    {
        EffectManager.stopWheelShake();
        skipObj.gameObject.SetActive(true);
        InputManager.getInstance().exitForJT();
        // Snapshot of the score and remaining moves/time before any leftover bonus is added, so
        // the result screen can tell the earned score from the bonus.
        LevelData.beforeScore = LevelData.currentScore;
        LevelData.clearedInMoves = LevelData.currentMoves;
        // Stored as a string by concatenation with an empty string, e.g. 12.5 becomes "12.5".
        LevelData.clearedInTime = "" + LevelData.currentTime;
        itsJammingTime = true;

        // Enables the skip button path; BlastTheRockets turns this off again when the rockets
        // launch.
        GameManager.fastForwardAvailable = true;
        // Turn off particles first.
        endBGParticles.SetActive(false);

        // Turn on the JT canvas that contains all the animations.
        this.gameObject.SetActive(true);
        jamTime.gameObject.SetActive(true);
        // Turn off Green (lock symbol) highlight from the GameManager, this is one of casting off spells we should do everytime JT happens.

        GameManager.instance.greenHighlight.SetActive(false);

        // Bg Glow appear
        bgGlow.SetActive(true);
        // Fades the glow alpha from 0 to 0.6 over 1 s. Child SpriteRenderers are looked up on
        // every update, so sprites added during the fade are also included.
        LeanTween.value(bgGlow, 0f, 0.6f, 1f).setOnUpdate((float newVal) => {
            SpriteRenderer[] sprites = bgGlow.GetComponentsInChildren<SpriteRenderer>();
            foreach (var sprite in sprites)
            {
                Color newClr = sprite.color;
                newClr.a = newVal;
                sprite.color = newClr;
            }
        });

        // Make the rockets appear and shake

        rocketLeft.gameObject.SetActive(true);
        rocketRight.gameObject.SetActive(true);
        // Make it Dance!
        ZipsackInGame.getInstance().danceState();

        // Decides whether anything is left to convert. If so the camera zooms; if not, the rocket
        // wait drops to 0.4 s. Time is floored first, so 0.9 s left counts as nothing left here.
        if(LevelData.isTimeLevel){
            int currTime = Mathf.FloorToInt(LevelData.currentTime);
            if(currTime > 0){
                GameManager.zoomCamera(false);

            }else{

                delayTime = 0.4f;
            }
        }else{
            if (LevelData.currentMoves > 0)
            {
                GameManager.zoomCamera(false);
            }
            else
            {
                delayTime = 0.4f;
            }
        }

        // Rockets slide in to ±350 horizontally with easeOutBack overshoot; the right one starts
        // 0.2 s later so they don't move in sync.
        LeanTween.moveLocal(rocketLeft.gameObject, new Vector3(-350f,-175f,0f), 1f).setEase(LeanTweenType.easeOutBack).setDelay(0.5f);
        LeanTween.moveLocal(rocketRight.gameObject, new Vector3(350f,-175f,0f), 1f).setEase(LeanTweenType.easeOutBack).setDelay(0.7f);

        // Here we should check if the level is Time or Moves, and increase playingBiggerAnimation to true, so we don't mess with the bigger match animations.

        if(LevelData.isTimeLevel){
            // if it's the time level then
            if(LevelData.currentTime <= 0){
                // Conversion starts 1.5 s after StartJT, once the rockets have arrived (0.5 or 0.7
                // s delay plus 1 s travel).
                LeanTween.delayedCall(1.5f, () => {
                    BurstAllSpecials();
                    // Right before the shooting and matching of chains, we allow partial animations to play.
                    // Since we can say no more moves and no more time.
                    GameManager.playingBiggerAnimation = false;
                });

            }else if(LevelData.currentTime > 0){
                LeanTween.delayedCall(1.5f, () => {
                    BurstAllSpecials();
                    // Runs after BurstAllSpecials returns, so on time levels this true overrides
                    // the false that AssignSpecialForMoves writes in its time branch; on moves
                    // levels with moves left, nothing inside sets it, so it ends true.
                    GameManager.playingBiggerAnimation = true;
                });

            }
        }else{
            // it's a moves level, therefore , we activate the playingBiggerAnimation variable only if the player hasn't ran out of move(s)
            if (LevelData.currentMoves <= 0)
            {
                LeanTween.delayedCall(1.5f, () => {
                    BurstAllSpecials();
                    // Right before the shooting and matching of chains, we allow partial animations to play.
                    // Since we can say no more moves and no more time.
                    GameManager.playingBiggerAnimation = false;
                });
            }
            else if (LevelData.currentMoves > 0)
            {
                LeanTween.delayedCall(1.5f, () => {
                    BurstAllSpecials();
                    GameManager.playingBiggerAnimation = true;
                });
            }
        }
    }

    public void BurstAllSpecialsDirect(){
    }

    /// <summary>
    /// Fires the current shooter into the top column during the end sequence when it is a Magic
    /// Ball or Color Swap. In every case it then runs destroy, shift and match-check on a timer.
    /// </summary>
    public void BurstAllSpecialsOnShooter(){

        curJammingState = JammingStates.Shooter;
        // Finds the first row in the target column whose cube is not one of the three invisible
        // types. If every row is invisible, shootedJIndex stays 0 and the shot lands in row 0.
        if(GameManager.shooterCube.GetComponent<Cube>().cubeType == Cube.Type.Magic_Ball){
            int shootedJIndex = 0;

            int shootedColumn = GameManager.columnOnTop;

            for (int i = 0; i < LevelData.noOfCubeRows; i++)
            {

                if (GameManager.cubes[shootedColumn, i].GetComponent<Cube>().cubeType == Cube.Type.Invisible || GameManager.cubes[shootedColumn, i].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || GameManager.cubes[shootedColumn, i].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator)
                {
                    continue;
                }
                else
                {
                    shootedJIndex = i;
                    break;
                }
            }




            AudioManager.PlayShoot();

            // Set waitForDestruction to 1 because we can only be here if the bottom one is filled - we checked before -.

            gameManager.waitForDestruction = 1;
            // Target place in y axis

            float targetPlace = 0f;
            float targetScale = 0f;
            // For Pc version
            if (LevelData.gameMode == 0)
            {
                // Slot position for gameMode 0: base offset plus a fixed step per row plus a
                // per-row extra from getIncrementPos, and the scale grows per row. E.g. row 2
                // gives defaultPosition + 2·incrPosition + getIncrementPos(2).
                targetPlace = GameManager.defaultPosition + (shootedJIndex * GameManager.incrPosition) + GameManager.getIncrementPos(shootedJIndex);
                targetScale = GameManager.defaultScale + (shootedJIndex * GameManager.incrementScale);

            }
            else if (LevelData.gameMode == 1)
            {
                // In gameMode 1 every row uses the same scale and a plain linear Y step.
                targetScale = GameManager.defaultScale;
                targetPlace = GameManager.defaultPositionY + (shootedJIndex * GameManager.incrPositionY);
            }

            // Reparenting to the column first makes the following moveLocal target the column's
            // local space, so X is 0 at the column centre.
            GameManager.shooterCube.transform.parent = GameManager.columns[shootedColumn].transform;

            // The explosion and the 500-point popup wait for the 0.4 s flight to end; the cell
            // type is read at that moment, not when the shot starts.
            LeanTween.moveLocal(GameManager.shooterCube, new Vector3(0f, targetPlace, 0f), 0.4f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
                // OnComplete the vortex must happen!
                EffectManager.PlayMBExplosionEndAnim(shootedColumn, shootedJIndex, GameManager.checkCubeType(GameManager.cubes[shootedColumn, shootedJIndex].GetComponent<Cube>().cubeType));
                EffectManager.PlayScoreEffect(GameManager.shooter.transform.position, GameManager.checkCubeType(GameManager.cubes[shootedColumn, shootedJIndex].GetComponent<Cube>().cubeType), "" + (500) + "");
            });

            LeanTween.scale(GameManager.shooterCube, new Vector3(targetScale, targetScale, targetScale), 0.2f).setEase(LeanTweenType.easeInOutQuad);

            // After 1 s the fired cube is hidden, detached and released, then the queued shooter
            // moves up and a new queued one is built with a random level colour. Range(0,
            // maxColors) gives indices 0 to maxColors−1 into levelColors.
            LeanTween.delayedCall(1f, () => {

                if(GameManager.shooterCube != null){

                    GameManager.shooterCube.SetActive(false);

                    GameManager.shooterCube.transform.parent = null;

                    // Nullify the oldShooter
                    GameManager.nullifyCube(GameManager.shooterCube);
                }


                GameManager.assignNextShooter();

                int randomIndex = Random.Range(0, LevelData.maxColors);
                randomIndex = LevelData.levelColors[randomIndex];

                GameManager.nextShooter = GameManager.createNextShooter(randomIndex);
            });
        }
        else if(GameManager.shooterCube.GetComponent<Cube>().isColorSwap){
            // Same targeting and flight as the Magic Ball branch; the differences are the Color
            // Swap flag, the explosion call, and clearing the swap state on the cube before it is
            // released.
            int shootedJIndex = 0;

            int shootedColumn = GameManager.columnOnTop;

            for (int i = 0; i < LevelData.noOfCubeRows; i++)
            {

                if (GameManager.cubes[shootedColumn, i].GetComponent<Cube>().cubeType == Cube.Type.Invisible || GameManager.cubes[shootedColumn, i].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || GameManager.cubes[shootedColumn, i].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator)
                {
                    continue;
                }
                else
                {
                    shootedJIndex = i;
                    break;
                }
            }
                AudioManager.PlayShoot();

                // Set before the flight so the explosion and destruction code treat this shot as a
                // colour swap.
                GameManager.isColorSwap = true;
                // Set waitForDestruction to 1 because we can only be here if the bottom one is filled - we checked before -.

                gameManager.waitForDestruction = 1;
                // Target place in y axis

                float targetPlace = 0f;
                float targetScale = 0f;
                // For Pc version
                if (LevelData.gameMode == 0)
                {
                    targetPlace = GameManager.defaultPosition + (shootedJIndex * GameManager.incrPosition) + GameManager.getIncrementPos(shootedJIndex);
                    targetScale = GameManager.defaultScale + (shootedJIndex * GameManager.incrementScale);

                }
                else if (LevelData.gameMode == 1)
                {
                    targetScale = GameManager.defaultScale;
                    targetPlace = GameManager.defaultPositionY + (shootedJIndex * GameManager.incrPositionY);
                }

                GameManager.shooterCube.transform.parent = GameManager.columns[shootedColumn].transform;

                LeanTween.moveLocal(GameManager.shooterCube, new Vector3(0f, targetPlace, 0f), 0.4f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
                    // OnComplete the vortex must happen!
                    EffectManager.PlayCSExplosionEndAnim(shootedColumn, shootedJIndex, GameManager.checkCubeType(GameManager.cubes[shootedColumn, shootedJIndex].GetComponent<Cube>().cubeType), GameManager.checkCubeType(GameManager.shooterCube.GetComponent<Cube>().cubeType));
                    EffectManager.PlayScoreEffect(GameManager.shooter.transform.position, GameManager.checkCubeType(GameManager.cubes[shootedColumn, shootedJIndex].GetComponent<Cube>().cubeType), "" + (500) + "");
                });

                LeanTween.scale(GameManager.shooterCube, new Vector3(targetScale, targetScale, targetScale), 0.2f).setEase(LeanTweenType.easeInOutQuad);

                LeanTween.delayedCall(1f, () => {

                    if(GameManager.shooterCube != null){

                        GameManager.shooterCube.SetActive(false);

                        GameManager.shooterCube.transform.parent = null;
                        // Turns off the swap visuals on the old cube before it is released, so
                        // they don't stay on a reused object.
                        GameManager.shooterCube.GetComponent<Cube>().setActiveColorSwap(false);

                        // Nullify the oldShooter
                        GameManager.nullifyCube(GameManager.shooterCube);
                    }


                    GameManager.assignNextShooter();

                    int randomIndex = Random.Range(0, LevelData.maxColors);
                    randomIndex = LevelData.levelColors[randomIndex];

                    GameManager.nextShooter = GameManager.createNextShooter(randomIndex);
                });
        }
        // Do the destroy and shifting of cubes. This will be executed every time.
        LeanTween.delayedCall(0.5f, () => {
            // Runs even when the shooter was neither special. Destroy and shift start 0.5 s in,
            // and the match check waits a further 1.1 s, just past the 1 s the shift takes, so it
            // sees the settled grid.
            gameManager.destroyCubes();
            gameManager.doTheShifting();
            // Destruction and shifting always takes 1 second to complete.

            LeanTween.delayedCall(1.1f, () =>
            {  
                gameManager.checkForMatches();
                gameManager.destroyingRow = false;
            });
        });
    }

/// <summary>
/// Moves the state to AssignSpecial first; without that, AssignSpecialForMoves would return at its
/// state check.
/// </summary>
public void BurstAllSpecials(){
    curJammingState = JammingStates.AssignSpecial;
 
    AssignSpecialForMoves();
}
/// <summary>
/// Converts what is left of the level into effects in one of three ways: moves left on a moves
/// level, no moves left, or any time level (the final else). Each way ends by scheduling
/// BlastTheRockets.
/// </summary>
public void AssignSpecialForMoves(){
    // Once the rockets have launched, a repeat call does nothing, so the end sequence cannot start
    // twice.
    if (getInstance().rocketsBlasted) {
    	return;
    }
    if(curJammingState != JammingStates.AssignSpecial){
        return;
    }

    // Turned off before any cube is blown up in this sequence.
    GameManager.nestedBurstsAllowed = false;


    // Worked case with 6 moves: loops is capped at 4, movesLeftOver is 2 so 1000 points are added
    // at once, the move counter tweens from 6 to 0 over 3 s, and the rockets launch at 3 s.
    if (LevelData.currentMoves > 0 && !LevelData.isTimeLevel)
    {

        float accumulatedTime = 0f;
        // Step one - Turn the moves to score - watch out for effects

        int loops = LevelData.currentMoves;

        // At most four trails are played whatever the move count; any moves beyond four are paid
        // out as flat score below.
        if(loops >= 4){
            loops = 4;
        }


        for (int i = 0; i < loops; i++)
        {
            // Step two - Assign Specials, the difficult part
            int randomI = Random.Range(0, LevelData.noOfPartitions);
            int randomJ = Random.Range(0, LevelData.noOfCubeRows);


            // Picks a random cell. Empty or invisible cells are skipped with continue, which also
            // skips the accumulatedTime step, so later trails start earlier instead of leaving a
            // gap.
            if (GameManager.cubes[randomI, randomJ] == null)
            {
                continue;
            }
            if (GameManager.cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible || GameManager.cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || GameManager.cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator)
            {
                continue;
            }

            // Add capability to destroy whatever is underneath the cube
            int cubeType = GameManager.checkCubeType(GameManager.cubes[randomI, randomJ].GetComponent<Cube>().cubeType);

            // A concrete cell is cleared on the spot, before its trail plays: the cube and its
            // overlay are hidden, the cube is marked for destruction, and both concrete levels are
            // set to 0.
            if(GameManager.cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete){
                GameManager.cubes[randomI,randomJ].SetActive(false);
                GameManager.concrete[randomI,randomJ].SetActive(false);
                GameManager.cubes[randomI,randomJ].GetComponent<Cube>().toBeDestroyed = true;
                // To avoid any complications, set both levels to 0
                GameManager.cubes[randomI,randomJ].GetComponent<Concrete>().concreteLevel = 0;
                GameManager.concrete[randomI,randomJ].GetComponent<Concrete>().concreteLevel = 0;
            }


            // Copies the loop index into a local so each delayed lambda keeps its own value
            // instead of the final value of i.
            int moveNo = i;
            LeanTween.delayedCall(accumulatedTime, () => {

             // moveNo is 0 to 3 here because loops is at most 4, so the first branch is the one
             // taken; the later branches would choose bomb (1) or stripe (2) from the enabled
             // power-ups.
             if(moveNo < 4){
                typeOfSpecial = 0;
            }else if(moveNo == 5){
                typeOfSpecial = 1;
            }else if(moveNo == 6){
                typeOfSpecial = 2;
            }else if(moveNo == 7){
              if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
                typeOfSpecial = Random.Range(1,3);
            }else if(LevelData.bombPowerUpEnabled){
                typeOfSpecial = 1;
            }else if(LevelData.stripesPowerUpEnabled){
                typeOfSpecial = 2;
            }else{
                typeOfSpecial = 0;
            }
        }else if(moveNo == 8){
              if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
                typeOfSpecial = Random.Range(1,3);
            }else if(LevelData.bombPowerUpEnabled){
                typeOfSpecial = 1;
            }else if(LevelData.stripesPowerUpEnabled){
                typeOfSpecial = 2;
            }else{
                typeOfSpecial = 0;
            }
        }else if(moveNo == 9){
          if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
            typeOfSpecial = Random.Range(1,3);
        }else if(LevelData.bombPowerUpEnabled){
            typeOfSpecial = 1;
        }else if(LevelData.stripesPowerUpEnabled){
            typeOfSpecial = 2;
        }else{
            typeOfSpecial = 0;
        }
    }else if(moveNo == 10){
      if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
        typeOfSpecial = Random.Range(1,3);
    }else if(LevelData.bombPowerUpEnabled){
        typeOfSpecial = 1;
    }else if(LevelData.stripesPowerUpEnabled){
        typeOfSpecial = 2;
    }else{
        typeOfSpecial = 0;
    }
}else if(moveNo == 14){
  if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
    typeOfSpecial = Random.Range(1,3);
}else if(LevelData.bombPowerUpEnabled){
    typeOfSpecial = 1;
}else if(LevelData.stripesPowerUpEnabled){
    typeOfSpecial = 2;
}else{
    typeOfSpecial = 0;
}
}else{
    if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
        typeOfSpecial = Random.Range(1,3);
    }else if(LevelData.bombPowerUpEnabled){
        typeOfSpecial = 1;
    }else if(LevelData.stripesPowerUpEnabled){
        typeOfSpecial = 2;
    }else{
        typeOfSpecial = 0;
    }
}


// Whatever the chain above picked, typeOfSpecial is 0 from here on, so the trail below aims at the
// grid cell rather than the shooter.
typeOfSpecial = 0;
                 // Same slot formula as the shooter code, using the randomly picked row randomJ.
                 float targetPlace = 0f;

                 // For Pc version

                 if (LevelData.gameMode == 0)
                 {
                    targetPlace = GameManager.defaultPosition + (randomJ * GameManager.incrPosition) + GameManager.getIncrementPos(randomJ);
                }
                else if (LevelData.gameMode == 1)
                {
                    targetPlace = GameManager.defaultPositionY + (randomJ * GameManager.incrPositionY);
                }

                if (GameManager.cubes[randomI, randomJ] != null)
                {
                    // Briefly snaps the cube to its resting slot to read that slot's world
                    // position as the trail target, then restores the real world position. The
                    // trail aims at the slot even if the cube is still moving.
                    Vector3 cubePosition = GameManager.cubes[randomI, randomJ].transform.position;
                    GameManager.cubes[randomI, randomJ].transform.localPosition = new Vector3(0f, targetPlace, 0f);
                    // Effectmanager special trail, assign specials to both the random I, random J and youhave to edit the tool bar to show the random effect based on what is the position remaining

                    // For the movesleft display

                    if(typeOfSpecial == 3 || typeOfSpecial == 4){
                        // Types 3 and 4 would send the trail to the shooter instead of the cell;
                        // both start at the moves display on the HUD.
                        EffectManager.PlayMovesLeftTrail(HUDS.moveDisplay.transform.position, GameManager.shooterCube.transform.position, randomI, randomJ, cubeType, moveNo, typeOfSpecial);
                    }else{
                        EffectManager.PlayMovesLeftTrail(HUDS.moveDisplay.transform.position, GameManager.cubes[randomI, randomJ].transform.position, randomI, randomJ, cubeType, moveNo, typeOfSpecial);
                    }

                    GameManager.cubes[randomI, randomJ].transform.position = cubePosition;
                }

                 });
                 // moveNo never reaches 4 here, so each trail starts 0.6 s after the last. With
                 // three trails they start at 0, 0.6 and 1.2 s.
                 if(moveNo >= 4){
                    accumulatedTime += 0.7f;
                }else{
                    accumulatedTime += 0.6f;
                }
            }
          // Leftover moves are paid at once, e.g. 9 moves gives 5 × 500 = 2500 extra points before
          // the counter starts to fall.
          int movesLeftOver = 0;
          if(LevelData.currentMoves > 4){
            movesLeftOver = LevelData.currentMoves - 4;
            for (int i = 0; i < movesLeftOver;i++){
                // Add Score.
                addFakeScore(500);

            }
        }
            // step three - Disappearing of the Moves left display
        LeanTween.value(gameObject, LevelData.currentMoves, 0f, 3f).setOnUpdate((float newVal) => {
            // Writes the truncated tween value back into LevelData, so the HUD counts down one
            // step at a time over 3 s and ends exactly at 0.
            LevelData.currentMoves = (int)newVal;
            HUDS.UpdateMoveDisplay();

        });

        // Step Four - Activate the Rocket Launchpad effect - Blast the rockets to the lock, which will end the shooting
        LeanTween.delayedCall(3f, () =>
        {
            // rocketsBlasted is cleared just before the call so BlastTheRockets runs its launch
            // block even if an earlier step set the flag.
            rocketsBlasted = false;
            BlastTheRockets();
            endBGParticles.SetActive(true);
        });

        // Power-ups are turned off 1.5 s after the last trail slot plus 0.3 s per loop. With 4
        // loops that is 2.4 + 1.2 + 1.5 = 5.1 s. It only happens while itsJammingTime is still
        // true.
        LeanTween.delayedCall(accumulatedTime + (0.3f * loops), () =>
        {
            LeanTween.delayedCall(1.5f,()=>{
                if(itsJammingTime){
                    LevelData.bombPowerUpEnabled = false;
                    LevelData.stripesPowerUpEnabled = false;
                LevelData.colorSwapPowerUpEnabled = false;
                LevelData.magicBallPowerUpEnabled = false;
                }
            });
        });
    }
    else if(LevelData.currentMoves <= 0 && !LevelData.isTimeLevel){
            // So we just need to launch directly the rockets as jamming time assigning time is zero already

            // We need to set the playingBig animation to false, therefore, only matching is allowed

            GameManager.playingBiggerAnimation = false;

            // No moves left: the counter is clamped to 0 in case it went negative, the board gets
            // one match check, and the rockets launch after delayTime (0.4 s when StartJT saw no
            // moves).
            LevelData.currentMoves = 0;
            HUDS.UpdateMoveDisplay();

            gameManager.checkForMatches();

            LeanTween.delayedCall(delayTime, () => {
                rocketsBlasted = false;
                BlastTheRockets();
                endBGParticles.SetActive(true);
            });
        }else{
            // Time is activated
            float accumulatedTime = 0f;
        // Step one - Turn the time to score - watch out for effects

        int loops = 0;

        // Seconds are converted like moves: at most four trails, floored, so 2.7 s gives 2 trails
        // and 7.8 s gives 4.
        if(LevelData.currentTime >= 4){
            loops = 4;
        }else{
            loops = Mathf.FloorToInt(LevelData.currentTime);
        }

        // Set before the trails start; StartJT's callback sets it back to true afterwards when
        // time remained.
        GameManager.playingBiggerAnimation = false;


        for (int i = 0; i < loops; i++)
        {
            // Step two - Assign Specials, the difficult part
            int randomI = Random.Range(0, LevelData.noOfPartitions);
            int randomJ = Random.Range(0, LevelData.noOfCubeRows);

            if (GameManager.cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible || GameManager.cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || GameManager.cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator)
            {
                continue;
            }
            int cubeType = GameManager.checkCubeType(GameManager.cubes[randomI, randomJ].GetComponent<Cube>().cubeType);

            int randomSpecial = Random.Range(0, 2) == 0 ? 8 : 16;
            int moveNo = i;
            LeanTween.delayedCall(accumulatedTime, () => {


              // moveNo is 0 to 3 here, so this first branch is the one taken.
              if(moveNo <= 4){
                typeOfSpecial = 0;
            }else if(moveNo == 5){
                typeOfSpecial = 1;
            }else if(moveNo == 6){
                typeOfSpecial = 2;
            }else if(moveNo == 7){
              if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
                typeOfSpecial = Random.Range(1,3);
            }else if(LevelData.bombPowerUpEnabled){
                typeOfSpecial = 1;
            }else if(LevelData.stripesPowerUpEnabled){
                typeOfSpecial = 2;
            }else{
                typeOfSpecial = 0;
            }
        }else if(moveNo == 8){
            if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
                typeOfSpecial = Random.Range(1,3);
            }else if(LevelData.bombPowerUpEnabled){
                typeOfSpecial = 1;
            }else if(LevelData.stripesPowerUpEnabled){
                typeOfSpecial = 2;
            }else{
                typeOfSpecial = 0;
            }
        }else if(moveNo == 9){
            if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
                typeOfSpecial = Random.Range(1,3);
            }else if(LevelData.bombPowerUpEnabled){
                typeOfSpecial = 1;
            }else if(LevelData.stripesPowerUpEnabled){
                typeOfSpecial = 2;
            }else{
                typeOfSpecial = 0;
            }
        }else if(moveNo == 10){
            if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
                typeOfSpecial = Random.Range(1,3);
            }else if(LevelData.bombPowerUpEnabled){
                typeOfSpecial = 1;
            }else if(LevelData.stripesPowerUpEnabled){
                typeOfSpecial = 2;
            }else{
                typeOfSpecial = 0;
            }
        }else if(moveNo == 14){
            if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
                typeOfSpecial = Random.Range(1,3);
            }else if(LevelData.bombPowerUpEnabled){
                typeOfSpecial = 1;
            }else if(LevelData.stripesPowerUpEnabled){
                typeOfSpecial = 2;
            }else{
                typeOfSpecial = 0;
            }
        }else{
            if(LevelData.bombPowerUpEnabled && LevelData.stripesPowerUpEnabled){
                typeOfSpecial = Random.Range(1,3);
            }else if(LevelData.bombPowerUpEnabled){
                typeOfSpecial = 1;
            }else if(LevelData.stripesPowerUpEnabled){
                typeOfSpecial = 2;
            }else{
                typeOfSpecial = 0;
            }
        }
             // Prevent the formation from being one that wasn't activated.
        if(!LevelData.bombPowerUpEnabled){
            // Maps any type whose power-up is disabled back to 0 (plain), so a bomb, stripe, color
            // swap or magic ball is only formed if that power-up is enabled.
            if(typeOfSpecial == 1){
                typeOfSpecial = 0;
            }
        }
        if(!LevelData.stripesPowerUpEnabled){
            if(typeOfSpecial == 2){
                typeOfSpecial = 0;
            }
        }
        if(!LevelData.colorSwapPowerUpEnabled){
            if(typeOfSpecial == 3){
                typeOfSpecial = 0;
            }
        }
        if(!LevelData.magicBallPowerUpEnabled){
            if(typeOfSpecial == 4){
                typeOfSpecial = 0;
            }
        }

        // The value is then reset to 0, so the trail below targets the grid cell, as in the moves
        // branch.
        typeOfSpecial = 0;

                     float targetPlace = 0f;

                     // For Pc version

                     if (LevelData.gameMode == 0)
                     {
                        targetPlace = GameManager.defaultPosition + (randomJ * GameManager.incrPosition) + GameManager.getIncrementPos(randomJ);
                    }
                    else if (LevelData.gameMode == 1)
                    {
                        targetPlace = GameManager.defaultPositionY + (randomJ * GameManager.incrPositionY);
                    }

                // Make it seem like it started from the tool bar's position
                Vector3 cubePosition = GameManager.cubes[randomI, randomJ].transform.position;
                // Same snap-read-restore trick as in the moves branch: the trail aims at the
                // cell's resting slot, and the cube is put back where it was.
                GameManager.cubes[randomI, randomJ].transform.localPosition = new Vector3(0f, targetPlace, 0f);

                     // Effectmanager special trail, assign specials to both the random I, random J and youhave to edit the tool bar to show the random effect based on what is the position remaining

                     // For the movesleft display

                if(typeOfSpecial == 3 || typeOfSpecial == 4){
                    EffectManager.PlayMovesLeftTrail(HUDS.moveDisplay.transform.position, GameManager.shooterCube.transform.position, randomI, randomJ, cubeType, moveNo, typeOfSpecial);
                }else{
                    EffectManager.PlayMovesLeftTrail(HUDS.moveDisplay.transform.position, GameManager.cubes[randomI, randomJ].transform.position, randomI, randomJ, cubeType, moveNo, typeOfSpecial);
                }

                     GameManager.cubes[randomI, randomJ].transform.position = cubePosition;

                 });
            if(moveNo >= 4){
                accumulatedTime += 0.7f;
            }else{
                accumulatedTime += 0.6f;
            }
        }

        // Schedules one decrement per whole second left, 0.1 s apart starting at once; 7 s gives
        // calls at 0, 0.1 … 0.6 s. Each call checks itsJammingTime, so none fire after the rockets
        // launch.
        for(int i = 0; i < Mathf.FloorToInt(LevelData.currentTime); i++){
            LeanTween.delayedCall(0.1f * i,()=>{
                if(itsJammingTime){
                    LevelData.currentTime--;
                    HUDS.UpdateTimeDisplay();
                }
            });
        }

        // Read before any of the delayed decrements run, so it is still the full floored time,
        // e.g. 7.8 gives 7 and 3 × 500 points of bonus.
        int totalTimeLeft = Mathf.FloorToInt(LevelData.currentTime);

        int timeLeftOver = 0;
                if (totalTimeLeft > 4)
                {
                    timeLeftOver = totalTimeLeft - 4;

                    for (int i = 0; i < timeLeftOver; i++)
                    {
                        // Add Score.
                        addFakeScore(500);

                    }
                }

        // step three - Disappearing of the time left display

        LeanTween.value(gameObject, LevelData.currentTime,0f, 3f).setOnUpdate((float newVal) => {
            // Also writes the truncated tween value into currentTime each frame over 3 s, at the
            // same time as the decrements scheduled above.
            LevelData.currentTime = (int)newVal;
            HUDS.UpdateTimeDisplay();

        });

        // Step Four - Activate the Rocket Launchpad effect - Blast the rockets to the lock, which will end the shooting
        LeanTween.delayedCall(3f, () =>
        {
            // Same launch as in the moves branch, 3 s in, when the time counter tween finishes.
            rocketsBlasted = false;
            BlastTheRockets();
            endBGParticles.SetActive(true);
        });


        LeanTween.delayedCall(accumulatedTime + (0.3f * loops), () =>
        {
            // Uses delayTime rather than a fixed 1.5 s, so with no time left the flags clear 0.4 s
            // after the last trail slot plus 0.3 s per loop.
            LeanTween.delayedCall(delayTime,()=>{
                if(itsJammingTime){
                    LevelData.bombPowerUpEnabled = false;
                    LevelData.stripesPowerUpEnabled = false;
                LevelData.colorSwapPowerUpEnabled = false;
                LevelData.magicBallPowerUpEnabled = false;
                }
            });
        });
    }
}

// Catches any callbacks from EffectManager for the JT formations.

public void OnCompleteAssignedTrail(int randomI, int randomJ, int moveNo, int cubeType, int specialTypeHit){

    // Called with the cell, move index, colour code and special type chosen for a trail. 0
    // destroys the cube, 1 and 2 replace it with a bomb or stripe of the same colour, and 3 and 4
    // upgrade the shooter.
    if(specialTypeHit == 0){
                 // For cube with no specials
        if(GameManager.cubes[randomI, randomJ] != null){
            // Marks only this cell, then runs the same destroy-and-shift pass used for normal
            // matches.
            GameManager.cubes[randomI, randomJ].GetComponent<Cube>().toBeDestroyed = true;

            gameManager.destroyCubes();
            gameManager.doTheShifting();

            AudioManager.PlayMatchExplosion(1);


            // Checked again because destroy and shift can change what is in this cell; the
            // explosion and the 1000 points play at whatever cube is there now.
            if (GameManager.cubes[randomI, randomJ] != null)
            {

                EffectManager.PlayMatchExplosion(randomI, randomJ, cubeType);
                EffectManager.PlayScoreEffect(GameManager.cubes[randomI, randomJ].transform.position, cubeType, "" + (1000) + "");
            }
        }


    }else if(specialTypeHit == 1){
                 // For a bombed cube
        int specialType = 8;

        // Builds the bomb by adding 8 to the colour code, e.g. colour 3 gives makeNewCube(11). The
        // old cube's local transform is copied first so the new one appears in the same place.
        if (GameManager.cubes[randomI, randomJ] != null)
        {

            Vector3 pos = GameManager.cubes[randomI, randomJ].transform.localPosition;
            Quaternion rotation = GameManager.cubes[randomI, randomJ].transform.localRotation;
            Vector3 scale = GameManager.cubes[randomI, randomJ].transform.localScale;

            GameManager.nullifyCube(GameManager.cubes[randomI, randomJ]);

            // The old cube is released before the new one is stored in the same array cell, so the
            // grid never holds two cubes at one index.
            GameManager.cubes[randomI, randomJ] = GameManager.makeNewCube(specialType + (cubeType));


            if (GameManager.cubes[randomI, randomJ] != null)
            {

                // The new cube gets its grid coordinates and column parent before the copied local
                // transform is applied, because those values are relative to the column.
                GameManager.cubes[randomI, randomJ].GetComponent<Cube>().x = randomI;
                GameManager.cubes[randomI, randomJ].GetComponent<Cube>().y = randomJ;
                GameManager.cubes[randomI, randomJ].transform.parent = GameManager.columns[randomI].transform;
                GameManager.cubes[randomI, randomJ].transform.localPosition = pos;
                GameManager.cubes[randomI, randomJ].transform.localRotation = rotation;
                GameManager.cubes[randomI, randomJ].transform.localScale = scale;
                GameManager.cubes[randomI, randomJ].SetActive(true);


                EffectManager.PlayScoreEffect(GameManager.cubes[randomI, randomJ].transform.position, cubeType, "" + (1000) + "");
            }

            AudioManager.PlayBombForm();
            BurstAllSpecialsDirect();
        }
    }else if(specialTypeHit == 2){
                 // For a striped cube
        int specialType = 16;

        // Stripe version of the bomb path: 16 plus the colour code, e.g. colour 3 gives 19.
        if (GameManager.cubes[randomI, randomJ] != null)
        {

            Vector3 pos = GameManager.cubes[randomI, randomJ].transform.localPosition;
            Quaternion rotation = GameManager.cubes[randomI, randomJ].transform.localRotation;
            Vector3 scale = GameManager.cubes[randomI, randomJ].transform.localScale;

            GameManager.nullifyCube(GameManager.cubes[randomI, randomJ]);

            GameManager.cubes[randomI, randomJ] = GameManager.makeNewCube(specialType + (cubeType));

            GameManager.cubes[randomI, randomJ].GetComponent<Cube>().x = randomI;
            GameManager.cubes[randomI, randomJ].GetComponent<Cube>().y = randomJ;
            GameManager.cubes[randomI, randomJ].transform.parent = GameManager.columns[randomI].transform;
            GameManager.cubes[randomI, randomJ].transform.localPosition = pos;
            GameManager.cubes[randomI, randomJ].transform.localRotation = rotation;
            GameManager.cubes[randomI, randomJ].transform.localScale = scale;
            GameManager.cubes[randomI, randomJ].SetActive(true);

            EffectManager.PlayScoreEffect(GameManager.cubes[randomI, randomJ].transform.position, cubeType, "" + (1000) + "");

            AudioManager.PlayStripeForm();
            BurstAllSpecialsDirect();
        }
    }else if(specialTypeHit == 3){
        AudioManager.PlayCSForm();
        EffectManager.PlayCSFormation();
        // Set the Shooters scale

        if(GameManager.shooterCube != null){
            // Grows the current shooter to scale 35 over 0.3 s as part of the color swap
            // formation.
            LeanTween.scale(GameManager.shooterCube, new Vector3(35f,35f,35f), 0.3f);
            // So the shooter's Cube -is a simulated Cube- type to be that of Color Swap - apply that and set isColorSwap for the object to true
        }
        // The global flag and the cube's own flag are both set. The shooter code and
        // showSuggestBuyPowerUp check the cube's flag.
        GameManager.isColorSwap = true;
        GameManager.shooterCube.GetComponent<Cube>().isColorSwap = true;
        GameManager.shooterCube.GetComponent<Cube>().setActiveColorSwap(true);
    }else if (specialTypeHit == 4){
        AudioManager.PlayMBForm();
        EffectManager.PlayMBFormation();

        GameManager.isMagicBall = true;

                     // Apply the typing and know which ball it came from
        GameObject oldCube = GameManager.shooterCube;
        // The old shooter is captured in a local so its shrink callback releases that cube even
        // after GameManager.shooterCube points to the new Magic Ball.
        if(oldCube != null){
            LeanTween.scale(oldCube, Vector3.zero, 0.6f).setOnComplete(() => {
			if(oldCube!=null){
			GameManager.nullifyCube(oldCube);
			}

            });
        }
        // The new Magic Ball shooter starts at scale zero and grows to 1.3 × the default scale
        // over 0.4 s.
        GameManager.assignShooter(GameManager.getCubeColor(Cube.Type.Magic_Ball));
        GameManager.shooterCube.transform.localScale = Vector3.zero;
        if(GameManager.shooterCube != null){
            // Clears any tween still running on the new shooter so it doesn't compete with the
            // grow tween below for the scale.
            LeanTween.cancel(GameManager.shooterCube);
        }
        if(GameManager.shooterCube != null){
            LeanTween.scale(GameManager.shooterCube, new Vector3(GameManager.defaultScale * 1.3f,GameManager.defaultScale * 1.3f,GameManager.defaultScale * 1.3f), 0.4f);
        }

    }
}

    // Functions for other classes

    public static JammingTime getInstance()
    {
        // Returns the registered instance, which may be inactive.
        return instance;
    }

    /// <summary>
    /// Speeds up scaled time 4.5 times, so every LeanTween delay and animation left in the sequence
    /// plays faster. BlastTheRockets sets it back to 1.
    /// </summary>
    public void fastForwardGame(){
        hasSkippedTheEnd = true;
        skipObj.gameObject.SetActive(false);
        InputManager.setClickEnd(true);
        // At 4.5 the 3 s countdown to the rockets takes about 0.67 s of real time.
        Time.timeScale = 4.5f;
    }

    /// <summary>
    /// Ends the sequence. Speed, skip state and fast-forward are always reset, and the block exit
    /// animation always plays; the launch, victory screen and score save happen only when
    /// rocketsBlasted is false.
    /// </summary>
    public void BlastTheRockets()
    {
            // Lerp part
        hasSkippedTheEnd = false;
        // Resetting timeScale here is the only place in this class that undoes fastForwardGame.
        Time.timeScale = 1f;
        GameManager.fastForwardAvailable = false;
        skipObj.gameObject.SetActive(false);
        // Rockets meet at the local origin with easeInBack over 1 s; the victory screen, sounds
        // and particles wait for them to arrive.
        if (!rocketsBlasted)
        {
            LeanTween.moveLocal(rocketLeft.gameObject, Vector3.zero, 1f).setEase(LeanTweenType.easeInBack);
            LeanTween.moveLocal(rocketRight.gameObject, Vector3.zero, 1f).setEase(LeanTweenType.easeInBack);

            // After the arrival

            LeanTween.delayedCall(1f, () => {

                // The best score is kept per level in PlayerPrefs under a key built from the level
                // number. GetInt returns 0 for a missing key, so the first finish always saves.
                gameManager.levelEndVictory.showLevelEndVictory();

                if(LevelData.currentScore > PlayerPrefs.GetInt("LevelNo" + LevelData.levelNo + "MaxScore")){
                    PlayerPrefs.SetInt("LevelNo" + LevelData.levelNo + "MaxScore",LevelData.currentScore);
                }

                AudioManager.PlayVictory();
                EffectManager.PlayRocketBoom();
                rocketLeft.gameObject.SetActive(false);
                rocketRight.gameObject.SetActive(false);
                JamPS.GetComponent<ParticleSystem>().Play();
            });
            // These flags change as soon as the launch is scheduled, not when the rockets arrive,
            // so the jamming-time callbacks stop acting from this point.
            itsJammingTime = false;
            rocketsBlasted = true;
        }
        // Play an exit anim for the block.
        InputManager.getInstance().playExitAnim();
    }

    // Generic Funcs

    public void show5Moves(){
        // Use a bool to show this only once in the game, when you reach 5 moves.
        // Condition added
        if(!canShow5Moves){
            return;
        }
        // The flag is cleared before the animation, so a second call during the popup does
        // nothing.
        canShow5Moves = false;
        this.gameObject.SetActive(true);
        movesLeft5.gameObject.SetActive(true);
        // After the scale-in, the panel holds for 0.6 s, shrinks over 0.5 s, then hides itself and
        // the whole component object.
        MenuManager.scaleElement(movesLeft5.gameObject, Vector3.zero, new Vector3(1f, 1f, 1f), 0.7f, 0f);
        LeanTween.scale(movesLeft5, new Vector3(1f, 1f, 1f), 0.7f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            LeanTween.scale(movesLeft5, Vector3.zero, 0.5f).setDelay(0.6f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                movesLeft5.gameObject.SetActive(false);
                this.gameObject.SetActive(false);
            });
        });
    }

    /// <summary>
    /// Offers power-ups only when the shooter is an ordinary cube and no pick check is running, and
    /// only if monetization still allows it.
    /// </summary>
    public void showSuggestBuyPowerUp(){
        // Ensure player doesn't have target cube or a Blocker on shooter
        if(GameManager.checkingForPick || GameManager.shooterCube.GetComponent<Cube>().isColorSwap || GameManager.shooterCube.GetComponent<Cube>().cubeType == Cube.Type.Magic_Ball){
            return;
        }

        // canShowPowerUp is cleared here and set again only by hideSuggestPowerUp, so just one
        // suggestion can be open at a time.
        if(!gameManager.monetization.canShowPowerUp){
            return;
        }

        gameManager.monetization.canShowPowerUp = false;
        Monetization.showingPowerUpPopUp = true;
        // Range(0, 3) returns 0, 1 or 2, one for each message; the default case covers any other
        // value.
        int rnd = Random.Range(0,3);
        switch(rnd){
            case 0:
            suggestBuyPowerUpText.text = I2.Loc.ScriptLocalization.PowerUpsAreThereForReason;
            break;
            case 1:
            suggestBuyPowerUpText.text = I2.Loc.ScriptLocalization.MasterTailorWouldBeProud;
            break;
            case 2:
            suggestBuyPowerUpText.text = I2.Loc.ScriptLocalization.SeeThosePowerUps;
            break;
            default:
            suggestBuyPowerUpText.text = I2.Loc.ScriptLocalization.MasterTailorWouldBeProud;
            break;
        }
        this.gameObject.SetActive(true);
        suggestBuyPowerUp.gameObject.SetActive(true);
        suggestBuyPowerUpBG.gameObject.SetActive(true);
        suggestBuyPowerUpTimeBG.gameObject.SetActive(true);
        MenuManager.scaleElement(suggestBuyPowerUp.gameObject, Vector3.zero, new Vector3(1f, 1f, 1f), 0.7f, 0f);
        // Unlike the other popups, this one has no timed hide; it stays until hideSuggestPowerUp
        // is called.
        Monetization.shownPowerUpOnce = true;
        gameManager.monetization.closePowerUp = false;
    }

    /// <summary>
    /// Undoes the show flags so the suggestion can appear again, and hides all three panels. The
    /// component object itself stays active.
    /// </summary>
    public void hideSuggestPowerUp(){
        AudioManager.PlayUIClick1();
        gameManager.monetization.closePowerUp = true;
        Monetization.showingPowerUpPopUp = false;
        gameManager.monetization.canShowPowerUp = true;
        suggestBuyPowerUp.gameObject.SetActive(false);
        suggestBuyPowerUpBG.gameObject.SetActive(false);
        suggestBuyPowerUpTimeBG.gameObject.SetActive(false);
        MenuManager.scaleElement(suggestBuyPowerUp.gameObject, Vector3.one, Vector3.zero, 0.7f, 0f);
    }




    public void showLastMove(){
        // Use a bool to show this only once in the game.
        // Condition added
        if(!canShowLastMove){
            return;
        }
        // One-shot like show5Moves. showLevelCompleted also clears this flag so the last-move
        // popup can't appear after a win.
        canShowLastMove = false;
        this.gameObject.SetActive(true);
        lastMove.gameObject.SetActive(true);
        MenuManager.scaleElement(lastMove.gameObject, Vector3.zero, new Vector3(1f, 1f, 1f), 0.7f, 0f);
        LeanTween.scale(lastMove, new Vector3(1f, 1f, 1f), 0.7f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            LeanTween.scale(lastMove, Vector3.zero, 0.5f).setDelay(0.6f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                lastMove.gameObject.SetActive(false);
                this.gameObject.SetActive(false);
            });
        });
    }

    public void showLevelCompleted(){

        // Blocks the last-move popup from showing on top of the level-completed one.
        canShowLastMove = false;
        // Callers can check this flag to wait until the popup's scale-out finishes.
        showingLevelCompletedPopUp = true;
        this.gameObject.SetActive(true);
        levelCompleted.gameObject.SetActive(true);

        // Same animations

        MenuManager.scaleElement(levelCompleted.gameObject, Vector3.zero, new Vector3(1f, 1f, 1f), 0.7f, 0f);

            // Do a dance and play the end FallingStar

        ZipsackInGame.getInstance().danceState();

            // Show the falling stars, then hide them after a delay

        GameManager.getInstance().fallingStufObj.enableObj(4);
        // The falling effect is turned off after 2 s, which is before the popup finishes its 0.7 +
        // 0.6 + 0.5 s cycle.
        LeanTween.delayedCall(2f, ()=>{
            GameManager.getInstance().fallingStufObj.gameObject.SetActive(false);
        });

        // Same grow, hold and shrink timing as the other popups; the final callback also
        // deactivates the component object.
        LeanTween.scale(levelCompleted, new Vector3(1f, 1f, 1f), 0.7f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            LeanTween.scale(levelCompleted, Vector3.zero, 0.5f).setDelay(0.6f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                levelCompleted.gameObject.SetActive(false);
                this.gameObject.SetActive(false);
                // Cleared last, after the panel and object are hidden, so the flag stays true for
                // the whole visible animation.
                showingLevelCompletedPopUp = false;
            });
        });
    }
}
