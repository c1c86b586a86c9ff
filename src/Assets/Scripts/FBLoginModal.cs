/*
 * Closes a modal dialog and shows the next level's objective. CloseLevelObjective slides the
 * dialog out and fades the backdrop, deactivating each when its 0.5 s tween ends. FBLoginInGame
 * routes through it so the objective appears whatever the game state.
 */
using UnityEngine;

public class FBLoginModal : MonoBehaviour {
	public GameObject dialogBox;
	public Vector3 inActivePosition;
	public Vector3 activePosition;
	public RectTransform backLay;
	public LevelEndVictory LevelEndVictoryObj;
	
	public void CloseLevelObjective() {
		if(StartScript.getInstance().curGameState == StartScript.gameStates.menuState) {
			ZipsackMenu.getInstance().modalToMap();
		}
		AudioManager.PlayUIClick1();
		LeanTween.moveLocal(dialogBox, inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(()=>{
			this.gameObject.SetActive(false);
		});
		// Only the backdrop's earlier tweens are cancelled before its fade.
		LeanTween.cancel(backLay.gameObject);
		LeanTween.alpha(backLay, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(()=>{
			backLay.gameObject.SetActive(false);
		});
		
		if(StartScript.getInstance().curGameState == StartScript.gameStates.inGameState) {
			LevelEndVictoryObj.DisplayLevelObjective(StartScript.nextLevelToLoad);
		}
	}
	
	public void FBLoginInGame() {
		// The state is read before closing, so the check below uses the state at the time of the
		// call.
		bool inGame = StartScript.getInstance().curGameState == StartScript.gameStates.inGameState;
		CloseLevelObjective();
		// in game, closing has shown the objective already
		if(!inGame) {
			LevelEndVictoryObj.DisplayLevelObjective(StartScript.nextLevelToLoad);
		}
	}
}
