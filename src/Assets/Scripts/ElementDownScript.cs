/*
 * Sets this object's SpriteRenderer material from LevelData.gameMode and its sprite from a
 * Cube.Type; the two methods are independent and can be called in either order.
 */
using UnityEngine;

public class ElementDownScript : MonoBehaviour {

	public Material drawInStencilMaskMat, stencilMat;
	public Sprite BED1, BED2, BED3;

	public void changeMat() {
		// Mode 0 selects drawInStencilMaskMat; every other mode value gets stencilMat.
		if(LevelData.gameMode == 0){
			gameObject.GetComponent<SpriteRenderer>().material = drawInStencilMaskMat;
		} else {
			gameObject.GetComponent<SpriteRenderer>().material = stencilMat;
		}
	}

	/// <summary>
	/// Cube types other than BED1, BED2 and BED3 leave the current sprite unchanged.
	/// </summary>
	public void assignSprite(Cube.Type cubeType) {
		if(cubeType == Cube.Type.BED1) {
			gameObject.GetComponent<SpriteRenderer>().sprite = BED1;
		}
		if(cubeType == Cube.Type.BED2) {
			gameObject.GetComponent<SpriteRenderer>().sprite = BED2;
		}
		if(cubeType == Cube.Type.BED3) {
			gameObject.GetComponent<SpriteRenderer>().sprite = BED3;
		}
	}
}
