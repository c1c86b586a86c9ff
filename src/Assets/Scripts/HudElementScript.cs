/*
 * Holds references to a HUD element's icon, counter text, animated object and lock image, and lets
 * callers show or hide the animated object and lock image.
 */
using UnityEngine;
using UnityEngine.UI;


public class HudElementScript: MonoBehaviour
{

    public GameObject iconHud;
    public Text counterText;
    public GameObject animateableObj;
    public Image lockedImg;

    public void setAnimatebleObjActive(bool _status)
    {
        animateableObj.gameObject.SetActive(_status);
    }

    public void setLockedImgActive(bool _status)
    {
        lockedImg.gameObject.SetActive(_status);
    }
}
