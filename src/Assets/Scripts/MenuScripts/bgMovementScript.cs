/*
 * Makes this object drift back and forth along local X for as long as it exists, using LeanTween
 * completion callbacks to chain each leg into the next.
 */
using UnityEngine;

public class bgMovementScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
        moveX();
    }


    /// <summary>
    /// Cycles depth: eases out to -40 over six seconds, eases back to 0 over two, then calls itself
    /// again.
    /// </summary>
    void moveZ()
    {

        LeanTween.moveLocalZ(gameObject, -40f, 6f).setEase(LeanTweenType.easeOutQuad).setOnComplete(

            () => {
                LeanTween.moveLocalZ(gameObject, 0f, 2f).setEase(LeanTweenType.easeInQuad).setOnComplete(
            () => {
                moveZ();
                });
            });

    }

    /// <summary>
    /// Each cycle eases to X -480 over 23 seconds, returns to X -5 over another 23, then restarts
    /// from the completion callback.
    /// </summary>
    void moveX()
    {
        LeanTween.moveLocalX(gameObject, -480f, 23f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(

            () => {
                LeanTween.moveLocalX(gameObject, -5f, 23f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(
            () => {
                moveX();
            });
            });
    }
}
