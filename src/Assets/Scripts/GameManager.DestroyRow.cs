/*
 * Clears a row of a wrapping cube board when a striped cube goes off, then sweeps all flagged
 * cubes off the board. destroyRow flags the origin cell, plays its effects and schedules a chain
 * of timed steps that spread outward from column x both ways, wrapping past either end. Each step
 * wears down cages and concrete, sets off bombs through destroyBomb, or hides plain cubes and sets
 * their toBeDestroyed flag. A delayed call then runs destroyCubes, which turns those flags into
 * removals, objective updates and BED triggers, followed by doTheShifting. The cubes grid, the
 * toBeDestroyed flags and stripeCounter, written by destroyRow and read by destroyCubes, carry
 * state between these stages, while nullifyCube and nullifyCubeForBurst return a cube object to an
 * inactive, detached state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour {

    // Function to destroy row
    public void destroyRow (int x, int y) {
        // Counts the striped (_H) cubes in row y across all partitions, skipping empty cells.
        // destroyCubes later uses this count as the number of freeze layers each removed cube
        // strips, so it has to be set before the sweep runs. Example: two _H cubes anywhere in the
        // row give 2.
        stripeCounter = 0;
        for (int i = 0; i < LevelData.noOfPartitions; i++) {
            if (cubes[i, y] != null) {
                if (cubes[i, y].GetComponent<Cube>().cubeType == Cube.Type.Color1_H
                    || cubes[i, y].GetComponent<Cube>().cubeType == Cube.Type.Color2_H
                    || cubes[i, y].GetComponent<Cube>().cubeType == Cube.Type.Color3_H
                    || cubes[i, y].GetComponent<Cube>().cubeType == Cube.Type.Color4_H
                    || cubes[i, y].GetComponent<Cube>().cubeType == Cube.Type.Color5_H
                    || cubes[i, y].GetComponent<Cube>().cubeType == Cube.Type.Color6_H
                    || cubes[i, y].GetComponent<Cube>().cubeType == Cube.Type.Color7_H
                    || cubes[i, y].GetComponent<Cube>().cubeType == Cube.Type.Color8_H) {
                    stripeCounter++;
                }
            }
        }
        // Snapshot of the row above, taken by reference when the blast starts, with null cells
        // included. Each later step skips any cube from this list that it now finds in row y, so a
        // cube that was above the row at the start is not hidden by a step that runs after it has
        // come to sit in row y.
        List<GameObject> cubesOnTop = new List<GameObject>();

        for (int i = 0; i < LevelData.noOfPartitions; i++) {
            // y + 1 must be a valid row index of cubes, since reading past the last row throws
            // before anything is flagged.
            cubesOnTop.Add(cubes[i, y + 1]);
        }
        // These flags are raised before any step is scheduled, so they already hold while the
        // steps and the delayed sweep run; this method never lowers them.
        blasting = true;
        zoomCamera(false);
        destroyingRow = true;
        rowDestroyed = true;
        // The origin cube is flagged and hidden first, so destroyCubes removes it in the sweep.
        // Its GameObject stays in the grid, so its type can still be read below and later steps
        // still find the cell non-null.
        cubes[x, y].GetComponent<Cube>().toBeDestroyed = true;
        cubes[x, y].SetActive(false);
        // Called only after the origin is flagged and hidden, so it sees that state.
        checkCatacyslmicMatch(x, y);
        // The exploding cube's type is captured once, and every effect in the wave is coloured
        // from it through checkCubeType, not from the cube each step hits.
        Cube.Type exploderCubeType = cubes[x, y].GetComponent<Cube>().cubeType;
        AudioManager.PlayStripeExplosion();
        EffectManager.PlayStripeExplosion(x, y, checkCubeType(exploderCubeType));
        EffectManager.wheelShake(2);
        // Break down all stripes in the row
        // Wave effect
        if (!destroyDualStripeBombs) {
            // The shown score grows with board width: with 8 partitions it reads 100 * 8 + 100 =
            // 900. It is skipped when destroyDualStripeBombs is set.
            EffectManager.PlayScoreEffect(cubes[x, y].transform.position, checkCubeType(exploderCubeType), "" + (100 * LevelData.noOfPartitions + 100) + "");
        }
        // xIndex and distance are captured by every scheduled callback, not copied per iteration,
        // so each step reads the distance left by the step before and then adds one. The loop
        // schedules noOfPartitions / 2 + 1 zero-length tweens on the origin cube, 0.099 s apart,
        // used as timed callbacks that fire in delay order. With 8 partitions the steps see
        // distance 1 to 5: 1 to 3 hit x-d and x+d, 4 hits only x+4, 5 does nothing, covering all 8
        // columns.
        int xIndex = 0;
        // Variable to check start of explosion
        int distance = 1;
        // Variable to check when wave ends reaching the middle
        for (int i = 0; i <= (LevelData.noOfPartitions / 2); i++) {
            // Tween implementation
            LeanTween.value(cubes[x, y], 1f, 9f, .0f).setDelay(.099f * i).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
                // check if it has not reached mid point
                if (distance < LevelData.noOfPartitions / 2) {
                    // Explosion check for the cube at x
                    if (cubes[x, y] != null) {
                        // check the type
                        if (cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible
                            && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker
                            && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator
                            && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.BED1
                            && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.BED2
                            && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.BED3) {
                            // if cube is caged decrement its cage level
                            if (cubes[x, y].GetComponent<Cube>().isCaged) {
                                // A cage takes the hit in place of the cube. Its visual is hidden
                                // only when the level is 1 or less before this hit, the level then
                                // drops by one, and toBeDestroyed is cleared so the sweep keeps
                                // the cube. Example: level 2 drops to 1 with the cage still shown;
                                // the next hit hides it.
                                if (cubes[x, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                                    cubes[x, y].GetComponent<Cube>().setActiveCaged(false);
                                // A cage hit always shows a 1000 score coloured as Color7, not in
                                // the exploding cube's colour.
                                EffectManager.PlayCageHit(cubes[x, y].transform.position);
                                EffectManager.PlayScoreEffect(cubes[x, y].transform.position, checkCubeType(Cube.Type.Color7), "1000");
                                cubes[x, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
                                cubes[x, y].GetComponent<Cube>().toBeDestroyed = false;
                            }
                            // check for concrete type and destroy it if cube is there
                            else if (cubes[x, y].GetComponent<Cube>().cubeType == Cube.Type.Concrete) {
                                // Concrete shows a 1000 score on every hit, whether or not this
                                // hit breaks it.
                                EffectManager.PlayScoreEffect(cubes[x, y].transform.position, checkCubeType(cubes[x, y].GetComponent<Cube>().cubeType), "" + (1000 + "") + "");
                                EffectManager.PlayConcreteHit(cubes[x, y].transform.position);
                                // Concrete is kept on two objects, the cube and the matching
                                // overlay in the concrete grid, and both change together so their
                                // levels stay equal. At level 1 or less both are hidden, both
                                // levels are zeroed and the cube is flagged for the sweep;
                                // otherwise one layer comes off and nothing is removed. Example:
                                // level 3 becomes 2.
                                if (cubes[x, y].GetComponent<Concrete>().concreteLevel <= 1) {
                                    cubes[x, y].SetActive(false);
                                    concrete[x, y].SetActive(false);
                                    cubes[x, y].GetComponent<Cube>().toBeDestroyed = true;
                                    cubes[x, y].GetComponent<Concrete>().concreteLevel = 0;
                                    concrete[x, y].GetComponent<Concrete>().concreteLevel = 0;
                                }
                                else {
                                    cubes[x, y].GetComponent<Concrete>().concreteLevel--;
                                    concrete[x, y].GetComponent<Concrete>().concreteLevel--;
                                }
                            }
                            // else destroy the cube
                            else {
                                // The origin cell is visited again on every step below the
                                // midpoint, so a plain origin cube is hidden again and its
                                // explosion effect replayed each time. There is no bomb case at
                                // the origin, so a bomb there is removed like a plain cube.
                                if (!cubesOnTop.Contains(cubes[x, y])) {
                                    cubes[x, y].SetActive(false);
                                    cubes[x, y].GetComponent<Cube>().toBeDestroyed = true;
                                    EffectManager.PlayMatchExplosion(x, y, checkCubeType(exploderCubeType));
                                }
                            }
                        }
                    }
                    else {
                        // An empty cell still gets an explosion effect at its position.
                        EffectManager.PlayMatchExplosion(x, y, checkCubeType(exploderCubeType));
                    }
                    // Bomb explosion check for cubes at x - distance from the row
                    xIndex = x - distance;
                    // check xIndex is out of bounds
                    if (xIndex < 0)
                        xIndex = LevelData.noOfPartitions + xIndex;

                    // Negative indexes wrap to the far end of the board: with 8 partitions, x = 1
                    // and distance 3 give -2, read as column 6. Invisible, blocker, separator and
                    // BED cells match no branch below, so the wave passes them with no effect and
                    // no flag.
                    if (cubes[xIndex, y] != null) {
                        // check the type
                        if (cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED1
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED2
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED3) {
                            // if cube is caged decrement its cage level
                            if (cubes[xIndex, y].GetComponent<Cube>().isCaged) {
                                if (cubes[xIndex, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                                    cubes[xIndex, y].GetComponent<Cube>().setActiveCaged(false);
                                EffectManager.PlayCageHit(cubes[xIndex, y].transform.position);
                                EffectManager.PlayScoreEffect(cubes[xIndex, y].transform.position, checkCubeType(Cube.Type.Color7), "1000");
                                cubes[xIndex, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
                                // Clearing the flag here overrides any earlier mark, so a caged
                                // cube that was already flagged still survives the sweep.
                                cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = false;
                            }
                            // check for concrete type and destroy it if cube is there
                            else if (cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Concrete) {
                                // Concrete beside the origin follows the same two-object rule as
                                // at the origin, one layer per hit.
                                EffectManager.PlayScoreEffect(cubes[xIndex, y].transform.position, checkCubeType(cubes[xIndex, y].GetComponent<Cube>().cubeType), "" + (1000 + "") + "");
                                EffectManager.PlayConcreteHit(cubes[xIndex, y].transform.position);
                                if (cubes[xIndex, y].GetComponent<Concrete>().concreteLevel <= 1) {
                                    cubes[xIndex, y].SetActive(false);
                                    concrete[xIndex, y].SetActive(false);
                                    cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = true;
                                    cubes[xIndex, y].GetComponent<Concrete>().concreteLevel = 0;
                                    concrete[xIndex, y].GetComponent<Concrete>().concreteLevel = 0;
                                }
                                else {
                                    cubes[xIndex, y].GetComponent<Concrete>().concreteLevel--;
                                    concrete[xIndex, y].GetComponent<Concrete>().concreteLevel--;
                                }

                            }
                            // Burst only if the cube is a bomb and is not going to get destroyed
                            else if (cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color1_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color2_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color3_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color4_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color5_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color6_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color7_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color8_B) {
                                // A bomb that is already flagged is left alone, so it is not set
                                // off twice. Otherwise it bursts through destroyBomb only when
                                // nestedBurstsAllowed is set and it was not in the row above at
                                // the start; with nested bursts off it stays on the board
                                // unflagged. The else pairs with the inner if.
                                if (!cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed)
                                    if (nestedBurstsAllowed) {
                                        // if the bomb is not going to get destroyed by the stripe effect go for it
                                        if (!cubesOnTop.Contains(cubes[xIndex, y]))
                                            destroyBomb(xIndex, y);
                                    }
                                    else {
                                        cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = false;
                                    }
                            }
                            // else destroy the cube
                            else {
                                // Plain cubes are hidden at once and flagged; the GameObject stays
                                // in the grid until destroyCubes nulls the cell.
                                if (!cubesOnTop.Contains(cubes[xIndex, y])) {
                                    cubes[xIndex, y].SetActive(false);
                                    cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = true;
                                    EffectManager.PlayMatchExplosion(xIndex, y, checkCubeType(exploderCubeType));
                                }
                            }
                        }
                    }
                    else {
                        EffectManager.PlayMatchExplosion(xIndex, y, checkCubeType(exploderCubeType));
                    }
                    // Bomb explosion check for cubes at x + distance from the row
                    xIndex = x + distance;
                    // check xIndex is out of bounds
                    if (xIndex > LevelData.noOfPartitions - 1)
                        xIndex = xIndex - LevelData.noOfPartitions;

                    // Indexes past the last column wrap to the start: with 8 partitions, x = 6 and
                    // distance 3 give 9, read as column 1.
                    if (cubes[xIndex, y] != null) {
                        // check the type
                        if (cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED1
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED2
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED3) {
                            // if cube is caged decrement its cage level
                            if (cubes[xIndex, y].GetComponent<Cube>().isCaged) {
                                if (cubes[xIndex, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                                    cubes[xIndex, y].GetComponent<Cube>().setActiveCaged(false);
                                EffectManager.PlayCageHit(cubes[xIndex, y].transform.position);
                                EffectManager.PlayScoreEffect(cubes[xIndex, y].transform.position, checkCubeType(Cube.Type.Color7), "1000");
                                cubes[xIndex, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
                                cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = false;
                            }
                            // check for concrete type and destroy it if cube is there
                            else if (cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Concrete) {
                                EffectManager.PlayScoreEffect(cubes[xIndex, y].transform.position, checkCubeType(cubes[xIndex, y].GetComponent<Cube>().cubeType), "" + (1000 + "") + "");
                                EffectManager.PlayConcreteHit(cubes[xIndex, y].transform.position);
                                if (cubes[xIndex, y].GetComponent<Concrete>().concreteLevel <= 1) {
                                    cubes[xIndex, y].SetActive(false);
                                    concrete[xIndex, y].SetActive(false);
                                    cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = true;
                                    cubes[xIndex, y].GetComponent<Concrete>().concreteLevel = 0;
                                    concrete[xIndex, y].GetComponent<Concrete>().concreteLevel = 0;
                                }
                                else {
                                    cubes[xIndex, y].GetComponent<Concrete>().concreteLevel--;
                                    concrete[xIndex, y].GetComponent<Concrete>().concreteLevel--;
                                }
                            }
                            // Burst only if the cube is a bomb and is not going to get destroyed
                            else if (cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color1_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color2_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color3_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color4_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color5_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color6_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color7_B
                                || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color8_B) {
                                // Same bomb rule as on the left side: an unflagged bomb bursts
                                // only with nestedBurstsAllowed set and when it was not in the row
                                // above at the start.
                                if (!cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed) {
                                    if (nestedBurstsAllowed) {
                                        // if the bomb is not going to get destroyed by the stripe effect go for it
                                        if (!cubesOnTop.Contains(cubes[xIndex, y]))
                                            destroyBomb(xIndex, y);
                                    }
                                    else {
                                        cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = false;
                                    }
                                }
                            }
                            else {
                                if (!cubesOnTop.Contains(cubes[xIndex, y])) {
                                    cubes[xIndex, y].SetActive(false);
                                    cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = true;
                                    EffectManager.PlayMatchExplosion(xIndex, y, checkCubeType(exploderCubeType));
                                }
                            }
                        }
                    }
                    else {
                        EffectManager.PlayMatchExplosion(xIndex, y, checkCubeType(exploderCubeType));
                    }
                }
                // If the wave ends exactly at the middle
                else if (distance == LevelData.noOfPartitions / 2) {
                    // destroy cubes at x + distance
                    xIndex = x + distance;
                    // check x index validiy
                    if (xIndex > LevelData.noOfPartitions - 1)
                        xIndex = xIndex - LevelData.noOfPartitions;

                    // Midpoint step: only x + distance is hit, which for an even count is the
                    // single column opposite the origin. Example with 8 partitions and x = 5: 5 +
                    // 4 = 9, which wraps to column 1.
                    if (cubes[xIndex, y] != null) {
                        // check type
                        if (cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED1
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED2
                            && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED3) {
                            // if cube is caged decrement its cage level
                            if (cubes[xIndex, y].GetComponent<Cube>().isCaged) {
                                if (cubes[xIndex, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                                    cubes[xIndex, y].GetComponent<Cube>().setActiveCaged(false);
                                EffectManager.PlayCageHit(cubes[xIndex, y].transform.position);
                                EffectManager.PlayScoreEffect(cubes[xIndex, y].transform.position, checkCubeType(Cube.Type.Color7), "1000");
                                cubes[xIndex, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
                                cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = false;
                            }
                            // check for concrete type and destroy it if cube is there
                            else if (cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Concrete) {
                                EffectManager.PlayScoreEffect(cubes[xIndex, y].transform.position, checkCubeType(cubes[xIndex, y].GetComponent<Cube>().cubeType), "" + (1000 + "") + "");
                                EffectManager.PlayConcreteHit(cubes[xIndex, y].transform.position);
                                if (cubes[xIndex, y].GetComponent<Concrete>().concreteLevel <= 1) {
                                    cubes[xIndex, y].SetActive(false);
                                    concrete[xIndex, y].SetActive(false);
                                    cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = true;
                                    cubes[xIndex, y].GetComponent<Concrete>().concreteLevel = 0;
                                    concrete[xIndex, y].GetComponent<Concrete>().concreteLevel = 0;
                                }
                                else {
                                    cubes[xIndex, y].GetComponent<Concrete>().concreteLevel--;
                                    concrete[xIndex, y].GetComponent<Concrete>().concreteLevel--;
                                }
                            }
                            else if (cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color1_B
                               || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color2_B
                               || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color3_B
                               || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color4_B
                               || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color5_B
                               || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color6_B
                               || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color7_B
                               || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color8_B) {
                                if (!cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed) {
                                    if (nestedBurstsAllowed) {
                                        // if the bomb is not going to get destroyed by the stripe effect go for it
                                        if (!cubesOnTop.Contains(cubes[xIndex, y]))
                                            destroyBomb(xIndex, y);
                                    }
                                    else {
                                        cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = false;
                                    }
                                }
                            }
                            else {
                                if (!cubesOnTop.Contains(cubes[xIndex, y])) {
                                    cubes[xIndex, y].SetActive(false);
                                    cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = true;
                                    EffectManager.PlayMatchExplosion(xIndex, y, checkCubeType(exploderCubeType));
                                }
                            }
                        }
                    }
                    else {
                        EffectManager.PlayMatchExplosion(xIndex, y, checkCubeType(exploderCubeType));
                    }
                    // if the row is odd destroy one more cube at the center
                    if (LevelData.noOfPartitions % 2 != 0) {
                        // destroy cubes at x - distance index 
                        xIndex = x - distance;
                        // validation
                        if (xIndex < 0)
                            xIndex = LevelData.noOfPartitions + xIndex;

                        // With an odd count the two sides end on different columns, so x -
                        // distance is hit as well: with 7 partitions and x = 0, distance 3 hits
                        // columns 3 and 4, and all 7 columns are covered.
                        if (cubes[xIndex, y] != null) {
                            // check type
                            if (cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible
                                && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker
                                && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator
                                && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED1
                                && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED2
                                && cubes[xIndex, y].GetComponent<Cube>().cubeType != Cube.Type.BED3) {
                                // if cube is caged decrement its cage level
                                if (cubes[xIndex, y].GetComponent<Cube>().isCaged) {
                                    if (cubes[xIndex, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                                        cubes[xIndex, y].GetComponent<Cube>().setActiveCaged(false);
                                    EffectManager.PlayCageHit(cubes[xIndex, y].transform.position);
                                    EffectManager.PlayScoreEffect(cubes[xIndex, y].transform.position, checkCubeType(Cube.Type.Color7), "1000");
                                    cubes[xIndex, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
                                    cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = false;
                                }
                                // check for concrete type and destroy it if cube is there
                                else if (cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Concrete) {
                                    EffectManager.PlayScoreEffect(cubes[xIndex, y].transform.position, checkCubeType(cubes[xIndex, y].GetComponent<Cube>().cubeType), "" + (1000 + "") + "");
                                    EffectManager.PlayConcreteHit(cubes[xIndex, y].transform.position);
                                    if (cubes[xIndex, y].GetComponent<Concrete>().concreteLevel <= 1) {
                                        cubes[xIndex, y].SetActive(false);
                                        concrete[xIndex, y].SetActive(false);
                                        cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = true;
                                        cubes[xIndex, y].GetComponent<Concrete>().concreteLevel = 0;
                                        concrete[xIndex, y].GetComponent<Concrete>().concreteLevel = 0;
                                    }
                                    else {
                                        cubes[xIndex, y].GetComponent<Concrete>().concreteLevel--;
                                        concrete[xIndex, y].GetComponent<Concrete>().concreteLevel--;
                                    }
                                }
                                else if (cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color1_B
                                        || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color2_B
                                        || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color3_B
                                        || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color4_B
                                        || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color5_B
                                        || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color6_B
                                        || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color7_B
                                        || cubes[xIndex, y].GetComponent<Cube>().cubeType == Cube.Type.Color8_B) {
                                    // Here the outer test already requires nestedBurstsAllowed, so
                                    // an unflagged bomb bursts only if it was not in the row above
                                    // at the start, and is otherwise left as it is.
                                    if (!cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed && nestedBurstsAllowed) {
                                        if (nestedBurstsAllowed) {
                                            // if the bomb is not going to get destroyed by the stripe effect go for it
                                            if (!cubesOnTop.Contains(cubes[xIndex, y]))
                                                destroyBomb(xIndex, y);
                                        }
                                        else {
                                            cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = false;
                                        }
                                    }
                                }
                                else {
                                    if (!cubesOnTop.Contains(cubes[xIndex, y])) {
                                        cubes[xIndex, y].SetActive(false);
                                        cubes[xIndex, y].GetComponent<Cube>().toBeDestroyed = true;
                                        EffectManager.PlayMatchExplosion(xIndex, y, checkCubeType(exploderCubeType));
                                    }
                                }
                            }
                        }
                        else {
                            EffectManager.PlayMatchExplosion(xIndex, y, checkCubeType(exploderCubeType));
                        }
                    }
                }
                // increase distance by 1
                distance++;
            });
        }
        // wait for the explosion delay to end and destroy the cubes
        LeanTween.delayedCall(.08f * LevelData.noOfPartitions / 2f, () => {
            // The sweep is timed at 0.04 s per partition: with 8 partitions it runs at 0.32 s,
            // while the last step is scheduled at 0.396 s, so that step runs after destroyCubes
            // and doTheShifting. Only cubes flagged by steps that fired before this call are
            // removed in this sweep.
            destroyCubes();
            // Shifting runs only after the flagged cubes have been nulled out of the grid.
            doTheShifting();
        });
    }

    // Function to nullify cube
    public static void nullifyCube(GameObject cube) {
        // Grid coordinates are zeroed, the flag is cleared, the cage level is set to 0 and its
        // visual hidden, the lock visual is hidden when row locking is on, and colour swap is
        // turned off. The parent is removed first, so the zeroed local position and rotation are
        // world values. Scale is set to zero, so the object stays invisible after reactivation
        // until its scale is set again.
        Cube thisCube = cube.GetComponent<Cube>();
        thisCube.x = 0;
        thisCube.y = 0;
        thisCube.toBeDestroyed = false;
        if (thisCube.isCaged) {
            thisCube.cageObj.GetComponent<Caged>().cageLevel = 0;
            thisCube.setActiveCaged(false);
        }
        if (LevelData.rowLockingOn)
            thisCube.setActiveLocked(false);
        thisCube.setActiveColorSwap(false);
        cube.transform.parent = null;
        cube.transform.localPosition = Vector3.zero;
        cube.transform.localRotation = Quaternion.identity;
        cube.transform.localScale = Vector3.zero;
        cube.SetActive(false);
    }

    public static void nullifyCubeForBurst(GameObject cube) {
        // Clears the same flags and overlays as nullifyCube and deactivates the object, but keeps
        // its x, y and transform values. Only the parent is removed, and setting parent to null
        // keeps the world position.
        Cube thisCube = cube.GetComponent<Cube>();
        thisCube.toBeDestroyed = false;
        if (thisCube.isCaged) {
            thisCube.cageObj.GetComponent<Caged>().cageLevel = 0;
            thisCube.setActiveCaged(false);
        }
        if (LevelData.rowLockingOn)
            thisCube.setActiveLocked(false);
        thisCube.setActiveColorSwap(false);
        cube.transform.parent = null;
        cube.SetActive(false);
    }



    // Function to destroy cubes
    public void destroyCubes() {
        // A waitForDestruction value of 1 skips the whole sweep and leaves flagged cubes and their
        // flags as they are.
        if (waitForDestruction == 1)
            return;
        // First pass, over noOfRows: checkForConcrete runs on every flagged cell while
        // checkingForPick is false. It has to come before the second pass, because that pass nulls
        // the cells it would read.
        for (int j = 0; j < LevelData.noOfPartitions; j++) {
            for (int i = 0; i < LevelData.noOfRows; i++) {
                if (cubes[j, i] != null)
                    if (cubes[j, i].GetComponent<Cube>().toBeDestroyed && !checkingForPick) {
                        checkForConcrete(j, i);
                    }
            }
        }
        // Second pass, over noOfCubeRows: each flagged cube updates the level objective, is reset
        // by nullifyCube and has its cell set to null. Cubes hidden by destroyRow leave the grid
        // only here.
        for (int j = 0; j < LevelData.noOfPartitions; j++) {
            for (int i = 0; i < LevelData.noOfCubeRows; i++) {
                if (cubes[j, i] != null) {
                    if (cubes[j, i].GetComponent<Cube>().toBeDestroyed) {
                        // In target mode 1, each removed cube strips up to stripeCounter freeze
                        // layers from the frozen tile in its cell. Example: with stripeCounter 3
                        // and a tile at level 2, two passes take it to 0 and the third does
                        // nothing; the frozen count then drops by one.
                        if (LevelData.targetMode == 1) {
                            // Freeze partition count for freeze level
                            stripeCounter = stripeCounter == 0 ? 1 : stripeCounter;
                            for (int fr = 0; fr < stripeCounter; fr++) {
                                if (frozen[j, i].GetComponent<Frozen>().freezeLevel != 0) {
                                    // freezeLevel is checked for zero first, so this loop never
                                    // takes it below 0.
                                    frozen[j, i].GetComponent<Frozen>().freezeLevel--;
                                    EffectManager.PlayFreezeBlast(frozen[j, i].transform.position);
                                    if (frozen[j, i].GetComponent<Frozen>().freezeLevel == 0) {
                                        LevelData.currentFrozen--;
                                        // The remaining frozen count is clamped at 0 before it is
                                        // shown.
                                        if (LevelData.currentFrozen < 0) {
                                            LevelData.currentFrozen = 0;
                                        }
                                        // The objective counter text is refreshed and scaled up
                                        // only when a tile fully thaws, not on every layer.
                                        objectivesDisplay.frozenDisplay.GetComponentInChildren<Text>().text = LevelData.currentFrozen + "";
                                        MenuManager.scaleElementUp(objectivesDisplay.frozenDisplay.gameObject, objectivesDisplay.frozenDisplay.transform.localScale, 1.2f, 1f, 0f);
                                    }
                                    // Each layer removed shows a 1000 score, so the example above
                                    // shows it twice.
                                    EffectManager.PlayScoreEffect(frozen[j, i].transform.position, 2, "" + (1000) + "");
                                }
                            }
                        }
                        // In target mode 3, a removed cube plays the collect effect for each
                        // collector entry whose colour matches its own and whose second column is
                        // still above 0; this loop does not change the counts.
                        if (LevelData.targetMode == 3) {
                            for (int k = 0; k < LevelData.uniqueCollectorNo; k++) {
                                if (getCubeColor(cubes[j, i].GetComponent<Cube>().cubeType) == LevelData.targetCollectX[k, 0] && LevelData.targetCollectX[k, 1] > 0) {
                                    EffectManager.PlayCollectEffect(cubes[j, i].transform.position, k);
                                }
                            }
                        }
                        // Removing any cube from partition j unlocks that partition: the flag
                        // clears, the unlock sound plays once, and the lock visual is hidden on
                        // every cube in it that has isLocked set, reading each cell up to
                        // noOfCubeRows.
                        if (LevelData.rowLockingOn) {
                            if (rowLocked[j]) {
                                rowLocked[j] = false;
                                AudioManager.PlayColumnUnlock();
                                for (int k = 0; k < LevelData.noOfCubeRows; k++) {
                                    if (cubes[j, k].GetComponent<Cube>().isLocked)
                                        cubes[j, k].GetComponent<Cube>().setActiveLocked(false);
                                }
                            }
                        }
                        // The reset runs before the cell is nulled, since nullifyCube needs the
                        // object.
                        nullifyCube(cubes[j, i]);
                        // Only this null marks the cell as empty in the grid; nullifyCube alone
                        // leaves the reference in place.
                        cubes[j, i] = null;

                        // BED
                        RowsForBEDCounter++;
                        // Reset BEDCounter
                        if (RowsForBEDCounter > 2)
                            RowsForBEDCounter = 0;
                        // Slots 0 to 2 of RowsForBED are used as a ring of the partitions that
                        // last lost a cube, and the counter is raised before the write, so it
                        // steps 1, 2, 0, 1 and so on. Example starting from 0: removals in
                        // partitions 4, 4 and 7 fill slots 1, 2 and 0.
                        RowsForBED[RowsForBEDCounter] = j;

                        // BED1
                        if (j == bed1I) {
                            // A removal in a BED column raises its trigger flag; this method only
                            // sets these flags to true, and several can be raised in one sweep.
                            triggerBed1 = true;
                        }
                        // BED2
                        if (j == bed2I) {
                            triggerBed2 = true;
                        }
                        // BED3
                        if (j == bed3I) {
                            triggerBed3 = true;
                        }
                    }
                }
            }
        }
        // After all removals, a user match that was shot for BED adds one BED element and clears
        // the shot flag. userMadeMatch is cleared either way, so at most one element is added per
        // sweep.
        if (userMadeMatch) {
            if (InputManager.hasShootedForBED) {
                addBEDElement();
                InputManager.hasShootedForBED = false;
            }
            userMadeMatch = false;
        }
    }
}
