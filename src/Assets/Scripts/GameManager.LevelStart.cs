/*
 * Prepares GameManager for the start of a level and plays its opening sequence. decideModeOnLevel
 * reads LevelData to choose wheel or flat layout values, resize the flat base pieces, and set up
 * the objective HUD; initVariables resets per-level flags and looks up scene objects by name.
 * showObjective schedules the intro as a timeline of LeanTween delayed calls, so the order of
 * events depends on their delays rather than on call order. On boss levels, the first visit stops
 * early behind a PlayerPrefs flag, and continueGameAfterBossIntro finishes cube placement and
 * camera zoom later and records that the intro was seen.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public partial class GameManager : MonoBehaviour {

	/// <summary>
	/// Non-boss timeline: Zipsack moves out and the camera zooms at 0.5s, Zipsack idles at 0.75s,
	/// and placeCubes and startButtonEffect both run at 1s. Boss timeline: Zipsack hops to centre
	/// at once, the boss centres at 1.5s and Zipsack pushes left at 2s. Then either the first-visit
	/// intro branch returns early, or cubes are placed at 3s, both characters move out at 4s and
	/// they idle at 5s.
	/// </summary>
	private void showObjective(){
		// The switch to the gameplay state is passed as the callback to disableLoading instead of
		// being done here, so it happens whenever that call invokes it.
		StartScript.getInstance ().loadingObj.disableLoading (() => {
			StartScript.getInstance().setGameState(StartScript.gameStates.inGameState);
			StartScript.getInstance().setInGameState (StartScript.inGameStates.gamePlay);
		});


		AudioManager.PlayTransition();
		AudioManager.PlayInGameBGMusic ();

		// Each boss level constant maps to one boss singleton. This chain tests levelNo, not
		// isBossLevel, so a level matching none of the constants animates no boss.
		if (LevelData.levelNo == FROWN_CLOWN_BOSS_LEVEL) {
			EvilFrownClown.getInstance().animateEvilBlockHead();
		} else if (LevelData.levelNo == KING_PIN_BOSS_LEVEL) {
			EvilKingPin.getInstance().animateEvilBlockHead();
		} else if (LevelData.levelNo == PEAKY_PIRATE_BOSS_LEVEL) {
			EvilPeakyPirate.getInstance().animateEvilBlockHead();
		} else if (LevelData.levelNo == SILLY_SPOOL_BOSS_LEVEL) {
			EvilSillySpool.getInstance().animateEvilBlockHead();
		} else if (LevelData.levelNo == WICKED_WOODY_BOSS_LEVEL) {
			EvilWickedWoody.getInstance().animateEvilBlockHead();
		} else if (LevelData.levelNo == CHUBBY_CHIEF_BOSS_LEVEL) {
			EvilChubbyChief.getInstance().animateEvilBlockHead();
		}

		// Scheduled the same way on both the boss and non-boss paths, before the branch.
		LeanTween.delayedCall (1f, () => {
			startButtonEffect();	
		});

		if (!isBossLevel) {
			zipsackCharacter.animateZipsack ();

			// Both branches schedule placeCubes after one second; the int 1 converts to the same
			// float delay. After placing, any LeanTween tweens on this manager's gameObject are
			// cancelled.
			if (LevelData.gameMode == 0) {
				LeanTween.delayedCall (1f, () => {
					placeCubes();
					LeanTween.cancel(gameObject);
				});
			} else {
				LeanTween.delayedCall (1, () => {
					placeCubes();
					LeanTween.cancel(gameObject);
				});
			}

				// zoomCamera runs right after the inner idle call is scheduled, so the zoom starts
				// at 0.5s and the idle follows at 0.75s.
				LeanTween.delayedCall (0.5f, () => {
					zipsackCharacter.takeToActiveZoomedOutPositionFromStart();

					LeanTween.delayedCall(0.25f, () => {

						zipsackCharacter.idleState();

					});

					zoomCamera(false);
				});
		} else {
			// Restores normal game speed before the boss intro animations start.
			Time.timeScale = 1f;

			zipsackCharacter.hopState ();
			zipsackCharacter.bringToCenter ();
			zipsackCharacter.animateZipsack ();

			LeanTween.delayedCall (1.5f, () => {
				if (LevelData.levelNo == FROWN_CLOWN_BOSS_LEVEL) {
					EvilFrownClown.getInstance().bringToCenter();
				} else if (LevelData.levelNo == KING_PIN_BOSS_LEVEL) {
					EvilKingPin.getInstance().bringToCenter();
				} else if (LevelData.levelNo == PEAKY_PIRATE_BOSS_LEVEL) {
					EvilPeakyPirate.getInstance().bringToCenter();
				} else if (LevelData.levelNo == SILLY_SPOOL_BOSS_LEVEL) {
					EvilSillySpool.getInstance().bringToCenter();
				} else if (LevelData.levelNo == WICKED_WOODY_BOSS_LEVEL) {
					EvilWickedWoody.getInstance().bringToCenter();
				} else if (LevelData.levelNo == CHUBBY_CHIEF_BOSS_LEVEL) {
					EvilChubbyChief.getInstance().bringToCenter();
				}
			});

			LeanTween.delayedCall (2f, () => {
				zipsackCharacter.pushToLeftAndRotate ();
			});

			// GetInt returns 0 for a missing key, so the first visit to each boss level takes this
			// branch; for levelNo 7 the key is "BOSS7INTRO". continueGameAfterBossIntro later
			// stores 1 under the same key.
			if(PlayerPrefs.GetInt("BOSS"+LevelData.levelNo+"INTRO")==0) {
				InputManager.waitingForTutorial=false;

				// Only four bosses open a tutorial panel. The other two boss levels still return
				// below, so their cubes are also placed only by continueGameAfterBossIntro.
				if(LevelData.levelNo==PEAKY_PIRATE_BOSS_LEVEL) {
					LeanTween.delayedCall(2f,()=>
					                      {
						TutorialCanvas.getInstance().level20TutorialObj.gameObject.SetActive(true);
						TutorialCanvas.getInstance().level20TutorialObj.showNextMove();
						
					});
					
				} else if(LevelData.levelNo==SILLY_SPOOL_BOSS_LEVEL) {
					LeanTween.delayedCall(2f,()=>
					                      {
						TutorialCanvas.getInstance().level40TutorialObj.gameObject.SetActive(true);
						TutorialCanvas.getInstance().level40TutorialObj.showNextMove();
						
					});
					
				} else if(LevelData.levelNo==WICKED_WOODY_BOSS_LEVEL) {
					LeanTween.delayedCall(2f,()=>
					                      {
						TutorialCanvas.getInstance().level60TutorialObj.gameObject.SetActive(true);
						TutorialCanvas.getInstance().level60TutorialObj.showNextMove();
						
					});
					
				} else if(LevelData.levelNo==KING_PIN_BOSS_LEVEL) {
					LeanTween.delayedCall(2f,()=>
					                      {
						TutorialCanvas.getInstance().level80TutorialObj.gameObject.SetActive(true);
						TutorialCanvas.getInstance().level80TutorialObj.showNextMove();
						
					});
					
				}

				// Turned off after 0.05s and turned back on at the start of
				// continueGameAfterBossIntro.
				LeanTween.delayedCall(0.05f, () => {
					InputManager.getInstance().setAnimateableObj(false);
				});

				// Skips the 3s cube placement and the 4s zoom below; continueGameAfterBossIntro
				// runs the same steps on a shorter clock.
				return;
			}

			// Delayed to 3s so the cubes appear after the boss centres at 1.5s and Zipsack pushes
			// left at 2s.
			if (LevelData.gameMode == 0) {
				LeanTween.delayedCall (3f, () => {
					placeCubes();
					LeanTween.cancel(gameObject);
				});
			} else {
				LeanTween.delayedCall (3, () => {
					placeCubes();
					LeanTween.cancel(gameObject);
				});
			}

			// Both characters move to their zoomed-out positions together and idle one second
			// later. King Pin uses wheelSpinPerspState in place of idleState.
			LeanTween.delayedCall (4f, () => {

				ZipsackInGame.getInstance().takeToActiveZoomedOutPositionBoss();

				if (LevelData.levelNo == FROWN_CLOWN_BOSS_LEVEL) {
					EvilFrownClown.getInstance().takeToActiveZoomedOutPosition();

					LeanTween.delayedCall(1f, () => {
						ZipsackInGame.getInstance().idleState();
						EvilFrownClown.getInstance().idleState();
					});
				} else if (LevelData.levelNo == KING_PIN_BOSS_LEVEL) {
					EvilKingPin.getInstance().takeToActiveZoomedOutPosition();

					LeanTween.delayedCall(1f, () => {
						ZipsackInGame.getInstance().idleState();
						EvilKingPin.getInstance().wheelSpinPerspState();
					});
				} else if (LevelData.levelNo == PEAKY_PIRATE_BOSS_LEVEL) {
					EvilPeakyPirate.getInstance().takeToActiveZoomedOutPosition();

					LeanTween.delayedCall(1f, () => {
						ZipsackInGame.getInstance().idleState();
						EvilPeakyPirate.getInstance().idleState();
					});
				} else if (LevelData.levelNo == SILLY_SPOOL_BOSS_LEVEL) {
					EvilSillySpool.getInstance().takeToActiveZoomedOutPosition();

					LeanTween.delayedCall(1f, () => {
						ZipsackInGame.getInstance().idleState();
						EvilSillySpool.getInstance().idleState();
					});
				} else if (LevelData.levelNo == WICKED_WOODY_BOSS_LEVEL) {
					EvilWickedWoody.getInstance().takeToActiveZoomedOutPosition();

					LeanTween.delayedCall(1f, () => {
						ZipsackInGame.getInstance().idleState();
						EvilWickedWoody.getInstance().idleState();
					});
				} else if (LevelData.levelNo == CHUBBY_CHIEF_BOSS_LEVEL) {
					EvilChubbyChief.getInstance().takeToActiveZoomedOutPosition();
					
					LeanTween.delayedCall(1f, () => {
						ZipsackInGame.getInstance().idleState();
						EvilChubbyChief.getInstance().idleState();
					});
				}

				zoomCamera(false);
			});
		}
	}

	/// <summary>
	/// Resumes a boss intro that showObjective stopped early. It re-enables the animateable flag,
	/// places cubes on a zero-delay call, moves the characters out and zooms at 2s, and sets them
	/// idle at 3s. The PlayerPrefs flag is written immediately, before any of those delayed calls
	/// run.
	/// </summary>
	public void continueGameAfterBossIntro() {
		InputManager.getInstance().setAnimateableObj(true);

		if (LevelData.gameMode == 0) {
			// A zero delay still hands placeCubes to LeanTween instead of calling it inline; the
			// int 0 in the else branch is the same delay.
			LeanTween.delayedCall (0f, () => {
				placeCubes();
				LeanTween.cancel(gameObject);
			});
		} else {
			LeanTween.delayedCall (0, () => {
				placeCubes();
				LeanTween.cancel(gameObject);
			});
		}
		
		LeanTween.delayedCall (2f, () => {
			
			ZipsackInGame.getInstance().takeToActiveZoomedOutPositionBoss();
			
			if (LevelData.levelNo == FROWN_CLOWN_BOSS_LEVEL) {
				EvilFrownClown.getInstance().takeToActiveZoomedOutPosition();
				
				LeanTween.delayedCall(1f, () => {
					ZipsackInGame.getInstance().idleState();
					EvilFrownClown.getInstance().idleState();
				});
			} else if (LevelData.levelNo == KING_PIN_BOSS_LEVEL) {
				EvilKingPin.getInstance().takeToActiveZoomedOutPosition();
				
				LeanTween.delayedCall(1f, () => {
					ZipsackInGame.getInstance().idleState();
					EvilKingPin.getInstance().wheelSpinPerspState();
				});
			} else if (LevelData.levelNo == PEAKY_PIRATE_BOSS_LEVEL) {
				EvilPeakyPirate.getInstance().takeToActiveZoomedOutPosition();
				
				LeanTween.delayedCall(1f, () => {
					ZipsackInGame.getInstance().idleState();
					EvilPeakyPirate.getInstance().idleState();
				});
			} else if (LevelData.levelNo == SILLY_SPOOL_BOSS_LEVEL) {
				EvilSillySpool.getInstance().takeToActiveZoomedOutPosition();
				
				LeanTween.delayedCall(1f, () => {
					ZipsackInGame.getInstance().idleState();
					EvilSillySpool.getInstance().idleState();
				});
			} else if (LevelData.levelNo == WICKED_WOODY_BOSS_LEVEL) {
				EvilWickedWoody.getInstance().takeToActiveZoomedOutPosition();
				
				LeanTween.delayedCall(1f, () => {
					ZipsackInGame.getInstance().idleState();
					EvilWickedWoody.getInstance().idleState();
				});
			} else if (LevelData.levelNo == CHUBBY_CHIEF_BOSS_LEVEL) {
				EvilChubbyChief.getInstance().takeToActiveZoomedOutPosition();
				
				LeanTween.delayedCall(1f, () => {
					ZipsackInGame.getInstance().idleState();
					EvilChubbyChief.getInstance().idleState();
				});
			}
			
			zoomCamera(false);
		});

		// From now on, showObjective takes the timed boss path for this level instead of stopping
		// for the intro.
		PlayerPrefs.SetInt("BOSS"+LevelData.levelNo+"INTRO",1);
	}
	
	/// <summary>
	/// Runs per level so that shooting, rotating and switching are all allowed again, and the
	/// level-end, blasting, extra-moves and target-cleared flags start false. GameObject.Find
	/// returns null when no active object has that name.
	/// </summary>
	private void initVariables(){
		theGameWheel = GameObject.Find ("TheGameWheel");
		shooter = GameObject.Find ("Shooter");
		cameras = GameObject.Find ("FGCameras");
		showingLevelEnd = false;

		StartScript.shouldLoadLevelMap = false;
		StartScript.shouldLoadNextLevel = false;

		InputManager.canShoot = true;
		InputManager.canRotateLeft = true;
		InputManager.canRotateRight = true;
		InputManager.canSwitch = true;
		blasting = false;

		added3Moves = false;
		targetCleared = false;

		// In flat mode the zoom-out control is hidden by deactivating its parent.
		if (LevelData.gameMode == 1) {
			zoomOutIcon.transform.parent.gameObject.SetActive(false);//when flat level , this should be off by default
		}
	}

	/// <summary>
	/// Flat mode only. For each column whose row-0 cube is one of the three invisible types, it
	/// walks upward through consecutive invisible cubes and shows a faint grey background cell
	/// behind each one. For example, with rows 0 and 1 invisible and row 2 normal, flatBGCubes[i,0]
	/// and [i,1] are activated. The loop starts j at -1 so that j+1 indexes from row 0, and it
	/// stops at the first visible cube or at noOfCubeRows.
	/// </summary>
	public void checkDefaultHighlighter(){
		if (LevelData.gameMode == 1) {

            // One instantiated sprite is shared by every cell set below.
            var defGray4x =
                Instantiate(Resources.Load<Sprite>("Sprites/BlockPattern/SingleCubeInvis"));

            baseToFirst.SetActive(true);
			baseAnchor.SetActive(true);
			for (int i = 0; i < LevelData.noOfPartitions; i++) {
				if(cubes[i,0].GetComponent<Cube>().cubeType==Cube.Type.Invisible ||
				   cubes[i,0].GetComponent<Cube>().cubeType==Cube.Type.Invisible_Blocker||
				   cubes[i,0].GetComponent<Cube>().cubeType==Cube.Type.Invisible_Seperator)
				{
					for(int j=-1;j+1<LevelData.noOfCubeRows && (cubes[i,j+1].GetComponent<Cube>().cubeType==Cube.Type.Invisible || cubes[i,j+1].GetComponent<Cube>().cubeType==Cube.Type.Invisible_Blocker||cubes[i,j+1].GetComponent<Cube>().cubeType==Cube.Type.Invisible_Seperator);j++)
					{
						flatBGCubes[i,j+1].SetActive(true);
						flatBGCubes[i,j+1].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite=defGray4x;
						// A mid grey with alpha 30/255, about 12% opacity.
						flatBGCubes[i,j+1].transform.GetChild(0).GetComponent<SpriteRenderer>().color=
							new Color(129f/255f,129f/255f,129f/255f,30f/255f);
					}
				}
			}
		}
	}

	private void checkFlatHighlighter(){

	}

	/// <summary>
	/// Resets the frozen counter, then applies the wheel or flat layout, initialises the HUD, and
	/// fills the objective panel for the level's targetMode. It ends by hiding the boss canvas.
	/// </summary>
	public void decideModeOnLevel(){

		LevelData.currentFrozen = 0;

		// Wheel mode is configured from a table keyed by partition count and row count. More rows
		// give smaller scales: 12 partitions with 3 rows get 75 and 25, with 5 rows 40 and 12. A
		// combination not listed leaves defaultScale, incrementScale, defaultPosition,
		// incrPosition and centerCircleScale unchanged.
		if (LevelData.gameMode ==0) {
			columnOnTop = 0;
			wheelModeGameObj.SetActive(true);
			flatPatternBase.SetActive(false);

			if(LevelData.noOfPartitions==9 && LevelData.noOfCubeRows==3) {
				defaultScale = 75f;
				incrementScale = 25f;	
				
				defaultPosition = 6.5f;
				incrPosition = 3.8f;


				centerCircleScale=new Vector3(1.15f,1.15f,0);
			} else if(LevelData.noOfPartitions==9 && LevelData.noOfCubeRows==4) {
				defaultScale=55f;
				incrementScale=18f;
				
				defaultPosition=6.1f;
				incrPosition=2.5f;

				
				centerCircleScale=new Vector3(1.15f,1.15f,0);
				
			} else if(LevelData.noOfPartitions==12 && LevelData.noOfCubeRows==3) {
				defaultScale=75f;
				incrementScale=25f;
				
				defaultPosition=6.7f;
				incrPosition=3.6f;
				
				centerCircleScale=new Vector3(1.15f,1.15f,0);
				
			} else if(LevelData.noOfPartitions==12 && LevelData.noOfCubeRows==4) {
				defaultScale=50f;
				incrementScale=16f;
				
				defaultPosition=6.2f;
				incrPosition=2.6f;
				
				centerCircleScale=new Vector3(1.14f,1.14f,0);
				
			} else if(LevelData.noOfPartitions==12 && LevelData.noOfCubeRows==5) {
				defaultScale=40f;
				incrementScale=12f;
				
				defaultPosition=5.75f;
				incrPosition=1.7f;
				
				centerCircleScale=new Vector3(1.13f,1.13f,0);
				
			} else if(LevelData.noOfPartitions==15 && LevelData.noOfCubeRows==3) {
				defaultScale=60f;
				incrementScale=25f;
				
				defaultPosition=6.7f;
				incrPosition=3.45f;
				
				centerCircleScale=new Vector3(1.15f,1.15f,0);
				
			} else if(LevelData.noOfPartitions==15 && LevelData.noOfCubeRows==4) {
				defaultScale=50f;
				incrementScale=14f;
				
				defaultPosition=6.25f;
				incrPosition=2.55f;

				
				centerCircleScale=new Vector3(1.14f,1.14f,0);
				
			} else if(LevelData.noOfPartitions==15 && LevelData.noOfCubeRows==5) {
				defaultScale=40f;
				incrementScale=12f;
				
				defaultPosition=5.7f;
				incrPosition=1.7f;

				
				centerCircleScale=new Vector3(1.13f,1.13f,0);
				
			} else if(LevelData.noOfPartitions==18 && LevelData.noOfCubeRows==5) {
				defaultScale=35f;
				incrementScale=12f;
				
				defaultPosition=5.8f;
				incrPosition=1.7f;

				
				centerCircleScale=new Vector3(1.14f,1.14f,0);
				
			} else if(LevelData.noOfPartitions==18 && LevelData.noOfCubeRows==4) {
				defaultScale=42f;
				incrementScale=16f;
				
				defaultPosition=6.2f;
				incrPosition=2.6f;
				
				centerCircleScale=new Vector3(1.13f,1.13f,0);
				
			} else if(LevelData.noOfPartitions==21 && LevelData.noOfCubeRows==5) {
				defaultScale=25f;
				incrementScale=16f;
				
				defaultPosition=5.5f;
				incrPosition=1.7f;
				
				centerCircleScale=new Vector3(1.15f,1.15f,0);
				
			} else if(LevelData.noOfPartitions==18 && LevelData.noOfCubeRows==3) {
				defaultScale=50f;
				incrementScale=25f;
				
				defaultPosition=6.6f;
				incrPosition=3.5f;
				
				centerCircleScale=new Vector3(1.15f,1.15f,0);
				
			}

			// The centre circle starts at zero scale; the size chosen above is kept separately in
			// centerCircleScale.
			centerCircle.transform.localScale=Vector3.zero;
			shooterScale=65;
			
			// Hides every highlighter, then shows the one for this partition count on a zero-delay
			// call. Only 12, 15 and 18 partitions have a highlighter; 9 and 21 stay hidden.
			hideHighlighter ();
			LeanTween.delayedCall (0, () => {
				showHighlighter ();
			});
		} else if (LevelData.gameMode ==1) {

			flatBaseSprite = Resources.Load<GameObject>("Sprites/BlockPattern/SingleCube");

			// Integer division gives the middle column: 7 partitions makes it 3, the centre of
			// columns 0 to 6.
			columnOnTop = LevelData.noOfPartitions/2;
			wheelModeGameObj.SetActive(false);
			FlatBase1.SetActive(true);
            FlatBase2.SetActive(true);
			flatPatternBase.SetActive(true);
                
                // localPosition and localScale return Vector3 copies, so they are edited here and
                // written back to the transforms further down; editing a copy alone would not move
                // anything.
                Vector3 FlatBase1Pos = FlatBase1.transform.localPosition;
                Vector3 FlatBase2Pos = FlatBase2.transform.localPosition;

                Vector3 FlatBase1Scl = FlatBase1.transform.localScale;
                Vector3 FlatBase2Scl = FlatBase2.transform.localScale;

                Vector3 flatBasePos = flatBase.transform.localPosition;
                Vector3 flatBaseScl = flatBase.transform.localScale;

                Vector3 baseToFirstScl = baseToFirst.transform.localScale;
                Vector3 baseToFirstPos = baseToFirst.transform.localPosition;

			// Each two extra columns move defaultPositionX left by 2.6. As a result,
			// defaultPositionX plus (noOfPartitions/2) times incrPositionX is 1.25 for every
			// listed count; for 7 columns, -6.55 + 3 × 2.6 = 1.25. FlatBase1 and FlatBase2 are
			// repositioned only for 7, 9 and 11 columns.
			if (LevelData.noOfPartitions == 3) {
				defaultPositionX = -1.35f;

                    flatBaseScl.x = 6.2f;

			}
			else if (LevelData.noOfPartitions == 5) {
				defaultPositionX = -3.95f;

                    flatBaseScl.x = 10.2f;
			}
			else if (LevelData.noOfPartitions == 7) {
				defaultPositionX = -6.55f;

                    flatBaseScl.x = 14.3f;

                    FlatBase1Pos.x = -6.48f;
                    FlatBase2Pos.x = 9.1f;
                    FlatBase1Scl.x = 2.1f;
                    FlatBase2Scl.x = 2.1f;
                    
                }
			else if (LevelData.noOfPartitions == 9) {
				defaultPositionX = -9.15f;

                    flatBaseScl.x = 18.3f;

                    FlatBase1Pos.x = -9.07f;
                    FlatBase2Pos.x = 11.57f;
                    FlatBase1Scl.x = 2.1f;
                    FlatBase2Scl.x = 2.1f;
                    
                }
			else if (LevelData.noOfPartitions == 11) {
				defaultPositionX = -11.75f;

                    flatBaseScl.x = 22.4f;

                    FlatBase1Pos.x = -11.66f;
                    FlatBase2Pos.x = 14.28f;
                    FlatBase1Scl.x = 2.1f;
                    FlatBase2Scl.x = 2.1f;
                }

			// More rows lower defaultPositionY, from 8.7 at 3 rows to 3.2 at 7. The 3-row case
			// leaves pointerHintPosY and baseToFirst unchanged, and the 3- and 7-row cases keep
			// the side bases' scene height.
			if (LevelData.noOfCubeRows == 3) {
				defaultPositionY = 8.7f;

                    flatBasePos.y = 10.75f;

                    flatBaseScl.y = 5.1f;
                    
                }
			else if (LevelData.noOfCubeRows == 4) {
				defaultPositionY = 7.9f;
				pointerHintPosY=2;

                    flatBasePos.y = 11;

                    flatBaseScl.y = 6.8f;

                    baseToFirstPos.y = -0.063f;

                    FlatBase1Scl.y = 9.1f;
                    FlatBase2Scl.y = 9.1f;

                }
			else if (LevelData.noOfCubeRows == 5) {
				defaultPositionY = 6.2f;
				pointerHintPosY=0;

                    flatBasePos.y = 10.4f;

                    flatBaseScl.y = 8.5f;

                    baseToFirstPos.y = -0.092f;

                    FlatBase1Scl.y = 9.75f;
                    FlatBase2Scl.y = 9.75f;
                    
                }
			else if (LevelData.noOfCubeRows == 6) {
				defaultPositionY = 5;
				pointerHintPosY=0;

                    flatBasePos.y = 10.25f;

                    flatBaseScl.y = 10.2f;

                    baseToFirstPos.y = -0.111f;

                    FlatBase1Scl.y = 11.37f;
                    FlatBase2Scl.y = 11.37f;
                }
			else if (LevelData.noOfCubeRows == 7) {
				defaultPositionY = 3.2f;
				pointerHintPosY=-1.87f;

                    flatBasePos.y = 9.5f;

                    flatBaseScl.y = 11.8f;

                    baseToFirstPos.y = -0.143f;
                }

                // Writes back all the edited copies, including the ones no branch changed.
                flatBase.transform.localPosition = flatBasePos;
                flatBase.transform.localScale = flatBaseScl;

                baseToFirst.transform.localPosition = baseToFirstPos;
                baseToFirst.transform.localScale = baseToFirstScl;

                FlatBase1.transform.localPosition = FlatBase1Pos;
                FlatBase2.transform.localPosition = FlatBase2Pos;

                FlatBase1.transform.localScale = FlatBase1Scl;
                FlatBase2.transform.localScale = FlatBase2Scl;

            // Flat mode uses fixed scale steps, X and Y spacing, and shooter size for every grid
            // size, and moves the shooter to a fixed world position.
            defaultScale = 50f;
			incrementScale = 12f;
			incrPositionX=2.6f;
			incrPositionY=2.15f;
			shooterScale=73;
            shooter.transform.position=new Vector3(0.5f,-1.2f,0);
		}

		CanvasHUDS.initialize ();

		//objectives
		if (LevelData.targetMode == 0) {
			// Each targetMode from 0 to 3 turns on exactly one of the four objective panels and
			// turns off the other three.
			objectivesDisplay.scoreText.gameObject.SetActive (true);
			objectivesDisplay.frozenDisplay.gameObject.SetActive (false);
			objectivesDisplay.BED.gameObject.SetActive(false);
			objectivesDisplay.Collect.gameObject.SetActive(false);
		} else if (LevelData.targetMode == 1) {
			objectivesDisplay.scoreText.gameObject.SetActive (false);
			objectivesDisplay.frozenDisplay.gameObject.SetActive (true);
			objectivesDisplay.BED.gameObject.SetActive(false);
			objectivesDisplay.Collect.gameObject.SetActive(false);
			// This always shows 0 at level start, because currentFrozen is reset at the top of
			// this method.
			objectivesDisplay.frozenDisplay.GetComponentInChildren<Text>().text = LevelData.currentFrozen + "";
		} else if (LevelData.targetMode == 2) {
			objectivesDisplay.scoreText.gameObject.SetActive (false);
			objectivesDisplay.frozenDisplay.gameObject.SetActive (false);
			objectivesDisplay.BED.gameObject.SetActive(true);
			objectivesDisplay.Collect.gameObject.SetActive(false);

			// Each of the three slots is shown only when its target is above 0. Its tick starts
			// hidden and its label shows the target count.
			if (LevelData.targetElementsBED[0] > 0) {
				objectivesDisplay.BEDObjective[0].gameObject.SetActive(true);
				objectivesDisplay.BEDObjectiveText[0].gameObject.SetActive(true);
				objectivesDisplay.BEDObjectiveTick[0].gameObject.SetActive(false);

				objectivesDisplay.BEDObjectiveText[0].gameObject.GetComponent<Text>().text = LevelData.targetElementsBED[0] + "";
			} else {
				objectivesDisplay.BEDObjective[0].gameObject.SetActive(false);
			}

			if (LevelData.targetElementsBED[1] > 0) {
				objectivesDisplay.BEDObjective[1].gameObject.SetActive(true);
				objectivesDisplay.BEDObjectiveText[1].gameObject.SetActive(true);
				objectivesDisplay.BEDObjectiveTick[1].gameObject.SetActive(false);
				objectivesDisplay.BEDObjective[1].gameObject.GetComponentInChildren<Text>().text = LevelData.targetElementsBED[1] + "";
			} else {
				objectivesDisplay.BEDObjective[1].gameObject.SetActive(false);
			}

			if (LevelData.targetElementsBED[2] > 0) {
				objectivesDisplay.BEDObjective[2].gameObject.SetActive(true);
				objectivesDisplay.BEDObjectiveText[2].gameObject.SetActive(true);
				objectivesDisplay.BEDObjectiveTick[2].gameObject.SetActive(false);
				objectivesDisplay.BEDObjective[2].gameObject.GetComponentInChildren<Text>().text = LevelData.targetElementsBED[2] + "";
			} else {
				objectivesDisplay.BEDObjective[2].gameObject.SetActive(false);
			}

			// Seeds the running counters with the targets; targets {5, 0, 3} give counts {5, 0,
			// 3}.
			for(int i = 0; i < 3; i++) {
				LevelData.elementsBEDCount[i] = LevelData.targetElementsBED[i];
			}

			// Starts the level with no BED counted on the grid and none spawned.
			BEDOnGrid = 0;
			BEDOnGridSpawned = 0;
		} else if (LevelData.targetMode == 3) {
			objectivesDisplay.scoreText.gameObject.SetActive (false);
			objectivesDisplay.frozenDisplay.gameObject.SetActive (false);
			objectivesDisplay.BED.gameObject.SetActive(false);
			objectivesDisplay.Collect.gameObject.SetActive(true);

			// All four slots are hidden first, so slots beyond uniqueCollectorNo stay off.
			for (int i = 0; i < 4; i++) {
				objectivesDisplay.CollectObjective[i].gameObject.SetActive (false);
			}

			for(int i = 0; i < LevelData.uniqueCollectorNo; i++) {
				objectivesDisplay.CollectObjective[i].gameObject.SetActive(true);

				// Builds a temporary cube of the target type from column 0 to copy its sprite into
				// the HUD icon, then passes it to nullifyCube. Column 1 holds the count shown as
				// text.
				GameObject newObj = makeNewCube(LevelData.targetCollectX[i,0]);
				newObj.SetActive(true);
				objectivesDisplay.CollectObjective[i].GetComponentInChildren<Image>().sprite = newObj.GetComponentInChildren<SpriteRenderer>().sprite;
				nullifyCube(newObj);
				objectivesDisplay.CollectObjectiveText[i].GetComponent<Text>().gameObject.SetActive(true);
				objectivesDisplay.CollectObjectiveText[i].GetComponent<Text>().text = LevelData.targetCollectX[i,1]+"";
				objectivesDisplay.CollectObjectiveTick[i].gameObject.SetActive(false);
			}
		}

		// Hidden for every level type here.
		bossCanvas.gameObject.SetActive (false);
	}

	/// <summary>
	/// greenHighlight is reset to an arrow animator by showHighlighter, so this hides whichever
	/// arrow was last assigned, along with every highlighter.
	/// </summary>
	private void hideHighlighter(){

		greenHighlight.SetActive(false);

		highlighter12.SetActive(false);
		highlighter15.SetActive(false);
		highlighter18.SetActive(false);

		arrowAnimator12.SetActive(false);
		arrowAnimator15.SetActive(false);
		arrowAnimator18.SetActive(false);
	}

	/// <summary>
	/// Activates only the highlighter that matches the partition count and points greenHighlight at
	/// the matching arrow animator without activating it. Any other partition count changes
	/// nothing.
	/// </summary>
	private void showHighlighter(){
		if (LevelData.noOfPartitions == 12) {
			highlighter12.SetActive(true);
			highlighter15.SetActive(false);
			highlighter18.SetActive(false);
			greenHighlight=arrowAnimator12;
		}
		else if (LevelData.noOfPartitions == 15) {
			highlighter12.SetActive(false);
			highlighter15.SetActive(true);
			highlighter18.SetActive(false);
			greenHighlight=arrowAnimator15;
		}
		else if (LevelData.noOfPartitions == 18) {
			highlighter12.SetActive(false);
			highlighter15.SetActive(false);
			highlighter18.SetActive(true);
			greenHighlight=arrowAnimator18;
		}
	}
}
