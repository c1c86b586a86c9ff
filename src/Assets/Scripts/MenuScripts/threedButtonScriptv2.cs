using UnityEngine;
using UnityEngine.Events;

// A 3D button on the level map: pressing it with the mouse fires pressedAnim, letting go fires releasedAnim,
// and letting go over the same button fires onInteraction.
public class threedButtonScriptv2 : MonoBehaviour {
    public UnityEvent onInteraction = new UnityEvent();
    public UnityEvent pressedAnim = new UnityEvent();
    public UnityEvent releasedAnim = new UnityEvent();
    public bool interactable = true;
    bool pressed;

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && interactable && isUnderMouse())
        {
            pressed = true;
            pressedAnim.Invoke();
        }

        if (Input.GetMouseButtonUp(0) && pressed)
        {
            pressed = false;
            releasedAnim.Invoke();
            if (isUnderMouse())
            {
                onInteraction.Invoke();
            }
        }
    }

    bool isUnderMouse()
    {
        RaycastHit hit;
        Ray ray = newlevelmapScript.getInstace().mainCam.ScreenPointToRay(Input.mousePosition);
        return Physics.Raycast(ray, out hit, 1000f) && hit.transform == transform;
    }
}
