using UnityEngine;

public static class Bezier {
	/// <summary>
	/// Point at t of the quadratic curve from p0 to p2 pulled towards p1: p0 at 0, p2 at 1.
	/// </summary>
	public static Vector3 Calculate(Vector3 p0, Vector3 p1, Vector3 p2, float t){
		float u = 1f - t;
		return u * u * p0 + 2f * u * t * p1 + t * t * p2;
	}
}
