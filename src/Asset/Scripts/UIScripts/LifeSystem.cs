using UnityEngine;

// The player's lives ("fuel"): at most maxLives, one more every refillTime seconds of play (unscaled
// game time; the clock stands still while the game is closed) until full.
// Kept in the prefs: TotalFuel (lives), LastFuelTime (whole seconds played towards the next life),
// tempMaxLife (lives bought above maxLives, which raise the maximum while they last).
public class LifeSystem : MonoBehaviour {

	private static LifeSystem instance = null;

	public int maxLives = 5;

	public int refillTime = 1800;

	float secondPart = 0.0f;

	void Awake () {
		instance = this;
	}

	public static LifeSystem getInstance () {
		return instance;
	}

	void Update () {
		int lives = getCurrentLifeCount ();
		if (lives >= maxLives) {
			secondPart = 0.0f;
			return;
		}

		// the prefs count whole seconds, so they are written once a second
		secondPart += Time.unscaledDeltaTime;
		if (secondPart < 1.0f) {
			return;
		}
		int seconds = (int)secondPart;
		secondPart -= seconds;

		int passed = PlayerPrefs.GetInt ("LastFuelTime") + seconds;
		if (passed >= refillTime) {
			PlayerPrefs.SetInt ("LastFuelTime", passed - refillTime);
			setLifeCount (lives + 1);
		} else {
			PlayerPrefs.SetInt ("LastFuelTime", passed);
		}
	}

	public int getCurrentLifeCount () {
		return PlayerPrefs.GetInt ("TotalFuel", maxLives);
	}

	public int getMaxLifeCount () {
		return maxLives + Mathf.Max (0, getCurrentLifeCount () - maxLives);
	}

	public static bool getIsLifeFullStatus () {
		return instance.getCurrentLifeCount () >= instance.maxLives;
	}

	public void setLifeCount (int lives) {
		PlayerPrefs.SetInt ("TotalFuel", lives);
		PlayerPrefs.SetInt ("tempMaxLife", Mathf.Max (0, lives - maxLives));
		if (lives >= maxLives) {
			PlayerPrefs.SetInt ("LastFuelTime", 0);
		}
		PlayerPrefs.Save ();
	}

	public void setCurrentLifeCount (int lives) {
		setLifeCount (lives);
	}

	// Adds lives up to the maximum, as a refill does.
	public void addLifeCount (int lives) {
		setLifeCount (Mathf.Min (getCurrentLifeCount () + lives, getMaxLifeCount ()));
	}

	// Unlimited lives (bought in GetLivesModal) are not used up.
	public void consumeLife (int lives) {
		GetLivesModal.checkisUnlimitedLifeOn ();
		if (GetLivesModal.isUnlimitedLifeOn) {
			return;
		}
		setLifeCount (getCurrentLifeCount () - lives);
	}

	// "mm:ss" until the next life comes back; "00:00" when full.
	public string getTimeLeft () {
		if (getIsLifeFullStatus ()) {
			return "00:00";
		}
		int seconds = refillTime - PlayerPrefs.GetInt ("LastFuelTime");
		return (seconds / 60).ToString ("00") + ":" + (seconds % 60).ToString ("00");
	}
}
