/*
 * Plays a single curved local-space move of this object when the scene starts: a four-point path
 * taking two seconds, after a one-second delay.
 */
using UnityEngine;

public class bezirScript : MonoBehaviour {
    private static bezirScript instance;
	// Use this for initialization
	void Start () {
        playBezirEffect(new Vector3(-0.5f, -5f, 0), new Vector3(-23.79f, -1.29f, 0), new Vector3(23.5f, 1.57f, 0), new Vector3(-0.5f, 5f, 0), 2.0f, 1.0f);
    }

    private void playBezirEffect(Vector3 pos1, Vector3 pos2,Vector3 pos3, Vector3 pos4, float time, float delay)
    {
           // The two middle points go in as pos3 then pos2, the reverse of their parameter order.
           Vector3[] path = { pos1, pos3, pos2, pos4};
           LeanTween.moveLocal(gameObject, path, time).setDelay(delay);       
    }

}
