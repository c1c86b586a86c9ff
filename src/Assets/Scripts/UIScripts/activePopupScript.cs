using UnityEngine;
using UnityEngine.UI;

// A short status message (lives full, no ads, try again...): it pops up, stays a moment and goes.
public class activePopupScript : MonoBehaviour {

	public void popUp(string msg){
		gameObject.SetActive (true);
		GetComponentInChildren<Text> ().text = msg;
		// Cancelling restarts the timing for a new message: it grows in 0.3 s, holds 1.5 s and
		// shrinks in 0.3 s.
		LeanTween.cancel (gameObject);
		transform.localScale = Vector3.zero;
		LeanTween.scale (gameObject, Vector3.one, 0.3f).setEase (LeanTweenType.easeOutBack);
		LeanTween.scale (gameObject, Vector3.zero, 0.3f).setDelay (1.5f).setEase (LeanTweenType.easeInBack).setOnComplete (() => {
			gameObject.SetActive (false);
		});
	}
}
