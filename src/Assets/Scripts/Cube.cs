/*
 * A grid cube component that holds its type, grid coordinates and state flags, and owns child
 * overlays for lock, cage, color swap and a BED glow with a rays sprite. initCube must run first,
 * because the setActive methods use the overlay objects it creates. Lock and cage overlays are
 * built only when the matching LevelData flags are on. Update starts the color-swap fade loop once
 * while isColorSwap is set, and cancels and hides it otherwise. It also spins the rays after a BED
 * activation. Both fade loops are LeanTween chains that restart themselves when they complete.
 */
using UnityEngine;

public class Cube : MonoBehaviour {

	public Cube.Type cubeType;
	public int x;
	public int y;
	public int blockNoI;
	public int blockNoJ;
	public GameObject lockRef;
	public GameObject cageRef;
	public GameObject colorSwapRef;

	public bool isLocked;
	public bool isCaged;
	public bool isColorSwap;
	public bool cataclysmic;
	public bool toBeDestroyed;
	public GameObject lockObj;
	public GameObject cageObj;
	public GameObject colorSwapObj;
	public GameObject bedObj;

	public GameObject wreckingBallRef;
	public bool isHint;
	
	private SpriteRenderer csAlpha;
	private SpriteRenderer bedAlpha;
	private SpriteRenderer raysAlpha;

	private bool shouldRotateRaysAlpha;
	/// <summary>
	/// Ensures Update starts only one color-swap tween chain. It is cleared when color swap turns
	/// off, so the next activation starts a fresh chain.
	/// </summary>
	private bool oscillating;
	
	public enum Type {
		Color1, Color2, Color3, Color4, Color5, Color6, Color7, Color8, Color1_H, Color2_H, Color3_H, Color4_H, Color5_H, Color6_H, Color7_H, Color8_H, Color1_B, Color2_B, Color3_B, Color4_B, Color5_B, Color6_B, Color7_B, Color8_B, Concrete, Magic_Ball, Invisible, Invisible_Blocker, Invisible_Seperator, BED1, BED2, BED3
	}

	public void initCube() {
		if(LevelData.rowLockingOn) {
			this.lockObj = Instantiate(this.lockRef);
			this.lockObj.transform.parent = transform;
			this.lockObj.transform.localPosition = new Vector3(0, 0, -0.001f);
			this.lockObj.transform.localScale = new Vector3(1, 1, 1);
			this.lockObj.SetActive(false);
		}

		if(LevelData.containsCage) {
			this.cageObj = Instantiate(this.cageRef);
			this.cageObj.transform.parent = transform;
			this.cageObj.transform.localPosition = new Vector3(0, 0, -0.001f);
			this.cageObj.transform.localScale = new Vector3(1, 1, 1);
			this.cageObj.SetActive(false);
		}

		//Make sure the cube always has a Color Swap Obj, but this will only be activated when it is color swapable
		this.colorSwapObj = Instantiate(this.colorSwapRef);
		this.colorSwapObj.SetActive(true);
		csAlpha = this.colorSwapObj.GetComponentInChildren< SpriteRenderer >();
		
		this.colorSwapObj.transform.parent = transform;
		this.colorSwapObj.transform.localPosition = new Vector3(0, 0f, -0.001f);
		this.colorSwapObj.transform.localScale = new Vector3(1f, 1f, 1f);
		this.colorSwapObj.SetActive(false);

		// The BED overlay is another copy of the color-swap prefab, renamed; setActiveBED later
		// sets its sprite.
		this.bedObj = Instantiate(this.colorSwapRef);
		this.bedObj.SetActive(true);
		this.bedAlpha = this.bedObj.GetComponentInChildren< SpriteRenderer >();
		
		bedObj.transform.parent = transform;
		bedObj.transform.localPosition = new Vector3(0, 0f, -0.001f);
		bedObj.transform.localScale = new Vector3(1f, 1f, 1f);
		bedObj.SetActive(false);
		bedObj.name = "BED_PAR";

		// The rays renderer is a clone of the BED renderer parented under bedObj, so it is shown
		// and hidden with the BED overlay.
		this.raysAlpha = Instantiate(this.bedAlpha, bedObj.transform);
		this.raysAlpha.sprite = GameManager.getInstance().raysSprite;
		this.raysAlpha.transform.localPosition = new Vector3(0, 0, 0.003f);
		this.raysAlpha.transform.localScale = new Vector3(0.013f, 0.013f, 0.013f);
	}

	private void rotateRaysAlpha(){
		shouldRotateRaysAlpha = true;
	}

	void Update(){
		if(this.isColorSwap){
			if(!oscillating) {
				oscilateCSAlpha();
				oscillating = true;
			}
		}else if(this.colorSwapObj != null) {
			this.colorSwapObj.SetActive(true);
			LeanTween.cancel(csAlpha.gameObject, false);
			this.colorSwapObj.SetActive(false);
			oscillating = false;
		}

		// Do BED Rays rotation
		if(this.shouldRotateRaysAlpha){
			// Rotates 25 degrees per second about local z, regardless of frame rate; at 60 fps
			// that is about 0.42 degrees per frame. Nothing here clears the flag.
			this.raysAlpha.gameObject.transform.Rotate(Vector3.forward * (Time.deltaTime * 25f), Space.Self);
		}
	}

	/// <summary>
	/// Each cycle waits 1s, fades alpha 1→0 over 0.5s, waits 0.8s, fades 0→1 over 0.3s, then
	/// recurses, so one cycle takes 2.6s. The tweens are tied to csAlpha's object, which is what
	/// lets Update cancel them.
	/// </summary>
	public void oscilateCSAlpha(){
		LeanTween.value(csAlpha.gameObject, 1f, 0f, 0.5f).setEase(LeanTweenType.easeInOutCubic).setDelay(1f).setOnUpdate(
			(float newVal)=>{
				var c = csAlpha.color;
				c.a = newVal;
				csAlpha.color = c;
			}).setOnComplete(()=> {
				LeanTween.value(csAlpha.gameObject, 0f, 1f, 0.3f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.8f).setOnUpdate(
				(float newVal)=>{
					var c = csAlpha.color;
					c.a = newVal;
					csAlpha.color = c;
				}).setOnComplete(()=> {
					oscilateCSAlpha();
				});
		});
	}

	public void stopBEDAlpha(){
		LeanTween.cancel(this.bedAlpha.gameObject);
		this.bedAlpha.gameObject.SetActive(false);
	}

	/// <summary>
	/// Each cycle is 0.1s delay, 0.2s fade out, 1.5s delay and 0.1s fade in, 1.9s in total, then it
	/// repeats.
	/// </summary>
	public void oscilateBEDAlpha(){
		LeanTween.value(bedAlpha.gameObject, 1f, 0f, 0.2f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.1f).setOnUpdate(
			(float newVal)=>{
				var c = bedAlpha.color;
				c.a = newVal;
				bedAlpha.color = c;
			}).setOnComplete(()=> {
				LeanTween.value(bedAlpha.gameObject, 0f, 1f, 0.1f).setEase(LeanTweenType.easeInOutCubic).setDelay(1.5f).setOnUpdate(
					(float newVal)=>{
						var c = bedAlpha.color;
						c.a = newVal;
						bedAlpha.color = c;
					}).setOnComplete(()=> {
						oscilateBEDAlpha();
					});
			});
	}

	/// <summary>
	/// lockObj exists only if rowLockingOn was set when initCube ran.
	/// </summary>
	public void setActiveLocked(bool val){
		this.isLocked = val;
		this.lockObj.SetActive(val);
	}

	/// <summary>
	/// cageObj exists only if containsCage was set when initCube ran.
	/// </summary>
	public void setActiveCaged(bool val){
		this.isCaged = val;
		this.cageObj.SetActive(val);
	}

	public void setActiveColorSwap(bool val){
		// For Magic_Ball and Invisible cubes the call does nothing, so isColorSwap keeps its old
		// value.
		if(this.cubeType != Type.Magic_Ball && this.cubeType != Type.Invisible){ // Cancel this if the cube is a magic ball or invisible
			this.isColorSwap = val;
			this.colorSwapObj.SetActive(val);
			// Grows the overlay from zero to full size over 0.5s.
			this.colorSwapObj.transform.localScale = Vector3.zero;
			LeanTween.scale(this.colorSwapObj, new Vector3(1f, 1f, 1f), 0.5f);
		}
	}

	public void setActiveBED(bool val, float delay){
		this.bedObj.gameObject.SetActive(val);
		if(val){
			// Each BED type uses its own sprite index (0, 1, 2) and pose. Other types keep the
			// current sprite.
			if (cubeType == Cube.Type.BED1) {
				bedAlpha.sprite = GameManager.getBEDSprite(0);
				bedAlpha.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0, -60));
				bedAlpha.transform.localPosition = Vector3.zero;
			}
			if (cubeType == Cube.Type.BED2) {
				bedAlpha.sprite = GameManager.getBEDSprite(1);
				bedAlpha.transform.localPosition = new Vector3(0f, -0.002f, 0);
				bedAlpha.transform.localRotation = Quaternion.Euler(Vector3.zero);
			}
			if (cubeType == Cube.Type.BED3) {
				bedAlpha.sprite = GameManager.getBEDSprite(2);
				bedAlpha.transform.localRotation = Quaternion.Euler(Vector3.zero);
				bedAlpha.transform.localPosition = Vector3.zero;
			}

			// After delay seconds, starts the BED fade loop and turns on the rays rotation.
			LeanTween.delayedCall(delay, () => {
				oscilateBEDAlpha();
				rotateRaysAlpha();
			});
		}
	}

	/// <summary>
	/// Only stores the flag; nothing here reads it.
	/// </summary>
	public void setActiveCataclysm(bool val){
		this.cataclysmic = val;
	}
}
