/*
 * Pops the pause menu's leave dialog in from zero scale over a half-alpha backdrop and offers two
 * ways out. Leaving cancels all tweens, takes a life if any remain and calls
 * destroyGridAtGameOver. After the window's 0.2-second slide it rereads the same level, and 1.5
 * seconds later it runs the map animation for that level. Staying slides the dialog off and sets
 * the state back to gamePlay.
 */
using UnityEngine;
using UnityEngine.UI;

// The "leave the level?" window of the in-game pause menu.
public class ModalBack : MonoBehaviour {

	public RectTransform modalBackWindow;
	public RectTransform backLay;
	public Text levelText;

	public void updateModalBackWindow(){
		// Every "@" in the localized Level_ text becomes the level number, so at level 12 each "@"
		// reads 12.
		levelText.text = I2.Loc.ScriptLocalization.Level_.Replace ("@", LevelData.levelNo.ToString ());
	}

	public void showModalBackWindow(){
		modalBackWindow.gameObject.SetActive (true);
		// Cancelling first stops a pending close, such as stayButton's slide, whose completion
		// would deactivate the window just shown. The move back to zero undoes that slide's -400
		// offset.
		LeanTween.cancel (modalBackWindow.gameObject);
		MenuManager.scaleElement (modalBackWindow.gameObject, Vector3.zero, Vector3.one, 1f, 0f);
		LeanTween.moveLocal (modalBackWindow.gameObject, Vector3.zero, 0.5f).setEase (LeanTweenType.easeOutBack);
		backLay.gameObject.SetActive (true);
		// This cancel keeps stayButton's fade from finishing and turning the backdrop off again.
		LeanTween.cancel (backLay.gameObject);
		LeanTween.alpha (backLay, 0.5f, 0.5f).setEase (LeanTweenType.easeInOutQuad);
	}

	// Leave: back to the map as Settings.homeButton leaves before a shot; the level is given up, so a life is
	// taken as LevelEndDefeat.CloseButton takes it.
	public void leaveButton(){
		// All tweens are cancelled before the exit slide starts, so that slide and its cleanup
		// callback are not cancelled with them.
		LeanTween.cancelAll(true);
		ZipsackInGame.getInstance().goBackToActive();
		GameManager.buttonClicked= true;
		AudioManager.PlayUIClick1 ();
		// The check keeps the life count from going below zero.
		if (LifeSystem.getInstance().getCurrentLifeCount() > 0) {
			LifeSystem.getInstance().consumeLife(1);
		}
		GameManager.getInstance().destroyGridAtGameOver();
		modalBackWindow.gameObject.transform.localScale= Vector3.zero;
		LeanTween.moveLocal(modalBackWindow.gameObject, new Vector3(0,-400,0), 0.2f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(()=>{
			// The level number is held in a local across the reset so that the same level is read
			// back.
			int tempLevelNo = LevelData.levelNo;
			LevelData.resetLevelData ();
			LevelData.readLevel (tempLevelNo);
			modalBackWindow.gameObject.SetActive(false);
			backLay.gameObject.SetActive(false);
			LeanTween.alpha(backLay, 0, 0.1f);
			EffectManager.UnloadGameEffects();
			AudioManager.StopInGameBGMusic ();
			LeanTween.delayedCall(1.5f, ()=>{
				newlevelmapScript.getInstace().inGameMapAnim(LevelData.levelNo, LevelData.levelNo, false, false, 0);
				InputManager.getInstance ().disbleBlur();
			});
			ZipsackInGame.getInstance().hideMe();
			Plugin.logEvent("PAUSE_EXIT_LEVEL_"+LevelData.levelNo);
		});
	}

	// Stay: the window closes and play goes on.
	public void stayButton(){
		GameManager.buttonClicked = true;
		AudioManager.PlayUIClick1 ();
		LeanTween.alpha (backLay, 0f, 0.5f).setOnComplete (()=>{
			backLay.gameObject.SetActive (false);
		});
		LeanTween.moveLocal (modalBackWindow.gameObject, new Vector3(0f, -400f, 0), 0.5f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (()=>{
			modalBackWindow.gameObject.SetActive (false);
		});
		StartScript.getInstance().setInGameState(StartScript.inGameStates.gamePlay);
	}
}
