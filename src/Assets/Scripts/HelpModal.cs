/*
 * Closes a modal dialog. Over 0.5 s the box eases back to inActivePosition and the backdrop fades
 * out. Each is then deactivated, and GameManager.showingObjective is cleared once the backdrop
 * fade finishes.
 */
using UnityEngine;

public class HelpModal : MonoBehaviour
{

    public GameObject dialogBox;
    public Vector3 inActivePosition;
    public Vector3 activePosition;
    public RectTransform backLay;

    public void CloseLevelObjective()
    {
        AudioManager.PlayUIClick1();
        LeanTween.moveLocal(dialogBox, inActivePosition, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
        // Stops any tween still running on the backdrop before the fade-out starts.
        LeanTween.cancel(backLay.gameObject);
        LeanTween.alpha(backLay, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            backLay.gameObject.SetActive(false);
            GameManager.showingObjective = false;
        });
    }
}
