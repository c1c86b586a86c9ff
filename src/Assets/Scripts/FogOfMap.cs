/*
 * Hides map fog overlays according to the player's level, read from the MenuManager on
 * menuManagerObj. Each band of 20 levels from 20 upward clears one more of the five fog images.
 * init must run first because it caches the level that both other methods use. The static
 * shouldAnimateFog flag picks a one-time animated reveal instead of the instant state, and init
 * clears it so that later inits only set visibility.
 */
using UnityEngine;

public class FogOfMap : MonoBehaviour {
	public GameObject menuManagerObj;
	public GameObject FogImg1;
	public GameObject FogImg2;
	public GameObject FogImg3;
	public GameObject FogImg4;
	public GameObject FogImg5;
	int playerCurrentLevel;
	public static bool shouldAnimateFog=false;
	private MenuManager menuManagerRef;
	public static FogOfMap instance;

	public static FogOfMap getInstance(){
		return instance;
	}

	void Start () {
	
	}

	public void init(){
		menuManagerRef = menuManagerObj.GetComponent<MenuManager> ();
		playerCurrentLevel = menuManagerRef.GetPlayerLevel ();
		if (shouldAnimateFog) {
			animateFogImages ();
			shouldAnimateFog = false;
		} else {
			CheckFogImages ();
		}
	}

	/// <summary>
	/// Sets the final visibility for the cached level with no animation. For example, level 45
	/// falls in 40–59, so images 1 and 2 are hidden and 3–5 stay shown. Level 100 and up hides all
	/// five. Below 20 no branch matches and every image keeps its current state.
	/// </summary>
	private void CheckFogImages(){
		if(playerCurrentLevel>=20 && playerCurrentLevel<40){
			FogImg1.SetActive(false);
			FogImg2.SetActive(true);
			FogImg3.SetActive(true);
			FogImg4.SetActive(true);
			FogImg5.SetActive(true);
		}
		else if(playerCurrentLevel>=40 && playerCurrentLevel<60){
			FogImg1.SetActive(false);
			FogImg2.SetActive(false);
			FogImg3.SetActive(true);
			FogImg4.SetActive(true);
			FogImg5.SetActive(true);
		}
		else if(playerCurrentLevel>=60 && playerCurrentLevel<80){
			FogImg1.SetActive(false);
			FogImg2.SetActive(false);
			FogImg3.SetActive(false);
			FogImg4.SetActive(true);
			FogImg5.SetActive(true);
		}
		else if(playerCurrentLevel>=80 && playerCurrentLevel<100){
			FogImg1.SetActive(false);
			FogImg2.SetActive(false);
			FogImg3.SetActive(false);
			FogImg4.SetActive(false);
			FogImg5.SetActive(true);
		}
		else if(playerCurrentLevel>=100){
			FogImg1.SetActive(false);
			FogImg2.SetActive(false);
			FogImg3.SetActive(false);
			FogImg4.SetActive(false);
			FogImg5.SetActive(false);
		}

	}
	/// <summary>
	/// Instantly hides the images cleared by earlier bands and picks the current band's image to
	/// reveal. For level 45, image 1 turns off at once and image 2 is animated.
	/// </summary>
	public void animateFogImages(){
		GameObject FogObj=null;
		GameObject clouds1Obj=null;
		GameObject clouds2Obj=null;
		if (playerCurrentLevel >=20 && playerCurrentLevel <40) {
			FogObj=FogImg1;
		}
		else if (playerCurrentLevel >=40 && playerCurrentLevel <60) {
			FogImg1.SetActive(false);
			FogObj=FogImg2;
		}
		else if (playerCurrentLevel >=60 && playerCurrentLevel <80) {
			FogImg1.SetActive(false);
			FogImg2.SetActive(false);
			FogObj=FogImg3;
		}
		else if (playerCurrentLevel >=80 && playerCurrentLevel <100) {
			FogImg1.SetActive(false);
			FogImg2.SetActive(false);
			FogImg3.SetActive(false);
			FogObj=FogImg4;
		}
		else if (playerCurrentLevel >=100) {
			FogImg1.SetActive(false);
			FogImg2.SetActive(false);
			FogImg3.SetActive(false);
			FogImg4.SetActive(false);
			FogObj = FogImg5;
		}
		// Children 0 and 1 of the chosen fog are slid to their UITransformHandler activePosition
		// over one second. The fog object is disabled only when the second tween completes.
		clouds1Obj=FogObj.transform.GetChild(0).gameObject;
		clouds2Obj=FogObj.transform.GetChild(1).gameObject;
		LeanTween.moveLocal(clouds1Obj.gameObject,clouds1Obj.GetComponent<UITransformHandler>().activePosition,1.0f);
		LeanTween.moveLocal(clouds2Obj.gameObject,clouds2Obj.GetComponent<UITransformHandler>().activePosition,1.0f).setOnComplete(()=>{
			FogObj.gameObject.SetActive(false);
		});
	}
}
