using UnityEngine;

// The voice-over ("Nice", "WooHoo", "Awesome", "Fantastic", "Phenomenal") played on combos.
public class VO : MonoBehaviour
{
    public bool isPlaying;

    public void PlayVOEffect(int index)
    {
        // isPlaying stays true for 1.6 s from the start, whatever the clip's length.
        isPlaying = true;
        AudioManager.PlayVOSound(index);
        LeanTween.delayedCall(1.6f, () =>
        {
            isPlaying = false;
        });
    }
}
