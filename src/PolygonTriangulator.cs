using System.Collections.Generic;

/// <summary>
/// Plane polygon helpers on X/Y outlines: self-intersection check and ear-clipping triangulation.
/// </summary>
public static class PolygonTriangulator
{
	/// <summary>
	/// -1 when the closed outline is simple; otherwise the index i of the first edge (i, i+1) that
	/// crosses or touches an edge not next to it.
	/// </summary>
	public static int SelfIntersection(List<PointF> polygon)
	{
		int n = polygon.Count;
		for (int i = 0; i < n; i++)
		{
			for (int j = i + 2; j < n; j++)
			{
				// The last edge and the first share vertex 0.
				if (i == 0 && j == n - 1)
				{
					continue;
				}
				if (SegmentsMeet(polygon[i], polygon[(i + 1) % n], polygon[j], polygon[(j + 1) % n]))
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Ear clipping of a simple polygon given in either order. Each triangle holds three of the
	/// polygon's own points (the same objects, so X and Y are exactly the input's), wound clockwise
	/// in X/Y when clockwise is true (the side a camera looking along +Z sees), else
	/// counter-clockwise. Vertexes on a straight line between their neighbours end in no triangle.
	/// </summary>
	public static List<List<PointF>> Triangulate(List<PointF> polygon, bool clockwise)
	{
		List<List<PointF>> triangles = new List<List<PointF>>();
		if (polygon.Count < 3)
		{
			return triangles;
		}
		List<PointF> remaining = new List<PointF>(polygon);
		if (SignedArea(remaining) < 0)
		{
			remaining.Reverse();
		}
		while (remaining.Count > 3)
		{
			int m = remaining.Count;
			int ear = -1;
			int straight = -1;
			for (int k = 0; k < m && ear == -1; k++)
			{
				PointF prev = remaining[(k + m - 1) % m];
				PointF cur = remaining[k];
				PointF next = remaining[(k + 1) % m];
				double turn = Orientation(prev, cur, next);
				if (turn == 0 && straight == -1)
				{
					straight = k;
				}
				if (turn > 0 && !AnyPointInside(remaining, prev, cur, next))
				{
					ear = k;
				}
			}
			if (ear == -1)
			{
				if (straight == -1)
				{
					// Rounding left no clean ear: the first corner is cut all the same.
					ear = 0;
				}
				else
				{
					remaining.RemoveAt(straight);
					continue;
				}
			}
			AddTriangle(triangles, remaining[(ear + m - 1) % m], remaining[ear], remaining[(ear + 1) % m], clockwise);
			remaining.RemoveAt(ear);
		}
		if (Orientation(remaining[0], remaining[1], remaining[2]) > 0)
		{
			AddTriangle(triangles, remaining[0], remaining[1], remaining[2], clockwise);
		}
		return triangles;
	}

	private static void AddTriangle(List<List<PointF>> triangles, PointF a, PointF b, PointF c, bool clockwise)
	{
		List<PointF> triangle = new List<PointF>();
		triangle.Add(a);
		if (clockwise)
		{
			triangle.Add(c);
			triangle.Add(b);
		}
		else
		{
			triangle.Add(b);
			triangle.Add(c);
		}
		triangles.Add(triangle);
	}

	/// <summary>
	/// True when a point of the outline other than the three corners lies inside the
	/// counter-clockwise triangle or on its sides.
	/// </summary>
	private static bool AnyPointInside(List<PointF> points, PointF a, PointF b, PointF c)
	{
		foreach (PointF p in points)
		{
			if (SamePlace(p, a) || SamePlace(p, b) || SamePlace(p, c))
			{
				continue;
			}
			if (Orientation(a, b, p) >= 0 && Orientation(b, c, p) >= 0 && Orientation(c, a, p) >= 0)
			{
				return true;
			}
		}
		return false;
	}

	private static bool SegmentsMeet(PointF a, PointF b, PointF c, PointF d)
	{
		double o1 = Orientation(a, b, c);
		double o2 = Orientation(a, b, d);
		double o3 = Orientation(c, d, a);
		double o4 = Orientation(c, d, b);
		if (((o1 > 0 && o2 < 0) || (o1 < 0 && o2 > 0)) && ((o3 > 0 && o4 < 0) || (o3 < 0 && o4 > 0)))
		{
			return true;
		}
		return (o1 == 0 && OnSegment(a, b, c)) || (o2 == 0 && OnSegment(a, b, d))
			|| (o3 == 0 && OnSegment(c, d, a)) || (o4 == 0 && OnSegment(c, d, b));
	}

	/// <summary>
	/// p, already on the line through a and b, lies between them.
	/// </summary>
	private static bool OnSegment(PointF a, PointF b, PointF p)
	{
		return p.X >= System.Math.Min(a.X, b.X) && p.X <= System.Math.Max(a.X, b.X)
			&& p.Y >= System.Math.Min(a.Y, b.Y) && p.Y <= System.Math.Max(a.Y, b.Y);
	}

	/// <summary>
	/// Positive when a, b, c turn counter-clockwise, negative clockwise, 0 on one line.
	/// </summary>
	private static double Orientation(PointF a, PointF b, PointF c)
	{
		return ((double)b.X - a.X) * ((double)c.Y - a.Y) - ((double)b.Y - a.Y) * ((double)c.X - a.X);
	}

	private static double SignedArea(List<PointF> polygon)
	{
		double area = 0;
		for (int i = 0; i < polygon.Count; i++)
		{
			PointF p = polygon[i];
			PointF q = polygon[(i + 1) % polygon.Count];
			area += (double)p.X * q.Y - (double)q.X * p.Y;
		}
		return area / 2;
	}

	private static bool SamePlace(PointF p, PointF q)
	{
		return p.X == q.X && p.Y == q.Y;
	}
}
