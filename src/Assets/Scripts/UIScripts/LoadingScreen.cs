/*
 * Runs a loading overlay that persists across scene loads and keeps a character jumping. It cycles
 * dots after a cloud-sync message, clamps a progress slider, and plays the cloud in and out
 * animations on show and hide. Any later copy destroys itself in Start. While the sync message
 * shows, Update counts time and after 10 seconds hands control to DataSaver if data has not been
 * restored.
 */
using UnityEngine;
using I2.Loc;
using System;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {


	private Animator loadingAnimator;

	private static LoadingScreen instance=null;

	public UnityEngine.UI.Text mainLoadingText;

	public UnityEngine.UI.Text cloudSyncText;


	public UnityEngine.UI.Slider loadSlider;

	int dotCounter=0;

	public Vector3 jumpPos;
	public Vector3 landPos;

	public static bool showingCloudLoading=false;
	public GameObject loadingCharacter;
		
	public GameObject upDownAnimObj;

	float cloudLoadingTimer=0.0f;
	const float cloudLoadingMaxTimer=10.0f;



	/// <summary>
	/// Assets are unloaded and garbage is collected before the singleton check, so this happens for
	/// every copy, including copies that are about to be destroyed.
	/// </summary>
	public void Start(){
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
		if (instance) {
			Destroy (this.gameObject);
			return;
		}

		instance=this;
		loadingAnimator = gameObject.GetComponent<Animator>();
		DontDestroyOnLoad (instance);
		jumpCharacter ();

	}
	public static LoadingScreen getInstance(){
		return instance;
	}


	/// <summary>
	/// Appends one dot every 0.4 seconds. After the fourth dot, resetDots strips them and the cycle
	/// restarts, so the text shows 1 to 4 trailing dots.
	/// </summary>
	void addDots(){
		cloudSyncText.text+=".";
		dotCounter++;
		LeanTween.delayedCall (0.4f, () => {
			if(dotCounter>=4){
				resetDots ();
			}else{
				addDots ();
			}
		});
	}

	void resetDots(){
		while (cloudSyncText.text[cloudSyncText.text.Length-1] == '.') {
			cloudSyncText.text = cloudSyncText.text.Substring (0, cloudSyncText.text.Length -1);
		}
		dotCounter=0;
		addDots ();
	}

	public void showCloudSyncText(){
		if (mainLoadingText != null) {
			mainLoadingText.gameObject.SetActive (false);
		}
		showingCloudLoading = true;
		cloudSyncText.gameObject.SetActive (true);
		cloudSyncText.text = ScriptLocalization.StitchingUpYourData;
		resetDots ();
	}

	public void hideCloudSyncText(){
		showingCloudLoading = false;
		cloudSyncText.text = " ";
		cloudSyncText.gameObject.SetActive (false);
	}

	public void jumpCharacter(){
		LeanTween.moveLocal(loadingCharacter.gameObject, jumpPos, 0.7f).setEase(LeanTweenType.easeOutCirc).setOnComplete(()=>{
			LeanTween.moveLocal(loadingCharacter.gameObject, landPos, 0.5f).setEase(LeanTweenType.easeInCirc).setOnComplete(()=>{
				jumpCharacter();
			});
		});
	}

	/// <summary>
	/// The callbacks capture currentPosition. From y=100 the object moves to 95, then the inner
	/// callback adds 5 back and returns it to 100, with each leg taking 0.8 seconds.
	/// </summary>
	public void animateZipsack(){
		Vector3 currentPosition = upDownAnimObj.transform.localPosition;
		currentPosition.y -= 5;
		LeanTween.moveLocal (upDownAnimObj, currentPosition, 0.8f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (() => {
			currentPosition.y += 5;
			LeanTween.moveLocal (upDownAnimObj, currentPosition, 0.8f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (() => {
				animateZipsack ();
			});
		});
	}

	public void increaseSliderValue(float value){
		loadSlider.value+=value;
		if (loadSlider.value > loadSlider.maxValue) {
			loadSlider.value=loadSlider.maxValue;
		}
	}
	void Update(){
		if(showingCloudLoading){
			// Once the timer reaches 10 seconds it stops advancing, and each later frame calls
			// checkAfterFileDownloaded(false, empty) while DataSaver.dataRestored stays false.
			if (cloudLoadingTimer >= cloudLoadingMaxTimer) {
				if (!DataSaver.dataRestored) {
					DataSaver.getInstance().checkAfterFileDownloaded(false, string.Empty);	
				}
			} else {
				cloudLoadingTimer += Time.deltaTime;
			}
		}
	}

	public void updateSliderValue(float value){
		loadSlider.value=value;
		if (loadSlider.value > loadSlider.maxValue) {
			loadSlider.value=loadSlider.maxValue;
		}
		if (loadSlider.value < loadSlider.minValue) {
			loadSlider.value=loadSlider.minValue;
		}
	}

	public void enableLoading(){
		// Returning when already active avoids restarting the cloud-in animation and re-setting
		// the game state.
		if (gameObject.activeSelf) {
			return;
		}
		
		this.gameObject.SetActive (true);
		StartScript.getInstance().setGameState(StartScript.gameStates.loadingState);
		loadingAnimator.Play ("Cloud_IN_Anim");
	}

	public void disableLoading(Action callBack = null){
		loadingAnimator.Play ("Cloud_out_Anim");

		// The 0.8 second delay lets Cloud_out_Anim play before deactivation, and the callback runs
		// only after that.
		LeanTween.delayedCall (0.8f, () => {
			this.gameObject.SetActive (false);
			if(callBack != null) {
				callBack();
			}			
		});

	}
	public void decreaseSliderValue(float value){
		loadSlider.value-=value;
		if (loadSlider.value < loadSlider.minValue) {
			loadSlider.value=loadSlider.minValue;
		}
	}

}
