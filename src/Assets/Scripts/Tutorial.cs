/*
 * Steps through a series of overlay panels, one per move. showNextMove fades the next overlay in
 * and pops its direct children in one after another; hideCurrentMove fades the current overlay out
 * and shrinks its children. Both record the objects they animate in a fixed array of 50 slots, so
 * that unpauseLeanTweens can later resume the tweens on those objects and empty the slots. init
 * must run first so that every overlay starts at alpha 0.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	public RectTransform[] tutorialOverlays;
	/// <summary>
	/// moveNo starts at -1, so the first showNextMove shows overlay 0.
	/// </summary>
	public int moveNo = -1;
	/// <summary>
	/// A value of -1 means the number of overlays is the only limit.
	/// </summary>
	public int maxMoves = -1;
	GameObject[] unpausableObjects = new GameObject[50];

	public void init() {
        foreach (RectTransform rt in tutorialOverlays) {
			rt.GetComponent<CanvasGroup>().alpha = 0;
		}
	}

	public void showNextMove() {
		if (maxMoves == -1) {
			if (moveNo + 1 >= tutorialOverlays.Length) {
				return;
			}
		} else {
			// With a cap set, a move is still shown while moveNo is below maxMoves: maxMoves = 2
			// lets moveNo reach 0, 1 and 2, which is three overlays.
			if (moveNo >= maxMoves) {
				return;
			}
		}

		moveNo++;
		tutorialOverlays[moveNo].gameObject.SetActive (true);

		// The lambda captures this local copy, so a later change to moveNo cannot move the fade
		// onto another overlay.
		int currentMoveNo = moveNo;
		LeanTween.value(tutorialOverlays[currentMoveNo].gameObject, 0f, 1f, 1).setEase(LeanTweenType.easeInOutQuad).setOnUpdate((float newVal)=>{ 
			tutorialOverlays[currentMoveNo].GetComponent<CanvasGroup>().alpha = newVal;
		});

		// GetComponentsInChildren also returns the overlay's own RectTransform. Only direct
		// children get the staggered scale-in, at delays of 0.5 s, 0.7 s, 0.9 s and so on, but
		// every object found is recorded.
		RectTransform[] subRTs = tutorialOverlays [moveNo].GetComponentsInChildren<RectTransform> ();
		float delay = 0.5f;
		foreach (RectTransform rt in subRTs) {
			if (rt.transform.parent == tutorialOverlays[moveNo].transform) {//only a direct child
				MenuManager.scaleElement(rt.gameObject, Vector3.zero, new Vector3(1f, 1f, 1f), 0.7f, delay);
				delay += 0.2f;
			}
			unpausableObjects [unpauseSlot ()] = rt.gameObject;
		}
		unpausableObjects [unpauseSlot ()] = tutorialOverlays [moveNo].gameObject;
	}

	public void hideCurrentMove() {
		if (moveNo >= tutorialOverlays.Length) {
			return;
		}

		// The list is emptied first, so afterwards it holds only the objects of the move being
		// hidden.
		clearUnpausableObjects ();

		int hiddenMoveNo = moveNo;
		LeanTween.value(tutorialOverlays[hiddenMoveNo].gameObject, 1, 0f, 0.2f).setEase(LeanTweenType.easeInOutQuad).setOnUpdate((float newVal)=>{ 
			tutorialOverlays[hiddenMoveNo].GetComponent<CanvasGroup>().alpha = newVal;
		}).setOnComplete(()=>{tutorialOverlays[hiddenMoveNo].gameObject.SetActive (false);});


		RectTransform[] subRTs = tutorialOverlays [hiddenMoveNo].GetComponentsInChildren<RectTransform> ();
		foreach (RectTransform rt in subRTs) {
			if (rt.transform.parent == tutorialOverlays[hiddenMoveNo].transform) {
				GameObject rtGO = rt.gameObject;
				// Cancelling first stops any scale-in still waiting from showNextMove from growing
				// the child again after it shrinks.
				LeanTween.cancel(rtGO, false);
				LeanTween.scale(rtGO, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
			}
			unpausableObjects [unpauseSlot ()] = rt.gameObject;
		}
		unpausableObjects [unpauseSlot ()] = tutorialOverlays [hiddenMoveNo].gameObject;
	}

	void clearUnpausableObjects(){
		for (int i=0; i<50; i++) {
			unpausableObjects [i] = null;
		}
	}

	/// <summary>
	/// Returns the first empty slot. When all 50 are full it returns 0, so the object in slot 0 is
	/// overwritten.
	/// </summary>
	public int unpauseSlot(){
		for (int i=0; i<50; i++) {
			if (unpausableObjects [i] == null) {
				return i;
			}
		}
		return 0;
	}

	public void unpauseLeanTweens(){
		for (int i=0; i<50; i++) {
			if (unpausableObjects [i] != null) {
				LeanTween.resume (unpausableObjects [i]);
				unpausableObjects [i] = null;
			}
		}
	}
}
