using UnityEngine;
using UnityEngine.UI;
using System;

// Shows what a reward gave: the icon of its type and its amount.
// Types: 0 bomb, 1 stripe, 2 colour swap, 3 magic ball, 4 pick, 5 shuffler, 6 gold, 7 lives.
public class feedbackScript : MonoBehaviour {

	public GameObject[] typeIcons;
	public Text amountText;

	public void setUpObj(int type, string text, Action callBack){
		for (int i = 0; i < typeIcons.Length; i++) {
			// A type outside the array shows no icon.
			typeIcons [i].SetActive (i == type);
		}
		amountText.text = text;

		gameObject.SetActive (true);
		LeanTween.cancel (gameObject);
		transform.localScale = Vector3.zero;
		LeanTween.scale (gameObject, Vector3.one, 0.5f).setEase (LeanTweenType.easeOutBack);
		// The shrink starts 2 s in, and the callback runs when it ends; a second call before then
		// cancels these tweens.
		LeanTween.scale (gameObject, Vector3.zero, 0.5f).setDelay (2f).setEase (LeanTweenType.easeInBack).setOnComplete (() => {
			gameObject.SetActive (false);
			if (callBack != null) {
				callBack ();
			}
		});
	}
}
