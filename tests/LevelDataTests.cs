// Issue 5: LevelData reads a level from its data file (opened as the map opens it) and clears a played attempt.
using UnityEngine;
using Xunit;

public class LevelDataTests
{
	// Levels 72 (wheel: frozen, concrete, cages), 38 (BED), 46 (collect against the clock) and 17 (flat), as their files say.
	[Fact]
	public void ReadingALevelSetsItsShapeTargetsAndFlags()
	{
		// AtMap marks the story as played and runs three game seconds, so the map is showing
		// before any command is sent.
		using var h = GameHarness.AtMap();

		// The click loads level 72 into LevelData's static fields, which the asserts read
		// directly.
		h.Run("click MenuManager.DisplayLevelObjective 72");
		Assert.Equal(72, LevelData.levelNo);
		Assert.Equal((0, 1, 12, 5, 10), (LevelData.gameMode, LevelData.targetMode, LevelData.noOfPartitions, LevelData.noOfCubeRows, LevelData.noOfRows));
		// Both products of the shape asserted above: 12 partitions × 5 cube rows = 60, 12 × 10
		// rows = 120.
		Assert.Equal((60, 120), (LevelData.GRID_SPACES, LevelData.TOTAL_CUBE_SPACES));
		Assert.Equal(new[] { 1, 2, 3, 6, 7 }, LevelData.levelColors);
		Assert.Equal(new[] { 40700, 69000, 78500 }, LevelData.targetScore);
		Assert.Equal(28, LevelData.levelData[1 * 10 + 3, 0]);
		Assert.Equal((9, 1, 1), (LevelData.levelData[9 * 10 + 1, 0], LevelData.levelData[9 * 10 + 1, 1], LevelData.levelData[9 * 10 + 1, 2]));
		Assert.Equal(22, LevelData.targetFrozen);
		Assert.True(LevelData.containsConcrete && LevelData.containsCage);
		Assert.False(LevelData.containsInvisible || LevelData.containsBED1 || LevelData.isTimeLevel);
		Assert.Equal(32, LevelData.currentMoves);
		Assert.Equal("Clear all 22 packets in 32 moves", LevelData.currentLevelObj);

		// Each later click overwrites the statics of the level before, so the flags and frozen
		// target set by level 72 must read false and 0 here.
		h.Run("click MenuManager.DisplayLevelObjective 38");
		Assert.Equal(new[] { 1, 1, 1 }, LevelData.targetElementsBED);
		Assert.True(LevelData.containsBED1 && LevelData.containsBED2 && LevelData.containsBED3);
		Assert.False(LevelData.containsConcrete || LevelData.containsCage);
		Assert.Equal(0, LevelData.targetFrozen);
		Assert.Equal("Bring down 3 elements in 32 moves", LevelData.currentLevelObj);

		h.Run("click MenuManager.DisplayLevelObjective 46");
		Assert.True(LevelData.isTimeLevel);
		// A time level sets currentTime from targetTime and leaves targetMoves at 0.
		Assert.Equal((100, 100f, 0), (LevelData.targetTime, LevelData.currentTime, LevelData.targetMoves));
		Assert.Equal(2, LevelData.uniqueCollectorNo);
		// Two collectors of 14 each, which is the 28 in the objective text.
		Assert.Equal(new[,] { { 2, 14 }, { 7, 14 }, { 0, 0 }, { 0, 0 } }, LevelData.targetCollectX);
		Assert.False(LevelData.containsBED1 || LevelData.containsBED2 || LevelData.containsBED3);
		Assert.Equal("Collect 28 buttons in 100 seconds", LevelData.currentLevelObj);

		h.Run("click MenuManager.DisplayLevelObjective 17");
		Assert.Equal((1, 7, 35, 70), (LevelData.gameMode, LevelData.noOfPartitions, LevelData.GRID_SPACES, LevelData.TOTAL_CUBE_SPACES));
		Assert.False(LevelData.isTimeLevel);
		Assert.Equal(25, LevelData.currentMoves);
		// Exceptions is the log lines that start with "Exception", so this checks that none were
		// logged across all four loads.
		Assert.Empty(h.Exceptions);
	}

	// After a played attempt (a bomb booster taken, a shot that scored), resetLevelData clears it and keeps the level.
	[Fact]
	public void ResetAfterAPlayedAttemptClearsItAndKeepsTheLevel()
	{
		// The prefs mark the bomb intro as seen and give one bomb, so addBooster selects it
		// instead of opening the shop.
		using var h = GameHarness.AtMap(setPrefs: () =>
		{
			PlayerPrefs.SetInt("introBombBoosterOnLoad", 1);
			PlayerPrefs.SetInt("BombBooster", 1);
		});
		h.Run("click MenuManager.DisplayLevelObjective 5", "wait 1", "click Bomb/Booster.addBooster",
			"click LevelStartModal.ButtonListener_Start", "wait 6", "key W", "wait 4");
		Assert.True(LevelData.bombBoosterUsed);
		Assert.True(LevelData.currentScore > 0);
		// The one shot after the start used a move: 22 target moves − 1 = 21.
		Assert.Equal(21, LevelData.currentMoves);

		// Called directly; it zeroes the attempt's score, moves, time and booster flag while
		// levelNo and targetMoves stay.
		LevelData.resetLevelData();
		Assert.Equal(5, LevelData.levelNo);
		Assert.Equal((0, 0, 0f), (LevelData.currentScore, LevelData.currentMoves, LevelData.currentTime));
		Assert.False(LevelData.bombBoosterUsed);
		Assert.Equal(22, LevelData.targetMoves);
		Assert.Empty(h.Exceptions);
	}
}
