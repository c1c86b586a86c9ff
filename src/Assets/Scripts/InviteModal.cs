/*
 * Closes the modal. It plays a click, then either returns to the menu map or shows the next
 * level's objective, depending on the loaded scene. It then slides the modal to its inactive
 * position and fades the backdrop, deactivating this object and the backdrop when their tweens
 * end. The private variant does only the click, slide and fade, and only in the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteModal : MonoBehaviour
{
	public GameObject inviteModal; 
	public Vector3 inActivePosition;
	public Vector3 activePosition;
	public RectTransform backLay;
	public LevelEndVictory LevelEndVictoryObj;


	
	public void InviteButton()
	{

	}


	
	public void InviteButtonInGame()
	{

	}
	
	public void CloseLevelObjective()
	{
		AudioManager.PlayUIClick1 ();
		if (Application.loadedLevelName == "MenuScene") {
			ZipsackMenu.getInstance().modalToMap();
		}

		if (Application.loadedLevelName == "GameScene" ) {
			this.LevelEndVictoryObj.DisplayLevelObjective(StartScript.nextLevelToLoad);

		}

		LeanTween.moveLocal(inviteModal, inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete (() => {
			this.gameObject.SetActive(false);
			
		});

		// Cancelling first stops any tween still running on the backdrop, so it can't overlap this
		// fade-out.
		LeanTween.cancel(backLay.gameObject);
		LeanTween.alpha(backLay, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete (() => {
			backLay.gameObject.SetActive(false);
			
		});



	}

	private void closeAndLoadLoginInGame(){
		if (Application.loadedLevelName == "GameScene") {
			AudioManager.PlayUIClick1();
			LeanTween.moveLocal(inviteModal, inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete (() => {
				this.gameObject.SetActive(false);
			
			});
			
			LeanTween.cancel(backLay.gameObject);
			LeanTween.alpha(backLay, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete (() => {
				backLay.gameObject.SetActive(false);
			
			});		
		}
	}
}
