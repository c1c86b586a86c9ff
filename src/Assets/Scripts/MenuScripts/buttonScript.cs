/*
 * Swaps a map level button between its locked and unlocked meshes and shows or hides its base.
 */
using UnityEngine;

// A level button on the map: its locked and unlocked meshes.
public class buttonScript : MonoBehaviour {
    public bool isBossLevel;
    public GameObject baseObj;
    public GameObject lockedObj;
    public GameObject unlockedObj;
    public GameObject starsAndLabelObj;
    public Animator animatorObj;

    public void updateMesh(bool _lock)
    {
        lockedObj.SetActive(_lock);
        unlockedObj.SetActive(!_lock);
        // A locked button cannot be clicked; this needs a threedButtonScriptv2 on the same object.
        GetComponent<threedButtonScriptv2>().interactable = !_lock;
    }

    public void setActiveMesh(bool _status)
    {
        baseObj.SetActive(_status);
    }
}
