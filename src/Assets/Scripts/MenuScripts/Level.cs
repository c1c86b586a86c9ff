using UnityEngine;

// A level's spot on the map; Zipsack stands on its characterPH.
public class Level : MonoBehaviour {
    public GameObject characterPH;
}
