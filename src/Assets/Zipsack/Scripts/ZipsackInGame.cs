/*
 * Animates an in-game character. It switches which child animation object in animStates is
 * visible, and it tweens the root object between inspector-set layout poses with LeanTween. Start
 * stores the static instance, snaps the object to the inactive pose, adjusts the active poses for
 * some aspect ratios, and flags boss levels by level number. The state methods each hide every
 * non-null entry of animStates and then show one entry by fixed index. Several of them switch only
 * once the currently playing clip has finished, and endStarted blocks most of them. Movement
 * methods cancel running tweens on this object before starting new ones.
 */
using System;
using UnityEngine;

public class ZipsackInGame : MonoBehaviour
{
	public GameObject cloud;
	/// <summary>
	/// Indexed by fixed slots: 0, 1, 9, 10 and 11 are the five idles, 2 and 3 sleep, 4 cry, 5 hop,
	/// 6 dance, 7 laugh, 8 is shared by nice, awesome, woohoo and fantastic, and 14 is alert, so it
	/// needs at least 15 entries. Null entries are skipped when clearing, but any slot that is
	/// shown must be set. The methods that wait for a clip to finish call
	/// GetComponent&lt;Animator&gt; on the entries they check.
	/// </summary>
	public GameObject[] animStates;

	/// <summary>
	/// Resting pose during play; Start replaces this position and activeScale when the aspect ratio
	/// is between 1 and 1.6.
	/// </summary>
	public Vector3 activePosition;
	public Vector3 activeScale;

	/// <summary>
	/// Used instead of the active pose when GameManager.isZoomedOutMode is set, or when
	/// toggleZoomPosition zooms out.
	/// </summary>
	public Vector3 activeZoomedOutPosition;
	public Vector3 activeZoomedOutScale;

	/// <summary>
	/// Applied in Start before any tween runs.
	/// </summary>
	public Vector3 inactivePosition;
	public Vector3 inactiveScale;

	/// <summary>
	/// End point of bringToCenter and the base for bringToCenterMonetization.
	/// </summary>
	public Vector3 screenCenterPosition;
	public Vector3 screenCenterScale;

	/// <summary>
	/// Target of comeNearModal on non-boss levels; the zoomed-out pair is used only when gameMode
	/// is not 1 and zoomed-out mode is on.
	/// </summary>
	public Vector3 modalPosition;
	public Vector3 modalScale;

	public Vector3 modalPositionZoomedOut;
	public Vector3 modalScaleZoomedOut;

	/// <summary>
	/// Base pose for goToDisplayLevelObjective, which adds an x offset that depends on the aspect
	/// ratio.
	/// </summary>
	public Vector3 levelObjectivePosition;
	public Vector3 levelObjectiveScale;

	public Vector3 levelObjectivePositionZoomedOut;
	public Vector3 levelObjectiveScaleZoomedOut;

	/// <summary>
	/// Its parent object is hidden, shown and repositioned by the movement methods, and
	/// toggleZoomPosition changes its start lifetime.
	/// </summary>
	public ParticleSystem bubbleParticles;

	/// <summary>
	/// Bobbed up and down by animateZipsack and scaled by hideUpDownAnimObj and showUpDownAnimObj.
	/// </summary>
	public GameObject upDownAnimObj;
	/// <summary>
	/// False only after sleepState or sleep2State; Update reacts to taps only while it is false,
	/// and every other state method sets it true.
	/// </summary>
	public bool notSleeping = false;
	/// <summary>
	/// The boss-level center poses below are used only by pushToLeftAndRotate.
	/// </summary>
	public Vector3 screenCenterPositionBoss;
	public Vector3 screenCenterScaleBoss;
	public Vector3 zippyScreenCenterPositionBoss;
	public Vector3 bubbleScreenCenterPositionBoss;


	/// <summary>
	/// Used instead of the normal active pose when isBossLevel is set; Start rewrites the position
	/// for aspect ratios from 1 up to 1.6, but not the scale.
	/// </summary>
	public Vector3 activePositionBoss;
	public Vector3 activeScaleBoss;

	public Vector3 activeZoomedOutPositionBoss;
	public Vector3 activeZoomedOutScaleBoss;

	/// <summary>
	/// Assigned in Start, so getInstance returns null until this component has started.
	/// </summary>
	public static ZipsackInGame instance = null;


	/// <summary>
	/// While true, most state methods return at once. danceState, hopState and cryState ignore it,
	/// and danceState and hopState use it to chain into another celebration after 1 s.
	/// </summary>
	public bool endStarted = false;

	public bool isBossLevel = false;

	public TWODTransformHandler BEDNotifier;

	/// <summary>
	/// Scratch flag for the state methods that wait for a clip. It holds whether the last checked
	/// entry is still playing, and the switch happens only when it ends up false.
	/// </summary>
	public bool playAnimation = false;

	/// <summary>
	/// Read only by sleepState, which does nothing while it is set.
	/// </summary>
	[HideInInspector]
	public static bool gamePaused;

	/// <summary>
	/// Gates toggleZoomPosition; the entrance methods set it after a delay or when their move
	/// completes.
	/// </summary>
	public bool startAnimFinished = false;
	public void Start ()
	{
		instance = this;
		// The object starts at the inactive pose with no rotation, and an entrance method later
		// tweens it in.
		this.transform.localPosition = inactivePosition;
		this.transform.localScale = inactiveScale;
		this.transform.localRotation = Quaternion.Euler (0, 0, 0);

		// Aspect ratio bands [1, 1.4) and [1.4, 1.6) get fixed active positions. For example, a
		// ratio of 1.5 takes the second branch: activePosition becomes (-15, 15.3, 0) and
		// activeScale 0.7. At 1.6 and above, or below 1, the inspector values stay.
		if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f)
		{
			activePositionBoss = new Vector3 (14.6f, 15.6f, 0f);
			activeZoomedOutPositionBoss = new Vector3 (22.6f, 9.9f, 0f);

			activePosition = new Vector3 (-14.4f, 16f, 0f);
			activeZoomedOutPosition = new Vector3 (-22.9f, 9.2f, 0f);
			activeScale = new Vector3 (0.5f, 0.5f, 0.5f);
		} 

		else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f)
		{
			activePositionBoss = new Vector3 (14.5f, 14.8f, 0f);
			activeZoomedOutPositionBoss = new Vector3 (22.6f, 9.9f, 0f);
			
			activePosition = new Vector3(-15f, 15.3f, 0f);
			activeZoomedOutPosition = new Vector3(-22.9f, 9.2f, 0f);
			activeScale = new Vector3(0.7f, 0.7f, 0.7f);
		}


		// Any of the six boss level numbers marks a boss level, and the movement methods then
		// choose the Boss variants of the poses.
		if (LevelData.levelNo == GameManager.FROWN_CLOWN_BOSS_LEVEL || LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL || LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL ||
			LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL || LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL || LevelData.levelNo == GameManager.CHUBBY_CHIEF_BOSS_LEVEL) {
			isBossLevel = true;
		}
	}

	private void Update ()
	{
		// A left mouse release casts a 2D ray from the camera through the pointer, and only a hit
		// on the collider named "MrZipsackInGame" while asleep counts.
		if (Input.GetMouseButtonUp (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit2D hit;
			hit = Physics2D.Raycast (ray.origin, ray.direction);

			if (hit.collider != null && hit.collider.name == "MrZipsackInGame" && !notSleeping) {
				
				// Random.Range with int bounds excludes the top, so this yields 0 to 4, one for
				// each of the five idle methods; the trailing "idleState" default covers any other
				// value.
				int randomIdle = UnityEngine.Random.Range (0, 5);

				string state = randomIdle == 0 ? "idleState" : (randomIdle == 1 ? "idle2State" : (randomIdle == 2 ? "idle3State" : (randomIdle == 3 ? "idle4State" : (randomIdle == 4 ? "idle5State" : "idleState"))));

				// SendMessage calls the method with that name on this GameObject's components,
				// which wakes the character, because every idle state sets notSleeping.
				SendMessage (state);
				// Records the tap time in InputManager.LastShootTime using
				// InputManager.TotalGameTime.
				InputManager.LastShootTime = InputManager.TotalGameTime;
			}
		}
	}



	public static ZipsackInGame getInstance ()
	{
		return instance;
	}

	/// <summary>
	/// Hides all entries, then shows slot 0. The other idle methods do the same with slots 1, 9, 10
	/// and 11.
	/// </summary>
	public void idleState ()
	{
		if (endStarted)
			return;

		notSleeping = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				animStates [i].SetActive (false);
			}
		}
		animStates [0].SetActive (true);
	}

	public void idle2State ()
	{
		if (endStarted)
			return;


		notSleeping = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				animStates [i].SetActive (false);
			}
		}
		animStates [1].SetActive (true);
	}

	public void idle3State ()
	{
		if (endStarted)
			return;


		notSleeping = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				animStates [i].SetActive (false);
			}
		}
		animStates [9].SetActive (true);
	}

	public void idle4State ()
	{
		if (endStarted)
			return;


		notSleeping = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				animStates [i].SetActive (false);
			}
		}
		animStates [10].SetActive (true);
	}

	public void idle5State ()
	{
		if (endStarted)
			return;


		notSleeping = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				animStates [i].SetActive (false);
			}
		}
		animStates [11].SetActive (true);
	}

	/// <summary>
	/// Checks only entries that are active. For each one, length &lt;= normalizedTime * length
	/// holds once normalizedTime reaches 1. For example, a 2 s clip at normalizedTime 0.5 gives 2
	/// &lt;= 1, which is false, so the clip is still playing and nothing switches. A finished entry
	/// is hidden before laugh (slot 7) is shown. If no entry is active, playAnimation stays true
	/// and nothing changes.
	/// </summary>
	public void laughState ()
	{
		if (endStarted)
			return;


		notSleeping = true;
		playAnimation = true;

		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null && animStates [i].activeSelf == true) {

				if (animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length <= animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime * animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length) {
					playAnimation = false;
					animStates [i].SetActive (false);
				} else {
					playAnimation = true;
				}
			}
		}
		if (!playAnimation) {

			for (int i = 0; i < animStates.Length; i++) {
				if (animStates [i] != null) {
					animStates [i].SetActive (false);
				}
			}
			animStates [7].SetActive (true);
			playAnimation = true;

			if (endStarted) {
				
				LeanTween.delayedCall (1f, () => {
					// Range(0, 2) gives 0 or 1, an even choice between dance and hop.
					int randomint = UnityEngine.Random.Range (0, 2);
					if (randomint == 0) {
						danceState ();
					} else {
						hopState ();
					}
				});
			}
		}
	}

	/// <summary>
	/// Unlike laughState, this checks every non-null entry, active or not. playAnimation is
	/// overwritten on each pass, so the entry last in array order decides whether dance (slot 6) is
	/// shown. Finished entries are hidden along the way even when no switch follows.
	/// </summary>
	public void danceState ()
	{
		notSleeping = true;
		playAnimation = true;

		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				
				if (animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length <= animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime * animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length) {
					playAnimation = false;
					animStates [i].SetActive (false);
				} else {
					playAnimation = true;
				}
			}
		}
		if (!playAnimation) {

			for (int i = 0; i < animStates.Length; i++) {
				if (animStates [i] != null) {
					animStates [i].SetActive (false);
				}
			}
			animStates [6].SetActive (true);
			playAnimation = true;

			// When the level end has started, this schedules another celebration 1 s later: hop or
			// laugh, chosen at random.
			if (endStarted) {
				
				LeanTween.delayedCall (1f, () => {
					int randomint = UnityEngine.Random.Range (0, 2);
					if (randomint == 0) {
						hopState ();
					} else {
						laughState ();
					}
				});
			}
		} else {
			
		}
	}

	/// <summary>
	/// Same finished-clip check as danceState; it shows hop in slot 5 and, after the end has
	/// started, chains into dance or laugh 1 s later.
	/// </summary>
	public void hopState ()
	{
		notSleeping = true;
		playAnimation = true;

		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				
				if (animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length <= animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime * animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length) {
					playAnimation = false;
					animStates [i].SetActive (false);
				} else {
					playAnimation = true;
				}
			}
		}
		if (!playAnimation) {
			for (int i = 0; i < animStates.Length; i++) {
				if (animStates [i] != null) {
					animStates [i].SetActive (false);
				}
			}
			animStates [5].SetActive (true);
			playAnimation = true;

			if (endStarted) {

				LeanTween.delayedCall (1f, () => {
					int randomint = UnityEngine.Random.Range (0, 2);
					if (randomint == 0) {
						danceState ();
					} else {
						laughState ();
					}
				});
			}
		}
	}

	/// <summary>
	/// Switches at once, without the finished-clip check and without regard to endStarted;
	/// pushToLeftAndRotate calls it through a delayed call.
	/// </summary>
	public void cryState ()
	{
		notSleeping = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				animStates [i].SetActive (false);
			}
		}
		animStates [4].SetActive (true);
	}

	/// <summary>
	/// Sets notSleeping to false so the next tap in Update wakes the character with a random idle.
	/// </summary>
	public void sleepState ()
	{
		if (endStarted)
			return;

		if (gamePaused) {
			return;
		}

		notSleeping = false;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				animStates [i].SetActive (false);
			}
		}
		animStates [2].SetActive (true);
	}

	/// <summary>
	/// Unlike sleepState, this one does not consult gamePaused.
	/// </summary>
	public void sleep2State ()
	{
		if (endStarted)
			return;

		notSleeping = false;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				animStates [i].SetActive (false);
			}
		}
		animStates [3].SetActive (true);
	}

	/// <summary>
	/// After the finished-clip check passes, shows slot 8 and returns to idleState 1.5 s later.
	/// awesomeState, woohooState and fantasticState use the same slot and timing, and hopspinState
	/// uses slot 5.
	/// </summary>
	public void niceState ()
	{
		if (endStarted)
			return;

		notSleeping = true;
		playAnimation = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				if (animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length <= animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime * animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length) {
					playAnimation = false;
					animStates [i].SetActive (false);
				} else {
					playAnimation = true;
				}
			}
		}
		if (!playAnimation) {

			for (int i = 0; i < animStates.Length; i++) {
				if (animStates [i] != null) {
					animStates [i].SetActive (false);
				}
			}
			animStates [8].SetActive (true);
			playAnimation = true;

			LeanTween.delayedCall (1.5f, () => {
				idleState ();
			});
		}
	}

	public void awesomeState ()
	{
		if (endStarted)
			return;

		notSleeping = true;
		playAnimation = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				if (animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length <= animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime * animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length) {
					playAnimation = false;
					animStates [i].SetActive (false);
				} else {
					playAnimation = true;
				}
			}
		}
		if (!playAnimation) {

			for (int i = 0; i < animStates.Length; i++) {
				if (animStates [i] != null) {
					animStates [i].SetActive (false);
				}
			}
			animStates [8].SetActive (true);
			playAnimation = true;
			LeanTween.delayedCall (1.5f, () => {
				idleState ();
			});
		}
	}

	public void woohooState ()
	{
		if (endStarted)
			return;

		notSleeping = true;
		playAnimation = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				if (animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length <= animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime * animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length) {
					playAnimation = false;
					animStates [i].SetActive (false);
				} else {
					playAnimation = true;
				}
			}
		}
		if (!playAnimation) {

			for (int i = 0; i < animStates.Length; i++) {
				if (animStates [i] != null) {
					animStates [i].SetActive (false);
				}
			}
			animStates [8].SetActive (true);
			playAnimation = true;
			LeanTween.delayedCall (1.5f, () => {
				idleState ();
			});
		}
	}

	public void hopspinState ()
	{
		if (endStarted)
			return;

		notSleeping = true;
		playAnimation = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				if (animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length <= animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime * animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length) {
					playAnimation = false;
					animStates [i].SetActive (false);
				} else {
					playAnimation = true;
				}
			}
		}
		if (!playAnimation) {

			for (int i = 0; i < animStates.Length; i++) {
				if (animStates [i] != null) {
					animStates [i].SetActive (false);
				}
			}
			animStates [5].SetActive (true);
			playAnimation = true;
			LeanTween.delayedCall (1.5f, () => {
				idleState ();
			});
		}
	}

	public void fantasticState ()
	{
		if (endStarted)
			return;

		notSleeping = true;
		playAnimation = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				if (animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length <= animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime * animStates [i].GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length) {
					playAnimation = false;
					animStates [i].SetActive (false);
				} else {
					playAnimation = true;
				}
			}
		}
		if (!playAnimation) {

			for (int i = 0; i < animStates.Length; i++) {
				if (animStates [i] != null) {
					animStates [i].SetActive (false);
				}
			}
			animStates [8].SetActive (true);
			playAnimation = true;
			LeanTween.delayedCall (1.5f, () => {
				idleState ();
			});
		}
	}

	/// <summary>
	/// Shows slot 14 with its Animator running for 1 s, then disables the Animator, which leaves
	/// the clip held at that frame.
	/// </summary>
	public void alertState ()
	{
		if (endStarted)
			return;

		notSleeping = true;
		for (int i = 0; i < animStates.Length; i++) {
			if (animStates [i] != null) {
				animStates [i].SetActive (false);
			}
		}
		animStates [14].SetActive (true);
		animStates [14].GetComponent<Animator> ().enabled = true;
		LeanTween.delayedCall (1f, () => {
			animStates [14].GetComponent<Animator> ().enabled = false;
		});
	}

	/// <summary>
	/// Hides the bubble parent and stops any running tween before flying to screenCenterPosition.
	/// The path has four points, and its two middle points are identical, 20 units left of and
	/// below the start, so the flight swings down-left before reaching the center over 1 s while
	/// scaling to screenCenterScale.
	/// </summary>
	public void bringToCenter ()
	{
		bubbleParticles.transform.parent.gameObject.SetActive (false);
		LeanTween.cancel (gameObject);
		AudioManager.PlayCloudSwoosh ();

		Vector3 pathStart = transform.localPosition;
		Vector3 pathControl1 = new Vector3 (transform.localPosition.x - 20, transform.localPosition.y - 20, transform.localPosition.z);
		Vector3 pathControl2 = new Vector3 (transform.localPosition.x - 20, transform.localPosition.y - 20, transform.localPosition.z);
		Vector3 pathEnd = screenCenterPosition;

		Vector3[] path = {pathStart, pathControl1, pathControl2, pathEnd};

		LeanTween.delayedCall (0.7f, () => {
			// Range(0, 3) < 1 only for 0, so the happy sound plays on about one flight in three,
			// 0.7 s in.
			if (UnityEngine.Random.Range (0, 3) < 1) {
				AudioManager.PlayZippyHappy ();
			}
		});



		Vector3 parentPos = bubbleParticles.transform.parent.localPosition;
		// The hidden bubble parent gets z = 5 in local space; takeToActivePosition shows it again
		// without resetting this.
		parentPos.z = 5;
		bubbleParticles.transform.parent.localPosition = parentPos;
		LeanTween.moveLocal (gameObject, path, 1f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.rotate (gameObject, new Vector3 (0, 0, 0), 1f).setEase (LeanTweenType.easeOutQuad);

		LeanTween.scale (gameObject, screenCenterScale, 1f).setEase (LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// Boss-level exit pose. The root moves and scales to the boss center pose over 1 s while
	/// rotating 180 degrees about y in 0.5 s. At 0.7 s the sad sound and cryState play.
	/// </summary>
	public void pushToLeftAndRotate ()
	{
		LeanTween.cancel (gameObject);
		AudioManager.PlayCloudSwoosh ();

		LeanTween.delayedCall (0.7f, () => {
			AudioManager.PlayZippySad();
			getInstance ().cryState ();
		});

		LeanTween.moveLocal (gameObject, screenCenterPositionBoss, 1f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.scale (gameObject, screenCenterScaleBoss, 1f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.rotate (gameObject, new Vector3 (0f, 180f, 0f), 0.5f).setEase (LeanTweenType.easeInOutQuad);

		// Moves the parent of slot 0 and hides the bubble parent, snapping it to the boss bubble
		// position in 0.1 s. These are separate objects, so cancelling this GameObject's tweens at
		// the start does not affect these.
		LeanTween.moveLocal (animStates [0].transform.parent.gameObject, zippyScreenCenterPositionBoss, 0.5f).setEase (LeanTweenType.easeInOutQuad);
		bubbleParticles.transform.parent.gameObject.SetActive (false);
		LeanTween.moveLocal (bubbleParticles.transform.parent.gameObject, bubbleScreenCenterPositionBoss, 0.1f).setEase (LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// Shows the bubbles again and flies along the same down-left swing as bringToCenter to the
	/// boss or normal active pose, resetting rotation.
	/// </summary>
	public void takeToActivePosition ()
	{
		LeanTween.cancel (gameObject);
		bubbleParticles.transform.parent.gameObject.SetActive (true);

		Vector3 pathStart = transform.localPosition;
		Vector3 pathControl1 = new Vector3 (transform.localPosition.x - 20, transform.localPosition.y - 20, transform.localPosition.z);
		Vector3 pathControl2 = new Vector3 (transform.localPosition.x - 20, transform.localPosition.y - 20, transform.localPosition.z);
		Vector3 pathEnd = isBossLevel ? activePositionBoss : activePosition;

		Vector3[] path = {pathStart, pathControl1, pathControl2, pathEnd};

		LeanTween.moveLocal (gameObject, path, 1f).setEase (LeanTweenType.easeOutQuad);
		LeanTween.rotate (gameObject, new Vector3 (0f, 0f, 0f), 1f).setEase (LeanTweenType.easeOutQuad);

		LeanTween.scale (gameObject, isBossLevel ? activeScaleBoss : activeScale, 1f).setEase (LeanTweenType.easeInOutQuad);
	}  


	/// <summary>
	/// Does nothing until startAnimFinished is set. Zooming in goes to the active pose with a
	/// bubble lifetime of 1; zooming out goes to the zoomed-out pose with a lifetime of 2. Both
	/// take 0.3 s and leave rotation alone.
	/// </summary>
	public void toggleZoomPosition (bool isZoomingIn)
	{
		if (startAnimFinished) {
			if (isZoomingIn) {
				Vector3 currentActivePosition = isBossLevel ? activePositionBoss : activePosition;
				Vector3 currentActiveScale = isBossLevel ? activeScaleBoss : activeScale;

				LeanTween.cancel (gameObject);
				LeanTween.moveLocal (gameObject, currentActivePosition, 0.3f).setEase (LeanTweenType.easeInOutQuad);
				LeanTween.scale (gameObject, currentActiveScale, 0.3f).setEase (LeanTweenType.easeInOutQuad);

				bubbleParticles.startLifetime = 1f;
			} else {
				Vector3 currentActivePositionZoomedOut = isBossLevel ? activeZoomedOutPositionBoss : activeZoomedOutPosition;
				Vector3 currentActiveScaleZoomedOut = isBossLevel ? activeZoomedOutScaleBoss : activeZoomedOutScale;

				LeanTween.cancel (gameObject);
				LeanTween.moveLocal (gameObject, currentActivePositionZoomedOut, 0.3f).setEase (LeanTweenType.easeInOutQuad);
				LeanTween.scale (gameObject, currentActiveScaleZoomedOut, 0.3f).setEase (LeanTweenType.easeInOutQuad);

				bubbleParticles.startLifetime = 2f;
			}
		}
	}


	public void takeToActiveZoomedOutPositionFromStart ()
	{
		LeanTween.cancel (gameObject);
		// Starts 30 units left of activePosition. The slide in is delayed 4 s, while
		// startAnimFinished becomes true after 1 s.
		transform.localPosition = new Vector3 (activePosition.x - 30, activePosition.y, activePosition.z);

		LeanTween.moveLocal (gameObject, activePosition, 1f).setDelay (4).setEase (LeanTweenType.easeInOutQuad).setOnComplete (() => {});
		LeanTween.delayedCall (1f, () => {
			startAnimFinished = true;
		});

		// Vertical mode gets no scale tween here. When gameMode equals 1, scaling to activeScale
		// starts after 2.5 s.
		if (LevelData.gameMode == GameMode.Vertical)
		{
			
		}
		else if (LevelData.gameMode == 1)
		{
			LeanTween.scale (gameObject, activeScale, 1f).setDelay (2.5f).setEase (LeanTweenType.easeInOutQuad);
		}
		

		LeanTween.rotate (gameObject, new Vector3 (0f, 0f, 0f), 1f).setEase (LeanTweenType.easeOutQuad);
	}


	/// <summary>
	/// Flies along a path whose middle points are 50 right and 20 above the start. It ends at the
	/// zoomed-out pose in Vertical mode and at activePosition otherwise, and startAnimFinished is
	/// set only when the move completes.
	/// </summary>
	public void takeToActiveZoomedOutPosition ()
	{
		LeanTween.cancel (gameObject);

		Vector3 pathStart = transform.localPosition;
		Vector3 pathControl1 = new Vector3 (transform.localPosition.x + 50, transform.localPosition.y + 20, transform.localPosition.z);
		Vector3 pathControl2 = new Vector3 (transform.localPosition.x + 50, transform.localPosition.y + 20, transform.localPosition.z);
		Vector3 pathEnd = LevelData.gameMode == GameMode.Vertical ? activeZoomedOutPosition : activePosition;

		Vector3[] path = {pathStart, pathControl1, pathControl2, pathEnd};

		LeanTween.moveLocal (gameObject, path, 1f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (() => {
			startAnimFinished = true;
		});

		if (LevelData.gameMode == GameMode.Vertical)
		{
			LeanTween.scale (gameObject, activeZoomedOutScale, 1f).setEase (LeanTweenType.easeInOutQuad);
		}
		else if (LevelData.gameMode == 1)
		{
			LeanTween.scale (gameObject, activeScale, 1f).setEase (LeanTweenType.easeInOutQuad);
		}

		LeanTween.rotate (gameObject, new Vector3 (0f, 0f, 0f), 1f).setEase (LeanTweenType.easeOutQuad);
	}


	/// <summary>
	/// Direct boss entrance with no curved path; it sets startAnimFinished when the 1 s move
	/// completes and does not touch rotation.
	/// </summary>
	public void takeToActiveZoomedOutPositionBoss ()
	{
		LeanTween.cancel (gameObject);


		LeanTween.moveLocal (gameObject, activeZoomedOutPositionBoss, 1f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (() => {
			startAnimFinished = true;
		});
		LeanTween.scale (gameObject, activeZoomedOutScaleBoss, 1f).setEase (LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// Shows idle4 first. On boss levels it only puts the matching boss in its happy state and
	/// leaves this object where it is.
	/// </summary>
	public void comeNearModal ()
	{
		idle4State ();

		if (isBossLevel) {
			if (LevelData.levelNo == GameManager.FROWN_CLOWN_BOSS_LEVEL) {
				EvilFrownClown.getInstance ().happyState ();
			} else if (LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL) {
				EvilKingPin.getInstance ().happyState ();
			} else if (LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL) {
				EvilPeakyPirate.getInstance ().happyState ();
			} else if (LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL) {
				EvilSillySpool.getInstance ().happyState ();
			} else if (LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL) {
				EvilWickedWoody.getInstance ().happyState ();
			} else if (LevelData.levelNo == GameManager.CHUBBY_CHIEF_BOSS_LEVEL) {
				EvilChubbyChief.getInstance ().happyState ();
			}
			return;
		}

		LeanTween.cancel (gameObject);

		Vector3 currentModalPosition = GameManager.isZoomedOutMode ? modalPositionZoomedOut : modalPosition;
		Vector3 currentModelScale = GameManager.isZoomedOutMode ? modalScaleZoomedOut : modalScale;

		// When gameMode equals 1, the non-zoomed modal pose is always used; otherwise zoomed-out
		// mode picks the zoomed-out pair.
		if (LevelData.gameMode == 1)
		{
			currentModalPosition = modalPosition;
			currentModelScale = modalScale;
		}
		else
		{
			currentModalPosition = GameManager.isZoomedOutMode ? modalPositionZoomedOut : modalPosition;
			currentModelScale = GameManager.isZoomedOutMode ? modalScaleZoomedOut : modalScale;
		}

		LeanTween.moveLocal (gameObject, currentModalPosition, 1f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.scale (gameObject, currentModelScale, 1f).setEase (LeanTweenType.easeInOutQuad);
	}


	/// <summary>
	/// Applies an x offset by aspect ratio: +2.4 for [1, 1.4), +1 for [1.4, 1.6), none from 1.6 up.
	/// For example, levelObjectivePosition.x = 10 at ratio 1.2 targets 12.4. Below 1, the method
	/// only cancels tweens and the object stays put.
	/// </summary>
	public void goToDisplayLevelObjective ()
	{
		idle4State ();

		LeanTween.cancel (gameObject);

		if (StartScript.aspectRatio >= 1f && StartScript.aspectRatio < 1.4f)
		{
			LeanTween.moveLocal (gameObject, new Vector3 (levelObjectivePosition.x + 2.4f, levelObjectivePosition.y, levelObjectivePosition.z), 0.5f).setEase (LeanTweenType.easeInOutQuad);
			LeanTween.scale (gameObject, new Vector3 (levelObjectiveScale.x, levelObjectiveScale.y, levelObjectiveScale.z), 0.5f).setEase (LeanTweenType.easeInOutQuad);
		} 

		else if (StartScript.aspectRatio >= 1.4f && StartScript.aspectRatio < 1.6f)
		{
			LeanTween.moveLocal (gameObject, new Vector3 (levelObjectivePosition.x + 1f, levelObjectivePosition.y, levelObjectivePosition.z), 0.5f).setEase (LeanTweenType.easeInOutQuad);
			LeanTween.scale (gameObject, new Vector3 (levelObjectiveScale.x, levelObjectiveScale.y, levelObjectiveScale.z), 0.5f).setEase (LeanTweenType.easeInOutQuad);
		}

		else if (StartScript.aspectRatio >= 1.6f)
		{
			LeanTween.moveLocal (gameObject, new Vector3 (levelObjectivePosition.x, levelObjectivePosition.y, levelObjectivePosition.z), 0.5f).setEase (LeanTweenType.easeInOutQuad);
			LeanTween.scale (gameObject, new Vector3 (levelObjectiveScale.x, levelObjectiveScale.y, levelObjectiveScale.z), 0.5f).setEase (LeanTweenType.easeInOutQuad);
		}
		
	}

	/// <summary>
	/// Shows idleState. On boss levels it resets the matching boss instead and returns; the King
	/// Pin boss goes to wheelSpinPerspState rather than idle.
	/// </summary>
	public void goBackToActive ()
	{
		idleState ();

		if (isBossLevel) {
			if (LevelData.levelNo == GameManager.FROWN_CLOWN_BOSS_LEVEL) {
				EvilFrownClown.getInstance ().idleState ();
			} else if (LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL) {
				EvilKingPin.getInstance ().wheelSpinPerspState ();
			} else if (LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL) {
				EvilPeakyPirate.getInstance ().idleState ();
			} else if (LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL) {
				EvilSillySpool.getInstance ().idleState ();
			} else if (LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL) {
				EvilWickedWoody.getInstance ().idleState ();
			} else if (LevelData.levelNo == GameManager.CHUBBY_CHIEF_BOSS_LEVEL) {
				EvilChubbyChief.getInstance ().idleState ();
			}
			return;
		}

		LeanTween.cancel (gameObject);

		Vector3 currentActivePosition;
		Vector3 currentActiveScale;
		if (isBossLevel) {
			
			currentActivePosition = GameManager.isZoomedOutMode ? activeZoomedOutPositionBoss : activePositionBoss;
			currentActiveScale = GameManager.isZoomedOutMode ? activeZoomedOutScaleBoss : activeScaleBoss;

		} else {
			
			currentActivePosition = GameManager.isZoomedOutMode ? activeZoomedOutPosition : activePosition;
			currentActiveScale = GameManager.isZoomedOutMode ? activeZoomedOutScale : activeScale;

		}

		// When gameMode equals 1, the normal non-zoomed active pose replaces whatever was chosen
		// above.
		if (LevelData.gameMode == 1)
		{
			currentActivePosition = activePosition;
			currentActiveScale = activeScale;
		}
		

		LeanTween.moveLocal (gameObject, currentActivePosition, 1f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.scale (gameObject, currentActiveScale, 1f).setEase (LeanTweenType.easeInOutQuad);

	}

	/// <summary>
	/// Bobs upDownAnimObj 0.5 units down and back, 0.8 s each way, then calls itself again, so it
	/// keeps repeating while its tweens complete. The second tween reuses the captured local, which
	/// now holds the start y.
	/// </summary>
	public void animateZipsack ()
	{
		Vector3 currentPosition = upDownAnimObj.transform.localPosition;
		currentPosition.y -= 0.5f;
		LeanTween.moveLocal (upDownAnimObj, currentPosition, 0.8f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (() => {
			currentPosition.y += 0.5f;
			LeanTween.moveLocal (upDownAnimObj, currentPosition, 0.8f).setEase (LeanTweenType.easeInOutQuad).setOnComplete (() => {
				animateZipsack ();
			});
		});
	}


	/// <summary>
	/// Rotation saved by bringToCenterMonetization and restored by goBackToActiveMonetization. If
	/// the restore runs first, it rotates to the zero vector.
	/// </summary>
	private Vector3 orig_Rot;                                                                                                            
	/// <summary>
	/// Like bringToCenter, but it offsets the end point. In zoomed-out mode the scale shrinks by
	/// 0.2 per axis and the position shifts by (0.5, 5); otherwise there is no offset. For example,
	/// zoomed out with gameMode not 1 and screenCenterPosition (0, 0, 0), the end is (-2.5, 5, 0).
	/// </summary>
	public void bringToCenterMonetization ()
	{
		orig_Rot = gameObject.transform.localRotation.eulerAngles;

		Vector3 screenCenterPositionUsed = screenCenterPosition;

		// amount of extra xyz to add to screen center
		float scaleOffset = 0;
		Vector3 positionOffset = new Vector3 (0.5f, 5f, 0);

		if (GameManager.isZoomedOutMode) {
			scaleOffset = 0.2f;
		} else {
			scaleOffset = 0;
			positionOffset = Vector3.zero;
		}
		
		// When gameMode equals 1, the end is always x - 2, y + 5, whatever the zoom, though the
		// zoomed-out scale reduction still applies.
		if (LevelData.gameMode == 1)
		{
			screenCenterPositionUsed = new Vector3 (screenCenterPositionUsed.x - 2, screenCenterPositionUsed.y + 5f, screenCenterPositionUsed.z);
		}
		
		else
		{
			screenCenterPositionUsed = new Vector3 (screenCenterPositionUsed.x - positionOffset.x - 2, screenCenterPositionUsed.y + positionOffset.y, screenCenterPositionUsed.z);
		}
		
		bubbleParticles.transform.parent.gameObject.SetActive (false);
		LeanTween.cancel (gameObject);
		AudioManager.PlayCloudSwoosh ();

		Vector3 pathStart = transform.localPosition;
		Vector3 pathControl1 = new Vector3 (transform.localPosition.x - 20, transform.localPosition.y - 20, transform.localPosition.z);
		Vector3 pathControl2 = new Vector3 (transform.localPosition.x - 20, transform.localPosition.y - 20, transform.localPosition.z);
		Vector3 pathEnd = screenCenterPositionUsed;

		Vector3[] path = {pathStart, pathControl1, pathControl2, pathEnd};

		LeanTween.delayedCall (0.7f, () => {
			if (UnityEngine.Random.Range (0, 3) < 1) {
				AudioManager.PlayZippyHappy ();
			}
		});



		Vector3 parentPos = bubbleParticles.transform.parent.localPosition;
		parentPos.z = 5;
		bubbleParticles.transform.parent.localPosition = parentPos;
		LeanTween.moveLocal (gameObject, path, 1f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.rotate (gameObject, new Vector3 (0, 0, 0), 1f).setEase (LeanTweenType.easeOutQuad);

		LeanTween.scale (gameObject, new Vector3 (screenCenterScale.x - scaleOffset, screenCenterScale.y - scaleOffset, screenCenterScale.z - scaleOffset), 1f).setEase (LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// Picks the pose the same way as goBackToActive but without the boss early return or state
	/// change, and also restores the rotation saved by bringToCenterMonetization.
	/// </summary>
	public void goBackToActiveMonetization ()
	{
		LeanTween.cancel (gameObject);

		Vector3 currentActivePosition;
		Vector3 currentActiveScale;
		if (isBossLevel) {
			
			currentActivePosition = GameManager.isZoomedOutMode ? activeZoomedOutPositionBoss : activePositionBoss;
			currentActiveScale = GameManager.isZoomedOutMode ? activeZoomedOutScaleBoss : activeScaleBoss;

		} else {
			
			currentActivePosition = GameManager.isZoomedOutMode ? activeZoomedOutPosition : activePosition;
			currentActiveScale = GameManager.isZoomedOutMode ? activeZoomedOutScale : activeScale;

		}

		if (LevelData.gameMode == 1)
		{
			currentActivePosition = activePosition;
			currentActiveScale = activeScale;
		}

		LeanTween.moveLocal (gameObject, currentActivePosition, 1f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.scale (gameObject, currentActiveScale, 1f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.rotate (gameObject, orig_Rot, 1f).setEase (LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// Undoes hideMe by scaling back to the current active scale for boss level and zoom mode,
	/// without moving or cancelling tweens.
	/// </summary>
	public void showMe ()
	{
		Vector3 currentActiveScale;
		if (isBossLevel) {
			
			currentActiveScale = GameManager.isZoomedOutMode ? activeZoomedOutScaleBoss : activeScaleBoss;

		} else {
			
			currentActiveScale = GameManager.isZoomedOutMode ? activeZoomedOutScale : activeScale;

		}


		LeanTween.scale (gameObject, currentActiveScale, 1f).setEase (LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// Activates the notifier and snaps it to its own inactive pose, so the 0.5 s grow-in always
	/// starts from the same place.
	/// </summary>
	public void animateShowBEDNotifier ()
	{
		
		BEDNotifier.gameObject.SetActive (true);
		BEDNotifier.transform.localScale = BEDNotifier.inActiveScale;
		BEDNotifier.transform.localPosition = BEDNotifier.inActivePosition;
		LeanTween.moveLocal (BEDNotifier.gameObject, BEDNotifier.activePosition, 0.5f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.scale (BEDNotifier.gameObject, BEDNotifier.activeScale, 0.5f).setEase (LeanTweenType.easeInOutQuad);

	}

	/// <summary>
	/// Tweens the notifier back to its inactive pose but leaves it active.
	/// </summary>
	public void animateHideBEDNotifier ()
	{
		LeanTween.moveLocal (BEDNotifier.gameObject, BEDNotifier.inActivePosition, 0.5f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.scale (BEDNotifier.gameObject, BEDNotifier.inActiveScale, 0.5f).setEase (LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// Deactivates the notifier at once and still queues the tweens to its inactive pose.
	/// </summary>
	public void hideBEDNotifier ()
	{
		BEDNotifier.gameObject.SetActive (false);
		LeanTween.moveLocal (BEDNotifier.gameObject, BEDNotifier.inActivePosition, 0.5f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.scale (BEDNotifier.gameObject, BEDNotifier.inActiveScale, 0.5f).setEase (LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// Cancelling first keeps a running scale tween from overriding the zero scale.
	/// </summary>
	public void hideMe ()
	{
		LeanTween.cancel (gameObject);
		gameObject.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Cancels the tweens on upDownAnimObj before zeroing its scale; showUpDownAnimObj grows it
	/// back to unit scale over 0.3 s.
	/// </summary>
	public void hideUpDownAnimObj ()
	{
		LeanTween.cancel (upDownAnimObj.gameObject);
		upDownAnimObj.transform.localScale = Vector3.zero;
	}

	public void showUpDownAnimObj ()
	{
		LeanTween.scale (upDownAnimObj, Vector3.one, 0.3f).setEase (LeanTweenType.easeInOutQuad);
	}
}
