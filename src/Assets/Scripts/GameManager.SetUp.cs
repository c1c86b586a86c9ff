using UnityEngine.UI;
using UnityEngine;
using System;
using UnityEngine.Advertisements;
using System.Runtime.InteropServices;
#if UNITY_IPHONE
using UnityEngine.iOS;
#endif
#if UNITY_ANDROID
using MiniJSON;
#endif
public partial class GameManager : MonoBehaviour{
	private void setUpWheel()
	{
		if (LevelData.gameMode == 0)
		{
			nextBaseUp.gameObject.transform.localPosition = baseNextUpCircularPos;
			xNextShooterPos = xNextShooterPosCircular;
			yNextShooterPos = yNextShooterPosCircular;
		}
		else
		{
			nextBaseUp.gameObject.transform.localPosition = baseNextUpFlatPos;
			xNextShooterPos = xNextShooterPosFlat;
			yNextShooterPos = yNextShooterPosFlat;
		}

		if (LevelData.gameMode == 0)
		{
			partitions = new GameObject[LevelData.noOfPartitions];
			for (int partitionIndex = 0; partitionIndex < LevelData.noOfPartitions; partitionIndex++)
			{
				partitions[partitionIndex] = (GameObject)Instantiate(partitionPrefab, new Vector3(0f, shooter.transform.position.y + 12f, 0f), Quaternion.identity);
				partitions[partitionIndex].transform.parent = theGameWheel.transform;
			}
			angleOfRotation = 360 / LevelData.noOfPartitions;
			for (int rotateIndex = 0; rotateIndex < LevelData.noOfPartitions; rotateIndex++)
			{
				partitions[rotateIndex].transform.RotateAround(shooter.transform.position, Vector3.forward, angleOfRotation * rotateIndex + angleOfRotation / 2f);
			}
			columns = new GameObject[LevelData.noOfPartitions];
			for (int columnIndex = 0; columnIndex < LevelData.noOfPartitions; columnIndex++)
			{
				columns[columnIndex] = (GameObject)Instantiate(spawnerAxis, Vector3.zero, Quaternion.identity);
				columns[columnIndex].transform.parent = theGameWheel.transform;
			}
			hintShootAtColumns = new GameObject[LevelData.noOfPartitions];
			for (int hintIndex = 0; hintIndex < LevelData.noOfPartitions; hintIndex++)
			{
				hintShootAtColumns[hintIndex] = (GameObject)Instantiate(hintToShoot, columns[hintIndex].transform);
				hintShootAtColumns[hintIndex].GetComponent<hintPointerScript>().changeMat();
			}
			cubes = new GameObject[LevelData.noOfPartitions, LevelData.noOfRows];
			frozen = new GameObject[LevelData.noOfPartitions, LevelData.noOfRows];
			concrete = new GameObject[LevelData.noOfPartitions, LevelData.noOfRows];
			wheelBase = new GameObject[LevelData.noOfPartitions, LevelData.noOfCubeRows];
			int dataIndex = 0;
			for (int column = 0; column < LevelData.noOfPartitions; column++)
			{
				for (int row = 0; row < LevelData.noOfRows; row++)
				{
					float scale = defaultScale + row * incrementScale;
					float position = defaultPosition + row * incrPosition + getIncrementPos(row);
					if (row < LevelData.noOfCubeRows && LevelData.containsConcrete)
					{
						concreteRef = Resources.Load<GameObject>("Prefabs/Concrete/Concrete_" + LevelData.noOfPartitions + "x" + LevelData.noOfCubeRows + "_" + row);
						concrete[column, row] = (GameObject)Instantiate(concreteRef, Vector3.zero, Quaternion.identity);
						concrete[column, row].GetComponent<Concrete>().x = column;
						concrete[column, row].GetComponent<Concrete>().y = row;
						concrete[column, row].GetComponent<Concrete>().concreteLevel = 0;
						concrete[column, row].SetActive(false);
						concrete[column, row].transform.parent = columns[column].transform;
						concrete[column, row].transform.localPosition = new Vector3(0f, position, -0.6f);
						concrete[column, row].transform.localScale = new Vector3(1f, 1f, 1f);
					}
					if (LevelData.levelData[dataIndex, 0] == 9 || LevelData.levelData[dataIndex, 0] == 18 || LevelData.levelData[dataIndex, 0] == 27)
					{
						dataIndex++;
					}
					else
					{
						int randomColor = UnityEngine.Random.Range(0, LevelData.maxColors);
						randomColor = LevelData.levelColors[randomColor];
						if (LevelData.levelData[dataIndex, 0] == 1)
						{
							cubes[column, row] = makeNewCube(COLOR1_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 2)
						{
							cubes[column, row] = makeNewCube(COLOR2_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 3)
						{
							cubes[column, row] = makeNewCube(COLOR3_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 4)
						{
							cubes[column, row] = makeNewCube(COLOR4_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 5)
						{
							cubes[column, row] = makeNewCube(COLOR5_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 6)
						{
							cubes[column, row] = makeNewCube(COLOR6_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 7)
						{
							cubes[column, row] = makeNewCube(COLOR7_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 8)
						{
							cubes[column, row] = makeNewCube(COLOR8_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 9)
						{
							cubes[column, row] = makeNewCube(randomColor);
						}
						else if (LevelData.levelData[dataIndex, 0] == 10)
						{
							cubes[column, row] = makeNewCube(COLOR1_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 11)
						{
							cubes[column, row] = makeNewCube(COLOR2_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 12)
						{
							cubes[column, row] = makeNewCube(COLOR3_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 13)
						{
							cubes[column, row] = makeNewCube(COLOR4_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 14)
						{
							cubes[column, row] = makeNewCube(COLOR5_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 15)
						{
							cubes[column, row] = makeNewCube(COLOR6_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 16)
						{
							cubes[column, row] = makeNewCube(COLOR7_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 17)
						{
							cubes[column, row] = makeNewCube(COLOR8_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 18)
						{
							cubes[column, row] = makeNewCube(randomColor + COLOR1_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 19)
						{
							cubes[column, row] = makeNewCube(COLOR1_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 20)
						{
							cubes[column, row] = makeNewCube(COLOR2_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 21)
						{
							cubes[column, row] = makeNewCube(COLOR3_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 22)
						{
							cubes[column, row] = makeNewCube(COLOR4_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 23)
						{
							cubes[column, row] = makeNewCube(COLOR5_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 24)
						{
							cubes[column, row] = makeNewCube(COLOR6_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 25)
						{
							cubes[column, row] = makeNewCube(COLOR7_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 26)
						{
							cubes[column, row] = makeNewCube(COLOR8_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 27)
						{
							cubes[column, row] = makeNewCube(randomColor + COLOR1_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 28)
						{
							cubes[column, row] = makeNewCube(CONCRETE_COLOR);
							cubes[column, row].GetComponent<Concrete>().concreteLevel = 1;
							concrete[column, row].GetComponent<Concrete>().concreteLevel = 1;
							concrete[column, row].SetActive(true);
						}
						else if (LevelData.levelData[dataIndex, 0] == 29)
						{
							cubes[column, row] = makeNewCube(CONCRETE_COLOR);
							cubes[column, row].GetComponent<Concrete>().concreteLevel = 2;
							concrete[column, row].GetComponent<Concrete>().concreteLevel = 2;
							concrete[column, row].SetActive(true);
						}
						else if (LevelData.levelData[dataIndex, 0] == 30)
						{
							cubes[column, row] = makeNewCube(CONCRETE_COLOR);
							cubes[column, row].GetComponent<Concrete>().concreteLevel = 3;
							concrete[column, row].GetComponent<Concrete>().concreteLevel = 3;
							concrete[column, row].SetActive(true);
						}
						else if (LevelData.levelData[dataIndex, 0] == 31)
						{
							cubes[column, row] = makeNewCube(CONCRETE_COLOR);
							cubes[column, row].GetComponent<Concrete>().concreteLevel = 4;
							concrete[column, row].GetComponent<Concrete>().concreteLevel = 4;
							concrete[column, row].SetActive(true);
						}
						else if (LevelData.levelData[dataIndex, 0] == 32)
						{
							cubes[column, row] = makeNewCube(INVISIBLE_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 33)
						{
							cubes[column, row] = makeNewCube(INVISIBLE_BLOCK_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 34)
						{
							cubes[column, row] = makeNewCube(INVISIBLE_SEPERATOR_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 35)
						{
							cubes[column, row] = makeNewCube(BED1_COLOR);
							cubes[column, row].GetComponent<Cube>().setActiveBED(true, UnityEngine.Random.Range(0.2f, 0.5f));
							LevelData.elementsBEDCount[0]--;
							BEDOnGrid++;
							BEDOnGridSpawned++;
						}
						else if (LevelData.levelData[dataIndex, 0] == 36)
						{
							cubes[column, row] = makeNewCube(BED2_COLOR);
							cubes[column, row].GetComponent<Cube>().setActiveBED(true, UnityEngine.Random.Range(0.8f, 1.2f));
							LevelData.elementsBEDCount[1] -= 1;
							BEDOnGrid++;
							BEDOnGridSpawned++;
						}
						else if (LevelData.levelData[dataIndex, 0] == 37)
						{
							cubes[column, row] = makeNewCube(BED3_COLOR);
							cubes[column, row].GetComponent<Cube>().setActiveBED(true, UnityEngine.Random.Range(1.3f, 1.5f));
							LevelData.elementsBEDCount[2] -= 1;
							BEDOnGrid++;
							BEDOnGridSpawned++;
						}
						cubes[column, row].GetComponent<Cube>().x = column;
						cubes[column, row].GetComponent<Cube>().y = row;
						if (row >= LevelData.noOfCubeRows)
						{
							position = defaultPosition + (LevelData.noOfCubeRows + 1) * incrPosition + getIncrementPos(LevelData.noOfCubeRows + 1);
							scale = defaultScale + (LevelData.noOfCubeRows + 1) * incrementScale;
						}
						cubes[column, row].transform.localPosition = new Vector3(0f, position + 15f, 0f);
						cubes[column, row].transform.localRotation = Quaternion.identity;
						cubes[column, row].transform.localScale = new Vector3(scale * 2f, scale * 2f, scale * 2f);
						cubes[column, row].SetActive(false);
						if (LevelData.levelData[dataIndex, 1] != 0)
						{
							cubes[column, row].GetComponent<Cube>().setActiveCaged(true);
							cubes[column, row].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel = LevelData.levelData[dataIndex, 1];
						}
						if (row < LevelData.noOfCubeRows && LevelData.targetMode == 1)
						{
							frozenRef = Resources.Load<GameObject>("Prefabs/Frozen/Frozen_" + LevelData.noOfPartitions + "x" + LevelData.noOfCubeRows + "_" + row);
							frozen[column, row] = (GameObject)Instantiate(frozenRef, Vector3.zero, Quaternion.identity);
							frozen[column, row].GetComponent<Frozen>().x = column;
							frozen[column, row].GetComponent<Frozen>().y = row;
							frozen[column, row].GetComponent<Frozen>().freezeLevel = LevelData.levelData[dataIndex, 2];
							frozen[column, row].transform.parent = columns[column].transform;
							frozen[column, row].transform.localPosition = new Vector3(0f, position + 15f, 1f);
							frozen[column, row].transform.localScale = new Vector3(1f, 1f, 1f);
							if (frozen[column, row].GetComponent<Frozen>().freezeLevel > 0)
							{
								LevelData.currentFrozen++;
							}
						}
						if (row >= LevelData.noOfCubeRows)
						{
							cubes[column, row].SetActive(false);
						}
						dataIndex++;
						if (cubes[column, row] != null)
						{
							cubes[column, row].transform.parent = columns[column].transform;
						}
						if (row < LevelData.noOfCubeRows)
						{
							wheelBase[column, row] = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/WheelPattern/" + LevelData.noOfPartitions + "x" + LevelData.noOfCubeRows + "/" + LevelData.noOfPartitions + "x" + LevelData.noOfCubeRows + "_0" + (row + 1)), Vector3.zero, Quaternion.identity);
							wheelBase[column, row].transform.parent = columns[column].transform;
							float baseOffsetY = 0f;
							if (LevelData.noOfCubeRows == 3)
							{
								baseOffsetY = -0.15f * row;
							}
							else if (LevelData.noOfCubeRows == 4)
							{
								baseOffsetY = -0.1f * row;
							}
							else if (LevelData.noOfCubeRows == 5)
							{
								baseOffsetY = -0.1f * row;
							}
							wheelBase[column, row].transform.localPosition = new Vector3(0f, baseOffsetY, 0f);
							wheelBase[column, row].transform.localRotation = Quaternion.identity;
							wheelBase[column, row].transform.localScale = Vector3.zero;
							if (cubes[column, row].GetComponent<Cube>().cubeType == Cube.Type.Invisible || cubes[column, row].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || cubes[column, row].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator)
							{
								wheelBase[column, row].gameObject.SetActive(false);
							}
							else
							{
								wheelBase[column, row].gameObject.SetActive(true);
							}
						}
					}
				}
			}
			fillRandomCubes();
			if (LevelData.targetMode == 1)
			{
				objectivesDisplay.frozenDisplay.GetComponentInChildren<Text>().text = LevelData.currentFrozen + string.Empty;
			}
			for (int columnIndex = 0; columnIndex < LevelData.noOfPartitions; columnIndex++)
			{
				columns[columnIndex].transform.RotateAround(pivot, Vector3.forward, angleOfRotation * columnIndex);
			}
			int startPartition = LevelData.randomPartionsAtStart[UnityEngine.Random.Range(0, LevelData.randomPartionsAtStart.Length)];
			theGameWheel.transform.localRotation = Quaternion.Euler(0f, 0f, -startPartition * angleOfRotation);
			columnOnTop = startPartition;
		}
		else if (LevelData.gameMode == 1)
		{
			columns = new GameObject[LevelData.noOfPartitions];
			for (int columnIndex = 0; columnIndex < LevelData.noOfPartitions; columnIndex++)
			{
				columns[columnIndex] = (GameObject)Instantiate(spawnerAxis, Vector3.zero, Quaternion.identity);
				columns[columnIndex].transform.parent = flatPatternBase.transform;
			}
			hintShootAtColumns = new GameObject[LevelData.noOfPartitions];
			for (int hintIndex = 0; hintIndex < LevelData.noOfPartitions; hintIndex++)
			{
				hintShootAtColumns[hintIndex] = (GameObject)Instantiate(hintToShoot, columns[hintIndex].transform);
				hintShootAtColumns[hintIndex].GetComponent<hintPointerScript>().changeMat();
				hintShootAtColumns[hintIndex].transform.localPosition = new Vector3(0f, pointerHintPosY, 0f);
			}
			flatBufferColumn = (GameObject)Instantiate(spawnerAxis, Vector3.zero, Quaternion.identity);
			flatBufferColumn.transform.parent = flatPatternBase.transform;
			flatBufferColumn.SetActive(false);
			cubes = new GameObject[LevelData.noOfPartitions, LevelData.noOfRows];
			frozen = new GameObject[LevelData.noOfPartitions, LevelData.noOfRows];
			flatBGCubes = new GameObject[LevelData.noOfPartitions, LevelData.noOfCubeRows];
			concrete = new GameObject[LevelData.noOfPartitions, LevelData.noOfCubeRows];
			int dataIndex = 0;
			firstIndex = 0;
			lastIndex = LevelData.noOfPartitions - 1;
			for (int column = 0; column < LevelData.noOfPartitions; column++)
			{
				for (int row = 0; row < LevelData.noOfRows; row++)
				{
					float scale = defaultScale + row * incrementScale;
					float position = defaultPositionY + row * incrPositionY;
					if (row < LevelData.noOfCubeRows && LevelData.containsConcrete)
					{
						concreteRef = Resources.Load<GameObject>("Prefabs/Concrete/Concrete_Square");
						concrete[column, row] = (GameObject)Instantiate(concreteRef, Vector3.zero, Quaternion.identity);
						concrete[column, row].GetComponent<Concrete>().x = column;
						concrete[column, row].GetComponent<Concrete>().y = row;
						concrete[column, row].GetComponent<Concrete>().concreteLevel = 0;
						concrete[column, row].SetActive(false);
						concrete[column, row].transform.parent = columns[column].transform;
						concrete[column, row].transform.localPosition = new Vector3(0f, position, -0.6f);
						concrete[column, row].transform.localScale = new Vector3(1f, 1f, 1f);
					}
					if (LevelData.levelData[dataIndex, 0] == 9 || LevelData.levelData[dataIndex, 0] == 18 || LevelData.levelData[dataIndex, 0] == 27)
					{
						dataIndex++;
					}
					else
					{
						int randomColor = UnityEngine.Random.Range(0, LevelData.maxColors);
						randomColor = LevelData.levelColors[randomColor];
						if (LevelData.levelData[dataIndex, 0] == 1)
						{
							cubes[column, row] = makeNewCube(COLOR1_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 2)
						{
							cubes[column, row] = makeNewCube(COLOR2_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 3)
						{
							cubes[column, row] = makeNewCube(COLOR3_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 4)
						{
							cubes[column, row] = makeNewCube(COLOR4_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 5)
						{
							cubes[column, row] = makeNewCube(COLOR5_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 6)
						{
							cubes[column, row] = makeNewCube(COLOR6_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 7)
						{
							cubes[column, row] = makeNewCube(COLOR7_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 8)
						{
							cubes[column, row] = makeNewCube(COLOR8_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 9)
						{
							cubes[column, row] = makeNewCube(randomColor);
						}
						else if (LevelData.levelData[dataIndex, 0] == 10)
						{
							cubes[column, row] = makeNewCube(COLOR1_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 11)
						{
							cubes[column, row] = makeNewCube(COLOR2_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 12)
						{
							cubes[column, row] = makeNewCube(COLOR3_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 13)
						{
							cubes[column, row] = makeNewCube(COLOR4_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 14)
						{
							cubes[column, row] = makeNewCube(COLOR5_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 15)
						{
							cubes[column, row] = makeNewCube(COLOR6_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 16)
						{
							cubes[column, row] = makeNewCube(COLOR7_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 17)
						{
							cubes[column, row] = makeNewCube(COLOR8_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 18)
						{
							cubes[column, row] = makeNewCube(randomColor + COLOR1_H_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 19)
						{
							cubes[column, row] = makeNewCube(COLOR1_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 20)
						{
							cubes[column, row] = makeNewCube(COLOR2_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 21)
						{
							cubes[column, row] = makeNewCube(COLOR3_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 22)
						{
							cubes[column, row] = makeNewCube(COLOR4_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 23)
						{
							cubes[column, row] = makeNewCube(COLOR5_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 24)
						{
							cubes[column, row] = makeNewCube(COLOR6_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 25)
						{
							cubes[column, row] = makeNewCube(COLOR7_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 26)
						{
							cubes[column, row] = makeNewCube(COLOR8_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 27)
						{
							cubes[column, row] = makeNewCube(randomColor + COLOR1_B_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 28)
						{
							cubes[column, row] = makeNewCube(CONCRETE_COLOR);
							cubes[column, row].GetComponent<Concrete>().concreteLevel = 1;
							concrete[column, row].GetComponent<Concrete>().concreteLevel = 1;
							concrete[column, row].SetActive(true);
						}
						else if (LevelData.levelData[dataIndex, 0] == 29)
						{
							cubes[column, row] = makeNewCube(CONCRETE_COLOR);
							cubes[column, row].GetComponent<Concrete>().concreteLevel = 2;
							concrete[column, row].GetComponent<Concrete>().concreteLevel = 2;
							concrete[column, row].SetActive(true);
						}
						else if (LevelData.levelData[dataIndex, 0] == 30)
						{
							cubes[column, row] = makeNewCube(CONCRETE_COLOR);
							cubes[column, row].GetComponent<Concrete>().concreteLevel = 3;
							concrete[column, row].GetComponent<Concrete>().concreteLevel = 3;
							concrete[column, row].SetActive(true);
						}
						else if (LevelData.levelData[dataIndex, 0] == 31)
						{
							cubes[column, row] = makeNewCube(CONCRETE_COLOR);
							cubes[column, row].GetComponent<Concrete>().concreteLevel = 4;
							concrete[column, row].GetComponent<Concrete>().concreteLevel = 4;
							concrete[column, row].SetActive(true);
						}
						else if (LevelData.levelData[dataIndex, 0] == 32)
						{
							cubes[column, row] = makeNewCube(INVISIBLE_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 33)
						{
							cubes[column, row] = makeNewCube(INVISIBLE_BLOCK_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 34)
						{
							cubes[column, row] = makeNewCube(INVISIBLE_SEPERATOR_COLOR);
						}
						else if (LevelData.levelData[dataIndex, 0] == 35)
						{
							cubes[column, row] = makeNewCube(BED1_COLOR);
							cubes[column, row].GetComponent<Cube>().setActiveBED(true, UnityEngine.Random.Range(0.2f, 0.5f));
							LevelData.elementsBEDCount[0]--;
							BEDOnGrid++;
							BEDOnGridSpawned++;
						}
						else if (LevelData.levelData[dataIndex, 0] == 36)
						{
							cubes[column, row] = makeNewCube(BED2_COLOR);
							cubes[column, row].GetComponent<Cube>().setActiveBED(true, UnityEngine.Random.Range(0.8f, 1.2f));
							LevelData.elementsBEDCount[1] -= 1;
							BEDOnGrid++;
							BEDOnGridSpawned++;
						}
						else if (LevelData.levelData[dataIndex, 0] == 37)
						{
							cubes[column, row] = makeNewCube(BED3_COLOR);
							cubes[column, row].GetComponent<Cube>().setActiveBED(true, UnityEngine.Random.Range(1.3f, 1.5f));
							LevelData.elementsBEDCount[2] -= 1;
							BEDOnGrid++;
							BEDOnGridSpawned++;
						}
						if (row < LevelData.noOfCubeRows && concrete[column, row] != null)
						{
							concrete[column, row].transform.localScale = Vector3.zero;
						}
						cubes[column, row].GetComponent<Cube>().x = column;
						cubes[column, row].GetComponent<Cube>().y = row;
						scale = defaultScale;
						position = defaultPositionY + row * incrPositionY;
						if (row < LevelData.noOfCubeRows)
						{
							flatBGCubes[column, row] = (GameObject)Instantiate(flatBaseSprite, Vector3.zero, Quaternion.identity);
							flatBGCubes[column, row].transform.parent = columns[column].transform;
							flatBGCubes[column, row].transform.localPosition = new Vector3(0f, position, 0f);
							flatBGCubes[column, row].transform.localScale = new Vector3(0f, 0f, 0f);
							if (cubes[column, row].GetComponent<Cube>().cubeType == Cube.Type.Invisible || cubes[column, row].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || cubes[column, row].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator)
							{
								flatBGCubes[column, row].SetActive(false);
							}
						}
						cubes[column, row].transform.localPosition = new Vector3(0f, position + 20f, 0f);
						cubes[column, row].transform.localRotation = Quaternion.identity;
						cubes[column, row].transform.localScale = new Vector3(scale, scale, scale);
						if (LevelData.levelData[dataIndex, 1] != 0)
						{
							cubes[column, row].GetComponent<Cube>().setActiveCaged(true);
							cubes[column, row].GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel = LevelData.levelData[dataIndex, 1];
						}
						if (row < LevelData.noOfCubeRows && LevelData.targetMode == 1)
						{
							frozenRef = Resources.Load<GameObject>("Prefabs/Frozen/Frozen_Flat");
							frozen[column, row] = (GameObject)Instantiate(frozenRef, Vector3.zero, Quaternion.identity);
							frozen[column, row].GetComponent<Frozen>().x = column;
							frozen[column, row].GetComponent<Frozen>().y = row;
							frozen[column, row].GetComponent<Frozen>().freezeLevel = LevelData.levelData[dataIndex, 2];
							frozen[column, row].transform.parent = columns[column].transform;
							frozen[column, row].transform.localPosition = new Vector3(0f, position + 20f, 1f);
							frozen[column, row].transform.localScale = new Vector3(1f, 1f, 1f);
							if (frozen[column, row].GetComponent<Frozen>().freezeLevel > 0)
							{
								LevelData.currentFrozen++;
							}
							if (cubes[column, row].GetComponent<Cube>().cubeType == Cube.Type.Invisible || cubes[column, row].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Blocker || cubes[column, row].GetComponent<Cube>().cubeType == Cube.Type.Invisible_Seperator)
							{
								frozen[column, row].SetActive(false);
							}
						}
						if (row >= LevelData.noOfCubeRows)
						{
							cubes[column, row].SetActive(false);
						}
						dataIndex++;
						if (cubes[column, row] != null)
						{
							cubes[column, row].transform.parent = columns[column].transform;
						}
					}
				}
			}
			fillRandomCubes();
			flatHighlighter.transform.localScale = Vector3.zero;
			flatBufferColumnBGs = new GameObject[LevelData.noOfCubeRows];
			if (LevelData.targetFrozen > 0)
			{
				flatBufferColumnFrozens = new GameObject[LevelData.noOfCubeRows];
			}
			if (LevelData.containsConcrete)
			{
				flatBufferColumnConcretes = new GameObject[LevelData.noOfCubeRows];
			}
			flatBufferColumnCubes = new GameObject[LevelData.noOfRows];
			for (int bufferRow = 0; bufferRow < LevelData.noOfCubeRows; bufferRow++)
			{
				float bufferScale = defaultScale;
				float bufferPosition = defaultPositionY + bufferRow * incrPositionY;
				flatBufferColumnBGs[bufferRow] = (GameObject)Instantiate(flatBaseSprite, Vector3.zero, Quaternion.identity);
				flatBufferColumnBGs[bufferRow].transform.parent = flatBufferColumn.transform;
				flatBufferColumnBGs[bufferRow].transform.localPosition = new Vector3(0f, bufferPosition, 0f);
				flatBufferColumnBGs[bufferRow].transform.localScale = new Vector3(bufferScale, bufferScale, bufferScale);
				if (LevelData.targetFrozen > 0)
				{
					flatBufferColumnFrozens[bufferRow] = (GameObject)Instantiate(frozenRef, Vector3.zero, Quaternion.identity);
					flatBufferColumnFrozens[bufferRow].GetComponent<Frozen>().x = 0;
					flatBufferColumnFrozens[bufferRow].GetComponent<Frozen>().y = 0;
					flatBufferColumnFrozens[bufferRow].GetComponent<Frozen>().freezeLevel = 0;
					flatBufferColumnFrozens[bufferRow].transform.parent = flatBufferColumn.transform;
					flatBufferColumnFrozens[bufferRow].transform.localPosition = new Vector3(0f, bufferPosition, 1f);
					flatBufferColumnFrozens[bufferRow].transform.localScale = new Vector3(1f, 1f, 1f);
				}
				if (LevelData.containsConcrete)
				{
					flatBufferColumnConcretes[bufferRow] = (GameObject)Instantiate(concreteRef, Vector3.zero, Quaternion.identity);
					flatBufferColumnConcretes[bufferRow].GetComponent<Concrete>().x = 0;
					flatBufferColumnConcretes[bufferRow].GetComponent<Concrete>().y = 0;
					flatBufferColumnConcretes[bufferRow].GetComponent<Concrete>().concreteLevel = 0;
					flatBufferColumnConcretes[bufferRow].transform.parent = flatBufferColumn.transform;
					flatBufferColumnConcretes[bufferRow].transform.localPosition = new Vector3(0f, bufferPosition, -0.6f);
					flatBufferColumnConcretes[bufferRow].transform.localScale = new Vector3(1f, 1f, 1f);
				}
			}
			if (LevelData.targetMode == 1)
			{
				objectivesDisplay.frozenDisplay.GetComponentInChildren<Text>().text = LevelData.currentFrozen + string.Empty;
			}
			for (int columnIndex = 0; columnIndex < LevelData.noOfPartitions; columnIndex++)
			{
				columns[columnIndex].transform.position = new Vector3(defaultPositionX + incrPositionX * columnIndex, 0f, 0f);
			}
			flatBufferColumn.transform.position = new Vector3(0f, 0f, 0f);
			flatHighlighter.transform.localPosition = new Vector3(columns[columnOnTop].transform.position.x, 0f, 0f);
			shooter.transform.position = new Vector3(columns[columnOnTop].transform.position.x, 0f, 0f);
			shooter.transform.localPosition = new Vector3(0.55f, -0.15f, 0f);
			shooter.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			if (LevelData.gameMode == 0)
			{
				nextBaseUp.color = new Color(0.21960784f, 0.3019608f, 0.54509807f);
			}
			else
			{
				nextBaseUp.color = Color.white;
			}
			int middleColumn = LevelData.noOfPartitions / 2;
			if (middleColumn - LevelData.noOfPartitions / 2 >= 0)
			{
				firstIndex = middleColumn - LevelData.noOfPartitions / 2;
			}
			else
			{
				firstIndex = LevelData.noOfPartitions - (LevelData.noOfPartitions / 2 - middleColumn);
			}
			if (middleColumn + (LevelData.noOfPartitions - 1) / 2 < LevelData.noOfPartitions)
			{
				lastIndex = middleColumn + (LevelData.noOfPartitions - 1) / 2;
			}
			else
			{
				lastIndex = (LevelData.noOfPartitions - 1) / 2 + middleColumn - LevelData.noOfPartitions;
			}
			columnOnTop = middleColumn;
			int currentColumn = firstIndex;
			for (int slot = 0; slot < LevelData.noOfPartitions; slot++)
			{
				columns[currentColumn].transform.localPosition = new Vector3(defaultPositionX + incrPositionX * slot, columns[currentColumn].transform.localPosition.y, columns[currentColumn].transform.localPosition.z);
				if (currentColumn == LevelData.noOfPartitions - 1)
				{
					currentColumn = 0;
				}
				else
				{
					currentColumn++;
				}
			}
		}
		stopColumnHints();
		stopAllBEDColumns();
	}
}
