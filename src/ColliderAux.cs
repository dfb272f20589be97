/*
 * Tests whether a point lies inside a collider and finds where a segment meets its surface.
 * ColisionPoints casts the segment once from each end, draws the segment and any hits as debug
 * lines, and wraps both results in a ConvexCollision. IsInside feeds it a segment from the point
 * to a spot past the collider's bounds.
 */
using UnityEngine;

public static class ColliderAux
{
	public static bool IsInside(Collider collider, Transform target1)
	{
		Vector3 a = collider.bounds.max - collider.transform.position;
		
		// The far end sits 10% beyond the max bounds corner, measured from the transform position.
		// A ray that starts inside a collider does not report that collider, so when the far end
		// is outside, a point inside yields exactly one hit.
		Vector3 to = collider.transform.position + a.normalized * a.magnitude * 1.1f;
		
		ConvexCollision result = ColisionPoints(collider, target1.position, to, true);

		return result.inside;
	}

	public static ConvexCollision ColisionPoints(Collider collider, Transform target1, Transform target2, bool inside = false)
	{
		return ColisionPoints(collider, target1.position, target2.position, inside);
	}

	public static ConvexCollision ColisionPoints(Collider collider, Vector3 target1, Vector3 target2, bool inside = false)
	{
		bool hasForwardHit = collider.Raycast(new Ray(target1, (target2 - target1).normalized), out RaycastHit forwardHit, (target1 - target2).magnitude);
		bool hasBackwardHit = collider.Raycast(new Ray(target2, (target1 - target2).normalized), out RaycastHit backwardHit, (target1 - target2).magnitude);

		Color[] colors = new Color[3];

		if(inside)
		{
			colors[0] = Color.cyan;
			colors[1] = Color.magenta;
			colors[2] = Color.yellow;
		}else{
			colors[0] = Color.blue;
			colors[1] = Color.red;
			colors[2] = Color.green;
		}

		Debug.DrawLine(target1, target2, colors[0]);

		if(hasForwardHit)
		{
			Debug.DrawLine(target1, forwardHit.point, colors[1]);
		}
		
		if(hasBackwardHit)
		{
			Debug.DrawLine(target2, backwardHit.point, colors[2]);
		}
		
		return new ConvexCollision(hasForwardHit, forwardHit.point, hasBackwardHit, backwardHit.point);
	}

	public class ConvexCollision
	{
		Vector3 _firstHit;
		bool hasFirst;

		public Vector3 firstHit
		{
			get
			{
				// With no forward hit, this falls back to the stored backward hit point.
				if(hasFirst) return _firstHit;
				return _secondHit;
			}
		}

		Vector3 _secondHit;
		bool hasSecond;

		public Vector3 secondHit
		{
			get
			{
				if(hasSecond) return _secondHit;
				return new Vector3();
			}
		}

		public bool inside
		{
			get
			{
				return ((hasFirst && !hasSecond) || (!hasFirst && hasSecond));
			}
		}

		public ConvexCollision(bool has1, Vector3 point1, bool has2, Vector3 point2)
		{
			this.hasFirst = has1;
			this._firstHit = point1;

			this.hasSecond = has2;
			this._secondHit = point2;
		}
	}
}
