/*
 * Lays out the cube grid and runs the boss attacks that change it. updateCubePositions tweens each
 * cube in cubes[column, row] to its slot, with a staggered delay. The cage, concrete and invisible
 * attacks pick a random cell below the top visible row, reject it by the cell's type and by its
 * left and right neighbours (column indices wrap around), and call themselves again with a new
 * random pick. They do nothing while currentMoves is 0 or 1. A chosen cell gets a thrown trail,
 * then delayed callbacks apply the change and play the boss laugh; addRowLock does the same for a
 * whole column through rowLocked. checkedForHints is shared between checkForHints, which sets it,
 * and hintsScaling, which keeps pulsing while it stays true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Runs over every column i and every row slot j up to noOfRows. Slots below noOfCubeRows are
    /// shown and tweened; the rest are hidden and placed straight away.
    /// </summary>
    private void updateCubePositions()
    {
        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            // Reset for each column and raised by 0.1s per row at the end of the loop body, so
            // cubes in one column land one after another from row 0 upward.
            float delayTime = 0;
            for (int j = 0; j < LevelData.noOfRows; j++)
            {
                float newLocalPosition = 0;
                float newLocalScale = 0;

                // In mode 0, position and scale both grow with the row index, and getIncrementPos
                // adds a further per-row offset. In mode 1 rows are evenly spaced with one scale.
                // Any other mode leaves both at 0.
                if (LevelData.gameMode == 0)
                {
                    newLocalPosition = defaultPosition + j * incrPosition + getIncrementPos(j);
                    newLocalScale = defaultScale + j * incrementScale;
                }
                else if (LevelData.gameMode == 1)
                {
                    newLocalPosition = defaultPositionY + j * incrPositionY;
                    newLocalScale = defaultScale;
                }

                float TimeDelay = 0;
                float columnDelay = 0;
                // The column part of the delay grows by 0.1s per column of distance from
                // columnOnTop, up to a cap. For example, with 12 partitions the limit is 12/4 = 3
                // (integer division): column 7 with columnOnTop 5 gets 0.2s, and column 11 is 6
                // away, so it gets the cap of 0.1 * 12 / 4f = 0.3s.
                if (Math.Abs(columnOnTop - i) <= LevelData.noOfPartitions / 4)
                {
                    columnDelay = 0.1f * Math.Abs((columnOnTop - i));
                }
                else
                {
                    columnDelay = 0.1f * LevelData.noOfPartitions / 4f;
                }

                // While a row is being destroyed, or once one has been, the delay is forced to
                // zero so every cube starts moving at once.
                if (destroyingRow)
                {
                    TimeDelay = 0;
                }
                else
                {
                    TimeDelay = columnDelay + delayTime;
                }

                if (rowDestroyed)
                {
                    TimeDelay = 0;
                }

                // This check comes after the delay is worked out but before delayTime is raised,
                // so an empty slot does not add its 0.1s to the stagger of the cubes above it.
                if (cubes[i, j] == null)
                {
                    continue;
                }

                // The cube is parented to its column so that the local positions below are
                // measured from that column.
                cubes[i, j].transform.parent = columns[i].transform;
                if (j < LevelData.noOfCubeRows)
                {
                    cubes[i, j].SetActive(true);
                    // Stops any tween still running on this cube so the new move, scale and
                    // rotation are not mixed with an earlier one.
                    LeanTween.cancel(cubes[i, j]);
                    // Move and scale use LeanTween's estimated time, so they advance on real time
                    // rather than on the scaled game clock.
                    LeanTween.moveLocal(cubes[i, j], new Vector3(0, newLocalPosition, 0), 0.8f).setDelay(TimeDelay).setUseEstimatedTime(true).setEase(buttonBounceCurve).setOnComplete(() =>
                    {
                    });
                    LeanTween.scale(cubes[i, j], new Vector3(newLocalScale, newLocalScale, newLocalScale), 0.8f).setDelay(TimeDelay).setUseEstimatedTime(true).setEase(buttonBounceCurve);

                    LeanTween.rotateLocal(cubes[i, j], new Vector3(1, 1, 1), 0.7f).setDelay(TimeDelay).setEase(buttonBounceCurve);

                }
                else
                {
                    // Hidden cubes are placed 3 units above their own slot with reset rotation. A
                    // later call that makes their row visible tweens them down from there.
                    cubes[i, j].SetActive(false);
                    newLocalPosition += 3;
                    cubes[i, j].transform.localPosition = new Vector3(0, newLocalPosition, 0);
                    cubes[i, j].transform.localScale = new Vector3(newLocalScale, newLocalScale, newLocalScale);
                    cubes[i, j].transform.localRotation = Quaternion.identity;
                }
                delayTime += 0.1f;
            }
        }
        // rowLocked is indexed by the column index i here, as it is in addRowLock. Each visible
        // row in a column follows that column's flag, so the lock overlay is refreshed after the
        // cubes move.
        if (LevelData.rowLockingOn)
        {
            for (int i = 0; i < rowLocked.Length; i++)
            {
                if (rowLocked[i] == true)
                {
                    for (int j = 0; j < LevelData.noOfCubeRows; j++)
                    {
                        cubes[i, j].GetComponent<Cube>().setActiveLocked(true);
                    }

                }
                else
                {
                    for (int j = 0; j < LevelData.noOfCubeRows; j++)
                    {
                        cubes[i, j].GetComponent<Cube>().setActiveLocked(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the blink sprite at 0s and 0.4s and the normal one at 0.2s and 0.6s, which makes two
    /// quick blinks. It then schedules itself again after 5s, so one call starts a loop that
    /// repeats on its own.
    /// </summary>
    public void playEyeAnim()
    {
        eyeBlink.gameObject.SetActive(true);
        normal.gameObject.SetActive(false);

        LeanTween.delayedCall(0.2f, () =>
        {
            eyeBlink.gameObject.SetActive(false);
            normal.gameObject.SetActive(true);
        });

        LeanTween.delayedCall(0.4f, () =>
        {
            eyeBlink.gameObject.SetActive(true);
            normal.gameObject.SetActive(false);
        });

        LeanTween.delayedCall(0.6f, () =>
        {
            eyeBlink.gameObject.SetActive(false);
            normal.gameObject.SetActive(true);
        });

        LeanTween.delayedCall(5, () =>
        {
            playEyeAnim();
        });

    }
    /// <summary>
    /// Unity's integer Random.Range excludes its upper bound, so randomI can be any column and
    /// randomJ is at most noOfCubeRows - 2; the top visible row is never picked.
    /// </summary>
    public void addCageElement(bool shouldZoomIn)
    {
        int randomI = UnityEngine.Random.Range(0, LevelData.noOfPartitions);
        int randomJ = UnityEngine.Random.Range(0, LevelData.noOfCubeRows - 1);

        bool isPositionValid = true;

        // The chosen cell is rejected if it is already caged or is one of the _B colours,
        // concrete, any invisible type or a BED type.
        if (cubes[randomI, randomJ].GetComponent<Cube>().isCaged ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color8_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.BED1 ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.BED2 ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.BED3)
        {
            isPositionValid = false;
        }

        //cases for edges
        //case for the L->R edge
        if (randomI == LevelData.noOfPartitions - 1)
        {
            // Column indices wrap around: for the last column, the right-hand neighbour is column
            // 0. With 8 partitions, randomI 7 checks columns 6 and 0 in the same row. A caged or
            // concrete neighbour rejects the cell.
            if (cubes[0, randomJ].GetComponent<Cube>().isCaged ||
                cubes[0, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }
            if (cubes[randomI - 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI - 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }
        }
        //case for the R->L edge
        else if (randomI == 0)
        {
            // For column 0, the left-hand neighbour wraps to the last column. With 8 partitions,
            // this checks columns 1 and 7.
            if (cubes[randomI + 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI + 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }

            if (cubes[LevelData.noOfPartitions - 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[LevelData.noOfPartitions - 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }

        }
        else
        {
            // Inner columns check the plain neighbours randomI - 1 and randomI + 1 in the same
            // row.
            if (cubes[randomI + 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI + 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }
            if (cubes[randomI - 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI - 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }
        }

        // With 0 or 1 moves left nothing happens, and no retry is made. Otherwise a rejected pick
        // calls this method again with a fresh random cell.
        if (LevelData.currentMoves != 0 && LevelData.currentMoves != 1)
        {
            if (!isPositionValid)
            {
                addCageElement(shouldZoomIn);
            }
            else
            {
                // The trail flies from its current place to the target cube over 1s, easing in.
                cageBossThrowTrail.gameObject.SetActive(true);
                cageBossThrowTrail.GetComponent<ParticleSystem>().Play();
                LeanTween.move(cageBossThrowTrail, cubes[randomI, randomJ].transform.position, 1f).setEase(LeanTweenType.easeInQuad);

                // Runs at 1.2s, just after the 1s flight ends. The lambda captures randomI and
                // randomJ, so cubes[randomI, randomJ] is read again at run time and uses whatever
                // cube occupies that cell then.
                LeanTween.delayedCall(1.2f, () =>
                {
                    // ADD BombFormationEffect 
                    EffectManager.PlayBombFormation(randomI, randomJ, checkCubeType(cubes[randomI, randomJ].GetComponent<Cube>().cubeType));
                    //cage first cube 
                    cubes[randomI, randomJ].GetComponent<Cube>().setActiveCaged(true);
                    // Integer Random.Range(1, 3) gives a cage level of 1 or 2.
                    cubes[randomI, randomJ].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel = UnityEngine.Random.Range(1, 3);
                    cageBossThrowTrail.SetActive(false);

                    AudioManager.PlayBossLaugh();
                });

                // At 1s a second trail runs from the boss to the cell. It starts from
                // EvilSillySpool when that boss has an instance, and from EvilChubbyChief
                // otherwise.
                LeanTween.delayedCall(1f, () =>
                {
                    if(EvilSillySpool.getInstance() != null)
                    {
                        EffectManager.PlayMovesLeftTrail(EvilSillySpool.getInstance().transform.position, cubes[randomI, randomJ].transform.position);
                    }else
                    {
                        EffectManager.PlayMovesLeftTrail(EvilChubbyChief.getInstance().transform.position, cubes[randomI, randomJ].transform.position);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Uses the same cell rules and wrap-around neighbour checks as addCageElement, but replaces
    /// the chosen cube with a new concrete cube.
    /// </summary>
    public void addConcreteElement(bool shouldZoomIn)
    {
        int randomI = UnityEngine.Random.Range(0, LevelData.noOfPartitions);
        int randomJ = UnityEngine.Random.Range(0, LevelData.noOfCubeRows - 1);

        bool isPositionValid = true;

        // Same rejection list as in addCageElement: caged cells and the _B, concrete, invisible
        // and BED types are never turned to concrete.
        if (cubes[randomI, randomJ].GetComponent<Cube>().isCaged ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color8_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.BED1 ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.BED2 ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.BED3)
        {
            isPositionValid = false;
        }

        //cases for edges
        //case for the L->R edge
        if (randomI == LevelData.noOfPartitions - 1)
        {
            if (cubes[0, randomJ].GetComponent<Cube>().isCaged ||
                cubes[0, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }
            if (cubes[randomI - 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI - 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }
        }
        //case for the R->L edge
        else if (randomI == 0)
        {
            if (cubes[randomI + 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI + 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }

            if (cubes[LevelData.noOfPartitions - 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[LevelData.noOfPartitions - 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }

        }
        else
        {
            if (cubes[randomI + 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI + 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }
            if (cubes[randomI - 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI - 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;

            }
        }

        // No attack is made with 0 or 1 moves left. A rejected cell leads to a new random try.
        if (LevelData.currentMoves != 0 && LevelData.currentMoves != 1)
        {
            if (!isPositionValid)
            {
                addConcreteElement(shouldZoomIn);
            }
            else
            {
                concreteBossThrowTrail.gameObject.SetActive(true);
                concreteBossThrowTrail.GetComponent<ParticleSystem>().Play();
                // The 1s trail flight ends before the 1.2s callback below swaps the cube.
                LeanTween.move(concreteBossThrowTrail, cubes[randomI, randomJ].transform.position, 1f).setEase(LeanTweenType.easeInQuad);

                LeanTween.delayedCall(1.2f, () =>
                {
                    // ADD BombFormationEffect 
                    EffectManager.PlayBombFormation(randomI, randomJ, checkCubeType(cubes[randomI, randomJ].GetComponent<Cube>().cubeType));
                    //nullify old cube and make new concrete cube here
                    nullifyCube(cubes[randomI, randomJ]);
                    // The old cube is nullified before its grid slot is overwritten with the new
                    // concrete cube. Both the cube's Concrete component and the concrete overlay
                    // at that cell start at level 2.
                    cubes[randomI, randomJ] = makeNewCube(getCubeColor(Cube.Type.Concrete));
                    cubes[randomI, randomJ].GetComponent<Concrete>().concreteLevel = 2;
                    concrete[randomI, randomJ].SetActive(true);
                    concrete[randomI, randomJ].GetComponent<Concrete>().concreteLevel = 2;

                    //new cube after destroying/nullifying cube at grid position randomI,randomJ
                    cubes[randomI, LevelData.noOfCubeRows].GetComponent<Cube>().x = randomI;
                    // Along with x above, the cube in row noOfCubeRows (the first hidden slot
                    // above the visible rows) gets its grid coordinates and is parented to this
                    // column.
                    cubes[randomI, LevelData.noOfCubeRows].GetComponent<Cube>().y = LevelData.noOfCubeRows;
                    cubes[randomI, LevelData.noOfCubeRows].transform.parent = columns[randomI].transform;

                    // j is set to the hidden slot's row so that the same position and scale
                    // formula as updateCubePositions can be used.
                    int j = LevelData.noOfCubeRows;

                    float newLocalPosition = 0;
                    float newLocalScale = 0;

                    if (LevelData.gameMode == 0)
                    {
                        newLocalPosition = defaultPosition + j * incrPosition + getIncrementPos(j);
                        newLocalScale = defaultScale + j * incrementScale;
                    }
                    else if (LevelData.gameMode == 1)
                    {
                        newLocalPosition = defaultPositionY + j * incrPositionY;
                        newLocalScale = defaultScale;
                    }
                    // Unlike updateCubePositions, this puts the hidden cube exactly at its slot,
                    // without the extra 3 units of height.
                    cubes[randomI, LevelData.noOfCubeRows].transform.localPosition = new Vector3(0, newLocalPosition, 0);
                    cubes[randomI, LevelData.noOfCubeRows].transform.localScale    = new Vector3(newLocalScale, newLocalScale, newLocalScale);
                    concreteBossThrowTrail.SetActive(false);
                    AudioManager.PlayBossLaugh();
                });

                LeanTween.delayedCall(1f, () =>
                {
                    // Starts the second trail at EvilPeakyPirate when it has an instance, and at
                    // EvilChubbyChief otherwise.
                    if(EvilPeakyPirate.getInstance() != null)
                    {
                        EffectManager.PlayMovesLeftTrail(EvilPeakyPirate.getInstance().transform.position, cubes[randomI, randomJ].transform.position);
                    }else
                    {
                        EffectManager.PlayMovesLeftTrail(EvilChubbyChief.getInstance().transform.position, cubes[randomI, randomJ].transform.position);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Follows the same pick-and-retry steps as the other attacks, with one more rejection rule for
    /// frozen cells. It takes no zoom parameter and always zooms the camera after a hit.
    /// </summary>
    public void addInvisibleElement()
    {
        int randomI = UnityEngine.Random.Range(0, LevelData.noOfPartitions);
        int randomJ = UnityEngine.Random.Range(0, LevelData.noOfCubeRows - 1);

        bool isPositionValid = true;

        // Besides the usual excluded types, a cell whose Frozen overlay has freezeLevel 1 or more
        // is rejected too.
        if (cubes[randomI, randomJ].GetComponent<Cube>().isCaged ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Color8_B ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.BED1 ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.BED2 ||
            cubes[randomI, randomJ].GetComponent<Cube>().cubeType == Cube.Type.BED3 ||
            frozen[randomI, randomJ].GetComponent<Frozen>().freezeLevel >= 1)
        {
            isPositionValid = false;
        }

        //cases for edges
        //case for the L->R edge
        if (randomI == LevelData.noOfPartitions - 1)
        {
            if (cubes[0, randomJ].GetComponent<Cube>().isCaged ||
                cubes[0, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }
            if (cubes[randomI - 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI - 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }
        }
        //case for the R->L edge
        else if (randomI == 0)
        {
            if (cubes[randomI + 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI + 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }

            if (cubes[LevelData.noOfPartitions - 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[LevelData.noOfPartitions - 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }

        }
        else
        {
            if (cubes[randomI + 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI + 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;
            }
            if (cubes[randomI - 1, randomJ].GetComponent<Cube>().isCaged ||
                cubes[randomI - 1, randomJ].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
            {
                isPositionValid = false;

            }
        }

        // Nothing happens with 0 or 1 moves left. A rejected pick calls this method again with a
        // new random cell.
        if (LevelData.currentMoves != 0 && LevelData.currentMoves != 1)
        {
            if (!isPositionValid)
            {
                addInvisibleElement();
            }
            else
            {
                invisibleBossThrowTrail.gameObject.SetActive(true);
                invisibleBossThrowTrail.GetComponent<ParticleSystem>().Play();
                LeanTween.move(invisibleBossThrowTrail, cubes[randomI, randomJ].transform.position, 1f).setEase(LeanTweenType.easeInQuad);

                LeanTween.delayedCall(1.2f, () =>
                {
                    // ADD BombFormationEffect 
                    EffectManager.PlayBombFormation(randomI, randomJ, checkCubeType(cubes[randomI, randomJ].GetComponent<Cube>().cubeType));
                    //nullify old cube and make new invisible cube here
                    nullifyCube(cubes[randomI, randomJ]);
                    // Replaces the cube with an invisible type and hides the wheelBase object at
                    // that cell.
                    cubes[randomI, randomJ] = makeNewCube(getCubeColor(Cube.Type.Invisible));
                    wheelBase[randomI,randomJ].SetActive(false);

                    //new cube after destroying/nullifying cube at grid position randomI,randomJ
                    cubes[randomI, LevelData.noOfCubeRows].GetComponent<Cube>().x = randomI;
                    // Like in addConcreteElement, the cube in the first hidden row of this column
                    // gets its grid coordinates, its parent and its slot position and scale.
                    cubes[randomI, LevelData.noOfCubeRows].GetComponent<Cube>().y = LevelData.noOfCubeRows;
                    cubes[randomI, LevelData.noOfCubeRows].transform.parent = columns[randomI].transform;

                    int j = LevelData.noOfCubeRows;

                    float newLocalPosition = 0;
                    float newLocalScale = 0;

                    if (LevelData.gameMode == 0)
                    {
                        newLocalPosition = defaultPosition + j * incrPosition + getIncrementPos(j);
                        newLocalScale = defaultScale + j * incrementScale;
                    }
                    else if (LevelData.gameMode == 1)
                    {
                        newLocalPosition = defaultPositionY + j * incrPositionY;
                        newLocalScale = defaultScale;
                    }
                    cubes[randomI, LevelData.noOfCubeRows].transform.localPosition = new Vector3(0, newLocalPosition, 0);
                    cubes[randomI, LevelData.noOfCubeRows].transform.localScale    = new Vector3(newLocalScale, newLocalScale, newLocalScale);

                    invisibleBossThrowTrail.SetActive(false);
                    AudioManager.PlayBossLaugh();
                });

                LeanTween.delayedCall(1f, () =>
                {
                    // Starts the trail at EvilFrownClown when it has an instance, and at
                    // EvilChubbyChief otherwise.
                    if(EvilFrownClown.getInstance() != null)
                    {
                        EffectManager.PlayMovesLeftTrail(EvilFrownClown.getInstance().transform.position, cubes[randomI, randomJ].transform.position);
                    }else
                    {
                        EffectManager.PlayMovesLeftTrail(EvilChubbyChief.getInstance().transform.position, cubes[randomI, randomJ].transform.position);
                    }
                });

                // The camera zoom comes at 2s, after the 1.2s swap has already happened.
                LeanTween.delayedCall(2f, () =>
                {
                    zoomCamera(true);
                });
            }
        }
    }

    /// <summary>
    /// Only changes anything in mode 1. Boards of up to 4 rows get fixed y positions. Boards of 5
    /// or 6 rows get offsets added to the current positions, and 7 or more rows are left alone.
    /// </summary>
    public void changeOffsetFlat()
    {
        if (LevelData.gameMode == 1)
        {
            if (LevelData.noOfCubeRows <= 4)
            {
                Vector3 position = flatHighlighterObj.transform.localPosition;
                position.y = 0.17f;
                flatHighlighterObj.transform.localPosition = position;

                Vector3 shooterPosition = shooterObj.transform.localPosition;
                shooterPosition.y = 3.31f;
                shooterObj.transform.localPosition = shooterPosition;
            }
            else if (LevelData.noOfCubeRows < 7)
            {
                Vector3 shooterPosition = shooterObj.transform.localPosition;
                // The offset is added to the current y, so each call moves the objects again. For
                // example, with 6 rows the shooter rises 0.9 and the highlighter rises 0.018 per
                // call.
                shooterPosition.y = shooterPosition.y + LevelData.noOfCubeRows * 0.15f;
                shooterObj.transform.localPosition = shooterPosition;

                Vector3 flatHighlighterPosition = flatHighlighterObj.transform.localPosition;
                flatHighlighterPosition.y = flatHighlighterPosition.y + LevelData.noOfCubeRows * 0.003f;
                flatHighlighterObj.transform.localPosition = flatHighlighterPosition;
            }
        }
    }

    /// <summary>
    /// Picks a random column index and stores the lock in rowLocked under it. An already locked
    /// column leads to a new random try, while 0 or 1 moves left makes no attack.
    /// </summary>
    public void addRowLock(bool shouldZoomIn)
    {
        int randomI = UnityEngine.Random.Range(0, LevelData.noOfPartitions);

        bool isPositionValid = true;
        if (rowLocked[randomI])
        {
            isPositionValid = false;
        }

        if (LevelData.currentMoves != 0 && LevelData.currentMoves != 1)
        {
            if (!isPositionValid)
            {
                addRowLock(shouldZoomIn);
            }
            else
            {
                addRowLockEffect.gameObject.SetActive(true);
                addRowLockEffect.GetComponent<ParticleSystem>().Play();
                LeanTween.move(addRowLockEffect, columns[randomI].transform.position, 1f).setEase(LeanTweenType.easeInQuad);

                // The lock is applied at 1.6s, after the 1s flight. It marks the column and turns
                // on the lock overlay on every visible row in it.
                LeanTween.delayedCall(1.6f, () =>
                {
                    rowLocked[randomI] = true;
                    for (int row = 0; row < LevelData.noOfCubeRows; row++)
                    {
                        cubes[randomI, row].GetComponent<Cube>().setActiveLocked(true);
                    }
                    addRowLockEffect.SetActive(false);
                    AudioManager.PlayBossLaugh();
                });

                LeanTween.delayedCall(1f, () =>
                {
                    if(EvilWickedWoody.getInstance() != null)
                    {
                        // The trail aims at the column's row-0 cube and starts from
                        // EvilWickedWoody, or from EvilChubbyChief when that boss has no instance.
                        EffectManager.PlayMovesLeftTrail(EvilWickedWoody.getInstance().transform.position, cubes[randomI, 0].transform.position);
                    }else
                    {
                        EffectManager.PlayMovesLeftTrail(EvilChubbyChief.getInstance().transform.position, cubes[randomI, 0].transform.position);
                    }
                });
                // This runs right after the tweens are scheduled, so it sees rowLocked as it was
                // before the 1.6s callback sets the new lock.
                checkForLevelEndRowLock();
            }
        }
    }

    /// <summary>
    /// Leaves early when hints are off, a tutorial is showing, level 1's first tutorial is
    /// unfinished, or there is no usable shooter cube. It also leaves early when the shooter is a
    /// Magic_Ball or is in colour-swap mode.
    /// </summary>
    public void checkForHints()
    {
        if (!isHintOn)
            return;
        if (InputManager.showingTutorial)
        {
            return;
        }

        if (LevelData.levelNo == 1 && !InputManager.tutorial1Done)
            return;
        if (shooterCube == null)
            return;
        if (shooterCube.GetComponent<Cube>() == null)
            return;

        if (shooterCube.GetComponent<Cube>().cubeType == Cube.Type.Magic_Ball || shooterCube.GetComponent<Cube>().isColorSwap)
        {
            return;
        }

        // checkedForHints makes hints be worked out once until something clears the flag. The same
        // flag keeps hintsScaling repeating.
        if (checkedForHints)
            return;
        checkedForHints = true;

        // hintFound is cleared just before the test, so calculateHints runs whenever the guards
        // above pass.
        hintFound = false;

        if (!hintFound)
        {
            calculateHints();
        }
    }

    /// <summary>
    /// Grows the object to 1.15 times its scale over 0.3s, shrinks it back over 0.3s, then calls
    /// itself again, so it pulses until its tweens are cancelled. originalScale is read anew each
    /// cycle, so each pulse is relative to the scale at the start of that cycle.
    /// </summary>
    private void bombScaling(GameObject obj)
    {
        Vector3 originalScale = obj.transform.localScale;
        LeanTween.scale(obj, originalScale * 1.15f, 0.3f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            LeanTween.scale(obj, originalScale * 1.0f, 0.3f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                bombScaling(obj);
            });
        });
    }

    /// <summary>
    /// Uses the same 0.3s up and 0.3s down pulse as bombScaling, but it repeats only while
    /// checkedForHints is true. Once the flag is cleared, the current pulse finishes at its base
    /// scale and the loop ends.
    /// </summary>
    private void hintsScaling(GameObject obj)
    {
        Vector3 originalScale = obj.transform.localScale;
        LeanTween.scale(obj, originalScale * 1.15f, .3f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            LeanTween.scale(obj, originalScale * 1f, 0.3f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                if (checkedForHints)
                {
                    hintsScaling(obj);
                }
            });

        });
    }

    private void stopHintsScaling(GameObject obj)
    {
        // LeanTween.cancel stops every tween on the object without calling its completion
        // callbacks. That ends either pulse loop and leaves the object at whatever scale it had at
        // that moment.
        LeanTween.cancel(obj);
    }
}
