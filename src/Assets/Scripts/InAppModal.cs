/*
 * Runs the shop modal that sells gold packs for real money and boosters for gold. showInAppModal
 * slides it in and fills the gold-pack labels from PlayerPrefs. activateGold and activateBoosters
 * switch between its two tabs, and activateBoosters runs setPrices, which fills the price and
 * count fields the booster purchases read. Each booster purchase checks the gold balance, adds
 * units to a PlayerPrefs key, deducts the gold, then closes through CloseLevelObjective and
 * re-initialises the matching Booster object. On a shortfall a comingFrom flag is set and the gold
 * tab opens, so IGboosterInfoScreen can later return to that booster.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// A scene can hold more than one of these modals. inAppType records whether this one belongs to
/// the menu or to the game, and checkMyInstance tests that against the current game state.
/// </summary>
public class InAppModal : MonoBehaviour
{
	/// <summary>
	/// Receives the "+ N" animations from feedbackAnim. The purchase methods pass these type
	/// numbers: 0 bomb, 1 stripe, 2 colour swap, 3 magic ball, 4 pick, 5 shuffler.
	/// </summary>
	public feedbackScript feedbackObj;
	/// <summary>
	/// Cached in Start from this object's Canvas. changeProperties writes through it, so that call
	/// must come after Start.
	/// </summary>
	Canvas myCanvas;
	/// <summary>
	/// Static handle returned by getInstance. Every Start overwrites it, so with several modals it
	/// points to the one whose Start ran last.
	/// </summary>
	private static InAppModal instance = null;
	/// <summary>
	/// Its GameObject is shown by showCurGold and hidden by hideCurGold. currGoldText is the label
	/// that updateCurGold rewrites.
	/// </summary>
	public UITransformHandler currGoldObj;
	public Text currGoldText;
	public GameObject dialogBox;
	/// <summary>
	/// purchaseFailedText and popUpStatus are assigned from the scene; no method in this class
	/// reads them.
	/// </summary>
	public activePopupScript purchaseFailedText;
	/// <summary>
	/// Local positions the dialog tweens between: activePosition when showInAppModal opens it, and
	/// inActivePosition when CloseLevelObjective slides it away.
	/// </summary>
	public Vector3 inActivePosition;
	public Vector3 activePosition;
	/// <summary>
	/// Dimming backdrop behind the dialog. It fades to alpha 0.6 on open and to 0 on close, and it
	/// is deactivated only when the close fade completes.
	/// </summary>
	public RectTransform backLay;
	/// <summary>
	/// Gold label inside the dialog itself, refreshed alongside currGoldText after every balance
	/// change.
	/// </summary>
	public Text currentGoldText;
	/// <summary>
	/// Menu marks the modal used from the menu, GameEnd the one used in-game; checkMyInstance pairs
	/// them with menuState and inGameState respectively.
	/// </summary>
	public enum Type
	{
		Menu,
		GameEnd
	}
	public Type inAppType;
	/// <summary>
	/// The eight gold-pack amount labels and, below them, the eight price labels. Label N is filled
	/// from the saved key with index N-1, e.g. inapp_gold3 from ProductTitles2.
	/// </summary>
	public Text inapp_gold1;
	public Text inapp_gold2;
	public Text inapp_gold3;
	public Text inapp_gold4;
	public Text inapp_gold5;
	public Text inapp_gold6;
	public Text inapp_gold7;
	public Text inapp_gold8;
	public Text inapp_price1;
	public Text inapp_price2;
	public Text inapp_price3;
	public Text inapp_price4;
	public Text inapp_price5;
	public Text inapp_price6;
	public Text inapp_price7;
	public Text inapp_price8;
	/// <summary>
	/// Booster panels indexed as activateBoosters uses them: 0 bomb, 1 stripe, 2 pick, 3 colour
	/// swap, 4 magic ball, 5 shuffler. setActiveBooster shows only the one at the chosen index.
	/// </summary>
	public GameObject[] boosterTypes = new GameObject[0];
	public GameObject goldObject;
	public GameObject boosterObject;
	/// <summary>
	/// Tab buttons; the selected tab gets pinkButton and the other blueButton.
	/// </summary>
	public Button goldButton;
	public Button boosterButton;
	public Sprite blueButton;
	public Sprite pinkButton;
	/// <summary>
	/// Gold price of each of the three tiers per booster, written by setPrices. The pick, shuffler,
	/// colour swap and magic ball prices are written only while in-game; otherwise they keep
	/// earlier values, which start at 0.
	/// </summary>
	int price1Pick;
	int price2Pick;
	int price3Pick;
	int price1Shuffler;
	int price2Shuffler;
	int price3Shuffler;
	int price1ColorSwap;
	int price2ColorSwap;
	int price3ColorSwap;
	int price1MagicBall;
	int price2MagicBall;
	int price3MagicBall;
	int price1Bomb;
	int price2Bomb;
	int price3Bomb;
	int price1HStripe;
	int price2HStripe;
	int price3HStripe;
	/// <summary>
	/// Units granted per tier, paired with the price fields above and written in the same branches
	/// of setPrices.
	/// </summary>
	int count1Pick;
	int count2Pick;
	int count3Pick;
	int count1Shuffler;
	int count2Shuffler;
	int count3Shuffler;
	int count1ColorSwap;
	int count2ColorSwap;
	int count3ColorSwap;
	int count1MagicBall;
	int count2MagicBall;
	int count3MagicBall;
	int count1Bomb;
	int count2Bomb;
	int count3Bomb;
	int count1HStripe;
	int count2HStripe;
	int count3HStripe;
	/// <summary>
	/// Tier labels that setPrices writes. Count labels get an "x" suffix, e.g. "9x"; price labels
	/// show the bare number.
	/// </summary>
	public Text pick1priceText;
	public Text pick1countText;
	public Text pick2priceText;
	public Text pick2countText;
	public Text pick3priceText;
	public Text pick3countText;
	public Text shuffler1priceText;
	public Text shuffler1countText;
	public Text shuffler2priceText;
	public Text shuffler2countText;
	public Text shuffler3priceText;
	public Text shuffler3countText;
	public Text interchanger1priceText;
	public Text interchanger1countText;
	public Text interchanger2priceText;
	public Text interchanger2countText;
	public Text interchanger3priceText;
	public Text interchanger3countText;
	public Text magicball1priceText;
	public Text magicball1countText;
	public Text magicball2priceText;
	public Text magicball2countText;
	public Text magicball3priceText;
	public Text magicball3countText;

	public Text hstipe1priceText;
	public Text hstipe1countText;
	public Text hstipe2priceText;
	public Text hstipe2countText;
	public Text hstipe3priceText;
	public Text hstipe3countText;

	public Text bomb1priceText;
	public Text bomb1countText;
	public Text bomb2priceText;
	public Text bomb2countText;
	public Text bomb3priceText;
	public Text bomb3countText;
	/// <summary>
	/// Set by a booster purchase that lacks gold. IGboosterInfoScreen clears the first one it finds
	/// set and reopens the booster tab for that type.
	/// </summary>
	bool comingFromPick = false;
	bool comingFromShuffler=false;
	bool comingFromMagicBall=false;
	bool comingFromColorSwap=false;
	bool comingFromBomb = false;
	bool comingFromHStripe=false;
	/// <summary>
	/// Static guard set by inAppPurchase1 through inAppPurchase8 so one store purchase starts at a
	/// time. This class never sets it back to false, and while it stays true every inAppPurchase
	/// method returns at once.
	/// </summary>
	public static bool showingPurchase;
	/// <summary>
	/// Overlays over the eight gold-pack buttons: activateGreyInApp shows them when a store
	/// purchase starts and resetPurchaseButtons hides them.
	/// </summary>
	public GameObject greyButton1;
	public GameObject greyButton2;
	public GameObject greyButton3;
	public GameObject greyButton4;
	public GameObject greyButton5;
	public GameObject greyButton6;
	public GameObject greyButton7;
	public GameObject greyButton8;
	public activePopupScript popUpStatus;
	public bool watchAdPickBooster;
	public bool watchAdColorSwapBooster;
	public bool watchAdMagicBallBooster;
	public bool watchAdShufflerBooster;
	public bool watchAdBombBooster;
	public bool watchAdStripeBooster;
	private bool isFuseBoxEnabled = false;
	public static bool debugMe = false;
	/// <summary>
	/// Index last passed to setActiveBooster, read back through getActiveBooster.
	/// </summary>
	int activeBooster;

	public GameObject upArrow;
	public GameObject downArrow;
	public Scrollbar verticalScrollBar;
	private static Action rx;
	private static Action ry;
	private static Action rz;
	/// <summary>
	/// When false, the next in-game CloseLevelObjective that handles the four-booster case skips
	/// the pause animation and sets this back to true. Booster purchases clear it through
	/// setCanPlayHUDAnim just before closing.
	/// </summary>
	private bool canPlayAnimHUD=true;

	public void Start ()
	{
		// Registering here rather than on first use means getInstance returns null until some
		// modal's Start has run.
		instance = this;
		myCanvas = this.gameObject.GetComponent<Canvas>();
	}

	public static InAppModal getInstance()
	{
		return instance;
	}

	public void updateCurGold()
	{
		// Concatenating with "" turns the integer balance into its decimal text, e.g. 120 becomes
		// "120".
		currGoldText.text = StartScript.GetGoldCoins()+"";
	}

	public void showCurGold()
	{
		currGoldObj.gameObject.SetActive(true);
	}

	public void hideCurGold()
	{
		currGoldObj.gameObject.SetActive(false);
	}

	public void showInAppModal ()
	{
			// The menu path also enables the blur and moves the menu to its inApp state. The
			// in-game path only switches the in-game sub-state, and any other game state changes
			// neither before the modal opens.
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
				MenuManager.getInstance ().enableBlur();
			StartScript.getInstance().setMenuState(StartScript.menuStates.inApp);
			} else if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				StartScript.getInstance().setInGameState(StartScript.inGameStates.inApp);
			}

		currentGoldText.text = StartScript.GetGoldCoins()+"";
		updateCurGold ();
		this.gameObject.SetActive (true);

		// The "Products" key marks that product data was saved. Without it the eight pack labels
		// keep whatever text they already had.
		if (PlayerPrefs.HasKey ("Products")) {
			// getAmtFromString derives the amount text shown for each pack from the stored product
			// title.
			inapp_gold1.text = StartScript.getAmtFromString (PlayerPrefs.GetString ("ProductTitles0"));
			inapp_gold2.text = StartScript.getAmtFromString (PlayerPrefs.GetString ("ProductTitles1"));
			inapp_gold3.text = StartScript.getAmtFromString (PlayerPrefs.GetString ("ProductTitles2"));
			inapp_gold4.text = StartScript.getAmtFromString (PlayerPrefs.GetString ("ProductTitles3"));
			inapp_gold5.text = StartScript.getAmtFromString (PlayerPrefs.GetString ("ProductTitles4"));
			inapp_gold6.text = StartScript.getAmtFromString (PlayerPrefs.GetString ("ProductTitles5"));
			inapp_gold7.text = StartScript.getAmtFromString (PlayerPrefs.GetString ("ProductTitles6"));
			inapp_gold8.text = StartScript.getAmtFromString (PlayerPrefs.GetString ("ProductTitles7"));
			inapp_price1.text = PlayerPrefs.GetString ("ProductPrices0");
			inapp_price2.text = PlayerPrefs.GetString ("ProductPrices1");
			inapp_price3.text = PlayerPrefs.GetString ("ProductPrices2");
			inapp_price4.text = PlayerPrefs.GetString ("ProductPrices3");
			inapp_price5.text = PlayerPrefs.GetString ("ProductPrices4");
			inapp_price6.text = PlayerPrefs.GetString ("ProductPrices5");
			inapp_price7.text = PlayerPrefs.GetString ("ProductPrices6");
			inapp_price8.text = PlayerPrefs.GetString ("ProductPrices7");
		}

		// Tablet-resolution screens get the dialog at 0.8 scale instead of 1.
		float scaleMultiplier = 1f;
		if (StartScript.isIpadResoScreen()) {
			scaleMultiplier = 0.8f;
		}
		showCurGold ();
		MenuManager.scaleElement (dialogBox.gameObject, Vector3.zero, new Vector3 (1f * scaleMultiplier, 1f * scaleMultiplier, 1f * scaleMultiplier), 1f, 0f);

		float jumpTime = 0f;
		// Each child not tagged DontScale pops in from zero scale, with a start delay growing by
		// 0.01 s per child, so the tenth such child starts at 0.09 s. Tagging a child DontScale
		// leaves its scale untouched.
		foreach (Transform child in dialogBox.gameObject.GetComponentsInChildren<Transform>()) {
			if (child.tag != "DontScale") {
				MenuManager.scaleElement (child.gameObject, Vector3.zero, new Vector3 (1f, 1f, 1f), 1f, jumpTime);
				jumpTime += 0.01f;
			}
		}
		jumpTime = 0f;
		// easeOutBack overshoots slightly before settling on activePosition after 0.5 s.
		LeanTween.moveLocal (dialogBox.gameObject, activePosition, 0.5f).setEase (LeanTweenType.easeOutBack);
		backLay.gameObject.SetActive (true);
		// Cancelling first stops a close fade that may still be running, whose completion would
		// otherwise deactivate backLay after this fade-in has begun.
		LeanTween.cancel (backLay.gameObject);
		LeanTween.alpha (backLay, 0.6f, 0.5f).setEase (LeanTweenType.linear);
	}

	private void setPrices ()
	{
		// isFuseBoxEnabled chooses between two fixed tables. With it false, tier 2 pick is 9 units
		// for 27 gold, 3 gold each; with it true the same tier costs 24.
		if (!isFuseBoxEnabled) {
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				count1Pick = 3;
				price1Pick = 9;
				count2Pick = 9;
				price2Pick = 27;
				count3Pick = 15;
				price3Pick = 45;
				count1Shuffler = 3;
				price1Shuffler = 9;
				count2Shuffler = 9;
				price2Shuffler = 27;
				count3Shuffler = 15;
				price3Shuffler = 45;
				count1ColorSwap = 3;
				price1ColorSwap = 12;
				count2ColorSwap = 9;
				price2ColorSwap = 36;
				count3ColorSwap = 15;
				price3ColorSwap = 60;
				count1MagicBall = 3;
				price1MagicBall = 12;
				count2MagicBall = 9;
				price2MagicBall = 36;
				count3MagicBall = 15;
				price3MagicBall = 60;
			}
			// Bomb and stripe tiers are set in every game state because both tabs offer them. The
			// first table sells tier 3 bombs as 20 units for 60 gold.
			count1Bomb = 3;
			price1Bomb = 9;
			count2Bomb = 9;
			price2Bomb = 27;
			count3Bomb = 20;
			price3Bomb = 60;
			count1HStripe = 3;
			price1HStripe = 12;
			count2HStripe = 9;
			price2HStripe = 36;
			count3HStripe = 24;
			price3HStripe = 96;
		} else {
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				count1Pick = 3;
				price1Pick = 9;
				count2Pick = 9;
				price2Pick = 24;
				count3Pick = 14;
				price3Pick = 40;
				count1Shuffler = 3;
				price1Shuffler = 9;
				count2Shuffler = 9;
				price2Shuffler = 25;
				count3Shuffler = 15;
				price3Shuffler = 35;
				count1ColorSwap = 3;
				price1ColorSwap = 14;
				count2ColorSwap = 6;
				price2ColorSwap = 24;
				count3ColorSwap = 10;
				price3ColorSwap = 34;
				count1MagicBall = 3;
				price1MagicBall = 15;
				count2MagicBall = 9;
				price2MagicBall = 40;
				count3MagicBall = 12;
				price3MagicBall = 52;
			}
			count1Bomb = 3;
			price1Bomb = 9;
			count2Bomb = 9;
			price2Bomb = 14;
			count3Bomb = 20;
			price3Bomb = 24;
			count1HStripe = 3;
			price1HStripe = 11;
			count2HStripe = 9;
			price2HStripe = 29;
			count3HStripe = 24;
			price3HStripe = 69;
		}

		// Bomb and stripe labels are refreshed in every state; the four in-game-only boosters are
		// refreshed in the block below only when in-game.
		bomb1countText.text = count1Bomb + "x";
		bomb1priceText.text = price1Bomb + "";
		bomb2countText.text = count2Bomb + "x";
		bomb2priceText.text = price2Bomb + "";
		bomb3countText.text = count3Bomb + "x";
		bomb3priceText.text = price3Bomb + "";
		hstipe1countText.text = count1HStripe + "x";
		hstipe1priceText.text = price1HStripe + "";
		hstipe2countText.text = count2HStripe + "x";
		hstipe2priceText.text = price2HStripe + "";
		hstipe3countText.text = count3HStripe + "x";
		hstipe3priceText.text = price3HStripe + "";

		if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
			pick1countText.text = count1Pick + "x";
			pick1priceText.text = price1Pick + "";
			pick2countText.text = count2Pick + "x";
			pick2priceText.text = price2Pick + "";
			pick3countText.text = count3Pick + "x";
			pick3priceText.text = price3Pick + "";
			shuffler1countText.text = count1Shuffler + "x";
			shuffler1priceText.text = price1Shuffler + "";
			shuffler2countText.text = count2Shuffler + "x";
			shuffler2priceText.text = price2Shuffler + "";
			shuffler3countText.text = count3Shuffler + "x";
			shuffler3priceText.text = price3Shuffler + "";
			interchanger1countText.text = count1ColorSwap + "x";
			interchanger1priceText.text = price1ColorSwap + "";
			interchanger2countText.text = count2ColorSwap + "x";
			interchanger2priceText.text = price2ColorSwap + "";
			interchanger3countText.text = count3ColorSwap + "x";
			interchanger3priceText.text = price3ColorSwap + "";
			magicball1countText.text = count1MagicBall + "x";
			magicball1priceText.text = price1MagicBall + "";
			magicball2countText.text = count2MagicBall + "x";
			magicball2priceText.text = price2MagicBall + "";
			magicball3countText.text = count3MagicBall + "x";
			magicball3priceText.text = price3MagicBall + "";
		}
	}

	/// <summary>
	/// Checks the flags in a fixed order: pick, shuffler, magic ball, colour swap, bomb, stripe.
	/// Only the first one set is handled and cleared, so any later set flag waits for another call;
	/// with none set nothing happens.
	/// </summary>
	public void IGboosterInfoScreen(){
		if (comingFromPick) {
			comingFromPick = false;
			activateBoosters(Booster.Type.Pick);
		}else if (comingFromShuffler) {
			comingFromShuffler = false;
			activateBoosters(Booster.Type.Shuffler);
		}else if (comingFromMagicBall) {
			comingFromMagicBall= false;
			activateBoosters(Booster.Type.MagicBall);
		}else if (comingFromColorSwap) {
			comingFromColorSwap= false;
			activateBoosters(Booster.Type.ColorSwap);
		}else if(comingFromBomb){
			comingFromBomb=false;
			activateBoosters(Booster.Type.Bomb);
		}else if(comingFromHStripe){
			comingFromHStripe=false;
			activateBoosters(Booster.Type.HStripe);
		}
	}

	/// <summary>
	/// Greys out all eight pack buttons so no second pack can be tapped while the store purchase
	/// runs.
	/// </summary>
	void activateGreyInApp ()
	{
		greyButton1.SetActive (true);
		greyButton2.SetActive (true);
		greyButton3.SetActive (true);
		greyButton4.SetActive (true);
		greyButton5.SetActive (true);
		greyButton6.SetActive (true);
		greyButton7.SetActive (true);
		greyButton8.SetActive (true);
	}

	public void inAppPurchase1 ()
	{
		// Once showingPurchase is true, a tap does nothing at all: no greying, no logging, no
		// store call.
		if (showingPurchase)
			return;
		activateGreyInApp ();
		showingPurchase = true;
		Plugin.logEvent("G1INTENT");
		// Product index 0 is the pack whose labels came from ProductTitles0 and ProductPrices0.
		// The other seven methods use indices 1 to 7 in the same way, but log their intent event
		// after the store call instead of before.
		StartScript.purchaseProduct (0);

	}

	public void inAppPurchase2 ()
	{
		if (showingPurchase)
			return;
		activateGreyInApp ();
		showingPurchase = true;
		StartScript.purchaseProduct (1);
		Plugin.logEvent("G2INTENT");
	
	}

	public void inAppPurchase3 ()
	{
		if (showingPurchase)
			return;
		activateGreyInApp ();
		showingPurchase = true;
		StartScript.purchaseProduct (2);
		Plugin.logEvent("G3INTENT");
	}

	public void inAppPurchase4 ()
	{
		if (showingPurchase)
			return;
		activateGreyInApp ();
		showingPurchase = true;
		StartScript.purchaseProduct (3);
		Plugin.logEvent("G4INTENT");
	}

	public void inAppPurchase5 ()
	{
		if (showingPurchase)
			return;
		activateGreyInApp ();
		showingPurchase = true;
		StartScript.purchaseProduct (4);
		Plugin.logEvent("G5INTENT");
	}

	public void inAppPurchase6 ()
	{
		if (showingPurchase)
			return;
		activateGreyInApp ();
		showingPurchase = true;
		StartScript.purchaseProduct(5);
		Plugin.logEvent("G6INTENT");
	}

	public void inAppPurchase7 ()
	{
		if (showingPurchase)
			return;
		activateGreyInApp ();
		showingPurchase = true;
		StartScript.purchaseProduct (6);
		Plugin.logEvent("G7INTENT");
	}

	public void inAppPurchase8 ()
	{
		if (showingPurchase)
			return;
		activateGreyInApp ();
		showingPurchase = true;
		StartScript.purchaseProduct (7);

		Plugin.logEvent("G8INTENT");
	}

	public void notEnoughCoins ()
	{
		// Switches to the gold tab so the player can top up. Each booster purchase sets its
		// comingFrom flag before calling this.
		Debug.Log ("NOT ENOUGH COINS");
		activateGold ();
	}

	public void purchaseBombBooster1 ()
	{
		int goldNeeded = 9;
		int count = 3;
		// The cost and the number of units come from the tier fields that setPrices filled.
		goldNeeded=price1Bomb;
		count=count1Bomb;
		Plugin.logEvent("BOMB1INTENT");
		// A balance exactly equal to the price still passes and leaves 0. Example: with 20 gold
		// and the first table, 9 gold buys 3 bombs, leaving 11 and adding 3 to BombBooster, which
		// PlayerPrefs reads as 0 when unset.
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			PlayerPrefs.SetInt ("BombBooster", PlayerPrefs.GetInt ("BombBooster") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			Plugin.logEvent("BOMB1SUCCESS");
			// GameObject.Find only returns an active object named "Bomb"; if none exists the
			// GetComponent call throws. init is called on it after the modal has started closing.
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				CloseLevelObjective ();

				GameObject booster = GameObject.Find ("Bomb");
				booster.GetComponent<Booster> ().init ();
			}
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
				CloseLevelObjective ();

				GameObject booster = GameObject.Find ("Bomb");
				booster.GetComponent<Booster> ().init ();
				// In the menu, MenuManager's own gold label is refreshed as well, since only this
				// modal's labels were updated above.
				MenuManager.getInstance ().currentGoldText.text = StartScript.GetGoldCoins () + "";
			}
			// Type 0 plays the bomb animation with text such as "+ 3".
			playFeedback (0, count);
		} else {
			comingFromBomb = true;
			notEnoughCoins ();
		}
	}

	public void purchaseBombBooster2 ()
	{
		int goldNeeded = 14;
		int count = 9;
		// Same flow as tier 1, using the tier 2 fields, e.g. 9 bombs for 27 gold with the first
		// table.
		goldNeeded=price2Bomb;
		count=count2Bomb;
		Plugin.logEvent("BOMB2INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			PlayerPrefs.SetInt ("BombBooster", PlayerPrefs.GetInt ("BombBooster") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			Plugin.logEvent("BOMB2SUCCESS");
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				CloseLevelObjective ();

				GameObject booster = GameObject.Find ("Bomb");
				booster.GetComponent<Booster> ().init ();
			}
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
				CloseLevelObjective ();
				GameObject booster = GameObject.Find ("Bomb");
				booster.GetComponent<Booster> ().init ();
				MenuManager.getInstance ().currentGoldText.text = StartScript.GetGoldCoins () + "";
			}
			playFeedback (0, count);
		} else {
			comingFromBomb = true;
			notEnoughCoins ();
		}
	}

	public void purchaseBombBooster3 ()
	{
		int goldNeeded = 24;
		int count = 20;
		// Tier 3 follows the same flow, e.g. 20 bombs for 60 gold with the first table.
		goldNeeded=price3Bomb;
		count=count3Bomb;
		Plugin.logEvent("BOMB3INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			// Here the success event is logged before the gold is spent, while tiers 1 and 2 log
			// it afterwards.
			Plugin.logEvent("BOMB3SUCCESS");

			PlayerPrefs.SetInt ("BombBooster", PlayerPrefs.GetInt ("BombBooster") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				CloseLevelObjective ();

				GameObject booster = GameObject.Find ("Bomb");
				booster.GetComponent<Booster> ().init ();
			}
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
				CloseLevelObjective ();

				GameObject booster = GameObject.Find ("Bomb");
				booster.GetComponent<Booster> ().init ();
				MenuManager.getInstance ().currentGoldText.text = StartScript.GetGoldCoins () + "";
			}
			playFeedback (0, count);
		} else {
			comingFromBomb = true;
			notEnoughCoins ();
		}
	}

	public void purchaseStripeBooster1 ()
	{
		int goldNeeded = 11;
		int count = 3;
		// Stripe purchases mirror the bomb ones but use the HStripeBooster key, the "HStripe"
		// object and feedback type 1. Example with the first table: 12 gold buys 3 stripes.
		goldNeeded=price1HStripe;
		count=count1HStripe;
		Plugin.logEvent("STRIPE1INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			PlayerPrefs.SetInt ("HStripeBooster", PlayerPrefs.GetInt ("HStripeBooster") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			Plugin.logEvent("STRIPE1SUCCESS");
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				CloseLevelObjective ();

				GameObject booster = GameObject.Find ("HStripe");
				booster.GetComponent<Booster> ().init ();
			}
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
				CloseLevelObjective ();

				GameObject booster = GameObject.Find ("HStripe");
				booster.GetComponent<Booster> ().init ();

				MenuManager.getInstance ().currentGoldText.text = StartScript.GetGoldCoins () + "";
			}
			playFeedback (1, count);
		} else {
			comingFromHStripe = true;
			notEnoughCoins ();
		}
	}

	public void purchaseStripeBooster2 ()
	{
		int goldNeeded = 29;
		int count = 9;
		// Tier 2 stripe: 9 units for 36 gold with the first table, 29 with the second.
		goldNeeded=price2HStripe;
		count=count2HStripe;
		Plugin.logEvent("STRIPE2INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			PlayerPrefs.SetInt ("HStripeBooster", PlayerPrefs.GetInt ("HStripeBooster") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			Plugin.logEvent("STRIPE2SUCCESS");
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				CloseLevelObjective ();

				GameObject booster = GameObject.Find ("HStripe");
				booster.GetComponent<Booster> ().init ();
			}
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
				CloseLevelObjective ();

				GameObject booster = GameObject.Find ("HStripe");
				booster.GetComponent<Booster> ().init ();

				MenuManager.getInstance ().currentGoldText.text = StartScript.GetGoldCoins () + "";
			}
			playFeedback (1, count);
		} else {
			comingFromHStripe = true;
			notEnoughCoins ();
		}
	}

	public void purchaseStripeBooster3 ()
	{
		int goldNeeded = 69;
		int count = 24;
		// Tier 3 stripe: 24 units for 96 gold with the first table, 69 with the second.
		goldNeeded=price3HStripe;
		count=count3HStripe;
		Plugin.logEvent("STRIPE3INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			PlayerPrefs.SetInt ("HStripeBooster", PlayerPrefs.GetInt ("HStripeBooster") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			Plugin.logEvent("STRIPE3SUCCESS");
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				CloseLevelObjective ();

				GameObject booster = GameObject.Find ("HStripe");
				booster.GetComponent<Booster> ().init ();
			}
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
				CloseLevelObjective ();

				GameObject booster = GameObject.Find ("HStripe");
				booster.GetComponent<Booster> ().init ();

				MenuManager.getInstance ().currentGoldText.text = StartScript.GetGoldCoins () + "";
			}
			playFeedback (1, count);
		} else {
			comingFromHStripe = true;
			notEnoughCoins ();
		}
	}

	// Reset
	public void resetPurchaseButtons()
	{
		// Hides all eight overlays so the pack buttons can be tapped again. It does not touch
		// showingPurchase, which also gates the purchase methods.
		greyButton1.SetActive (false);
		greyButton2.SetActive (false);
		greyButton3.SetActive (false);
		greyButton4.SetActive (false);
		greyButton5.SetActive (false);
		greyButton6.SetActive (false);
		greyButton7.SetActive (false);
		greyButton8.SetActive (false);
	}

	public void bombBoosterOnAd(){
		// Grants one bomb at no cost. With goldNeeded at 0, SetGoldCoins writes back the same
		// balance and the labels only refresh; no feedback animation plays.
		int goldNeeded = 0;
		int count = 1;
		PlayerPrefs.SetInt ("BombBooster", PlayerPrefs.GetInt ("BombBooster") + count);
		StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
		currentGoldText.text = StartScript.GetGoldCoins () + "";
		updateCurGold ();
		if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("Bomb");
			booster.GetComponent<Booster> ().init ();
		}
		if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("Bomb");
			booster.GetComponent<Booster> ().init ();
		}
	}

	public void stripeBoosterOnAd(){
		// Grants one stripe booster the same way, re-initialising the "HStripe" object when in the
		// menu or in-game.
		int goldNeeded = 0;
		int count = 1;
		PlayerPrefs.SetInt ("HStripeBooster", PlayerPrefs.GetInt ("HStripeBooster") + count);
		StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
		currentGoldText.text = StartScript.GetGoldCoins () + "";
		updateCurGold ();
		if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("HStripe");
			booster.GetComponent<Booster> ().init ();
		}
		if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("HStripe");
			booster.GetComponent<Booster> ().init ();
		}

	}

	public void pickBoosterOnAd(){
		// Unlike the bomb and stripe versions, this closes the modal in any game state and calls
		// addBooster after init on the PickButtonBooster object.
		int goldNeeded = 0;
		int count = 1;
		PlayerPrefs.SetInt ("Pick", PlayerPrefs.GetInt ("Pick") + count);
		StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
		currentGoldText.text = StartScript.GetGoldCoins () + "";
		updateCurGold ();
		CloseLevelObjective ();
		GameObject boosterButton = GameObject.Find ("PickButtonBooster");
		boosterButton.GetComponent<Booster>().init ();
		boosterButton.GetComponent<Booster> ().addBooster ();

	}
	public void colorSwapBoosterOnAd(){
		// Adds one ColorSwap unit for free, then refreshes the CSButtonBooster object the same way
		// as the pick version.
		int goldNeeded = 0;
		int count = 1;
		PlayerPrefs.SetInt ("ColorSwap", PlayerPrefs.GetInt ("ColorSwap") + count);
		StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
		currentGoldText.text = StartScript.GetGoldCoins () + "";
		updateCurGold ();
		CloseLevelObjective ();
		GameObject boosterButton = GameObject.Find ("CSButtonBooster");
		boosterButton.GetComponent<Booster>().init ();
		boosterButton.GetComponent<Booster> ().addBooster ();
	}
	public void magicBallBoosterOnAd(){
		// Adds one MagicBall unit for free and refreshes MagicButtonBooster.
		int goldNeeded = 0;
		int count = 1;
		PlayerPrefs.SetInt ("MagicBall", PlayerPrefs.GetInt ("MagicBall") + count);
		StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
		currentGoldText.text = StartScript.GetGoldCoins () + "";
		updateCurGold ();
		CloseLevelObjective ();
		GameObject boosterButton = GameObject.Find ("MagicButtonBooster");
		boosterButton.GetComponent<Booster>().init ();
		boosterButton.GetComponent<Booster> ().addBooster ();
	}
	public void shufflerBoosterOnAd(){
		// Adds one Shuffler unit for free and refreshes ShufflerButtonBooster.
		int goldNeeded = 0;
		int count = 1;
		PlayerPrefs.SetInt ("Shuffler", PlayerPrefs.GetInt ("Shuffler") + count);
		StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
		currentGoldText.text = StartScript.GetGoldCoins () + "";
		updateCurGold ();
		CloseLevelObjective ();
		GameObject boosterButton = GameObject.Find ("ShufflerButtonBooster");
		boosterButton.GetComponent<Booster>().init ();
		boosterButton.GetComponent<Booster> ().addBooster ();
	}
	//Purchase a Booster from the In-app screen
	public void purchasePickBooster1 ()
	{
		int goldNeeded = 9;
		int count = 3;

		// Pick prices are set by setPrices only while in-game, so outside a game these fields may
		// still hold 0.
		goldNeeded=price1Pick;
		count=count1Pick;

		Plugin.logEvent ("PICK1INTENT");

		// Example with the first table: 30 gold buys 3 picks for 9, leaving 21 and adding 3 to the
		// Pick key.
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			Plugin.logEvent("PICK1SUCCESS");
			PlayerPrefs.SetInt ("Pick", PlayerPrefs.GetInt ("Pick") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			playFeedback (4, count);
			// Clearing canPlayAnimHUD first makes the following CloseLevelObjective skip
			// playPauseAnim(true) once and then restore the flag.
			setCanPlayHUDAnim (false);
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("PickButtonBooster");
			booster.GetComponent<Booster> ().init ();
			// addBooster runs after init on the same component, matching the order used by the
			// free versions above.
			booster.GetComponent<Booster> ().addBooster ();
		} else {
			comingFromPick = true;
			notEnoughCoins ();
		}
	}

	public void purchasePickBooster2 ()
	{
		int goldNeeded = 24;
		int count = 9;
		// Tier 2 pick: 9 units for 27 gold with the first table, 24 with the second.
		goldNeeded=price2Pick;
		count=count2Pick;
		Plugin.logEvent("PICK2INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			Plugin.logEvent("PICK2SUCCESS");
			PlayerPrefs.SetInt ("Pick", PlayerPrefs.GetInt ("Pick") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			playFeedback (4, count);
			setCanPlayHUDAnim (false);
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("PickButtonBooster");
			booster.GetComponent<Booster> ().init ();
			booster.GetComponent<Booster> ().addBooster ();

		} else {
			comingFromPick = true;
			notEnoughCoins ();
		}
	}

	public void purchasePickBooster3 ()
	{
		int goldNeeded = 40;
		int count = 14;
		// Tier 3 pick: 15 units for 45 gold with the first table, 14 units for 40 with the second.
		goldNeeded=price3Pick;
		count=count3Pick;
		Plugin.logEvent("PICK3INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			Plugin.logEvent("PICK3SUCCESS");
			PlayerPrefs.SetInt ("Pick", PlayerPrefs.GetInt ("Pick") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			playFeedback (4, count);
			setCanPlayHUDAnim (false);
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("PickButtonBooster");
			booster.GetComponent<Booster> ().init ();
			booster.GetComponent<Booster> ().addBooster ();
		} else {
			comingFromPick = true;
			notEnoughCoins ();
		}
	}
	//Shuffler



	public void purchaseShufflerBooster1 ()
	{
		int goldNeeded = 9;
		int count = 3;
		// Shuffler purchases follow the pick flow with the Shuffler key, ShufflerButtonBooster and
		// feedback type 5. Example: 3 units for 9 gold with either table.
		goldNeeded=price1Shuffler;
		count=count1Shuffler;
		Plugin.logEvent("SHUFFLER1INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			Plugin.logEvent("SHUFFLER1SUCCESS");
			PlayerPrefs.SetInt ("Shuffler", PlayerPrefs.GetInt ("Shuffler") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			playFeedback (5, count);
			setCanPlayHUDAnim (false);
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("ShufflerButtonBooster");
			booster.GetComponent<Booster> ().init ();
			booster.GetComponent<Booster> ().addBooster ();
		} else {
			comingFromShuffler = true;
			notEnoughCoins ();
		}
	}

	public void purchaseShufflerBooster2 ()
	{
		int goldNeeded = 25;
		int count = 9;
		// Tier 2 shuffler: 9 units for 27 gold with the first table, 25 with the second.
		goldNeeded=price2Shuffler;
		count=count2Shuffler;
		Plugin.logEvent("SHUFFLER2INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			Plugin.logEvent("SHUFFLER2SUCCESS");
			PlayerPrefs.SetInt ("Shuffler", PlayerPrefs.GetInt ("Shuffler") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			playFeedback (5, count);
			setCanPlayHUDAnim (false);
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("ShufflerButtonBooster");
			booster.GetComponent<Booster> ().init ();
			booster.GetComponent<Booster> ().addBooster ();
		} else {
			comingFromShuffler = true;
			notEnoughCoins ();
		}
	}

	public void purchaseShufflerBooster3 ()
	{
		int goldNeeded = 35;
		int count = 15;
		// Tier 3 shuffler: 15 units for 45 gold with the first table, 35 with the second. The
		// success event is logged after the modal starts closing.
		goldNeeded=price3Shuffler;
		count=count3Shuffler;
		Plugin.logEvent("SHUFFLER3INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			PlayerPrefs.SetInt ("Shuffler", PlayerPrefs.GetInt ("Shuffler") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			playFeedback (5, count);
			setCanPlayHUDAnim (false);
			CloseLevelObjective ();
			Plugin.logEvent("SHUFFLER3SUCCESS");

			GameObject booster = GameObject.Find ("ShufflerButtonBooster");
			booster.GetComponent<Booster> ().init ();
			booster.GetComponent<Booster> ().addBooster ();
		} else {
			comingFromShuffler = true;
			notEnoughCoins ();
		}
	}
	//Color Swap


	public void purchaseColorSwapBooster1 ()
	{
		int goldNeeded = 14;
		int count = 3;
		// Colour swap purchases use the ColorSwap key, CSButtonBooster and feedback type 2.
		// Example: 3 units for 12 gold with the first table, 14 with the second.
		goldNeeded=price1ColorSwap;
		count=count1ColorSwap;
		Plugin.logEvent("COLORSWAP1INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			Plugin.logEvent("COLORSWAP1SUCCESS");
			PlayerPrefs.SetInt ("ColorSwap", PlayerPrefs.GetInt ("ColorSwap") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			playFeedback (2, count);
			setCanPlayHUDAnim (false);
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("CSButtonBooster");
			booster.GetComponent<Booster> ().init ();
			booster.GetComponent<Booster> ().addBooster ();
		} else {
			comingFromColorSwap = true;
			notEnoughCoins ();
		}
		
	}

	public void setCanPlayHUDAnim(bool _Status){
		// Read and reset by CloseLevelObjective in its in-game four-booster branch.
		canPlayAnimHUD = _Status;
	}

	public void purchaseColorSwapBooster2 ()
	{
		int goldNeeded = 24;
		int count = 6;
		// Tier 2 colour swap: 9 units for 36 gold with the first table, 6 units for 24 with the
		// second.
		goldNeeded=price2ColorSwap;
		count=count2ColorSwap;
		Plugin.logEvent("COLORSWAP2INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			Plugin.logEvent("COLORSWAP2SUCCESS");
			PlayerPrefs.SetInt ("ColorSwap", PlayerPrefs.GetInt ("ColorSwap") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			playFeedback (2, count);
			setCanPlayHUDAnim (false);
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("CSButtonBooster");
			booster.GetComponent<Booster> ().init ();
			booster.GetComponent<Booster> ().addBooster ();
		} else {
			comingFromColorSwap = true;
			notEnoughCoins ();
		}
	}

	public void playFeedback(int type, int count){
		// Shows the animation only in the menu or in-game states; in any other state nothing
		// plays. The text is "+ " plus the count, e.g. "+ 9".
		if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
			feedbackAnim(type,"+ "+count);
		} else if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
			feedbackAnim(type,"+ "+count);
		}
	}

	public void purchaseColorSwapBooster3 ()
	{
		int goldNeeded = 34;
		int count = 10;
		// Tier 3 colour swap: 15 units for 60 gold with the first table, 10 units for 34 with the
		// second.
		goldNeeded=price3ColorSwap;
		count=count3ColorSwap;
		Plugin.logEvent("COLORSWAP3INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			Plugin.logEvent("COLORSWAP3SUCCESS");
			PlayerPrefs.SetInt ("ColorSwap", PlayerPrefs.GetInt ("ColorSwap") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			playFeedback (2, count);
			setCanPlayHUDAnim (false);
			CloseLevelObjective ();
			GameObject booster = GameObject.Find ("CSButtonBooster");
			booster.GetComponent<Booster> ().init ();
			booster.GetComponent<Booster> ().addBooster ();
		} else {
			comingFromColorSwap = true;
			notEnoughCoins ();
		}
	}
	//Magic Ball

	public void purchaseMagicBallBooster1 ()
	{
		int goldNeeded = 15;
		int count = 3;
		// Magic ball purchases use the MagicBall key, MagicButtonBooster and feedback type 3.
		// Example: 3 units for 12 gold with the first table, 15 with the second.
		goldNeeded=price1MagicBall;
		count=count1MagicBall;
		Plugin.logEvent("MAGICBALL1INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			PlayerPrefs.SetInt ("MagicBall", PlayerPrefs.GetInt ("MagicBall") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			playFeedback (3, count);
			setCanPlayHUDAnim (false);
			CloseLevelObjective ();
			Plugin.logEvent("MAGICBALL1SUCCESS");
			GameObject booster = GameObject.Find ("MagicButtonBooster");
			booster.GetComponent<Booster> ().init ();
			booster.GetComponent<Booster> ().addBooster ();
		} else {
			comingFromMagicBall = true;
			notEnoughCoins ();
		}
	}

	public void purchaseMagicBallBooster2 ()
	{
		int goldNeeded = 40;
		int count = 9;
		// Tiers 2 and 3 close before playing feedback and leave canPlayAnimHUD as it is, so their
		// close follows the normal pause-animation rule.
		goldNeeded=price2MagicBall;
		count=count2MagicBall;
		Plugin.logEvent("MAGICBALL2INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			PlayerPrefs.SetInt ("MagicBall", PlayerPrefs.GetInt ("MagicBall") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			CloseLevelObjective ();
			playFeedback (3, count);
			Plugin.logEvent("MAGICBALL2SUCCESS");
			GameObject booster = GameObject.Find ("MagicButtonBooster");
			booster.GetComponent<Booster> ().init ();
			booster.GetComponent<Booster> ().addBooster ();
		} else {
			comingFromMagicBall = true;
			notEnoughCoins ();
		}
	}

	public void purchaseMagicBallBooster3 ()
	{
		int goldNeeded = 52;
		int count = 12;
		// Tier 3 magic ball: 15 units for 60 gold with the first table, 12 units for 52 with the
		// second.
		goldNeeded=price3MagicBall;
		count=count3MagicBall;
		Plugin.logEvent("MAGICBALL3INTENT");
		if (StartScript.GetGoldCoins () >= goldNeeded) {
			PlayerPrefs.SetInt ("MagicBall", PlayerPrefs.GetInt ("MagicBall") + count);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - goldNeeded);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
			CloseLevelObjective ();
			playFeedback (3, count);
			Plugin.logEvent("MAGICBALL3SUCCESS");
			GameObject booster = GameObject.Find ("MagicButtonBooster");
			booster.GetComponent<Booster> ().init ();
			booster.GetComponent<Booster> ().addBooster ();
		} else {
			comingFromMagicBall = true;
			notEnoughCoins ();
		}
	}

	public void purchaseBooster1 ()
	{
		Debug.Log ("Purchase booster 1");

		// These six methods sell one unit for a flat 5 gold, leave the modal open and
		// re-initialise no Booster. In order they stock bomb, stripe, pick, colour swap, magic
		// ball and shuffler; e.g. 7 gold becomes 2.
		if (StartScript.GetGoldCoins () >= 5) {
			PlayerPrefs.SetInt ("BombBooster", PlayerPrefs.GetInt ("BombBooster") + 1);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - 5);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
		} else {
			notEnoughCoins ();
		}
	}

	public void purchaseBooster2 ()
	{
		Debug.Log ("Purchase booster 2");

		if (StartScript.GetGoldCoins () >= 5) {
			PlayerPrefs.SetInt ("HStripeBooster", PlayerPrefs.GetInt ("HStripeBooster") + 1);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - 5);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
		} else {
			notEnoughCoins ();
		}
	}

	public void purchaseBooster3 ()
	{
		Debug.Log ("Purchase booster 3");

		if (StartScript.GetGoldCoins () >= 5) {
			PlayerPrefs.SetInt ("Pick", PlayerPrefs.GetInt ("Pick") + 1);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - 5);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
		} else {
			notEnoughCoins ();
		}
	}

	public void purchaseBooster4 ()
	{
		Debug.Log ("Purchase booster 4");

		if (StartScript.GetGoldCoins () >= 5) {
			PlayerPrefs.SetInt ("ColorSwap", PlayerPrefs.GetInt ("ColorSwap") + 1);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - 5);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
		} else {
			notEnoughCoins ();
		}
	}

	public void purchaseBooster5 ()
	{
		Debug.Log ("Purchase booster 5");

		if (StartScript.GetGoldCoins () >= 5) {
			PlayerPrefs.SetInt ("MagicBall", PlayerPrefs.GetInt ("MagicBall") + 1);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - 5);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
		} else {
			notEnoughCoins ();
		}
	}

	public void purchaseBooster6 ()
	{
		Debug.Log ("Purchase booster 6");

		if (StartScript.GetGoldCoins () >= 5) {
			PlayerPrefs.SetInt ("Shuffler", PlayerPrefs.GetInt ("Shuffler") + 1);
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () - 5);
			currentGoldText.text = StartScript.GetGoldCoins () + "";
			updateCurGold ();
		} else {
			notEnoughCoins ();
		}
	}

	public void activateGold ()
	{

		// enableObj(2) starts the falling effect on whichever manager owns the current state.
		if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
			MenuManager.getInstance ().fallingStuffObj.enableObj(2);
		}
		if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
			GameManager.getInstance ().fallingStufObj.enableObj(2);
		}
		// The delayed call re-checks the state when it fires after 2 s, so if the state changed
		// meanwhile it hides the other manager's effect.
		LeanTween.delayedCall (2f, () => {
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
				MenuManager.getInstance().fallingStuffObj.gameObject.SetActive(false);
			}
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				GameManager.getInstance().fallingStufObj.gameObject.SetActive(false);
			}
		});
		if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
			// In-game, the HUD pause animation is played with false while the gold tab is up.
			InputManager.getInstance().playPauseAnim(false);
		}
		// The gold tab uses a 734 x 480 dialog, wider than the 575 x 480 booster tab; the pink
		// sprite marks the selected tab.
		Vector2 newSize = new Vector2 (734, 480);
		dialogBox.GetComponent<RectTransform> ().sizeDelta = newSize;
		goldObject.SetActive (true);
		boosterObject.SetActive (false);
		boosterButton.GetComponent<Image>().sprite=blueButton;
		goldButton.GetComponent<Image>().sprite=pinkButton;
	}

	public void activateBoosters (Booster.Type boosterType)
	{
		Vector2 newSize = new Vector2 (575, 480);
		dialogBox.GetComponent<RectTransform> ().sizeDelta = newSize;
		// setPrices runs before the panel shows so its labels and the price fields the purchase
		// methods read match the current state.
		setPrices ();
		goldObject.SetActive (false);
		boosterObject.SetActive (true);
		boosterButton.GetComponent<Image>().sprite=pinkButton;
		goldButton.GetComponent<Image>().sprite=blueButton;

		// In the menu only the bomb and stripe panels can be selected. Any other type leaves the
		// panels and activeBooster as they were.
		if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
			if (boosterType == Booster.Type.Bomb) {
				setActiveBooster (0);
			}
			if (boosterType == Booster.Type.HStripe) {
				setActiveBooster (1);
			}
		}

		if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
			if (boosterType == Booster.Type.Bomb) {
				setActiveBooster (0);
			}
			if (boosterType == Booster.Type.HStripe) {
				setActiveBooster (1);
			}
			if (boosterType == Booster.Type.Pick) {
				setActiveBooster (2);
			}
			if (boosterType == Booster.Type.ColorSwap) {
				setActiveBooster (3);
			}
			if (boosterType == Booster.Type.MagicBall) {
				setActiveBooster (4);
			}
			if (boosterType == Booster.Type.Shuffler) {
				setActiveBooster (5);
			}
		}
	}

	void setActiveBooster (int no)
	{
		// Every element must be assigned. An index outside 0 to Length-1 hides every panel yet is
		// still stored in activeBooster.
		for (int i = 0; i < boosterTypes.Length; i++) {
			if (i != no) {
				boosterTypes [i].gameObject.SetActive (false);
			} else {
				boosterTypes [i].gameObject.SetActive (true);
			}
		}
		activeBooster = no;
	}

	public int getActiveBooster ()
	{
		return activeBooster;
	}

	public void assignGold (int gold)
	{
		// FirstGold is stored as 1 on every grant, not only the first. Example: a balance of 50
		// plus a 100-gold pack becomes 150.
		PlayerPrefs.SetInt ("FirstGold", 1);
		StartScript.SetGoldCoins (StartScript.GetGoldCoins () + gold);
		// The labels are reached through getInstance(), i.e. the modal whose Start ran last, which
		// need not be this one.
		if (getInstance ().inAppType == Type.Menu) {
			MenuManager.getInstance ().currentGoldText.text = StartScript.GetGoldCoins () + "";
		}
		getInstance ().currentGoldText.text = StartScript.GetGoldCoins () + "";
		updateCurGold ();
	}

	public void CloseLevelObjective ()
	{
		// Closes the modal and hands control back based on static flags set by other screens;
		// booster purchases call this too, so it also runs after a successful buy.
		AudioManager.PlayUIClick1();
		if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
			MenuManager.getInstance ().fallingStuffObj.gameObject.SetActive (false);
		}
		// The slide-out and the backdrop fade both take 0.5 s. The dialog is moved away, not
		// deactivated.
		LeanTween.moveLocal (dialogBox, inActivePosition, 0.5f).setEase (LeanTweenType.easeInBack).setOnComplete (()=>{
		});
		hideCurGold ();
		// Cancelling first stops an open fade that may still be running so it cannot leave backLay
		// visible after this close.
		LeanTween.cancel (backLay.gameObject);
		LeanTween.alpha (backLay, 0f, 0.5f).setEase (LeanTweenType.linear).setOnComplete (()=>{
			backLay.gameObject.SetActive(false);
		});
		// Entering through the shop shortcut returns the player to the map and skips every booster
		// and defeat flag check below.
		if (MenuManager.comingFromDirectShop) {
			ZipsackMenu.getInstance().modalToMap();
			MenuManager.getInstance().disbleBlur();
			MenuManager.comingFromDirectShop = false;
			StartScript.getInstance().setMenuState(StartScript.menuStates.map);
		} else {
			if (StartScript.getInstance ().curGameState == StartScript.gameStates.inGameState) {
				// A booster bought at level start brings the level objective back up on the
				// victory canvas for the next level.
				if (Booster.inGameStartGameBooster) {
					GameObject lvlEndScren = GameObject.Find ("Canvas - LevelEndVictory");
					lvlEndScren.GetComponent<LevelEndVictory> ().DisplayLevelObjective (StartScript.nextLevelToLoad);
					Booster.inGameStartGameBooster = false;
				}
				if (Booster.inGameFourBooster) {
					Booster.inGameFourBooster = false;
					GameManager.showingObjective = false;
					// Purchases clear canPlayAnimHUD, so after a buy the pause animation is
					// skipped once and the flag is restored here.
					if (canPlayAnimHUD) {
						InputManager.getInstance().playPauseAnim(true);
					}else {
						canPlayAnimHUD = true;
					}
				} else if (LevelEndDefeat.keepPlayingPressed) {
					// After "keep playing" on the defeat screen, the defeat screen is shown again
					// 0.4 s later, once the close tweens are mostly done.
					LeanTween.delayedCall (0.4f, () => {
						GameManager.getInstance ().levelEndDefeat.showLevelEndDefeat ();
					});
					LevelEndDefeat.keepPlayingPressed = false;
				}
			}

			if (StartScript.getInstance ().curGameState == StartScript.gameStates.menuState) {
				GameObject menuManagerObj = GameObject.Find ("_MenuManager");
				// This path returns early, so the flag resets at the end of the method do not run
				// when going back to the get-lives modal.
				if (GetLivesModal.comingFromGetLives) {
					menuManagerObj.GetComponent<MenuManager> ().DisplayGetLivesModal ();
					GetLivesModal.comingFromGetLives = false;
					return;
				} else {
					menuManagerObj.GetComponent<MenuManager> ().DisplayLevelObjective (LevelData.levelNo);
				}
			}
			// Clearing every flag here keeps a later close from repeating the same hand-off.
			Booster.inGameStartGameBooster = false;
			LevelEndDefeat.keepPlayingPressed = false;
			Booster.inGameFourBooster = false;
			canPlayAnimHUD = true;
		}
	}
	public bool checkMyInstance ()
	{
		// True only when the modal's type matches the state: GameEnd while in-game, Menu while in
		// the menu; any other state gives false.
		bool OK=false;
		if (StartScript.getInstance().curGameState == StartScript.gameStates.inGameState) {
			if (inAppType == Type.GameEnd) {
				OK = true;
			}
		} else 	if (StartScript.getInstance().curGameState == StartScript.gameStates.menuState) {
			if (inAppType == Type.Menu) {
				OK = true;
			}
		}
		return OK;
	}
	public void changeProperties (bool menu)
	{
		// Both targets use plane distance 90. The menu canvas renders with levelObjCam at sorting
		// order 130, the in-game one with uiCamObj at 122.
		if (menu) {
			myCanvas.worldCamera = MenuManager.getInstance ().levelObjCam;
			myCanvas.planeDistance = 90;
			myCanvas.sortingOrder = 130;
		} else {
			myCanvas.worldCamera = GameManager.getInstance ().uiCamObj;
			myCanvas.planeDistance=90;
			myCanvas.sortingOrder=122;
		}		
	}

	public void feedbackAnim(int type,string text,Action callBack = null){
		// callBack defaults to null and is passed through unchanged to setUpObj with the type and
		// text.
		feedbackObj.setUpObj (type, text,callBack);
	}
}
