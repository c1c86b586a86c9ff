/*
 * Kept as a single object across scenes, this starts the game: on its first Start it sets the
 * language, caches the store's products in PlayerPrefs, forwards Play Games sign-in results to its
 * own events, and loads the story or the menu scene. Its static helpers are used from the other
 * scenes for loading scenes, gold, purchases, ads, achievements and first-time logs. An ad's
 * reward is routed by static flags that callers set before showing the ad, and every ad result
 * clears all of them.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Prime31;

public class StartScript : MonoBehaviour {

	public enum gameStates {
		loadingState,
		storyState,
		menuState,
		inGameState
	}

	public enum menuStates {
		map,
		levelObjective,
		pause,
		inApp
	}

	public enum inGameStates {
		gamePlay,
		pause,
		pauseExit,
		won,
		defeat,
		inApp,
		useBoosters,
		bossPrompts,
		rateMeScreen
	}

	/// <summary>
	/// Each member's name is sent as the placement id through ToString, so renaming a member
	/// changes which placement is checked and shown.
	/// </summary>
	public enum adPlacementIDs {
		rewardedVideo,
		LevelCompleteRewardedVideo,
		LevelFailedRewardedVideo
	}

	/// <summary>
	/// Set by the first Start; the statics that use it, such as loadLevel, need that Start to have
	/// run.
	/// </summary>
	private static StartScript instance = null;

	public LoadingScreen loadingObj;

	public gameStates curGameState;
	public menuStates curMenuState;
	public inGameStates curInGameState;

	public bool loadLevelDirect = false;

	/// <summary>
	/// Height over width, set once in Start: a 768x1024 portrait screen gives about 1.33, which
	/// isIpadResoScreen accepts; 1080x1920 gives about 1.78, which it rejects.
	/// </summary>
	public static float aspectRatio;
	public static int curLang;

	public static int nextLevelToLoad;
	public static bool stopFading = false;
	public static bool shouldLoadLevelMap = false;
	public static bool shouldLoadNextLevel = false;
	public static bool shouldShowGameComplete = false;

	const string storyScene = "StoryScene";

	// Lives and gifts
	public static bool isFuseForLife1 = false;
	public static bool isFuseForLife2 = false;
	public static bool isFuseForLife3 = false;
	public static int priceLife2 = 20;
	public static int countLife2 = 5;
	public static int waitTimeLife3 = 21600;	// seconds of unlimited lives
	public static int freeGiftWaitTime = 60;	// minutes between free gifts

	// Ads
	const int exitAdSessionsNeeded = 3;
	/// <summary>
	/// Kept only in memory, so it restarts at zero with the app, unlike ShopSessions, which lives
	/// in PlayerPrefs.
	/// </summary>
	static int exitAdSessions = 0;

	// Google Play
	public string ARE_YOU_SERIOUS = "ARE_YOU_SERIOUS";
	public string BUTTONLICIOUS = "BUTTONLICIOUS";
	public string DONE_AND_DUSTED = "DONE_AND_DUSTED";
	public string EASY_PEZY = "EASY_PEZY";
	public string FEELING_ADVENTUROUS = "FEELING_ADVENTUROUS";
	public string IVE_GOT_THIS = "IVE_GOT_THIS";
	public string I_LOVE_STORIES = "I_LOVE_STORIES";
	public string LETS_ROLL = "LETS_ROLL";
	public string NA_NUN_NA_NA_NA = "NA_NUN_NA_NA_NA";
	public string NOT_GIVING_UP = "NOT_GIVING_UP";
	public string NO_MONKEY_BUSINESS = "NO_MONKEY_BUSINESS";
	public string PATIENCE_WHATS_THAT = "PATIENCE_WHATS_THAT";
	public string PICK_EM_ALONG_THE_WAY = "PICK_EM_ALONG_THE_WAY";
	public string SHOO_AWAY_MONSTER = "SHOO_AWAY_MONSTER";
	public string TAAAAADAAAAA = "TAAAAADAAAAA";
	public string THANK_YOU_COME_AGAIN = "THANK_YOU_COME_AGAIN";
	public string TWIST_AND_TURNS = "TWIST_AND_TURNS";
	const string levelLeaderboard = "LEVEL_LEADERBOARD";

	public static bool achievementsBlink = false;

	public static event Action OnGPSuccess;
	public static event Action OnGPFailure;


	void Start () {
		// A later copy, such as one arriving with a reload of its scene, destroys itself, so the
		// first one stays the only instance and keeps its state.
		if (instance) {
			Destroy (this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (this.gameObject);

		aspectRatio = (float)Screen.height / Screen.width;
		// GetInt gives 0 for an unset key, so the first run uses the first language in
		// GetAllLanguages.
		changeLanguage (PlayerPrefs.GetInt ("LANGLOADED"));
		loadProducts ();

		// The player id and the error text are dropped; listeners only learn success or failure,
		// and only if they subscribed.
		GPGManager.authenticationSucceededEvent += (string playerId) => {
			if (OnGPSuccess != null) {
				OnGPSuccess ();
			}
		};
		GPGManager.authenticationFailedEvent += (string error) => {
			if (OnGPFailure != null) {
				OnGPFailure ();
			}
		};
		if (PlayerPrefs.GetInt ("DontAutoAuth") == 0) {
			PlayGameServices.authenticate ();
		}

		// The story scene loads until PlayedStory is set to a nonzero value.
		if (PlayerPrefs.GetInt ("PlayedStory") == 0) {
			loadLevel (storyScene);
		} else {
			loadLevel ("MenuScene");
		}
	}

	public static StartScript getInstance(){
		return instance;
	}

	public static bool isIpadResoScreen(){
		return aspectRatio >= 1f && aspectRatio < 1.4f;
	}

	public static void changeLanguage(int lang){
		curLang = lang;
		PlayerPrefs.SetInt ("LANGLOADED", lang);
		I2.Loc.LocalizationManager.CurrentLanguage = I2.Loc.LocalizationManager.GetAllLanguages ()[lang];
	}

	#region states
	public void setGameState(gameStates state){
		curGameState = state;
	}

	public void setMenuState(menuStates state){
		curMenuState = state;
	}

	public void setInGameState(inGameStates state){
		curInGameState = state;
	}
	#endregion

	#region scenes
	// "GameScene" is loaded on top of "MenuScene"; any other scene replaces what is loaded.
	public static void loadLevel(string levelName, Action callBack = null){
		instance.StartCoroutine (instance.loadLevelAsync (levelName, callBack));
	}

	IEnumerator loadLevelAsync(string levelName, Action callBack){
		loadingObj.enableLoading ();
		if (levelName == "GameScene") {
			if (SceneManager.GetSceneByName ("GameScene").isLoaded) {
				SceneManager.UnloadSceneAsync ("GameScene");
			}
			// An additive LoadScene finishes on the next frame, so the yield must come before the
			// new scene can be made active.
			SceneManager.LoadScene ("GameScene", LoadSceneMode.Additive);
			yield return null;
			// the copy just loaded is the last scene; the one before may still be unloading under the same name
			SceneManager.SetActiveScene (SceneManager.GetSceneAt (SceneManager.sceneCount - 1));
		} else {
			SceneManager.LoadScene (levelName);
			yield return null;
		}
		// The slider is filled and the callback run only after the frame in which the scene has
		// loaded.
		loadingObj.updateSliderValue (loadingObj.loadSlider.maxValue);
		if (callBack != null) {
			callBack ();
		}
	}

	public void switchCams(bool toMenu){
		GameManager.getInstance ().setActiveGameObjs (!toMenu);
	}
	#endregion

	#region gold
	public static int GetGoldCoins(){
		return PlayerPrefs.GetInt ("curMoney");
	}

	public static void SetGoldCoins(int gold){
		PlayerPrefs.SetInt ("curMoney", gold);
		PlayerPrefs.Save ();
	}

	// "100 Gold" -> "100"
	public static string getAmtFromString(string productTitle){
		string amount = string.Empty;
		// Only the first run of digits is kept: "5 x 100" gives "5".
		foreach (char c in productTitle) {
			if (char.IsDigit (c)) {
				amount += c;
			} else if (amount.Length > 0) {
				break;
			}
		}
		return amount;
	}
	#endregion

	#region store
	void loadProducts(){
		// Index i ties together the product's id in the comma-joined Products list and its
		// ProductTitles and ProductPrices keys, which is how purchaseProduct finds them by
		// productNo.
		StoreProduct[] products = Store.GetProducts ();
		string[] productIds = new string[products.Length];
		for (int i = 0; i < products.Length; i++) {
			productIds [i] = products [i].id;
			PlayerPrefs.SetString ("ProductTitles" + i, products [i].title);
			PlayerPrefs.SetString ("ProductPrices" + i, products [i].price);
		}
		PlayerPrefs.SetString ("Products", string.Join (",", productIds));
	}

	public static void purchaseProduct(int productNo){
		string productId = PlayerPrefs.GetString ("Products").Split (',') [productNo];
		string productTitle = PlayerPrefs.GetString ("ProductTitles" + productNo);
		// On success the gold comes from the digits of the cached title, and productNo 0 logs
		// "G1SUCCESS"; either way the purchase buttons are reset and showingPurchase is cleared.
		Store.Purchase (productId, (bool paid) => {
			InAppModal inAppModal = InAppModal.getInstance ();
			if (paid) {
				inAppModal.assignGold (int.Parse (getAmtFromString (productTitle)));
				Plugin.logEvent ("G" + (productNo + 1) + "SUCCESS");
			} else {
				inAppModal.purchaseFailedText.popUp (I2.Loc.ScriptLocalization.TryAgain);
			}
			inAppModal.resetPurchaseButtons ();
			InAppModal.showingPurchase = false;
		});
	}
	#endregion

	#region ads
	public static bool UnityCheckForAd(bool rewarded, adPlacementIDs placementID){
		return Advertisement.IsReady (placementID.ToString ());
	}

	public static void UnityDisplayAd(bool rewarded, adPlacementIDs placementID){
		// Marked before the ad has shown or given any result.
		Settings.watchedAD = true;
		ShowOptions options = new ShowOptions ();
		options.resultCallback = (ShowResult result) => {
			handleAdResult (rewarded, result);
		};
		Advertisement.Show (placementID.ToString (), options);
	}

	// The callers mark what the ad is watched for before its result comes.
	static void handleAdResult(bool rewarded, ShowResult result){
		// Only a finished rewarded ad pays, and it pays every flag that is set, so two requests
		// marked at once are both rewarded.
		if (rewarded && result == ShowResult.Finished) {
			if (GetLivesModal.comingFromWatchedAD) {
				LifeSystem.getInstance ().addLifeCount (1);
			}
			if (FreeGiftDisplay.adAvailableGift) {
				FreeGiftDisplay.getInstance ().giftSuccess ();
			}
			if (LevelEndVictory.levelEndFreeGift) {
				GameManager.getInstance ().levelEndVictory.giftSuccess ();
			}
			if (Monetization.watchingForExtraMoves) {
				GameManager.getInstance ().monetization.giveExtraMoves ();
			}
		}
		// Cleared after every result, skipped or failed too, so a later ad never pays for an
		// earlier request.
		GetLivesModal.comingFromWatchedAD = false;
		FreeGiftDisplay.adAvailableGift = false;
		LevelEndVictory.levelEndFreeGift = false;
		Monetization.watchingForExtraMoves = false;
	}

	// A level-end ad is shown once every few played levels.
	public static bool canShowExitAd(){
		// With exitAdSessionsNeeded at 3, three increases of one make this true until
		// resetExitAdSessions is called.
		return exitAdSessions >= exitAdSessionsNeeded;
	}

	public static void resetExitAdSessions(){
		exitAdSessions = 0;
	}

	public static void increaseExitAdSession(int sessions){
		exitAdSessions += sessions;
	}

	// GetLivesModal sets TargetFreeLife an hour ahead when a life is watched for.
	public static bool canGiveFreeLife(){
		DateTime target;
		// An unset or unreadable TargetFreeLife allows a free life at once.
		if (!DateTime.TryParse (PlayerPrefs.GetString ("TargetFreeLife"), out target)) {
			return true;
		}
		return DateTime.Now >= target;
	}
	#endregion

	#region google play
	public static void unlockAchievement(string achievementId){
		// When not signed in, the call is skipped and nothing is kept to send later.
		if (PlayGameServices.isSignedIn ()) {
			PlayGameServices.unlockAchievement (achievementId);
		}
	}

	public static void incrementAchievement(string achievementId, int steps){
		if (PlayGameServices.isSignedIn ()) {
			PlayGameServices.incrementAchievement (achievementId, steps);
		}
	}

	public static void submitScore(int score){
		if (PlayGameServices.isSignedIn ()) {
			PlayGameServices.submitScore (levelLeaderboard, score);
		}
	}
	#endregion

	// Records a first-time step once, under its FTUEInfo name.
	public static void FTUE_LOG(string step){
		// The flag is stored in PlayerPrefs, so each step is logged once per install, not once per
		// run.
		if (PlayerPrefs.GetInt (step) == 0) {
			PlayerPrefs.SetInt (step, 1);
			Plugin.logEvent (step);
		}
	}
}
