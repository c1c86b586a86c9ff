/*
 * Each frame, shows the single concrete layer object that matches concreteLevel. Levels 1 to 4
 * turn on level1Obj through level4Obj and hide the other three, and 0 hides all four. The range
 * check means a value outside 0–4 changes nothing, so whatever layer was shown last stays visible.
 * x and y are stored but not read in this file.
 */
using UnityEngine;

public class Concrete : MonoBehaviour {

	public int concreteLevel;
	public int x;
	public int y;

    public GameObject level1Obj;
    public GameObject level2Obj;
    public GameObject level3Obj;
    public GameObject level4Obj; 

	public bool poppedThisTurn;


	void Update () {
		if(concreteLevel >= 0 && concreteLevel < 5)
		{
			if(concreteLevel == 0)
			{
                level1Obj.SetActive(false);
                level2Obj.SetActive(false);
                level3Obj.SetActive(false);
                level4Obj.SetActive(false);
            }
            else if(concreteLevel == 1)
			{
                level1Obj.SetActive(true);
                level2Obj.SetActive(false);
                level3Obj.SetActive(false);
                level4Obj.SetActive(false);
            }
			else if(concreteLevel == 2)
			{
                level1Obj.SetActive(false);
                level2Obj.SetActive(true);
                level3Obj.SetActive(false);
                level4Obj.SetActive(false);
            }
			else if(concreteLevel == 3)
			{
                level1Obj.SetActive(false);
                level2Obj.SetActive(false);
                level3Obj.SetActive(true);
                level4Obj.SetActive(false);
            }
			else if(concreteLevel == 4)
			{
                level1Obj.SetActive(false);
                level2Obj.SetActive(false);
                level3Obj.SetActive(false);
                level4Obj.SetActive(true);
            }
        }
	}
}
