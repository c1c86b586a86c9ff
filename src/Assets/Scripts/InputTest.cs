/*
 * Each frame, casts a ray from the main camera through the mouse position and checks whether it
 * hits this object within 100 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputTest : MonoBehaviour
{
	private static bool clickStart;
	private static bool clickEnd;
	private Vector3 startPosition;
	private Vector3 currentPosition;

	public GameObject theGameWheel;

	void Update()
	{
		// cast ray in front of us
		RaycastHit hit;
		Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(camRay, out hit, 100)) {
			Transform objectHit = hit.transform;
			GameObject obj = objectHit.gameObject;
			if (obj == this.gameObject) {
			}
		}
	}


}
