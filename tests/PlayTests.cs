// Playing levels through the game as the start program builds it: keys, swipes and taps rotate and shoot,
// matches blast and score by the game's rule, columns refill, special cells and specials act, levels end in
// victory (after Jamming Time) or defeat.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayTests
{
	// A saved game on the map that has reached the level, its tutorials and the booster intros seen; the level is
	// opened and started from the map, and the test goes on when the player may shoot.
	static GameHarness StartLevel(int level, int seed = 1)
	{
		var h = GameHarness.AtMap(seed, () =>
		{
			PlayerPrefs.SetInt("PlayerOnLevel", level);
			// With every tutorial marked done and both intros seen, no overlay blocks the keys a
			// test sends.
			foreach (string t in new[] { "Tutorial1Done", "Tutorial2Done", "Tutorial4Done", "Tutorial7Done", "Tutorial10Done", "Tutorial11Done", "tutorial12Done" })
				PlayerPrefs.SetInt(t, 1);
			PlayerPrefs.SetInt("introBombBoosterOnLoad", 1);
			PlayerPrefs.SetInt("introStripeBoosterOnLoad", 1);
		});
		h.Click("MenuManager.DisplayLevelObjective", level.ToString());
		h.Wait(1f);
		h.Click("LevelStartModal.ButtonListener_Start");
		// 20 s leaves time for the scene load and the objective display before the first shot.
		Until(h, CanShoot, 20f);
		return h;
	}

	/// <summary>
	/// cubes is null until the grid is built, so that check has to come first.
	/// </summary>
	static bool CanShoot() => GameManager.cubes != null && InputManager.canShoot && !GameManager.showingObjective && !GameManager.blasting
		&& !GameManager.showingLevelEnd && StartScript.getInstance().curInGameState == StartScript.inGameStates.gamePlay;

	// Runs frames until the condition holds (at most the given game time).
	static void Until(GameHarness h, Func<bool> condition, float seconds)
	{
		Assert.True(h.WaitUntil(condition, seconds), "not reached in " + seconds + " s");
	}

	// Turns the wheel (or slides the flat columns) with the keys until the column is on top.
	static void TurnTo(GameHarness h, int column)
	{
		// The 2 × noOfPartitions bound stops the loop if a key fails to move the columns; the
		// assert below then reports it.
		for (int i = 0; i < 2 * LevelData.noOfPartitions && GameManager.columnOnTop != column; i++)
		{
			// Forward distance on the wheel: with 9 columns, column 1 from top 8 gives (1 - 8 + 9)
			// % 9 = 2, so the wheel turns up.
			int ahead = (column - GameManager.columnOnTop + LevelData.noOfPartitions) % LevelData.noOfPartitions;
			// The wheel takes the shorter way round. Flat columns don't wrap, so only the side
			// matters there.
			bool up = LevelData.gameMode == 0 ? ahead <= LevelData.noOfPartitions / 2 : column > GameManager.columnOnTop;
			// On the wheel D turns up (raises columnOnTop); on flat columns D lowers it, so A
			// moves up.
			h.Run("key " + ((LevelData.gameMode == 0) == up ? "D" : "A"), "wait 0.3");
		}
		Assert.Equal(column, GameManager.columnOnTop);
	}

	static int Colour(int i, int j)
	{
		Cube c = GameManager.cubes[i, j].GetComponent<Cube>();
		// Types below Concrete are colours. Anything else gets -1 and never joins a group.
		return c.cubeType < Cube.Type.Concrete ? GameManager.checkCubeType(c.cubeType) : -1;
	}

	static bool Hole(int i, int j) => GameManager.cubes[i, j].GetComponent<Cube>().cubeType >= Cube.Type.Invisible
		&& GameManager.cubes[i, j].GetComponent<Cube>().cubeType <= Cube.Type.Invisible_Seperator;

	// The groups of three or more of a colour (rows wrap around) on the visible grid once the shooter's cube is shot
	// into the column and the column has moved up past its holes; null for a column the shot cannot enter plainly.
	static List<List<(int i, int j)>> GroupsAfterShot(int column)
	{
		int p = LevelData.noOfPartitions, r = LevelData.noOfCubeRows;
		var colour = new int[p, r];
		for (int i = 0; i < p; i++)
			for (int j = 0; j < r; j++) colour[i, j] = Colour(i, j);
		var cells = new List<int>();
		for (int j = 0; j < r; j++)
		{
			Cube c = GameManager.cubes[column, j].GetComponent<Cube>();
			// A cage or concrete anywhere in the column, or a locked row, makes the shot's result
			// unpredictable here, so null.
			if (c.isCaged || c.cubeType == Cube.Type.Concrete) return null;
			if (!Hole(column, j)) cells.Add(j);
		}
		if (LevelData.rowLockingOn && GameManager.rowLocked[column]) return null;
		// Each non-hole cell takes the colour of the non-hole cell below it; holes keep their
		// place. With a hole at row 0, row 2 gets row 1's colour.
		for (int k = cells.Count - 1; k > 0; k--) colour[column, cells[k]] = colour[column, cells[k - 1]];
		// The shot lands in the lowest non-hole cell, and the top cube's colour is pushed out.
		colour[column, cells[0]] = GameManager.checkCubeType(GameManager.shooterCube.GetComponent<Cube>().cubeType);

		var groups = new List<List<(int, int)>>();
		var seen = new bool[p, r];
		for (int i = 0; i < p; i++)
			for (int j = 0; j < r; j++)
			{
				if (seen[i, j] || colour[i, j] < 0) continue;
				var group = new List<(int, int)>();
				var open = new Stack<(int, int)>();
				open.Push((i, j));
				seen[i, j] = true;
				while (open.Count > 0)
				{
					var (a, b) = open.Pop();
					group.Add((a, b));
					// Neighbours wrap around between the last and first column but not between
					// rows; rows outside 0 to r - 1 are skipped.
					foreach (var (x, y) in new[] { ((a + 1) % p, b), ((a + p - 1) % p, b), (a, b - 1), (a, b + 1) })
						if (y >= 0 && y < r && !seen[x, y] && colour[x, y] == colour[i, j]) { seen[x, y] = true; open.Push((x, y)); }
				}
				// Singles and pairs make no match.
				if (group.Count >= 3) groups.Add(group);
			}
		return groups;
	}

	// The first column where the groups the shot would make pass the test, or -1.
	static int FindColumn(Func<List<List<(int i, int j)>>, bool> wanted)
	{
		for (int c = 0; c < LevelData.noOfPartitions; c++)
		{
			var groups = GroupsAfterShot(c);
			if (groups != null && wanted(groups)) return c;
		}
		return -1;
	}

	// A column where the shot makes exactly one group, one that passes the test.
	static int MatchingColumn(Func<List<(int i, int j)>, bool> wanted)
	{
		// With exactly one group, the score change is that group's alone, which MatchScore can
		// predict.
		int column = FindColumn(groups => groups.Count == 1 && wanted(groups[0]));
		Assert.True(column >= 0, "no column for the shot");
		return column;
	}

	// Misses: shots into a column where they make no group; the shooters are switched when the shooter fits nowhere.
	static void ShootWithoutMatch(GameHarness h)
	{
		int column = FindColumn(groups => groups.Count == 0);
		if (column < 0)
		{
			h.Click("GameManager.switchShooters");
			Until(h, CanShoot, 3f);
			column = FindColumn(groups => groups.Count == 0);
		}
		ShootInto(h, column);
	}

	// The game's score for a group of three or more: (n - 2) · 100 when the shot cube is in it, else (n - 2) · 60.
	static int MatchScore(List<(int i, int j)> group, int column) => (group.Count - 2) * (group.Contains((column, 0)) ? 100 : 60);

	// Shoots into the column with the W key and waits until the player may shoot again (or the level ends).
	static void ShootInto(GameHarness h, int column)
	{
		TurnTo(h, column);
		h.Run("key W");
		// 60 s covers long cascades and the level-end start.
		Until(h, () => CanShoot() || GameManager.showingLevelEnd, 60f);
	}

	[Fact]
	public void ShotCompletingThreeOfAColourRemovesThemScoresAndRefillsTheColumn()
	{
		using var h = StartLevel(1);
		// level 1: column 8 holds two Color1 cubes at its bottom, the first shooter is Color1
		h.Run("key D", "wait 0.3");
		Assert.Equal(8, GameManager.columnOnTop);
		Assert.Equal(Cube.Type.Color1, GameManager.shooterCube.GetComponent<Cube>().cubeType);
		GameObject[] above = { GameManager.cubes[8, 2], GameManager.cubes[8, 3], GameManager.cubes[8, 4] };

		h.Run("key W");
		Until(h, () => LevelData.currentScore > 0, 3f);

		// (3 - 2) · 100 · (combo 0 + 1) for a match of the shot cube itself
		Assert.Equal(100, LevelData.currentScore);
		// One shot costs one move; level 1 begins with 15.
		Assert.Equal(14, LevelData.currentMoves);
		// the shot cube and the two below it are gone: the cube above, seen before, fell to the bottom; the two from
		// the hidden rows come into view for the first time and take their colour there as new cubes; new ones fill the top
		for (int j = 0; j < LevelData.noOfRows; j++)
		{
			if (j == 0) Assert.Same(above[j], GameManager.cubes[8, j]);
			if (j == 1 || j == 2) Assert.NotSame(above[j], GameManager.cubes[8, j]);
			Assert.NotNull(GameManager.cubes[8, j]);
			// Rows from noOfCubeRows up are hidden rows, kept inactive until they move into view.
			Assert.Equal(j < LevelData.noOfCubeRows, GameManager.cubes[8, j].activeSelf);
		}
		Assert.Empty(h.Exceptions);
	}

	// Mr Zipsack falls asleep after ten seconds without a shot; pressed, he wakes into one of his idle states.
	[Fact]
	public void PressedSleepingMrZipsackPlaysAnIdleState()
	{
		using var h = StartLevel(3);
		ZipsackInGame zipsack = ZipsackInGame.getInstance();
		// 12 s covers the ten-second sleep timer plus a margin.
		Until(h, () => !zipsack.notSleeping, 12f);
		Assert.True(zipsack.animStates[2].activeSelf);
		h.Run("press MrZipsackInGame");
		Assert.True(zipsack.notSleeping);
		Assert.Contains(Array.FindIndex(zipsack.animStates, s => s.activeSelf), new[] { 0, 1, 9, 10, 11 });
		Assert.Empty(h.Exceptions);
	}

	[Fact]
	public void MetTargetGoesThroughJammingTimeToVictoryWithItsStars()
	{
		using var h = StartLevel(1);
		// the score of three stars, as earlier play would have made it; the first shot's match meets the target
		LevelData.currentScore = LevelData.targetScore[2];
		h.Run("key D", "wait 0.3", "key W");
		// the match's one score update passes all three star scores: the strip gives all three stars at once
		StarStrip strip = GameManager.getInstance().starStrip;
		Until(h, () => strip.starAchieved[0], 3f);
		Assert.Equal(new[] { true, true, true }, strip.starAchieved);
		// the moves left turn into bonus score
		Until(h, () => JammingTime.getInstance().itsJammingTime, 30f);
		int moves = LevelData.currentMoves, score = LevelData.currentScore;
		// Moves are still 14, so Jamming Time starts with every move left unused.
		Assert.True(score >= LevelData.targetScore[2] && moves == 14);
		h.Click("JammingTime.fastForwardGame");
		Assert.Equal(4.5f, Time.timeScale);
		Until(h, () => StartScript.getInstance().curInGameState == StartScript.inGameStates.won, 20f);

		Assert.Equal(0, LevelData.currentMoves);
		// 500 for each move past the four that fly to the grid as rockets, 1000 for each cube they hit
		Assert.True(LevelData.currentScore >= score + (moves - 4) * 500 + 4 * 1000);
		// Fast-forward's 4.5 time scale must be back to 1 once the level is won.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, PlayerPrefs.GetInt("PlayerOnLevel"));
		for (int star = 1; star <= 3; star++) Assert.Equal(1, PlayerPrefs.GetInt("Level1_Star" + star + "_Achieved"));
		Assert.Equal(LevelData.currentScore, PlayerPrefs.GetInt("LevelNo1MaxScore"));
		// the victory screen's background effects show as they play
		var backgrounds = Array.FindAll(h.Find<EffectManager>().GetComponentsInChildren<ParticleSystem>(true), p => p.name.StartsWith("VictoryScreenBG"));
		Until(h, () => Array.Exists(backgrounds, p => p.isPlaying), 10f);
		Assert.Contains(backgrounds, p => p.isPlaying && p.gameObject.activeInHierarchy);
		Assert.Empty(h.Exceptions);
	}

	[Fact]
	public void LevelOutOfMovesEndsInDefeat()
	{
		using var h = StartLevel(2);
		while (!GameManager.showingLevelEnd) ShootWithoutMatch(h);
		Until(h, () => StartScript.getInstance().curInGameState == StartScript.inGameStates.defeat, 3f);

		Assert.Equal(0, LevelData.currentMoves);
		Assert.Equal(0, LevelData.currentScore);
		Assert.Equal(1, PlayerPrefs.GetInt("Level2Attempts"));
		Assert.Equal(2, PlayerPrefs.GetInt("PlayerOnLevel"));
		Assert.Equal(0, PlayerPrefs.GetInt("Level2_Star1_Achieved"));
		Assert.Empty(h.Exceptions);
	}

	[Fact]
	public void WheelTurnsAColumnPerKeyOrSwipeAndShootsOnWUpArrowOrTapWhileTheClockRuns()
	{
		using var h = StartLevel(16);
		int p = LevelData.noOfPartitions, top = GameManager.columnOnTop;
		foreach (var (input, turn) in new[] { ("key D", 1), ("key A", -1), ("key RightArrow", 1), ("key LeftArrow", -1),
			("swipe 300 1500 800 1500", 1), ("swipe 800 1500 300 1500", -1) })
		{
			h.Run(input, "wait 0.3");
			// The modulo keeps the expected column in 0 to p - 1 when the turn passes column 0.
			top = (top + turn + p) % p;
			Assert.Equal(top, GameManager.columnOnTop);
		}

		GameObject shooter = GameManager.shooterCube, next = GameManager.nextShooter;
		h.Click("GameManager.switchShooters");
		Until(h, CanShoot, 3f);
		Assert.Same(next, GameManager.shooterCube);
		Assert.Same(shooter, GameManager.nextShooter);

		float time = LevelData.currentTime;
		foreach (string input in new[] { "key W", "key UpArrow", "tap 540 960" })
		{
			int column = FindColumn(groups => groups.Count == 0);
			TurnTo(h, column);
			GameObject cube = GameManager.shooterCube, coming = GameManager.nextShooter;
			h.Run(input);
			// Checked without waiting: the cube is in the bottom cell as soon as the input is
			// handled.
			Assert.Same(cube, GameManager.cubes[column, 0]);
			Until(h, CanShoot, 5f);
			Assert.Same(coming, GameManager.shooterCube);
		}
		// a time level counts the time down on the HUD, not the moves
		Assert.Equal(0, LevelData.currentMoves);
		Assert.True(LevelData.currentTime < time);
		// For example, 75.4 s left reads "Time left\n01:15"; the fixed leading 0 means this holds
		// only under ten minutes.
		Assert.Equal(string.Format("Time left\n0{0}:{1:00}", (int)(LevelData.currentTime / 60f), (int)(LevelData.currentTime % 60f)), h.Text("TimeText"));
		Assert.Empty(h.Exceptions);
	}

	[Fact]
	public void FlatColumnsSlideAndAShotMatchesScoresAndRefills()
	{
		using var h = StartLevel(9);
		int top = GameManager.columnOnTop;
		Vector3 place = GameManager.columns[top].transform.position;
		h.Run("key D", "wait 0.3");
		// On flat columns D lowers columnOnTop, the reverse of the wheel.
		Assert.Equal(top - 1, GameManager.columnOnTop);
		Assert.NotEqual(place, GameManager.columns[top].transform.position);
		h.Run("key A", "wait 0.3");
		Assert.Equal(top, GameManager.columnOnTop);
		// a finger moved right slides them as D does, a column each time it has gone 2 % of the screen further
		h.Run("swipe 300 1500 340 1500", "wait 0.3");
		Assert.Equal(top - 1, GameManager.columnOnTop);

		int column = MatchingColumn(g => g.Count == 3);
		int score = MatchScore(GroupsAfterShot(column)[0], column);
		TurnTo(h, column);
		h.Run("key W");
		Until(h, () => LevelData.currentScore > 0, 3f);
		Assert.Equal(score, LevelData.currentScore);
		Assert.Equal(19, LevelData.currentMoves);
		for (int j = 0; j < LevelData.noOfRows; j++)
			Assert.Equal(j < LevelData.noOfCubeRows, GameManager.cubes[column, j].activeSelf);
		Assert.Empty(h.Exceptions);
	}

	static int Freeze(int i, int j) => GameManager.frozen[i, j].GetComponent<Frozen>().freezeLevel;

	[Fact]
	public void BlastOnFrozenCellsThawsThemAndCountsDownTheClearTarget()
	{
		using var h = StartLevel(5);
		int column = MatchingColumn(g => g.Count == 3 && g.Exists(c => Freeze(c.i, c.j) > 0));
		var group = GroupsAfterShot(column)[0];
		int score = MatchScore(group, column);
		// hit counts the group's iced cells, and thawed counts those at level 1, which reach 0 and
		// drop out of the target.
		int hit = group.FindAll(c => Freeze(c.i, c.j) > 0).Count, thawed = group.FindAll(c => Freeze(c.i, c.j) == 1).Count;
		int frozen = LevelData.currentFrozen;
		TurnTo(h, column);
		h.Run("key W");
		Until(h, () => LevelData.currentScore > 0, 3f);

		// the match's 100, and 1000 for each frozen cell under it; a cell at its last level thaws and counts
		Assert.Equal(score + 1000 * hit, LevelData.currentScore);
		Assert.Equal(frozen - thawed, LevelData.currentFrozen);
		Assert.Equal(LevelData.currentFrozen.ToString(), h.Text("Objectives.frozenDisplay"));
		foreach (var (i, j) in group) Assert.Equal(0, Freeze(i, j));
		Assert.Empty(h.Exceptions);
	}

	[Fact]
	public void MatchHitsTheCageOfACagedCubeInItAndFreesIt()
	{
		using var h = StartLevel(18, 2);
		int column = MatchingColumn(g => g.Count == 3 && g.Exists(c => GameManager.cubes[c.i, c.j].GetComponent<Cube>().isCaged));
		int score = MatchScore(GroupsAfterShot(column)[0], column);
		var caged = GroupsAfterShot(column)[0].Find(c => GameManager.cubes[c.i, c.j].GetComponent<Cube>().isCaged);
		GameObject cube = GameManager.cubes[caged.i, caged.j];
		// Cage level 1 means this one hit frees it.
		Assert.Equal(1, cube.GetComponent<Cube>().cageObj.GetComponent<Caged>().cageLevel);
		TurnTo(h, column);
		h.Run("key W");
		Until(h, () => LevelData.currentScore > 0, 3f);

		// the caged cube stays where it is, out of its cage, for 1000; the two others blast
		Assert.Equal(score + 1000, LevelData.currentScore);
		Assert.Same(cube, GameManager.cubes[caged.i, caged.j]);
		Assert.False(cube.GetComponent<Cube>().isCaged);
		Assert.Empty(h.Exceptions);
	}

	[Fact]
	public void MatchNextToConcreteTakesALevelOffItAndTheLastLevelBreaksIt()
	{
		using var h = StartLevel(15);
		bool concrete((int i, int j) c) => GameManager.cubes[c.i, c.j].GetComponent<Cube>().cubeType == Cube.Type.Concrete;
		int p = LevelData.noOfPartitions, r = LevelData.noOfCubeRows;
		// Each concrete cell next to the group is listed once, however many group cells touch it.
		List<(int i, int j)> next(List<(int i, int j)> g)
		{
			var around = new List<(int, int)>();
			foreach (var (i, j) in g)
				foreach (var (x, y) in new[] { ((i + 1) % p, j), ((i + p - 1) % p, j), (i, j - 1), (i, j + 1) })
					if (y >= 0 && y < r && concrete((x, y)) && !around.Contains((x, y))) around.Add((x, y));
			return around;
		}
		// level 15: a match beside a concrete block of level 2
		int column = MatchingColumn(g => next(g).Count == 1);
		var block = next(GroupsAfterShot(column)[0])[0];
		Assert.Equal(2, GameManager.cubes[block.i, block.j].GetComponent<Concrete>().concreteLevel);
		int score = MatchScore(GroupsAfterShot(column)[0], column);
		TurnTo(h, column);
		h.Run("key W");
		Until(h, () => LevelData.currentScore > 0, 3f);
		// ≥ because a cascade after the match can add score.
		Assert.True(LevelData.currentScore >= score + 1000);
		Assert.Equal(1, GameManager.cubes[block.i, block.j].GetComponent<Concrete>().concreteLevel);

		// a next match beside it (of the cascade or of a next shot) breaks it: the cell is free for the cubes above
		Until(h, () => CanShoot() || GameManager.showingLevelEnd, 60f);
		// At most five shots, so a layout that never matches beside the block fails the assert
		// instead of running on.
		for (int shot = 0; shot < 5 && concrete(block); shot++)
		{
			column = FindColumn(groups => groups.Exists(g => next(g).Contains(block)));
			if (column < 0) ShootWithoutMatch(h);
			else ShootInto(h, column);
		}
		Assert.False(concrete(block));
		Assert.False(GameManager.concrete[block.i, block.j].activeSelf);
		Assert.Empty(h.Exceptions);
	}

	static int CountOnGrid(Cube.Type type)
	{
		int n = 0;
		for (int i = 0; i < LevelData.noOfPartitions; i++)
			for (int j = 0; j < LevelData.noOfCubeRows; j++)
				if (GameManager.cubes[i, j].GetComponent<Cube>().cubeType == type) n++;
		return n;
	}

	[Fact]
	public void ShotPassesTheHoleAndAFiveMatchLeavesAStripe()
	{
		using var h = StartLevel(7);
		// level 7: a hole at the bottom of column 5, two Color3 pairs beside the cell above it; the shooter is Color3
		GameObject hole = GameManager.cubes[5, 0];
		Assert.Equal(Cube.Type.Invisible, hole.GetComponent<Cube>().cubeType);
		// No turning first: column 5 is already on top when level 7 starts.
		var group = GroupsAfterShot(5)[0];
		Assert.True(group.Count == 5 && group.Contains((5, 1)));
		h.Run("key W");
		Until(h, () => LevelData.currentScore > 0, 3f);

		// The hole keeps row 0 because the shot passes it into row 1.
		Assert.Same(hole, GameManager.cubes[5, 0]);
		Assert.Equal(MatchScore(group, 5), LevelData.currentScore);
		Assert.Equal(1, CountOnGrid(Cube.Type.Color3_H));
		// the cubes that flew into the stripe are gone: none is left on the wheel outside its columns
		h.Wait(2f);
		Transform wheel = GameManager.theGameWheel.transform;
		for (int k = 0; k < wheel.childCount; k++) Assert.Null(wheel.GetChild(k).GetComponent<Cube>());
		Assert.Empty(h.Exceptions);
	}

	// A shot pushes the cubes up the column past a blocker: each takes the column, row and parent of its new cell.
	[Fact]
	public void ShotPushesTheCubesPastABlockerEachIntoItsNewCell()
	{
		using var h = StartLevel(24);
		// level 24: a blocker at row 2 of column 4; the shot pushes the cube of row 1 past it to row 3
		Assert.Equal(Cube.Type.Invisible_Blocker, GameManager.cubes[4, 2].GetComponent<Cube>().cubeType);
		TurnTo(h, 4);
		GameObject pushed = GameManager.cubes[4, 1];
		h.Run("key W");
		// Checked without waiting: the push moves the cubes in the array as soon as W is handled.
		Assert.Same(pushed, GameManager.cubes[4, 3]);
		for (int j = 0; j < LevelData.noOfRows - 1; j++)
		{
			Cube c = GameManager.cubes[4, j].GetComponent<Cube>();
			Assert.Equal((4, j), (c.x, c.y));
			Assert.Same(GameManager.columns[4].transform, c.transform.parent);
		}
		Assert.Empty(h.Exceptions);
	}

	// Set-up gives each concrete and ice cell of the grid its own column and row, on the wheel and flat.
	[Fact]
	public void ConcreteAndIceCellsKnowTheirColumnAndRow()
	{
		foreach (int level in new[] { 15, 49 })
		{
			// using inside the loop disposes each level's harness before the next starts.
			using var h = StartLevel(level);
			for (int i = 0; i < LevelData.noOfPartitions; i++)
				for (int j = 0; j < LevelData.noOfCubeRows; j++)
				{
					Concrete c = GameManager.concrete[i, j].GetComponent<Concrete>();
					Frozen f = GameManager.frozen[i, j].GetComponent<Frozen>();
					Assert.Equal((i, j, i, j), (c.x, c.y, f.x, f.y));
				}
			Assert.Empty(h.Exceptions);
		}
	}

	[Fact]
	public void FourMatchLeavesABombAndSixMatchMakesTheShooterAMagicBall()
	{
		using (var h = StartLevel(4))
		{
			// level 4: the Color2 shooter into column 5 joins four Color2 cubes
			Assert.Equal(4, GroupsAfterShot(5)[0].Count);
			h.Run("key W");
			Until(h, () => LevelData.currentScore > 0, 3f);
			// (4 - 2) · 100 = 200, with the shot cube in the match.
			Assert.Equal(200, LevelData.currentScore);
			Assert.Equal(1, CountOnGrid(Cube.Type.Color2_B));
			Assert.Empty(h.Exceptions);
		}
		using (var h = StartLevel(11))
		{
			// level 11: the Color4 shooter into column 5 joins six Color4 cubes
			Assert.Equal(6, GroupsAfterShot(5)[0].Count);
			h.Run("key W");
			Until(h, () => LevelData.currentScore > 0, 3f);
			Assert.Equal(Cube.Type.Magic_Ball, GameManager.shooterCube.GetComponent<Cube>().cubeType);
			// shot into the same column, the magic ball blasts every cube of the colour it hits: 500, and 100 a cube
			Until(h, CanShoot, 10f);
			// The colour the ball will hit (column 5's bottom cell) and how many of that colour
			// are on the visible rows, counted before the shot.
			int colour = Colour(5, 0), cubes = 0, score = LevelData.currentScore;
			for (int i = 0; i < LevelData.noOfPartitions; i++)
				for (int j = 0; j < LevelData.noOfCubeRows; j++)
					if (Colour(i, j) == colour) cubes++;
			h.Run("key W");
			// The wait and exact check below make sure nothing more than the ball's score was
			// added.
			Until(h, () => LevelData.currentScore >= score + 500 + 100 * cubes, 5f);
			h.Wait(0.5f);
			Assert.Equal(score + 500 + 100 * cubes, LevelData.currentScore);
			Assert.Empty(h.Exceptions);
		}
	}

	[Fact]
	public void CascadeTurnsTheShooterIntoAColourSwapAtCombo3AndAMagicBallAtCombo5()
	{
		using var h = StartLevel(10);
		// level 10: the first shot into column 5 starts a cascade
		h.Run("key W");
		// The colour swap must come first (combo 3), then the magic ball (combo 5).
		Until(h, () => GameManager.shooterCube.GetComponent<Cube>().isColorSwap, 5f);
		Until(h, () => GameManager.shooterCube.GetComponent<Cube>().cubeType == Cube.Type.Magic_Ball, 5f);
		Assert.Empty(h.Exceptions);
	}

	[Fact]
	public void MatchedStripeBlastsItsWholeRow()
	{
		using var h = StartLevel(6);
		// level 6 starts with two stripes on the grid
		bool stripe(int i, int j) => GameManager.cubes[i, j].GetComponent<Cube>().cubeType >= Cube.Type.Color1_H
			&& GameManager.cubes[i, j].GetComponent<Cube>().cubeType <= Cube.Type.Color8_H;
		int column = MatchingColumn(g => g.FindAll(c => stripe(c.i, c.j)).Count == 1);
		int score = MatchScore(GroupsAfterShot(column)[0], column);
		// Level 6's stripes are of colours 6 and 8; after the row blast one fewer must remain.
		int stripes = CountOnGrid(Cube.Type.Color6_H) + CountOnGrid(Cube.Type.Color8_H);
		TurnTo(h, column);
		h.Run("key W");
		Until(h, () => LevelData.currentScore > 0, 3f);

		// the row's blast scores 100 for each of its cells, plus 100
		Assert.Equal(score + 100 * LevelData.noOfPartitions + 100, LevelData.currentScore);
		Assert.Equal(stripes - 1, CountOnGrid(Cube.Type.Color6_H) + CountOnGrid(Cube.Type.Color8_H));
		Assert.Empty(h.Exceptions);
	}

	[Fact]
	public void ElementsBroughtDownToTheBottomAreCollectedByKind()
	{
		using var h = StartLevel(23);
		// level 23: one BED1 and two BED2 elements wait at the top of their columns; each kind shows its own count
		Assert.Equal(("1", "2"), (h.Text("BEDObjectiveText0"), h.Text("BEDObjectiveText1")));
		// shots blast the cubes below the BED2 elements only
		var below = new List<(int i, int j)>();
		for (int i = 0; i < LevelData.noOfPartitions; i++)
			for (int j = 0; j < LevelData.noOfCubeRows; j++)
				if (GameManager.cubes[i, j].GetComponent<Cube>().cubeType == Cube.Type.BED2)
					for (int k = 0; k < j; k++) below.Add((i, k));
		// Stops when a BED2 is collected, the level ends, or after 12 shots.
		for (int shot = 0; shot < 12 && LevelData.targetElementsBED[1] == 2 && !GameManager.showingLevelEnd; shot++)
		{
			int column = MatchingColumn(g => g.Exists(c => below.Contains(c)));
			ShootInto(h, column);
		}
		Until(h, () => LevelData.targetElementsBED[1] < 2, 3f);
		Assert.Equal((1, 1), (LevelData.targetElementsBED[0], LevelData.targetElementsBED[1]));
		Assert.Equal(("1", "1"), (h.Text("BEDObjectiveText0"), h.Text("BEDObjectiveText1")));
		Assert.Equal(1, CountOnGrid(Cube.Type.BED2));
		Assert.Empty(h.Exceptions);
	}

	[Fact]
	public void BlastedCubesOfACollectColourCountDownItsTarget()
	{
		using var h = StartLevel(17, 2);
		// level 17 collects 11 Color3 and 11 Color5 cubes
		int k = -1;
		int column = MatchingColumn(g =>
		{
			int colour = Colour(g[0].i, g[0].j);
			// targetCollectX[k, 0] is the colour and [k, 1] the count left. k keeps its last value
			// from the lambda, which is the column FindColumn returns, because it stops at the
			// first pass.
			k = LevelData.targetCollectX[0, 0] == colour ? 0 : LevelData.targetCollectX[1, 0] == colour ? 1 : -1;
			return g.Count == 3 && k >= 0;
		});
		TurnTo(h, column);
		h.Run("key W");
		// 11 - 3 = 8 left after one three-match.
		Until(h, () => LevelData.targetCollectX[k, 1] == 11 - 3, 2f);
		Assert.Equal("8", h.Text("Objectives.CollectObjectiveText[" + k + "]"));
		Assert.Empty(h.Exceptions);
	}

	[Fact]
	public void ShotWithoutMatchLocksItsColumnAndAllLockedIsADefeat()
	{
		using var h = StartLevel(44);
		int first = -1;
		while (!GameManager.showingLevelEnd)
		{
			// after four shots without a blast the game suggests the power-ups; the player closes it, and the
			// shot that closes it does not count
			if (Monetization.showingPowerUpPopUp) h.Click("JammingTime.hideSuggestPowerUp");
			int moves = LevelData.currentMoves;
			ShootWithoutMatch(h);
			// If the move count didn't change, the shot only closed the pop-up.
			if (LevelData.currentMoves == moves) continue;
			int column = GameManager.columnOnTop;
			Assert.True(GameManager.rowLocked[column] && GameManager.cubes[column, 0].GetComponent<Cube>().isLocked);
			if (first >= 0) continue;

			// a locked column takes no shot
			first = column;
			GameObject bottom = GameManager.cubes[column, 0];
			// A shot into a locked column spends no move: the count stays one below the value
			// before the miss.
			h.Run("key W", "wait 1");
			Assert.Equal(moves - 1, LevelData.currentMoves);
			Assert.Same(bottom, GameManager.cubes[column, 0]);
		}
		Until(h, () => StartScript.getInstance().curInGameState == StartScript.inGameStates.defeat, 3f);
		for (int c = 0; c < LevelData.noOfPartitions; c++) Assert.True(GameManager.rowLocked[c]);
		// The defeat comes from every column being locked, not from running out of moves.
		Assert.True(LevelData.currentMoves > 0);
		Assert.Empty(h.Exceptions);
	}
}
