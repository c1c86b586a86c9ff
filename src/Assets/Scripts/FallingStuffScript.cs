/*
 * Shows one of four pickup visuals. enableObj hides every assigned child, activates this object,
 * then shows heart for type 1, gold 2, buttons 3, stars 4; any other type leaves all hidden.
 */
using UnityEngine;

public class FallingStuffScript : MonoBehaviour {
	public GameObject heartObj;
	public GameObject goldObj;
	public GameObject buttonsObj;
	public GameObject starsObj;

	public void enableObj(int type) {
		if(heartObj !=null) {
			heartObj.gameObject.SetActive(false);
		}
		
		if(goldObj !=null) {
			goldObj.gameObject.SetActive(false);
		}
		
		if(buttonsObj !=null) {
			buttonsObj.gameObject.SetActive(false);
		}
		
		if(starsObj !=null) {
			starsObj.gameObject.SetActive(false);
		}

		gameObject.SetActive(true);

		if(type == 1) {
			heartObj.gameObject.SetActive(true);
		} else if(type == 2) {
			goldObj.gameObject.SetActive(true);
		} else if(type == 3) {
			buttonsObj.gameObject.SetActive(true);
		} else if(type == 4) {
			starsObj.gameObject.SetActive(true);
		}
	}
}
