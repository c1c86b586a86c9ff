/*
 * Builds the starting cubes for a level's random cells and keeps those cubes from forming matches.
 * It also holds a help dialog animation, a repeating boss laugh and helpers that swap one cube for
 * another kind. fillRandomCubes walks LevelData.levelData cell by cell and calls
 * generateRandomColor for each cell coded 9, 18 or 27. generateRandomColor tries every level color
 * in that cell and uses isCreatingMatches over the whole cubes grid to keep only colors that start
 * no match. The cube is then placed under its column, and depending on gameMode the code adds
 * wheel bases or flat backgrounds, frozen overlays and cage levels. The cubes, frozen, wheelBase
 * and flatBGCubes grids are shared GameManager state indexed [partition, row].
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Runtime.InteropServices;

public partial class GameManager : MonoBehaviour {

  /// <summary>
  /// Mode 0 lays cells out as a wheel whose rows grow in size and distance; mode 1 lays them out as
  /// evenly spaced flat columns; other modes place nothing. levelDataIndex advances once per cell,
  /// so cell (i, j) reads row i * noOfRows + j: with 6 rows, partition 2 row 1 reads row 13. Column
  /// 0 of a levelData row is the cell code, column 1 the cage level and column 2 the freeze level.
  /// </summary>
  private void fillRandomCubes() {
    if (LevelData.gameMode == 0) {
    int levelDataIndex = 0;
    for (int i = 0; i < LevelData.noOfPartitions; i++) {
      for (int j = 0; j < LevelData.noOfRows; j++) {
        if (LevelData.levelData[levelDataIndex, 0] == 9
          || LevelData.levelData[levelDataIndex, 0] == 18
          || LevelData.levelData[levelDataIndex, 0] == 27) {
          // Row j grows by j steps of incrementScale and moves out by incrPosition steps plus
          // getIncrementPos(j). With defaultScale 1, incrementScale 0.1 and j 2 the scale is 1.2,
          // which localScale below doubles to 2.4.
          float scale = defaultScale + (j * incrementScale);
          float position = defaultPosition + (j * incrPosition) + getIncrementPos(j);

          generateRandomColor(i, j, levelDataIndex);
          cubes[i, j].GetComponent<Cube>().x = i;
          cubes[i, j].GetComponent<Cube>().y = j;
          // Rows at or past noOfCubeRows are spare rows that end up deactivated. They all take the
          // size and position of row noOfCubeRows + 1, so a 4-row wheel stages every spare cube as
          // row 5.
          if (j >= LevelData.noOfCubeRows) {
            position = defaultPosition + ((LevelData.noOfCubeRows + 1) * (incrPosition)) + getIncrementPos(LevelData.noOfCubeRows + 1);
            scale = defaultScale + ((LevelData.noOfCubeRows + 1) * (incrementScale));
          }
          // Cubes start 15 units above their slot and inactive; nothing in this method activates
          // them again.
          cubes[i, j].transform.localPosition = new Vector3(0, position + 15f, 0);
          cubes[i, j].transform.localRotation = Quaternion.identity;
          cubes[i, j].transform.localScale = new Vector3(scale * 2, scale * 2, scale * 2);
          cubes[i, j].SetActive(false);

          // A nonzero cage value turns the cage on and copies that value in as its level.
          if (LevelData.levelData[levelDataIndex, 1] != 0) {
            cubes[i, j].GetComponent<Cube>().setActiveCaged(true);
            cubes[i, j].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel = LevelData.levelData[levelDataIndex, 1];
          }

          //FROZEN CREATOR
          
          if (j < LevelData.noOfCubeRows && LevelData.targetMode == 1) {
            // Frozen overlays are built only for visible rows when targetMode is 1, from a prefab
            // chosen by layout and row: 8 partitions, 4 cube rows and row 2 load Frozen_8x4_2.
            frozenRef = (GameObject)Resources.Load("Prefabs/Frozen/Frozen_" + LevelData.noOfPartitions + "x" + LevelData.noOfCubeRows + "_" + j);
            frozen[i, j] = (GameObject)Instantiate(frozenRef, Vector3.zero, Quaternion.identity);

            frozen[i, j].GetComponent<Frozen>().x = i;
            frozen[i, j].GetComponent<Frozen>().y = j;
            frozen[i, j].GetComponent<Frozen>().freezeLevel = LevelData.levelData[levelDataIndex, 2];

            frozen[i, j].transform.parent = columns[i].transform;
            frozen[i, j].transform.localPosition = new Vector3(0, position + 15f, 1.0f);
            frozen[i, j].transform.localScale = new Vector3(1, 1, 1);

            if (frozen[i, j].GetComponent<Frozen>().freezeLevel > 0) {
              // currentFrozen counts only overlays whose freeze level is above zero; zero-level
              // overlays are still built but not counted.
              LevelData.currentFrozen++;
            }
          }
          
          if (j >= LevelData.noOfCubeRows) {
            cubes[i, j].SetActive(false);
          }

          if (cubes[i, j] != null) {
            cubes[i, j].transform.parent = columns[i].transform;
          }

          if (j < LevelData.noOfCubeRows) {
            // The wheel base path combines the layout with a one-based row after a leading zero: 8
            // partitions, 4 cube rows and j 0 give Prefabs/WheelPattern/8x4/8x4_01.
            wheelBase[i, j] = (GameObject)Instantiate(Resources.Load("Prefabs/WheelPattern/" + LevelData.noOfPartitions + "x" +
              LevelData.noOfCubeRows + "/" + LevelData.noOfPartitions + "x" +
              LevelData.noOfCubeRows + "_0" + (j + 1)), Vector3.zero, Quaternion.identity);
            wheelBase[i, j].transform.parent = columns[i].transform;
            float adjustPos = 0;
            // Bases are shifted down by 0.15 per row for 3 rows and by 0.1 per row for 4 or 5, so
            // row 2 of a 3-row wheel sits at -0.3. Other row counts get no shift.
            if (LevelData.noOfCubeRows == 3) {
              adjustPos = -0.15f * j;
            } else if (LevelData.noOfCubeRows == 4) {
              adjustPos = -0.1f * j;
            } else if (LevelData.noOfCubeRows == 5) {
              adjustPos = -0.1f * j;
            }
            wheelBase[i, j].transform.localPosition = new Vector3(0, adjustPos, 0);
            wheelBase[i, j].transform.localRotation = Quaternion.identity;
            // Bases start at zero scale, so they do not show until something scales them up.
            wheelBase[i, j].transform.localScale = Vector3.zero;
            // Cells of the three invisible types get their base deactivated.
            if (cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator) {
              wheelBase[i, j].gameObject.SetActive(false);
            } else {
              wheelBase[i, j].gameObject.SetActive(true);
            }
          }
        }
        levelDataIndex++;
      }
    }
    } else if (LevelData.gameMode == 1) {
        int levelDataIndex = 0;
        // Flat mode resets firstIndex to the first partition and lastIndex to the last.
        firstIndex = 0;
        lastIndex = LevelData.noOfPartitions - 1;
        for (int i = 0; i < LevelData.noOfPartitions; i++) {
            for (int j = 0; j < LevelData.noOfRows; j++) {
                if (LevelData.levelData[levelDataIndex, 0] == 9
                  || LevelData.levelData[levelDataIndex, 0] == 18
                  || LevelData.levelData[levelDataIndex, 0] == 27) {
                    float scale = defaultScale;
                    // Flat rows are evenly spaced by incrPositionY and keep defaultScale, with no
                    // spare-row case for size or position.
                    float position = defaultPositionY + (j * incrPositionY);

                    generateRandomColor(i, j, levelDataIndex);
                    cubes[i, j].GetComponent<Cube>().x = i;
                    cubes[i, j].GetComponent<Cube>().y = j;
                    scale = defaultScale;
                    position = defaultPositionY + (j * incrPositionY);
                    if (j < LevelData.noOfCubeRows) {
                        // Each visible row gets a background from flatBaseSprite, starting at zero
                        // scale and deactivated under invisible cube types.
                        flatBGCubes[i, j] = (GameObject)Instantiate(flatBaseSprite, Vector3.zero, Quaternion.identity);
                        flatBGCubes[i, j].transform.parent = columns[i].transform;
                        flatBGCubes[i, j].transform.localPosition = new Vector3(0, position, 0);
                        flatBGCubes[i, j].transform.localScale = new Vector3(0, 0, 0);
                        if (cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator) {
                            flatBGCubes[i, j].SetActive(false);
                        }
                    }

                    // Flat cubes start 20 units above their slot. Unlike mode 0, only spare rows
                    // are deactivated here.
                    cubes[i, j].transform.localPosition = new Vector3(0, position + 20, 0);
                    cubes[i, j].transform.localRotation = Quaternion.identity;
                    cubes[i, j].transform.localScale = new Vector3(scale, scale, scale);

                    if (LevelData.levelData[levelDataIndex, 1] != 0) {
                        cubes[i, j].GetComponent<Cube>().setActiveCaged(true);
                        cubes[i, j].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel = LevelData.levelData[levelDataIndex, 1];
                    }

                    if (j < LevelData.noOfCubeRows && LevelData.targetMode == 1) {
                        // Flat mode uses the single Frozen_Flat prefab for every row and
                        // deactivates the overlay over invisible cells.
                        frozenRef = (GameObject)Resources.Load("Prefabs/Frozen/Frozen_Flat");
                        frozen[i, j] = (GameObject)Instantiate(frozenRef, Vector3.zero, Quaternion.identity);

                        frozen[i, j].GetComponent<Frozen>().x = i;
                        frozen[i, j].GetComponent<Frozen>().y = j;
                        frozen[i, j].GetComponent<Frozen>().freezeLevel = LevelData.levelData[levelDataIndex, 2];

                        frozen[i, j].transform.parent = columns[i].transform;
                        frozen[i, j].transform.localPosition = new Vector3(0, position + 20, 1.0f);
                        frozen[i, j].transform.localScale = new Vector3(1, 1, 1);

                        if (frozen[i, j].GetComponent<Frozen>().freezeLevel > 0) {
                            LevelData.currentFrozen++;
                        }
                        if (cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator) {
                            frozen[i, j].SetActive(false);
                        }
                    }

                    if (j >= LevelData.noOfCubeRows) {
                        cubes[i, j].SetActive(false);
                    }

                    if (cubes[i, j] != null) {
                        cubes[i, j].transform.parent = columns[i].transform;
                    }
                }
                levelDataIndex++;
            }
        }
    }
  }

  /// <summary>
  /// Tries each of the first maxColors entries of levelColors in this cell and keeps those for
  /// which isCreatingMatches finds no match anywhere on the grid. The cube is then built from a
  /// random kept color: with colors 2, 5 and 7, where only 5 makes a match, the pick is 2 or 7.
  /// Returns the plain color index, without the stripe or bomb offset.
  /// </summary>
  private int generateRandomColor(int x, int y, int levelDataIndex) {
    int index = 0;

    List<int> colors = new List<int>();
    for (int zz = 0; zz < LevelData.maxColors; zz++) {
      index = LevelData.levelColors[zz];

      // Code 18 adds COLOR1_H_COLOR and code 27 adds COLOR1_B_COLOR to the color index, so each
      // trial cube is of the same kind as the final one.
      if (LevelData.levelData[levelDataIndex, 0] == 9) {
        cubes[x, y] = makeNewCube(index);
      } else if (LevelData.levelData[levelDataIndex, 0] == 18) {
        cubes[x, y] = makeNewCube(index + COLOR1_H_COLOR);
      } else if (LevelData.levelData[levelDataIndex, 0] == 27) {
        cubes[x, y] = makeNewCube(index + COLOR1_B_COLOR);
      }

      if (!isCreatingMatches()) {
        colors.Add(index);
      }
      // Each trial cube goes through nullifyCube and its slot is cleared, so the next trial and
      // the final cube start from an empty cell.
      if (cubes[x, y] != null) {
        nullifyCube(cubes[x, y]);
        cubes[x, y] = null;
      }
    }
    // If every color makes a match, which also happens when a match elsewhere on the grid already
    // exists, the pick comes from all of levelColors.
    if (colors.Count == 0) {
      colors.AddRange(LevelData.levelColors);
    }
    // Random.Range with ints excludes the upper bound, so the pick runs from 0 to Count - 1.
    index = colors[UnityEngine.Random.Range(0, colors.Count)];
    if (LevelData.levelData[levelDataIndex, 0] == 9) {
      cubes[x, y] = makeNewCube(index);
    } else if (LevelData.levelData[levelDataIndex, 0] == 18) {
      cubes[x, y] = makeNewCube(index + COLOR1_H_COLOR);
    } else if (LevelData.levelData[levelDataIndex, 0] == 27) {
      cubes[x, y] = makeNewCube(index + COLOR1_B_COLOR);
    }
    return index;
  }
  /// <summary>
  /// Opens the objective dialog. The box grows from zero over 1 second, then each child not tagged
  /// DontScale does the same, each starting 0.03 seconds after the one before, so the fifth scaled
  /// child starts at 0.12 seconds. GetComponentsInChildren includes the dialog box itself, so the
  /// box is scaled again in that loop unless it carries the tag.
  /// </summary>
  public void DisplayHelpModal() {
        showingObjective = true;
        helpModal.gameObject.SetActive(true);
        MenuManager.scaleElement(helpModal.dialogBox.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1, 0);
        float delay = 0;
        Transform[] childTransforms = helpModal.dialogBox.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform childTransform in childTransforms) {
            if (!childTransform.CompareTag("DontScale")) {
                MenuManager.scaleElement(childTransform.gameObject, Vector3.zero, new Vector3(1, 1, 1), 1, delay);
                delay += 0.03f;
            }
        }
        delay = 0;
        LeanTween.moveLocal(helpModal.dialogBox.gameObject, helpModal.activePosition, 0.5f).setEase(LeanTweenType.easeOutBack);
        helpModal.backLay.gameObject.SetActive(true);
        // Tweens already running on the back layer are cancelled first, so the fade to half alpha
        // over 0.5 seconds is not fought by an earlier one.
        LeanTween.cancel(helpModal.backLay.gameObject);
        LeanTween.alpha(helpModal.backLay, 0.5f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
    }

  /// <summary>
  /// Returns true as soon as any cube has two or more neighbours with the same checkCubeType value.
  /// A lone pair therefore does not count, but a line of three or an L does. Left and right
  /// neighbours wrap, treating the first and last partition as adjacent; up and down stop at the
  /// grid edges.
  /// </summary>
  private bool isCreatingMatches() {
    for (int x = 0; x < LevelData.noOfPartitions; x++) {
      for (int y = 0; y < LevelData.noOfRows; y++) {
        if (cubes[x, y] != null) {
          int cubeColor = checkCubeType(cubes[x, y].GetComponent<Cube>().cubeType);
          // Invisible, concrete and BED cubes are skipped only as centres; as neighbours they are
          // compared like any other cube.
          if (cubes[x, y].GetComponent<Cube>().cubeType == Cube.Type.Invisible
            || cubes[x, y].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker
            || cubes[x, y].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator
            || cubes[x, y].GetComponent<Cube>().cubeType == Cube.Type.Concrete
            || cubes[x, y].GetComponent<Cube>().cubeType == Cube.Type.BED1
            || cubes[x, y].GetComponent<Cube>().cubeType == Cube.Type.BED2
            || cubes[x, y].GetComponent<Cube>().cubeType == Cube.Type.BED3) {
            continue;
          }
          int matchesFound = 0; 
          //Check right
          if (x == 0) {
            if (cubes[LevelData.noOfPartitions - 1, y] != null)
              if (checkCubeType(cubes[LevelData.noOfPartitions - 1, y].GetComponent<Cube>().cubeType) == cubeColor)
                matchesFound++;
          } else {
            if (cubes[x - 1, y] != null)
              if (checkCubeType(cubes[x - 1, y].GetComponent<Cube>().cubeType) == cubeColor)
                matchesFound++;
          }
          //Check left
          if (x == LevelData.noOfPartitions - 1) {
            if (cubes[0, y] != null)
              if (checkCubeType(cubes[0, y].GetComponent<Cube>().cubeType) == cubeColor)
                matchesFound++;
          } else {
            if (cubes[x + 1, y] != null)
              if (checkCubeType(cubes[x + 1, y].GetComponent<Cube>().cubeType) == cubeColor)
                matchesFound++;
          }
          //Check down
          if (y != 0 && cubes[x, y - 1] != null)
            if (checkCubeType(cubes[x, y - 1].GetComponent<Cube>().cubeType) == cubeColor)
              matchesFound++;
          //Check up 
          if (y != LevelData.noOfRows - 1 && cubes[x, y + 1] != null)
            if (checkCubeType(cubes[x, y + 1].GetComponent<Cube>().cubeType) == cubeColor)
              matchesFound++;
          // The count is per centre cube, so both matching neighbours must touch the same cube.
          if (matchesFound > 1)
            return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// Plays the boss laugh, then while moves remain uses a LeanTween value tween on this object as a
  /// 15 to 20 second timer that calls this method again. The chain ends at the first laugh made
  /// when currentMoves is 0 or less, and that laugh still plays.
  /// </summary>
  private void playBossSound() {
    AudioManager.PlayBossLaugh();
    if (LevelData.currentMoves > 0) {
            LeanTween.value(this.gameObject, 0, 1, UnityEngine.Random.Range(15f, 20f)).setOnComplete(() => {
                playBossSound();
            });
        }
  }

  /// <summary>
  /// Replaces the cube at (x, y) with a striped cube coded COLOR1_H_COLOR plus type, keeping the
  /// old local position and scale. The cell must hold a cube, because its transform is read first.
  /// </summary>
  private void debugStripe(int x, int y, int type) {
    Vector3 tempScale = cubes[x, y].transform.localScale;
    Vector3 tempPos = cubes[x, y].transform.localPosition;

    // The old cube is deactivated and passed to nullifyCube before its slot is overwritten.
    cubes[x, y].SetActive(false);
    nullifyCube(cubes[x, y]);
    cubes[x, y] = makeNewCube(COLOR1_H_COLOR + type);
    cubes[x, y].GetComponent<Cube>().x = x;
    cubes[x, y].GetComponent<Cube>().y = y;
    cubes[x, y].GetComponent<Cube>().cubeType = getCubeType(COLOR1_H_COLOR + type);
    cubes[x, y].transform.parent = columns[x].transform;
    // World position and rotation are reset before the saved local values are applied under the
    // column, so the final placement comes only from tempPos and tempScale.
    cubes[x, y].transform.position = Vector3.zero;
    cubes[x, y].transform.rotation = Quaternion.identity;
    cubes[x, y].transform.localPosition = tempPos;
    cubes[x, y].transform.localScale = tempScale;
    cubes[x, y].transform.localRotation = Quaternion.identity;
    cubes[x, y].SetActive(true);
    // The new cube is shown at once with toBeDestroyed cleared.
    cubes[x, y].GetComponent<Cube>().toBeDestroyed = false;
  }

  /// <summary>
  /// Works like debugStripe, but builds the cube from COLOR1_B_COLOR plus type.
  /// </summary>
  private void debugBomb(int x, int y, int type) {
    Vector3 tempScale = cubes[x, y].transform.localScale;
    Vector3 tempPos = cubes[x, y].transform.localPosition;

    cubes[x, y].SetActive(false);
    nullifyCube(cubes[x, y]);
    cubes[x, y] = makeNewCube(COLOR1_B_COLOR + type);
    cubes[x, y].GetComponent<Cube>().x = x;
    cubes[x, y].GetComponent<Cube>().y = y;
    cubes[x, y].GetComponent<Cube>().cubeType = getCubeType(COLOR1_B_COLOR + type);
    cubes[x, y].transform.parent = columns[x].transform;
    cubes[x, y].transform.position = Vector3.zero;
    cubes[x, y].transform.rotation = Quaternion.identity;
    cubes[x, y].transform.localPosition = tempPos;
    cubes[x, y].transform.localScale = tempScale;
    cubes[x, y].transform.localRotation = Quaternion.identity;
    cubes[x, y].SetActive(true);
    cubes[x, y].GetComponent<Cube>().toBeDestroyed = false;
  }

  /// <summary>
  /// Works the same way, but uses type as the cube code unchanged, so any cube code can be placed.
  /// </summary>
  private void debugCube(int x, int y, int type) {
    Vector3 tempScale = cubes[x, y].transform.localScale;
    Vector3 tempPos = cubes[x, y].transform.localPosition;

    cubes[x, y].SetActive(false);
    nullifyCube(cubes[x, y]);
    cubes[x, y] = makeNewCube(type);
    cubes[x, y].GetComponent<Cube>().x = x;
    cubes[x, y].GetComponent<Cube>().y = y;
    cubes[x, y].GetComponent<Cube>().cubeType = getCubeType(type);
    cubes[x, y].transform.parent = columns[x].transform;
    cubes[x, y].transform.position = Vector3.zero;
    cubes[x, y].transform.rotation = Quaternion.identity;
    cubes[x, y].transform.localPosition = tempPos;
    cubes[x, y].transform.localScale = tempScale;
    cubes[x, y].transform.localRotation = Quaternion.identity;
    cubes[x, y].SetActive(true);
    cubes[x, y].GetComponent<Cube>().toBeDestroyed = false;
  }
}
