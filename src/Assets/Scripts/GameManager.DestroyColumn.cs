/*
 * Clears a stripe of cells along one column of the cubes grid, working outward from a detonated
 * cube one distance step at a time, and then hands the grid to the removal and shifting routines.
 * destroyColumn raises the shared blasting and row flags, hides the origin cube and plays its
 * effects. It then schedules zero-length LeanTween steps 0.085 s apart, whose completion callbacks
 * share a counter i and a yIndex variable captured from the method. Each step hits the cells i
 * places below and above y, wrapping the second index around noOfCubeRows, and applies the caged,
 * concrete, bomb and plain cube rules to each cell. A separate delayed call later runs
 * destroyCubes and then doTheShifting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Detonates a column stripe at grid cell (x, y). x stays fixed and every hit cell differs from
    /// the origin only in its second index. The method returns at once, and the visible clearing
    /// happens in callbacks scheduled here.
    /// </summary>
    public void destroyColumn(int x, int y)
    {
        // All four flags are raised before any effect or callback is scheduled, so they are
        // already set for the whole time the scheduled steps run.
        blasting = true;
        zoomCamera(false);
        destroyingRow = true;
        rowDestroyed = true;
        // The origin cube is flagged and hidden immediately, rather than in the first scheduled
        // step.
        cubes[x, y].GetComponent<Cube>().toBeDestroyed = true;
        cubes[x, y].SetActive(false);
        // Read once, after the origin is hidden, and captured by every step. Every explosion
        // effect in the stripe uses this type, even when a later step changes the origin cell.
        Cube.Type exploderCubeType = cubes[x, y].GetComponent<Cube>().cubeType;
        AudioManager.PlayStripeExplosion();
        EffectManager.wheelShake(2);
        EffectManager.PlayStripeExplosion(x, y, checkCubeType(exploderCubeType));
        // The label is an integer turned into text by concatenation with string.Empty, and it
        // grows with level size. With 8 partitions and 6 cube rows it reads 100 * (8 + 6) + 100 =
        // 1500.
        EffectManager.PlayScoreEffect(cubes[x, y].transform.position, checkCubeType(exploderCubeType), 100 * (LevelData.noOfPartitions + LevelData.noOfCubeRows) + 100 + string.Empty);
        // Called synchronously, before any step is scheduled and while only the origin cube has
        // been hidden.
        checkCatacyslmicMatch(x, y);
        // yIndex and i are declared outside the loop, so every callback closure shares the same
        // two variables. i is the current distance from y. It is advanced at the end of each
        // callback, not by the loop.
        int yIndex = 0;
        int i = 1;
        // Schedules noOfRows / 2 + 1 steps. With noOfRows 7 the loop runs j = 0..3, giving four
        // callbacks that see i = 1, 2, 3, 4. With noOfRows 8 it runs j = 0..4, and the callbacks
        // see i = 1..5.
        for (int j = 0; j <= LevelData.noOfRows / 2; j++)
        {
            // A zero-duration tween delayed by 0.085 s times j serves only as a timer, and its 1
            // to 9 value is never read. The delays grow with j, so the callbacks complete in loop
            // order, and that keeps the shared i equal to the intended distance.
            LeanTween.value(cubes[x, y], 1, 9, 0).setDelay(0.085f * j).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                // Distances below half the row count hit both neighbours, below and above. The
                // exact half distance is handled by the branch further down. Any larger i matches
                // neither branch and only increments.
                if (i < LevelData.noOfRows / 2)
                {
                    // The origin cell is examined again on each of these steps. Null cells and the
                    // Invisible, Invisible_Blocker, Invisible_Seperator, BED1, BED2 and BED3 types
                    // are skipped, and no effect is played for them.
                    if (cubes[x, y] != null && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.BED1 && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.BED2 && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.BED3)
                    {
                        // A caged cube absorbs the hit. The cage loses one level, and the cube is
                        // explicitly kept by clearing toBeDestroyed.
                        if (cubes[x, y].GetComponent<Cube>().isCaged)
                        {
                            // The cage object is switched off on the hit that uses up its last
                            // level, that is, when the level is 1 or lower before the decrement
                            // below.
                            if (cubes[x, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                            {
                                cubes[x, y].GetComponent<Cube>().setActiveCaged(false);
                            }
                            EffectManager.PlayCageHit(cubes[x, y].transform.position);
                            // Caged hits score a fixed 1000 and take their effect type from
                            // Color7, not from the cube's own type.
                            EffectManager.PlayScoreEffect(cubes[x, y].transform.position, checkCubeType(Cube.Type.Color7), 1000 + string.Empty);
                            // The decrement comes after the check above, so that check sees the
                            // level from before this hit.
                            cubes[x, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
                            cubes[x, y].GetComponent<Cube>().toBeDestroyed = false;
                        }
                        else if (cubes[x, y].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
                        {
                            // Concrete scores 1000 on every hit, whether or not the block breaks.
                            EffectManager.PlayScoreEffect(cubes[x, y].transform.position, checkCubeType(cubes[x, y].GetComponent<Cube>().cubeType), 1000 + string.Empty);
                            EffectManager.PlayConcreteHit(cubes[x, y].transform.position);
                            // Concrete breaks on the hit that finds its level at 1 or less. A
                            // level-3 block therefore survives two hits and breaks on the third.
                            if (cubes[x, y].GetComponent<Concrete>().concreteLevel <= 1)
                            {
                                cubes[x, y].SetActive(false);
                                // The cube and the matching entry of the concrete array each carry
                                // a Concrete component. Both objects are hidden and both levels
                                // are zeroed, so the two stay in agreement.
                                concrete[x, y].SetActive(false);
                                cubes[x, y].GetComponent<Cube>().toBeDestroyed = true;
                                cubes[x, y].GetComponent<Concrete>().concreteLevel = 0;
                                concrete[x, y].GetComponent<Concrete>().concreteLevel = 0;
                            }
                            else
                            {
                                // Both Concrete components are decremented together so that their
                                // levels keep matching.
                                cubes[x, y].GetComponent<Concrete>().concreteLevel--;
                                concrete[x, y].GetComponent<Concrete>().concreteLevel--;
                            }
                        }

                        else
                        {
                            // Any other cube is hidden and flagged for removal. The origin cell
                            // has no separate bomb rule.
                            cubes[x, y].SetActive(false);
                            cubes[x, y].GetComponent<Cube>().toBeDestroyed = true;
                        }
                    }
                    // This is the cell below the origin at distance i, wrapped so that the column
                    // acts as a ring of noOfCubeRows cells. With y = 1, i = 3 and 10 cube rows, -2
                    // becomes 8.
                    yIndex = y - i;
                    if (yIndex < 0)
                    {
                        yIndex = LevelData.noOfCubeRows + yIndex;
                    }
                    // The same skip rule as for the origin applies: null cells and the invisible
                    // and BED types take no hit and play no explosion.
                    if (cubes[x, yIndex] != null && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED1 && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED2 && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED3)
                    {


                        // Caged and concrete cubes follow the same rules as at the origin. This
                        // cell also has a bomb rule.
                        if (cubes[x, yIndex].GetComponent<Cube>().isCaged)
                        {
                            if (cubes[x, yIndex].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                            {
                                cubes[x, yIndex].GetComponent<Cube>().setActiveCaged(false);
                            }
                            EffectManager.PlayCageHit(cubes[x, yIndex].transform.position);
                            EffectManager.PlayScoreEffect(cubes[x, yIndex].transform.position, checkCubeType(Cube.Type.Color7), 1000 + string.Empty);
                            cubes[x, yIndex].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel -= 1;
                            cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = false;
                        }
                        else if (cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
                        {
                            EffectManager.PlayScoreEffect(cubes[x, yIndex].transform.position, checkCubeType(cubes[x, yIndex].GetComponent<Cube>().cubeType), 1000 + string.Empty);
                            EffectManager.PlayConcreteHit(cubes[x, yIndex].transform.position);
                            if (cubes[x, yIndex].GetComponent<Concrete>().concreteLevel <= 1)
                            {
                                cubes[x, yIndex].SetActive(false);
                                concrete[x, yIndex].SetActive(false);
                                cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = true;
                                cubes[x, yIndex].GetComponent<Concrete>().concreteLevel = 0;
                                concrete[x, yIndex].GetComponent<Concrete>().concreteLevel = 0;
                            }
                            else
                            {
                                cubes[x, yIndex].GetComponent<Concrete>().concreteLevel -= 1;
                                concrete[x, yIndex].GetComponent<Concrete>().concreteLevel -= 1;
                            }
                        }
                        else if (cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                        {
                            // Bomb cubes, the eight Color*_B types, are never hidden here. A bomb
                            // that is not already flagged detonates through destroyBomb only when
                            // nestedBurstsAllowed is set. Otherwise it stays on the board with
                            // toBeDestroyed false.
                            if (!cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed)
                            {
                                if (nestedBurstsAllowed)
                                {
                                    // destroyBomb runs inside this tween callback, while the
                                    // column's remaining steps are still pending.
                                    destroyBomb(x, yIndex);
                                }
                                else
                                {
                                    cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = false;
                                }
                            }
                        }
                        else
                        {
                            // Plain cubes are hidden and flagged for removal.
                            cubes[x, yIndex].SetActive(false);
                            cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = true;
                        }
                        // The explosion effect plays for every cell that passed the skip test,
                        // including caged, concrete and bomb cells. It is coloured by the origin
                        // cube's type.
                        EffectManager.PlayMatchExplosion(x, yIndex, checkCubeType(exploderCubeType));
                    }
                    // This is the cell above the origin at distance i, wrapped back to the start.
                    // With y = 8, i = 3 and 10 cube rows, 11 becomes 1.
                    yIndex = y + i;
                    if (yIndex > LevelData.noOfCubeRows - 1)
                    {
                        yIndex -= LevelData.noOfCubeRows;
                    }
                    // This cell follows the same skip, cage, concrete, bomb and plain rules as the
                    // cell below.
                    if (cubes[x, yIndex] != null && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED1 && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED2 && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED3)
                    {
                        if (cubes[x, yIndex].GetComponent<Cube>().isCaged)
                        {
                            if (cubes[x, yIndex].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                            {
                                cubes[x, yIndex].GetComponent<Cube>().setActiveCaged(false);
                            }
                            EffectManager.PlayCageHit(cubes[x, yIndex].transform.position);
                            EffectManager.PlayScoreEffect(cubes[x, yIndex].transform.position, checkCubeType(Cube.Type.Color7), 1000 + string.Empty);
                            cubes[x, yIndex].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel -= 1;
                            cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = false;
                        }
                        else if (cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
                        {
                            EffectManager.PlayScoreEffect(cubes[x, yIndex].transform.position, checkCubeType(cubes[x, yIndex].GetComponent<Cube>().cubeType), 1000 + string.Empty);
                            EffectManager.PlayConcreteHit(cubes[x, yIndex].transform.position);
                            if (cubes[x, yIndex].GetComponent<Concrete>().concreteLevel <= 1)
                            {
                                cubes[x, yIndex].SetActive(false);
                                concrete[x, yIndex].SetActive(false);
                                cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = true;
                                cubes[x, yIndex].GetComponent<Concrete>().concreteLevel = 0;
                                concrete[x, yIndex].GetComponent<Concrete>().concreteLevel = 0;
                            }
                            else
                            {
                                cubes[x, yIndex].GetComponent<Concrete>().concreteLevel -= 1;
                                concrete[x, yIndex].GetComponent<Concrete>().concreteLevel -= 1;
                            }
                        }
                        else if (cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                        {
                            if (!cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed)
                            {
                                if (nestedBurstsAllowed)
                                {
                                    // As below the origin, a chained bomb is detonated from inside
                                    // this callback.
                                    destroyBomb(x, yIndex);
                                }
                                else
                                {
                                    cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = false;
                                }
                            }
                        }
                        else
                        {
                            cubes[x, yIndex].SetActive(false);
                            cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = true;
                        }
                        // An explosion plays here for every non-skipped cell above the origin.
                        EffectManager.PlayMatchExplosion(x, yIndex, checkCubeType(exploderCubeType));
                    }
                }
                else if (i == LevelData.noOfRows / 2)
                {
                    // At exactly half the row count, the cell above is always hit. With noOfRows 8
                    // this is i = 4, so the stripe reaches four cells above y but only three
                    // below.
                    yIndex = y + i;
                    if (yIndex > LevelData.noOfCubeRows - 1)
                    {
                        yIndex -= LevelData.noOfCubeRows;
                    }
                    if (cubes[x, yIndex] != null && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED1 && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED2 && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED3)
                    {


                        // Cage and concrete hits at this distance work the same way as on the
                        // earlier steps.
                        if (cubes[x, yIndex].GetComponent<Cube>().isCaged)
                        {
                            if (cubes[x, yIndex].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                            {
                                cubes[x, yIndex].GetComponent<Cube>().setActiveCaged(false);
                            }
                            EffectManager.PlayCageHit(cubes[x, yIndex].transform.position);
                            EffectManager.PlayScoreEffect(cubes[x, yIndex].transform.position, checkCubeType(Cube.Type.Color7), 1000 + string.Empty);
                            cubes[x, yIndex].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel -= 1;
                            cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = false;
                        }
                        else if (cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
                        {
                            EffectManager.PlayScoreEffect(cubes[x, yIndex].transform.position, checkCubeType(cubes[x, yIndex].GetComponent<Cube>().cubeType), 1000 + string.Empty);
                            EffectManager.PlayConcreteHit(cubes[x, yIndex].transform.position);
                            if (cubes[x, yIndex].GetComponent<Concrete>().concreteLevel <= 1)
                            {
                                cubes[x, yIndex].SetActive(false);
                                concrete[x, yIndex].SetActive(false);
                                cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = true;
                                cubes[x, yIndex].GetComponent<Concrete>().concreteLevel = 0;
                                concrete[x, yIndex].GetComponent<Concrete>().concreteLevel = 0;
                            }
                            else
                            {
                                cubes[x, yIndex].GetComponent<Concrete>().concreteLevel -= 1;
                                concrete[x, yIndex].GetComponent<Concrete>().concreteLevel -= 1;
                            }
                        }
                        else if (cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                        {
                            // A bomb here detonates only if it is not yet flagged and
                            // nestedBurstsAllowed is set. Otherwise it keeps toBeDestroyed false.
                            if (!cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed)
                            {
                                if (nestedBurstsAllowed)
                                {
                                    destroyBomb(x, yIndex);
                                }
                                else
                                {
                                    cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = false;
                                }
                            }
                        }
                        else
                        {
                            // On this step the explosion effect plays only for plain cubes. Caged,
                            // concrete and bomb cells take their hit without it.
                            cubes[x, yIndex].SetActive(false);
                            cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = true;
                            EffectManager.PlayMatchExplosion(x, yIndex, checkCubeType(exploderCubeType));
                        }
                    }
                    // For an odd row count, the half distance is also applied below y. With
                    // noOfRows 7, i = 3 hits both y - 3 and y + 3, so the stripe is symmetric.
                    if (LevelData.noOfRows % 2 != 0)
                    {
                        // The downward index wraps in the same way as on the earlier steps.
                        yIndex = y - i;
                        if (yIndex < 0)
                        {
                            yIndex = LevelData.noOfCubeRows + yIndex;
                        }
                        if (cubes[x, yIndex] != null && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED1 && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED2 && cubes[x, yIndex].GetComponent<Cube>().cubeType != Cube.Type.BED3)
                        {


                            // Caged and concrete cells below the origin at the half distance
                            // follow the same rules as above.
                            if (cubes[x, yIndex].GetComponent<Cube>().isCaged)
                            {
                                if (cubes[x, yIndex].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1)
                                {
                                    cubes[x, yIndex].GetComponent<Cube>().setActiveCaged(false);
                                }
                                EffectManager.PlayCageHit(cubes[x, yIndex].transform.position);
                                EffectManager.PlayScoreEffect(cubes[x, yIndex].transform.position, checkCubeType(Cube.Type.Color7), 1000 + string.Empty);
                                cubes[x, yIndex].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel -= 1;
                                cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = false;
                            }
                            else if (cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Concrete)
                            {
                                EffectManager.PlayScoreEffect(cubes[x, yIndex].transform.position, checkCubeType(cubes[x, yIndex].GetComponent<Cube>().cubeType), 1000 + string.Empty);
                                EffectManager.PlayConcreteHit(cubes[x, yIndex].transform.position);
                                if (cubes[x, yIndex].GetComponent<Concrete>().concreteLevel <= 1)
                                {
                                    cubes[x, yIndex].SetActive(false);
                                    concrete[x, yIndex].SetActive(false);
                                    cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = true;
                                    cubes[x, yIndex].GetComponent<Concrete>().concreteLevel = 0;
                                    concrete[x, yIndex].GetComponent<Concrete>().concreteLevel = 0;
                                }
                                else
                                {
                                    cubes[x, yIndex].GetComponent<Concrete>().concreteLevel -= 1;
                                    concrete[x, yIndex].GetComponent<Concrete>().concreteLevel -= 1;
                                }
                            }
                            else if (cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || cubes[x, yIndex].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                            {
                                // A bomb detonates only when it is not already flagged and
                                // nestedBurstsAllowed is set. Otherwise it is left untouched.
                                if (!cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed && nestedBurstsAllowed)
                                {
                                    if (nestedBurstsAllowed)
                                    {
                                        destroyBomb(x, yIndex);
                                    }
                                    else
                                    {
                                        cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = false;
                                    }
                                }
                            }
                            else
                            {
                                cubes[x, yIndex].SetActive(false);
                                cubes[x, yIndex].GetComponent<Cube>().toBeDestroyed = true;
                            }
                            // Unlike the upward cell at this distance, every non-skipped cell here
                            // plays the explosion.
                            EffectManager.PlayMatchExplosion(x, yIndex, checkCubeType(exploderCubeType));
                        }
                    }
                }
                // This runs after every branch, including steps past the half distance, so the
                // next callback sees the next distance.
                i += 1;
            });
        }
        // Removal and shifting use their own timer, computed as 0.08 s per row halved, rather than
        // from the 0.085 s step spacing. With noOfRows 8 this call fires after 0.32 s.
        LeanTween.delayedCall((0.08f * LevelData.noOfRows) / 2f, () =>
        {
            // destroyCubes is called first and doTheShifting second, inside the same delayed
            // callback.
            destroyCubes();
            doTheShifting();
        });
    }
}
