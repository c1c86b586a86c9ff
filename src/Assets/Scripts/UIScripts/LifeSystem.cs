using System;
using UnityEngine;

// The player's lives ("fuel"): at most maxLives, one more every refillTime seconds on the clock (also while
// the game is closed) until full.
// Kept in the prefs: TotalFuel (lives), LastFuelTime (the time the next life is counted from, as a
// DateTime string like UnlimitedLifeTime; empty while full), tempMaxLife (lives bought above maxLives,
// which raise the maximum while they last).
public class LifeSystem : MonoBehaviour {

	private static LifeSystem instance = null;

	public int maxLives = 5;

	public int refillTime = 1800;

	void Awake () {
		instance = this;
	}

	public static LifeSystem getInstance () {
		return instance;
	}

	void Update () {
		giveLivesDue ();
	}

	// Gives the lives that have come due since LastFuelTime, up to maxLives, and moves LastFuelTime on by them.
	// The count starts when a life is first missing.
	void giveLivesDue () {
		// Full or above: nothing comes due, and setLifeCount has already cleared LastFuelTime.
		int lives = getCurrentLifeCount ();
		if (lives >= maxLives) {
			return;
		}
		DateTime last;
		// A missing or unparsable LastFuelTime starts the clock now; no life is given on that
		// frame.
		if (!DateTime.TryParse (PlayerPrefs.GetString ("LastFuelTime"), out last)) {
			PlayerPrefs.SetString ("LastFuelTime", DateTime.Now.ToString ());
			return;
		}
		// E.g. refillTime 1800, 65 minutes since LastFuelTime, 3 of 5 lives: 3900 / 1800 = 2 due;
		// LastFuelTime moves on 3600 s, so the last 5 minutes carry over.
		int due = Mathf.Min ((int)(DateTime.Now.Subtract (last).TotalSeconds / refillTime), maxLives - lives);
		if (due > 0) {
			PlayerPrefs.SetString ("LastFuelTime", last.AddSeconds (due * refillTime).ToString ());
			setLifeCount (lives + due);
		}
	}

	public int getCurrentLifeCount () {
		// With no TotalFuel saved the player starts full.
		return PlayerPrefs.GetInt ("TotalFuel", maxLives);
	}

	public int getMaxLifeCount () {
		// Equal to the larger of maxLives and the current count, e.g. 7 lives with maxLives 5
		// gives 7.
		return maxLives + Mathf.Max (0, getCurrentLifeCount () - maxLives);
	}

	public static bool getIsLifeFullStatus () {
		return instance.getCurrentLifeCount () >= instance.maxLives;
	}

	public void setLifeCount (int lives) {
		PlayerPrefs.SetInt ("TotalFuel", lives);
		PlayerPrefs.SetInt ("tempMaxLife", Mathf.Max (0, lives - maxLives));
		// At or above the maximum the clock is cleared, so counting starts again from the first
		// life used.
		if (lives >= maxLives) {
			PlayerPrefs.SetString ("LastFuelTime", "");
		}
		PlayerPrefs.Save ();
	}

	public void setCurrentLifeCount (int lives) {
		setLifeCount (lives);
	}

	// Adds lives up to the maximum, as a refill does.
	public void addLifeCount (int lives) {
		// Never raises the count past the maximum, e.g. 4 + 3 with maxLives 5 gives 5.
		setLifeCount (Mathf.Min (getCurrentLifeCount () + lives, getMaxLifeCount ()));
	}

	// Unlimited lives (bought in GetLivesModal) are not used up.
	public void consumeLife (int lives) {
		GetLivesModal.checkisUnlimitedLifeOn ();
		if (GetLivesModal.isUnlimitedLifeOn) {
			return;
		}
		// Subtracts without a floor; callers such as ModalBack check for a life first.
		setLifeCount (getCurrentLifeCount () - lives);
	}

	// "mm:ss" until the next life comes back; "00:00" when full.
	public string getTimeLeft () {
		giveLivesDue ();
		if (getIsLifeFullStatus ()) {
			return "00:00";
		}
		// E.g. 100 s since LastFuelTime with refillTime 1800 leaves 1700 s, shown as "28:20".
		int seconds = refillTime - (int)DateTime.Now.Subtract (DateTime.Parse (PlayerPrefs.GetString ("LastFuelTime"))).TotalSeconds;
		return (seconds / 60).ToString ("00") + ":" + (seconds % 60).ToString ("00");
	}
}
