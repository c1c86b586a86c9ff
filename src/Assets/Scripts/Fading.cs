/*
 * Draws a full-screen texture over other GUI, with alpha clamped to 0–1 and moved by fadeDir times
 * fadeSpeed per second. Every method does nothing while StartScript.stopFading is set.
 */
using UnityEngine;

public class Fading : MonoBehaviour {

	public Texture2D fadeOutTexture;
	public float fadeSpeed = 0.8f;
	
	private int drawDepth = -1000;
	private float alpha = 1.0f;
	private int fadeDir = -1;
	
	void OnGUI() {

		if(StartScript.stopFading) {
			return;
		}

		alpha += fadeDir * fadeSpeed *Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);

		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), fadeOutTexture);
	}
	
	public float BeginFade(int direction) {
		if(StartScript.stopFading) {
			return 0f;
		}
		fadeDir = direction;
		// Returns the speed, not a duration: at 0.8 a full fade takes 1 / 0.8 = 1.25 s.
		return fadeSpeed;
	}
	
	void OnLevelWasLoaded() {
		if(StartScript.stopFading) {
			return;
		}
		LeanTween.delayedCall(1f, ()=>{
			BeginFade(-1);
		});
	}
	
	
}
