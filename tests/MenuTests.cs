// Issue 12 (from the start to a level: story, map, level start modal, pre-level boosters) and the tests of
// issues 9 (MenuManager and the map) and 11 (the start program reaches a level).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// The daily bonus shows once a day over the map; a player who has had today's skips it.
	static void BonusTaken() => PlayerPrefs.SetString("dailyRewardDate", DateTime.Today.ToString());

	/// <summary>
	/// Level numbers count from 1 and child indexes from 0, so level 3 is child 2 of the button
	/// list; its first child holds the button.
	/// </summary>
	static GameObject LevelButton(int levelNo) => newlevelmapScript.getInstace().buttonList.transform.GetChild(levelNo - 1).GetChild(0).gameObject;

	static Booster BoosterNamed(string name) => GameObject.Find(name).GetComponent<Booster>();

	// Issue 12 job 1: the first start plays the story; skipping it ends the cloud check and reaches the map on
	// level 1; the next start goes straight to the map.
	[Fact]
	public void FirstStart_PlaysStoryToMapOnLevel1_SecondStartGoesStraightToMap()
	{
		// A fresh folder per test keeps saved prefs from leaking between tests; it is deleted in
		// the finally even when an assertion fails.
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		try
		{
			using (var h = new GameHarness(dir))
			{
				h.Wait(3f);
				Assert.Equal(new[] { "StartScene", "StoryScene" }, h.Scenes);
				Assert.Equal(StartScript.gameStates.storyState, StartScript.getInstance().curGameState);
				h.Run("click StoryBoard.skipStory", "wait 4");
				Assert.Equal(new[] { "StartScene", "StoryScene", "MenuScene" }, h.Scenes);
				Assert.True(DataSaver.dataRestored);
				Assert.Equal(1, PlayerPrefs.GetInt("PlayedStory"));
				Assert.Equal(1, PlayerPrefs.GetInt("PlayerOnLevel"));
				Assert.True(LevelButton(1).GetComponent<threedButtonScriptv2>().interactable);
				Assert.False(LevelButton(2).GetComponent<threedButtonScriptv2>().interactable);
				Assert.Empty(h.Exceptions);
			}
			// The second harness uses the same folder on purpose, so this start reads what the
			// first one saved, PlayedStory among it.
			using (var h = new GameHarness(dir))
			{
				h.Wait(1f);
				Assert.Equal(new[] { "StartScene", "MenuScene" }, h.Scenes);
			}
		}
		finally { Directory.Delete(dir, true); }
	}

	// Issue 12 job 2 and issue 9: the mouse scrolls the map within its limits; levels past PlayerOnLevel are locked,
	// played ones show their stars; an open level's button, pressed, opens the start modal of its level with the level's
	// objective, a locked one's nothing.
	[Fact]
	public void Map_ScrollsWithinLimits_LocksAndStars_LevelButtonOpensItsObjective()
	{
		using var h = GameHarness.AtMap(setPrefs: () =>
		{
			BonusTaken();
			PlayerPrefs.SetInt("PlayerOnLevel", 3);
			// Level 1 gets all three stars, level 2 only the first and level 3 none, which gives
			// the expected counts 3, 1, 0.
			for (int k = 1; k <= 3; k++) PlayerPrefs.SetInt("Level1_Star" + k + "_Achieved", 1);
			PlayerPrefs.SetInt("Level2_Star1_Achieved", 1);
		});
		h.Wait(0.5f);
		newlevelmapScript map = newlevelmapScript.getInstace();
		float start = map.getLevelMapAngle();
		// With PlayerOnLevel 3, the map opens at the scroll angle stored for index 2, one below
		// the level number.
		Assert.Equal(map.getScrollAngles(2), start);

		// Dragging upward (y from 1500 to 1000) raises the map angle.
		h.Run("drag 540 1500 540 1000", "wait 1");
		Assert.True(map.getLevelMapAngle() > start);
		// Three full-height drags overshoot on purpose; the angle must stop at getMaxAngle and go
		// no further.
		h.Run("drag 540 1900 540 0", "drag 540 1900 540 0", "drag 540 1900 540 0", "wait 1");
		Assert.Equal(map.getMaxAngle(), map.getLevelMapAngle());
		h.Run("drag 540 0 540 1900", "drag 540 0 540 1900", "drag 540 0 540 1900", "wait 1");
		// The lower limit comes from MenuManager, while the upper one comes from the map itself.
		Assert.Equal(MenuManager.getInstance().getMinAngle(), map.getLevelMapAngle());

		Assert.True(LevelButton(3).GetComponent<threedButtonScriptv2>().interactable);
		Assert.False(LevelButton(4).GetComponent<threedButtonScriptv2>().interactable);
		int Stars(int levelNo) => LevelButton(levelNo).GetComponentInChildren<buttonInfoScript>().stars.Count(s => s.activeSelf);
		Assert.Equal(new[] { 3, 1, 0 }, new[] { Stars(1), Stars(2), Stars(3) });

		// pressed where it shows: the locked level 4's button opens nothing, the open level 3's opens its modal
		LevelStartModal ls = LevelStartModal.getInstance();
		// Button names count from 0, so newbutton3 is locked level 4 and newbutton2 is open level
		// 3.
		h.Run("press newbutton3", "wait 1");
		Assert.NotEqual(StartScript.menuStates.levelObjective, StartScript.getInstance().curMenuState);
		h.Run("press newbutton2", "wait 1");
		Assert.Equal(3, LevelData.levelNo);
		Assert.True(ls.levelStartModal.activeSelf);
		Assert.Equal("Level 3", ls.titleText.text);
		Assert.Equal("Score 17900 points in 18 moves", ls.objectiveText.text);
		Assert.Equal(StartScript.menuStates.levelObjective, StartScript.getInstance().curMenuState);
		Assert.Empty(h.Exceptions);
	}

	// A fog lift asked for when the player reaches boss level 20: the first fog's clouds move off and it hides.
	[Fact]
	public void Map_FogLiftOnReachingLevel20_HidesTheFirstFog()
	{
		using var h = new GameHarness(setPrefs: () =>
		{
			PlayerPrefs.SetInt("PlayedStory", 1);
			BonusTaken();
			PlayerPrefs.SetInt("PlayerOnLevel", 20);
		});
		FogOfMap.shouldAnimateFog = true;
		h.Wait(5f);
		FogOfMap fog = h.Find<FogOfMap>();
		Assert.False(fog.FogImg1.activeSelf);
		Assert.True(fog.FogImg2.activeSelf);
		Assert.False(FogOfMap.shouldAnimateFog);
		Assert.Empty(h.Exceptions);
	}

	// Issue 11 and issue 12 job 3: from the map, level 1's start button (lives left) shows the loading screen and
	// loads GameScene with level 1's grid; no life is spent to start. A second tap while the modal goes starts nothing more.
	[Fact]
	public void StartButton_WithLives_ShowsLoadingAndLoadsLevel1Grid()
	{
		using var h = GameHarness.AtMap(setPrefs: BonusTaken);
		h.Run("click MenuManager.DisplayLevelObjective 1", "wait 1", "click LevelStartModal.ButtonListener_Start", "wait 0.2",
			"click LevelStartModal.ButtonListener_Start", "wait 0.5");
		Assert.True(StartScript.getInstance().loadingObj.gameObject.activeSelf);
		h.Wait(3f);
		Assert.Equal("GameScene", h.Scenes.Last());
		Assert.Equal(1, h.Scenes.Count(s => s == "GameScene"));
		Assert.Single(h.Logs, "Event: LevelStarted 1");
		Assert.False(LevelStartModal.getInstance().levelStartModal.activeSelf);
		Assert.Equal(1, LevelData.levelNo);
		// Level 1 has 9 columns, which is the bound of the loop below.
		Assert.Equal(9, GameManager.cubes.GetLength(0));
		for (int i = 0; i < 9; i++)
			for (int j = 0; j < LevelData.noOfCubeRows; j++)
				Assert.NotNull(GameManager.cubes[i, j]);
		// level 1's fixed cells: column 0 row 2 is colour 4, column 5 rows 0 and 1 colour 3
		Assert.Equal(Cube.Type.Color4, GameManager.cubes[0, 2].GetComponent<Cube>().cubeType);
		Assert.Equal(Cube.Type.Color3, GameManager.cubes[5, 0].GetComponent<Cube>().cubeType);
		// Five lives remain because starting a level spends none.
		Assert.Equal(5, LifeSystem.getInstance().getCurrentLifeCount());
		Assert.Empty(h.Exceptions);
	}

	// Issue 12 job 3: with no lives left the start button closes the modal and opens the get-lives modal.
	[Fact]
	public void StartButton_WithoutLives_OpensGetLivesModal()
	{
		// TotalFuel 0 is what leaves this player with no lives.
		using var h = GameHarness.AtMap(setPrefs: () => { BonusTaken(); PlayerPrefs.SetInt("TotalFuel", 0); });
		h.Run("click MenuManager.DisplayLevelObjective 1", "wait 1", "click LevelStartModal.ButtonListener_Start", "wait 2");
		Assert.False(LevelStartModal.getInstance().levelStartModal.activeSelf);
		Assert.True(MenuManager.getInstance().getLivesModal.gameObject.activeSelf);
		Assert.DoesNotContain("GameScene", h.Scenes);
		Assert.Empty(h.Exceptions);
	}

	// Issue 12 jobs 3 and 4: an owned Bomb booster ticks and takes one from the count; closing the modal gives it
	// back; chosen again, the level starts with a bomb placed.
	[Fact]
	public void OwnedBomb_TicksAndCounts_CloseGivesBack_StartPlacesBomb()
	{
		using var h = GameHarness.AtMap(setPrefs: () =>
		{
			BonusTaken();
			PlayerPrefs.SetInt("PlayerOnLevel", 6);
			// The intro already counts as seen, so level 6's modal runs no intro and uses the two
			// owned bombs.
			PlayerPrefs.SetInt("introBombBoosterOnLoad", 1);
			PlayerPrefs.SetInt("BombBooster", 2);
		});
		h.Run("click MenuManager.DisplayLevelObjective 6", "wait 1", "click Bomb/Booster.addBooster");
		Booster bomb = BoosterNamed("Bomb");
		Assert.True(bomb.selected);
		Assert.True(bomb.tickObject.activeSelf);
		// Ticking takes the booster from the count right away (2 to 1), not at level start.
		Assert.Equal(1, PlayerPrefs.GetInt("BombBooster"));
		Assert.Equal("1", bomb.availableText.text);

		h.Run("click LevelStartModal.CloseLevelObjective", "wait 1");
		Assert.Equal(2, PlayerPrefs.GetInt("BombBooster"));
		Assert.False(bomb.tickObject.activeSelf);

		h.Run("click MenuManager.DisplayLevelObjective 6", "wait 1", "click Bomb/Booster.addBooster", "click LevelStartModal.ButtonListener_Start", "wait 4");
		Assert.Equal("GameScene", h.Scenes.Last());
		// After starting, the count stays at 1: the bomb taken when it was ticked is spent, not
		// given back.
		Assert.Equal(1, PlayerPrefs.GetInt("BombBooster"));
		// The range check relies on Color1_B through Color8_B being consecutive in Cube.Type.
		Assert.Contains(GameManager.cubes.Cast<GameObject>(), c => c != null && c.GetComponent<Cube>().cubeType >= Cube.Type.Color1_B && c.GetComponent<Cube>().cubeType <= Cube.Type.Color8_B);
		Assert.Empty(h.Exceptions);
	}

	// Issue 12 job 4: the Bomb unlocks on level 5's start modal with the intro, which brings boosters to try when
	// the player has none; choosing it ends the intro and starts the level.
	[Fact]
	public void BombIntro_UnlocksWithBoostersToTry_ChoosingItStartsTheLevel()
	{
		// No BombBooster pref is set, so the player owns none; the intro gives 3, and choosing one
		// leaves 2.
		using var h = GameHarness.AtMap(setPrefs: () => { BonusTaken(); PlayerPrefs.SetInt("PlayerOnLevel", 5); });
		h.Run("click MenuManager.DisplayLevelObjective 5", "wait 2.5");
		Assert.True(LevelStartModal.showingBoosterIntro);
		Assert.True(BoosterNamed("Bomb").GetComponent<UnityEngine.UI.Button>().interactable);
		Assert.Equal(3, PlayerPrefs.GetInt("BombBooster"));

		h.Run("click Bomb/Booster.addBooster", "wait 3");
		Assert.False(LevelStartModal.showingBoosterIntro);
		Assert.Equal(1, PlayerPrefs.GetInt("introBombBoosterOnLoad"));
		Assert.Equal(2, PlayerPrefs.GetInt("BombBooster"));
		Assert.Equal("GameScene", h.Scenes.Last());
		Assert.True(LevelData.bombBoosterUsed);
		Assert.Empty(h.Exceptions);
	}

	// Issue 12 job 4: a booster not owned opens the shop on its booster page; a locked one shows the cloud with the
	// level that unlocks it.
	[Fact]
	public void Booster_NotOwnedOpensShopBoosterPage_LockedShowsUnlockCloud()
	{
		using var h = GameHarness.AtMap(setPrefs: () =>
		{
			BonusTaken();
			PlayerPrefs.SetInt("PlayerOnLevel", 6);
			// The bomb intro counts as seen and no BombBooster is set, so 0 are owned and choosing
			// the bomb opens the shop.
			PlayerPrefs.SetInt("introBombBoosterOnLoad", 1);
		});
		h.Run("click MenuManager.DisplayLevelObjective 6", "wait 1");
		Booster stripe = BoosterNamed("HStripe"), bomb = BoosterNamed("Bomb");
		Assert.False(stripe.GetComponent<UnityEngine.UI.Button>().interactable);
		h.Run("click HStripe/Booster.triggerNotUnlockedBoosterCloud");
		Assert.Equal("Level 8", stripe.unlocksAtLevelText.text);
		Assert.True(stripe.unlocksAtObj.activeSelf);
		// A zero-length drag at the screen centre is a touch away from the cloud, which closes it.
		h.Run("drag 540 960 540 960");
		Assert.False(stripe.unlocksAtObj.activeSelf);

		h.Run("click Bomb/Booster.addBooster", "wait 1");
		InAppModal shop = InAppModal.getInstance();
		Assert.True(shop.gameObject.activeSelf);
		Assert.True(shop.boosterObject.activeSelf);
		Assert.False(shop.goldObject.activeSelf);
		Assert.Equal(0, shop.getActiveBooster());
		Assert.False(bomb.selected);
		Assert.Equal(0, PlayerPrefs.GetInt("BombBooster"));
		Assert.Empty(h.Exceptions);
	}
}
