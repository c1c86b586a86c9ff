/* LevelData: the current level (read from Resources/Levels/level_N.txt) and the state of one attempt.
 *
 * Level file format (plain text; blank lines and everything after '#' are ignored):
 *   Header: key=value pairs, several may share a line, separated by spaces.
 *     mode=0|1            gameMode: 0 wheel, 1 flat
 *     target=0..3         targetMode: 0 score, 1 clear the frozen cells, 2 bring the BED elements down, 3 collect colours
 *     partitions=P        columns of the wheel (9, 12, 15, 18, 21) or of the flat grid (3, 5, 7, 9, 11)
 *     cubeRows=R          visible rows
 *     rows=N              all rows, the hidden refill rows above the visible ones included (2*R)
 *     colors=a,b,..       levelColors, as cube types 0..7
 *     shooter=t           shooterAtStart, a cube type from colors
 *     start=c,c,..        randomPartionsAtStart: columns one of which is on top at start (wheel)
 *     moves=M | time=S    move limit, or seconds for a time level
 *     stars=s1,s2,s3      targetScore: the scores of the three stars
 *     bed=b1,b2,b3        optional: targetElementsBED, the BED1..3 elements to bring down
 *     collect=TxC,TxC     optional: up to 4 pairs, cube type T (from colors) 'x' count C to collect
 *     rowLock=1           optional: rowLockingOn
 *   Then the line "grid:" and P lines, one per column, each with N cells from row 0 (nearest the shooter) up.
 *   A cell is code[/cage[/freeze]]: cage level 0..2 and freeze level 0..2 default to 0.
 *   Codes: 1-8 colour, 9 random colour, 10-17 stripe, 18 random stripe, 19-26 bomb, 27 random bomb,
 *   28-31 concrete of level 1-4, 32 invisible, 33 invisible blocker, 34 invisible separator, 35-37 BED1-3.
 */
using System;
using UnityEngine;

public static class LevelData
{
	// definition of the level
	public static int levelNo;
	public static int gameMode;
	public static int targetMode;
	public static int noOfPartitions;
	public static int noOfRows;
	public static int noOfCubeRows;
	public static int[,] levelData;
	public static int[] levelColors;
	public static int maxColors;
	public static int[] randomPartionsAtStart;
	public static int shooterAtStart;
	public static bool isTimeLevel;
	public static int targetMoves;
	public static int targetTime;
	public static int[] targetScore = new int[3];
	public static int targetFrozen;
	public static int[] targetElementsBED = new int[3];
	public static int[,] targetCollectX = new int[4, 2];
	public static int uniqueCollectorNo;
	public static bool rowLockingOn;
	public static bool containsCage;
	public static bool containsConcrete;
	public static bool containsInvisible;
	public static bool containsInvisibleBlocker;
	public static bool containsInvisibleSeperator;
	public static bool containsBED1;
	public static bool containsBED2;
	public static bool containsBED3;
	public static bool bombPowerUpEnabled = true;
	public static bool stripesPowerUpEnabled = true;
	public static bool colorSwapPowerUpEnabled = true;
	public static bool magicBallPowerUpEnabled = true;
	public static string currentLevelObj = "";
	public static string shortCurrentLevelObj = "";
	public static int GRID_SPACES;
	public static int TOTAL_CUBE_SPACES;

	// state of the attempt
	public static int currentMoves;
	public static float currentTime;
	public static int currentScore;
	public static int currentFrozen;
	public static int[] elementsBEDCount = new int[3];
	public static int noBurstCounter;
	public static bool bombBoosterUsed;
	public static bool stripeBoosterUsed;

	// bookkeeping of the attempt
	public static int levelNoFromInGame;
	public static int extraMoves;
	public static int starsEarned;
	public static int packetsCleared;
	public static int beforeScore;
	public static int clearedInMoves;
	public static int csBoosterUsed;
	public static int magicBoosterUsed;
	public static int pickBoosterUsed;
	public static int shuffleBoosterUsed;
	public static string clearedInTime = "";
	public static string bedCondition = "";
	public static string collectCondition = "";
	public static string wonOrLost = "";

	public static void readLevel(int levelNo)
	{
		LevelData.levelNo = levelNo;
		// the optional keys fall back to none
		targetMoves = 0;
		targetTime = 0;
		targetElementsBED = new int[3];
		targetCollectX = new int[4, 2];
		uniqueCollectorNo = 0;
		rowLockingOn = false;

		string[] lines = Resources.Load<TextAsset>("Levels/level_" + levelNo).text.Split('\n');
		int column = -1;
		foreach (string rawLine in lines)
		{
			string line = rawLine;
			int comment = line.IndexOf('#');
			if (comment >= 0)
			{
				line = line.Substring(0, comment);
			}
			line = line.Trim();
			if (line.Length == 0)
			{
				continue;
			}
			if (line == "grid:")
			{
				levelData = new int[noOfPartitions * noOfRows, 3];
				column = 0;
				continue;
			}
			string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (column >= 0)
			{
				for (int row = 0; row < noOfRows; row++)
				{
					string[] parts = tokens[row].Split('/');
					for (int k = 0; k < parts.Length; k++)
					{
						levelData[column * noOfRows + row, k] = int.Parse(parts[k]);
					}
				}
				column++;
				continue;
			}
			foreach (string token in tokens)
			{
				string[] pair = token.Split('=');
				readValue(pair[0], pair[1]);
			}
		}

		maxColors = levelColors.Length;
		isTimeLevel = targetTime > 0;
		GRID_SPACES = noOfPartitions * noOfCubeRows;
		TOTAL_CUBE_SPACES = noOfPartitions * noOfRows;

		containsCage = false;
		containsConcrete = false;
		containsInvisible = false;
		containsInvisibleBlocker = false;
		containsInvisibleSeperator = false;
		containsBED1 = targetElementsBED[0] > 0;
		containsBED2 = targetElementsBED[1] > 0;
		containsBED3 = targetElementsBED[2] > 0;
		targetFrozen = 0;
		for (int i = 0; i < noOfPartitions * noOfRows; i++)
		{
			int code = levelData[i, 0];
			if (code >= 28 && code <= 31)
			{
				containsConcrete = true;
			}
			if (code == 32)
			{
				containsInvisible = true;
			}
			if (code == 33)
			{
				containsInvisibleBlocker = true;
			}
			if (code == 34)
			{
				containsInvisibleSeperator = true;
			}
			if (code == 35)
			{
				containsBED1 = true;
			}
			if (code == 36)
			{
				containsBED2 = true;
			}
			if (code == 37)
			{
				containsBED3 = true;
			}
			if (levelData[i, 1] > 0)
			{
				containsCage = true;
			}
			// the game freezes only the visible cells, and only when the target is to clear them
			if (targetMode == 1 && i % noOfRows < noOfCubeRows && levelData[i, 2] > 0)
			{
				targetFrozen++;
			}
		}

		makeObjectiveTexts();

		currentMoves = targetMoves;
		currentTime = targetTime;
		currentFrozen = 0;
		elementsBEDCount = (int[])targetElementsBED.Clone();
		bombPowerUpEnabled = true;
		stripesPowerUpEnabled = true;
		colorSwapPowerUpEnabled = true;
		magicBallPowerUpEnabled = true;
	}

	private static void readValue(string key, string value)
	{
		switch (key)
		{
		case "mode":
			gameMode = int.Parse(value);
			break;
		case "target":
			targetMode = int.Parse(value);
			break;
		case "partitions":
			noOfPartitions = int.Parse(value);
			break;
		case "rows":
			noOfRows = int.Parse(value);
			break;
		case "cubeRows":
			noOfCubeRows = int.Parse(value);
			break;
		case "colors":
			levelColors = readList(value);
			break;
		case "shooter":
			shooterAtStart = int.Parse(value);
			break;
		case "start":
			randomPartionsAtStart = readList(value);
			break;
		case "moves":
			targetMoves = int.Parse(value);
			break;
		case "time":
			targetTime = int.Parse(value);
			break;
		case "stars":
			targetScore = readList(value);
			break;
		case "bed":
			targetElementsBED = readList(value);
			break;
		case "collect":
			string[] pairs = value.Split(',');
			uniqueCollectorNo = pairs.Length;
			for (int i = 0; i < pairs.Length; i++)
			{
				string[] typeAndCount = pairs[i].Split('x');
				targetCollectX[i, 0] = int.Parse(typeAndCount[0]);
				targetCollectX[i, 1] = int.Parse(typeAndCount[1]);
			}
			break;
		case "rowLock":
			rowLockingOn = value == "1";
			break;
		}
	}

	private static int[] readList(string value)
	{
		string[] items = value.Split(',');
		int[] list = new int[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			list[i] = int.Parse(items[i]);
		}
		return list;
	}

	private static void makeObjectiveTexts()
	{
		string limit = isTimeLevel ? " in " + targetTime + " seconds" : " in " + targetMoves + " moves";
		if (targetMode == 0)
		{
			currentLevelObj = "Score " + targetScore[0] + " points" + limit;
			shortCurrentLevelObj = "Score " + targetScore[0];
		}
		else if (targetMode == 1)
		{
			currentLevelObj = "Clear all " + targetFrozen + " packets" + limit;
			shortCurrentLevelObj = "Clear " + targetFrozen;
		}
		else if (targetMode == 2)
		{
			int elements = targetElementsBED[0] + targetElementsBED[1] + targetElementsBED[2];
			currentLevelObj = "Bring down " + elements + " elements" + limit;
			shortCurrentLevelObj = "Bring down " + elements;
		}
		else
		{
			int buttons = 0;
			for (int i = 0; i < uniqueCollectorNo; i++)
			{
				buttons += targetCollectX[i, 1];
			}
			currentLevelObj = "Collect " + buttons + " buttons" + limit;
			shortCurrentLevelObj = "Collect " + buttons;
		}
	}

	public static void resetLevelData()
	{
		currentScore = 0;
		currentMoves = 0;
		currentTime = 0;
		currentFrozen = 0;
		noBurstCounter = 0;
		bombBoosterUsed = false;
		stripeBoosterUsed = false;
		csBoosterUsed = 0;
		magicBoosterUsed = 0;
		pickBoosterUsed = 0;
		shuffleBoosterUsed = 0;
		starsEarned = 0;
		extraMoves = 0;
		packetsCleared = 0;
		beforeScore = 0;
		clearedInMoves = 0;
		clearedInTime = "";
		bedCondition = "";
		collectCondition = "";
		wonOrLost = "";
		bombPowerUpEnabled = true;
		stripesPowerUpEnabled = true;
		colorSwapPowerUpEnabled = true;
		magicBallPowerUpEnabled = true;
	}
}
