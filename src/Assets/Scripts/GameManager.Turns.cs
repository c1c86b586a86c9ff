/*
 * Runs the turn cycle of the cube grid and the animations around it. checkForMatches is the centre
 * of the cycle. While GameManager.blasting is true it matches, destroys and shifts cubes, then
 * schedules itself again. Once blasting is false, it clears per-turn state, shows moves and
 * power-up prompts, runs boss actions and calls updateCubePositions. The other methods do the grid
 * teardown at game over, slide a partition pair for column-lock focus, create and swap the shooter
 * cubes, and lock or unlock partitions. They share static GameManager flags and LevelData
 * counters, so the order in which those flags are set and cleared matters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Shrinks the whole grid in a staggered wave. alreadyDestroying is set here and never cleared
	/// in this method, so any later call returns at once.
	/// </summary>
	public void destroyGridAtGameOver ()
	{
		if (alreadyDestroying == true) {
			return;
		}
		alreadyDestroying = true;
		// Stagger timings in seconds. Each partition adds 0.075 s and each row 0.05 s. For
		// example, partition 2, row 3 gets 0.075*2 + 0.05*3 = 0.30 s. Its rotation sound plays at
		// 0.5 + 0.05*2 = 0.6 s.
		float soundDelay = 0.5f;
		float soundDelayStep = 0.05f;
		float partitionDelayStep = 0.075f;
		float rowDelayStep = 0.05f;
		float shrinkTime = 0.75f;
		float shrinkDelay = 0.25f;
		// gameMode 0 animates wheelBase pieces and centerCircle. Every other mode animates cubes,
		// overlays, flatBGCubes and flatHighlighter.
		if (LevelData.gameMode == 0) {
			// The walk starts at columnOnTop and wraps after the last partition. With 8 partitions
			// and columnOnTop 6, the order is 6,7,0,1,2,3,4,5, so the wave spreads out from the
			// top column.
			int column = columnOnTop;
			for (int i = 0; i < LevelData.noOfPartitions; i++) {
				float rowDelay = 0f;
				LeanTween.delayedCall (soundDelay + soundDelayStep * i, delegate() {
					AudioManager.PlayRotation ();
				});
				for (int j = 0; j < LevelData.noOfRows; j++) {
					float position = defaultPosition + j * incrPosition + getIncrementPos (j);
					// Only rows below noOfCubeRows hold cubes. Those cubes are made active again
					// so they show while they shrink. Higher rows get no tween.
					if (j < LevelData.noOfCubeRows) {
						cubes [column, j].SetActive (true);
					} else if (j >= LevelData.noOfCubeRows) {
						position += 3f;
					}
					float delay = 0f;
					float partitionDelay = partitionDelayStep * i;
					// When a row is being destroyed or was just destroyed, the stagger is dropped
					// and every piece shrinks together.
					if (this.destroyingRow) {
						delay = 0f;
					} else {
						delay = partitionDelay + rowDelay;
					}
					if (this.rowDestroyed) {
						delay = 0f;
					}
					if (j < LevelData.noOfCubeRows) {
						// Pending tweens on the piece are cancelled first, so an earlier scale
						// tween cannot fight the shrink.
						LeanTween.cancel (wheelBase [column, j].gameObject);
						LeanTween.scale (wheelBase [column, j], new Vector3 (0f, 0f, 0f), 1.5f).setDelay (delay).setEase (this.buttonBounceCurve);
					}
					rowDelay += rowDelayStep;
				}
				if (column == LevelData.noOfPartitions - 1) {
					column = 0;
				} else {
					column++;
				}
			}
			// The centre circle starts shrinking after 0.25 s and takes 0.75 s. easeInBack makes
			// it grow slightly before it collapses.
			LeanTween.scale (this.centerCircle, new Vector3 (0f, 0f, 0f), shrinkTime).setDelay (shrinkDelay).setEase (LeanTweenType.easeInBack);
		} else {
			int column = firstIndex;
			float scaleTime = 0.75f;
			rowDelayStep = 0.05f;
			float startDelay = 0.25f;
			for (int k = 0; k < LevelData.noOfPartitions; k++) {
				float rowDelay = 0f;
				LeanTween.delayedCall (soundDelay + soundDelayStep * k, delegate() {
					AudioManager.PlayRotation ();
				});
				for (int l = 0; l < LevelData.noOfRows; l++) {
					float position = defaultPositionY + l * incrPositionY;
					if (l < LevelData.noOfCubeRows) {
						cubes [column, l].SetActive (true);
					} else if (l >= LevelData.noOfCubeRows) {
						position += 3f;
					}
					float delay = 0f;
					float partitionDelay = partitionDelayStep * k;
					if (this.destroyingRow) {
						delay = 0f;
					} else {
						delay = partitionDelay + rowDelay;
					}
					if (this.rowDestroyed) {
						delay = 0f;
					}
					// startDelay is added after the destroyingRow and rowDestroyed overrides, so
					// even the un-staggered case waits 0.25 s. Example: k=1, l=2 gives 0.075 +
					// 0.10 + 0.25 = 0.425 s.
					delay += startDelay;
					if (l < LevelData.noOfCubeRows) {
						LeanTween.scale (cubes [column, l], new Vector3 (0f, 0f, 0f), scaleTime).setDelay (delay).setEase (this.buttonBounceCurve);
						// Frozen overlays are scaled only in targetMode 1. Concrete overlays are
						// scaled in any mode whenever one exists at that cell.
						if (LevelData.targetMode == 1 && frozen [column, l] != null) {
							LeanTween.scale (frozen [column, l], new Vector3 (0f, 0f, 0f), scaleTime).setDelay (delay).setEase (this.buttonBounceCurve);
						}
						if (concrete [column, l] != null) {
							LeanTween.scale (concrete [column, l], new Vector3 (0f, 0f, 0f), scaleTime).setDelay (delay).setEase (this.buttonBounceCurve);
						}
						// Tweens on the background cube and its first child are both cancelled, so
						// no earlier animation overrides the shrink.
						LeanTween.cancel (flatBGCubes [column, l]);
						LeanTween.cancel (flatBGCubes [column, l].transform.GetChild (0).gameObject);
						LeanTween.scale (flatBGCubes [column, l], new Vector3 (0f, 0f, 0f), scaleTime).setDelay (delay).setEase (this.buttonBounceCurve);
					}
					rowDelay += rowDelayStep;
				}
				if (column == LevelData.noOfPartitions - 1) {
					column = 0;
				} else {
					column++;
				}
			}
			// The highlighter waits 1 s, when most of the grid is already shrinking, then vanishes
			// over 0.25 s.
			shrinkTime = 0.25f;
			shrinkDelay = 1f;
			LeanTween.scale (this.flatHighlighter, new Vector3 (0f, 0f, 0f), shrinkTime).setDelay (shrinkDelay).setEase (LeanTweenType.easeOutBack);
		}
	}

	/// <summary>
	/// Lowers the top partition and its neighbour 2.1 units along each one's own local Y. Each
	/// transform is translated, its local position is read, and then it is translated back. That
	/// gives the target in self space while leaving the object where it was, so the 0.3 s tween
	/// starts without a jump.
	/// </summary>
	public void focusLockColumn (int columOnTop)
	{
		int firstPartition = columOnTop;
		// The neighbour is the previous index and wraps around. With columOnTop 0 and 8
		// partitions, the pair is 0 and 7.
		int secondPartition = (columOnTop != 0) ? (columOnTop - 1) : (LevelData.noOfPartitions - 1);
		Vector3 saveFirstPos = this.partitions [firstPartition].transform.localPosition;
		this.partitions [firstPartition].transform.Translate (0f, -2.1f, 0f, Space.Self);
		Vector3 newPosition = this.partitions [firstPartition].transform.localPosition;
		this.partitions [firstPartition].transform.Translate (0f, 2.1f, 0f, Space.Self);
		Vector3 saveSecondPos = this.partitions [secondPartition].transform.localPosition;
		this.partitions [secondPartition].transform.Translate (0f, -2.1f, 0f, Space.Self);
		Vector3 newPositionSecond = this.partitions [secondPartition].transform.localPosition;
		this.partitions [secondPartition].transform.Translate (0f, 2.1f, 0f, Space.Self);
		LeanTween.value (this.partitions [firstPartition], saveFirstPos, newPosition, 0.3f).setEase (LeanTweenType.easeInOutQuad).setOnUpdate (delegate(Vector3 newPos) {
			this.partitions [firstPartition].transform.localPosition = newPos;
		});
		LeanTween.value (this.partitions [secondPartition], saveSecondPos, newPositionSecond, 0.3f).setEase (LeanTweenType.easeInOutQuad).setOnUpdate (delegate(Vector3 newPos) {
			this.partitions [secondPartition].transform.localPosition = newPos;
		});
	}

	/// <summary>
	/// Mirror of focusLockColumn: it raises the same pair by 2.1 units. After both sets of tweens
	/// finish, calling it with the same index returns the pair to where it started.
	/// </summary>
	public void unFocusLockColumn (int columnOnTop)
	{
		int firstPartition = columnOnTop;
		int secondPartition = (columnOnTop != 0) ? (columnOnTop - 1) : (LevelData.noOfPartitions - 1);
		Vector3 saveFirstPos = this.partitions [firstPartition].transform.localPosition;
		this.partitions [firstPartition].transform.Translate (0f, 2.1f, 0f, Space.Self);
		Vector3 newPosition = this.partitions [firstPartition].transform.localPosition;
		this.partitions [firstPartition].transform.Translate (0f, -2.1f, 0f, Space.Self);
		Vector3 saveSecondPos = this.partitions [secondPartition].transform.localPosition;
		this.partitions [secondPartition].transform.Translate (0f, 2.1f, 0f, Space.Self);
		Vector3 newPositionSecond = this.partitions [secondPartition].transform.localPosition;
		this.partitions [secondPartition].transform.Translate (0f, -2.1f, 0f, Space.Self);
		LeanTween.value (this.partitions [firstPartition], saveFirstPos, newPosition, 0.3f).setEase (LeanTweenType.easeInOutQuad).setOnUpdate (delegate(Vector3 newPos) {
			this.partitions [firstPartition].transform.localPosition = newPos;
		});
		LeanTween.value (this.partitions [secondPartition], saveSecondPos, newPositionSecond, 0.3f).setEase (LeanTweenType.easeInOutQuad).setOnUpdate (delegate(Vector3 newPos) {
			this.partitions [secondPartition].transform.localPosition = newPos;
		});
	}

	/// <summary>
	/// Random.Range with ints excludes the maximum, so the pick is a slot from 0 to maxColors-1.
	/// levelColors maps that slot to the cube type actually made. The cube is parented to the
	/// shooter at a fixed local offset and grows from zero to shooterScale over 0.5 s.
	/// </summary>
	public static void assignShooter ()
	{
		int colorIndex = UnityEngine.Random.Range (0, LevelData.maxColors);
		colorIndex = LevelData.levelColors [colorIndex];
		GameManager.shooterCube = GameManager.makeNewCube (colorIndex);
		GameManager.shooterCube.name += "_ShooterCube";
		GameManager.shooterCube.transform.parent = GameManager.shooter.transform;
		GameManager.shooterCube.SetActive (true);
		GameManager.shooterCube.transform.localPosition = new Vector3 (0f, -0.27f, -1.4f);
		GameManager.shooterCube.transform.localScale = Vector3.zero;
		LeanTween.scale (GameManager.shooterCube, new Vector3 (GameManager.shooterScale, GameManager.shooterScale, GameManager.shooterScale), 0.5f);
		GameManager.shooterCube.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Same placement as the random overload, but for a given type. It checks for null and cancels
	/// tweens before growing. A magic ball grows to 2.5 times defaultScale instead of shooterScale.
	/// </summary>
	public static void assignShooter (int cubeType)
	{
		GameManager.shooterCube = GameManager.makeNewCube (cubeType);
		if (GameManager.shooterCube != null) {
			GameManager.shooterCube.name += "_ShooterCube";
			GameManager.shooterCube.transform.parent = GameManager.shooter.transform;
			GameManager.shooterCube.SetActive (true);
			GameManager.shooterCube.transform.localPosition = new Vector3 (0f, -0.27f, -1.4f);
			GameManager.shooterCube.transform.localScale = Vector3.zero;
			LeanTween.cancel (GameManager.shooterCube);
			if (GameManager.isMagicBall) {
				LeanTween.scale (GameManager.shooterCube, new Vector3 (GameManager.defaultScale * 2.5f, GameManager.defaultScale * 2.5f, GameManager.defaultScale * 2.5f), 0.5f);
			} else {
				LeanTween.scale (GameManager.shooterCube, new Vector3 (GameManager.shooterScale, GameManager.shooterScale, GameManager.shooterScale), 0.5f);
			}
			GameManager.shooterCube.transform.localRotation = Quaternion.identity;
		} else {
			Debug.Log ("Shooter cube is null");
		}
	}

	/// <summary>
	/// Builds the waiting cube under the shooter. In level 1 it is placed at its own Y and left at
	/// zero scale, so it is not visible. Other levels use the stored X/Y/Z offsets and a scale of
	/// 40.
	/// </summary>
	public static GameObject createNextShooter (int cubeType)
	{
		GameObject nextCube = GameManager.makeNewCube (cubeType);
		nextCube.transform.parent = GameManager.shooter.transform;
		nextCube.SetActive (true);
		if (LevelData.levelNo == 1) {
			nextCube.transform.localPosition = new Vector3 (0f, GameManager.firstLevelYNextShooterPos, 0f);
		} else {
			nextCube.transform.localPosition = new Vector3 (GameManager.xNextShooterPos, GameManager.yNextShooterPos, GameManager.zNextShooterPos);
		}
		if (LevelData.levelNo == 1) {
			nextCube.transform.localScale = new Vector3 (0f, 0f, 0f);
		} else {
			nextCube.transform.localScale = new Vector3 (40f, 40f, 40f);
		}
		nextCube.transform.localRotation = Quaternion.identity;
		return nextCube;
	}

	/// <summary>
	/// Swaps the main and next shooter cubes. It exits early on level 1 or when switching is
	/// disabled. The click sound is scheduled before the swap test, so it plays even when no swap
	/// happens.
	/// </summary>
	public static void switchShooters ()
	{
		if (LevelData.levelNo == 1) {
			return;
		}
		if (!InputManager.canSwitch) {
			return;
		}
		InputManager.LastShootTime = InputManager.TotalGameTime;
		GameManager.checkedForHints = false;
		GameManager.getInstance ().testCheckMatch ();
		LeanTween.delayedCall (0.5f, delegate() {
			AudioManager.PlayUIClick3 ();
		});
		// A swap is refused while one is already running, or when the current shooter is a
		// colour-swap cube or a magic ball. switchingShooterInProgress stays set for 1 s to block
		// rapid repeats.
		if (!GameManager.switchingShooterInProgress && !GameManager.shooterCube.GetComponent<Cube> ().isColorSwap && GameManager.shooterCube.GetComponent<Cube> ().cubeType != Cube.Type.Magic_Ball) {
			GameManager.blasting = true;
			GameManager.switchingShooterInProgress = true;
			LeanTween.delayedCall (1f, delegate() {
				GameManager.switchingShooterInProgress = false;
			});
			// On the first step of the level 2 tutorial, after 1 s this advances the tutorial and
			// moves the zoom icon and its helper under the step object "2_1". It then turns off
			// shooting, rotating and switching, so the player must use zoom next.
			if (LevelData.levelNo == 2 && TutorialCanvas.getInstance ().level2TutorialObj.moveNo == 0) {
				LeanTween.delayedCall (1f, delegate() {
					TutorialCanvas.getInstance ().level2TutorialObj.hideCurrentMove ();
					TutorialCanvas.getInstance ().level2TutorialObj.showNextMove ();
					Transform tutorialStep = GameObject.Find ("2_1").gameObject.transform;
					GameManager.zoomOutIcon.gameObject.transform.SetParent (tutorialStep, true);
					GameManager.getInstance ().zoomOutTutObj.gameObject.transform.SetParent (tutorialStep, true);
					GameManager.getInstance ().zoomOutTutObj.gameObject.SetActive (true);
					GameManager.zoomOutIcon.GetComponent<pulseScript> ().startPulsing ();
					InputManager.canShoot = false;
					InputManager.canRotateLeft = false;
					InputManager.canRotateRight = false;
					InputManager.canSwitch = false;
				});
			}
			LeanTween.cancel (GameManager.shooterCube);
			LeanTween.cancel (GameManager.nextShooter);
			// The swap itself runs 0.2 s later. Until then, shooterCube still refers to the old
			// cube. Animators run at double speed and are disabled after 0.6 s. blasting is
			// cleared at the same point, about 0.8 s after the call.
			LeanTween.delayedCall (0.2f, delegate() {
				LeanTween.scale (GameManager.shooterCube, new Vector3 (40f, 40f, 40f), 0.2f).setEase (LeanTweenType.easeInOutQuad);
				GameManager.shooterCube.GetComponent<Animator> ().enabled = true;
				GameManager.shooterCube.GetComponent<Animator> ().speed = 2f;
				if (LevelData.gameMode == 0) {
					GameManager.shooterCube.GetComponent<Animator> ().Play ("maintonext");
				} else {
					GameManager.shooterCube.GetComponent<Animator> ().Play ("maintonextflat");
				}
				LeanTween.delayedCall (0.6f, delegate() {
					GameManager.shooterCube.GetComponent<Animator> ().enabled = false;
				});
				GameManager.nextShooter.GetComponent<Animator> ().enabled = true;
				GameManager.nextShooter.GetComponent<Animator> ().speed = 2f;
				if (LevelData.gameMode == 0) {
					GameManager.nextShooter.GetComponent<Animator> ().Play ("nexttomain");
				} else {
					GameManager.nextShooter.GetComponent<Animator> ().Play ("nexttomainflat");
				}
				LeanTween.delayedCall (0.6f, delegate() {
					GameManager.nextShooter.GetComponent<Animator> ().enabled = false;
					GameManager.blasting = false;
				});
				// The "_ShooterCube" suffix moves to the cube that becomes the main shooter. The
				// two references are then exchanged, so the old main cube becomes nextShooter.
				if (GameManager.shooterCube.name.Contains ("_ShooterCube")) {
					GameManager.shooterCube.name = GameManager.shooterCube.name.Replace ("_ShooterCube", string.Empty);
				}
				GameManager.nextShooter.name += "_ShooterCube";
				GameObject previousShooter = GameManager.shooterCube;
				GameManager.shooterCube = GameManager.nextShooter;
				GameManager.nextShooter = previousShooter;
			});
		}
	}

	/// <summary>
	/// Promotes nextShooter to main shooter. nextShooter is not cleared here, so both fields refer
	/// to the same object until it is reassigned.
	/// </summary>
	public static void assignNextShooter ()
	{
		GameManager.shooterCube = GameManager.nextShooter;
		GameManager.shooterCube.SetActive (true);
	}

	/// <summary>
	/// Unlocks one random locked partition. It relies on at least one partition being locked,
	/// because it calls itself with a fresh random pick until it lands on one.
	/// </summary>
	public void rowUnlock ()
	{
		int partition = UnityEngine.Random.Range (0, LevelData.noOfPartitions);
		if (!rowLocked [partition]) {
			this.rowUnlock ();
		} else {
			AudioManager.PlayColumnUnlock ();
			rowLocked [partition] = false;
			for (int i = 0; i < LevelData.noOfCubeRows; i++) {
				cubes [partition, i].GetComponent<Cube> ().setActiveLocked (false);
			}
		}
	}

	/// <summary>
	/// Shows the defeat screen once every partition is locked. showingLevelEnd stops a second
	/// display, and keepPlayingCounter is raised before the screen is shown.
	/// </summary>
	public void checkForLevelEndRowLock ()
	{
		bool allLocked = true;
		for (int i = 0; i < LevelData.noOfPartitions; i++) {
			if (!rowLocked [i]) {
				allLocked = false;
				break;
			}
		}
		if (allLocked && !GameManager.showingLevelEnd) {
			this.levelEndDefeat.keepPlayingCounter++;
			this.levelEndDefeat.showLevelEndDefeat ();
			GameManager.showingLevelEnd = true;
		}
	}

	/// <summary>
	/// Move threshold is 40% of targetMoves, rounded. For 25 moves it is 10.
	/// </summary>
	private int getMoveToTriggerAt ()
	{
		return Mathf.RoundToInt (0.4f * LevelData.targetMoves);
	}

	/// <summary>
	/// Time threshold is 40% of targetTime, rounded. For 60 seconds it is 24.
	/// </summary>
	private int getTimeToTriggerAt ()
	{
		return Mathf.RoundToInt (0.4f * LevelData.targetTime);
	}

	/// <summary>
	/// Score threshold is half of the first target score. For 12000 it is 6000.
	/// </summary>
	private int getScoreForPowerUp ()
	{
		float score = 0.5f * LevelData.targetScore [0];
		return Mathf.RoundToInt (score);
	}

	/// <summary>
	/// Prompts for time levels. Nothing happens while cubes are blasting or once the first score
	/// target is reached.
	/// </summary>
	public void triggerTimeAdPowerUp ()
	{
		if (GameManager.blasting) {
			return;
		}
		if (LevelData.currentScore >= LevelData.targetScore [0]) {
			return;
		}
		// With 6 seconds or less left, the extra-moves popup is offered at most once, gated by
		// added3Moves and shownAddMoves. It appears only when a rewarded video is available.
		if (LevelData.currentTime <= 6f && !GameManager.added3Moves && !GameManager.showingLevelEnd && !vo.isPlaying && !Monetization.shownAddMoves) {
			float delay = 0f;
			if (StartScript.UnityCheckForAd (true, StartScript.adPlacementIDs.rewardedVideo)) {
				LeanTween.delayedCall (delay, delegate() {
					this.monetization.extraMovesPopUp ();
				});
			}
		} else if (LevelData.levelNo > 14 && !vo.isPlaying && !GameManager.showingLevelEnd && PlayerPrefs.GetInt ("PowerUpUsed") == 0 && !Monetization.shownPowerUpOnce) {
			// Past level 14, a power-up prompt appears once time is down to 40% of the target. The
			// score must be at most half the target and still at least 2000 short.
			if (LevelData.currentTime <= this.getTimeToTriggerAt () && LevelData.currentScore <= this.getScoreForPowerUp ()) {
				if (LevelData.targetScore [0] - LevelData.currentScore >= 2000) {
					bool hasBoostersLeft = Booster.hasBoostersLeft ();
					float powerUpDelay = 0f;
					LeanTween.delayedCall (powerUpDelay, delegate() {
						// hasBoostersLeft is read before the delayed call, so the choice of popup
						// reflects the booster count at scheduling time.
						if (hasBoostersLeft) {
							this.monetization.showPowerUpPopUp ();
						} else {
							this.jammingTime.showSuggestBuyPowerUp ();
						}
					});
				}
			} else if (LevelData.targetTime - LevelData.currentTime > 15f && PlayerPrefs.GetInt ("TriggerStartPowerPrompt") == 1) {
				PlayerPrefs.SetInt ("TriggerStartPowerPrompt", 0);
				bool hasBoostersLeft = Booster.hasBoostersLeft ();
				float promptDelay = 0f;
				LeanTween.delayedCall (promptDelay, delegate() {
					if (hasBoostersLeft) {
						this.monetization.showPowerUpPopUp ();
					} else {
						this.jammingTime.showSuggestBuyPowerUp ();
					}
				});
			}
		}
	}

	/// <summary>
	/// Called after each shot. While blasting is true it matches, destroys and shifts, then
	/// schedules itself again. The delayed calls are tied to the GameManager object, so cancelling
	/// tweens on it also drops pending rechecks.
	/// </summary>
	public void checkForMatches ()
	{
		if (this.jammingTime.rocketsBlasted) {
			return;
		}
		this.rowDestroyed = false;
		burstCounter++;
		if (!shiftingCages) {
			this.testCheckMatch ();
			this.destroyCubes ();
			this.doTheShifting ();
			// A shot that leaves no combo and no blast locks the column it hit when row locking is
			// on. It then checks whether every partition is now locked.
			if (!GameManager.blasting && matchComboCount <= 0 && LevelData.rowLockingOn) {
				AudioManager.PlayColumnLock ();
				rowLocked [InputManager.shootedColumn] = true;
				for (int i = 0; i < LevelData.noOfCubeRows; i++) {
					cubes [InputManager.shootedColumn, i].GetComponent<Cube> ().setActiveLocked (true);
				}
				this.checkForLevelEndRowLock ();
			}
		}
		if (GameManager.blasting) {
			// After a row clear, the recheck waits 1.7 s. destroyingRow is cleared at 1.701 s,
			// just after that recheck runs, so the recheck still sees it set.
			if (this.destroyingRow) {
				LeanTween.delayedCall (GameManager.instance.gameObject, 1.7f, delegate() {
					this.checkForMatches ();
				});
				LeanTween.delayedCall (GameManager.instance.gameObject, 1.701f, delegate() {
					this.destroyingRow = false;
				});
			} else {
				LeanTween.delayedCall (GameManager.instance.gameObject, 1f, delegate() {
					// Errors in the 1 s recheck are caught and logged, so a failed pass does not
					// abort the delayed call.
					try {
						this.checkForMatches ();
					} catch (Exception ex) {
						Debug.Log ("Error !" + ex);
					}
				});
			}
			// In gameMode 0, a blast outside the view zone calls zoomCamera(false), unless the
			// camera already sits at z -195.
			if (!blastingInViewZone && Camera.main.transform.position.z != -195f && LevelData.gameMode == 0) {
				zoomCamera (false);
			}
			if (!this.jammingTime.itsJammingTime) {
				// Random.Range(0, 2) gives 0 or 1, an even split between hop and dance. A combo of
				// 1 to 3 allows one reaction per settle, and 4 or more allows two. The happy sound
				// has a 1 in 3 chance.
				if (matchComboCount >= 1 && matchComboCount < 4 && this.zippyPlayedCount < 1) {
					if (UnityEngine.Random.Range (0, 2) == 0) {
						this.zipsackCharacter.hopState ();
					} else {
						this.zipsackCharacter.danceState ();
					}
					this.zippyPlayedCount++;
					if (UnityEngine.Random.Range (0, 3) < 1) {
						AudioManager.PlayZippyHappy ();
					}
				} else if (matchComboCount >= 4 && this.zippyPlayedCount < 2) {
					if (UnityEngine.Random.Range (0, 2) == 0) {
						this.zipsackCharacter.danceState ();
					} else {
						this.zipsackCharacter.hopState ();
					}
					this.zippyPlayedCount++;
				}
			}
		} else {
			// From here the board has settled. Each concrete cube's poppedThisTurn is cleared so
			// the next turn starts fresh.
			for (int j = 0; j < LevelData.noOfPartitions; j++) {
				for (int k = 0; k < LevelData.noOfCubeRows; k++) {
					if (cubes [j, k] != null && cubes [j, k].GetComponent<Cube> ().cubeType == Cube.Type.Concrete) {
						cubes [j, k].GetComponent<Concrete> ().poppedThisTurn = false;
					}
				}
			}
			if (GameManager.targetCleared) {
				if (GameManager.playingBiggerAnimation) {
					this.jammingTime.AssignSpecialForMoves ();
				} else {
					// specialCount is overwritten with 0, so the rocket path always runs here
					// after 0.3 s. The rocket path resets rocketsBlasted before firing, because
					// checkForMatches returns early while that flag is set.
					int specialCount = this.getSpecialCount ();
					specialCount = 0;
					if (specialCount <= 0) {
						LeanTween.delayedCall (0.3f, delegate() {
							this.jammingTime.rocketsBlasted = false;
							this.jammingTime.BlastTheRockets ();
							this.jammingTime.endBGParticles.SetActive (true);
						});
					} else {
						this.jammingTime.BurstAllSpecials ();
					}
				}
			}
			if (!GameManager.targetCleared && !GameManager.showingLevelEnd) {
				this.checkForLevelEnd ();
			}
			// The camera calls zoomCamera(true) unless the player has zoomed manually and is
			// currently zoomed out.
			if (GameManager.isZoomedOutMode && !GameManager.targetCleared) {
				if (GameManager.playerHasZoomed) {
					if (!GameManager.playerZoomedOutStatus) {
						zoomCamera (true);
					}
				} else {
					zoomCamera (true);
				}
			}
			if (!this.jammingTime.itsJammingTime) {
				if (!this.jammingTime.showingLevelCompletedPopUp) {
					this.zipsackCharacter.idleState ();
				}
				// A plain shot with no match shows the sad reaction. stripeCounter is reset and
				// the character returns to idle 1.1 s later.
				if (matchComboCount == 0 && !GameManager.isMagicBall && !GameManager.isColorSwap) {
					AudioManager.PlayZippySad ();
					this.zipsackCharacter.cryState ();
					LeanTween.delayedCall (1.1f, delegate() {
						stripeCounter = 0;
						this.zipsackCharacter.idleState ();
					});
				}
			}
			// Voice lines play on a time level with time left, or on a moves level not at 5, 1 or
			// 0 moves. They play only when neither end screen nor completion popup is showing.
			if (LevelData.isTimeLevel && LevelData.currentTime > 0f && !GameManager.showingLevelEnd && !this.jammingTime.showingLevelCompletedPopUp || !LevelData.isTimeLevel && LevelData.currentMoves != 5 && LevelData.currentMoves != 1 && LevelData.currentMoves != 0 && !GameManager.showingLevelEnd && !this.jammingTime.showingLevelCompletedPopUp) {
				if (matchComboCount >= 3) {
					// lastVo is used and then incremented, and it wraps after passing 4. From 4,
					// clip 4 plays, the index becomes 5, and it is reset to 0, so clips cycle 0 to
					// 4.
					vo.PlayVOEffect (this.lastVo++);
					if (this.lastVo > 4) {
						this.lastVo = 0;
					}
				}
			}
			// noBurstCounter counts consecutive settled turns without a match and resets on any
			// match.
			if (matchComboCount <= 0) {
				LevelData.noBurstCounter++;
			} else {
				LevelData.noBurstCounter = 0;
			}
			// The else-if chain shows at most one prompt per turn, in this priority: 5 moves left,
			// 3 moves left, the 40% move threshold, four dry turns, the last move, then the early
			// prompt. A 1.6 s delay keeps popups from overlapping a voice line.
			if (!LevelData.isTimeLevel) {
				if (LevelData.currentMoves == 5 && !GameManager.showingLevelEnd) {
					this.jammingTime.show5Moves ();
				} else if (LevelData.currentMoves == 3 && !GameManager.added3Moves && !GameManager.showingLevelEnd) {
					float extraMovesDelay = 0f;
					if (vo.isPlaying) {
						extraMovesDelay = 1.6f;
					}
					if (StartScript.UnityCheckForAd (true, StartScript.adPlacementIDs.rewardedVideo)) {
						LeanTween.delayedCall (extraMovesDelay, delegate() {
							this.monetization.extraMovesPopUp ();
						});
					}
				} else if (LevelData.currentMoves == this.getMoveToTriggerAt () && LevelData.currentScore <= this.getScoreForPowerUp () && !GameManager.showingLevelEnd && !Monetization.shownPowerUpOnce && PlayerPrefs.GetInt ("PowerUpUsed") == 0 && !GameManager.showingLevelEnd) {
					if (LevelData.levelNo >= 14 && LevelData.targetScore [0] - LevelData.currentScore >= 2000) {
						bool hasBoostersLeft = Booster.hasBoostersLeft ();
						float powerUpDelay = 0f;
						if (vo.isPlaying) {
							powerUpDelay = 1.6f;
						}
						LeanTween.delayedCall (powerUpDelay, delegate() {
							if (hasBoostersLeft) {
								this.monetization.showPowerUpPopUp ();
							} else {
								this.jammingTime.showSuggestBuyPowerUp ();
							}
						});
					}
				} else if (LevelData.noBurstCounter >= 4 && !Monetization.shownPowerUpOnce && PlayerPrefs.GetInt ("PowerUpUsed") == 0 && !GameManager.showingLevelEnd) {
					if (LevelData.levelNo >= 14) {
						bool hasBoosters = Booster.hasBoostersLeft ();
						if (LevelData.currentMoves > 5) {
							if (hasBoosters) {
								this.monetization.showPowerUpPopUp ();
							} else {
								this.jammingTime.showSuggestBuyPowerUp ();
							}
						}
					}
				} else if (LevelData.currentMoves == 1 && !GameManager.showingLevelEnd) {
					this.jammingTime.showLastMove ();
				} else if (LevelData.targetMoves - LevelData.currentMoves >= 3 && !Monetization.shownPowerUpOnce && PlayerPrefs.GetInt ("PowerUpUsed") == 0 && !GameManager.showingLevelEnd && PlayerPrefs.GetInt ("TriggerStartPowerPrompt") == 1) {
					PlayerPrefs.SetInt ("TriggerStartPowerPrompt", 0);
					if (LevelData.levelNo >= 14) {
						bool hasBoostersLeft = Booster.hasBoostersLeft ();
						float promptDelay = 0f;
						if (vo.isPlaying) {
							promptDelay = 1.6f;
						}
						LeanTween.delayedCall (promptDelay, delegate() {
							if (hasBoostersLeft) {
								this.monetization.showPowerUpPopUp ();
							} else {
								this.jammingTime.showSuggestBuyPowerUp ();
							}
						});
					}
				}
			}
			// Per-turn combo and shot-type state is reset only after the prompts above have read
			// matchComboCount.
			this.zippyPlayedCount = 0;
			matchComboCount = 0;
			directMatch = false;
			GameManager.isMagicBall = false;
			GameManager.isColorSwap = false;
			// Boss turns fire once lastCageAddCounter exceeds 2, and the counter is then reset.
			// blasting is held true through the sequence. Timeline: 0.5 s zoom, 1.5 s gulp and add
			// an invisible element, 2.5 s idle, 3.5 s release and restore the zoom.
			if (LevelData.levelNo == GameManager.FROWN_CLOWN_BOSS_LEVEL && this.lastCageAddCounter > 2 && !GameManager.showingObjective && !GameManager.showingLevelEnd) {
				this.lastCageAddCounter = 0;
				GameManager.blasting = true;
				LeanTween.delayedCall (0.5f, delegate() {
					zoomCamera (false);
				});
				LeanTween.delayedCall (1.5f, delegate() {
					EvilFrownClown.getInstance ().gulpState ();
					this.addInvisibleElement ();
				});
				LeanTween.delayedCall (2.5f, delegate() {
					EvilFrownClown.getInstance ().idleState ();
				});
				LeanTween.delayedCall (3.5f, delegate() {
					GameManager.blasting = false;
					if (GameManager.playerHasZoomed) {
						if (!GameManager.playerZoomedOutStatus) {
							zoomCamera (true);
						}
					} else {
						zoomCamera (true);
					}
				});
			}
			// This boss only plays its animation and spin sound. It does not hold blasting or
			// change the camera.
			if (LevelData.levelNo == GameManager.KING_PIN_BOSS_LEVEL && this.lastCageAddCounter > 2 && !GameManager.showingObjective && !GameManager.showingLevelEnd) {
				this.lastCageAddCounter = 0;
				LeanTween.delayedCall (1.5f, delegate() {
					EvilKingPin.getInstance ().idleState ();
				});
				LeanTween.delayedCall (2.5f, delegate() {
					this.audioManagerObj.GetComponent<AudioManager> ().playKingBossSpinSound ();
					EvilKingPin.getInstance ().wheelSpinPerspState ();
				});
			}
			// With 11 or more concrete cubes on the board, the boss skips its turn and returns
			// early after updating positions. The counter is not reset, so it tries again on the
			// next settle.
			if (LevelData.levelNo == GameManager.PEAKY_PIRATE_BOSS_LEVEL && this.lastCageAddCounter > 2 && !GameManager.showingObjective && !GameManager.showingLevelEnd) {
				bool tooMuchConcrete = false;
				int concreteCount = 0;
				for (int l = 0; l < LevelData.noOfPartitions; l++) {
					for (int m = 0; m < LevelData.noOfCubeRows; m++) {
						if (cubes [l, m].GetComponent<Cube> ().cubeType == Cube.Type.Concrete) {
							concreteCount++;
						}
					}
				}
				if (concreteCount >= 11) {
					tooMuchConcrete = true;
				}
				if (tooMuchConcrete) {
					this.updateCubePositions ();
					return;
				}
				this.lastCageAddCounter = 0;
				GameManager.blasting = true;
				bool currentlyZoomedOut = false;
				// currentlyZoomedOut is shared by both closures. It is recorded at 0.5 s, before
				// zoomCamera(false), and read at 1.5 s when the concrete is added.
				LeanTween.delayedCall (0.5f, delegate() {
					currentlyZoomedOut = GameManager.isZoomedOutMode;
					zoomCamera (false);
					this.audioManagerObj.GetComponent<AudioManager> ().playPeakingBossConcreteSound ();
				});
				LeanTween.delayedCall (1.5f, delegate() {
					EvilPeakyPirate.getInstance ().happyState ();
					this.addConcreteElement (currentlyZoomedOut);
				});
				LeanTween.delayedCall (2.5f, delegate() {
					EvilPeakyPirate.getInstance ().idleState ();
				});
				LeanTween.delayedCall (3.5f, delegate() {
					GameManager.blasting = false;
					if (GameManager.playerHasZoomed) {
						if (!GameManager.playerZoomedOutStatus) {
							zoomCamera (true);
						}
					} else {
						zoomCamera (true);
					}
				});
			}
			// Same capture pattern: the zoom state is recorded at 0.5 s and the cage is added at
			// 1.5 s. Idle and release happen together at 3.5 s.
			if (LevelData.levelNo == GameManager.SILLY_SPOOL_BOSS_LEVEL && this.lastCageAddCounter > 2 && !GameManager.showingObjective && !GameManager.showingLevelEnd) {
				this.lastCageAddCounter = 0;
				GameManager.blasting = true;
				bool currentlyZoomedOut = false;
				LeanTween.delayedCall (0.5f, delegate() {
					currentlyZoomedOut = GameManager.isZoomedOutMode;
					zoomCamera (false);
				});
				LeanTween.delayedCall (1.5f, delegate() {
					this.audioManagerObj.GetComponent<AudioManager> ().playSillyBossStitchSound ();
					EvilSillySpool.getInstance ().magicState ();
					this.addCageElement (currentlyZoomedOut);
				});
				LeanTween.delayedCall (3.5f, delegate() {
					EvilSillySpool.getInstance ().idleState ();
					GameManager.blasting = false;
					if (GameManager.playerHasZoomed) {
						if (!GameManager.playerZoomedOutStatus) {
							zoomCamera (true);
						}
					} else {
						zoomCamera (true);
					}
				});
			}
			// The row lock is added at 2 s, after the magic animation starts at 0.5 s. Control
			// returns at 4 s.
			if (LevelData.levelNo == GameManager.WICKED_WOODY_BOSS_LEVEL && this.lastCageAddCounter > 2 && !GameManager.showingObjective && !GameManager.showingLevelEnd) {
				this.lastCageAddCounter = 0;
				GameManager.blasting = true;
				bool currentlyZoomedOut = false;
				LeanTween.delayedCall (0.5f, delegate() {
					currentlyZoomedOut = GameManager.isZoomedOutMode;
					zoomCamera (false);
					EvilWickedWoody.getInstance ().magicState ();
					this.audioManagerObj.GetComponent<AudioManager> ().playWoodyBossLockSound ();
				});
				LeanTween.delayedCall (2f, delegate() {
					this.addRowLock (currentlyZoomedOut);
				});
				LeanTween.delayedCall (4f, delegate() {
					EvilWickedWoody.getInstance ().idleState ();
					GameManager.blasting = false;
					if (GameManager.playerHasZoomed) {
						if (!GameManager.playerZoomedOutStatus) {
							zoomCamera (true);
						}
					} else {
						zoomCamera (true);
					}
				});
			}
			if (LevelData.levelNo == GameManager.CHUBBY_CHIEF_BOSS_LEVEL && this.lastCageAddCounter > 2 && !GameManager.showingObjective && !GameManager.showingLevelEnd) {
				this.lastCageAddCounter = 0;
				GameManager.blasting = true;
				LeanTween.delayedCall (0.5f, delegate() {
					zoomCamera (false);
				});
				LeanTween.delayedCall (1.5f, delegate() {
					EvilChubbyChief.getInstance ().capoieraState ();
				});
				LeanTween.delayedCall (2.5f, delegate() {
					// Random.Range(0, 2) picks a cage or concrete with equal chance. Both are
					// added with false, without the recorded zoom state.
					int bossAction = UnityEngine.Random.Range (0, 2);
					if (bossAction == 0) {
						this.addCageElement (false);
					} else if (bossAction == 1) {
						this.addConcreteElement (false);
					}
				});
				LeanTween.delayedCall (4f, delegate() {
					EvilChubbyChief.getInstance ().idleState ();
				});
				LeanTween.delayedCall (5f, delegate() {
					GameManager.blasting = false;
					if (GameManager.playerHasZoomed) {
						if (!GameManager.playerZoomedOutStatus) {
							zoomCamera (true);
						}
					} else {
						zoomCamera (true);
					}
				});
			}
			// Positions are refreshed at the end of every settled turn that does not take the
			// concrete early return above.
			this.updateCubePositions ();
		}
	}
}
