/*
 * Refreshes the life timer, life count and next-life message every frame from LifeSystem and
 * GetLivesModal. Other code sets the static updateLifeType flag to request one switch between the
 * infinite-life icon and the numeric count; Update performs that switch and then clears the flag.
 */
using UnityEngine;
using I2.Loc;
using System;
using UnityEngine.UI;



public class LifeSystemDisplay : MonoBehaviour {

public RectTransform lifeSystemObject;

public UnityEngine.UI.Text lifeTimerText;

public UnityEngine.UI.Text lifeCountText;

public UnityEngine.UI.Text getLives_NextLifeText;

public GameObject infiniteLife;

public static bool updateLifeType=false;

void Start () {
		checkUpdateLifeType ();
	}


	/// <summary>
	/// Refreshes the unlimited-life flag first, then shows exactly one of the infinite icon or the
	/// count text.
	/// </summary>
	public void checkUpdateLifeType(){
		GetLivesModal.checkisUnlimitedLifeOn ();
		if (!GetLivesModal.isUnlimitedLifeOn) {
			infiniteLife.gameObject.SetActive (false);
			lifeCountText.gameObject.SetActive (true);

		
		} else {
			infiniteLife.GetComponent<colorLerpScript>().changeColor();
			infiniteLife.gameObject.SetActive (true);
			lifeCountText.gameObject.SetActive (false);

		
		}
	}

	void Update () {

		if(updateLifeType){
			checkUpdateLifeType ();
			updateLifeType=false;

		}

		GetLivesModal.checkisUnlimitedLifeOn ();



		lifeTimerText.text = LifeSystem.getInstance ().getTimeLeft ();

		lifeCountText.text = LifeSystem.getInstance ().getCurrentLifeCount ().ToString ();
		if (!GetLivesModal.isUnlimitedLifeOn) {
			if (LifeSystem.getIsLifeFullStatus ()) {
				getLives_NextLifeText.text = ScriptLocalization.LivesFullContinue;
			} else {

				// The @ in the localized message is replaced with the time left, so "Next life in
				// @" with "04:59" becomes "Next life in 04:59".
				string nextLifeString = ScriptLocalization.NextLifeWill;
				nextLifeString=nextLifeString.Replace("@", LifeSystem.getInstance().getTimeLeft());
				getLives_NextLifeText.text = nextLifeString;
			}

		} else {
			getLives_NextLifeText.text = ScriptLocalization.LivesFullContinue;

		}
	}

		
}
