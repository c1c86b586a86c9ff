/*
 * Shows a level button's white label when unlocked or brown when locked, and turns on its first
 * stars, optionally popping them in one after another before a callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

// A level button's label and stars.
public class buttonInfoScript : MonoBehaviour {
    public Text buttonBrown;
    public Text buttonWhite;
    public GameObject[] stars;

    // White label on an unlocked level, brown on a locked one.
    public void setActiveText(bool _status)
    {
        buttonWhite.gameObject.SetActive(_status);
        buttonBrown.gameObject.SetActive(!_status);
    }

    public void updateStars(int starCount, bool animate, Action callBack)
    {
        // With three stars animated, they start scaling at 0, 0.3 and 0.6 s and the callback runs
        // at 0.9 s, before the last star's 0.5 s scale ends; without animation it runs after 0 s.
        float delay = 0f;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starCount);
            if (animate && i < starCount)
            {
                MenuManager.scaleElement(stars[i], Vector3.zero, Vector3.one, 0.5f, delay);
                delay += 0.3f;
            }
        }

        if (callBack != null)
        {
            LeanTween.delayedCall(delay, callBack);
        }
    }
}
