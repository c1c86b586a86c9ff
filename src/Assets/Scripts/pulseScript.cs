using UnityEngine;

// A looping scale pulse on a UI icon: it grows to the pulse scale and back to its own scale until stopped.
public class pulseScript : MonoBehaviour
{
    Vector3 restScale;

    void Awake()
    {
        // Captured once, so every pulse and every stop return to the original scale, even when
        // started mid-pulse.
        restScale = transform.localScale;
    }

    public void startPulsing()
    {
        startPulseParam(restScale * 1.2f, 0.5f);
    }

    public void startPulseParam(Vector3 scale, float time)
    {
        // Cancelling first keeps a repeat call from stacking a second endless loop.
        LeanTween.cancel(gameObject);
        LeanTween.scale(gameObject, scale, time).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            LeanTween.scale(gameObject, restScale, time).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                startPulseParam(scale, time);
            });
        });
    }

    public void stopPulsing()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = restScale;
    }
}
