// Issue 15: settings, inbox and invite, the save a won level makes, achievements, the TV check.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsSocialTests
{
	static void SkipStory() => PlayerPrefs.SetInt("PlayedStory", 1);

	/// <summary>
	/// GameObject.Find returns null for a missing object, so a renamed source fails here with an
	/// exception rather than a false.
	/// </summary>
	static bool Muted(string source) => GameObject.Find(source).GetComponent<AudioSource>().mute;

	// Map settings: open, mute music and effects, French, Google Play refused, close; a restart keeps the choices,
	// and the music unmutes.
	[Fact]
	public void MapSettingsMuteAndLanguageSurviveARestart()
	{
		// A fresh folder per run keeps two runs from sharing saved prefs. Both harnesses below use
		// it, so the second one reads what the first one stored. The finally deletes it even when
		// an assertion fails.
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		try
		{
			// DontAutoAuth starts at 1 so that the 0 asserted after the Google Play toggle can
			// only have been written by that click.
			using (var h = new GameHarness(dir, setPrefs: () => { SkipStory(); PlayerPrefs.SetInt("DontAutoAuth", 1); }))
			{
				h.Wait(3f).Run("click Settings.SettingsButton", "wait 1");
				var settings = h.Find<Settings>();
				Assert.True(settings.isOn);
				Assert.True(settings.settingsModal.activeSelf);
				Assert.Equal(StartScript.menuStates.pause, StartScript.getInstance().curMenuState);

				h.Run("click Settings.MusicToggle", "click Settings.SFXToggle", "click Settings.handleChangeLang 1", "wait 1");
				Assert.True(Muted("MenuBG"));
				Assert.True(Muted("UIClick1"));
				Assert.True(settings.musicToggle.activeSelf);
				Assert.Equal("Cadeau gratuit", h.Text("_MenuManager.freeGiftObj.timerText"));
				// a boss's defeat reason too
				Assert.Equal("Vous avez perdu contre Captain Buttons", I2.Loc.ScriptLocalization.LostToCptButtons);

				h.Run("click Settings.playGameToggle");
				Assert.True(settings.GPGrey.activeSelf);
				Assert.False(settings.GPGreen.activeSelf);
				Assert.False(settings.googleAchBtn.interactable);
				Assert.Equal(0, PlayerPrefs.GetInt("DontAutoAuth"));

				h.Run("click Settings.BackButton", "wait 1");
				Assert.False(settings.settingsModal.activeSelf);
				Assert.Equal(StartScript.menuStates.map, StartScript.getInstance().curMenuState);
			}
			// This harness has no setPrefs. Anything it sees (mutes, French, the settings scene
			// state) must come from the first session's saved data, which is what makes it a
			// restart.
			using (var h = new GameHarness(dir))
			{
				h.Wait(3f);
				Assert.Equal(SceneManager.GetSceneByName("MenuScene"), SceneManager.GetActiveScene());
				Assert.True(Muted("MenuBG"));
				Assert.True(Muted("UIClick1"));
				Assert.True(h.Find<Settings>().musicToggle.activeSelf);
				Assert.Equal("Cadeau gratuit", h.Text("_MenuManager.freeGiftObj.timerText"));

				// Only the music is turned back on. MuteMusicSetting going to 0 shows the unmute
				// is saved as well as applied.
				h.Run("click Settings.SettingsButton", "wait 1", "click Settings.MusicToggle");
				Assert.False(Muted("MenuBG"));
				Assert.Equal(0, PlayerPrefs.GetInt("MuteMusicSetting"));
				Assert.Empty(h.Exceptions);
			}
		}
		finally { Directory.Delete(dir, true); }
	}

	// In a level: Settings pauses play and hints go off and on; Back resumes; Home before a shot goes back to the map
	// (and play is no longer paused).
	[Fact]
	public void InGameSettingsPauseHintsAndHomeBeforeAShot()
	{
		using var h = GameHarness.AtMap();
		h.Run("click MenuManager.DisplayLevelObjective 3", "wait 2", "click LevelStartModal.ButtonListener_Start", "wait 6");
		h.Run("click Settings.SettingsButton", "wait 1");
		var settings = h.Find<Settings>();
		Assert.Equal(Settings.Type.Game, settings.settingsType);
		Assert.True(ZipsackInGame.gamePaused);
		Assert.False(InputManager.canShoot);
		Assert.Equal(StartScript.inGameStates.pause, StartScript.getInstance().curInGameState);

		h.Run("click Settings.handleHintToggle");
		Assert.False(GameManager.isHintOn);
		Assert.Equal(1, PlayerPrefs.GetInt("HintsOff"));
		h.Run("click Settings.handleHintToggle");
		Assert.True(GameManager.isHintOn);
		Assert.Equal(0, PlayerPrefs.GetInt("HintsOff"));

		h.Run("click Settings.BackButton", "wait 1");
		Assert.False(ZipsackInGame.gamePaused);
		Assert.True(InputManager.canShoot);
		Assert.False(settings.gameSettingsModal.activeSelf);
		Assert.Equal(StartScript.inGameStates.gamePlay, StartScript.getInstance().curInGameState);

		h.Run("click Settings.SettingsButton", "wait 1");
		Assert.True(ZipsackInGame.gamePaused);
		h.Run("click Settings.homeButton", "wait 3");
		Assert.False(ZipsackInGame.gamePaused);
		Assert.Equal(SceneManager.GetSceneByName("MenuScene"), SceneManager.GetActiveScene());
		Assert.Equal(3, LevelData.levelNo);
		// Leaving before a shot spends no moves: currentMoves is still equal to targetMoves.
		Assert.Equal(LevelData.targetMoves, LevelData.currentMoves);
		Assert.Equal(5, LifeSystem.getInstance().getCurrentLifeCount());
		Assert.Empty(h.Exceptions);
	}

	// Once a move is made, Home asks first through the ModalBack window: Stay closes it and play goes on;
	// Leave goes back to the map and the level is given up (a life).
	[Fact]
	public void HomeAfterAShotAsksThroughModalBackThenStayAndLeave()
	{
		using var h = GameHarness.AtMap(setPrefs: () => PlayerPrefs.SetInt("introBombBoosterOnLoad", 1));
		h.Run("click MenuManager.DisplayLevelObjective 5", "wait 2", "click LevelStartModal.ButtonListener_Start", "wait 6");
		// The W key makes a shot, so hasShooted is true. Home then goes to pauseExit and the
		// ModalBack window instead of straight to the map.
		h.Run("key W", "wait 4", "click Settings.SettingsButton", "wait 1", "click Settings.homeButton", "wait 1");
		Assert.True(InputManager.hasShooted);
		Assert.Equal(StartScript.inGameStates.pauseExit, StartScript.getInstance().curInGameState);
		ModalBack modalBack = h.Find<Settings>().modalBack;
		Assert.True(modalBack.modalBackWindow.gameObject.activeSelf);
		Assert.Equal("Level 5", modalBack.levelText.text);
		Assert.Equal(SceneManager.GetSceneByName("GameScene"), SceneManager.GetActiveScene());

		h.Run("click ModalBack.stayButton", "wait 1");
		Assert.False(modalBack.modalBackWindow.gameObject.activeSelf);
		Assert.Equal(StartScript.inGameStates.gamePlay, StartScript.getInstance().curInGameState);
		Assert.Equal(5, LifeSystem.getInstance().getCurrentLifeCount());

		h.Run("click Settings.SettingsButton", "wait 1", "click Settings.homeButton", "wait 1", "click ModalBack.leaveButton", "wait 3");
		Assert.False(modalBack.modalBackWindow.gameObject.activeSelf);
		Assert.Equal(SceneManager.GetSceneByName("MenuScene"), SceneManager.GetActiveScene());
		Assert.Equal(LevelData.targetMoves, LevelData.currentMoves);
		Assert.Equal(4, LifeSystem.getInstance().getCurrentLifeCount());
		Assert.Empty(h.Exceptions);
	}

	// The inbox lists the messages it is given and takes one away (a new one takes the freed place); send lives and
	// invite close it and open their modal.
	[Fact]
	public void InboxListsAndRemovesMessagesSendLivesAndInviteClose()
	{
		using var h = GameHarness.AtMap();
		h.Run("click InboxModal.AddMessage 0 fb1 Anna p1", "click InboxModal.AddMessage 1 fb2 Ben p2");
		var inbox = h.Find<InboxModal>();
		Assert.Equal(2, inbox.totalActiveMessages);
		Assert.Equal("Anna", inbox.messageInboxList[0].playerNameText.text);
		Assert.Equal(MessageInbox.TypeOfMessage.Request, inbox.messageInboxList[1].messageType);
		Assert.Equal("2", inbox.HUDNotifText.text);

		h.Run("click InboxModal.RemoveMessage 0");
		Assert.Equal(1, inbox.totalActiveMessages);
		// Removing a message hides its slot instead of shifting the others. Only the count and the
		// HUD badge go down.
		Assert.False(inbox.messageInboxList[0].gameObject.activeSelf);
		Assert.True(inbox.messageInboxList[1].gameObject.activeSelf);
		Assert.Equal("1", inbox.HUDNotifText.text);
		// AddMessage reuses slot 0, which RemoveMessage freed. Ben stays in slot 1, so the list
		// never closes the gap.
		h.Run("click InboxModal.AddMessage 0 fb3 Cara p3");
		Assert.Equal("Cara", inbox.messageInboxList[0].playerNameText.text);
		Assert.Equal("Ben", inbox.messageInboxList[1].playerNameText.text);
		Assert.True(inbox.messageInboxList[0].gameObject.activeSelf);

		var menu = h.Find<MenuManager>();
		h.Run("click InboxModal.sendLives", "wait 1");
		Assert.False(inbox.dialogBox.activeSelf);
		Assert.True(menu.sendLivesModal.inviteModal.activeSelf);

		h.Run("click InviteModal.InviteButton", "click InviteModal.CloseLevelObjective", "wait 1");
		Assert.False(menu.inviteModal.gameObject.activeSelf);
		h.Run("click InboxModal.invite", "wait 1");
		Assert.True(menu.inviteModal.gameObject.activeSelf);
		Assert.Empty(h.Exceptions);
	}

	// The first booster ever used and a won level unlock or count their achievements (through Google Play, which is
	// not signed in), the win saves the progress to the cloud save, and the game goes on: logging in to Facebook from
	// the victory screen opens the next level. (The restore of a save: EconomyTests.)
	[Fact]
	public void AWonLevelWithAFirstBoosterCountsAchievementsIsSavedAndGoesOn()
	{
		using var h = GameHarness.AtMap(setPrefs: () =>
		{
			PlayerPrefs.SetInt("PlayerOnLevel", 6);
			PlayerPrefs.SetInt("introBombBoosterOnLoad", 1);
			PlayerPrefs.SetInt("BombBooster", 1);
		});
		h.Run("click MenuManager.DisplayLevelObjective 6", "wait 2", "click Bomb/Booster.addBooster");
		Assert.Equal(1, PlayerPrefs.GetInt("FirstBooster"));
		h.Run("click LevelStartModal.ButtonListener_Start", "wait 6");
		// the score of three stars, as earlier play would have made it; the next shots meet the target
		LevelData.currentScore = LevelData.targetScore[2];
		// There are five shots at 1.5 seconds each. The 20-second wait then leaves time for the
		// end of the level to reach the won state.
		for (int i = 0; i < 5; i++) h.Run("key W", "wait 1.5");
		h.Wait(20f);
		Assert.Equal(StartScript.inGameStates.won, StartScript.getInstance().curInGameState);
		// Winning level 6 moves PlayerOnLevel from 6 to 7. The cloud save below must agree with
		// it.
		Assert.Equal(7, PlayerPrefs.GetInt("PlayerOnLevel"));
		Assert.Equal(6, PlayerPrefs.GetInt("TWIST_AND_TURNS"));
		Assert.Equal(6, PlayerPrefs.GetInt("DONE_AND_DUSTED"));
		Assert.Equal(1, PlayerPrefs.GetInt("PICK_EM_ALONG_THE_WAY"));
		DataToSave saved = JsonUtility.FromJson<DataToSave>(File.ReadAllText(Path.Combine(h.DataDir, "cloudsave.json")));
		Assert.Equal(7, saved.playerInfoObj.playerOnLevel);
		// levels is zero-based, so index 5 holds level 6. It shows the three stars given by the
		// score set above.
		Assert.Equal(3, saved.levels[5].Star);
		// The single Bomb booster set in the prefs was spent by addBooster, so the cloud save
		// records none left.
		Assert.Equal(0, saved.boostersInfo.Bomb);

		h.Run("click LevelEndVictory.DisplayLoginModal", "wait 1", "click FBLoginModal.FBLoginInGame", "wait 2");
		Assert.Equal(StartScript.gameStates.menuState, StartScript.getInstance().curGameState);
		Assert.Equal("Level 7", h.Text("Canvas_LevelStart.titleText"));
		Assert.Empty(h.Exceptions);
	}

	// DetectTV asks the Android bridge for the UI mode: this machine is not a TV.
	[Fact]
	public void DetectTVSaysThisIsNotATV()
	{
		using var h = new GameHarness();
		Assert.Equal(false, h.Click("DetectTV.isTV"));
		Assert.Contains("@@@@@@@@@@@@ This is NOT an AndroidTV device", h.Logs);
	}
}
