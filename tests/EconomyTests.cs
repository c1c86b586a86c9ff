// Issue 14's jobs after a level and of the economy (win, lose, lives, shop, free gift and daily bonus), with
// the tests issue 6 (StartScript: gold, store, scenes) and issue 10 (LifeSystem, DataSaver) ask for; each
// through the game as the start program builds it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EconomyTests
{
	// A player past the story, the tutorials and the booster intros, on level n, with today's bonus taken.
	static Action OnLevel(int n, int gold, Action more = null) => () =>
	{
		PlayerPrefs.SetInt("PlayedStory", 1);
		// Today's date marks the daily bonus as taken, so it does not show over the map.
		PlayerPrefs.SetString("dailyRewardDate", DateTime.Today.ToString());
		PlayerPrefs.SetInt("PlayerOnLevel", n);
		PlayerPrefs.SetInt("curMoney", gold);
		foreach (string k in new[] { "Tutorial1Done", "Tutorial2Done", "Tutorial4Done", "Tutorial7Done", "Tutorial10Done", "Tutorial11Done",
			"tutorial12Done", "tutorial13Done", "introBombBoosterOnLoad", "introStripeBoosterOnLoad", "BOSS80INTRO" })
			PlayerPrefs.SetInt(k, 1);
		// Runs after the defaults above, so a test's own prefs override them.
		more?.Invoke();
	};

	// From the map: open level n's start modal, start it, and wait until it can be played.
	static GameHarness AtLevel(int n, int gold, Action more = null)
	{
		var h = new GameHarness(setPrefs: OnLevel(n, gold, more));
		h.Run("wait 3", "click MenuManager.DisplayLevelObjective " + n, "wait 2", "click LevelStartModal.ButtonListener_Start", "wait 8");
		return h;
	}

	// The last shot of a moves level: the level's moves are down to one (as the earlier shots would have left them);
	// W until the shot goes (not while the wheel turns).
	static void LastShot(GameHarness h)
	{
		// With one move left, the next shot that goes ends the level's moves.
		LevelData.currentMoves = 1;
		// At most 40 tries of 0.2 s (8 game seconds); it stops as soon as a move is used.
		for (int i = 0; i < 40 && LevelData.currentMoves == 1; i++) h.Run("key W", "wait 0.2");
		Assert.Equal(0, LevelData.currentMoves);
	}

	/// <summary>
	/// activeInHierarchy is false also when a parent is inactive.
	/// </summary>
	static bool Shown(Component c) => c.gameObject.activeInHierarchy;

	static bool InGameState(StartScript.inGameStates state) => StartScript.getInstance().curInGameState == state;

	// ---- job 1: win ----

	[Fact]
	public void WinningStoresTheStarsUnlocksTheNextLevelAndNextGoesToItsStartModal()
	{
		using var h = GameHarness.AtMap();
		// level 1 and its tutorial, as the README plays it; the score the later shots would have made, then the first shot's match
		h.Run("click MenuManager.DisplayLevelObjective 1", "wait 2", "click LevelStartModal.ButtonListener_Start", "wait 12");
		// Reaching targetScore[0] is what makes the first star (asserted below) come.
		LevelData.currentScore = LevelData.targetScore[0];
		h.Run("key D", "wait 1", "key W", "wait 2", "tap 540 960");
		// the level is played over the map: both scenes are loaded (StartScript.loadLevel("GameScene"))
		Assert.True(SceneManager.GetSceneByName("MenuScene").isLoaded);
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);

		var victory = h.Find<LevelEndVictory>();
		Assert.True(h.WaitUntil(() => InGameState(StartScript.inGameStates.won), 60));
		// The texts and star colours below are read only after these 6 seconds.
		h.Wait(6);
		Assert.Equal("Level 1", victory.levelTitle.text);
		Assert.Equal("Score " + LevelData.currentScore, victory.scoreAchieved.text);
		bool[] stars = GameManager.getInstance().starStrip.starAchieved;
		for (int k = 0; k < 3; k++)
		{
			// Star k (0-based) is stored under Level1_Star{k+1}_Achieved, as 1 when achieved and 0
			// when not.
			Assert.Equal(stars[k] ? 1 : 0, PlayerPrefs.GetInt("Level1_Star" + (k + 1) + "_Achieved"));
			// A white star image stands for an achieved star.
			Assert.Equal(stars[k], victory.stars[k].color == Color.white);
		}
		Assert.True(stars[0]);
		Assert.Equal(2, PlayerPrefs.GetInt("PlayerOnLevel"));

		h.Click("LevelEndVictory.NextLevel");
		Assert.True(h.WaitUntil(() => MenuManager.lastLevelNo == 2, 15));
		h.Wait(1);
		Assert.Equal("Level 2", LevelStartModal.getInstance().titleText.text);
		Assert.Equal(StartScript.menuStates.levelObjective, StartScript.getInstance().curMenuState);
		Assert.Empty(h.Exceptions);
	}

	// A won level's other buttons: Retry plays it again, Close goes back to the map.
	[Theory]
	[InlineData("LevelEndVictory.RetryLevel")]
	[InlineData("LevelEndVictory.CloseButton")]
	public void AfterAWinRetryReplaysTheLevelAndCloseReturnsToTheMap(string button)
	{
		using var h = AtLevel(6, 0);
		// the score the earlier shots would have made
		LevelData.currentScore = LevelData.targetScore[0];
		LastShot(h);
		Assert.True(h.WaitUntil(() => InGameState(StartScript.inGameStates.won), 30));
		h.Wait(6);
		Assert.Equal(7, PlayerPrefs.GetInt("PlayerOnLevel"));

		h.Click(button);
		h.Wait(10);
		if (button.EndsWith("RetryLevel"))
		{
			// Retry loads GameScene a second time, so it appears twice in the loaded list.
			Assert.Equal(2, h.Scenes.Count(s => s == "GameScene"));
			Assert.Equal(6, LevelData.levelNo);
			// A fresh attempt has the full moves and no score.
			Assert.Equal(LevelData.targetMoves, LevelData.currentMoves);
			Assert.Equal(0, LevelData.currentScore);
		}
		else
		{
			Assert.Equal(StartScript.gameStates.menuState, StartScript.getInstance().curGameState);
			Assert.Equal(StartScript.menuStates.map, StartScript.getInstance().curMenuState);
			Assert.False(MenuManager.getInstance().getShowingObjective());
		}
		Assert.True(!h.Exceptions.Any(), string.Join("\n", h.Exceptions));
	}

	[Fact]
	public void WinningLevel80CompletesTheGame()
	{
		using var h = AtLevel(80, 0);
		// the score the earlier shots would have made
		LevelData.currentScore = LevelData.targetScore[0];
		LastShot(h);
		var victory = h.Find<LevelEndVictory>();
		Assert.True(h.WaitUntil(() => InGameState(StartScript.inGameStates.won), 30));
		h.Wait(6);
		Assert.Equal("Game completed", victory.levelTitle.text);
		Assert.Equal(1, PlayerPrefs.GetInt("Level80Done"));
		// Level 80 is the last, so PlayerOnLevel stays at 80 instead of moving on.
		Assert.Equal(80, PlayerPrefs.GetInt("PlayerOnLevel"));

		// through the map to the game-complete screen; a tap anywhere (the mouse) closes it
		h.Click("LevelEndVictory.NextLevel");
		GameObject complete = MenuManager.getInstance().gameCompleteObj;
		Assert.True(h.WaitUntil(() => complete.activeSelf, 15));
		// A drag from and to the same point is the mouse tap that closes the screen.
		h.Run("wait 2", "drag 540 960 540 960", "wait 1");
		Assert.False(complete.activeSelf);
	}

	// ---- job 2: lose ----

	[Fact]
	public void DefeatKeepPlayingPaysForMovesOrOpensTheShopAndCloseTakesALifeThenGoesToTheMap()
	{
		// 20 gold pays the first keep-playing (9) but not the second (14).
		using var h = AtLevel(5, 20);
		var defeat = h.Find<LevelEndDefeat>();
		LastShot(h);
		Assert.True(h.WaitUntil(() => InGameState(StartScript.inGameStates.defeat), 20));
		Assert.Equal("9", defeat.keepPlayingValue.text);

		h.Click("LevelEndDefeat.KeepPlayingLevel");
		h.Wait(1);
		// 20 - 9 = 11.
		Assert.Equal(11, StartScript.GetGoldCoins());
		Assert.Equal(5, LevelData.currentMoves);
		Assert.Equal(StartScript.inGameStates.gamePlay, StartScript.getInstance().curInGameState);
		Assert.False(Shown(defeat));

		// the next time costs 14: too much, so the shop opens on its gold page; closing it shows the defeat again
		LastShot(h);
		Assert.True(h.WaitUntil(() => InGameState(StartScript.inGameStates.defeat), 20));
		Assert.Equal("14", defeat.keepPlayingValue.text);
		h.Click("LevelEndDefeat.KeepPlayingLevel");
		h.Wait(1);
		InAppModal shop = InAppModal.getInstance();
		Assert.True(InGameState(StartScript.inGameStates.inApp) && shop.goldObject.activeSelf && !shop.boosterObject.activeSelf);
		// Opening the shop charges nothing.
		Assert.Equal(11, StartScript.GetGoldCoins());
		h.Click("InAppModal.CloseLevelObjective");
		Assert.True(h.WaitUntil(() => InGameState(StartScript.inGameStates.defeat), 3));

		h.Click("LevelEndDefeat.CloseButton");
		// The first Close takes one life (5 to 4). The second Close, after the wait, goes to the
		// map without taking another.
		Assert.Equal(4, LifeSystem.getInstance().getCurrentLifeCount());
		h.Wait(3);
		h.Click("LevelEndDefeat.CloseButton");
		Assert.True(h.WaitUntil(() => StartScript.getInstance().curGameState == StartScript.gameStates.menuState, 15));
		Assert.Equal(4, LifeSystem.getInstance().getCurrentLifeCount());
		Assert.Empty(h.Exceptions);
	}

	// Retry after a defeat with no lives left: the in-game get-lives modal (no ad to watch; lives for gold, the ones
	// above the maximum kept as such), then Retry opens the level's start modal again.
	[Fact]
	public void DefeatRetryWithNoLivesOpensTheGetLivesModalWhoseLivesForGoldLetItReplay()
	{
		// With one life, the Close below takes the last one.
		using var h = AtLevel(5, 20, () => PlayerPrefs.SetInt("TotalFuel", 1));
		var defeat = h.Find<LevelEndDefeat>();
		LastShot(h);
		Assert.True(h.WaitUntil(() => InGameState(StartScript.inGameStates.defeat), 20));
		h.Click("LevelEndDefeat.CloseButton");
		h.Wait(3);
		Assert.Equal(0, LifeSystem.getInstance().getCurrentLifeCount());

		h.Click("LevelEndDefeat.RetryLevel");
		h.Wait(1);
		GetLivesInGameModal getLives = defeat.getLivesModal;
		Assert.Contains("Event: LevelRetryGameOverLivesOver (5)", h.Logs);
		// Retry without lives does not load the level again.
		Assert.Equal(1, h.Scenes.Count(s => s == "GameScene"));
		h.Click("GetLivesInGameModal.buyLivesForAD", "1");
		Assert.Equal("No ads available right now", getLives.activeOfferStatusText.GetComponent<Text>().text);
		// 5 lives for 20 gold: gold goes 20 to 0 and lives 0 to 5.
		h.Click("GetLivesInGameModal.buyLivesForGold", "5");
		Assert.Equal(0, StartScript.GetGoldCoins());
		Assert.Equal(5, LifeSystem.getInstance().getCurrentLifeCount());
		StartScript.SetGoldCoins(20);
		// The second purchase takes lives to 10, past the maximum of 5; tempMaxLife holds those 5
		// above it.
		h.Click("GetLivesInGameModal.buyLivesForGold", "5");
		Assert.Equal(10, LifeSystem.getInstance().getCurrentLifeCount());
		Assert.Equal(5, PlayerPrefs.GetInt("tempMaxLife"));

		h.Click("LevelEndDefeat.RetryLevel");
		Assert.True(h.WaitUntil(() => StartScript.getInstance().curMenuState == StartScript.menuStates.levelObjective, 5));
		Assert.Equal(5, MenuManager.lastLevelNo);
		Assert.Equal("Level 5", LevelStartModal.getInstance().titleText.text);
		Assert.Empty(h.Exceptions);
	}

	// ---- job 3: lives ----

	// Lives refill on the clock, also while the game was closed. Started two refill times (30 minutes) and 610 s
	// after LastFuelTime with one life: three lives, the next counted from two refill times on, 19:xx to go.
	// Started with two lives eight refill times earlier: full, and a life taken then is counted from now.
	[Fact]
	public void LivesThatCameDueWhileTheGameWasClosedAreGivenUpToTheMaximum()
	{
		// Round-tripping through ToString drops the fractions of a second, so the saved string
		// matches the expected one below. 2 × 1800 + 610 = 4210 s back.
		DateTime last = DateTime.Parse(DateTime.Now.AddSeconds(-2 * 1800 - 610).ToString());
		using (var h = new GameHarness(setPrefs: OnLevel(1, 0, () =>
		{
			PlayerPrefs.SetInt("TotalFuel", 1);
			PlayerPrefs.SetString("LastFuelTime", last.ToString());
		})))
		{
			h.Wait(3);
			var display = h.Find<LifeSystemDisplay>();
			// 1 life plus 2 refills = 3.
			Assert.Equal("3", display.lifeCountText.text);
			Assert.Equal(last.AddSeconds(2 * 1800).ToString(), PlayerPrefs.GetString("LastFuelTime"));
			// 610 s into the next refill leaves 1800 - 610 = 1190 s (19:50), a little less after
			// the 3 s waited.
			Assert.StartsWith("19:", display.lifeTimerText.text);
			Assert.Empty(h.Exceptions);
		}
		using (var h = new GameHarness(setPrefs: OnLevel(1, 0, () =>
		{
			PlayerPrefs.SetInt("TotalFuel", 2);
			// Eight refill times and 610 s back; 2 + 8 lives is capped at 5.
			PlayerPrefs.SetString("LastFuelTime", last.AddSeconds(-6 * 1800).ToString());
		})))
		{
			h.Wait(3);
			var display = h.Find<LifeSystemDisplay>();
			Assert.Equal(5, LifeSystem.getInstance().getCurrentLifeCount());
			Assert.Equal("00:00", display.lifeTimerText.text);
			Assert.Equal("Lives full! Continue playing", display.getLives_NextLifeText.text);

			LifeSystem.getInstance().consumeLife(1);
			h.Wait(1);
			Assert.Equal(4, LifeSystem.getInstance().getCurrentLifeCount());
			// The clock starts at the taking: 30:00, or just under after the second waited.
			Assert.Matches("^(30:00|29:5.)$", display.lifeTimerText.text);
			Assert.Empty(h.Exceptions);
		}
	}

	[Fact]
	public void GetLivesModalTakesGoldForLivesAndOpensTheShopWhenGoldIsShort()
	{
		using var h = new GameHarness(setPrefs: OnLevel(1, 82, () => PlayerPrefs.SetInt("TotalFuel", 2)));
		h.Wait(3);
		GetLivesModal getLives = h.Find<MenuManager>().getLivesModal;
		h.Click("MenuManager.DisplayGetLivesModal");
		h.Click("GetLivesModal.buyLivesForAD", "1");
		Assert.Equal("No ads available right now", getLives.activeOfferStatusText.text);

		// Refilling 2 lives to full costs 12: 82 to 70.
		h.Click("GetLivesModal.BuyForGold");
		Assert.Equal(70, StartScript.GetGoldCoins());
		Assert.Equal(5, LifeSystem.getInstance().getCurrentLifeCount());

		// 5 more lives for 20: 70 to 50, and lives 5 to 10.
		h.Run("wait 1", "click MenuManager.DisplayGetLivesModal", "click GetLivesModal.buyLivesForGold 5", "wait 4");
		Assert.Equal(50, StartScript.GetGoldCoins());
		Assert.Equal(10, LifeSystem.getInstance().getCurrentLifeCount());

		// Unlimited lives take the remaining 50.
		h.Run("wait 1", "click MenuManager.DisplayGetLivesModal", "click GetLivesModal.buyLivesForGoldUnlimited", "wait 4");
		Assert.Equal(0, StartScript.GetGoldCoins());
		Assert.Equal(1, PlayerPrefs.GetInt("UnlimitedLifeOn"));

		// With no gold left, the same button opens the shop's gold page instead.
		h.Run("wait 1", "click MenuManager.DisplayGetLivesModal", "click GetLivesModal.BuyForGold", "wait 1");
		InAppModal shop = InAppModal.getInstance();
		Assert.True(StartScript.getInstance().curMenuState == StartScript.menuStates.inApp && shop.goldObject.activeSelf);
		Assert.Equal(0, StartScript.GetGoldCoins());
		Assert.Empty(h.Exceptions);
	}

	// ---- job 4: shop ----

	// The store answers unpaid: no gold, and the pack buttons come back; a test makes it pay once: the pack's gold,
	// which is still there after a restart.
	[Fact]
	public void GoldPackPurchaseUnpaidGivesNothingAndPaidCreditsItsGoldOnceWhichPersists()
	{
		// A given folder is not owned by the harness, so it outlives the first game for the second
		// to read, and is deleted in the finally.
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		try
		{
			using (var h = new GameHarness(dir, setPrefs: OnLevel(1, 5)))
			{
				// The store answers unpaid by default.
				h.Run("wait 3", "click MenuManager.DisplayInAppModal", "wait 1", "click InAppModal.inAppPurchase1");
				InAppModal shop = InAppModal.getInstance();
				Assert.Equal(5, StartScript.GetGoldCoins());
				Assert.False(InAppModal.showingPurchase);
				// Hidden grey buttons mean the pack buttons are usable again.
				Assert.False(shop.greyButton1.activeSelf || shop.greyButton8.activeSelf);
				Assert.Equal("Try again later", shop.purchaseFailedText.GetComponent<Text>().text);

				// The setting is static and outlives this game, so the finally turns it back off
				// for later tests.
				Store.SetPaysForTest(true);
				h.Click("InAppModal.inAppPurchase3");
				// 5 + 170 from pack 3 = 175.
				Assert.Equal(175, StartScript.GetGoldCoins());
				Assert.Equal("175", shop.currentGoldText.text);
				Assert.Empty(h.Exceptions);
			}
			// No setPrefs: only what the first game saved is read.
			using (var h = new GameHarness(dir))
			{
				h.Wait(3);
				Assert.Equal(175, StartScript.GetGoldCoins());
				Assert.Equal("175", h.Find<MenuManager>().currentGoldText.text);
				Assert.Empty(h.Exceptions);
			}
		}
		finally
		{
			Store.SetPaysForTest(false);
			Directory.Delete(dir, true);
		}
	}

	// From the level start modal: a booster with none left opens the shop on its packs.
	[Fact]
	public void BoosterPackTakesGoldAndGivesBoostersOrShowsTheGoldPage()
	{
		using var h = new GameHarness(setPrefs: OnLevel(5, 20));
		h.Run("wait 3", "click MenuManager.DisplayLevelObjective 5", "wait 2", "click Bomb/Booster.addBooster", "wait 1");
		InAppModal shop = InAppModal.getInstance();
		Assert.True(StartScript.getInstance().curMenuState == StartScript.menuStates.inApp && shop.boosterObject.activeSelf);
		h.Run("click InAppModal.purchaseBombBooster1", "wait 2");
		// 3 bombs for 9 gold: 20 to 11.
		Assert.Equal(11, StartScript.GetGoldCoins());
		Assert.Equal(3, PlayerPrefs.GetInt("BombBooster"));
		Assert.Equal("3", LevelStartModal.getInstance().bombBooster.GetComponent<Booster>().availableText.text);

		// The stripe pack costs more than the 11 left, so the shop turns to its gold page; no gold
		// is taken and no stripes are given.
		h.Run("click HStripe/Booster.addBooster", "wait 1", "click InAppModal.purchaseStripeBooster2", "wait 1");
		Assert.True(shop.goldObject.activeSelf && !shop.boosterObject.activeSelf);
		Assert.Equal(11, StartScript.GetGoldCoins());
		Assert.Equal(0, PlayerPrefs.GetInt("HStripeBooster"));
		Assert.Empty(h.Exceptions);
	}

	// ---- job 5: free gift, daily bonus ----

	// The gift is due; the first was given before, and with no ad to watch it is given anyway: lives or gold as drawn;
	// Mr Zipsack stays on the Default layer while it shows, then goes back to the map's. Then its timer counts down
	// the next wait, and a claim before it ends gives nothing.
	[Fact]
	public void FreeGiftGivesTheDrawnLivesOrGoldThenCountsDownToTheNext()
	{
		using var h = new GameHarness(setPrefs: OnLevel(1, 0, () =>
		{
			PlayerPrefs.SetInt("TotalFuel", 2);
			PlayerPrefs.SetInt("FirstGiftGiven", 1);
			PlayerPrefs.SetInt("FreeGiftCounter", 1);
			// UTC, 61 minutes back: a minute past the hour-long wait the timer shows after a
			// claim.
			PlayerPrefs.SetString("LastFreeGiftTime", DateTime.UtcNow.AddMinutes(-61).ToString());
		}));
		h.Wait(3);
		FreeGiftDisplay gift = h.Find<MenuManager>().freeGiftObj;
		Assert.Equal("Watch an ad for a free gift", gift.timerText.GetComponent<Text>().text);
		GameObject zipsack = ZipsackMenu.getInstance().gameObject;
		int mapLayer = zipsack.layer;
		h.Click("FreeGiftDisplay.claimGift");
		h.Wait(1);
		// Layer 0 is Unity's Default layer.
		Assert.Equal(0, zipsack.layer);
		h.Wait(4);
		Assert.Equal(mapLayer, zipsack.layer);
		int lives = LifeSystem.getInstance().getCurrentLifeCount(), gold = StartScript.GetGoldCoins();
		// Gold started at 0, so any gold means gold was drawn and lives stayed at 2; otherwise the
		// gain in lives was drawn.
		if (gold > 0)
		{
			Assert.Equal("+" + gold, gift.goldNoText.GetComponent<Text>().text);
			Assert.Equal(2, lives);
		}
		else
		{
			Assert.Equal("+" + (lives - 2), gift.heartNoText.GetComponent<Text>().text);
			Assert.True(lives > 2);
		}
		Assert.Equal(2, PlayerPrefs.GetInt("FreeGiftCounter"));
		Assert.StartsWith("00:59:", gift.timerText.GetComponent<Text>().text);

		// A claim during the wait changes neither lives nor gold.
		h.Click("FreeGiftDisplay.claimGift");
		h.Wait(5);
		Assert.Equal(lives, LifeSystem.getInstance().getCurrentLifeCount());
		Assert.Equal(gold, StartScript.GetGoldCoins());
		Assert.Equal("Try again later", gift.cantGiveGift.GetComponent<Text>().text);
		Assert.Empty(h.Exceptions);
	}

	// Today's bonus shows on the map (the days claimed, today's, those to come) and is given once, also to a second
	// tap while the window goes; the progress it saves (DataSaver.setData: levels, gold, lives and their clock) comes
	// back at the next start after the prefs are cleared, and the bonus stays taken.
	[Fact]
	public void DailyBonusGivesTodaysRewardOnceAndSavedProgressIsRestoredAfterThePrefsAreCleared()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		// Saved as a string and compared as the same string after the restore.
		string fuelTime = DateTime.Now.AddMinutes(-10).ToString();
		try
		{
			using (var h = new GameHarness(dir, setPrefs: () =>
			{
				OnLevel(7, 40)();
				PlayerPrefs.SetInt("TotalFuel", 3);
				PlayerPrefs.SetString("LastFuelTime", fuelTime);
				// Yesterday's date makes today's bonus due. Two days claimed means element 1 is
				// ticked, element 2 is today's and element 3 is to come.
				PlayerPrefs.SetString("dailyRewardDate", DateTime.Today.AddDays(-1).ToString());
				PlayerPrefs.SetInt("DailyRewardDays", 2);
				PlayerPrefs.SetInt("Level3_Star1_Achieved", 1);
				PlayerPrefs.SetInt("Level3_Star2_Achieved", 1);
			}))
			{
				h.Wait(3);
				MenuManager menu = h.Find<MenuManager>();
				Assert.True(menu.dailyBonusObj.activeSelf);
				Assert.True(menu.dailyBonusElements[1].tickObj.gameObject.activeSelf);
				Assert.True(menu.dailyBonusElements[2].pulseObj.enabled);
				Assert.Equal("+ 4", menu.dailyBonusElements[2].amtText.text);
				Assert.Equal(menu.GoldActive, menu.dailyBonusElements[2].curBtn.sprite);
				Assert.Equal(menu.HeartNotAchived, menu.dailyBonusElements[3].curBtn.sprite);

				// The second tap comes 0.3 s later, while the window goes; gold is still 40 + 4 =
				// 44.
				h.Run("click MenuManager.claimDailyBonus", "wait 0.3", "click MenuManager.claimDailyBonus", "wait 2");
				Assert.Equal(44, StartScript.GetGoldCoins());
				Assert.Equal(3, PlayerPrefs.GetInt("DailyRewardDays"));
				Assert.False(menu.dailyBonusObj.activeSelf);
				Assert.Empty(h.Exceptions);
			}
			// This clears the prefs; the second game has only what DataSaver saved.
			File.Delete(Path.Combine(dir, "prefs.txt"));
			using (var h = new GameHarness(dir))
			{
				h.Wait(1);
				Assert.Equal(7, PlayerPrefs.GetInt("PlayerOnLevel"));
				Assert.Equal(1, PlayerPrefs.GetInt("Level3_Star2_Achieved"));
				// A star never achieved comes back as 0.
				Assert.Equal(0, PlayerPrefs.GetInt("Level3_Star3_Achieved"));
				Assert.Equal(44, StartScript.GetGoldCoins());
				Assert.Equal(3, LifeSystem.getInstance().getCurrentLifeCount());
				Assert.Equal(fuelTime, PlayerPrefs.GetString("LastFuelTime"));
				// cleared prefs are a new install: the story plays; skipped, the map shows no bonus today
				h.Run("wait 2", "click StoryBoard.skipStory", "wait 4");
				Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
				Assert.False(h.Find<MenuManager>().dailyBonusObj.activeSelf);
				Assert.Equal(44, StartScript.GetGoldCoins());
				Assert.Empty(h.Exceptions);
			}
		}
		finally
		{
			Directory.Delete(dir, true);
		}
	}
}
