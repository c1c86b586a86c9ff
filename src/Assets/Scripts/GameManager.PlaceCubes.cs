/*
 * Sets up the board at level start in three stages. First it swaps in booster cubes if the stripe
 * or bomb booster was bought. Then it moves every column's cubes into their row positions. Last,
 * it schedules the objective banner, the camera zoom and any boss level's opening move. Booster
 * cubes are written into the shared cubes grid before the layout loops run, so those loops move
 * them with the rest. LevelData.gameMode 0 uses a layout whose scale and height grow per row; any
 * other mode uses flat, even spacing. Each step is tweened with LeanTween unless StartScript's
 * loadLevelDirect flag is set, in which case end values are written at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main Script for the Gameplay
/// Controls all the operations required for Match3 type Gameplay
/// </summary>
public partial class GameManager : MonoBehaviour
{

    /// <summary>
    /// Places the cubes.
    /// </summary>
    private void placeCubes()
    {
        // Runs the input manager's entry animation half a second later. This is a delayed
        // callback, so it fires after placeCubes has already returned.
        LeanTween.delayedCall(0.5f, () =>
        {
            InputManager.getInstance().playEntryAnim();
        });

        // Stripe booster: turns exactly one ordinary cube into the H-typed cube of the same colour
        // index.
        if (LevelData.stripeBoosterUsed)
        {
            // On level 10 or 11 before its tutorial is done, the search starts from the fixed cell
            // at column 11, row 2, which assumes the grid has at least 12 columns and 3 rows.
            // Level 7 is not in this list, so its stripe cube is always placed at random.
            if ((LevelData.levelNo == 10 && !InputManager.tutorial10Done) || (LevelData.levelNo == 11 && !InputManager.tutorial11Done))
            {
                int i = 11;
                int j = 2;
                // Rejects a cell that is Invisible, Concrete, Invisible_Blocker or
                // Invisible_Seperator, or is already any B or H booster type. A rejected cell is
                // replaced by a random draw. If the fixed tutorial cell passes the first check it
                // is kept. The loop exits only once an acceptable cell is drawn.
                while (cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Concrete || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                {
                    // Random.Range with int arguments excludes its upper bound, so i covers 0 to
                    // noOfPartitions-1 and j covers only the cube rows, 0 to noOfCubeRows-1.
                    i = UnityEngine.Random.Range(0, LevelData.noOfPartitions);
                    j = UnityEngine.Random.Range(0, LevelData.noOfCubeRows);
                }
                // The old cube's local scale is saved before the cube is discarded, so the
                // replacement keeps the same size.
                Vector3 localScale = cubes[i, j].transform.localScale;
                // checkCubeType turns the old type into a colour offset. Adding that offset to
                // COLOR1_H_COLOR selects the H variant of the same colour, so the booster keeps
                // the colour that was already at this cell.
                int cubeColor = checkCubeType(cubes[i, j].GetComponent<Cube>().cubeType);
                // The old object is deactivated and passed to nullifyCube before its grid slot is
                // overwritten, so the grid holds only the new cube afterwards.
                cubes[i, j].SetActive(false);
                nullifyCube(cubes[i, j]);
                // The new Cube component is given its own x, y and cubeType, because these are
                // stored on the component and not taken from the array index.
                cubes[i, j] = makeNewCube(COLOR1_H_COLOR + cubeColor);
                cubes[i, j].GetComponent<Cube>().x = i;
                cubes[i, j].GetComponent<Cube>().y = j;
                cubes[i, j].GetComponent<Cube>().cubeType = getCubeType(COLOR1_H_COLOR + cubeColor);
                // Parenting to columns[i] makes later localPosition values and tweens relative to
                // that column. World position and rotation are reset first; the local values set
                // below then replace them.
                cubes[i, j].transform.parent = columns[i].transform;
                cubes[i, j].transform.position = Vector3.zero;
                cubes[i, j].transform.rotation = Quaternion.identity;
                float yPos;
                if (LevelData.gameMode == 0)
                {
                    // Mode 0 slot height is defaultPosition plus incrPosition per row plus
                    // getIncrementPos(j). This is the same formula the layout loop uses, so the
                    // booster targets the same slot as any other cube in row j.
                    yPos = defaultPosition + j * incrPosition + getIncrementPos(j);
                }
                else
                {
                    // Other modes space rows evenly: defaultPositionY + j * incrPositionY, with no
                    // extra per-row term.
                    yPos = defaultPositionY + j * incrPositionY;
                }
                // The cube is parked 10 units above its slot. The layout loops below set or tween
                // every column's cubes to yPos, so this offset only lasts until then.
                cubes[i, j].transform.localPosition = new Vector3(0f, yPos + 10f, 0f);
                cubes[i, j].transform.localScale = localScale;
                cubes[i, j].transform.localRotation = Quaternion.identity;
                cubes[i, j].SetActive(true);
                cubes[i, j].GetComponent<Cube>().toBeDestroyed = false;
            }
            else
            {
                // Outside the tutorial cases the first candidate is already random; the same
                // rejection loop then applies.
                int i = UnityEngine.Random.Range(0, LevelData.noOfPartitions);
                int j = UnityEngine.Random.Range(0, LevelData.noOfCubeRows);
                while (cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Concrete || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_H)
                {
                    i = UnityEngine.Random.Range(0, LevelData.noOfPartitions);
                    j = UnityEngine.Random.Range(0, LevelData.noOfCubeRows);
                }
                Vector3 localScale = cubes[i, j].transform.localScale;
                int cubeColor = checkCubeType(cubes[i, j].GetComponent<Cube>().cubeType);
                cubes[i, j].SetActive(false);
                nullifyCube(cubes[i, j]);
                // The replacement steps match the tutorial branch: saved scale, discarded old
                // cube, new H cube parented to column i and parked 10 units above row j.
                cubes[i, j] = makeNewCube(COLOR1_H_COLOR + cubeColor);
                cubes[i, j].GetComponent<Cube>().x = i;
                cubes[i, j].GetComponent<Cube>().y = j;
                cubes[i, j].GetComponent<Cube>().cubeType = getCubeType(COLOR1_H_COLOR + cubeColor);
                cubes[i, j].transform.parent = columns[i].transform;
                cubes[i, j].transform.position = Vector3.zero;
                cubes[i, j].transform.rotation = Quaternion.identity;
                float yPos;
                if (LevelData.gameMode == 0)
                {
                    yPos = defaultPosition + j * incrPosition + getIncrementPos(j);
                }
                else
                {
                    yPos = defaultPositionY + j * incrPositionY;
                }
                cubes[i, j].transform.localPosition = new Vector3(0f, yPos + 10f, 0f);
                cubes[i, j].transform.localScale = localScale;
                cubes[i, j].transform.localRotation = Quaternion.identity;
                cubes[i, j].SetActive(true);
                cubes[i, j].GetComponent<Cube>().toBeDestroyed = false;
            }
        }
        // Bomb booster: turns one cube into its B-typed counterpart using COLOR1_B_COLOR. It runs
        // after the stripe step, so the stripe's new H cube is already in the grid and is rejected
        // by the checks below.
        if (LevelData.bombBoosterUsed)
        {
            // Tutorial levels 10, 11 and 7 use a fixed cell. In this branch no type check is made
            // before the cell is replaced.
            if ((LevelData.levelNo == 10 && !InputManager.tutorial10Done) || (LevelData.levelNo == 11 && !InputManager.tutorial11Done) || (LevelData.levelNo == 7 && !InputManager.tutorial7Done))
            {
                int i = 11;
                int j = 2;
                // The fixed cell is column 11, row 0 on level 7, or row 2 on levels 10 and 11. If
                // the stripe booster is also active, row 1 is used instead, keeping the bomb off
                // the stripe tutorial's starting cell at row 2.
                if (!LevelData.stripeBoosterUsed)
                {
                    i = 11;
                    if (LevelData.levelNo == 7)
                    {
                        j = 0;
                    }
                    else
                    {
                        j = 2;
                    }
                }
                else
                {
                    i = 11;
                    j = 1;
                }
                // The replacement steps are the same as in the stripe branch, but build the B
                // type.
                Vector3 localScale = cubes[i, j].transform.localScale;
                int cubeColor = checkCubeType(cubes[i, j].GetComponent<Cube>().cubeType);
                cubes[i, j].SetActive(false);
                nullifyCube(cubes[i, j]);
                cubes[i, j] = makeNewCube(COLOR1_B_COLOR + cubeColor);
                cubes[i, j].GetComponent<Cube>().x = i;
                cubes[i, j].GetComponent<Cube>().y = j;
                cubes[i, j].GetComponent<Cube>().cubeType = getCubeType(COLOR1_B_COLOR + cubeColor);
                cubes[i, j].transform.parent = columns[i].transform;
                cubes[i, j].transform.position = Vector3.zero;
                cubes[i, j].transform.rotation = Quaternion.identity;
                float yPos;
                if (LevelData.gameMode == 0)
                {
                    yPos = defaultPosition + j * incrPosition + getIncrementPos(j);
                }
                else
                {
                    yPos = defaultPositionY + j * incrPositionY;
                }
                cubes[i, j].transform.localPosition = new Vector3(0f, yPos + 10f, 0f);
                cubes[i, j].transform.localScale = localScale;
                cubes[i, j].transform.localRotation = Quaternion.identity;
                cubes[i, j].SetActive(true);
                cubes[i, j].GetComponent<Cube>().toBeDestroyed = false;
            }
            else
            {
                // Non-tutorial bomb placement picks a random cell and also tracks its four
                // neighbours. This ensures a new bomb is never placed next to an existing B cube.
                int i = UnityEngine.Random.Range(0, LevelData.noOfPartitions);
                int j = UnityEngine.Random.Range(0, LevelData.noOfCubeRows);
                int right = i + 1;
                int left = i - 1;
                int up = j + 1;
                int down = j - 1;
                // Columns wrap around. With 12 partitions, i = 11 gives right = 0 and i = 0 gives
                // left = 11, so the columns form a ring.
                if (i == LevelData.noOfPartitions - 1)
                {
                    right = 0;
                }
                else
                {
                    right = i + 1;
                }
                if (i == 0)
                {
                    left = LevelData.noOfPartitions - 1;
                }
                else
                {
                    left = i - 1;
                }
                // Rows do not wrap: at the top or bottom row the neighbour index stays equal to j,
                // so that side re-checks the cell itself. With 4 cube rows, j = 3 gives up = 3 and
                // down = 2, and j = 0 gives up = 1 and down = 0.
                if (j == LevelData.noOfCubeRows - 1)
                {
                    up = j;
                }
                else
                {
                    up = j + 1;
                }
                if (j == 0)
                {
                    down = j;
                }
                else
                {
                    down = j - 1;
                }
                // Redraws while the cell itself is blocked or already a B or H booster, or while
                // its left, right, up or down neighbour is a B cube. H neighbours are not tested,
                // so a bomb may sit beside a stripe cube. The loop exits only once such a cell is
                // drawn.
                while (cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Concrete || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_B || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_H || cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_H || cubes[right, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || cubes[right, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || cubes[right, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || cubes[right, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || cubes[right, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || cubes[right, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || cubes[right, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || cubes[right, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_B || cubes[left, j].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || cubes[left, j].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || cubes[left, j].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || cubes[left, j].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || cubes[left, j].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || cubes[left, j].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || cubes[left, j].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || cubes[left, j].GetComponent<Cube>().cubeType == Cube.Type.Color8_B || cubes[i, up].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || cubes[i, up].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || cubes[i, up].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || cubes[i, up].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || cubes[i, up].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || cubes[i, up].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || cubes[i, up].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || cubes[i, up].GetComponent<Cube>().cubeType == Cube.Type.Color8_B || cubes[i, down].GetComponent<Cube>().cubeType == Cube.Type.Color1_B || cubes[i, down].GetComponent<Cube>().cubeType == Cube.Type.Color2_B || cubes[i, down].GetComponent<Cube>().cubeType == Cube.Type.Color3_B || cubes[i, down].GetComponent<Cube>().cubeType == Cube.Type.Color4_B || cubes[i, down].GetComponent<Cube>().cubeType == Cube.Type.Color5_B || cubes[i, down].GetComponent<Cube>().cubeType == Cube.Type.Color6_B || cubes[i, down].GetComponent<Cube>().cubeType == Cube.Type.Color7_B || cubes[i, down].GetComponent<Cube>().cubeType == Cube.Type.Color8_B)
                {
                    i = UnityEngine.Random.Range(0, LevelData.noOfPartitions);
                    j = UnityEngine.Random.Range(0, LevelData.noOfCubeRows);
                    // Neighbours are recomputed for every new draw with the same wrap and clamp
                    // rules. Without this, the neighbour test would keep checking the first cell's
                    // surroundings.
                    right = i == LevelData.noOfPartitions - 1 ? 0 : i + 1;
                    left = i == 0 ? LevelData.noOfPartitions - 1 : i - 1;
                    up = j == LevelData.noOfCubeRows - 1 ? j : j + 1;
                    down = j == 0 ? j : j - 1;
                }
                // Same replacement steps as the tutorial bomb branch.
                Vector3 localScale = cubes[i, j].transform.localScale;
                int cubeColor = checkCubeType(cubes[i, j].GetComponent<Cube>().cubeType);
                cubes[i, j].SetActive(false);
                nullifyCube(cubes[i, j]);
                cubes[i, j] = makeNewCube(COLOR1_B_COLOR + cubeColor);
                cubes[i, j].GetComponent<Cube>().x = i;
                cubes[i, j].GetComponent<Cube>().y = j;
                cubes[i, j].GetComponent<Cube>().cubeType = getCubeType(COLOR1_B_COLOR + cubeColor);
                cubes[i, j].transform.parent = columns[i].transform;
                cubes[i, j].transform.position = Vector3.zero;
                cubes[i, j].transform.rotation = Quaternion.identity;
                float yPos;
                if (LevelData.gameMode == 0)
                {
                    yPos = defaultPosition + j * incrPosition + getIncrementPos(j);
                }
                else
                {
                    yPos = defaultPositionY + j * incrPositionY;
                }
                cubes[i, j].transform.localPosition = new Vector3(0f, yPos + 10f, 0f);
                cubes[i, j].transform.localScale = localScale;
                cubes[i, j].transform.localRotation = Quaternion.identity;
                cubes[i, j].SetActive(true);
                cubes[i, j].GetComponent<Cube>().toBeDestroyed = false;
            }
        }
        // Mode 0 layout: row r gets scale defaultScale + r * incrementScale and a height that
        // grows with r. For example, rows higher on the column are drawn larger.
        if (LevelData.gameMode == 0)
        {
            // Columns are visited starting at columnOnTop and stepping round the ring, so each of
            // the noOfPartitions columns is handled exactly once. The top column is always visited
            // first.
            int column = columnOnTop;
            for (int p = 0; p < LevelData.noOfPartitions; p++)
            {
                float rowDelay = 0f;
                // Plays one rotation sound per column, 0.15 s apart, starting 1 s in. With 12
                // partitions the last sound plays at 1 + 0.15 * 11 = 2.65 s.
                LeanTween.delayedCall(1f + 0.15f * p, delegate
                {
                    AudioManager.PlayRotation();
                });
                for (int r = 0; r < LevelData.noOfRows; r++)
                {
                    float scale = defaultScale + r * incrementScale;
                    float yPos = defaultPosition + r * incrPosition + getIncrementPos(r);
                    // Only rows below noOfCubeRows are activated. The remaining rows up to
                    // noOfRows are shifted 3 units higher. For example, with noOfCubeRows = 4 and
                    // noOfRows = 6, rows 0 to 3 are activated and rows 4 and 5 sit 3 units above
                    // their formula height.
                    if (r < LevelData.noOfCubeRows)
                    {
                        cubes[column, r].SetActive(true);
                    }
                    else if (r >= LevelData.noOfCubeRows)
                    {
                        yPos += 3f;
                    }
                    // The delay staggers cells by column and row. columnDelay adds 0.15 s per
                    // column step and rowDelay adds 0.1 s per laid row, so p = 2, r = 3 waits 0.3
                    // + 0.3 = 0.6 s. A true destroyingRow or rowDestroyed forces the delay to
                    // zero.
                    float delay = 0f;
                    float columnDelay = 0.15f * p;
                    if (destroyingRow)
                    {
                        delay = 0f;
                    }
                    else
                    {
                        delay = columnDelay + rowDelay;
                    }
                    if (rowDestroyed)
                    {
                        delay = 0f;
                    }
                    // The top column's cubes are put at the shooter cube's local position and
                    // scale. The second loop below moves them into their rows after every other
                    // column has been laid.
                    if (column == columnOnTop)
                    {
                        cubes[column, r].transform.localPosition = shooterCube.transform.localPosition;
                        cubes[column, r].transform.localScale = shooterCube.transform.localScale;
                    }
                    else
                    {
                        // If loadLevelDirect is false, cells are tweened over 1 s with
                        // buttonBounceCurve; otherwise the same end values are written directly.
                        if (!StartScript.getInstance().loadLevelDirect)
                        {
                            LeanTween.moveLocal(cubes[column, r], new Vector3(0f, yPos, 0f), 1f).setDelay(delay).setEase(buttonBounceCurve);
                            if (r < LevelData.noOfCubeRows && LevelData.targetMode == 1)
                            {
                                // frozen overlays are moved only for cube rows and only when
                                // targetMode is 1. Their z of 0.5 keeps them offset from the cube.
                                LeanTween.moveLocal(frozen[column, r], new Vector3(0f, yPos, 0.5f), 1f).setDelay(delay).setEase(buttonBounceCurve);
                            }
                            LeanTween.scale(cubes[column, r], new Vector3(scale, scale, scale), 1f).setDelay(delay).setEase(buttonBounceCurve);
                            if (r < LevelData.noOfCubeRows)
                            {
                                // The wheel base scales to 4 over 1.5 s, half a second longer than
                                // its cube's tween.
                                LeanTween.scale(wheelBase[column, r], new Vector3(4f, 4f, 4f), 1.5f).setDelay(delay).setEase(buttonBounceCurve);
                            }
                            // The centre circle tween and the objective-down sound are started
                            // once for every animated cell, not once per call.
                            LeanTween.scale(centerCircle, centerCircleScale, 0.5f).setEase(LeanTweenType.easeOutSine);
                            AudioManager.PlayObjectiveDown();
                        }
                        else
                        {
                            // Direct path: the same targets as the tween branch are written
                            // straight into the transforms.
                            cubes[column, r].transform.localPosition = new Vector3(0f, yPos, 0f);
                            cubes[column, r].transform.localScale = new Vector3(scale, scale, scale);
                            if (r < LevelData.noOfCubeRows)
                            {
                                if (LevelData.targetMode == 1)
                                {
                                    frozen[column, r].transform.localPosition = new Vector3(0f, yPos, 0.5f);
                                }
                                wheelBase[column, r].transform.localScale = new Vector3(4f, 4f, 4f);
                            }
                            centerCircle.transform.localScale = centerCircleScale;
                        }
                        rowDelay += 0.1f;
                    }
                }
                // Wraps the column index back to 0 after the last partition, which keeps the visit
                // order circular.
                if (column == LevelData.noOfPartitions - 1)
                {
                    column = 0;
                }
                else
                {
                    column++;
                }
            }
            // The second pass lays the top column row by row after the others. Its delay is 0.25 *
            // noOfPartitions + 0.5 * k, so with 12 partitions row 0 starts at 3 s and row 1 at 3.5
            // s.
            column = columnOnTop;
            for (int k = 0; k < LevelData.noOfRows; k++)
            {
                float delay = 0.25f * LevelData.noOfPartitions + 0.5f * k;
                float scale = defaultScale + k * incrementScale;
                float yPos = defaultPosition + k * incrPosition + getIncrementPos(k);
                if (!StartScript.getInstance().loadLevelDirect)
                {
                    LeanTween.moveLocal(cubes[column, k], new Vector3(0f, yPos, 0f), 1f).setDelay(delay).setEase(buttonBounceCurve);
                    if (k < LevelData.noOfCubeRows && LevelData.targetMode == 1)
                    {
                        LeanTween.moveLocal(frozen[column, k], new Vector3(0f, yPos, 0.5f), 1f).setDelay(delay).setEase(buttonBounceCurve);
                    }
                    LeanTween.scale(cubes[column, k], new Vector3(scale, scale, scale), 1f).setDelay(delay).setEase(buttonBounceCurve);
                    if (k < LevelData.noOfCubeRows)
                    {
                        // In this pass the wheel base starts 0.1 s before its cube.
                        LeanTween.scale(wheelBase[column, k], new Vector3(4f, 4f, 4f), 1.5f).setDelay(delay - 0.1f).setEase(buttonBounceCurve);
                    }
                    LeanTween.scale(centerCircle, centerCircleScale, 0.5f).setEase(LeanTweenType.easeOutSine);
                    AudioManager.PlayObjectiveDown();
                }
                else
                {
                    cubes[column, k].transform.localPosition = new Vector3(0f, yPos, 0f);
                    cubes[column, k].transform.localScale = new Vector3(scale, scale, scale);
                    if (k < LevelData.noOfCubeRows)
                    {
                        if (LevelData.targetMode == 1)
                        {
                            frozen[column, k].transform.localPosition = new Vector3(0f, yPos, 0.5f);
                        }
                        wheelBase[column, k].transform.localScale = new Vector3(4f, 4f, 4f);
                    }
                    centerCircle.transform.localScale = centerCircleScale;
                }
            }
            // The shooter and next shooter reach their set-up sizes 2.5 s in, or at once on a
            // direct load.
            if (!StartScript.getInstance().loadLevelDirect)
            {
                // On level 1 the next shooter is scaled to zero and moved to
                // firstLevelYNextShooterPos, so only the current shooter is shown. Other levels
                // show it at scale 40 at xNextShooterPos and yNextShooterPos.
                if (LevelData.levelNo == 1)
                {
                    LeanTween.scale(shooterCube, new Vector3(shooterScale, shooterScale, shooterScale), 0.5f).setDelay(2.5f).setEase(LeanTweenType.easeOutSine);
                    LeanTween.scale(nextShooter, new Vector3(0f, 0f, 0f), 0.5f).setDelay(2.5f).setEase(LeanTweenType.easeOutSine);
                    LeanTween.moveLocal(nextShooter, new Vector3(0f, firstLevelYNextShooterPos, zNextShooterPos), 0.5f).setDelay(2.5f).setEase(LeanTweenType.easeOutSine);
                }
                else
                {
                    LeanTween.scale(shooterCube, new Vector3(shooterScale, shooterScale, shooterScale), 0.5f).setDelay(2.5f).setEase(LeanTweenType.easeOutSine);
                    LeanTween.scale(nextShooter, new Vector3(40f, 40f, 40f), 0.5f).setDelay(2.5f).setEase(LeanTweenType.easeOutSine);
                    LeanTween.moveLocal(nextShooter, new Vector3(xNextShooterPos, yNextShooterPos, zNextShooterPos), 0.5f).setDelay(2.5f).setEase(LeanTweenType.easeOutSine);
                }
            }
            else if (LevelData.levelNo == 1)
            {
                shooterCube.transform.localScale = new Vector3(shooterScale, shooterScale, shooterScale);
                nextShooter.transform.localScale = new Vector3(0f, 0f, 0f);
                nextShooter.transform.localPosition = new Vector3(0f, firstLevelYNextShooterPos, zNextShooterPos);
            }
            else
            {
                shooterCube.transform.localScale = new Vector3(shooterScale, shooterScale, shooterScale);
                nextShooter.transform.localScale = new Vector3(40f, 40f, 40f);
                nextShooter.transform.localPosition = new Vector3(xNextShooterPos, yNextShooterPos, zNextShooterPos);
            }
        }
        else
        {
            // In the flat layout the first pass starts at firstIndex rather than columnOnTop, but
            // it still wraps and visits each column once. The top column is held at the shooter
            // until the second pass.
            int column = firstIndex;
            for (int p = 0; p < LevelData.noOfPartitions; p++)
            {
                float rowDelay = 0f;
                LeanTween.delayedCall(1f + 0.15f * p, delegate
                {
                    AudioManager.PlayRotation();
                });
                for (int r = 0; r < LevelData.noOfRows; r++)
                {
                    float scale = defaultScale;
                    // Scale stays at defaultScale for every row, and height grows by incrPositionY
                    // per row.
                    float yPos = defaultPositionY + r * incrPositionY;
                    if (r < LevelData.noOfCubeRows)
                    {
                        cubes[column, r].SetActive(true);
                    }
                    else if (r >= LevelData.noOfCubeRows)
                    {
                        yPos += 3f;
                    }
                    float delay = 0f;
                    float columnDelay = 0.15f * p;
                    if (destroyingRow)
                    {
                        delay = 0f;
                    }
                    else
                    {
                        delay = columnDelay + rowDelay;
                    }
                    if (rowDestroyed)
                    {
                        delay = 0f;
                    }
                    // Both branches add 0.5 s, so every cell in this mode waits half a second
                    // longer than its stagger, even when destroyingRow or rowDestroyed zeroed it.
                    // For example, p = 1, r = 2 gives 0.15 + 0.2 + 0.5 = 0.85 s.
                    if (isZoomedOutMode)
                    {
                        delay += 0.5f;
                    }
                    else
                    {
                        delay += 0.5f;
                    }
                    if (column == columnOnTop)
                    {
                        // The top column is held at the shooter's local position and scale, as in
                        // mode 0.
                        cubes[column, r].transform.localPosition = shooterCube.transform.localPosition;
                        cubes[column, r].transform.localScale = shooterCube.transform.localScale;
                    }
                    else if (!StartScript.getInstance().loadLevelDirect)
                    {
                        // Tweens take 1.5 s in this mode instead of 1 s in mode 0.
                        LeanTween.moveLocal(cubes[column, r], new Vector3(0f, yPos, 0f), 1.5f).setDelay(delay).setEase(buttonBounceCurve);
                        LeanTween.scale(cubes[column, r], new Vector3(scale, scale, scale), 1.5f).setDelay(delay).setEase(buttonBounceCurve);
                        if (r < LevelData.noOfCubeRows && LevelData.targetMode == 1)
                        {
                            LeanTween.moveLocal(frozen[column, r], new Vector3(0f, yPos, 0.5f), 1.5f).setDelay(delay).setEase(buttonBounceCurve);
                        }
                        if (r < LevelData.noOfCubeRows)
                        {
                            // Each cube row's flat background cube scales with it, and concrete
                            // overlays scale to 1 only on levels with containsConcrete.
                            LeanTween.scale(flatBGCubes[column, r], new Vector3(scale, scale, scale), 1.5f).setDelay(delay).setEase(buttonBounceCurve);
                            if (LevelData.containsConcrete)
                            {
                                LeanTween.scale(concrete[column, r], new Vector3(1f, 1f, 1f), 1.5f).setDelay(delay).setEase(buttonBounceCurve);
                            }
                        }
                    }
                    else
                    {
                        cubes[column, r].transform.localPosition = new Vector3(0f, yPos, 0f);
                        cubes[column, r].transform.localScale = new Vector3(scale, scale, scale);
                        if (r < LevelData.noOfCubeRows)
                        {
                            if (LevelData.targetMode == 1)
                            {
                                frozen[column, r].transform.localPosition = new Vector3(0f, yPos, 0.5f);
                            }
                            flatBGCubes[column, r].transform.localScale = new Vector3(scale, scale, scale);
                            // On a direct load a concrete entry is scaled only when it is not
                            // null, so cells without concrete are skipped.
                            if (LevelData.containsConcrete && r < LevelData.noOfCubeRows && concrete[column, r] != null)
                            {
                                concrete[column, r].transform.localScale = new Vector3(1f, 1f, 1f);
                            }
                        }
                    }
                    // Unlike mode 0, rowDelay grows for every row here, including the top column's
                    // rows.
                    rowDelay += 0.1f;
                }
                if (column == LevelData.noOfPartitions - 1)
                {
                    column = 0;
                }
                else
                {
                    column++;
                }
            }
            // The second pass for the top column uses the same delays as mode 0, but with 1.5 s
            // tweens and flat spacing.
            column = columnOnTop;
            for (int n = 0; n < LevelData.noOfRows; n++)
            {
                // With 8 partitions, row 0 starts at 2 s and row 2 at 3 s.
                float delay = 0.25f * LevelData.noOfPartitions + 0.5f * n;
                float scale = defaultScale;
                float yPos = defaultPositionY + n * incrPositionY;
                if (!StartScript.getInstance().loadLevelDirect)
                {
                    LeanTween.moveLocal(cubes[column, n], new Vector3(0f, yPos, 0f), 1.5f).setDelay(delay).setEase(buttonBounceCurve);
                    LeanTween.scale(cubes[column, n], new Vector3(scale, scale, scale), 1.5f).setDelay(delay).setEase(buttonBounceCurve);
                    if (n < LevelData.noOfCubeRows && LevelData.targetMode == 1)
                    {
                        LeanTween.moveLocal(frozen[column, n], new Vector3(0f, yPos, 0.5f), 1.5f).setDelay(delay).setEase(buttonBounceCurve);
                    }
                    if (n < LevelData.noOfCubeRows)
                    {
                        LeanTween.scale(flatBGCubes[column, n], new Vector3(scale, scale, scale), 1.5f).setDelay(delay).setEase(buttonBounceCurve);
                        if (LevelData.containsConcrete)
                        {
                            LeanTween.scale(concrete[column, n], new Vector3(1f, 1f, 1f), 1.5f).setDelay(delay).setEase(buttonBounceCurve);
                        }
                    }
                }
                else
                {
                    cubes[column, n].transform.localPosition = new Vector3(0f, yPos, 0f);
                    cubes[column, n].transform.localScale = new Vector3(scale, scale, scale);
                    if (n < LevelData.noOfCubeRows)
                    {
                        if (LevelData.targetMode == 1)
                        {
                            frozen[column, n].transform.localPosition = new Vector3(0f, yPos, 0.5f);
                        }
                        flatBGCubes[column, n].transform.localScale = new Vector3(scale, scale, scale);
                        if (LevelData.containsConcrete && n < LevelData.noOfCubeRows && concrete[column, n] != null)
                        {
                            concrete[column, n].transform.localScale = new Vector3(1f, 1f, 1f);
                        }
                    }
                }
            }
            // Same shooter set-up as mode 0, but at 2 s instead of 2.5 s, and flatHighlighter also
            // grows to scale 65.
            if (!StartScript.getInstance().loadLevelDirect)
            {
                if (LevelData.levelNo == 1)
                {
                    LeanTween.scale(shooterCube, new Vector3(shooterScale, shooterScale, shooterScale), 0.5f).setDelay(2f).setEase(LeanTweenType.easeOutSine);
                    LeanTween.scale(nextShooter, new Vector3(0f, 0f, 0f), 0.5f).setDelay(2f).setEase(LeanTweenType.easeOutSine);
                    LeanTween.moveLocal(nextShooter, new Vector3(0f, firstLevelYNextShooterPos, zNextShooterPos), 0.5f).setDelay(2f).setEase(LeanTweenType.easeOutSine);
                    LeanTween.scale(flatHighlighter, new Vector3(65f, 65f, 65f), 0.5f).setDelay(2f).setEase(LeanTweenType.easeOutSine);
                }
                else
                {
                    LeanTween.scale(shooterCube, new Vector3(shooterScale, shooterScale, shooterScale), 0.5f).setDelay(2f).setEase(LeanTweenType.easeOutSine);
                    LeanTween.scale(nextShooter, new Vector3(40f, 40f, 40f), 0.5f).setDelay(2f).setEase(LeanTweenType.easeOutSine);
                    LeanTween.moveLocal(nextShooter, new Vector3(xNextShooterPos, yNextShooterPos, zNextShooterPos), 0.5f).setDelay(2f).setEase(LeanTweenType.easeOutSine);
                    LeanTween.scale(flatHighlighter, new Vector3(65f, 65f, 65f), 0.5f).setDelay(2f).setEase(LeanTweenType.easeOutSine);
                }
            }
            else if (LevelData.levelNo == 1)
            {
                shooterCube.transform.localScale = new Vector3(shooterScale, shooterScale, shooterScale);
                nextShooter.transform.localScale = new Vector3(0f, 0f, 0f);
                nextShooter.transform.localPosition = new Vector3(0f, firstLevelYNextShooterPos, zNextShooterPos);
                flatHighlighter.transform.localScale = new Vector3(65f, 65f, 65f);
            }
            else
            {
                shooterCube.transform.localScale = new Vector3(shooterScale, shooterScale, shooterScale);
                nextShooter.transform.localScale = new Vector3(40f, 40f, 40f);
                nextShooter.transform.localPosition = new Vector3(xNextShooterPos, yNextShooterPos, zNextShooterPos);
                flatHighlighter.transform.localScale = new Vector3(65f, 65f, 65f);
            }
        }
        // On a direct load the camera call, the objective and zoomed-out mode happen at once. One
        // second later blasting, showingObjective and showingLevelEnd are cleared, time scale
        // returns to 1 and fast-forward is turned off.
        if (StartScript.getInstance().loadLevelDirect)
        {
            zoomCamera(true);
            // Shooting is switched off while the objective is shown; this method does not switch
            // it back on.
            InputManager.canShoot = false;
            CanvasHUDS.showObjectiveUp();
            isZoomedOutMode = true;
            LeanTween.delayedCall(1f, delegate
            {
                blasting = false;
                showingObjective = false;
                showingLevelEnd = false;
                Time.timeScale = 1f;
                fastForwardAvailable = false;
            });
        }
        else
        {
            // Animated path: the camera call is scheduled at 3.5 s, one second after the objective
            // callback at 2.5 s.
            LeanTween.delayedCall(3.5f, delegate
            {
                zoomCamera(true);
            });
            LeanTween.delayedCall(2.5f, delegate
            {
                InputManager.canShoot = false;
                CanvasHUDS.showObjectiveUp();
                // The star strip slides to x = -15, or to -35 when the aspect ratio is 2 or more,
                // keeping its current y and z.
                float stripX = -15f;
                if (StartScript.aspectRatio >= 2f)
                {
                    stripX = -35f;
                }
                // LeanTween.value interpolates the anchoredPosition3D vector over 1.5 s, and the
                // update callback writes each step back to the slider's RectTransform.
                LeanTween.value(starStrip.slider.gameObject, starStrip.slider.GetComponent<RectTransform>().anchoredPosition3D, new Vector3(stripX, starStrip.slider.GetComponent<RectTransform>().anchoredPosition3D.y, starStrip.slider.GetComponent<RectTransform>().anchoredPosition3D.z), 1.5f).setOnUpdate(delegate (Vector3 newVal)
                {
                    starStrip.slider.GetComponent<RectTransform>().anchoredPosition3D = newVal;
                });
                // starStripPos is set to the target straight away, before the slide has finished.
                starStripPos = new Vector3(stripX, starStrip.slider.GetComponent<RectTransform>().anchoredPosition3D.y, starStrip.slider.GetComponent<RectTransform>().anchoredPosition3D.z);
                isZoomedOutMode = true;
                // Two seconds after the objective callback, 4.5 s after placeCubes, the tutorial
                // check runs, the objective flag is cleared and time scale returns to 1.
                LeanTween.delayedCall(2f, delegate
                {
                    InputManager.getInstance().checkForTutorial();
                    showingObjective = false;
                    Time.timeScale = 1f;
                    fastForwardAvailable = false;
                });
                // Boss openings start 4 s after placeCubes, and every delay inside is relative to
                // this moment. A level that matches none of the boss constants does nothing here.
                LeanTween.delayedCall(1.5f, delegate
                {
                    if (LevelData.levelNo == FROWN_CLOWN_BOSS_LEVEL)
                    {
                        // Each boss branch resets lastCageAddCounter. Frown clown calls
                        // zoomCamera(false) at +0.5 s, gulps and adds an invisible element at +1.5
                        // s, and idles at +3.5 s; blasting stays true in between.
                        lastCageAddCounter = 0;
                        blasting = true;
                        LeanTween.delayedCall(0.5f, delegate
                        {
                            zoomCamera(false);
                        });
                        LeanTween.delayedCall(1.5f, delegate
                        {
                            EvilFrownClown.getInstance().gulpState();
                            addInvisibleElement();
                        });
                        LeanTween.delayedCall(3.5f, delegate
                        {
                            EvilFrownClown.getInstance().idleState();
                            blasting = false;
                            // Zoom restore rule shared by the bosses: call zoomCamera(true) if the
                            // player has not zoomed, or if they have zoomed and
                            // playerZoomedOutStatus is false. Otherwise the camera is left as it
                            // is.
                            if (playerHasZoomed)
                            {
                                if (!playerZoomedOutStatus)
                                {
                                    zoomCamera(true);
                                }
                            }
                            else
                            {
                                zoomCamera(true);
                            }
                        });
                    }
                    else if (LevelData.levelNo == KING_PIN_BOSS_LEVEL)
                    {
                        // King pin neither sets blasting nor changes zoom. It idles at +1.5 s and
                        // starts the wheel spin with its sound at +3.5 s.
                        lastCageAddCounter = 0;
                        LeanTween.delayedCall(1.5f, delegate
                        {
                            EvilKingPin.getInstance().idleState();
                        });
                        LeanTween.delayedCall(3.5f, delegate
                        {
                            audioManagerObj.GetComponent<AudioManager>().playKingBossSpinSound();
                            EvilKingPin.getInstance().wheelSpinPerspState();
                        });
                    }
                    else if (LevelData.levelNo == PEAKY_PIRATE_BOSS_LEVEL)
                    {
                        lastCageAddCounter = 0;
                        blasting = true;
                        // Both lambdas capture the same curZoomOutMode variable. The value read at
                        // +0.5 s, before zoomCamera(false), is what addConcreteElement receives at
                        // +1.5 s; if the +1.5 s call ran first it would get the initial false.
                        bool curZoomOutMode = false;
                        LeanTween.delayedCall(0.5f, delegate
                        {
                            curZoomOutMode = isZoomedOutMode;
                            zoomCamera(false);
                            audioManagerObj.GetComponent<AudioManager>().playPeakingBossConcreteSound();
                        });
                        LeanTween.delayedCall(1.5f, delegate
                        {
                            EvilPeakyPirate.getInstance().happyState();
                            addConcreteElement(curZoomOutMode);
                        });
                        LeanTween.delayedCall(3.5f, delegate
                        {
                            // At +3.5 s the pirate idles, blasting is cleared and the shared zoom
                            // restore rule runs.
                            EvilPeakyPirate.getInstance().idleState();
                            blasting = false;
                            if (playerHasZoomed)
                            {
                                if (!playerZoomedOutStatus)
                                {
                                    zoomCamera(true);
                                }
                            }
                            else
                            {
                                zoomCamera(true);
                            }
                        });
                    }
                    else if (LevelData.levelNo == SILLY_SPOOL_BOSS_LEVEL)
                    {
                        lastCageAddCounter = 0;
                        blasting = true;
                        // The same capture pattern applies: the zoom state read at +0.5 s reaches
                        // addCageElement at +1.5 s, along with the stitch sound and magic state.
                        bool curZoomOutMode = false;
                        LeanTween.delayedCall(0.5f, delegate
                        {
                            curZoomOutMode = isZoomedOutMode;
                            zoomCamera(false);
                        });
                        LeanTween.delayedCall(1.5f, delegate
                        {
                            audioManagerObj.GetComponent<AudioManager>().playSillyBossStitchSound();
                            EvilSillySpool.getInstance().magicState();
                            addCageElement(curZoomOutMode);
                        });

                        LeanTween.delayedCall(3.5f, delegate
                        {
                            EvilSillySpool.getInstance().idleState();
                            blasting = false;
                            if (playerHasZoomed)
                            {
                                if (!playerZoomedOutStatus)
                                {
                                    zoomCamera(true);
                                }
                            }
                            else
                            {
                                zoomCamera(true);
                            }
                        });
                    }
                    else if (LevelData.levelNo == WICKED_WOODY_BOSS_LEVEL)
                    {
                        lastCageAddCounter = 0;
                        blasting = true;
                        // Wicked woody reads the zoom state, plays its lock sound, zooms and
                        // enters its magic state together at +0.5 s. It adds the row lock at +2 s
                        // and idles at +4 s.
                        bool curZoomOutMode = false;
                        LeanTween.delayedCall(0.5f, delegate
                        {
                            curZoomOutMode = isZoomedOutMode;
                            audioManagerObj.GetComponent<AudioManager>().playWoodyBossLockSound();
                            zoomCamera(false);
                            EvilWickedWoody.getInstance().magicState();
                        });
                        LeanTween.delayedCall(2f, delegate
                        {
                            addRowLock(curZoomOutMode);
                        });
                        LeanTween.delayedCall(4f, delegate
                        {
                            EvilWickedWoody.getInstance().idleState();
                            blasting = false;
                            if (playerHasZoomed)
                            {
                                if (!playerZoomedOutStatus)
                                {
                                    zoomCamera(true);
                                }
                            }
                            else
                            {
                                zoomCamera(true);
                            }
                        });
                    }
                    else if (LevelData.levelNo == CHUBBY_CHIEF_BOSS_LEVEL)
                    {
                        lastCageAddCounter = 0;
                        blasting = true;
                        LeanTween.delayedCall(0.5f, delegate
                        {
                            zoomCamera(false);
                        });
                        LeanTween.delayedCall(1.5f, delegate
                        {
                            EvilChubbyChief.getInstance().capoieraState();
                        });
                        LeanTween.delayedCall(2.5f, delegate
                        {
                            // Random.Range(0, 3) yields 0, 1 or 2, selecting cage, concrete or
                            // invisible. Cage and concrete receive false for their zoom argument
                            // rather than a captured value.
                            int choice = UnityEngine.Random.Range(0, 3);
                            if (choice == 0)
                            {
                                addCageElement(false);
                            }
                            else if (choice == 1)
                            {
                                addConcreteElement(false);
                            }
                            else if (choice == 2)
                            {
                                addInvisibleElement();
                            }
                        });
                        LeanTween.delayedCall(4f, delegate
                        {
                            EvilChubbyChief.getInstance().idleState();
                            blasting = false;
                            if (playerHasZoomed)
                            {
                                if (!playerZoomedOutStatus)
                                {
                                    zoomCamera(true);
                                }
                            }
                            else
                            {
                                zoomCamera(true);
                            }
                        });
                        // A second clearing of blasting and zoom restore runs at +5.5 s, 1.5 s
                        // after the one at +4 s.
                        LeanTween.delayedCall(5.5f, delegate
                        {
                            blasting = false;
                            if (playerHasZoomed)
                            {
                                if (!playerZoomedOutStatus)
                                {
                                    zoomCamera(true);
                                }
                            }
                            else
                            {
                                zoomCamera(true);
                            }
                        });
                    }
                });
            });
        }
        // Runs synchronously, before any of the delayed callbacks above have fired.
        changeOffsetFlat();
    }
}
