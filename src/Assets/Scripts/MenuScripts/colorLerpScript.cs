/*
 * Cycles the Image colour through colorOffsets forever once changeColor is called, tweening to
 * each colour in turn over lerpTime.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class colorLerpScript : MonoBehaviour {
    public Color[] colorOffsets;
    public float lerpTime;
    int i;
    /// <summary>
    /// Each tween starts from the current colour. On completion, i advances and wraps, giving 0, 1,
    /// 2, 0 for three colours, then the method calls itself again.
    /// </summary>
    public void changeColor()
    {
        int totCols = colorOffsets.Length;

      LeanTween.value(gameObject,gameObject.GetComponent<Image>().color,colorOffsets[i],lerpTime).setOnUpdate(

            (Color newVal) => {
                GetComponent<Image>().color = newVal;
            }
            
          ).setOnComplete(
            () =>
            {
                if (i >= totCols - 1)
                    i = 0;
                else
                    i++;
                changeColor();
            }
          );
    }
}
