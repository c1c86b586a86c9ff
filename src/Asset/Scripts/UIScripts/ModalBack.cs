using UnityEngine;
using UnityEngine.UI;

// The "leave the level?" window of the in-game pause menu.
public class ModalBack : MonoBehaviour {

	public RectTransform modalBackWindow;
	public RectTransform backLay;
	public Text levelText;

	public void updateModalBackWindow(){
		levelText.text = I2.Loc.ScriptLocalization.Level_.Replace ("@", LevelData.levelNo.ToString ());
	}

	public void showModalBackWindow(){
		modalBackWindow.gameObject.SetActive (true);
		LeanTween.cancel (modalBackWindow.gameObject);
		MenuManager.scaleElement (modalBackWindow.gameObject, Vector3.zero, Vector3.one, 1f, 0f);
		LeanTween.moveLocal (modalBackWindow.gameObject, Vector3.zero, 0.5f).setEase (LeanTweenType.easeOutBack);
		backLay.gameObject.SetActive (true);
		LeanTween.cancel (backLay.gameObject);
		LeanTween.alpha (backLay, 0.5f, 0.5f).setEase (LeanTweenType.easeInOutQuad);
	}
}
