/*
 * Chooses the in-game background sprite from the current level number when the scene starts. It
 * fades the background in when init is called, and slides this object between two depths to zoom.
 */
using UnityEngine;

public class InGameBG : MonoBehaviour {
	public GameObject mainBG;
	public Sprite BG1, BG2, BG3, BG4;

	// Use this for initialization
	public void init () {
		mainBG.SetActive (true);
		LeanTween.alpha (mainBG, 1f, 0.01f);
	}
	void Start () {
		// Levels fall in bands of twenty: level 35 fails the first test and matches the 21–40
		// band, so it gets BG2. Levels above 80 keep whatever sprite the scene assigned.
		if (LevelData.levelNo <= 20)
		{
			mainBG.GetComponent <SpriteRenderer>().sprite = BG1;
		}
		else if (LevelData.levelNo <= 40 && LevelData.levelNo > 20)
		{
			mainBG.GetComponent <SpriteRenderer>().sprite = BG2;
		}
		else if (LevelData.levelNo <= 60 && LevelData.levelNo > 40)
		{
			mainBG.GetComponent <SpriteRenderer>().sprite = BG3;
		}
		else if (LevelData.levelNo <= 80 && LevelData.levelNo > 60)
		{
			mainBG.GetComponent <SpriteRenderer>().sprite = BG4;
		}
	}
	public void zoomBG (bool zoomOut)
	{
		// Only z differs between the two targets (36 when zooming out, 3 when zooming in); x and y
		// stay at -0.3 and 8.8.
		if (zoomOut)
		{
			LeanTween.moveLocal(this.gameObject, new Vector3(-0.3f, 8.8f, 36), 0.3f).setEase (LeanTweenType.easeInOutQuad);
		} 
		else 
		{
			LeanTween.moveLocal(this.gameObject, new Vector3(-0.3f, 8.8f, 3), 0.3f).setEase (LeanTweenType.easeInOutQuad);
		}
	}
}
