/*
 * Searches the cube grid for a move hint and handles the BED bonus elements. calculateHints tries
 * columns in turn, starting one past columnOnTop and moving backwards. For each column it
 * simulates a drop of the shooter cube: it routes around caged or concrete cells, shifts visible
 * cubes down the path and places the shooter. It then runs checkMatch over the changed grid, which
 * fills the shared matches dictionary. The first group of three or more is marked as the hint. The
 * grid is then restored from a snapshot and matches is cleared before the next column or the
 * column hint.
 */
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	/*
	 * Find how many matches are there to be cleared so that
	 * hint can be shown.
	 */

	void calculateHints () 
	{
		// Being fixed at 1, the search starts one column past columnOnTop and steps backwards, for
		// example with 8 partitions and columnOnTop 7, i=0 gives 8, which wraps to 0, and i=1
		// gives 7.
		int matchDataIndex = 1;

		for (int i = 0; i < LevelData.noOfPartitions; i++) {
			int pickFromCol = columnOnTop + matchDataIndex - i;
			
			// One wrap in each direction fixes an index that is off by one full turn of the wheel.
			if (pickFromCol >= LevelData.noOfPartitions) {
				pickFromCol -= LevelData.noOfPartitions;
			}
			if (pickFromCol < 0) {
				pickFromCol += LevelData.noOfPartitions;
			}
			
			if(LevelData.rowLockingOn && rowLocked[pickFromCol])
				continue;//if  row is locked this shud be ignored

			// Snapshot of the grid, so the simulated moves below can be undone at the end of each
			// column's pass whether or not a hint is found.
			GameObject[,] tempCubes = new GameObject[LevelData.noOfPartitions, LevelData.noOfRows];
			
			//assign all current values to our temp array
			for (int a = 0; a < LevelData.noOfPartitions; a++) {
				for (int b = 0; b < LevelData.noOfRows; b++) {
					tempCubes [a, b] = cubes [a, b];
				}
			}
			
			int firstVisibleRow = 0;
			
			// If every cube row of this column is invisible, firstVisibleRow stays 0.
			for (int k = 0; k < LevelData.noOfCubeRows; k++) {
				if (cubes [pickFromCol, k].GetComponent<Cube>().cubeType != Cube.Type.Invisible &&
				    cubes [pickFromCol, k].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker &&
				    cubes [pickFromCol, k].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator) {
					firstVisibleRow = k;
					break;
				}
			}
			
			int[] pathColumns = new int[LevelData.noOfRows];
			int[] pathRows = new int[LevelData.noOfRows];
			
			int pathColumn = pickFromCol;
			bool blocked = false;
			
			// Each row takes over the previous row's path column, and a caged or concrete cell
			// pushes the path left first, then right, wrapping at the ends, for example a blocked
			// cell in column 0 tries column noOfPartitions-1.
			for (int j = 0; j < LevelData.noOfRows; j++) {
				if (cubes[pathColumn,j].GetComponent<Cube>().isCaged || cubes[pathColumn,j].GetComponent<Cube>().cubeType == Cube.Type.Concrete) {
					
					int rightColumn, leftColumn;
					
					if (pathColumn == 0) {
						leftColumn = LevelData.noOfPartitions - 1;
					} else {
						leftColumn = pathColumn - 1;
					}
					
					if (pathColumn == LevelData.noOfPartitions - 1) {
						rightColumn = 0;
					} else {
						rightColumn = pathColumn + 1;
					}
					
					if (!cubes[leftColumn,j].GetComponent<Cube>().isCaged && cubes[leftColumn,j].GetComponent<Cube>().cubeType != Cube.Type.Concrete) {
						pathColumn = leftColumn;
					} else if (!cubes[rightColumn,j].GetComponent<Cube>().isCaged && cubes[rightColumn,j].GetComponent<Cube>().cubeType != Cube.Type.Concrete) {
						pathColumn = rightColumn;
					} else {
						//Both left and right E is concrete or caged.
						//So, no matches and shooter cube will never reach last row.
						//skip this column as no hints are possible from it.
						blocked = true;
						break;
					}
				}
				
				pathColumns [j] = pathColumn;
				pathRows [j] = j;			
			}
			
			if (blocked)
				continue;
			
			// Walks up from the second-to-last row and copies each visible cube of the picked
			// column to the next visible cell below it on the path, and if none is found,
			// landingRow keeps its default of 1.
			for (int j = LevelData.noOfRows - 2; j >= firstVisibleRow; j--) {
				if (cubes[pickFromCol, j] != null && cubes[pickFromCol, j].GetComponent<Cube>().cubeType != Cube.Type.Invisible &&
				    cubes[pickFromCol, j].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker &&
				    cubes[pickFromCol, j].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator) {
					int landingRow = 1;
					for (int k = 1; j + k < LevelData.noOfRows; k++) {
						if (cubes[pathColumns[j + k], pathRows[j + k]].GetComponent<Cube>().cubeType != Cube.Type.Invisible &&
						    cubes[pathColumns[j + k], pathRows[j + k]].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Blocker &&
						    cubes[pathColumns[j + k], pathRows[j + k]].GetComponent<Cube>().cubeType != Cube.Type.Invisible_Seperator) {
							landingRow = j + k;
							break;
						}
					}
					// The source cell keeps its reference, so the cube briefly sits in both cells
					// until the snapshot is restored.
					cubes [pathColumns [landingRow], pathRows [landingRow]] = cubes [pathColumns [j], pathRows [j]];
				}
			}
			

			// The shooter takes the path cell of the first visible row, and that path column is
			// remembered as the column the hint tells the player to shoot.
			cubes [pathColumns [firstVisibleRow], pathRows [firstVisibleRow]] = shooterCube;
			hintShootAtIndex = pathColumns[firstVisibleRow];
			
			for (int q = 0; q < LevelData.noOfPartitions; q++) {
				for (int w = 0; w < LevelData.noOfCubeRows; w++) {
					// Uses the same column order as the outer loop, so the match scan starts at
					// the same column.
					int checkColumn = columnOnTop + matchDataIndex - q;
					
					if (checkColumn >= LevelData.noOfPartitions) {
						checkColumn -= LevelData.noOfPartitions;
					}
					if (checkColumn < 0) {
						checkColumn += LevelData.noOfPartitions;
					}
				
					int cubeTypeCheck = checkCubeType(cubes[checkColumn,w].GetComponent<Cube>().cubeType);									
				
					bool isInMatchList = false;						
				
					// Cells already inside a recorded group are skipped, and group z's members sit
					// under keys like "match" + z + j, for example "match01" for z=0, j=1.
					if (matches.Count > 0) {
						for (int z = 0; z < (int)matches ["matches"].x; z++) {						
							countKey = "match" + z + "Count";						
							for (int j = 0; j < matches[countKey].x; j++) {							
								if (matches  [("match" + z + System.String.Empty + j)] == new Vector3(checkColumn, w, cubeTypeCheck)) {									
									isInMatchList = true;
								}
							}
						}
					}
					
					if (isInMatchList == false) {						
						// These shared counters must be reset before each checkMatch call, or the
						// result of one scan would carry into the next.
						checkAll = 0;
						checkVal = 0;	
						matchSize = 0;
						
						checkMatch(checkColumn, w, 0, 3);					
					}
				}
			}
			
			
			// Only the first group with more than two cubes becomes the hint, because the break
			// stops the loop there.
			for (int z = 0; z < (int)matches ["matches"].x; z++) {			
				countKey = "match" + z + "Count";			
				if (!matches.ContainsKey(countKey)) {
					continue;
				}
				if (matches [countKey].x > 2) {					
					hintCubes = new GameObject[(int)matches [countKey].x];
					
					int hintIndex = 0;
					
					for (int m = 0; m < (int)matches [countKey].x; m++) {
						string str = "match" + z + System.String.Empty + m;
						int x = (int) matches [str].x;
						int y = (int)matches [str].y;
						
						hintCubes [hintIndex] = cubes[x,y];
						cubes [x, y].GetComponent<Cube> ().isHint = true;
						// Game mode 0 highlights the wheelBase backgrounds, and every other mode
						// highlights flatBGCubes.
						if (LevelData.gameMode == 0) {
							wheelBase [x, y].GetComponent<wheelBaseScript> ().isHint = true;
							wheelBase [x, y].GetComponent<wheelBaseScript> ().animateColor (cubes [x, y].GetComponent<Cube> ().cubeType);
						}else{
							flatBGCubes [x, y].GetComponent<wheelBaseScript> ().isHint = true;
							flatBGCubes[x, y].GetComponent<wheelBaseScript> ().animateColor (cubes [x, y].GetComponent<Cube> ().cubeType);
						}
						hintIndex++;
					}
	
					hintFound = true;
					break;
				}
			}					

			// Puts back the grid exactly as it was, undoing the shifts and the placed shooter.
			for (int a = 0; a < LevelData.noOfPartitions; a++) {
				for (int b = 0; b < LevelData.noOfRows; b++) {
					 
					cubes [a, b] = tempCubes [a, b];
				}
			}
			
			// Cleared after each column so the next column's scan starts with no recorded groups,
			// and once a hint is shown no more columns are tried.
			matches.Clear();
			if(hintFound)
			{
				showColumnHint(hintShootAtIndex, false);
				break;
			}
		}
	}
 
	void removeDuplicateHints ()
	{
	}

	/// <summary>
	/// Moves down the column one row at a time past empty or BED cells, stores the first row that
	/// qualifies in randomJMain, and returns that cube.
	/// </summary>
	GameObject checkEligibleForBED (int CubeX, int CubeY)
	{
		if (cubes[CubeX, CubeY] == null || cubes[CubeX, CubeY].GetComponent<Cube>().cubeType == Cube.Type.BED1 ||
		    cubes[CubeX, CubeY].GetComponent<Cube>().cubeType == Cube.Type.BED2 || 
		    cubes[CubeX, CubeY].GetComponent<Cube>().cubeType == Cube.Type.BED3) {
			CubeY++;
			return checkEligibleForBED (CubeX, CubeY);
		} else {
			randomJMain = CubeY;
			return cubes [CubeX, CubeY];
		}
	}

	void initBEDElementVal ()
	{
		BEDTotalElements = 0;
		// The counter array gets one slot for each target element of all three BED types combined.
		BEDTotalElements = LevelData.targetElementsBED[0] + LevelData.targetElementsBED[1] + LevelData.targetElementsBED[2];

		BEDElementsCount = new int[BEDTotalElements];
		for(int a = 0; a < BEDElementsCount.Length; a++)
		{
			BEDElementsCount[a] = 0;
		}
	}

	/// <summary>
	/// Each trigger is used up on this call, but an element is only made when its recorded row is
	/// the last row, after which its coordinates reset to -1.
	/// </summary>
	void addBEDElement()
	{
		if(triggerBed1)
		{
			if(bed1J == LevelData.noOfRows - 1)
			{		
				makeBEDElement(bed1I, bed1J, BED1_COLOR);			
				bed1I = -1;
				bed1J = -1;
			}	
			triggerBed1 = false;
		}
		if(triggerBed2)
		{
			if(bed2J == LevelData.noOfRows - 1)
			{		
				makeBEDElement(bed2I, bed2J, BED2_COLOR);			
				bed2I = -1;
				bed2J = -1;
			}
			triggerBed2 = false;
		}
		if(triggerBed3)
		{
			if(bed3J == LevelData.noOfRows - 1)
			{		
				makeBEDElement(bed3I, bed3J, BED3_COLOR);			
				bed3I = -1;
				bed3J = -1;
			}
			triggerBed3 = false;
		}
	}

	/// <summary>
	/// Replaces the cell with a new cube of bedType and parents it to its column, for example in
	/// mode 1 with randomJ=2 the position is defaultPositionY + 2*incrPositionY + 2 and the scale
	/// is defaultScale.
	/// </summary>
	public void makeBEDElement(int randomI, int randomJ, int bedType)
	{
		nullifyCube(cubes[randomI, randomJ]);
		cubes[randomI, randomJ] = makeNewCube(bedType);//may need a new cube
		cubes[randomI, randomJ].GetComponent<Cube>().x = randomI;
		cubes[randomI, randomJ].GetComponent<Cube>().y = randomJ;
		cubes[randomI, randomJ].transform.parent = columns [randomI].transform;				
		
		float position = 0.0f;
		float scale = 0.0f;
		if(LevelData.gameMode == 0)
		{
			position = defaultPosition + randomJ * incrPosition + getIncrementPos (randomJ);
			scale = defaultScale + randomJ * incrementScale;
		}
		else if(LevelData.gameMode == 1)
		{
			position = defaultPositionY + randomJ * incrPositionY;
			scale = defaultScale;
		}
		
		position += 2;//for making powers to go on top of stack.

		// The transform set here belongs to the cube at row noOfCubeRows of this column, not to
		// the cube at row randomJ.
		cubes [randomI, LevelData.noOfCubeRows].transform.localPosition = new Vector3 (0, position, 0);
		cubes [randomI, LevelData.noOfCubeRows].transform.localScale = new Vector3 (scale, scale, scale);
	}

	void animateCantUsePickBED(GameObject obj)
	{
		Debug.Log ("Animate Cannot use pick on BED Element !");
	}

	void testCheckBomb()
	{}
}
