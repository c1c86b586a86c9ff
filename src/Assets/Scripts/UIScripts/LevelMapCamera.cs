/*
 * Holds only the minimum and maximum zoom values; there is no behavior here.
 */
using UnityEngine;

public class LevelMapCamera : MonoBehaviour
{
public int minZoom;
public int maxZoom;
}
