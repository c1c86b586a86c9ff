// The scene table: per scene, the objects the game finds by name, tag or type, the game components they carry,
// and only the editor values a job cannot run without. Every other reference is a blank placeholder (Placeholders.cs).
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
	public static class Scenes
	{
		public const string First = "StartScene";
		public const string Story = "StoryScene";
		public const string Menu = "MenuScene";
		public const string GameScene = "GameScene";

		public static void Register()
		{
			// Shapes and prefabs are in place before any builder is registered. Builders run only
			// when their scene loads.
			Shapes();
			Prefabs.Register();
			UnityHost.RegisterScene(First, BuildStart);
			UnityHost.RegisterScene(Story, BuildStory);
			UnityHost.RegisterScene(Menu, BuildMenu);
			UnityHost.RegisterScene(GameScene, BuildGame);
		}

		public static Component FindInactive(Type type) => Kit.FindInactive(type);

		// What the placeholders of some fields must carry, and the array lengths the code indexes.
		static void Shapes()
		{
			// Cleared on every Register, so a new game does not add each entry a second time.
			Placeholders.Shapes.Clear();
			Placeholders.SceneOwned.Clear();
			foreach (Type t in new[] {
				typeof(StartScript), typeof(LoadingScreen), typeof(AudioManager), typeof(EffectManager), typeof(TutorialCanvas),
				typeof(StoryBoard), typeof(MenuManager), typeof(newlevelmapScript), typeof(ZipsackMenu), typeof(LevelStartModal),
				typeof(LifeSystem), typeof(GameManager), typeof(InputManager), typeof(HUDS), typeof(ModalBooster),
				typeof(LevelEndVictory), typeof(LevelEndDefeat), typeof(JammingTime), typeof(ZipsackInGame), typeof(InAppModal),
				typeof(Booster), typeof(HudElementScript), typeof(Settings), typeof(StarStrip) })
				Placeholders.SceneOwned.Add(t);

			Shape<GameManager>("addRowLockEffect", 0, typeof(ParticleSystem));
			Shape<GameManager>("cageBossThrowTrail", 0, typeof(ParticleSystem));
			Shape<GameManager>("concreteBossThrowTrail", 0, typeof(ParticleSystem));
			Shape<GameManager>("invisibleBossThrowTrail", 0, typeof(ParticleSystem));
			Shape<GameManager>("bedSprites", 3);
			Shape<GameManager>("inGameCams", 3);
			Shape<JammingTime>("JamPS", 0, typeof(ParticleSystem));
			Shape<JammingTime>("mainBG", 0, typeof(SpriteRenderer));
			Shape<InGameBG>("mainBG", 0, typeof(SpriteRenderer));
			Shape<HudElementScript>("iconHud", 0, typeof(Image));
			// The returned entry lets a caller add to it, as here.
			Shape<HUDS>("startLevelObjective", 0).ChildComponents = new[] { typeof(Text) };
			// a status popup shows its message on its Text
			Shape<GetLivesInGameModal>("activeOfferStatusText", 0, typeof(activePopupScript), typeof(Text));
			Shape<GetLivesModal>("activeOfferStatusText", 0, typeof(activePopupScript));
			Shape<FreeGiftDisplay>("cantGiveGift", 0, typeof(Text));
			Shape<InAppModal>("purchaseFailedText", 0, typeof(Text));
			Shape<LifeSystemDisplay>("infiniteLife", 0, typeof(colorLerpScript));
			Shape<colorLerpScript>("colorOffsets", 2);
			Shape<StoryBoard>("holdSkip", 0, typeof(Image));
			// Lengths match the indices the code reads: 35 story frames and 9 subtitles.
			Shape<StoryBoard>("frames", 35, typeof(Image));
			Shape<StoryBoard>("subtitles", 9, typeof(Text));
			Shape<ZipsackInGame>("animStates", 16, typeof(Animator));
			Shape<ZipsackMenu>("animStates", 14, typeof(Animator));
			Shape<EvilPeakyPirate>("animStates", 6, typeof(Animator));
			Shape<EvilKingPin>("animStates", 6, typeof(Animator));
			Shape<EvilSillySpool>("animStates", 4, typeof(Animator));
			Shape<EvilWickedWoody>("animStates", 4, typeof(Animator));
			Shape<EvilFrownClown>("animStates", 4, typeof(Animator));
			Shape<EvilChubbyChief>("animStates", 4, typeof(Animator));
			Shape<StarStrip>("starLevelObj", 3);
			Shape<Objectives>("BEDObjectiveTick", 3);
			Shape<Objectives>("CollectObjective", 4);
			Shape<Objectives>("CollectObjectiveText", 4);
			Shape<Objectives>("CollectObjectiveTick", 4);
			Shape<LevelEndVictory>("stars", 3);
			Shape<LevelEndVictory>("starsObj", 3);
			Shape<LevelEndVictory>("starShinersObj", 3);
			Shape<LevelEndVictory>("starDiamondObj", 3);
			Shape<LevelStartModal>("stars", 3);
			Shape<InAppModal>("boosterTypes", 6);
			// 80 matches the 80 button places BuildMenu lays out.
			Shape<MenuManager>("levelButtons", 80, typeof(Level));
			// 3 matches the Camera[3] BuildMenu gives allCams.
			Shape<MenuManager>("allCams", 3, typeof(Camera));
			// 7 matches the seven days BuildMenu builds.
			Shape<MenuManager>("dailyBonusElements", 7, typeof(dailyBonusElement));
			Shape<MenuManager>("sliderBosses", 4);
			Shape<buttonInfoScript>("stars", 3);
			Shape<newlevelmapScript>("bosses", 4);
			Shape<FreeGiftDisplay>("timerText", 0, typeof(Text));
			Shape<FreeGiftDisplay>("freeText", 0, typeof(Text));
			Shape<FreeGiftDisplay>("heartNoText", 0, typeof(Text));
			Shape<FreeGiftDisplay>("goldNoText", 0, typeof(Text));
			Shape<FreeGiftDisplay>("freeGiftIcon", 0, typeof(Button));
		}

		static Placeholders.Shape Shape<T>(string field, int length, params Type[] components)
		{
			// The entry is returned so a caller can set more on it.
			var s = new Placeholders.Shape { Owner = typeof(T), Field = field, Length = length, Components = components };
			Placeholders.Shapes.Add(s);
			return s;
		}

		// The scene's camera (Camera.main when tagged); menu and game blur theirs behind modals.
		static GameObject MainCamera(Kit k, GameObject parent = null, string name = "Main Camera", bool tagged = true)
		{
			GameObject cam = k.Obj(name, parent, typeof(Camera), typeof(UnityStandardAssets.ImageEffects.BlurOptimized));
			// Camera.main finds the camera by the "MainCamera" tag.
			if (tagged) cam.tag = "MainCamera";
			return cam;
		}

		// ---- the first scene: StartScript and the objects that persist ----

		static readonly string[] Sounds = {
			"MenuBG", "InGameBG", "MatchExp", "EFD", "BossLaugh", "BombForm", "BombExplosion", "BEDRemoved", "BEDCollected",
			"StripeForm", "StripeExplosion", "CSForm", "CSExplosion", "MBForm", "MBExplosion", "ColumnLock", "ColumnUnlock",
			"ZoomIn", "ZoomOut", "Rotate", "Shoot", "UIClick1", "UIClick2", "UIClick3", "UISweep", "Pick", "Swap", "Change",
			"Shuffler", "ObjectiveUp", "ObjectiveDown", "SettingsUp", "SettingsDown", "Transition", "Victory", "Defeat",
			"ChangePop", "LogoTring", "ZipsackAnimSound", "CloudSwoosh", "freeGift", "cannotShootSound", "BossAnimationSound" };

		static void BuildStart()
		{
			var k = new Kit();
			MainCamera(k);
			// StartScript keeps its object across loads, and with it the save and the lives.
			k.Obj("StartUpObject", typeof(StartScript), typeof(DataSaver), typeof(LifeSystem));
			k.Ui("LoadingScreen", typeof(Canvas), typeof(CanvasGroup), typeof(Animator), typeof(LoadingScreen));

			GameObject audio = k.Obj("AudioManager", typeof(AudioManager));
			// The game finds the audio manager by this tag.
			audio.tag = "audiomanager";
			foreach (string s in Sounds) k.Obj(s, audio, typeof(AudioSource));
			GameObject vo = k.Obj("VO", audio, typeof(AudioSource));
			k.Obj("VO1", vo, typeof(AudioSource));
			k.Obj("VO2", vo, typeof(AudioSource));

			k.Obj("EffectManager", typeof(EffectManager));
			Tutorials(k);
			k.Done(keepPlaceholders: true);
		}

		// Each tutorial shows its overlays one by one (a CanvasGroup each, hidden until shown); some boosters'
		// tutorial icons sit at fixed child places.
		static void Tutorials(Kit k)
		{
			GameObject canvas = k.Ui("TutorialCanvas", typeof(Canvas));
			var tc = canvas.AddComponent<TutorialCanvas>();
			Tutorial NewTutorial(string name)
			{
				GameObject t = k.Ui(name, canvas);
				var tut = t.AddComponent<Tutorial>();
				// Eight overlays of four parts each. The child indices used at the end of this
				// method rely on these counts.
				tut.tutorialOverlays = new RectTransform[8];
				for (int i = 0; i < tut.tutorialOverlays.Length; i++)
				{
					GameObject o = k.Ui(name + ".overlay" + i, t, typeof(CanvasGroup));
					for (int j = 0; j < 4; j++) k.Ui(name + ".overlay" + i + ".part" + j, o);
					o.SetActive(false);
					tut.tutorialOverlays[i] = (RectTransform)o.transform;
				}
				return tut;
			}
			tc.level1TutorialObj = NewTutorial("level1Tutorial");
			tc.level2TutorialObj = NewTutorial("level2Tutorial");
			tc.level4TutorialObj = NewTutorial("level4Tutorial");
			tc.level7TutorialObj = NewTutorial("level7Tutorial");
			tc.level10TutorialObj = NewTutorial("level10Tutorial");
			tc.level11TutorialObj = NewTutorial("level11Tutorial");
			tc.level12TutorialObj = NewTutorial("level12Tutorial");
			tc.level13TutorialObj = NewTutorial("level13Tutorial");
			tc.level20TutorialObj = NewTutorial("level20Tutorial");
			tc.level40TutorialObj = NewTutorial("level40Tutorial");
			tc.level60TutorialObj = NewTutorial("level60Tutorial");
			tc.level80TutorialObj = NewTutorial("level80Tutorial");
			tc.level4EndTutorialObj = NewTutorial("level4EndTutorial");
			tc.level7EndTutorialObj = NewTutorial("level7EndTutorial");
			foreach (Tutorial t in new[] { tc.level10TutorialObj, tc.level11TutorialObj })
				Kit.Add(t.transform.GetChild(1).GetChild(3).gameObject, typeof(UITransformHandler));
			foreach (Tutorial t in new[] { tc.level12TutorialObj, tc.level13TutorialObj })
				Kit.Add(t.transform.GetChild(0).GetChild(0).gameObject, typeof(UITransformHandler));
		}

		// ---- the story, shown the first time ----

		static void BuildStory()
		{
			var k = new Kit();
			GameObject cam = MainCamera(k);
			// The storyboard carries its own AudioSource. Sound effects play on the separate
			// StorySFX source.
			var story = (StoryBoard)k.Obj("StoryBoard", typeof(AudioSource), typeof(StoryBoard)).GetComponent(typeof(StoryBoard));
			story.mainCamera = cam;
			story.sFxAudioSrc = k.Obj("StorySFX", typeof(AudioSource)).GetComponent<AudioSource>();
			k.Done();
		}

		// ---- the level map ----

		static void BuildMenu()
		{
			var k = new Kit();
			// The map's camera is not Camera.main: over the map, the level's camera is (GameScene lies on top).
			MainCamera(k, null, "MapCamera", false);
			GameObject menu = k.Obj("_MenuManager", typeof(MenuManager));
			// the boss intro's camera (allCams[2]) is not the map's: the menu turns it off until a boss shows
			menu.GetComponent<MenuManager>().allCams = new Camera[3];
			menu.GetComponent<MenuManager>().allCams[2] = k.Obj("BossCamera", typeof(Camera)).GetComponent<Camera>();
			// the booster intros on the level start modal (levels 5 and 8): one overlay each
			menu.GetComponent<MenuManager>().level4EndTutorialObj = IntroTutorial(k, "level4EndTutorial");
			menu.GetComponent<MenuManager>().level7EndTutorialObj = IntroTutorial(k, "level7EndTutorial");
			var fog = k.Obj("FogOfMap", typeof(FogOfMap)).GetComponent<FogOfMap>();
			fog.menuManagerObj = menu;
			// the fog over levels 20, 40, 60, 80 and 100: two clouds each, which move off when it lifts
			var fogImgs = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				fogImgs[i] = k.Ui("FogImg" + (i + 1), fog.gameObject);
				for (int c = 1; c <= 2; c++) k.Ui("FogImg" + (i + 1) + "Clouds" + c, fogImgs[i], typeof(UITransformHandler));
			}
			fog.FogImg1 = fogImgs[0]; fog.FogImg2 = fogImgs[1]; fog.FogImg3 = fogImgs[2]; fog.FogImg4 = fogImgs[3]; fog.FogImg5 = fogImgs[4];
			k.Obj("ZipsackOnMap", typeof(zipsackOnMapScript));
			k.Ui("SpecialOffer", typeof(specialOfferScript));

			GameObject map = k.Obj("LevelMap", typeof(newlevelmapScript));
			var mapScript = map.GetComponent<newlevelmapScript>();
			mapScript.buttonList = k.Obj("buttonList", map);
			// each level's button where the map shows it, facing the camera, when scrolled to that level; five lanes
			// across, so that neighbours do not overlap
			for (int i = 0; i < 80; i++)
				k.Obj("buttonPlace" + (i + 1), mapScript.buttonList).transform.localPosition =
					Quaternion.Inverse(Quaternion.Euler(mapScript.getScrollAngles(i), 180f, 0f)) * new Vector3((i % 5 - 2) * 0.6f, -0.5f, -5f);
			mapScript.buttonPrefab = Prefabs.LevelButton();

			k.Ui("ZipsackMenu", typeof(ZipsackMenu));
			// the lives on the map: count and time to the next life; unlimited lives show a heart that cycles colours
			var lifeDisplay = (LifeSystemDisplay)k.Ui("LifeSystemDisplay", typeof(LifeSystemDisplay)).GetComponent(typeof(LifeSystemDisplay));
			var infiniteLife = (colorLerpScript)k.Ui("InfiniteLife", lifeDisplay.gameObject, typeof(Image), typeof(colorLerpScript)).GetComponent(typeof(colorLerpScript));
			infiniteLife.colorOffsets = new[] { Color.white, Color.grey };
			infiniteLife.lerpTime = 0.5f;
			lifeDisplay.infiniteLife = infiniteLife.gameObject;
			// the get-lives modal: a bought heart shows its count on child 2
			var getLives = (GetLivesModal)k.Ui("GetLivesModal", typeof(GetLivesModal)).GetComponent(typeof(GetLivesModal));
			getLives.heartObj = k.Ui("Heart", getLives.gameObject);
			for (int i = 0; i < 3; i++) k.Ui("Heart" + i, getLives.heartObj, i == 2 ? new[] { typeof(Text) } : Type.EmptyTypes);
			// the daily bonus (hidden until due): a day each in its row, each with its own pulse
			var menuManager = menu.GetComponent<MenuManager>();
			menuManager.dailyBonusObj = k.Ui("DailyBonus");
			menuManager.dailyBonusElements = new dailyBonusElement[7];
			for (int i = 0; i < 7; i++)
			{
				GameObject day = k.Ui("DailyBonusDay" + (i + 1), menuManager.dailyBonusObj, typeof(dailyBonusElement));
				menuManager.dailyBonusElements[i] = day.GetComponent<dailyBonusElement>();
				menuManager.dailyBonusElements[i].pulseObj = k.Ui("DailyBonusDay" + (i + 1) + "Pulse", day, typeof(pulseScript)).GetComponent<pulseScript>();
			}
			menuManager.dailyBonusObj.SetActive(false);
			// after the last level (hidden until then)
			menuManager.gameCompleteObj = k.Ui("GameComplete");
			menuManager.gameCompleteObj.SetActive(false);

			GameObject levelStart = k.Ui("Canvas_LevelStart", typeof(Canvas), typeof(LevelStartModal));
			GameObject modal = k.Ui("LevelStartModal", levelStart);
			var ls = levelStart.GetComponent<LevelStartModal>();
			ls.levelStartModal = modal;
			// Inside Scenes the name Booster in an expression means the Booster method, so the
			// type is reached through global::.
			ls.bombBooster = Booster(k, "Bomb", modal, global::Booster.Type.Bomb).GetComponent<Button>();
			ls.stripeBooster = Booster(k, "HStripe", modal, global::Booster.Type.HStripe).GetComponent<Button>();

			// the shop's window is a UI rect (its size is set per page)
			GameObject inApp = k.Ui("Canvas - InAppModal", typeof(Canvas), typeof(InAppModal));
			inApp.GetComponent<InAppModal>().dialogBox = k.Ui("InAppDialog", inApp);
			k.Ui("Canvas - Settings", typeof(Canvas), typeof(Settings)).GetComponent<Settings>().settingsType = global::Settings.Type.LevelMap;
			// the inbox lists each message on its own line
			var inbox = (InboxModal)k.Ui("Canvas - Inbox", typeof(Canvas), typeof(InboxModal)).GetComponent(typeof(InboxModal));
			// Five message lines, named Message0 to Message4.
			inbox.messageInboxList = new MessageInbox[5];
			for (int i = 0; i < inbox.messageInboxList.Length; i++)
				inbox.messageInboxList[i] = (MessageInbox)k.Ui("Message" + i, inbox.gameObject, typeof(MessageInbox)).GetComponent(typeof(MessageInbox));
			k.Done();
		}

		static Tutorial IntroTutorial(Kit k, string name)
		{
			GameObject t = k.Ui(name);
			var tut = t.AddComponent<Tutorial>();
			tut.tutorialOverlays = new[] { (RectTransform)k.Ui(name + ".overlay0", t, typeof(CanvasGroup)).transform };
			return tut;
		}

		static Booster Booster(Kit k, string name, GameObject parent, Booster.Type type)
		{
			var b = (Booster)k.Ui(name, parent, typeof(Button), typeof(Image), typeof(Booster)).GetComponent(typeof(Booster));
			b.boosterType = type;
			return b;
		}

		// ---- a level ----

		static void BuildGame()
		{
			var k = new Kit();
			// The game camera rig: the GameManager places and zooms it; screen touches are turned into world points through it.
			MainCamera(k, k.Obj("FGCameras"));

			// Start runs in this order: JammingTime, ZipsackInGame and the HUD are ready before the GameManager starts,
			// and the GameManager before the InputManager.
			k.Obj("JammingTime", typeof(JammingTime));
			// a tap on Mr Zipsack finds his collider by the object's name; on a tall phone his place in play is the
			// editor's (Start sets it for the wider screens only): here the nearest screen's
			var zipsack = (ZipsackInGame)k.Obj("MrZipsackInGame", typeof(ZipsackInGame), typeof(BoxCollider2D)).GetComponent(typeof(ZipsackInGame));
			zipsack.activePosition = new Vector3(-15f, 15.3f, 0f);
			zipsack.activeScale = new Vector3(0.7f, 0.7f, 0.7f);
			GameObject hud = k.Ui("Canvas - HUDS", typeof(Canvas), typeof(HUDS));
			foreach (string d in new[] { "Score", "Moves", "Time", "Objective" })
				k.Ui(d + "Text", k.Ui(d + "Display", hud), typeof(Text));
			k.Ui("addedTimeText", hud, typeof(Text));
			Booster cs = HudBooster(k, "CSButtonBooster", hud, global::Booster.Type.ColorSwap);
			Booster mb = HudBooster(k, "MagicButtonBooster", hud, global::Booster.Type.MagicBall);
			Booster pick = HudBooster(k, "PickButtonBooster", hud, global::Booster.Type.Pick);
			Booster shuffler = HudBooster(k, "ShufflerButtonBooster", hud, global::Booster.Type.Shuffler);


			GameObject gmObj = k.Obj("_GameManager");
			var gm = gmObj.AddComponent<GameManager>();
			// the objective panel: the count of each kind of BED element is the Text under its image
			gm.objectivesDisplay = (Objectives)k.Ui("Objectives", hud, typeof(Objectives)).GetComponent(typeof(Objectives));
			gm.objectivesDisplay.BED = (RectTransform)k.Ui("BED", gm.objectivesDisplay.gameObject).transform;
			// Three BED slots, each an Image with its Text child. This matches the 3 given for
			// BEDObjectiveTick in Shapes.
			gm.objectivesDisplay.BEDObjective = new Image[3];
			gm.objectivesDisplay.BEDObjectiveText = new Text[3];
			for (int i = 0; i < 3; i++)
			{
				gm.objectivesDisplay.BEDObjective[i] = k.Ui("BEDObjective" + i, gm.objectivesDisplay.BED.gameObject, typeof(Image)).GetComponent<Image>();
				gm.objectivesDisplay.BEDObjectiveText[i] = k.Ui("BEDObjectiveText" + i, gm.objectivesDisplay.BEDObjective[i].gameObject, typeof(Text)).GetComponent<Text>();
			}
			gm.cubePrefabs = Prefabs.Cubes();
			gm.waitForDestruction = 0;

			GameObject wheelMode = k.Obj("WheelMode");
			k.Obj("TheGameWheel", k.Obj("WheelShake", wheelMode, typeof(Animator)));
			gm.wheelModeGameObj = wheelMode;
			gm.flatPatternBase = k.Obj("FlatPatternBase", k.Obj("FlatShake"), typeof(Animator));
			k.Obj("Shooter");
			gm.hintToShoot = Prefabs.HintPointer();

			GameObject zoomButton = k.Ui("ZoomButton");
			k.Ui("ZoomOutIcon", zoomButton, typeof(pulseScript)).tag = "zoomOut";
			k.Ui("ZoomInIcon", zoomButton).tag = "zoomIn";
			k.Ui("2_1");

			k.Obj("InputManager", typeof(InputManager));
			// the pad's buttons, in ControllerButtons order (UP, LEFT, RIGHT, BUTA, BUTB): Y, the left and right shoulders, A, B
			k.Obj("GamePad", typeof(PadController)).GetComponent<PadController>().keys = new[] {
				KeyCode.JoystickButton3, KeyCode.JoystickButton4, KeyCode.JoystickButton5, KeyCode.JoystickButton0, KeyCode.JoystickButton1 };

			var modalBooster = (ModalBooster)k.Ui("Canvas - ModalBooster", typeof(Canvas), typeof(ModalBooster)).GetComponent(typeof(ModalBooster));
			modalBooster.colorSwapBoosterButton = cs;
			modalBooster.magicBallBoosterButton = mb;
			modalBooster.pickBoosterButton = pick;
			modalBooster.shufflerBoosterButton = shuffler;
			// the buttons a used booster counts down, by booster number - 1 (Swap and ChangeShooter have no HUD button)
			modalBooster.boosterButtons = new[] { (RectTransform)pick.transform, null, (RectTransform)cs.transform, (RectTransform)mb.transform, null, (RectTransform)shuffler.transform };

			k.Ui("Canvas - LevelEndVictory", typeof(Canvas), typeof(LevelEndVictory));
			k.Ui("Canvas - LevelEndDefeat", typeof(Canvas), typeof(LevelEndDefeat));
			k.Ui("StarStrip", typeof(StarStrip));
			// the shop's window is a UI rect (its size is set per page)
			GameObject gameInApp = k.Ui("Canvas - InAppModal", typeof(Canvas), typeof(InAppModal));
			gameInApp.GetComponent<InAppModal>().dialogBox = k.Ui("InAppDialog", gameInApp);
			k.Ui("Canvas - Settings", typeof(Canvas), typeof(Settings)).GetComponent<Settings>().settingsType = global::Settings.Type.Game;
			k.Done();
		}

		static Booster HudBooster(Kit k, string name, GameObject parent, Booster.Type type)
		{
			GameObject go = k.Ui(name, parent, typeof(Button), typeof(Image), typeof(HudElementScript), typeof(Booster));
			var b = go.GetComponent<Booster>();
			b.boosterType = type;
			// the count the booster shows is the HUD element's counter
			b.availableText = go.GetComponent<HudElementScript>().counterText = k.Ui(name + "Count", go, typeof(Text)).GetComponent<Text>();
			return b;
		}
	}
}
