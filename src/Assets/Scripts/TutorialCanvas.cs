/*
 * Keeps one persistent TutorialCanvas that holds the tutorial objects for specific levels. The
 * first instance to run Start becomes the static instance and survives scene loads; later ones
 * destroy themselves. Start initialises the tutorials, hands four booster icons found by child
 * index to InputManager and hides them, then deactivates the tutorials. isAnyOfTutorialActive
 * reports whether any listed tutorial is currently showing an overlay.
 */
using UnityEngine;

public class TutorialCanvas : MonoBehaviour {
	private static TutorialCanvas instance;
	public Tutorial level1TutorialObj, level2TutorialObj, level4TutorialObj, level7TutorialObj,  level10TutorialObj, level11TutorialObj, level20TutorialObj, level40TutorialObj, level60TutorialObj, level80TutorialObj, 
	level12TutorialObj, level13TutorialObj, level4EndTutorialObj, level7EndTutorialObj;

	/// <summary>
	/// Returns null until a TutorialCanvas has run Start.
	/// </summary>
	public static TutorialCanvas getInstance(){
		return instance;
	}

	/// <summary>
	/// Returns true as soon as it finds a tutorial object that is active and has at least one
	/// active overlay. Only the twelve tutorials in this array are checked; level4EndTutorialObj
	/// and level7EndTutorialObj are not in it.
	/// </summary>
	public bool isAnyOfTutorialActive(){
		bool isActive = false;
		Tutorial[] tuts = {level1TutorialObj, level2TutorialObj, level4TutorialObj, level7TutorialObj, level10TutorialObj, level11TutorialObj, level12TutorialObj, level13TutorialObj,
			level20TutorialObj, level40TutorialObj, level60TutorialObj, level80TutorialObj};
		foreach (Tutorial tut in tuts) {
			if(tut.gameObject.activeSelf){
				foreach (RectTransform trans in tut.tutorialOverlays) {
					if(trans.gameObject.activeSelf){
						isActive = true;
						return isActive;
					}
				}
			}
		}
		return isActive;
	}

	public 	void Start(){
		// Unity's bool check on the stored instance also treats a destroyed instance as absent.
		if (instance) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (instance);

		// init resets the overlays' alpha on thirteen tutorials; level7EndTutorialObj is not among
		// them.
		level1TutorialObj.init ();
		level2TutorialObj.init ();
		level4TutorialObj.init ();
		level7TutorialObj.init ();
		level10TutorialObj.init ();
		level11TutorialObj.init ();
		level20TutorialObj.init ();
		level40TutorialObj.init ();
		level60TutorialObj.init ();
		level80TutorialObj.init ();
		level12TutorialObj.init ();
		level13TutorialObj.init ();
		level4EndTutorialObj.init ();

		// The icons are found by fixed child indices, so reordering the children of these tutorial
		// objects changes which objects InputManager receives.
		InputManager.colorSwapIconForTutorial = level10TutorialObj.transform.GetChild (1).transform.GetChild (3).GetComponent<UITransformHandler> ();
		InputManager.magicBoosterIconForTutorial = level11TutorialObj.transform.GetChild (1).transform.GetChild (3).GetComponent<UITransformHandler> ();
		InputManager.pickIconForTutorial = level12TutorialObj.transform.GetChild (0).transform.GetChild (0).GetComponent<UITransformHandler> ();
		InputManager.shuffleIconForTutorial = level13TutorialObj.transform.GetChild (0).transform.GetChild (0).GetComponent<UITransformHandler> ();
		InputManager.colorSwapIconForTutorial.gameObject.SetActive (false);
		InputManager.magicBoosterIconForTutorial.gameObject.SetActive (false);
		InputManager.pickIconForTutorial.gameObject.SetActive (false);
		InputManager.shuffleIconForTutorial.gameObject.SetActive (false);

		// Each initialised tutorial starts out inactive and is switched on elsewhere when needed.
		level1TutorialObj.gameObject.SetActive (false);
		level2TutorialObj.gameObject.SetActive (false);
		level4TutorialObj.gameObject.SetActive (false);
		level7TutorialObj.gameObject.SetActive (false);
		level10TutorialObj.gameObject.SetActive (false);
		level11TutorialObj.gameObject.SetActive (false);
		level20TutorialObj.gameObject.SetActive (false);
		level40TutorialObj.gameObject.SetActive (false);
		level60TutorialObj.gameObject.SetActive (false);
		level80TutorialObj.gameObject.SetActive (false);
		level12TutorialObj.gameObject.SetActive (false);
		level13TutorialObj.gameObject.SetActive (false);
		level4EndTutorialObj.gameObject.SetActive (false);
	}
}
