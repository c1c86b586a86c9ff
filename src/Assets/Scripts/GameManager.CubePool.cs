/*
 * Pre-creates every cube GameObject a level can need, hands out free ones on request, and destroys
 * them all when the game ends. initializeCubes sizes each cube type's pool in MAX_CUBE_POOL_INDEX
 * and fills cubePools with inactive instances. It must run before makeNewCube or
 * makeNewCubeForBurst, which read both of those static fields. A pooled cube counts as free while
 * its transform has no parent, so callers mark a cube as in use by parenting it. destroyGameWheel
 * releases the whole grid, and the two sprite getters read art from the singleton instance.
 */
using UnityEngine;

public partial class GameManager : MonoBehaviour
{

	/* Initialize all cubes for future use.
	 * cubePools[color, index] holds the pre-created, inactive cubes of each color. */
	private void initializeCubes()
	{
		// Every type constant used below indexes both MAX_CUBE_POOL_INDEX and cubePrefabs, so each
		// must be smaller than the prefab count.
		NO_OF_CUBES = cubePrefabs.Length;
		MAX_CUBE_POOL_INDEX = new int[NO_OF_CUBES];
		//cubes corresponding to color 0 .. 7 get LevelData.TOTAL_CUBE_SPACES,
		//the other variants of these colors get LevelData.TOTAL_CUBE_SPACES/4

		for (int i = 0; i < 8; i++)
		{
			// With TOTAL_CUBE_SPACES = 64, each of the eight base colors may hold 64 cubes, and
			// each of its H and B variants may hold 16.
			MAX_CUBE_POOL_INDEX[ i] = LevelData.TOTAL_CUBE_SPACES;
			// A variant's type is its base color plus a fixed offset, so base color 3 maps to 3 +
			// COLOR1_H_COLOR and 3 + COLOR1_B_COLOR. The fill loops below rely on the same
			// mapping.
			MAX_CUBE_POOL_INDEX[ i + COLOR1_H_COLOR] = LevelData.TOTAL_CUBE_SPACES / 4;
			MAX_CUBE_POOL_INDEX[ i + COLOR1_B_COLOR] = LevelData.TOTAL_CUBE_SPACES / 4;

		}

		MAX_CUBE_POOL_INDEX[MAGIC_BALL_COLOR] = LevelData.TOTAL_CUBE_SPACES / 4;  //Magic Ball
		if (LevelData.containsConcrete)
		{
			// A cap of 0 means the fill loop creates nothing for this type, and makeNewCube then
			// returns null for it.
			MAX_CUBE_POOL_INDEX[CONCRETE_COLOR] = LevelData.GRID_SPACES; //Concrete Block
		}
		else
		{
			MAX_CUBE_POOL_INDEX[CONCRETE_COLOR] = 0; //case no concrete blocks
		}
		//invisible blocks
		if (LevelData.containsInvisible)
		{
			//allocate empty space
			MAX_CUBE_POOL_INDEX[INVISIBLE_COLOR] = LevelData.GRID_SPACES;
		}
		else
		{
			//case no invisble blocks
			MAX_CUBE_POOL_INDEX[INVISIBLE_COLOR] = 0;
		}
		if (LevelData.containsInvisibleBlocker)
		{
			//allocate empty space
			MAX_CUBE_POOL_INDEX[INVISIBLE_BLOCK_COLOR] = LevelData.GRID_SPACES;
		}
		else
		{
			//case no invisble blocks
			MAX_CUBE_POOL_INDEX[INVISIBLE_BLOCK_COLOR] = 0;
		}
		if (LevelData.containsInvisibleSeperator)
		{
			//allocate empty space
			MAX_CUBE_POOL_INDEX[INVISIBLE_SEPERATOR_COLOR] = LevelData.GRID_SPACES;
		}
		else
		{
			//case no invisble blocks
			MAX_CUBE_POOL_INDEX[INVISIBLE_SEPERATOR_COLOR] = 0;
		}
		// Allows five cubes beyond the level's target count, so a target of 12 gives a pool of 17.
		if (LevelData.containsBED1)
		{
			//allocate empty space
			MAX_CUBE_POOL_INDEX[BED1_COLOR] = LevelData.targetElementsBED[0] + 5;
		}
		else
		{
			//case no bed blocks
			MAX_CUBE_POOL_INDEX[BED1_COLOR] = 0;
		}
		if (LevelData.containsBED2)
		{
			//allocate empty space
			MAX_CUBE_POOL_INDEX[BED2_COLOR] = LevelData.targetElementsBED[1] + 5;
		}
		else
		{
			//case no bed blocks
			MAX_CUBE_POOL_INDEX[BED2_COLOR] = 0;
		}
		if (LevelData.containsBED3)
		{
			//allocate empty space
			MAX_CUBE_POOL_INDEX[BED3_COLOR] = LevelData.targetElementsBED[2] + 5;
		}
		else
		{
			//case no bed blocks
			MAX_CUBE_POOL_INDEX[BED3_COLOR] = 0;
		}

		//2D Array of all game cube combinations
		cubePools = new GameObject[ NO_OF_CUBES, LevelData.TOTAL_CUBE_SPACES];

		//fill the pools for the level colors
		for (int i = 0; i < LevelData.levelColors.Length; i++)
		{
			// Only the level's own colors and their variants are created, so every other color row
			// stays null. Every cap must fit within TOTAL_CUBE_SPACES, the grid's second
			// dimension, or the index j goes out of range.
			for (int j = 0; j < MAX_CUBE_POOL_INDEX[LevelData.levelColors[i]]; j++)
			{
				//create our cubes
				cubePools[LevelData.levelColors[i], j] = Instantiate(cubePrefabs[ LevelData.levelColors[i]], Vector3.zero, Quaternion.identity) as GameObject;
				// The name gives the type and slot, such as "COLOR3: 12".
				cubePools[LevelData.levelColors[i], j].name = "COLOR" + LevelData.levelColors[i] + ": " + j;
				cubePools[LevelData.levelColors[i], j].GetComponent<Cube>().initCube();

				// Pooled cubes stay inactive until a caller activates them, and they have no
				// parent, which marks them as free for makeNewCube.
				cubePools[LevelData.levelColors[i], j].SetActive(false);
				// Only the base-color loop turns off the Animator. The variant and special-type
				// loops leave it as the prefab sets it.
				cubePools[LevelData.levelColors[i], j].GetComponent<Animator>().enabled = false;
			}

		}

		for (int i = 0; i < LevelData.levelColors.Length; i++)
		{
			// Reads the cap at base color + COLOR1_H_COLOR, which was set to a quarter of
			// TOTAL_CUBE_SPACES above.
			for (int j = 0; j < MAX_CUBE_POOL_INDEX[LevelData.levelColors[i] + COLOR1_H_COLOR]; j++)
			{
				//create our cubes
				cubePools[LevelData.levelColors[i] + COLOR1_H_COLOR, j] = Instantiate(cubePrefabs[ LevelData.levelColors[i] + COLOR1_H_COLOR], Vector3.zero, Quaternion.identity) as GameObject;
				cubePools[LevelData.levelColors[i] + COLOR1_H_COLOR, j].name = "COLOR" + LevelData.levelColors[i] + "_H: " + j;
				cubePools[LevelData.levelColors[i] + COLOR1_H_COLOR, j].GetComponent<Cube>().initCube();

				cubePools[LevelData.levelColors[i] + COLOR1_H_COLOR, j].SetActive(false);
			}

		}

		for (int i = 0; i < LevelData.levelColors.Length; i++)
		{
			for (int j = 0; j < MAX_CUBE_POOL_INDEX[LevelData.levelColors[i] + COLOR1_B_COLOR]; j++)
			{
				//create our cubes
				cubePools[LevelData.levelColors[i] + COLOR1_B_COLOR, j] = Instantiate(cubePrefabs[ LevelData.levelColors[i] + COLOR1_B_COLOR], Vector3.zero, Quaternion.identity) as GameObject;
				cubePools[LevelData.levelColors[i] + COLOR1_B_COLOR, j].name = "COLOR" + LevelData.levelColors[i] + "_B: " + j;
				cubePools[LevelData.levelColors[i] + COLOR1_B_COLOR, j].GetComponent<Cube>().initCube();

				cubePools[LevelData.levelColors[i] + COLOR1_B_COLOR, j].SetActive(false);
			}

		}

		//Concrete Block
		for (int i = 0; i < MAX_CUBE_POOL_INDEX[CONCRETE_COLOR]; i++)
		{
			//create our cubes
			cubePools[ CONCRETE_COLOR, i] = Instantiate(cubePrefabs[ CONCRETE_COLOR], Vector3.zero, Quaternion.identity) as GameObject;
			cubePools[CONCRETE_COLOR, i].name = "CONCRETE: " + i;
			cubePools[CONCRETE_COLOR, i].GetComponent<Cube>().initCube();

			cubePools[CONCRETE_COLOR, i].SetActive(false);
		}

		//Special Magic Ball
		for (int i = 0; i < MAX_CUBE_POOL_INDEX[MAGIC_BALL_COLOR]; i++)
		{
			//create our cubes
			cubePools[ MAGIC_BALL_COLOR, i] = Instantiate(cubePrefabs[ MAGIC_BALL_COLOR], Vector3.zero, Quaternion.identity) as GameObject;
			cubePools[MAGIC_BALL_COLOR, i].name = "MAGIC_BALL: " + i;
			cubePools[MAGIC_BALL_COLOR, i].GetComponent<Cube>().initCube();

			cubePools[MAGIC_BALL_COLOR, i].SetActive(false);
		}
		//INVISIBLE
		for (int i = 0; i < MAX_CUBE_POOL_INDEX[INVISIBLE_COLOR]; i++)
		{
			//create our cubes
			cubePools[ INVISIBLE_COLOR, i] = Instantiate(cubePrefabs[ INVISIBLE_COLOR], Vector3.zero, Quaternion.identity) as GameObject;
			cubePools[INVISIBLE_COLOR, i].name = "INVISIBLE: " + i;
			cubePools[INVISIBLE_COLOR, i].GetComponent<Cube>().initCube();

			cubePools[INVISIBLE_COLOR, i].SetActive(false);
		}

		//INVISIBLE
		for (int i = 0; i < MAX_CUBE_POOL_INDEX[INVISIBLE_BLOCK_COLOR]; i++)
		{
			//create our cubes
			cubePools[ INVISIBLE_BLOCK_COLOR, i] = Instantiate(cubePrefabs[ INVISIBLE_BLOCK_COLOR], Vector3.zero, Quaternion.identity) as GameObject;
			cubePools[INVISIBLE_BLOCK_COLOR, i].name = "INVISIBLE_BLOCK: " + i;
			cubePools[INVISIBLE_BLOCK_COLOR, i].GetComponent<Cube>().initCube();

			cubePools[INVISIBLE_BLOCK_COLOR, i].SetActive(false);
		}

		//INVISIBLE
		for (int i = 0; i < MAX_CUBE_POOL_INDEX[INVISIBLE_SEPERATOR_COLOR]; i++)
		{
			//create our cubes
			cubePools[ INVISIBLE_SEPERATOR_COLOR, i] = Instantiate(cubePrefabs[ INVISIBLE_SEPERATOR_COLOR], Vector3.zero, Quaternion.identity) as GameObject;
			cubePools[INVISIBLE_SEPERATOR_COLOR, i].name = "INVISIBLE_SEPERATOR: " + i;
			cubePools[INVISIBLE_SEPERATOR_COLOR, i].GetComponent<Cube>().initCube();

			cubePools[INVISIBLE_SEPERATOR_COLOR, i].SetActive(false);
		}



		//BED1
		for (int i = 0; i < MAX_CUBE_POOL_INDEX[BED1_COLOR]; i++)
		{
			//create our cubes
			cubePools[BED1_COLOR, i] = Instantiate(cubePrefabs[BED1_COLOR], Vector3.zero, Quaternion.identity) as GameObject;
			cubePools[BED1_COLOR, i].name = "BED1_: " + i;
			cubePools[BED1_COLOR, i].GetComponent<Cube>().initCube();

			cubePools[BED1_COLOR, i].SetActive(false);
		}
		//BED2
		for (int i = 0; i < MAX_CUBE_POOL_INDEX[BED2_COLOR]; i++)
		{
			//create our cubes
			cubePools[BED2_COLOR, i] = Instantiate(cubePrefabs[BED2_COLOR], Vector3.zero, Quaternion.identity) as GameObject;
			cubePools[BED2_COLOR, i].name = "BED2: " + i;
			cubePools[BED2_COLOR, i].GetComponent<Cube>().initCube();

			cubePools[BED2_COLOR, i].SetActive(false);
		}
		//BED3
		for (int i = 0; i < MAX_CUBE_POOL_INDEX[BED3_COLOR]; i++)
		{
			//create our cubes
			cubePools[BED3_COLOR, i] = Instantiate(cubePrefabs[BED3_COLOR], Vector3.zero, Quaternion.identity) as GameObject;
			cubePools[BED3_COLOR, i].name = "BED3: " + i;
			cubePools[BED3_COLOR, i].GetComponent<Cube>().initCube();

			cubePools[BED3_COLOR, i].SetActive(false);
		}

	}

	/* Fetches a free cube of the given type from the pools and resets it. */
	public static GameObject makeNewCube(int cubeType)
	{
		// Returns the first free cube of cubeType, scanning slots from 0 up to that type's cap.
		GameObject ret = null;
		for (int i = 0; i < MAX_CUBE_POOL_INDEX[cubeType]; i++)
		{
			// The null check skips the rows of colors the level doesn't use. A parentless cube is
			// treated as free, so one that was handed out but never parented is found again on the
			// next call.
			if (cubePools[ cubeType, i] != null && cubePools[ cubeType, i].transform.parent == null)
			{
				ret = cubePools[ cubeType, i];
				ret.GetComponent<Cube>().toBeDestroyed = false;
				ret.GetComponent<Cube>().x = 0;
				ret.GetComponent<Cube>().y = 0;
				ret.GetComponent<Cube>().isCaged = false;
				ret.GetComponent<Cube>().isColorSwap = false;
				ret.GetComponent<Cube>().isLocked = false;
				ret.transform.position = Vector3.zero;
				ret.transform.rotation = Quaternion.identity;
				ret.transform.localScale = new Vector3(1f, 1f, 1f);
				// The cube leaves the pool still parentless and so still looks free. The caller
				// must parent it before the next request, or the same object is returned twice.
				ret.transform.parent = null;
				break;
			}
		}
		// The result is null when the cap is 0 or when every cube of the type already has a
		// parent.
		return ret;
	}


	/// <summary>
	/// Finds a free cube by the same rule as makeNewCube, but clears only the flags. It keeps the
	/// cube's x, y, position, rotation and scale from its last use.
	/// </summary>
	public static GameObject makeNewCubeForBurst(int cubeType)
	{
		GameObject ret = null;
		for (int i = 0; i < MAX_CUBE_POOL_INDEX[cubeType]; i++)
		{
			if (cubePools[ cubeType, i] != null && cubePools[ cubeType, i].transform.parent == null)
			{
				ret = cubePools[ cubeType, i];
				ret.GetComponent<Cube>().toBeDestroyed = false;
				ret.GetComponent<Cube>().isCaged = false;
				ret.GetComponent<Cube>().isColorSwap = false;
				ret.GetComponent<Cube>().isLocked = false;

				break;
			}
		}
		return ret;
	}

	/* Cleans up all the pooled cubes */
	public void destroyGameWheel()
	{
		// Walks the full grid, including slots left null because their type is unused or its cap
		// is smaller than the grid width.
		for (int i = 0; i < cubePools.GetLength(0); i++)
		{
			for (int j = 0; j < cubePools.GetLength(1); j++)
			{
				Destroy(cubePools[i, j]);
			}
		}
	}

	public static Sprite getBEDSprite(int spriteNo)
	{
		// spriteNo indexes bedSprites on the instance returned by getInstance().
		return getInstance().bedSprites[spriteNo];
	}


	public static Sprite getButtonSprite(int spriteNo)
	{
		// Uses spriteNo as a cube type and returns the sprite of the first SpriteRenderer found on
		// that prefab or its children.
		return getInstance().cubePrefabs[spriteNo].GetComponentInChildren<SpriteRenderer>().sprite;
	}

}
