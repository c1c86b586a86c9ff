/*
 * Each frame, shows the ice overlay that matches freezeLevel. Level 1 shows only level1Obj, level
 * 2 shows only level2Obj, and 0 shows neither; other values leave both objects as they are.
 */
using UnityEngine;

public class Frozen : MonoBehaviour {
	public int freezeLevel=0; //0,1,2 , where 0 means no ice and 1 means least ice and 2 means more ice.
	public int x,y;
	public GameObject level1Obj;
	public GameObject level2Obj;

	void Start () {
		// Start sets level2Obj's local z to zero and keeps its x and y.
		level2Obj.transform.localPosition = new Vector3 (level2Obj.transform.localPosition.x, level2Obj.transform.localPosition.y, 0.0f);
	}

	void Update () {
		if (freezeLevel >= 0 && freezeLevel <= 2) {
			if(freezeLevel==0){
				level1Obj.SetActive(false);
				level2Obj.SetActive(false);
			}
			else if(freezeLevel==1){
				level1Obj.SetActive(true);
				level2Obj.SetActive(false);
			}
			else if(freezeLevel==2){
				level1Obj.SetActive(false);
				level2Obj.SetActive(true);
			}
		}
	}
}
