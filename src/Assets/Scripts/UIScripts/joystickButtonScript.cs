using UnityEngine;

// A button that the gamepad can select.
public class joystickButtonScript : MonoBehaviour {
}
