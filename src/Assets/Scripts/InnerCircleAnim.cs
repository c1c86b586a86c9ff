/*
 * Runs a looping pulse on a UI circle. After delayTime, it scales the circle from startScale to
 * endScale and fades the Image alpha from 255 to endTransNo, both over animTime. Each tween
 * restarts itself when it completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class InnerCircleAnim : MonoBehaviour {

	public float delayTime, animTime;
	public Vector3 startScale, endScale;
	private float startTransNo = 255f, endTransNo;
	public Color origColor;

	// Use this for initialization
	void Start () {
		this.gameObject.SetActive (false);
		origColor = UnityEngine.Color.white;
		LeanTween.delayedCall (delayTime, () => {
			animCircle ();
			fadeOffcircle();
		});
	}
	public void animCircle ()
	{	
		LeanTween.value (this.gameObject, startScale, endScale, animTime).setOnUpdate(
		 (Vector3 newVal)=>{
		 
		 this.gameObject.transform.localScale = newVal;
		 
	 }).setOnComplete (() => {
		 resetanimCircle();
	 });
	}
	public void resetanimCircle ()
	{
 		// Snapping back to startScale before restarting makes each cycle jump back rather than
 		// shrink smoothly.
 		this.gameObject.transform.localScale = startScale;
		animCircle ();
	}
	public void fadeOffcircle ()
	{
		LeanTween.value (this.gameObject, startTransNo, endTransNo, animTime).setOnUpdate(
		 (float newVal)=>
		 {
		 	// Alpha is tracked on a 0–255 scale and divided by 255. endTransNo defaults to 0, so
		 	// each fade ends fully transparent unless it is set.
		 	this.gameObject.GetComponent<Image> ().color = new UnityEngine.Color(origColor.r, origColor.g, origColor.b, newVal/255);
	 }).setOnComplete (() => {
		 resetFading();
	 });
	}
	public void resetFading ()
	{
 		this.gameObject.GetComponent<Image> ().color = origColor;
		fadeOffcircle ();
	}
	public void animcircle2 ()
	{
	}
}
