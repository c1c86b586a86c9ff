/*
 * Shows the level score as a slider with three star markers. `initialize` runs once and reads the
 * three target scores from `LevelData`: it sets the slider range from 0 to the third target and
 * places each marker by height. `updateStarStrip` tweens the slider toward
 * `LevelData.currentScore`, and when the tween ends it pops each star whose target has been
 * reached and records it in `starAchieved`.
 */
using UnityEngine;
using UnityEngine.UI;
public class StarStrip : MonoBehaviour {
	public Slider slider;
	public GameObject[] starLevelObj;
	/// <summary>
	/// Index 0 holds zero and indices 1 to 3 hold the three target scores.
	/// </summary>
	float[]starLevelScores = new float[4];
	public bool[] starAchieved = new bool[3];
	bool isInititialized = false;

	/// <summary>
	/// Returns true while the first star is still missing, and also marks it achieved when
	/// `shouldSet` is true.
	/// </summary>
	public bool oneStarCompulsion(bool shouldSet = false){
		if(!starAchieved[0]){
			if(shouldSet){
				starAchieved[0] = true;
			}
			return true;
		}
		return false;
	}

	public void initialize()
	{
		// Guarded so that repeated calls from `updateStarStrip` do not move the markers again or
		// clear stars already earned.
		if(isInititialized)
			return;
		isInititialized = true;
		starLevelScores[0] = 0;
		starLevelScores[1] = LevelData.targetScore[0];
		starLevelScores[2] = LevelData.targetScore[1];
		starLevelScores[3] = LevelData.targetScore[2];
		slider.minValue = starLevelScores[0];
		slider.maxValue = starLevelScores[3];
		float startY = -120f;
		float heightRange = 260f;
		// Height is startY + 130 / top target × target, with 20 subtracted for the first two
		// markers; for targets 1000, 2000 and 3000 the markers sit at about -96.7, -53.3 and 10.
		starLevelObj[0].transform.localPosition= new Vector3(starLevelObj[0].transform.localPosition.x, startY + (heightRange/2)/starLevelScores[3]*starLevelScores[1]-20, 0);
		starLevelObj[1].transform.localPosition= new Vector3(starLevelObj[1].transform.localPosition.x, startY + (heightRange/2)/starLevelScores[3]*starLevelScores[2]-20, 0);
		starLevelObj[2].transform.localPosition= new Vector3(starLevelObj[2].transform.localPosition.x, startY + (heightRange/2)/starLevelScores[3]*starLevelScores[3], 0);
		starAchieved[0] = false;
		starAchieved[1] = false;
		starAchieved[2] = false;
	}
	
	public void updateStarStrip()
	{
		if(!isInititialized)
			initialize();
		
		// Cancels any running tween so that quick score changes restart from the slider's current
		// value.
		LeanTween.cancel(slider.gameObject);
		LeanTween.value(slider.gameObject, slider.value, LevelData.currentScore, 0.4f).setEase(LeanTweenType.easeInOutQuad)
			.setOnUpdate((float newVal)=>{
				slider.value= newVal;
			}).setOnComplete(()=>{
				// Each star pops at most once, checked only when the 0.4 s tween ends.
				if(slider.value >= starLevelScores[1] && !starAchieved[0])
				{
					MenuManager.scaleElementUp(starLevelObj[0],starLevelObj[0].transform.localScale,1.2f,1f,0f);
					starAchieved[0] = true;
				}
				if(slider.value >= starLevelScores[2] && !starAchieved[1])
				{
					MenuManager.scaleElementUp(starLevelObj[1],starLevelObj[1].transform.localScale,1.2f,1f,0f);
					starAchieved[1] = true;
				}
				if(slider.value >= starLevelScores[3] && !starAchieved[2])
				{
					MenuManager.scaleElementUp(starLevelObj[2],starLevelObj[2].transform.localScale,1.2f,1f,0f);
					starAchieved[2] = true;
				}
			});
	}
}
