/*
 * Holds a reference to the boss idle RectTransform and has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boss : MonoBehaviour {

    public RectTransform bossIdle;


    public Boss()
    {

    }
}
