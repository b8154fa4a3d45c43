using UnityEngine;

/// <summary>
/// Cubic Bezier curves in a row, each sharing its end point with the next one; control points are
/// in local space.
/// </summary>
public class BezierSpline : MonoBehaviour
{
	[SerializeField]
	private Vector3[] points;

	public int ControlPointCount {
		get { return points.Length; }
	}

	public Vector3 GetControlPoint (int index)
	{
		return points[index];
	}

	public void SetControlPoint (int index, Vector3 point)
	{
		points[index] = point;
	}

	/// <summary>
	/// t runs from 0 to 1 over all curves; the point is in world space.
	/// </summary>
	public Vector3 GetPoint (float t)
	{
		int curveCount = (points.Length - 1) / 3;
		int i;
		if(t >= 1f)
		{
			t = 1f;
			i = points.Length - 4;
		}
		else
		{
			t = Mathf.Clamp01(t) * curveCount;
			i = (int)t;
			t -= i;
			i *= 3;
		}

		float u = 1f - t;
		Vector3 point = u * u * u * points[i] + 3f * u * u * t * points[i + 1] + 3f * u * t * t * points[i + 2] + t * t * t * points[i + 3];

		return transform.TransformPoint(point);
	}
}
