/*
 * Static helpers that bend points from a flat layout onto a sphere or a cylinder around a centre;
 * the foldingAxis point maps to itself. WorldToSphere treats a point's distance from its pin on
 * the centre-axis line as an arc length and rotates the centre-to-axis radius by the matching
 * angle. The cylinder and local-area variants level heights first and then reuse it.
 * WorldToSpherePartial weakens the bend by pushing the centre away, and WorldToSphereTransform
 * applies the result to a transform's position and facing.
 */
using UnityEngine;

public class SphereProjections : MonoBehaviour {
	public delegate Vector3 worldToSphere(Vector3 world, Vector3 sphere, Vector3 axis);
	/// <summary>
	/// Proportion 1 gives 0 (full bend) and 0 gives 1; with expoent 2, a proportion of 0.5 gives
	/// 0.25.
	/// </summary>
	private static float FinalProportion(float prop)
	{
		prop = Mathf.Clamp (prop, 0.0f, 1.0f);
		prop = Mathf.Pow (1.0f - prop, expoent);
		return prop;
	}

	public static float expoent = 2.0f;
	public static float infinity = 500;

	public static Vector3 WorldToSpherePartial(Vector3 world, Vector3 sphere, Vector3 axis, worldToSphere transformation, float proportion)
	{
		// Zero proportion returns the point unchanged. Otherwise the centre moves away from the
		// axis point by FinalProportion times infinity: proportion 0.5 moves it 0.25 × 500 = 125
		// units, which enlarges the radius and flattens the bend.
		if (proportion == 0.0f) {
			return world;
		}

		float prop = FinalProportion (proportion);
		Vector3 direction = (sphere - axis).normalized;
		sphere += prop * direction * infinity;
		return transformation (world, sphere, axis);
	}

	public static void WorldToSphereTransform(Transform target, Vector3 sphereCentre, Vector3 foldingAxis, Vector3 originalPosition, Vector3 originalForward, Vector3 originalUp, worldToSphere transformation, float prop = 1.0f)
	{
		// Forward and up are directions; adding the position turns them into points that bend with
		// the same mapping. LookAt then rebuilds the facing from the bent points.
		originalForward += originalPosition;
		originalUp += originalPosition;

		Vector3 newUp = WorldToSpherePartial (originalUp, sphereCentre, foldingAxis, transformation, prop);
		target.position = WorldToSpherePartial (originalPosition, sphereCentre, foldingAxis, transformation, prop);
		target.LookAt (WorldToSpherePartial (originalForward, sphereCentre, foldingAxis, transformation, prop), newUp - target.position);
	}

	public static Vector3 WorldToSphere(Vector3 worldPoint, Vector3 sphereCentre, Vector3 foldingAxis)
	{
		// The rotation axis is perpendicular to the plane through the point, the centre and the
		// axis point.
		Vector3 axis = Vector3.Cross (sphereCentre - worldPoint, sphereCentre - foldingAxis).normalized;

		Vector3 pinAtAB = Math3d.ProjectQintoAB (worldPoint, sphereCentre, foldingAxis);

		float arcLenght = (worldPoint - pinAtAB).magnitude;
		float sphereRadius = (sphereCentre - pinAtAB).magnitude;
		// A point lying on its pin, or a pin at the centre, maps to itself.
		if (arcLenght == 0.0f || sphereRadius == 0.0f) {
			return worldPoint;
		}
		Vector3 radius = foldingAxis - sphereCentre;
		// The arc is scaled by the pin distance over the full radius and then divided by the pin
		// distance to give radians. When the two are equal, an arc of πr/2 turns the radius a
		// quarter turn.
		arcLenght *= sphereRadius / (sphereCentre - foldingAxis).magnitude;
		
		Vector3 newRadius = Quaternion.AngleAxis(-(arcLenght/sphereRadius) * Mathf.Rad2Deg, axis) * radius;
		return newRadius.normalized * sphereRadius + sphereCentre;
	}

	public static Vector3 WorldToCilinder(Vector3 worldPoint, Vector3 sphereCentre, Vector3 foldingAxis)
	{
		// Levelling the centre and axis point to the point's height means only horizontal offsets
		// bend.
		sphereCentre.y = worldPoint.y;
		foldingAxis.y = worldPoint.y;
		return WorldToSphere (worldPoint, sphereCentre, foldingAxis);
	}

	public static Vector3 WorldToCSphereLocalArea(Vector3 worldPoint, Vector3 sphereCentre, Vector3 foldingAxis)
	{
		float sphereRadius = (sphereCentre - foldingAxis).magnitude;
		if (sphereRadius == 0.0f) {
			return worldPoint;
		}

		// The height offset over the radius acts as a sine; values outside (-1, 1) collapse the
		// point to the levelled centre. Horizontal offsets shrink by cos(asin(value)), so 0.6
		// gives a factor of 0.8.
		float polarAngle = (worldPoint.y - sphereCentre.y) / sphereRadius;
		float pinToSphereRadius = (Math3d.ProjectQintoAB (worldPoint, sphereCentre, foldingAxis) - sphereCentre).magnitude / sphereRadius;
		worldPoint.y = (worldPoint.y - sphereCentre.y) * pinToSphereRadius + sphereCentre.y;
		sphereCentre.y = worldPoint.y;
		foldingAxis.y = worldPoint.y;
		if (polarAngle <= -1.0f || polarAngle >= 1.0f) {
			return sphereCentre;
		}
		float horizonScale = Mathf.Cos(Mathf.Asin(polarAngle));
		foldingAxis = (foldingAxis - sphereCentre) * horizonScale + sphereCentre;
		worldPoint = (worldPoint - sphereCentre) * horizonScale + sphereCentre;

		return WorldToCilinder(worldPoint, sphereCentre, foldingAxis);
	}

	public static Vector3 WorldToCSphereYDist(Vector3 worldPoint, Vector3 sphereCentre, Vector3 foldingAxis)
	{
		float sphereRadius = (sphereCentre - foldingAxis).magnitude;
		if (sphereRadius == 0.0f) {
			return worldPoint;
		}
		//polar angle
		float polarAngle = (worldPoint.y - sphereCentre.y) / sphereRadius;
		// Here the height ratio is used as an angle in radians. The new height is its sine times
		// the pin distance, horizontal offsets scale by its cosine, and at ±π/2 or beyond the
		// point collapses to the centre.
		float pinToSphereRadius = (Math3d.ProjectQintoAB (worldPoint, sphereCentre, foldingAxis) - sphereCentre).magnitude;
		
		worldPoint.y = (Mathf.Sin(polarAngle)) * pinToSphereRadius + sphereCentre.y;
		sphereCentre.y = worldPoint.y;
		foldingAxis.y = worldPoint.y;
		if (polarAngle <= -Mathf.PI / 2.0f || polarAngle >= Mathf.PI / 2.0f) {
			return sphereCentre;
		}

		float horizonScale = Mathf.Cos(polarAngle);
		foldingAxis = (foldingAxis - sphereCentre) * horizonScale + sphereCentre;
		worldPoint = (worldPoint - sphereCentre) * horizonScale + sphereCentre;
		
		return WorldToCilinder(worldPoint, sphereCentre, foldingAxis);
	}
}
