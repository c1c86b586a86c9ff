/*
 * Each frame, shows the cage object that matches cageLevel: 0 hides both, 1 shows level1Obj, and 2
 * shows level2Obj. Values outside 0–2 leave the objects as they were.
 */
using UnityEngine;

public class Caged : MonoBehaviour {

	public int cageLevel;
	public int x;
	public int y;

    public GameObject level1Obj;
    public GameObject level2Obj; 


	void Update () {
		if(cageLevel >= 0 && cageLevel < 3)
		{
			if(cageLevel == 0)
			{
                level1Obj.SetActive(false);
                level2Obj.SetActive(false);
            }
            else if(cageLevel == 1)
			{
                level1Obj.SetActive(true);
                level2Obj.SetActive(false);
            }
			else if(cageLevel == 2)
			{
                level1Obj.SetActive(false);
                level2Obj.SetActive(true);
            }
        }
	}
}
