/*
 * Positions and poses a second boss character, with the same flow as the other boss scripts. Start
 * hides it at the inactive pose, stores the static instance and may override active positions by
 * aspect ratio; movement methods cancel the object's tweens and start LeanTween move and scale
 * tweens toward inspector-set pose pairs. Four pose children are toggled by the state methods, and
 * a child object is bobbed in a loop. Zoom changes are ignored until the zoomed-out entrance
 * completes.
 */
using UnityEngine;

public class EvilSillySpool : MonoBehaviour {
	public GameObject cloud;
	/// <summary>
	/// Four pose children: 0 idle, 1 happy, 2 magic, 3 hurt; this order differs from the other boss
	/// scripts, so index changes must follow this list.
	/// </summary>
	public GameObject[] animStates;
	public Vector3 promptPosition;
	public Vector3 activePosition;
	public Vector3 activeScale;
	public Vector3 activeZoomedOutPosition;
	public Vector3 activeZoomedOutScale;
	public Vector3 inactivePosition;
	public Vector3 inactiveScale;
	public Vector3 screenCenterPosition;
	public Vector3 screenCenterScale;
	public Vector3 modalPosition;
	public Vector3 modalScale;
	public Vector3 modalPositionZoomedOut;
	public Vector3 modalScaleZoomedOut;
	public ParticleSystem bubbleParticles;
	public GameObject upDownAnimObj;
	/// <summary>
	/// Null until Start runs; with several copies, the last to start is kept.
	/// </summary>
	public static EvilSillySpool instance;
	/// <summary>
	/// Set true only by completion of the entrance move in takeToActiveZoomedOutPosition.
	/// </summary>
	public bool startAnimFinished;
	
	public void Start() {
		instance = this;
		this.transform.localPosition = inactivePosition;
		this.transform.localScale = inactiveScale;

		// With 4:3 (1.333) the active x becomes -15.7, with 3:2 (1.5) -16.8; ratios below 1 or
		// from 1.6 up, such as 16:9, keep the inspector positions.
		if(StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f) {
			activePosition = new Vector3(-15.7f, 13.9f, 0);
			activeZoomedOutPosition = new Vector3(-22.8f, 9.5f, 0);
		} else if(StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f) {
			activePosition = new Vector3(-16.8f, 13.9f, 0);
			activeZoomedOutPosition = new Vector3(-22.8f, 9.5f, 0);
		}
	}
	
	public static EvilSillySpool getInstance() {
		return instance;
	}
	
	public void goOutOfScreen() {
		// Scales to zero over 0.3 s and leaves position unchanged.
		LeanTween.cancel(gameObject);
		LeanTween.scale(gameObject, Vector3.zero, 0.3f);
	}

	public void idleState() {
		animStates[0].SetActive(true);
		animStates[1].SetActive(false);
		animStates[2].SetActive(false);
		animStates[3].SetActive(false);
	}
	
	public void happyState() {
		animStates[0].SetActive(false);
		animStates[1].SetActive(true);
		animStates[2].SetActive(false);
		animStates[3].SetActive(false);
	}
	
	public void magicState() {
		animStates[0].SetActive(false);
		animStates[1].SetActive(false);
		animStates[2].SetActive(true);
		animStates[3].SetActive(false);
	}

	public void hurtState() {
		animStates[0].SetActive(false);
		animStates[1].SetActive(false);
		animStates[2].SetActive(false);
		animStates[3].SetActive(true);
	}
	
	public void bringToCenter() {

		// Snaps instead of tweening: after the cancel it plays the swoosh, shows the happy pose
		// and plays the happy sound 0.7 s later.
		LeanTween.cancel(gameObject);

		AudioManager.PlayCloudSwoosh();

		this.happyState();

		LeanTween.delayedCall(0.7f, ()=>{
			AudioManager.PlayEvilBlockHeadHappy();
		});

		// World position is set here, while the tweened moves work in local position.
		instance.gameObject.transform.position = screenCenterPosition;
		instance.gameObject.transform.localScale = screenCenterScale;
	}
	
	public void takeToActivePosition() {
		LeanTween.cancel(gameObject);
		LeanTween.moveLocal(gameObject, activePosition, 1.0f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.scale(gameObject, activeScale, 1.0f).setEase(LeanTweenType.easeInOutQuad);
	}
	
	public void toggleZoomPosition(bool isZoomingIn) {
		// Both branches use 0.3 s tweens; zooming out also doubles bubble lifetime from 1 s to 2
		// s.
		if(startAnimFinished) {
			if(isZoomingIn) {
				LeanTween.cancel(gameObject);
				LeanTween.moveLocal(gameObject, activePosition, 0.3f).setEase(LeanTweenType.easeInOutQuad);
				LeanTween.scale(gameObject, activeScale, 0.3f).setEase(LeanTweenType.easeInOutQuad);
				bubbleParticles.startLifetime = 1f;
			} else {
				LeanTween.cancel(gameObject);
				LeanTween.moveLocal(gameObject, activeZoomedOutPosition, 0.3f).setEase(LeanTweenType.easeInOutQuad);
				LeanTween.scale(gameObject, activeZoomedOutScale, 0.3f).setEase(LeanTweenType.easeInOutQuad);
				bubbleParticles.startLifetime = 2f;
			}
		}
	}
	
	public void takeToActiveZoomedOutPosition() {
		LeanTween.cancel(gameObject);
		// startAnimFinished is raised only from this move's completion, one second after the call.
		LeanTween.moveLocal(gameObject, activeZoomedOutPosition, 1.0f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(()=>{startAnimFinished = true;});
		LeanTween.scale(gameObject, activeZoomedOutScale, 1.0f).setEase(LeanTweenType.easeInOutQuad);
	}
	
	public void comeNearModal() {
		// Skipped on this character's boss level.
		if(LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL) {
			return;
		}
		LeanTween.cancel(gameObject);
		// The zoom mode chosen at call time picks the modal pose pair for the whole tween.
		Vector3 currentModalPosition = GameManager.isZoomedOutMode ? modalPositionZoomedOut : modalPosition;
		Vector3 currentModalScale = GameManager.isZoomedOutMode ? modalScaleZoomedOut : modalScale;
		LeanTween.moveLocal(gameObject, currentModalPosition, 1.0f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.scale(gameObject, currentModalScale, 1.0f).setEase(LeanTweenType.easeInOutQuad);
	}
	
	public void goBackToActive() {
		if(LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL) {
			return;
		}
		LeanTween.cancel(gameObject);
		Vector3 currentActivePosition = GameManager.isZoomedOutMode ? activeZoomedOutPosition : activePosition;
		Vector3 currentActiveScale = GameManager.isZoomedOutMode ? activeZoomedOutScale : activeScale;
		LeanTween.moveLocal(gameObject, currentActivePosition, 1.0f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.scale(gameObject, currentActiveScale, 1.0f).setEase(LeanTweenType.easeInOutQuad);
	}
	
	public void animateEvilBlockHead() {
		// Captures the current local position, moves it down 0.5 and back over 0.8 s each, then
		// calls itself, so the bob repeats about every 1.6 s.
		Vector3 currentPosition = upDownAnimObj.transform.localPosition;
		currentPosition.y -= 0.5f;
		LeanTween.moveLocal(upDownAnimObj, currentPosition, 0.8f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(()=>{
			currentPosition.y += 0.5f;
			LeanTween.moveLocal(upDownAnimObj, currentPosition, 0.8f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(()=>{
				animateEvilBlockHead();
			});
		});
	}

	public void hideMe() {
		// Zero scale hides the character while leaving it active; bubbles are switched off too.
		this.transform.localScale = Vector3.zero;
		bubbleParticles.gameObject.SetActive(false);
	}
	
	public void showMe() {
		bubbleParticles.gameObject.SetActive(false);
		takeToPromptPosition();
	}

	public void takeToPromptPosition() {
		LeanTween.cancel(gameObject);
		// Moves to the prompt pose but scales to the screen-center scale.
		LeanTween.moveLocal(gameObject, promptPosition, 1.0f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.scale(gameObject, screenCenterScale, 1.0f).setEase(LeanTweenType.easeInOutQuad);		
	}
}
