using UnityEngine;
using UnityEngine.UI;

// The in-game objective panel: one part shows per target mode (score, frozen count, BED elements, collect counts).
public class Objectives : MonoBehaviour
{
    public Text scoreText;
    public Text frozenDisplay;

    public RectTransform BED;
    public Image[] BEDObjective;
    public Text[] BEDObjectiveText;
    public Image[] BEDObjectiveTick;

    public RectTransform Collect;
    public Image[] CollectObjective;
    public Text[] CollectObjectiveText;
    public Image[] CollectObjectiveTick;
}
