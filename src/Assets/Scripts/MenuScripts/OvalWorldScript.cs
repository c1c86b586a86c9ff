using UnityEngine;

// The oval world of the level map: whether the map is shown as the menu and whether a camera animation runs on it.
public class OvalWorldScript : MonoBehaviour {
    public static bool isAnimating;
    public static bool isOnMenu;

    public static void setIsOnMenuStatus(bool _status)
    {
        isOnMenu = _status;
    }
}
