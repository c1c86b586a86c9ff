using UnityEngine;
using System.Collections.Generic;
public partial class GameManager : MonoBehaviour {
    /// <summary>
    /// Resets every hint on the board: for each partition and cube row it clears the cube's isHint
    /// flag and the flag on the matching background cell. The background cell comes from wheelBase
    /// in Vertical mode and from flatBGCubes in every other mode. It then stops the column hints,
    /// sets the tutorial stop flag and re-enables greenParHolder.
    /// </summary>
    void removeHints() {
        for (int i = 0; i < LevelData.noOfPartitions; i++) {
            for (int j = 0; j < LevelData.noOfCubeRows; j++) {
                cubes[i, j].GetComponent<Cube>().isHint = false;
                if (LevelData.gameMode == GameMode.Vertical) {
                    wheelBase[i, j].GetComponent<wheelBaseScript>().isHint = false;
                    // The background animation is stopped only for visible cells, and not while
                    // alreadyDestroying is set. The three invisible types are skipped, so their
                    // cells never get stopAnimation(0).
                    if (!alreadyDestroying && cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Invisible &&
                        cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker
                        && cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator) {
                        wheelBase[i, j].GetComponent<wheelBaseScript>().stopAnimation(0);
                    }
                } else {
                    flatBGCubes[i, j].GetComponent<wheelBaseScript>().isHint = false;
                    if (!alreadyDestroying && cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Invisible
                        && cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker
                        && cubes[i, j].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator) {
                        flatBGCubes[i, j].GetComponent<wheelBaseScript>().stopAnimation(0);
                    }
                }

            }
        }
        // These run once, after the whole grid has been cleared, not once per cell.
        stopColumnHints();
        InputManager.stopTutAnim = true;
        greenParHolder.gameObject.SetActive(true);
    }
    /// <summary>
    /// Finds the first board cell that belongs to two recorded groups and drops the "Count" entry
    /// of the smaller one. Only groups whose count is above 2 take part. It returns after the first
    /// overlap it resolves, so several overlaps need several calls.
    /// </summary>
    void removeDuplicateMatches() {
        // Holds, per cell, how many qualifying groups have listed it so far. C# zero-fills new
        // arrays, so the loop below only restates that start value.
        int[,] matchedThis = new int[LevelData.noOfPartitions, LevelData.noOfRows];
        for (int i = 0; i < LevelData.noOfPartitions; i++) {
            for (int j = 0; j < LevelData.noOfCubeRows; j++) {
                matchedThis[i, j] = 0;
            }
        }
        for (int i = 0; i < (int)matches["matches"].x; i++) {
            // A group of 2 or fewer cells is not a match. checkMatch writes a zero count for such
            // groups, and they are ignored here.
            if ((int)matches["match" + i + "Count"].x > 2) {
                for (int j = 0; j < (int)matches["match" + i + "Count"].x; j++) {
                    int tempi = (int)matches["match" + i + string.Empty + j].x;
                    int tempj = (int)matches["match" + i + string.Empty + j].y;
                    matchedThis[tempi, tempj] = matchedThis[tempi, tempj] + 1;
                    // A second sighting of the cell means an earlier group also contains it. Only
                    // groups with a lower index are searched, because groups at or after i have
                    // not been counted yet.
                    if (matchedThis[tempi, tempj] > 1) {
                        for (int k = 0; k < i; k++) {
                            if ((int)matches["match" + k + "Count"].x > 2) {
                                for (int l = 0; l < (int)matches["match" + k + "Count"].x; l++) {
                                    int tempk = (int)matches["match" + k + string.Empty + l].x;
                                    int templ = (int)matches["match" + k + string.Empty + l].y;
                                    if (tempi == tempk && tempj == templ) {
                                        // The larger group keeps its count, and a tie removes the
                                        // earlier group k. Example: match0 has 4 cells and match1
                                        // has 3, both holding (2,3); when i is 1 the counter for
                                        // (2,3) reaches 2, k=0 is found, 4 > 3, and match1's count
                                        // entry is removed.
                                        if ((int)matches["match" + k + "Count"].x > (int)matches["match" + i + "Count"].x) {
                                            matches.Remove("match" + i + "Count");
                                        } else {
                                            matches.Remove("match" + k + "Count");
                                        }
                                        // The loops stop right after one removal, so the changed
                                        // dictionary is not read again in this call.
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Flood-fills a same-colour group outward from cube (i,j) and records the cells in matches
    /// under the current matchIndex. check names the direction of arrival: 0 is the first call and
    /// tests right, down and up; 2 (arrived from the left) tests all three; 1 (arrived from above)
    /// skips up; 4 (arrived from below) skips down. Left is never tested. Because the right
    /// neighbour wraps around the partitions, cells left of the start are still reached by circling
    /// the ring.
    /// </summary>
    void checkMatch(int i, int j, int check, int addVal) {
        // checkAll counts the steps the search expects, and checkVal counts the steps it has done.
        // Each recursive call below adds 3 to checkAll. Each call that passes the type filter adds
        // exactly 3 to checkVal, one for each of right, down and up, whichever branch runs.
        checkAll += addVal;
        int cubeColor = checkCubeType(cubes[i, j].GetComponent<Cube>().cubeType);
        // These types never join or start a group. The early return comes before any checkVal
        // increment.
        if (cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker
            || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator
            || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Concrete
            || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.BED1
            || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.BED2
            || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.BED3) {
            return;
        }
        // Right neighbour with wraparound. Example: with 6 partitions, the right of partition 5 is
        // partition 0.
        int tempI = i; //check right
        int tempJ = j;
        if (i == LevelData.noOfPartitions - 1) {
            tempI = 0;
        } else {
            tempI = i + 1;
        }
        // Right is tested for check 0, 1, 2 and 4. Only check 3, which nothing in this method
        // passes, skips it.
        if (check == 0 || check == 1 || check == 2 || check == 4) {
            if (cubes[i, j] != null && cubes[i, j].activeSelf && cubes[tempI, tempJ] != null
                && cubes[tempI, tempJ].activeSelf) {
                int nextColor = checkCubeType(cubes[tempI, tempJ].GetComponent<Cube>().cubeType);
                // A cataclysmic neighbour never joins a group, even when its colour value matches.
                if (nextColor == cubeColor && !cubes[tempI, tempJ].GetComponent<Cube>().cataclysmic) {
                    checkVal++;
                    // The start cell is added only on the first call. addToMatch ignores it if it
                    // is already present.
                    if (check == 0)
                        addToMatch(new Vector3(i, j, cubeColor));
                    // The search recurses only into cells that addToMatch reports as new. This
                    // stops the fill from looping forever around the ring or back and forth
                    // between two cells.
                    if (addToMatch(new Vector3(tempI, tempJ, nextColor)))
                        checkMatch(tempI, tempJ, 2, 3);
                } else {
                    checkVal++;
                }
            } else {
                checkVal++;
            }
        } else {
            checkVal++;
        }

        // Row 0 has no cell below it, so the down step is counted as done straight away.
        if (j == 0) { // check down
            checkVal++;
        } else {
            tempI = i;
            tempJ = j - 1;
            // Check 4 means this cell was reached by moving up, so going down would only return to
            // the cell just left.
            if (check == 0 || check == 1 || check == 2 || check == 3) {
                if (cubes[i, j] != null && cubes[i, j].activeSelf && cubes[tempI, tempJ] != null
                    && cubes[tempI, tempJ].activeSelf) {
                    int nextColor = checkCubeType(cubes[tempI, tempJ].GetComponent<Cube>().cubeType);
                    if (nextColor == cubeColor && !cubes[tempI, tempJ].GetComponent<Cube>().cataclysmic) {
                        checkVal++;
                        if (check == 0)
                            addToMatch(new Vector3(i, j, cubeColor));
                        if (addToMatch(new Vector3(tempI, tempJ, nextColor)))
                            checkMatch(tempI, tempJ, 1, 3);
                    } else {
                        checkVal++;
                    }
                } else {
                    checkVal++;
                }
            } else {
                checkVal++;
            }

        }

        // In the top cube row the up step is counted as done without testing.
        if (j == LevelData.noOfCubeRows - 1) {
            checkVal++;
        } else { // check up
            tempI = i;
            tempJ = j + 1;
            // Check 1 means the cell was reached by moving down, so up is skipped for the same
            // reason.
            if (check == 0 || check == 4 || check == 2 || check == 3) {
                if (cubes[i, j] != null && cubes[i, j].activeSelf && cubes[tempI, tempJ] != null
                    && cubes[tempI, tempJ].activeSelf) {
                    int nextColor = checkCubeType(cubes[tempI, tempJ].GetComponent<Cube>().cubeType);
                    if (nextColor == cubeColor && !cubes[tempI, tempJ].GetComponent<Cube>().cataclysmic) {
                        checkVal++;
                        if (check == 0)
                            addToMatch(new Vector3(i, j, cubeColor));
                        if (addToMatch(new Vector3(tempI, tempJ, nextColor)))
                            checkMatch(tempI, tempJ, 4, 3);
                    } else {
                        checkVal++;
                    }
                } else {
                    checkVal++;
                }
            } else {
                checkVal++;
            }

        }
        // The counts meet and the group is closed. Example: if the first call passes addVal 3 on a
        // cube with no same-coloured neighbour, checkAll is 3 and the three directions bring
        // checkVal to 3. The group then closes with matchSize 0.
        if (checkVal == checkAll) {
            checkVal = 0;
            checkAll = 0;
            // A group of three or more keeps its entries and advances matchIndex. A smaller group
            // gets a zero count and leaves matchIndex unchanged, so the next group's cell entries
            // overwrite its leftover ones. Both branches undo the provisional total that
            // addToMatch wrote.
            if (matchSize > 2) {
                matches["matches"] = new Vector2(matchIndex + 1, 0);
                matches["match" + matchIndex + "Count"] = new Vector2(matchSize, 0);
                matchIndex++;
            } else {
                matches["matches"] = new Vector2(matchIndex, 0);
                matches["match" + matchIndex + "Count"] = new Vector2(0, 0);
            }
            matchSize = 0;
        }
    }
    /// <summary>
    /// Sets toBeDestroyed on any active cataclysmic cube directly left, right, below or above
    /// (i,j). Left and right wrap around the partitions; below and above stop at the row bounds.
    /// </summary>
    void checkCatacyslmicMatch(int i, int j) {
        int tempi = i;
        int tempj = j;
        // Left neighbour with wraparound. Example: with 6 partitions, the left of partition 0 is
        // partition 5.
        if (i == 0) {
            tempi = LevelData.noOfPartitions - 1;
        } else {
            tempi = i - 1;
        }
        if (cubes[tempi, tempj] != null && cubes[tempi, tempj].activeSelf && cubes[tempi, tempj].GetComponent<Cube>().cataclysmic) {
            cubes[tempi, tempj].GetComponent<Cube>().toBeDestroyed = true;
        }
        if (i == LevelData.noOfPartitions - 1) {
            tempi = 0;
        } else {
            tempi = i + 1;
        }
        if (cubes[tempi, tempj] != null && cubes[tempi, tempj].activeSelf && cubes[tempi, tempj].GetComponent<Cube>().cataclysmic) {
            cubes[tempi, tempj].GetComponent<Cube>().toBeDestroyed = true;
        }
        if (j == 0) { // check down
        } else {
            tempi = i;
            tempj = j - 1;
            if (cubes[tempi, tempj] != null && cubes[tempi, tempj].activeSelf && cubes[tempi, tempj].GetComponent<Cube>().cataclysmic) {
                cubes[tempi, tempj].GetComponent<Cube>().toBeDestroyed = true;
            }
        }

        // The upper bound here uses noOfRows, while checkMatch uses noOfCubeRows.
        if (j == LevelData.noOfRows - 1) {
        } else { // check up
            tempi = i;
            tempj = j + 1;
            if (cubes[tempi, tempj] != null && cubes[tempi, tempj].activeSelf && cubes[tempi, tempj].GetComponent<Cube>().cataclysmic) {
                cubes[tempi, tempj].GetComponent<Cube>().toBeDestroyed = true;
            }
        }
    }
    /// <summary>
    /// Appends a cell to the current group unless an equal vector is already stored. Each stored
    /// vector holds partition, row and colour, so the colour takes part in the comparison.
    /// </summary>
    bool addToMatch(Vector3 newVect) {
        bool isNew = true;
        if (matchSize > 0) {
            for (int i = 0; i < matchSize; i++) {
                // Linear scan of entries 0 to matchSize-1 of the current group. The cost grows
                // with the group size.
                if (matches["match" + matchIndex + string.Empty + i] == newVect) {
                    isNew = false;
                }
            }
        }

        if (isNew) {

            // Provisional values: the total counts the open group and the count includes the new
            // cell. checkMatch overwrites both when the group closes.
            matches["matches"] = new Vector3((matchIndex + 1), 0, 0);
            matches["match" + matchIndex + "Count"] = new Vector3((matchSize + 1), 0, 0);
            matches["match" + matchIndex + string.Empty + matchSize] = newVect;
            matchSize++;
        }
        // checkMatch uses this result to decide whether to recurse into the cell.
        return isNew;
    }

    /// <summary>
    /// Chips each concrete block next to the matched cell (x,y). A block already hit this turn is
    /// skipped, so a block beside several matched cells loses only one level per turn.
    /// </summary>
    void checkForConcrete(int x, int y) {
        // A concrete cell never damages its neighbours through this path.
        if (cubes[x, y].GetComponent<Cube>().cubeType == Cube.Type.Concrete) return;
        int concreteCount = 0;
        for (int r = 0; r < LevelData.noOfPartitions; r++) {
            for (int c = 0; c < LevelData.noOfCubeRows; c++) {
                if (cubes[r, c] != null && cubes[r, c].GetComponent<Cube>().cubeType == Cube.Type.Concrete) {
                    concreteCount++;
                }
            }
        }
        // When the board holds no concrete, the neighbour checks and effects are skipped entirely.
        if (concreteCount <= 0) return;
        List<int> rArr = new List<int>();
        List<int> cArr = new List<int>();
        // Neighbour order: up (unless in the top cube row), left, right, then down (unless in row
        // 0). Left and right always exist because the columns wrap.
        if (y < LevelData.noOfCubeRows - 1) {
            rArr.Add(x);
            cArr.Add(y + 1);
        }
        // Example: with 8 partitions, x=0 gives left 7 and right 1. With a single partition, left
        // and right are the same cell, and the poppedThisTurn flag keeps it from being hit twice.
        rArr.Add(x == 0 ? LevelData.noOfPartitions - 1 : x - 1);
        cArr.Add(y);
        rArr.Add(x == LevelData.noOfPartitions - 1 ? 0 : x + 1);
        cArr.Add(y);
        if (y > 0) {
            rArr.Add(x);
            cArr.Add(y - 1);
        }
        for (int i = 0; i < rArr.Count; i++) {
            // poppedThisTurn is set before any effect plays. Any later call in the same turn then
            // sees the flag and skips the block.
            if (cubes[rArr[i], cArr[i]] != null && cubes[rArr[i], cArr[i]].GetComponent<Cube>().cubeType == Cube.Type.Concrete && !cubes[rArr[i], cArr[i]].GetComponent<Concrete>().poppedThisTurn) {
                cubes[rArr[i], cArr[i]].GetComponent<Concrete>().poppedThisTurn = true;
                EffectManager.PlayConcreteHit(cubes[rArr[i], cArr[i]].transform.position);
                EffectManager.PlayScoreEffect(cubes[rArr[i], cArr[i]].transform.position, checkCubeType(Cube.Type.Color7), "1000");
                // A block at level 1 or lower is removed: both grids are deactivated, the cube is
                // marked toBeDestroyed and both Concrete components drop to 0. A higher block
                // loses one level on both components so they stay equal.
                if (cubes[rArr[i], cArr[i]].GetComponent<Concrete>().concreteLevel <= 1) {
                    cubes[rArr[i], cArr[i]].SetActive(false);
                    concrete[rArr[i], cArr[i]].SetActive(false);
                    cubes[rArr[i], cArr[i]].GetComponent<Cube>().toBeDestroyed = true;
                    cubes[rArr[i], cArr[i]].GetComponent<Concrete>().concreteLevel = 0;
                    concrete[rArr[i], cArr[i]].GetComponent<Concrete>().concreteLevel = 0;
                } else {
                    cubes[rArr[i], cArr[i]].GetComponent<Concrete>().concreteLevel--;
                    concrete[rArr[i], cArr[i]].GetComponent<Concrete>().concreteLevel--;
                }
            }
        }
        rArr.Clear();
        cArr.Clear();
    }
    /// <summary>
    /// Explodes the bomb at (x,y) and then hits its up-to-eight neighbours in a 3x3 square. Columns
    /// wrap around the partitions and rows stop at the board edges. With nestedBurstsAllowed set,
    /// row and bomb specials in the blast set off their own bursts, so one call can chain through
    /// several.
    /// </summary>
    public void destroyBomb(int x, int y) {
        blasting = true;
        // The type is read before the cube is changed, so every effect below uses the bomb's own
        // colour.
        Cube.Type bombType = cubes[x, y].GetComponent<Cube>().cubeType;
        // Invisible and BED cells get no damage and no explosion effects. Their neighbours are
        // still processed.
        if (cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker
            && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator
            && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.BED1
            && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.BED2 && cubes[x, y].GetComponent<Cube>().cubeType != Cube.Type.BED3) {
            // A caged bomb only loses a cage level and stays in place, with toBeDestroyed kept
            // false.
            if (cubes[x, y].GetComponent<Cube>().isCaged) {
                EffectManager.PlayCageHit(cubes[x, y].transform.position);
                EffectManager.PlayScoreEffect( cubes[x, y].transform.position, checkCubeType(Cube.Type.Color7), "1000");
                // The level is compared before it is decremented, so a cage at level 1 is removed
                // by this hit and ends at 0.
                if (cubes[x, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1) {
                    cubes[x, y].GetComponent<Cube>().setActiveCaged(false);
                }
                cubes[x, y].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
                cubes[x, y].GetComponent<Cube>().toBeDestroyed = false;
            } else if (cubes[x, y].GetComponent<Cube>().cubeType == Cube.Type.Concrete) {
                EffectManager.PlayScoreEffect( cubes[x, y].transform.position, checkCubeType(cubes[x, y].GetComponent<Cube>().cubeType), 1000 + "");
                EffectManager.PlayConcreteHit(cubes[x, y].transform.position);
                if (cubes[x, y].GetComponent<Concrete>().concreteLevel <= 1) {
                    cubes[x, y].SetActive(false);
                    concrete[x, y].SetActive(false);
                    cubes[x, y].GetComponent<Cube>().toBeDestroyed = true;
                    cubes[x, y].GetComponent<Concrete>().concreteLevel = 0;
                    concrete[x, y].GetComponent<Concrete>().concreteLevel = 0;
                } else {
                    cubes[x, y].GetComponent<Concrete>().concreteLevel--;
                    concrete[x, y].GetComponent<Concrete>().concreteLevel--;
                }
            } else {
                // An ordinary bomb is marked before its neighbours are processed. A neighbouring
                // bomb's blast then sees the flag and does not detonate this one again.
                cubes[x, y].SetActive(false);
                cubes[x, y].GetComponent<Cube>().toBeDestroyed = true;
            }
            EffectManager.wheelShake(2);
            AudioManager.PlayBombExplosion();
            EffectManager.PlayBombExplosion(x, y, checkCubeType(bombType));
            EffectManager.PlayScoreEffect( cubes[x, y].transform.position,
                                 checkCubeType(bombType), 1000 + "");
        }
        // Slot layout of the blast square: slots 0 to 2 are the row above (left, centre, right),
        // slots 3 and 4 are left and right in the same row, and slots 5 to 7 are the row below.
        int[] checkPosi = new int[8];
        int[] checkPosj = new int[8];

        checkPosi[0] = x - 1;
        checkPosi[1] = x;
        checkPosi[2] = x + 1;
        checkPosi[3] = x - 1;
        checkPosi[4] = x + 1;
        checkPosi[5] = x - 1;
        checkPosi[6] = x;
        checkPosi[7] = x + 1;
        // Wraparound for the columns. Example: with 6 partitions, x=0 and y=3 give columns 5, 0, 1
        // and rows 4, 3, 2.
        if (x == 0) {
            checkPosi[0] = LevelData.noOfPartitions - 1;
            checkPosi[3] = LevelData.noOfPartitions - 1;
            checkPosi[5] = LevelData.noOfPartitions - 1;
        } else if (x == LevelData.noOfPartitions - 1) {
            checkPosi[2] = 0;
            checkPosi[4] = 0;
            checkPosi[7] = 0;
        }
        checkPosj[0] = y + 1;
        checkPosj[1] = y + 1;
        checkPosj[2] = y + 1;
        checkPosj[3] = y;
        checkPosj[4] = y;
        checkPosj[5] = y - 1;
        checkPosj[6] = y - 1;
        checkPosj[7] = y - 1;

        // The window shrinks to slots 0 to 4 in row 0 and to slots 3 to 7 in the top cube row. On
        // a board with a single cube row both limits apply, leaving slots 3 and 4.
        int startI = 0; // to set the for loop exclude the bound conditions
        int endI = 8;

        if (y == 0) { // if at the bottom edge
            endI = 5;// exclude the lowest 3

        }
        if (y == LevelData.noOfCubeRows - 1) { // if at the top most row
            startI = 3; // exclude the top 3 cols
        }

        for (int i = startI; i < endI; i++) {
            if (cubes[checkPosi[i], checkPosj[i]] != null &&
                cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType != Cube.Type.Invisible
                && cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType !=
                Cube.Type.Invisible_Blocker && cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType !=
                Cube.Type.Invisible_Seperator
                && cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType != Cube.Type.BED1 &&
                cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType != Cube.Type.BED2
                && cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType != Cube.Type.BED3) {
                // Caged neighbours lose one cage level and survive this blast, as the bomb itself
                // does.
                if (cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().isCaged) {
                    if (cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel <= 1) {
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().setActiveCaged(false);
                    }
                    EffectManager.PlayCageHit(cubes[checkPosi[i], checkPosj[i]].transform.position);
                    EffectManager.PlayScoreEffect( cubes[checkPosi[i], checkPosj[i]].transform.position, checkCubeType(Cube.Type.Color7), "1000");
                    cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel--;
                    cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().toBeDestroyed = false;
                } else if (cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Concrete) {
                    EffectManager.PlayScoreEffect( cubes[checkPosi[i], checkPosj[i]].transform.position, checkCubeType(cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType), 1000 + "");
                    EffectManager.PlayConcreteHit(cubes[checkPosi[i], checkPosj[i]].transform.position);
                    if (cubes[checkPosi[i], checkPosj[i]].GetComponent<Concrete>().concreteLevel <= 1) {
                        cubes[checkPosi[i], checkPosj[i]].SetActive(false);
                        concrete[checkPosi[i], checkPosj[i]].SetActive(false);
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().toBeDestroyed = true;
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Concrete>().concreteLevel = 0;
                        concrete[checkPosi[i], checkPosj[i]].GetComponent<Concrete>().concreteLevel = 0;
                    } else {
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Concrete>().concreteLevel--;
                        concrete[checkPosi[i], checkPosj[i]].GetComponent<Concrete>().concreteLevel--;
                    }
                } else {
                    bool done = false;
                    // A horizontal special in the blast sets off its row and sets
                    // blastingInViewZone to false.
                    if (cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color1_H ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color2_H ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color3_H ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color4_H ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color5_H ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color6_H ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color7_H ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color8_H) {
                        blastingInViewZone = false;
                        // toBeDestroyed guards against setting off the same special twice. When
                        // nested bursts are off, the special is left in place.
                        if (!cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().toBeDestroyed) {
                            if (nestedBurstsAllowed) destroyRow(checkPosi[i], checkPosj[i]);
                            else cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().toBeDestroyed = false;
                        }
                        done = true;
                    }
                    // A bomb in the blast explodes recursively. Recursion ends because each
                    // ordinary bomb marks itself before it scans its neighbours.
                    if (cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color1_B ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color2_B ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color3_B ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color4_B ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color5_B ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color6_B ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color7_B ||
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().cubeType == Cube.Type.Color8_B) {
                        if (!cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().toBeDestroyed) {
                            if (nestedBurstsAllowed) destroyBomb(checkPosi[i], checkPosj[i]);
                            else cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().toBeDestroyed = false;
                        }
                        done = true;
                    }
                    // Neighbours that are not specials are simply deactivated and marked for
                    // removal.
                    if (!done) {
                        cubes[checkPosi[i], checkPosj[i]].SetActive(false);
                        cubes[checkPosi[i], checkPosj[i]].GetComponent<Cube>().toBeDestroyed = true;
                    }
                }
                // Every neighbour that passed the type filter gets an explosion effect in the
                // bomb's colour, whether it was caged, concrete, special or plain.
                EffectManager.PlayMatchExplosion(checkPosi[i],checkPosj[i], checkCubeType(bombType));
            }
        }
    }

}
