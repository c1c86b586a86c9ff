using UnityEngine;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour
{
    // BED elements brought down to the bottom of their column so far.
    int BEDCollected;
    // The cubes the player has had in view. A plain cube that falls into view for the first time takes its colour
    // there, as a new cube does: in the hidden rows, where it was made, no match is ever checked.
    HashSet<GameObject> seen = new HashSet<GameObject>();

    // Gravity after destroyCubes: in every column the cubes fall into the emptied cells, passing the cells
    // that stay in place (caged, concrete, invisible); a BED element that reaches the bottom is collected and
    // its column falls again. The cells left empty at the top of the hidden rows get new cubes of the level's
    // colours, picked as generateRandomColor picks them, and every cube is tweened into its cell.
    public void doTheShifting()
    {
        // Every cube now in the visible rows counts as seen before anything falls, so only cubes
        // that come down from the hidden rows in this shift get a new colour below.
        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {
                seen.Add(cubes[i, j]);
            }
        }
        // the cube the last shot pushed out of view
        seen.Add(cubes[InputManager.shootedColumn, LevelData.noOfCubeRows]);
        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            fall(i);
            // Only the lowest cell that can move is checked. A BED element there is collected and
            // the column falls again, which may bring another BED element down to the same cell.
            for (int j = 0; j < LevelData.noOfRows; j++)
            {
                if (cubes[i, j] != null && staysInPlace(cubes[i, j]))
                {
                    continue;
                }
                while (cubes[i, j] != null && isBED(cubes[i, j]))
                {
                    collectBED(i, j);
                    fall(i);
                }
                break;
            }
            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {
                if (cubes[i, j] != null && !seen.Contains(cubes[i, j]) && cubes[i, j].GetComponent<Cube>().cubeType <= Cube.Type.Color8)
                {
                    GameObject hidden = cubes[i, j];
                    // The cell is emptied before newCube picks a colour, so the hidden cube's own
                    // colour counts in no neighbour's match check.
                    cubes[i, j] = null;
                    cubes[i, j] = newCube(i, j);
                    cubes[i, j].transform.parent = columns[i].transform;
                    // The new cube starts where the hidden one stood, so its tween into the cell
                    // runs from there.
                    cubes[i, j].transform.localPosition = hidden.transform.localPosition;
                    cubes[i, j].transform.localScale = hidden.transform.localScale;
                    nullifyCube(hidden);
                }
            }
        }
        // Columns are filled from the bottom up, so each new cube's colour is picked against the
        // cells below it, which are already filled.
        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            for (int j = 0; j < LevelData.noOfRows; j++)
            {
                if (cubes[i, j] == null)
                {
                    cubes[i, j] = newCubeOnTop(i, j);
                }
            }
        }
        updateCubePositions();
    }

    /// <summary>
    /// Packs the movable cubes of column i down into the lowest cells that don't stay in place,
    /// keeping their order, and leaves the remaining free cells null. With rows 0 to 4, row 2
    /// concrete and cubes in rows 1 and 4, the cubes go to rows 0 and 1, and rows 3 and 4 end up
    /// empty.
    /// </summary>
    void fall(int i)
    {
        List<int> freeRows = new List<int>();
        List<GameObject> falling = new List<GameObject>();
        for (int j = 0; j < LevelData.noOfRows; j++)
        {
            if (cubes[i, j] != null && staysInPlace(cubes[i, j]))
            {
                continue;
            }
            freeRows.Add(j);
            if (cubes[i, j] != null)
            {
                falling.Add(cubes[i, j]);
            }
        }
        for (int k = 0; k < freeRows.Count; k++)
        {
            int j = freeRows[k];
            cubes[i, j] = null;
            if (k < falling.Count)
            {
                cubes[i, j] = falling[k];
                cubes[i, j].GetComponent<Cube>().x = i;
                cubes[i, j].GetComponent<Cube>().y = j;
            }
        }
    }

    // A new cube for cell (i, j), waiting above the column's hidden rows.
    GameObject newCubeOnTop(int i, int j)
    {
        GameObject cube = newCube(i, j);
        // The cube made here is marked unseen, so it takes its colour again when it falls into
        // view.
        seen.Remove(cube);

        // The cube is placed 3 units above the top hidden row. In gameMode 0 it is also scaled as
        // that row.
        int top = LevelData.noOfRows - 1;
        float position = defaultPositionY + top * incrPositionY;
        float scale = defaultScale;
        if (LevelData.gameMode == 0)
        {
            position = defaultPosition + top * incrPosition + getIncrementPos(top);
            scale = defaultScale + top * incrementScale;
        }
        cube.transform.parent = columns[i].transform;
        cube.transform.localPosition = new Vector3(0, position + 3, 0);
        cube.transform.localScale = new Vector3(scale, scale, scale);
        cube.transform.localRotation = Quaternion.identity;
        return cube;
    }

    // A cube for cell (i, j) of a level colour that makes no match with the cubes around the cell, as
    // generateRandomColor picks one.
    GameObject newCube(int i, int j)
    {
        List<int> colors = new List<int>();
        for (int zz = 0; zz < LevelData.maxColors; zz++)
        {
            if (!isCreatingMatch(i, j, LevelData.levelColors[zz]))
            {
                colors.Add(LevelData.levelColors[zz]);
            }
        }
        // When every colour would make a match, any level colour is allowed, so a cube is always
        // made.
        if (colors.Count == 0)
        {
            colors.AddRange(LevelData.levelColors);
        }
        GameObject cube = makeNewCube(colors[UnityEngine.Random.Range(0, colors.Count)]);
        cube.GetComponent<Cube>().x = i;
        cube.GetComponent<Cube>().y = j;
        return cube;
    }

    // As isCreatingMatches: a cube of this colour in the empty cell (x, y) would have two neighbours of its
    // colour, or give one of them a second.
    bool isCreatingMatch(int x, int y, int color)
    {
        int matchesFound = 0;
        foreach (GameObject neighbour in neighbours(x, y))
        {
            if (neighbour != null && checkCubeType(neighbour.GetComponent<Cube>().cubeType) == color)
            {
                matchesFound++;
                // sameAround counts the neighbour's own neighbours. Cell (x, y) is empty when
                // newCube asks, so one more of the colour there makes three with the new cube.
                if (sameAround(neighbour.GetComponent<Cube>().x, neighbour.GetComponent<Cube>().y, color) > 0)
                {
                    return true;
                }
            }
        }
        return matchesFound > 1;
    }

    int sameAround(int x, int y, int color)
    {
        int same = 0;
        foreach (GameObject neighbour in neighbours(x, y))
        {
            if (neighbour != null && checkCubeType(neighbour.GetComponent<Cube>().cubeType) == color)
            {
                same++;
            }
        }
        return same;
    }

    // The cells left and right in the ring, below and above in the column.
    List<GameObject> neighbours(int x, int y)
    {
        List<GameObject> around = new List<GameObject>();
        // Left and right wrap around the ring: column 0's left neighbour is the last column. Rows
        // don't wrap. Null cells are included, and callers skip them.
        around.Add(cubes[x == 0 ? LevelData.noOfPartitions - 1 : x - 1, y]);
        around.Add(cubes[x == LevelData.noOfPartitions - 1 ? 0 : x + 1, y]);
        if (y > 0)
        {
            around.Add(cubes[x, y - 1]);
        }
        if (y < LevelData.noOfRows - 1)
        {
            around.Add(cubes[x, y + 1]);
        }
        return around;
    }

    bool staysInPlace(GameObject cube)
    {
        Cube c = cube.GetComponent<Cube>();
        return c.isCaged || c.cubeType == Cube.Type.Concrete || c.cubeType == Cube.Type.Invisible
            || c.cubeType == Cube.Type.Invisible_Blocker || c.cubeType == Cube.Type.Invisible_Seperator;
    }

    bool isBED(GameObject cube)
    {
        Cube.Type type = cube.GetComponent<Cube>().cubeType;
        return type == Cube.Type.BED1 || type == Cube.Type.BED2 || type == Cube.Type.BED3;
    }

    void collectBED(int i, int j)
    {
        AudioManager.PlayBEDRemoved();
        // The effect reads the cube's position and type before nullifyCube releases it.
        EffectManager.PlayBEDEffect(cubes[i, j].transform.position, cubes[i, j].GetComponent<Cube>().cubeType);
        stopBEDColumn(i);
        BEDCollected++;
        nullifyCube(cubes[i, j]);
        cubes[i, j] = null;
    }

    // The stripes, bombs and magic balls left on the grid.
    public int getSpecialCount()
    {
        int count = 0;
        for (int i = 0; i < LevelData.noOfPartitions; i++)
        {
            for (int j = 0; j < LevelData.noOfCubeRows; j++)
            {
                int cubeColor = getCubeColor(cubes[i, j].GetComponent<Cube>().cubeType);
                if (cubeColor >= COLOR1_H_COLOR && cubeColor <= COLOR8_B_COLOR || cubeColor == MAGIC_BALL_COLOR)
                {
                    count++;
                }
            }
        }
        return count;
    }

    // After the matches settle, and when the time runs out: a met target shows "level completed" and
    // goes on to Jamming Time (and the victory screen); no moves or time left without it is the defeat.
    public void checkForLevelEnd()
    {
        // The end of a level is shown only once; later calls do nothing.
        if (targetCleared || showingLevelEnd)
        {
            return;
        }
        bool cleared = false;
        if (LevelData.targetMode == (int)Target.Score)
        {
            cleared = LevelData.currentScore >= LevelData.targetScore[0];
        }
        else if (LevelData.targetMode == (int)Target.Clear)
        {
            cleared = LevelData.currentFrozen <= 0;
        }
        else if (LevelData.targetMode == (int)Target.BED)
        {
            cleared = BEDCollected >= BEDTotalElements;
        }
        else if (LevelData.targetMode == (int)Target.Collect)
        {
            cleared = true;
            for (int a = 0; a < LevelData.uniqueCollectorNo; a++)
            {
                // The target is not met while entry [a, 1] of any collector is still above zero.
                if (LevelData.targetCollectX[a, 1] > 0)
                {
                    cleared = false;
                }
            }
        }

        if (cleared)
        {
            showingLevelEnd = true;
            jammingTime.showLevelCompleted();
            // The current burstCounter is the mark the delayed start compares against.
            startJTWhenSettled(burstCounter);
        }
        else if (LevelData.isTimeLevel ? LevelData.currentTime <= 0 : LevelData.currentMoves <= 0)
        {
            levelEndDefeat.keepPlayingCounter++;
            levelEndDefeat.showLevelEndDefeat();
            showingLevelEnd = true;
        }
    }

    // Jamming Time starts when the matches still running from the last shot (a bomb's or a stripe's own
    // checks) have settled: no match check for 2 seconds.
    void startJTWhenSettled(int checks)
    {
        LeanTween.delayedCall(2f, () =>
        {
            // A match check ran during the wait, so the 2 seconds start again from the new counter
            // value. This repeats until one full wait passes with no check.
            if (burstCounter != checks)
            {
                startJTWhenSettled(burstCounter);
                return;
            }
            targetCleared = true;
            jammingTime.StartJT();
        });
    }
}
