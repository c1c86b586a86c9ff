/*
 * Holds position and scale pairs for an inactive and an active state, set in the inspector.
 */
using UnityEngine;

public class TWODTransformHandler : MonoBehaviour
{
    public Vector3 inActivePosition;
    public Vector3 activePosition;

    public Vector3 inActiveScale;
    public Vector3 activeScale;

}
