using UnityEngine;
using System;

// Moves Zipsack (ZipsackMenu's character) between the level buttons of the map.
public class zipsackOnMapScript : MonoBehaviour {
    private static zipsackOnMapScript instance;
    Vector3 onButtonPos = new Vector3(14f, 0f, 0f);
    Vector3 onButtonScale = new Vector3(7f, 7f, 7f);

    public static zipsackOnMapScript getInstance()
    {
        return instance;
    }

    void Start()
    {
        instance = this;
    }

    // Stops Zipsack's moves and closes him, as he stands on the map.
    public void resetMap()
    {
        LeanTween.cancel(ZipsackMenu.getInstance().gameObject);
        ZipsackMenu.getInstance().zipClosedState();
    }

    // Puts Zipsack on the button of level levelNo, popping up in time; with hopToNext he then hops in time to the next level's button.
    public void placeZippy(int levelNo, bool hopToNext, float time, Action callBack = null)
    {
        GameObject zippy = ZipsackMenu.getInstance().gameObject;
        setOnButton(levelNo - 1);

        if (!hopToNext)
        {
            zippy.transform.localScale = Vector3.zero;
            LeanTween.scale(zippy, onButtonScale, time).setEase(LeanTweenType.easeOutBack);
            return;
        }

        Vector3 fromPos = zippy.transform.position;
        setOnButton(levelNo);
        zippy.transform.position = fromPos;
        ZipsackMenu.getInstance().hopState();
        LeanTween.moveLocal(zippy, onButtonPos, time).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            ZipsackMenu.getInstance().zipClosedState();
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    // Zipsack goes back from a modal to the button of the level at levelIndex.
    public void modalToMap(int levelIndex)
    {
        GameObject zippy = ZipsackMenu.getInstance().gameObject;
        zippy.transform.parent = MenuManager.getInstance().levelButtons[levelIndex].GetComponent<Level>().characterPH.transform;
        zippy.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
        LeanTween.moveLocal(zippy, onButtonPos, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.scale(zippy, onButtonScale, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            ZipsackMenu.getInstance().zipClosedState();
        });
    }

    void setOnButton(int levelIndex)
    {
        Transform zippy = ZipsackMenu.getInstance().transform;
        zippy.parent = MenuManager.getInstance().levelButtons[levelIndex].GetComponent<Level>().characterPH.transform;
        zippy.localPosition = onButtonPos;
        zippy.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
        zippy.localScale = onButtonScale;
    }
}
