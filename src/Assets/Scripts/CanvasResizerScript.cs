/*
 * At start, sets the CanvasScaler width/height match from StartScript.aspectRatio: a ratio of 2 or
 * more uses _valForLongPhone, and anything lower uses _valForNormalPhone.
 */
using UnityEngine;

public class CanvasResizerScript : MonoBehaviour {

	public float _valForLongPhone;
	public float _valForNormalPhone;

	// Use this for initialization
	void Start () {
		if(StartScript.aspectRatio >= 2)
		{
			gameObject.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = _valForLongPhone;
		}
		else
		{
			gameObject.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = _valForNormalPhone;
		}			
	}
}
