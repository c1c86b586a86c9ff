// Stands in for LeanTween's LTBezierPath: holds the points of a cubic Bézier chain (p0, control1, control2, p1, ...).
using UnityEngine;

public class LTBezierPath
{
	public Vector3[] pts;

	public LTBezierPath(Vector3[] pts)
	{
		this.pts = pts;
	}
}
