using UnityEngine;

/// <summary>
/// Cubic curve through four world points; the transform is not applied. t is clamped to 0..1.
/// </summary>
public class BezierCurve : MonoBehaviour
{
	public Vector3[] points = new Vector3[4];

	public Vector3 GetPoint(float t)
	{
		if (t < 0f)
			t = 0f;
		else if (t > 1f)
			t = 1f;
		float u = 1f - t;
		return points[0] * (u * u * u) + points[1] * (3f * u * u * t) + points[2] * (3f * u * t * t) + points[3] * (t * t * t);
	}
}
