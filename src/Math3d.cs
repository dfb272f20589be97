using UnityEngine;

/// <summary>
/// Geometry helpers on points, lines and planes. Lines are infinite unless said otherwise.
/// </summary>
public static class Math3d
{
	/// <summary>
	/// The point of the line through a and b nearest to q; a when a and b are the same point.
	/// </summary>
	public static Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b)
	{
		Vector3 ab = b - a;
		float abab = Vector3.Dot(ab, ab);
		if (abab == 0f) return a;
		return a + (Vector3.Dot(q - a, ab) / abab) * ab;
	}

	/// <summary>
	/// True when p projects onto the segment ab, ends included.
	/// </summary>
	public static bool PointWithin(Vector3 p, Vector3 a, Vector3 b)
	{
		Vector3 ab = b - a;
		float abab = Vector3.Dot(ab, ab);
		if (abab == 0f) return p == a;
		float t = Vector3.Dot(p - a, ab) / abab;
		return t >= 0f && t <= 1f;
	}

	/// <summary>
	/// True when p lies on the opposite side of the plane from where planeNormal points. Each
	/// edge plane of a quad p1..p4 taken with normal pi - p(i+1) then has the quad on this side.
	/// </summary>
	public static bool PointAbovePlane(Vector3 p, Vector3 planePoint, Vector3 planeNormal)
	{
		return Vector3.Dot(p - planePoint, planeNormal) < 0f;
	}

	/// <summary>
	/// True when p is inside the rectangle p1, p2, p3, p4 (corners in loop order, either way
	/// round), seen along the rectangle's normal.
	/// </summary>
	public static bool InsideBox(Vector3 p, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
	{
		return PointAbovePlane(p, p1, p1 - p2) && PointAbovePlane(p, p2, p2 - p3)
			&& PointAbovePlane(p, p3, p3 - p4) && PointAbovePlane(p, p4, p4 - p1);
	}

	/// <summary>
	/// Where the line through linePoint along lineVec meets the plane; false (and zero) when
	/// they are parallel.
	/// </summary>
	public static bool LinePlaneIntersection(out Vector3 intersection, Vector3 linePoint, Vector3 lineVec, Vector3 planeNormal, Vector3 planePoint)
	{
		intersection = Vector3.zero;
		float denominator = Vector3.Dot(lineVec, planeNormal);
		if (Mathf.Abs(denominator) <= 1e-6f * lineVec.magnitude * planeNormal.magnitude) return false;
		float t = Vector3.Dot(planePoint - linePoint, planeNormal) / denominator;
		intersection = linePoint + lineVec * t;
		return true;
	}

	/// <summary>
	/// The nearest pair of points of two lines, one on each; false (and zeros) when the lines are
	/// parallel.
	/// </summary>
	public static bool ClosestPointsOnTwoLines(out Vector3 closestPointLine1, out Vector3 closestPointLine2, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2)
	{
		closestPointLine1 = Vector3.zero;
		closestPointLine2 = Vector3.zero;
		float a = Vector3.Dot(lineVec1, lineVec1);
		float b = Vector3.Dot(lineVec1, lineVec2);
		float e = Vector3.Dot(lineVec2, lineVec2);
		float d = a * e - b * b;
		if (d <= 1e-6f * a * e) return false;
		Vector3 r = linePoint1 - linePoint2;
		float c = Vector3.Dot(lineVec1, r);
		float f = Vector3.Dot(lineVec2, r);
		closestPointLine1 = linePoint1 + lineVec1 * ((b * f - c * e) / d);
		closestPointLine2 = linePoint2 + lineVec2 * ((a * f - c * b) / d);
		return true;
	}

	/// <summary>
	/// True when a and b are on different sides of the plane, or one of them is on it.
	/// </summary>
	public static bool SegmentCrossPlane(Vector3 a, Vector3 b, Vector3 planePoint, Vector3 planeNormal)
	{
		return Vector3.Dot(a - planePoint, planeNormal) * Vector3.Dot(b - planePoint, planeNormal) <= 0f;
	}

	/// <summary>
	/// True when a, b, c turn counter-clockwise in the x-y plane.
	/// </summary>
	public static bool Ccw(Vector3 a, Vector3 b, Vector3 c)
	{
		return (c.y - a.y) * (b.x - a.x) > (b.y - a.y) * (c.x - a.x);
	}

	/// <summary>
	/// Pitch of the transform's forward from the horizontal plane in degrees, -90..90, positive
	/// when it looks up.
	/// </summary>
	public static float RotationFromYPlane(Transform transform)
	{
		return Mathf.Asin(Mathf.Clamp(transform.forward.y, -1f, 1f)) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Point at t of a move from start to end that swings around centre: the direction turns
	/// from start's to end's while the distance goes from start's to end's, never below
	/// minRadius. t of 1 or more gives end.
	/// </summary>
	public static Vector3 FindSphereCirclePath(Vector3 start, Vector3 end, Vector3 centre, float minRadius, float t)
	{
		if (t >= 1f) return end;
		Vector3 from = start - centre;
		Vector3 to = end - centre;
		Vector3 direction = Vector3.Slerp(from.normalized, to.normalized, t).normalized;
		float radius = Mathf.Max(Mathf.Lerp(from.magnitude, to.magnitude, t), minRadius);
		return centre + direction * radius;
	}
}
