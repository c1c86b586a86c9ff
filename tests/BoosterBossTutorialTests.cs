// Issue 13 jobs 4 (in-game boosters), 5 (bosses), 7 (tutorials and help), 8 (extra-moves and power-up offers)
// and 9 (no game pad, or one connected): each through the game as the start program builds it.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class BoosterBossTutorialTests
{
	// A player past the tutorials and booster intros, with the in-game boosters unlocked and today's bonus taken.
	static void PastTutorials()
	{
		// PlayerPrefs keys are case-sensitive, so each spelling here is its own key; keep them as
		// written.
		foreach (string k in new[] { "Tutorial1Done", "Tutorial2Done", "Tutorial4Done", "Tutorial7Done", "Tutorial10Done", "Tutorial11Done", "tutorial12Done", "tutorial13Done",
			"introBombBoosterOnLoad", "introStripeBoosterOnLoad", "lockColorSwap", "lockMagicBooster", "lockPickBooster", "lockShuffleBooster" })
			PlayerPrefs.SetInt(k, 1);
	}

	// From the map: open the level's start modal, start it, and wait for its objective to go.
	static GameHarness AtLevel(int levelNo, Action setPrefs, string dataDir = null)
	{
		// setPrefs runs after the base prefs, so a test can override them. Passing the same
		// dataDir to a second harness lets it see what the first one saved, as the level 10 test
		// does.
		var h = new GameHarness(dataDir, setPrefs: () =>
		{
			PlayerPrefs.SetInt("PlayedStory", 1);
			// Marks today's bonus as taken. The string uses the current culture's date format.
			PlayerPrefs.SetString("dailyRewardDate", DateTime.Today.ToString());
			PlayerPrefs.SetInt("PlayerOnLevel", levelNo);
			setPrefs();
		});
		h.Run("wait 3", "click MenuManager.DisplayLevelObjective " + levelNo, "wait 2", "click LevelStartModal.ButtonListener_Start", "wait 10");
		return h;
	}

	// Play can go on: nothing is blasting and no modal or objective is up.
	static bool Settled() => !GameManager.blasting && !GameManager.showingObjective && InputManager.canShoot;

	static string Tap(GameObject cube)
	{
		// World position to screen pixels, so the tap lands on that cube. InvariantCulture keeps
		// '.' as the decimal point on any machine.
		Vector3 p = Camera.main.WorldToScreenPoint(cube.transform.position);
		return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y);
	}

	static int CountCubes(Func<Cube, bool> which)
	{
		int n = 0;
		// Every cell must hold a cube, since GetComponent is called on each one.
		for (int i = 0; i < LevelData.noOfPartitions; i++)
			for (int j = 0; j < LevelData.noOfCubeRows; j++)
				if (which(GameManager.cubes[i, j].GetComponent<Cube>())) n++;
		return n;
	}

	/// <summary>
	/// Assumes the colour types are the enum's lowest members, up to Color8.
	/// </summary>
	static bool Plain(Cube c) => c.cubeType <= Cube.Type.Color8 && !c.isCaged;

	// ---- job 4: in-game boosters ----

	// The HUD's Pick opens the booster modal; No closes it; opened with none left it offers only Buy; Buy costs 5 gold
	// for one more; Yes uses one, and the next tap takes the cube under it for 1000 points.
	[Fact]
	public void Pick_NoCloses_BuyCostsFiveGold_YesTakesTheTappedCube()
	{
		// Gold goes 10 to 5 on Buy. Pick goes 1 to 2 on Buy, then back to 1 on Yes.
		using var h = AtLevel(18, () => { PastTutorials(); PlayerPrefs.SetInt("Pick", 1); StartScript.SetGoldCoins(10); });
		Assert.True(h.WaitUntil(Settled, 5));

		h.Run("click PickButtonBooster/Booster.addBooster", "wait 1");
		Assert.True(GameManager.showingObjective);
		Assert.Equal(StartScript.inGameStates.useBoosters, StartScript.getInstance().curInGameState);
		h.Run("click ModalBooster.NoButton", "wait 1");
		Assert.False(GameManager.showingObjective);
		Assert.Equal(1, PlayerPrefs.GetInt("Pick"));
		ModalBooster modal = h.Find<ModalBooster>();
		// Checks the none-left layout, where only the buy part is shown.
		h.Run("click ModalBooster.showModalBoosterWindow 1 0", "wait 1");
		Assert.False(modal.useBoosterObj.activeSelf);
		Assert.True(modal.buyBoosterObj.activeSelf);
		h.Run("click ModalBooster.NoButton", "wait 1");

		h.Run("click PickButtonBooster/Booster.addBooster", "wait 1", "click ModalBooster.BuyBooster", "wait 1");
		Assert.Equal(5, StartScript.GetGoldCoins());
		Assert.Equal(2, PlayerPrefs.GetInt("Pick"));
		Assert.True(GameManager.showingObjective);

		h.Run("click ModalBooster.YesButton", "wait 1");
		Assert.True(GameManager.checkingForPick);
		Assert.Equal(1, PlayerPrefs.GetInt("Pick"));
		Assert.Equal(1, PlayerPrefs.GetInt("PowerUpUsed"));
		int moves = LevelData.currentMoves;
		// Takes the first plain cube in row 0 of any partition. First throws if none is plain.
		GameObject picked = Enumerable.Range(0, LevelData.noOfPartitions).Select(i => GameManager.cubes[i, 0]).First(c => Plain(c.GetComponent<Cube>()));
		h.Run(Tap(picked));
		Assert.False(GameManager.checkingForPick);
		// Equal, not at least: the score was 0 before the pick.
		Assert.Equal(1000, LevelData.currentScore);
		// Cast flattens the 2D grid, so the picked cube must be gone from every cell.
		Assert.DoesNotContain(picked, GameManager.cubes.Cast<GameObject>());
		Assert.Equal(moves, LevelData.currentMoves);
		Assert.Empty(h.Exceptions);
	}

	// ColorSwap and MagicBall each change the shooter, and its shot spends no move.
	[Theory]
	[InlineData("CSButtonBooster", "ColorSwap")]
	[InlineData("MagicButtonBooster", "MagicBall")]
	public void ColorSwapOrMagicBall_ChangesTheShooter_ItsShotSpendsNoMove(string button, string pref)
	{
		using var h = AtLevel(18, () => { PastTutorials(); PlayerPrefs.SetInt(pref, 1); });
		Assert.True(h.WaitUntil(Settled, 5));
		int moves = LevelData.currentMoves;
		h.Run("click " + button + "/Booster.addBooster", "wait 1", "click ModalBooster.YesButton", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt(pref));
		Cube shooter = GameManager.shooterCube.GetComponent<Cube>();
		Assert.True(pref == "ColorSwap" ? shooter.isColorSwap : shooter.cubeType == Cube.Type.Magic_Ball);
		// Blasting right after the key shows the shot went. The moves are then read while it is
		// still under way.
		h.Run("key W");
		Assert.True(GameManager.blasting);
		Assert.Equal(moves, LevelData.currentMoves);
		Assert.Empty(h.Exceptions);
	}

	// The Shuffler moves the cubes about without a shot, then looks for matches.
	[Fact]
	public void Shuffler_MovesTheCubesAbout()
	{
		using var h = AtLevel(18, () => { PastTutorials(); PlayerPrefs.SetInt("Shuffler", 1); });
		Assert.True(h.WaitUntil(Settled, 5));
		int moves = LevelData.currentMoves;
		// Snapshot of the grid order. NotEqual compares element by element, so a shuffle that left
		// every cube in place would fail.
		GameObject[] before = GameManager.cubes.Cast<GameObject>().ToArray();
		h.Run("click ShufflerButtonBooster/Booster.addBooster", "wait 1", "click ModalBooster.YesButton", "wait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("Shuffler"));
		Assert.NotEqual(before, GameManager.cubes.Cast<GameObject>().ToArray());
		Assert.Equal(moves, LevelData.currentMoves);
		Assert.Empty(h.Exceptions);
	}

	// With no booster left the button opens the shop, and with no gold so does Buy; closing the shop gives play back.
	[Fact]
	public void BoosterWithoutGold_OpensTheShop_ClosingItGivesPlayBack()
	{
		// Pick is left unset, so none is held and its button goes straight to the shop.
		using var h = AtLevel(18, () => { PastTutorials(); PlayerPrefs.SetInt("ColorSwap", 1); });
		Assert.True(h.WaitUntil(Settled, 5));

		h.Run("click PickButtonBooster/Booster.addBooster", "wait 1");
		Assert.Equal(StartScript.inGameStates.inApp, StartScript.getInstance().curInGameState);
		h.Run("click InAppModal.CloseLevelObjective", "wait 1");
		// (the shop came over a possible power-up prompt, and the tap that closes that prompt does not shoot)
		int moves = LevelData.currentMoves;
		h.Run("key W", "key W");
		Assert.Equal(moves - 1, LevelData.currentMoves);
		Assert.True(h.WaitUntil(Settled, 30));

		h.Run("click CSButtonBooster/Booster.addBooster", "wait 1", "click ModalBooster.BuyBooster", "wait 1");
		Assert.Equal(StartScript.inGameStates.inApp, StartScript.getInstance().curInGameState);
		// Still 1: the shop opened and nothing was bought.
		Assert.Equal(1, PlayerPrefs.GetInt("ColorSwap"));
		h.Run("click InAppModal.CloseLevelObjective", "wait 1");
		Assert.False(GameManager.showingObjective);
		moves = LevelData.currentMoves;
		h.Run("key W");
		Assert.Equal(moves - 1, LevelData.currentMoves);
		Assert.Empty(h.Exceptions);
	}

	// ---- job 5: bosses ----

	static int Concrete() => CountCubes(c => c.cubeType == Cube.Type.Concrete);
	static int Caged() => CountCubes(c => c.isCaged);
	static int LockedColumns() => GameManager.rowLocked.Count(l => l);

	// Shoots into the column on top, or, when that column takes no shot, turns the wheel first.
	static void ShootOnce(GameHarness h)
	{
		int moves = LevelData.currentMoves;
		// At most one full turn of the wheel. If no column takes a shot, this returns without one
		// instead of looping. It stops once a move is spent.
		for (int turns = 0; turns < LevelData.noOfPartitions && LevelData.currentMoves == moves; turns++)
		{
			h.Run("key W");
			if (LevelData.currentMoves == moves) h.Run("key D", "wait 0.5");
		}
	}

	static void Shoot(GameHarness h)
	{
		ShootOnce(h);
		// The wait's result is ignored, so a timeout here doesn't fail the test; the caller's next
		// checks do.
		h.WaitUntil(() => Settled() || GameManager.showingLevelEnd, 30);
	}

	// Peaky Pirate, level 20: the first play waits for a touch; the pirate throws concrete as it comes in and
	// after every third shot; the level is still won.
	[Fact]
	public void PeakyPirate_FirstPlayWaitsForATouch_ThrowsConcreteEveryThirdShot_LevelIsWon()
	{
		// a player who has used a power-up before: no power-up prompt stops the shots
		using var h = AtLevel(20, () => { PastTutorials(); PlayerPrefs.SetInt("PowerUpUsed", 1); });
		h.Wait(3);
		Assert.Equal(0, PlayerPrefs.GetInt("BOSS20INTRO"));
		Assert.Equal(0, TutorialCanvas.getInstance().level20TutorialObj.moveNo);
		Assert.True(GameManager.showingObjective);
		h.Run("key W");
		// Moves still equal the target: the shot before the touch spent nothing.
		Assert.Equal(LevelData.targetMoves, LevelData.currentMoves);

		h.Run("tap 540 960", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("BOSS20INTRO"));
		// Counted before settling, so the throw has not landed yet.
		int concrete = Concrete();
		Assert.True(h.WaitUntil(Settled, 15));
		Assert.Equal(concrete + 1, Concrete());

		Shoot(h);
		Shoot(h);
		// The counter runs 1, 2, then 0 on the third shot, which is the boss's turn.
		Assert.Equal(2, GameManager.getInstance().lastCageAddCounter);
		ShootOnce(h);
		Assert.True(h.WaitUntil(() => GameManager.getInstance().lastCageAddCounter == 0, 10));
		// Read as the counter hits 0, before the boss's action lands.
		concrete = Concrete();
		Assert.True(h.WaitUntil(Settled, 10));
		Assert.Equal(concrete + 1, Concrete());

		// the score of the target, as the rest of the play would have made it; the next shot wins
		LevelData.currentScore = LevelData.targetScore[0];
		while (!GameManager.showingLevelEnd && LevelData.currentMoves > 0) Shoot(h);
		Assert.True(h.WaitUntil(() => StartScript.getInstance().curInGameState == StartScript.inGameStates.won, 30));
		Assert.Empty(h.Exceptions);
	}

	// Silly Spool (40) cages a cube and Wicked Woody (60) locks a column on their turn, after every third shot.
	[Theory]
	[InlineData(40)]
	[InlineData(60)]
	public void Boss_ActsAfterEveryThirdShot(int levelNo)
	{
		using var h = AtLevel(levelNo, () => { PastTutorials(); PlayerPrefs.SetInt("BOSS" + levelNo + "INTRO", 1); });
		// Level 40 cages a cube; level 60 locks a column.
		Func<int> acted = levelNo == 40 ? (Func<int>)Caged : LockedColumns;
		Assert.True(h.WaitUntil(Settled, 10));
		Shoot(h);
		Shoot(h);
		Assert.Equal(2, GameManager.getInstance().lastCageAddCounter);
		ShootOnce(h);
		Assert.True(h.WaitUntil(() => GameManager.getInstance().lastCageAddCounter == 0, 10));
		int before = acted();
		Assert.True(h.WaitUntil(Settled, 10));
		Assert.Equal(before + 1, acted());
		Assert.Empty(h.Exceptions);
	}

	// King Pin (80) spins the wheel on its own, and each shot turns the spin back.
	[Fact]
	public void KingPin_SpinsTheWheel_EachShotTurnsItBack()
	{
		using var h = AtLevel(80, () => { PastTutorials(); PlayerPrefs.SetInt("BOSS80INTRO", 1); });
		Assert.True(h.WaitUntil(Settled, 10));
		float Spin()
		{
			float z = GameManager.theGameWheel.transform.eulerAngles.z;
			h.Wait(0.5f);
			float d = GameManager.theGameWheel.transform.eulerAngles.z - z;
			// Wraps the change into -180..180. For example, 350 to 10 gives -340 + 360 = 20, not
			// -340.
			return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
		}
		float before = Spin();
		Assert.NotEqual(0f, before);
		h.Run("key W");
		Assert.True(h.WaitUntil(Settled, 30));
		// Math.Sign(0) is 0, so this also fails if the wheel stops after the shot. It must spin
		// the other way.
		Assert.True(Math.Sign(Spin()) == -Math.Sign(before));
		Assert.Empty(h.Exceptions);
	}

	// ---- job 7: tutorials and help ----

	// Level 1: turn to column 8 and shoot, a touch, turn back to column 5 and shoot, a touch: the tutorial ends.
	[Fact]
	public void Level1Tutorial_TwoTurnsAndShotsEndIt()
	{
		using var h = AtLevel(1, () => { });
		h.Run("key D", "wait 1", "key W", "wait 2", "tap 540 960", "wait 8");
		Assert.Equal(3, TutorialCanvas.getInstance().level1TutorialObj.moveNo);
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial1Done"));
		// Three A presses turn from column 8 back to 5.
		h.Run("key A", "wait 1", "key A", "wait 1", "key A", "wait 1", "key W", "wait 2", "tap 540 960", "wait 8");
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial1Done"));
		Assert.Equal(13, LevelData.currentMoves);
		Assert.Empty(h.Exceptions);
	}

	// Level 10: the first shot moves the tutorial on, a touch unlocks the ColorSwap, the next ends it; the next
	// play does not show it.
	[Fact]
	public void Level10Tutorial_ShotAndTouchesUnlockColorSwap_NotShownOnTheNextPlay()
	{
		// A unique folder keeps this test's saved progress apart from others and shared by its two
		// harnesses. finally removes it even when an assert fails.
		string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Action prefs = () =>
		{
			foreach (string k in new[] { "Tutorial1Done", "Tutorial2Done", "Tutorial4Done", "Tutorial7Done", "introBombBoosterOnLoad", "introStripeBoosterOnLoad" })
				PlayerPrefs.SetInt(k, 1);
		};
		try
		{
			using (var h = AtLevel(10, prefs, dir))
			{
				Tutorial tut = TutorialCanvas.getInstance().level10TutorialObj;
				Assert.True(h.WaitUntil(() => tut.moveNo == 0 && InputManager.canShoot, 5));
				Assert.True(InputManager.showingTutorial);
				h.Run("key W");
				// The tutorial blocks further shots until the touch.
				Assert.False(InputManager.canShoot);
				Assert.True(h.WaitUntil(() => tut.moveNo == 1, 10));
				h.Run("tap 540 960", "wait 1.5");
				Assert.Equal(1, PlayerPrefs.GetInt("lockColorSwap"));
				Assert.Equal(2, tut.moveNo);
				h.Run("tap 540 960");
				Assert.Equal(1, PlayerPrefs.GetInt("Tutorial10Done"));
				Assert.False(InputManager.showingTutorial);
				Assert.True(InputManager.canShoot && InputManager.canRotateLeft && InputManager.canSwitch);
				Assert.Empty(h.Exceptions);
			}
			// No prefs this time: only the data saved by the first play can hide the tutorial.
			using (var h = AtLevel(10, () => { }, dir))
			{
				Assert.True(h.WaitUntil(Settled, 5));
				h.Wait(2);
				// With showingTutorial false, the tutorial did not show on this play.
				Assert.Equal(-1, TutorialCanvas.getInstance().level10TutorialObj.moveNo);
				Assert.False(InputManager.showingTutorial);
			}
		}
		finally { System.IO.Directory.Delete(dir, true); }
	}

	// Level 2: a shooter switch moves the tutorial on and the zoom button ends it; then the help opens over play
	// (no shot goes) and closes.
	[Fact]
	public void Level2Tutorial_SwitchThenZoomEndIt_HelpPausesPlayUntilClosed()
	{
		// Only Tutorial1Done is set, so the level 2 tutorial runs.
		using var h = AtLevel(2, () => PlayerPrefs.SetInt("Tutorial1Done", 1));
		Tutorial tut = TutorialCanvas.getInstance().level2TutorialObj;
		Assert.True(h.WaitUntil(() => tut.moveNo == 0 && InputManager.canSwitch, 5));
		Assert.False(InputManager.canShoot);
		h.Run("click GameManager.switchShooters", "wait 1.5");
		Assert.Equal(1, tut.moveNo);
		h.Run("click GameManager.zoomMode", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial2Done"));
		Assert.True(InputManager.canShoot);

		int moves = LevelData.currentMoves;
		// The W pressed with the help open must spend no move.
		h.Run("click GameManager.DisplayHelpModal", "wait 1", "key W");
		Assert.Equal(moves, LevelData.currentMoves);
		h.Run("click HelpModal.CloseLevelObjective", "wait 1", "key W");
		Assert.Equal(moves - 1, LevelData.currentMoves);
		Assert.Empty(h.Exceptions);
	}

	// ---- job 8: offers ----

	// Level 65 (80 s): with a low score at 40 % of the time the power-up prompt stops the clock until closed;
	// with no ad ready no extra-time offer comes and the time runs out; after Keep Playing, with an ad ready,
	// the offer comes at 6 s and the watched ad gives 10 s.
	[Fact]
	public void TimeLevel_PowerUpPromptWhenLow_NoAdNoOffer_WatchedAdGivesTenSeconds()
	{
		using var h = AtLevel(65, () => { PastTutorials(); StartScript.SetGoldCoins(9); });
		try
		{
			Monetization m = GameManager.getInstance().monetization;
			Assert.True(h.WaitUntil(() => Monetization.showingPowerUpPopUp, 60));
			float time = LevelData.currentTime;
			// 40 % of 80 s is 32 s left. The range allows for the frame the prompt was noticed.
			Assert.InRange(time, 31f, 32f);
			h.Wait(2);
			// Exactly equal: the clock stood still for the 2 s.
			Assert.Equal(time, LevelData.currentTime);
			h.Run("click JammingTime.hideSuggestPowerUp");

			// Longer than the ~32 s left, so the time can run out.
			Assert.True(h.WaitUntil(() => GameManager.showingLevelEnd, 40));
			Assert.False(Monetization.shownAddMoves);
			Assert.True(m.canShowExtraMoves && m.hidden);
			Assert.Equal(StartScript.inGameStates.defeat, StartScript.getInstance().curInGameState);

			// Advertisement's ready flag is static, so finally clears it for the other tests.
			Advertisement.SetReadyForTest(true);
			h.Run("click LevelEndDefeat.KeepPlayingLevel");
			Assert.True(h.WaitUntil(() => Monetization.shownAddMoves, 10));
			Assert.False(m.canShowExtraMoves);
			// The offer comes at 6 s. The lower bound allows for frames before it is seen.
			Assert.InRange(LevelData.currentTime, 5.5f, 6f);
			time = LevelData.currentTime;
			h.Wait(1);
			Assert.Equal(time, LevelData.currentTime);
			// The stub ad reports a frame later, so a short wait lets the reward land.
			h.Run("click Monetization.watchAdForExtraMoves", "wait 0.1");
			Assert.True(GameManager.added3Moves);
			// The 10 s are added to the paused time, so up to 0.5 s may pass before the read.
			Assert.InRange(LevelData.currentTime, time + 9.5f, time + 10f);
			Assert.True(m.canShowExtraMoves && m.hidden);
			Assert.Empty(h.Exceptions);
		}
		finally { Advertisement.SetReadyForTest(false); }
	}

	// ---- job 9: no game pad ----

	// With no pad connected the keys turn the wheel, a swipe turns it too, and a tap shoots.
	[Fact]
	public void NoPadConnected_KeysAndTouchStillPlay()
	{
		using var h = AtLevel(18, PastTutorials);
		Assert.True(h.WaitUntil(Settled, 5));
		Assert.Empty(Input.GetJoystickNames());
		int column = GameManager.columnOnTop;
		h.Run("key D", "wait 0.5");
		Assert.NotEqual(column, GameManager.columnOnTop);
		column = GameManager.columnOnTop;
		h.Run("swipe 300 1500 800 1500", "wait 0.5");
		Assert.NotEqual(column, GameManager.columnOnTop);
		int moves = LevelData.currentMoves;
		h.Run("tap 540 960");
		Assert.Equal(moves - 1, LevelData.currentMoves);
		Assert.Empty(h.Exceptions);
	}

	// With a pad connected its buttons play: LEFT turns the wheel, BUTB switches the shooters, UP zooms, BUTA shoots.
	[Fact]
	public void PadConnected_ButtonsTurnSwitchZoomAndShoot()
	{
		using var h = AtLevel(18, PastTutorials);
		Assert.True(h.WaitUntil(Settled, 5));
		h.Run("pad Gamepad");
		int p = LevelData.noOfPartitions, column = GameManager.columnOnTop;
		h.Run("hold JoystickButton4 0.1", "wait 0.5");
		// Adding p keeps % from going negative. For example, with 8 partitions, column 0 becomes
		// 7.
		Assert.Equal((column - 1 + p) % p, GameManager.columnOnTop);
		GameObject shooter = GameManager.shooterCube;
		h.Run("key JoystickButton1");
		Assert.True(h.WaitUntil(Settled, 3));
		// After a switch, the old shooter waits as the next one.
		Assert.Same(shooter, GameManager.nextShooter);
		bool zoomedOut = GameManager.isZoomedOutMode;
		h.Run("key JoystickButton3", "wait 1");
		Assert.NotEqual(zoomedOut, GameManager.isZoomedOutMode);
		int moves = LevelData.currentMoves;
		h.Run("key JoystickButton0");
		Assert.Equal(moves - 1, LevelData.currentMoves);
		Assert.Empty(h.Exceptions);
	}
}
