/*
 * Runs a timed free-gift button on the map. Each frame, a UTC timestamp saved in PlayerPrefs under
 * "LastFreeGiftTime" is compared with a wait time to show a countdown; when the countdown runs
 * out, the gift starts to wobble. claimGift gives the first gift directly and later ones through a
 * rewarded ad when one is available. giftSuccess plays the claim animation, advances
 * "FreeGiftCounter" to select the next wait from freeGiftTimer, and re-runs initTimer. giveGift
 * rolls a random heart or gold reward and applies it 2.5 seconds later, in step with its
 * animations.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FreeGiftDisplay : MonoBehaviour {

	public RectTransform backLay;
	public RectTransform freeGiftScaler;
	public RectTransform timerText;
	public RectTransform freeText;
	public RectTransform freeGiftIcon;
	public RectTransform freeVideoIcon;

	public RectTransform heartObj;
	public RectTransform heartNoText;
	public RectTransform infiniteHeartText;
	public RectTransform goldObj;
	public RectTransform goldNoText;

	public RectTransform heartDisplay;
	public RectTransform goldDisplay;
	/// <summary>
	/// Refreshed in every Update; getTimeLeft and getTimeLeftInMinutes subtract _diffTime from
	/// giftWaitTime.
	/// </summary>
	public static DateTime _lastSavedTime;
	public static TimeSpan _diffTime;

	/// <summary>
	/// Wait in minutes: initTimer turns it into hours and minutes, so 90 gives a 1:30:00
	/// giftWaitTime.
	/// </summary>
	int freeGiftRefillTime;
    TimeSpan giftWaitTime;
	bool giftActive=false;
	bool adStatusActive=false;
	
	public static FreeGiftDisplay instance;

	public static FreeGiftDisplay getInstance(){
		return instance;
	}
 
    /// <summary>
    /// Wait per claim count, indexed by FreeGiftCounter. Index 0 is zero, so with a counter of 0
    /// the first gift is due as soon as the saved time has passed; counts past the end reuse the
    /// last entry.
    /// </summary>
    private static int[] freeGiftTimer;

	public static  bool getGiftActiveStatus(){
		return instance.giftActive;
	}

    public static int[] getFreeGiftTimers() {
        return freeGiftTimer;
    }

	GameObject audioManagerObj;
	Vector3 originalGoldGiftPos;
	Vector3 originalHeartGiftPos;

	Vector3 _initVector;
	public activePopupScript cantGiveGift;
	public static bool adAvailableGift=false; 
	/// <summary>
	/// resetGift runs before initGiftsPos, so the positions saved as originals are the reset ones,
	/// for example the heart at (0, 12, 0).
	/// </summary>
	void Start () {
		instance = gameObject.GetComponent<FreeGiftDisplay> ();
        freeGiftTimer = new int[] { 0, StartScript.freeGiftWaitTime, StartScript.freeGiftWaitTime, StartScript.freeGiftWaitTime, StartScript.freeGiftWaitTime, StartScript.freeGiftWaitTime };
		initTimer ();
		resetGift ();
		initGiftsPos ();
		audioManagerObj = GameObject.FindGameObjectWithTag ("audiomanager");
	}

	/// <summary>
	/// Keeps the wobble from being restarted every frame. Update sets it true again only when the
	/// time left is at least half the refill time.
	/// </summary>
	bool triggerGiftOnce=true;
	void Update () {
		// If the stored string fails to parse, TryParse leaves DateTime.MinValue, so the
		// difference is huge and the gift counts as due.
		DateTime.TryParse (PlayerPrefs.GetString ("LastFreeGiftTime"), out _lastSavedTime);	
		_diffTime = DateTime.UtcNow.Subtract (_lastSavedTime);	
		timerText.GetComponent<Text> ().text = getTimeLeft ();
		// Three bands of minutes left: at or below zero the gift is active; under half the refill
		// time it is inactive but adStatusActive is set; otherwise it is inactive and the one-shot
		// trigger is re-armed.
		if (getTimeLeftInMinutes () <= 0) {
			giftActive = true;
			adStatusActive=false;
		} else if (getTimeLeftInMinutes () < freeGiftRefillTime/2) {
			giftActive = false;
			adStatusActive=true;
		}
		else{
			giftActive = false;
			triggerGiftOnce = true;
		}
		if(giftActive && triggerGiftOnce){
			triggerGiftOnce=false;
			makeGiftActive();
			if(adStatusActive){
				toggleTimerAdBlink();
			}
			else{
				makeTimerBlink();
			}
		}
	}

	/// <summary>
	/// Seeds both PlayerPrefs keys on the first run, then derives the wait from the claim counter.
	/// With a 6-entry table and a counter of 7, the index clamps to 5.
	/// </summary>
	public void initTimer(){
		if (!PlayerPrefs.HasKey ("LastFreeGiftTime")) {
			PlayerPrefs.SetString ("LastFreeGiftTime", DateTime.UtcNow.ToString ());		
		}
		if (!PlayerPrefs.HasKey ("FreeGiftCounter")) {
			PlayerPrefs.SetInt ("FreeGiftCounter", 0);
		}
        freeGiftRefillTime = freeGiftTimer[PlayerPrefs.GetInt("FreeGiftCounter") < freeGiftTimer.Length ? PlayerPrefs.GetInt("FreeGiftCounter") : (freeGiftTimer.Length - 1)];
		giftWaitTime=new System.TimeSpan(freeGiftRefillTime/60,freeGiftRefillTime%60,0);
		// Unlike Update, this tests for exactly zero. Rounding up makes that true only while the
		// gift is overdue by less than a minute, for example 30 seconds overdue gives
		// Ceiling(-0.5), which is 0.
		if (getTimeLeftInMinutes () == 0) {
			giftActive = true;
			adStatusActive=false;
		}
		else if (getTimeLeftInMinutes () < freeGiftRefillTime/2) {
			giftActive = false;
			adStatusActive=true;
		}
		if(giftActive && triggerGiftOnce){
			triggerGiftOnce=false;
			makeGiftActive();
			if(adStatusActive){
				toggleTimerAdBlink();
			}
			else{
				makeTimerBlink();
			}
		}
	}
	
	/// <summary>
	/// Formats the remaining time as zero-padded HH:MM:SS, so 1 h 5 min 9 s gives "01:05:09". Once
	/// the gift is overdue, each component is zero or negative and falls into a "00" branch, so the
	/// string becomes "00:00:00".
	/// </summary>
	public string getTimeLeft(){
		string _str = string.Empty;

		TimeSpan _diffTimeSpan = giftWaitTime.Subtract (_diffTime);

		if (_diffTimeSpan.Hours > 0) {
			if(_diffTimeSpan.Hours<10)
				_str = _str + "0"+_diffTimeSpan.Hours + ":";
			else
					_str = _str +  _diffTimeSpan.Hours + ":";
		} else {
			_str = _str + "00:";
		}

		if (_diffTimeSpan.Minutes > 0) {
			if(_diffTimeSpan.Minutes<10)
				_str = _str + "0"+_diffTimeSpan.Minutes + ":";
			else
				_str = _str + _diffTimeSpan.Minutes + ":";
		} else {
			_str = _str + "00:";
		}

		if (_diffTimeSpan.Seconds > 0) {
			if(_diffTimeSpan.Seconds<10)
			_str = _str +"0"+ _diffTimeSpan.Seconds;
		else
				_str = _str + _diffTimeSpan.Seconds;
		} else {
			_str = _str + "00";
		}

		// When the countdown ends, the time is replaced by one of two localized labels, chosen by
		// whether the first gift has already been given.
		if (_str == "00:00:00") {
			if(PlayerPrefs.GetInt("FirstGiftGiven") == 0){
				_str=I2.Loc.ScriptLocalization.FreeGift;
			}
			else{
				_str=I2.Loc.ScriptLocalization.WatchAdFreeGift;
			}
		}

		return _str;
	}

	/// <summary>
	/// Rounds up, so 30 seconds left still counts as 1 minute, and the value reaches 0 only once
	/// the wait has fully elapsed.
	/// </summary>
	int getTimeLeftInMinutes(){
		TimeSpan _diffTimeSpan = giftWaitTime.Subtract (_diffTime);

		return (int)Math.Ceiling (_diffTimeSpan.TotalMinutes);
	}

	/// <summary>
	/// Returns the button to its idle look: the overlay is hidden, the free text and video icon are
	/// faded to zero almost instantly, the button is clickable again, and the heart and gold are
	/// collapsed to zero scale at their start positions.
	/// </summary>
	void resetGift(){
		timerText.gameObject.SetActive (true);
		freeText.gameObject.SetActive (true);
		backLay.gameObject.SetActive (false);

		LeanTween.alpha (backLay, 0f, 0.01f);
		LeanTween.textAlpha (freeText, 0f, 0.01f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.alpha (freeVideoIcon, 0.0f, 0.01f).setEase (LeanTweenType.easeInOutQuad);

		backLay.gameObject.SetActive (false);
		freeGiftIcon.GetComponent<Button> ().interactable = true;
		
		heartObj.transform.localPosition = new Vector3 (0f, 12f, 0);
		goldObj.transform.localPosition = Vector3.zero;

		heartObj.transform.localScale = Vector3.zero;
		goldObj.transform.localScale = Vector3.zero;

		heartObj.gameObject.SetActive(false);
		goldObj.gameObject.SetActive(false);

		freeGiftScaler.transform.localScale=new Vector3 (1, 1, 1);
		// Restores the resting anchor of the gift button that giftSuccess moves to (-380, -270).
		freeGiftScaler.transform.GetComponent<RectTransform> ().anchoredPosition3D=new Vector3(-27, -58.2f, 0);
		timerText.transform.parent.localScale=new Vector3(1,1,1);

		LeanTween.alpha (freeGiftIcon, 1f, 0.01f);
		freeGiftIcon.transform.localScale=new Vector3 (1, 1, 1);

		LeanTween.delayedCall (0.5f, ()=>{
			heartObj.gameObject.SetActive(false);
			goldObj.gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// Rocks the gift between 355 and 5 degrees, 0.25 s each way, and recurses after every full
	/// swing. Once giftActive goes false, it stops after the swing in progress.
	/// </summary>
	void makeGiftActive(){
		LeanTween.rotateLocal (freeGiftScaler.gameObject, new Vector3 (0, 0, 355), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
			LeanTween.rotateLocal (freeGiftScaler.gameObject, new Vector3 (0, 0, 5), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
				if(giftActive){
					makeGiftActive();
				}
			});
		});
	}

	/// <summary>
	/// Hides the video icon and free text and shows a localized label in the timer field. The label
	/// depends on whether the first gift has been given.
	/// </summary>
	void toggleTimerAdBlink(){
		freeVideoIcon.gameObject.SetActive (false);

		freeText.gameObject.SetActive (false);
		if(PlayerPrefs.GetInt("FirstGiftGiven") == 1){
			timerText.GetComponent<Text>().text=I2.Loc.ScriptLocalization.WatchAdFreeGift;
		}
		else{
			timerText.GetComponent<Text>().text=I2.Loc.ScriptLocalization.FreeGift;
		}
	}

	void makeTimerBlink(){
	}

	public void initGiftsPos(){
		originalGoldGiftPos = goldObj.transform.localPosition;
		originalHeartGiftPos = heartObj.transform.localPosition;
	}

	public void resetGiftsPos(){
		goldObj.transform.localPosition = originalGoldGiftPos;
		heartObj.transform.localPosition = originalHeartGiftPos;
	}

	/// <summary>
	/// Dims the map with backLay, flies the gift button to (-380, -270) while scaling it 3.5 times,
	/// and shrinks the timer panel. One second later the icon pops out; on completion the effects
	/// play, giveGift runs and the claim time is saved.
	/// </summary>
	public void giftSuccess(){
		Plugin.logEvent ("FreeGiftClaimed");
		audioManagerObj.GetComponent<AudioManager> ().playReclaimGiftSound ();
		ZipsackMenu.getInstance().zipsack_MapToFreeGift ();

		backLay.gameObject.SetActive (true);
		freeGiftIcon.GetComponent<Button> ().interactable = false;

		LeanTween.alpha (backLay, 0.6f, 0.5f).setEase (LeanTweenType.easeInOutQuad);

		_initVector=freeGiftScaler.transform.gameObject.GetComponent<RectTransform> ().anchoredPosition3D;        
		LeanTween.value (freeGiftScaler.transform.gameObject, freeGiftScaler.transform.GetComponent<RectTransform> ().anchoredPosition3D, new Vector3 (-380, -270, 0), 0.5f).setOnUpdate ((Vector3 newVal)=>{
			freeGiftScaler.transform.gameObject.GetComponent<RectTransform> ().anchoredPosition3D= newVal;
		});
		LeanTween.scale (freeGiftScaler.gameObject, new Vector3 (3.5f, 3.5f, 3.5f), 0.5f).setEase (LeanTweenType.easeOutBack);

		LeanTween.scale (timerText.transform.parent.gameObject, new Vector3 (0.0f, 0f, 0f), 0.2f).setEase (LeanTweenType.easeInOutQuad);

		LeanTween.delayedCall (1f, ()=>{
			LeanTween.alpha (freeGiftIcon, 0.0f, 0.2f).setEase (LeanTweenType.easeInOutQuad);
			LeanTween.scale (freeGiftIcon.gameObject, new Vector3 (2.0f, 2.0f, 2.0f), 0.2f).setEase (LeanTweenType.easeInBack).setOnComplete (()=>{
				EffectManager.PlayRocketBoom ();
				AudioManager.PlayBombExplosion ();
				giveGift ();
				PlayerPrefs.SetString ("LastFreeGiftTime", DateTime.UtcNow.ToString ());
			});
		});

		// The counter stops at freeGiftTimer.Length, one past the last index; initTimer's clamp
		// maps that to the last wait.
		if (PlayerPrefs.GetInt ("FreeGiftCounter") < freeGiftTimer.Length) {
			PlayerPrefs.SetInt ("FreeGiftCounter", PlayerPrefs.GetInt ("FreeGiftCounter") + 1);
		}

		initTimer ();
	}

	/// <summary>
	/// A claim while the gift is not due only shows a retry popup. The first gift never needs an
	/// ad.
	/// </summary>
	public void claimGift(){
		if (giftActive == false) {
			cantGiveGift.popUp (I2.Loc.ScriptLocalization.TryAgain);
			return;
		}
			

		if (PlayerPrefs.GetInt ("FirstGiftGiven") == 0) {	
			giftSuccess ();
			PlayerPrefs.SetInt ("FirstGiftGiven",1);
		} else {
			// When a rewarded ad is available, this path only shows it and sets adAvailableGift;
			// giftSuccess is not called here. With no ad available, the gift is given directly.
			if(StartScript.UnityCheckForAd(true,StartScript.adPlacementIDs.rewardedVideo)){
				StartScript.UnityDisplayAd(true,StartScript.adPlacementIDs.rewardedVideo);
				Plugin.logEvent("FreeGiftAdInit");

				adAvailableGift=true;
			}
			else{
				giftSuccess();
			}
		}
	}

	/// <summary>
	/// Rolls a value in [0, max]. At 0.5 or below the reward is gold: under 0.2 gives +2, under 0.4
	/// gives +4, otherwise +6. Above 0.5, the reward is 1 life under 0.7, 2 lives under 0.9, and 4
	/// lives otherwise. Over the full range that is 50% gold, 20% one life, 20% two lives and 10%
	/// four lives.
	/// </summary>
	void giveGift(){
		int giftNo = 0;

		float min = 0f;
		float max = 1f;

		// With lives full or unlimited lives on, max drops to 0.5, so only gold can be rolled.
		if (LifeSystem.getInstance ().getCurrentLifeCount () >= LifeSystem.getInstance ().getMaxLifeCount () || GetLivesModal.isUnlimitedLifeOn == true) {
			max = 0.5f;
		}

		float giftProb = UnityEngine.Random.Range (min, max);
		if (giftProb <= 0.5f) {
			if (giftProb < 0.2f) {
				giftNo = 5;
			} else if (giftProb < 0.4f) {
				giftNo = 6;
			} else {
				giftNo = 7;
			}
		} else if (giftProb < 0.7f) {
			giftNo = 1;
		} else if (giftProb < 0.9f) {
			giftNo = 2;
		} else {
			giftNo = 3;
		}

		int rewardLife = 0;
		switch (giftNo) {
		case 1:
			rewardLife = 1;
			int _life = LifeSystem.getInstance ().getCurrentLifeCount () + rewardLife;
			if (_life <= LifeSystem.getInstance ().getMaxLifeCount ()) {
				rewardLife = rewardLife;
			}
			heartNoText.GetComponent<Text> ().text = "+" + rewardLife.ToString ();
			// Lives and coins are added 2.5 s later, reading the current count at that moment,
			// which is when the icon reaches its display.
			LeanTween.delayedCall (2.5f, () => {
				LifeSystem.getInstance ().setLifeCount (LifeSystem.getInstance ().getCurrentLifeCount () + rewardLife);
			});
			break;
		case 2:
			rewardLife = 2;
			_life = LifeSystem.getInstance ().getCurrentLifeCount () + rewardLife;
			if (_life <= LifeSystem.getInstance ().getMaxLifeCount ()) {
				rewardLife = rewardLife;
			} else {
				// Caps the reward at the room left. With 3 of 5 lives, a roll of +4 becomes +2,
				// and the label shows the capped number.
				rewardLife = LifeSystem.getInstance ().getMaxLifeCount () - LifeSystem.getInstance ().getCurrentLifeCount ();
			}
			heartNoText.GetComponent<Text> ().text = "+" + rewardLife.ToString ();
			LeanTween.delayedCall (2.5f, () => {
				LifeSystem.getInstance ().setLifeCount (LifeSystem.getInstance ().getCurrentLifeCount () + rewardLife);
			});
			break;
		case 3:
			rewardLife = 4;
			_life = LifeSystem.getInstance ().getCurrentLifeCount () + rewardLife;
			if (_life <= LifeSystem.getInstance ().getMaxLifeCount ()) {
				rewardLife = rewardLife;
			} else {
				rewardLife = LifeSystem.getInstance ().getMaxLifeCount () - LifeSystem.getInstance ().getCurrentLifeCount ();
			}
			heartNoText.GetComponent<Text> ().text = "+" + rewardLife.ToString ();
			LeanTween.delayedCall (2.5f, () => {
				LifeSystem.getInstance ().setLifeCount (LifeSystem.getInstance ().getCurrentLifeCount () + rewardLife);
			});
			break;
		case 4:
			heartNoText.gameObject.SetActive (false);
			infiniteHeartText.gameObject.SetActive (true);
			break;
		case 5:
			goldNoText.GetComponent<Text> ().text = "+2";
			LeanTween.delayedCall (2.5f, () => {
				StartScript.SetGoldCoins (StartScript.GetGoldCoins () + 2);
			});
			break;
		case 6:
			goldNoText.GetComponent<Text> ().text = "+4";
			LeanTween.delayedCall (2.5f, () => {
				StartScript.SetGoldCoins (StartScript.GetGoldCoins () + 4);
			});
			break;
		case 7:
			goldNoText.GetComponent<Text> ().text = "+6";
			LeanTween.delayedCall (2.5f, () => {
				StartScript.SetGoldCoins (StartScript.GetGoldCoins () + 6);
			});
			break;
		default:
			goldNoText.GetComponent<Text> ().text = "+1";
			LeanTween.delayedCall (2.5f, () => {
				StartScript.SetGoldCoins (StartScript.GetGoldCoins () + 1);
			});
			break;
		}

		// Case numbers up to 4 are hearts and the rest are gold. The icon pops to full size, then
		// after 2 s flies to its counter and shrinks over 1 s; after that it is hidden and both
		// icons go back to their saved positions. A wobble of 355, 5, 355, 5 and 0 degrees starts
		// at 0.5 s.
		if (giftNo <= 4) {
			heartObj.gameObject.SetActive(true);
			LeanTween.scale (heartObj.gameObject, new Vector3 (1f, 1f, 1f), 0.5f).setEase (LeanTweenType.easeOutBack);
			LeanTween.move (heartObj.gameObject, heartDisplay.transform.position, 0.5f).setDelay (2f).setEase (LeanTweenType.easeInOutBack);
			LeanTween.scale (heartObj.gameObject, Vector3.zero, 1f).setDelay (2f).setEase (LeanTweenType.easeInOutBack).setOnComplete (()=>{
				heartObj.gameObject.SetActive(false);
				resetGiftsPos ();
			});
			LeanTween.rotateLocal (heartObj.gameObject, new Vector3 (0, 0, 355), 0.25f).setDelay(0.5f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
				LeanTween.rotateLocal (heartObj.gameObject, new Vector3 (0, 0, 5), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
					LeanTween.rotateLocal (heartObj.gameObject, new Vector3 (0, 0, 355), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
						LeanTween.rotateLocal (heartObj.gameObject, new Vector3 (0, 0, 5), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
							LeanTween.rotateLocal (heartObj.gameObject, new Vector3 (0, 0, 0), 0.25f).setEase (LeanTweenType.easeInOutQuad);
						});
					});
				});
			});
		} else {
			goldObj.gameObject.SetActive(true);
			LeanTween.scale (goldObj.gameObject, new Vector3 (1f, 1f, 1f), 0.5f).setEase (LeanTweenType.easeOutBack);
			LeanTween.move (goldObj.gameObject, goldDisplay.transform.position, 0.5f).setDelay (2f).setEase (LeanTweenType.easeInOutBack);
			LeanTween.scale (goldObj.gameObject, Vector3.zero, 1f).setDelay (2f).setEase (LeanTweenType.easeInOutBack).setOnComplete (()=>{
				goldObj.gameObject.SetActive(false);
				resetGiftsPos ();
			});
			// Refreshes and pulses the gold label once the delayed coin add at 2.5 s has run.
			LeanTween.delayedCall (2.5f, () => {
				MenuManager.getInstance ().currentGoldText.text = StartScript.GetGoldCoins ().ToString ();
				MenuManager.scaleElementUp (MenuManager.getInstance ().currentGoldText.transform.parent.gameObject, new Vector3 (1f, 1f, 1f), 1.1f, 0.5f, 0f);
			});
			LeanTween.rotateLocal (goldObj.gameObject, new Vector3 (0, 0, 355), 0.25f).setDelay(0.5f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
				LeanTween.rotateLocal (goldObj.gameObject, new Vector3 (0, 0, 5), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
					LeanTween.rotateLocal (goldObj.gameObject, new Vector3 (0, 0, 355), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
						LeanTween.rotateLocal (goldObj.gameObject, new Vector3 (0, 0, 5), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
							LeanTween.rotateLocal (goldObj.gameObject, new Vector3 (0, 0, 0), 0.25f).setEase (LeanTweenType.easeInOutQuad);
						});
					});
				});
			});
		}
		// The overlay fades from 2 s, and at 3 s, after every tween above has ended, the button is
		// reset and the map transition runs.
		LeanTween.alpha (backLay, 0f, 0.5f).setDelay (2f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.delayedCall (3f, () => {
			resetGift ();
			ZipsackMenu.getInstance().zipsack_FreeGiftToMap ();
		});
	}

	/// <summary>
	/// Adds _no coins with the same gold animation as giveGift. It does not roll a reward, touch
	/// the claim counter or save a timestamp, and it hides backLay when the fade completes.
	/// </summary>
	public void giveGold(int _no){
		EffectManager.PlayRocketBoom ();
		AudioManager.PlayBombExplosion ();

		backLay.gameObject.SetActive(true);
		LeanTween.alpha(backLay,0.6f,0.5f).setEase (LeanTweenType.easeInOutQuad);
		goldNoText.GetComponent<Text> ().text = "+" + _no.ToString ();
		LeanTween.delayedCall (2.5f, () => {
			StartScript.SetGoldCoins (StartScript.GetGoldCoins () + _no);
		});

		goldObj.gameObject.SetActive(true);
			LeanTween.scale (goldObj.gameObject, new Vector3 (1f, 1f, 1f), 0.5f).setEase (LeanTweenType.easeOutBack);
		LeanTween.move (goldObj.gameObject, goldDisplay.transform.position, 0.5f).setDelay (2f).setEase (LeanTweenType.easeInOutBack);
		LeanTween.scale (goldObj.gameObject, Vector3.zero, 1f).setDelay (2f).setEase (LeanTweenType.easeInOutBack).setOnComplete (()=>{
			goldObj.gameObject.SetActive(false);
			resetGiftsPos ();
		});
			LeanTween.delayedCall (2.5f, () => {
				MenuManager.getInstance ().currentGoldText.text = StartScript.GetGoldCoins ().ToString ();
				MenuManager.scaleElementUp (MenuManager.getInstance ().currentGoldText.transform.parent.gameObject, new Vector3 (1f, 1f, 1f), 1.1f, 0.5f, 0f);
			});
			LeanTween.rotateLocal (goldObj.gameObject, new Vector3 (0, 0, 355), 0.25f).setDelay(0.5f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
				LeanTween.rotateLocal (goldObj.gameObject, new Vector3 (0, 0, 5), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
					LeanTween.rotateLocal (goldObj.gameObject, new Vector3 (0, 0, 355), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
						LeanTween.rotateLocal (goldObj.gameObject, new Vector3 (0, 0, 5), 0.25f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
							LeanTween.rotateLocal (goldObj.gameObject, new Vector3 (0, 0, 0), 0.25f).setEase (LeanTweenType.easeInOutQuad);
						});
					});
				});
			});
		LeanTween.alpha (backLay, 0f, 0.5f).setDelay (2f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
			backLay.gameObject.SetActive(false);
		});
	}
	
}
