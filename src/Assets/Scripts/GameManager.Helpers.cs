/*
 * Helper half of the GameManager partial class: it toggles the camera between zoomed-in and
 * zoomed-out framings, plays a short field-of-view bounce for pinches that are refused, builds a
 * temporary copy of an edge column for flat-mode rotations, maps between cube type codes, colour
 * indices and colour constants, and shows or hides column hint pointers. zoomMode and
 * invalidPinchZoom share the same gating: isAnimatingZoom, MovesLeftManager, the objective and
 * level-end overlays and the tutorial flag. zoomCamera sets cameraMoving, which blocks every zoom
 * path until its 0.3 s camera tween finishes. Hint pointers flagged as BED by showBEDColumn stay
 * up through stopColumnHints until stopBEDColumn or stopAllBEDColumns clears the flag.
 */
using UnityEngine;
using System;

public partial class GameManager : MonoBehaviour
{
    //GLOBAL VARIABLES -------------------------------------------------------
    public static bool blastingInViewZone=true;
    private static int NO_OF_CUBES = 31;
    //----
    public static int PEAKY_PIRATE_BOSS_LEVEL = 20,
                     SILLY_SPOOL_BOSS_LEVEL = 40,
                     WICKED_WOODY_BOSS_LEVEL = 60,
                     KING_PIN_BOSS_LEVEL = 80,
                     FROWN_CLOWN_BOSS_LEVEL = 100,
                     CHUBBY_CHIEF_BOSS_LEVEL = 120;
    /// <summary>
    /// Row and column slots for three BED cubes; each starts at -1.
    /// </summary>
    public static int bed1I=-1;
    public static int bed2I =-1;
    public static int bed3I =-1;
    public static int bed1J = -1;
    public static int bed2J =-1;
    public static int bed3J =-1;
    /// <summary>
    /// Static positions kept on the class; nothing in this file reads them.
    /// </summary>
    public static float xNextShooterPos=2.92f,
                              yNextShooterPos=.97f;
    public static bool isHintOn = true;
    /// <summary>
    /// Starts at -1; nothing in this file assigns it.
    /// </summary>
    public static int hintShootAtIndex = -1;
    public static bool nestedBurstsAllowed = true;
    public static int MAX_CAPPING_COUNT = 2;

    /// <summary>
    /// Button handler that flips between the two zoom framings. It is debounced through
    /// isAnimatingZoom for 0.35 s and refused while the moves-left state or an overlay is showing.
    /// It then passes the current isZoomedOutMode to zoomCamera as zoomIn, so a press while zoomed
    /// out zooms in, and zoomCamera flips the flag back.
    /// </summary>
    public void zoomMode()
    {
        if (isAnimatingZoom)
        {
            return;
        }
        if (MovesLeftManager == true)
        {
            return;
        }
        // On level 2 the tutorial flag is not checked, because step 1 of that tutorial is itself a
        // zoom press that must get through (see the block below).
        if (LevelData.levelNo == 2)
        {
            if (showingObjective || showingLevelEnd)
            {
                return;
            }
        }else{
            if (showingObjective || showingLevelEnd ||InputManager.showingTutorial)
            {
                return;
            }
        }
            buttonClicked=true;
            AudioManager.PlayUIClick1();
            // The first zoom press in the level 2 tutorial finishes that step: the zoom icon goes
            // back under its original button and stops pulsing, all shooter input is unlocked, and
            // the completion is saved in PlayerPrefs so the tutorial is not repeated.
            if (LevelData.levelNo == 2 && TutorialCanvas.getInstance().level2TutorialObj.moveNo == 1)
            {
            TutorialCanvas.getInstance().level2TutorialObj.hideCurrentMove();
            zoomOutIcon.transform.SetParent(originalZoomButton.transform, true);
            zoomOutIcon.GetComponent<pulseScript>().stopPulsing();
            InputManager.canShoot = true;
            InputManager.canRotateLeft = true;
            InputManager.canRotateRight = true;
            InputManager.canSwitch = true;
            zoomOutTutObj.gameObject.SetActive(false);
            PlayerPrefs.SetInt("Tutorial2Done", 1);
            InputManager.tutorial2Done = true;
        }
        // isAnimatingZoom is released by a timed call after 0.35 s rather than on a tween's
        // completion, so it drops whether or not zoomCamera actually starts a camera move.
        isAnimatingZoom = true;
        LeanTween.delayedCall(0.35f, () =>
        {
            isAnimatingZoom = false;
        });

        playerHasZoomed = true;
        // Records the framing the player asked for. It is taken before zoomCamera runs, because
        // that method inverts isZoomedOutMode.
        playerZoomedOutStatus = !isZoomedOutMode;

        zoomCamera(isZoomedOutMode);
        
    }

    /// <summary>
    /// Entry point for a pinch that cannot change zoom. It passes the current mode, so a pinch made
    /// while zoomed out gives a narrowing bounce, and one made while zoomed in gives a widening
    /// bounce.
    /// </summary>
    public void handletoggleInvalidPinch()
    {
        invalidPinchZoom(isZoomedOutMode);
    }

    /// <summary>
    /// Gives feedback for a refused pinch. The grid camera's field of view is nudged 1.5 units away
    /// from its first recorded value over 0.12 s and then tweened back over another 0.12 s. It is
    /// skipped under the same conditions as zoomMode, and also while the camera is moving or when
    /// gameMode is 1.
    /// </summary>
    public void invalidPinchZoom(bool isZoomin)
    {
        if (isAnimatingZoom)
        {
            return;
        }
        if (MovesLeftManager == true)
        {
            return;
        }
        if (LevelData.levelNo == 2)
        {
            if (showingObjective || showingLevelEnd)
            {
                return;
            }
        }
        else
        {
            if (showingObjective || showingLevelEnd || InputManager.showingTutorial)
            {
                return;
            }
        }
        if (cameraMoving || LevelData.gameMode == 1)
        {
            return;
        }
       
        // The base field of view is captured only once, on the first bounce. Later bounces always
        // return to that value, even if the field of view was changed elsewhere in the meantime.
        if(!hasInitGridCamFov){
            hasInitGridCamFov=true;
            initGridCamFov = InputManager.getInstance().gridCamObj.fieldOfView;
        }

        float newFov=0f;
        // Example: with an initial field of view of 60, a zoom-in bounce goes 60 → 58.5 → 60, and
        // a zoom-out bounce goes 60 → 61.5 → 60.
        if (isZoomin)
        {
            newFov = initGridCamFov-1.5f;
        }
        else
        {
             newFov = initGridCamFov+1.5f;
        }

        // The second tween starts in the first tween's completion callback, so the two halves run
        // one after the other instead of fighting over the field of view.
        LeanTween.value(InputManager.getInstance().gridCamObj.gameObject,InputManager.getInstance().gridCamObj.fieldOfView, newFov, .12f).setOnUpdate((float newVal) => {
            InputManager.getInstance().gridCamObj.fieldOfView = newVal;
        }).setOnComplete(() => {
            LeanTween.value(InputManager.getInstance().gridCamObj.gameObject, InputManager.getInstance().gridCamObj.fieldOfView,initGridCamFov, .12f).setOnUpdate((float newVal) => {
            InputManager.getInstance().gridCamObj.fieldOfView = newVal;
        });
        });


      
    }

    /// <summary>
    /// Starts true, so the first zoomMode press calls zoomCamera(true) and zooms in.
    /// </summary>
    public static bool isZoomedOutMode = true;

    /// <summary>
    /// Moves the camera rig, the shooter, the background, the character and any boss into the
    /// framing for zoomIn. It then sets isZoomedOutMode to the opposite of zoomIn. It does nothing
    /// while an earlier move is still running or when gameMode is 1.
    /// </summary>
    public static void zoomCamera(bool zoomIn)
    {
        if (cameraMoving||LevelData.gameMode==1)
        {
            return;
        }
        if (zoomIn)
        {
            zoomInIcon.gameObject.SetActive(false);
            zoomOutIcon.gameObject.SetActive(true);
            // The oval camera gets a field of view of 30 when zoomed in and 40 when zoomed out,
            // alongside the icon swap.
            newlevelmapScript.getInstace().setOvalCamFOV(30);
        }
        else
        {
            zoomInIcon.gameObject.SetActive(true);
            zoomOutIcon.gameObject.SetActive(false);
            newlevelmapScript.getInstace().setOvalCamFOV(40);
        }
        // The camera position is chosen by aspect-ratio bands: [1, 1.4), [1.4, 1.6) and 1.6 or
        // more. If the ratio is below 1, no band matches and newPos stays at Vector3.zero.
        Vector3 newPos = Vector3.zero;
        if (zoomIn)
        {
            if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f)// iPad
            {
                newPos = new Vector3(.4f, 9.3f, -125f);
            }
            else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // iPhone 5
            {
                newPos = new Vector3(0f, 9.3f, -115f);
            }
            else if (StartScript.aspectRatio >= 1.6f)
            {
                newPos = new Vector3(0f, 9.3f, -110f);
            }
            getInstance().BG_1.zoomBG(false);
            getInstance().zipsackCharacter.toggleZoomPosition(true);
            // When zooming in, the shooter's local y is -0.7 in the two narrower bands and 0 at an
            // aspect ratio of 1.6 or more. When zooming out, every band uses -0.7.
            if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f)
            {
                LeanTween.moveLocal(shooter, new Vector3(0f, -.7f, 0f), .3f).setEase(LeanTweenType.easeOutCubic);
            }
            else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f)
            {
                LeanTween.moveLocal(shooter, new Vector3(0f, -.7f, 0f), .3f).setEase(LeanTweenType.easeOutCubic);
            }
            else if (StartScript.aspectRatio >= 1.6f)
            {
                LeanTween.moveLocal(shooter, new Vector3(0f, 0f, 0f), .3f).setEase(LeanTweenType.easeOutCubic);
            }
        }
        else
        {
            if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f)// iPad
            {
                newPos = new Vector3(0f, 2.25f, -195f);
            }
            else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) // iPhone 5
            {
                newPos = new Vector3(0f, 2.8f, -195f);
            }
            else if (StartScript.aspectRatio >= 1.6f)	 // iPhone 6
            {
                newPos = new Vector3(0f, 2.8f, -195f);
            }

            getInstance().BG_1.zoomBG(true);
            ZipsackInGame.getInstance().toggleZoomPosition(false);
            if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f)
            {
                LeanTween.moveLocal(shooter, new Vector3(0f, -.7f, 0f), .3f).setEase(LeanTweenType.easeOutCubic);
            }
            else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f)
            {
                LeanTween.moveLocal(shooter, new Vector3(0f, -.7f, 0f), .3f).setEase(LeanTweenType.easeOutCubic);
            }
            else if (StartScript.aspectRatio >= 1.6f)
            {
                LeanTween.moveLocal(shooter, new Vector3(0f, -.7f, 0f), .3f).setEase(LeanTweenType.easeOutCubic);
            }
        }
        // Only the boss that belongs to the current level is repositioned; on any other level, no
        // boss is touched.
        if (LevelData.levelNo == FROWN_CLOWN_BOSS_LEVEL)
        {
            EvilFrownClown.getInstance().toggleZoomPosition(zoomIn);
        }
        else if (LevelData.levelNo == KING_PIN_BOSS_LEVEL)
        {
            EvilKingPin.getInstance().toggleZoomPosition(zoomIn);
        }
        else if (LevelData.levelNo == PEAKY_PIRATE_BOSS_LEVEL)
        {
            EvilPeakyPirate.getInstance().toggleZoomPosition(zoomIn);
        }
        else if (LevelData.levelNo == SILLY_SPOOL_BOSS_LEVEL)
        {
            EvilSillySpool.getInstance().toggleZoomPosition(zoomIn);
        }
        else if (LevelData.levelNo == WICKED_WOODY_BOSS_LEVEL)
        {
            EvilWickedWoody.getInstance().toggleZoomPosition(zoomIn);
        }
        else if (LevelData.levelNo == CHUBBY_CHIEF_BOSS_LEVEL)
        {
            EvilChubbyChief.getInstance().toggleZoomPosition(zoomIn);
        }
        // cameraMoving stays true until the 0.3 s camera tween completes. Any zoomCamera or
        // invalidPinchZoom call made in that window returns at once.
        cameraMoving = true;
        LeanTween.moveLocal(cameras, newPos, .3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(
            ()=>
            {
                cameraMoving = false;
            }
        );
        // The mode flag changes as soon as the tween starts, not when it ends, so code reading it
        // during the move already sees the new framing.
        isZoomedOutMode = !zoomIn;
    }

    /// <summary>
    /// Builds a copy of the column that a flat-mode rotation carries off one edge, and slides it in
    /// from beyond the opposite edge. This makes the row look as if it wraps around. The copy hides
    /// itself when its tween ends.
    /// </summary>
    public static void makeBufferColumn(bool forLeftRotation, float rotTime)
    {
        int sourceColumn = 0;
        // Example with defaultPositionX 0, incrPositionX 1 and 8 partitions: for a left rotation,
        // the firstIndex column is copied at x = 8 and slides to x = 7. For a right rotation, the
        // lastIndex column is copied at x = -1 and slides to x = 0.
        if (forLeftRotation)
        {
            sourceColumn = firstIndex;
            flatBufferColumn.transform.localPosition = new Vector3(defaultPositionX + incrPositionX * LevelData.noOfPartitions, flatBufferColumn.transform.localPosition.y, flatBufferColumn.transform.localPosition.z);

        }
        else
        {
            sourceColumn = lastIndex;
            flatBufferColumn.transform.localPosition = new Vector3(defaultPositionX - incrPositionX, flatBufferColumn.transform.localPosition.y, flatBufferColumn.transform.localPosition.z);
        }
        for (int j = 0; j < LevelData.noOfRows; j++)
        {
            // Cubes left from an earlier buffer are released before new ones are made, so each
            // call starts with a fresh set for every row.
            if (flatBufferColumnCubes[j] != null)
            {
                nullifyCube(flatBufferColumnCubes[j]);
            }

            // A new cube of the same colour constant is created from the source cube's type, and
            // any cage is copied over.
            flatBufferColumnCubes[j] = makeNewCube(getCubeColor(cubes[sourceColumn, j].GetComponent<Cube>().cubeType));

            if (cubes[sourceColumn, j].GetComponent<Cube>().isCaged)
            {
                flatBufferColumnCubes[j].GetComponent<Cube>().setActiveCaged(true);
            }

            float scaleVal = defaultScale;
            float posY = defaultPositionY + j * incrPositionY;

            flatBufferColumnCubes[j].transform.parent = flatBufferColumn.transform;
            flatBufferColumnCubes[j].transform.localPosition = new Vector3(0f, posY, 0f);
            flatBufferColumnCubes[j].transform.localScale = new Vector3(scaleVal, scaleVal, scaleVal);
            flatBufferColumnCubes[j].SetActive(true);

            if (flatBufferColumnCubes[j].GetComponent<Cube>().cubeType == Cube.Type.Invisible
                || flatBufferColumnCubes[j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker
                || flatBufferColumnCubes[j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator)
            {
                // Backgrounds, frozen overlays and concrete overlays exist only for rows below
                // noOfCubeRows, so higher rows get just the cube. Invisible cube types hide all
                // three layers.
                if (j < LevelData.noOfCubeRows)
                {
                    flatBufferColumnBGs[j].SetActive(false);

                    // Frozen overlays are handled only when the level targets frozen tiles, and
                    // concrete overlays only when the level contains concrete. In those cases the
                    // source cell's freeze level or concrete level is copied over.
                    if (LevelData.targetFrozen > 0)
                    {
                        flatBufferColumnFrozens[j].SetActive(false);
                    }

                    if (LevelData.containsConcrete)
                    {
                        flatBufferColumnConcretes[j].SetActive(false);
                    }
                }
            }
            else
            {
                if (j < LevelData.noOfCubeRows)
                {
                    flatBufferColumnBGs[j].SetActive(true);

                    if (LevelData.targetFrozen > 0)
                    {
                        flatBufferColumnFrozens[j].SetActive(true);
                        flatBufferColumnFrozens[j].GetComponent<Frozen>().freezeLevel = frozen[sourceColumn, j].GetComponent<Frozen>().freezeLevel;
                    }

                    if (LevelData.containsConcrete)
                    {
                        flatBufferColumnConcretes[j].SetActive(true);
                        flatBufferColumnConcretes[j].GetComponent<Concrete>().concreteLevel = concrete[sourceColumn, j].GetComponent<Concrete>().concreteLevel;
                    }
                }
            }
        }


        flatBufferColumn.SetActive(true);
        if (forLeftRotation)
        {
            LeanTween.moveLocal(flatBufferColumn, new Vector3(defaultPositionX + incrPositionX * (LevelData.noOfPartitions - 1), flatBufferColumn.transform.localPosition.y, flatBufferColumn.transform.localPosition.z), rotTime).setEase(LeanTweenType.easeOutCubic)
                .setOnComplete(
                    () =>
                    {
                        flatBufferColumn.SetActive(false);
                    }
                );
        }
        else
        {

            LeanTween.moveLocal(flatBufferColumn, new Vector3(defaultPositionX, flatBufferColumn.transform.localPosition.y, flatBufferColumn.transform.localPosition.z), rotTime).setEase(LeanTweenType.easeOutCubic)
                .setOnComplete(
                    () =>
                    {
                        flatBufferColumn.SetActive(false);
                    }
                );

        }
        // The cube clones are rendered with the stencil material, so the copy is drawn under the
        // same masking as the grid.
        for (int i = 0; i < flatBufferColumn.transform.childCount; i++)
        {
            if (flatBufferColumn.transform.GetChild(i).name == "SingleCube(Clone)")
            {
                flatBufferColumn.transform.GetChild(i).transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = InputManager.getInstance().drawInStencilMaterial;
            }
        }

    }

    /// <summary>
    /// Turns an integer cube code into a Cube.Type. Codes 0–7 give the plain colours, 8–15 the _H
    /// variants and 16–23 the _B variants, in the same colour order; 24–31 give the special types.
    /// Example: 10 gives Color3_H. Any other code falls back to Color1.
    /// </summary>
    public static Cube.Type getCubeType(int cubetype)
    {
        switch (cubetype)
        {
            case 0:
                return Cube.Type.Color1;
            case 1:
                return Cube.Type.Color2;
            case 2:
                return Cube.Type.Color3;
            case 3:
                return Cube.Type.Color4;
            case 4:
                return Cube.Type.Color5;
            case 5:
                return Cube.Type.Color6;
            case 6:
                return Cube.Type.Color7;
            case 7:
                return Cube.Type.Color8;
            case 8:
                return Cube.Type.Color1_H;
            case 9:
                return Cube.Type.Color2_H;
            case 10:
                return Cube.Type.Color3_H;
            case 11:
                return Cube.Type.Color4_H;
            case 12:
                return Cube.Type.Color5_H;
            case 13:
                return Cube.Type.Color6_H;
            case 14:
                return Cube.Type.Color7_H;
            case 15:
                return Cube.Type.Color8_H;
            case 16:
                return Cube.Type.Color1_B;
            case 17:
                return Cube.Type.Color2_B;
            case 18:
                return Cube.Type.Color3_B;
            case 19:
                return Cube.Type.Color4_B;
            case 20:
                return Cube.Type.Color5_B;
            case 21:
                return Cube.Type.Color6_B;
            case 22:
                return Cube.Type.Color7_B;
            case 23:
                return Cube.Type.Color8_B;
            case 24:
                return Cube.Type.Concrete;
            case 25:
                return Cube.Type.Magic_Ball;
            case 26:
                return Cube.Type.Invisible;
            case 27:
                return Cube.Type.Invisible_Blocker;
            case 28:
                return Cube.Type.Invisible_Seperator;
            case 29:
                return Cube.Type.BED1;
            case 30:
                return Cube.Type.BED2;
            case 31:
                return Cube.Type.BED3;

            default:
                return Cube.Type.Color1;
        }
    }

    /// <summary>
    /// Reduces a cube type to a colour index, so all three variants of a colour share a value:
    /// Color3, Color3_H and Color3_B all return 2. The special types get 8 and 11 to 17, so 9 and
    /// 10 are never returned. It is not the inverse of getCubeType: code 10 maps to Color3_H, which
    /// returns 2. Any type not listed returns -1.
    /// </summary>
    public static int checkCubeType(Cube.Type tp)
    {
        switch (tp)
        {
            case Cube.Type.Color1:
                return 0;
            case Cube.Type.Color2:
                return 1;
            case Cube.Type.Color3:
                return 2;
            case Cube.Type.Color4:
                return 3;
            case Cube.Type.Color5:
                return 4;
            case Cube.Type.Color6:
                return 5;
            case Cube.Type.Color7:
                return 6;
            case Cube.Type.Color8:
                return 7;
            case Cube.Type.Color1_H:
                return 0;
            case Cube.Type.Color2_H:
                return 1;
            case Cube.Type.Color3_H:
                return 2;
            case Cube.Type.Color4_H:
                return 3;
            case Cube.Type.Color5_H:
                return 4;
            case Cube.Type.Color6_H:
                return 5;
            case Cube.Type.Color7_H:
                return 6;
            case Cube.Type.Color8_H:
                return 7;
            case Cube.Type.Color1_B:
                return 0;
            case Cube.Type.Color2_B:
                return 1;
            case Cube.Type.Color3_B:
                return 2;
            case Cube.Type.Color4_B:
                return 3;
            case Cube.Type.Color5_B:
                return 4;
            case Cube.Type.Color6_B:
                return 5;
            case Cube.Type.Color7_B:
                return 6;
            case Cube.Type.Color8_B:
                return 7;
            case Cube.Type.Concrete:
                return 8;
            case Cube.Type.Magic_Ball:
                return 11;
            case Cube.Type.Invisible:
                return 12;
            case Cube.Type.Invisible_Blocker:
                return 13;
            case Cube.Type.Invisible_Seperator:
                return 14;
            case Cube.Type.BED1:
                return 15;
            case Cube.Type.BED2:
                return 16;
            case Cube.Type.BED3:
                return 17;
        }
        return -1;
    }

    /// <summary>
    /// Maps each cube type to its colour constant. makeBufferColumn passes the result to
    /// makeNewCube. Types not listed return -1.
    /// </summary>
    public static int getCubeColor(Cube.Type tp)
    {
        switch (tp)
        {
            case Cube.Type.Color1:
                return COLOR1_COLOR;
            case Cube.Type.Color2:
                return COLOR2_COLOR;
            case Cube.Type.Color3:
                return COLOR3_COLOR;
            case Cube.Type.Color4:
                return COLOR4_COLOR;
            case Cube.Type.Color5:
                return COLOR5_COLOR;
            case Cube.Type.Color6:
                return COLOR6_COLOR;
            case Cube.Type.Color7:
                return COLOR7_COLOR;
            case Cube.Type.Color8:
                return COLOR8_COLOR;
            case Cube.Type.Color1_H:
                return COLOR1_H_COLOR;
            case Cube.Type.Color2_H:
                return COLOR2_H_COLOR;
            case Cube.Type.Color3_H:
                return COLOR3_H_COLOR;
            case Cube.Type.Color4_H:
                return COLOR4_H_COLOR;
            case Cube.Type.Color5_H:
                return COLOR5_H_COLOR;
            case Cube.Type.Color6_H:
                return COLOR6_H_COLOR;
            case Cube.Type.Color7_H:
                return COLOR7_H_COLOR;
            case Cube.Type.Color8_H:
                return COLOR8_H_COLOR;
            case Cube.Type.Color1_B:
                return COLOR1_B_COLOR;
            case Cube.Type.Color2_B:
                return COLOR2_B_COLOR;
            case Cube.Type.Color3_B:
                return COLOR3_B_COLOR;
            case Cube.Type.Color4_B:
                return COLOR4_B_COLOR;
            case Cube.Type.Color5_B:
                return COLOR5_B_COLOR;
            case Cube.Type.Color6_B:
                return COLOR6_B_COLOR;
            case Cube.Type.Color7_B:
                return COLOR7_B_COLOR;
            case Cube.Type.Color8_B:
                return COLOR8_B_COLOR;
            case Cube.Type.Concrete:
                return CONCRETE_COLOR;
            case Cube.Type.Magic_Ball:
                return MAGIC_BALL_COLOR;
            case Cube.Type.Invisible:
                return INVISIBLE_COLOR;
            case Cube.Type.Invisible_Blocker:
                return INVISIBLE_BLOCK_COLOR;
            case Cube.Type.Invisible_Seperator:
                return INVISIBLE_SEPERATOR_COLOR;
            case Cube.Type.BED1:
                return BED1_COLOR;
            case Cube.Type.BED2:
                return BED2_COLOR;
            case Cube.Type.BED3:
                return BED3_COLOR;
        }
        return -1;
    }

    /// <summary>
    /// Fixed lookup table: counters 0 and 1 and any value outside 0–11 return 0. The values grow
    /// with the counter, from 0.5 at 2 up to 20.8 at 11.
    /// </summary>
    public static float getIncrementPos(int counter)
    {
        switch (counter)
        {
            case 0:
                return 0f;
            case 1:
                return 0f;
            case 2:
                return .5f;
            case 3:
                return 1.3f;
            case 4:
                return 2.8f;
            case 5:
                return 3.5f;
            case 6:
                return 7f;
            case 7:
                return 9f;
            case 8:
                return 11.5f;
            case 9:
                return 13f;
            case 10:
                return 17f;
            case 11:
                return 20.8f;
            default:
                return 0f;
        }
    }

    public void hideObjective()
    {
        CanvasHUDS.showObjectiveDown();
    }

    /// <summary>
    /// Sets the layer on parent and, by default, on its whole hierarchy. GetComponentsInChildren
    /// with true also returns inactive children and the parent's own Transform, so objects that are
    /// switched off are relabelled too.
    /// </summary>
    public void SetLayer(GameObject parent, int layer, bool includeChildren = true)
    {
        parent.layer = layer;
        if (includeChildren)
        {
            foreach (Transform trans in parent.transform.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = layer;
            }
        }
    }


    /// <summary>
    /// gameMode 0 uses the wheel; every other mode uses the flat pattern base.
    /// </summary>
    public GameObject getWheelObj()
    {
        if(LevelData.gameMode==0){
            return theGameWheel;
        }
        return flatPatternBase;
    }

    /// <summary>
    /// Slides the star strip far off to the right over 1.5 s. Unlike playStarAnim, it does not
    /// cancel earlier tweens on the slider first.
    /// </summary>
    public void exitAnim()
    {
        LeanTween.moveLocal(starStrip.slider.gameObject, new Vector3(1000f, starStrip.slider.transform.localPosition.y, 0f), 1.5f).setEase(LeanTweenType.easeOutCubic);
    }

    /// <summary>
    /// Switches the GameObject of every camera in inGameCams on or off.
    /// </summary>
    public void setActiveGameObjs(bool _status)
    {
        for (int i = 0; i < inGameCams.Length; i++)
        {
            inGameCams[i].gameObject.SetActive(_status);
        }
    }

    //HELPER METHODS -------------------------------------------------------

    public void playStarAnim(bool entry)
    {

        // Earlier slider tweens are cancelled so an entry and an exit started close together do
        // not both drive anchoredPosition3D.
        LeanTween.cancel(starStrip.slider.gameObject);
        if (entry)
        {
            LeanTween.value(starStrip.slider.gameObject, starStrip.slider.GetComponent<RectTransform>().anchoredPosition3D, starStripPos, .5f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((Vector3 newVal) =>
            {
                starStrip.slider.GetComponent<RectTransform>().anchoredPosition3D = newVal;
            });
        }
        else
        {
            // The exit target is starStripPos shifted 100 units right, so a later entry returns to
            // exactly starStripPos.
            LeanTween.value(starStrip.slider.gameObject, starStrip.slider.GetComponent<RectTransform>().anchoredPosition3D, new Vector3(starStripPos.x + 100, starStripPos.y, starStripPos.z), .5f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((Vector3 newVal) =>
            {
                starStrip.slider.GetComponent<RectTransform>().anchoredPosition3D = newVal;
            });
        }
    }

    /// <summary>
    /// Hides the boss when the level is one of the four levels checked below; on any other level,
    /// nothing is hidden.
    /// </summary>
    public void hideInGameBosses()
    {
        if (LevelData.levelNo == PEAKY_PIRATE_BOSS_LEVEL)
        {
            EvilPeakyPirate.getInstance().hideMe();
        }

        if (LevelData.levelNo == SILLY_SPOOL_BOSS_LEVEL)
        {
            EvilSillySpool.getInstance().hideMe();
        }

        if (LevelData.levelNo == WICKED_WOODY_BOSS_LEVEL)
        {
            EvilWickedWoody.getInstance().hideMe();
        }

        if (LevelData.levelNo == KING_PIN_BOSS_LEVEL)
        {
            EvilKingPin.getInstance().hideMe();
        }
    }

    /// <summary>
    /// Hides one column's pointer and clears its BED flag, so stopColumnHints treats that pointer
    /// as an ordinary hint again.
    /// </summary>
    public void stopBEDColumn(int columnNo)
    {
        hintShootAtColumns[columnNo].gameObject.SetActive(false);
        hintShootAtColumns[columnNo].GetComponent<hintPointerScript>().isBED = false;
    }

    /// <summary>
    /// Hides every column pointer and clears every BED flag, including pointers that
    /// stopColumnHints leaves alone.
    /// </summary>
    public void stopAllBEDColumns()
    {
        for (int i = 0; i < hintShootAtColumns.Length; i++)
        {
            hintShootAtColumns[i].gameObject.SetActive(false);
            hintShootAtColumns[i].GetComponent<hintPointerScript>().isBED = false;
        }
    }

    /// <summary>
    /// The BED flag is set before the pointer is shown. That flag is what protects the pointer from
    /// stopColumnHints.
    /// </summary>
    public void showBEDColumn(int columnNo, Cube.Type cubeType)
    {
        hintShootAtColumns[columnNo].GetComponent<hintPointerScript>().isBED = true;
        showColumnHint(columnNo, true, cubeType);
    }

    /// <summary>
    /// Hides only ordinary hint pointers. Pointers flagged as BED stay visible until stopBEDColumn
    /// or stopAllBEDColumns runs.
    /// </summary>
    public void stopColumnHints()
    {
        for (int i = 0; i < hintShootAtColumns.Length; i++)
        {
            if (hintShootAtColumns[i].GetComponent<hintPointerScript>().isBED == false)
            {
                hintShootAtColumns[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Activates the pointer over the column and gives it the sprite for cubeType (Color1 by
    /// default). It changes no BED flag.
    /// </summary>
    public void showColumnHint(int columnNo, bool isBED = false, Cube.Type cubeType = Cube.Type.Color1)
    {
        hintShootAtColumns[columnNo].gameObject.SetActive(true);
        hintShootAtColumns[columnNo].GetComponent<hintPointerScript>().assignSprite(cubeType);
    }

    /// <summary>
    /// Returns true when the plain index distance d = |columnOnTop - cubex| lies strictly between a
    /// quarter of the partitions and the partitions minus that quarter, using integer division. The
    /// distance does not wrap around. Example with 16 partitions: true for d from 5 to 11, so with
    /// columnOnTop 2, column 10 (d = 8) passes and column 5 (d = 3) fails.
    /// </summary>
    public bool isHintinViewZone(int cubex, int cubey)
    {
        if (System.Math.Abs(columnOnTop - cubex) > LevelData.noOfPartitions / 4
            && System.Math.Abs(columnOnTop - cubex) < LevelData.noOfPartitions - LevelData.noOfPartitions / 4)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A null or empty hintCubes array gives false. Otherwise the loop stops at the first hint cube
    /// whose column passes isHintinViewZone.
    /// </summary>
    public bool areExisitingHintsInViewZone()
    {
        bool ans = false;
        if (hintCubes == null)
        {
            ans = false;
            return ans;
        }

        if (hintCubes.Length <= 0)
        {
            ans = false;
            return ans;
        }
        for (int i = 0; i < hintCubes.Length; i++)
        {
            if (isHintinViewZone(hintCubes[i].GetComponent<Cube>().x, hintCubes[i].GetComponent<Cube>().y))
            {
                ans = true;
                break;
            }
        }
        return ans;
    }

    /// <summary>
    /// Clears checkedForHints and then runs testCheckMatch on the singleton. Being static, it can
    /// be called from places that hold no GameManager reference.
    /// </summary>
    public static void checkForNewHints()
    {
        checkedForHints = false;
        GameManager.getInstance().testCheckMatch();
    }




    /// <summary>
    /// Invisible acts as the "not given" value: the cell's current cube type is used instead. So a
    /// caller cannot ask for an animation in the Invisible type itself.
    /// </summary>
    public void animateWheelBaseTut(int i, int j, float delay, float speed, Cube.Type cubeType = Cube.Type.Invisible)
    {
        if (cubeType == Cube.Type.Invisible)
        {
            cubeType = cubes[i, j].GetComponent<Cube>().cubeType;
        }
        wheelBase[i, j].GetComponent<wheelBaseScript>().animateColor(cubeType,false, delay, speed);
    }

    /// <summary>
    /// Passes the delay through to the wheel base cell at [i, j]; the default is an immediate stop.
    /// </summary>
    public void stopWheelBaseAnimation(int i, int j, float delay = 0)
    {
        wheelBase[i, j].GetComponent<wheelBaseScript>().stopAnimation(delay);
    }
}
