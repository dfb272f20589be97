using UnityEngine;

/// <summary>
/// Three corners A, B, C and the lengths of their opposite sides, for the angle at A.
/// </summary>
public class TrianglePoints {
	public Vector3 A;
	public Vector3 B;
	public Vector3 C;

	/// <summary>
	/// Side lengths opposite each corner: a = BC, b = CA, c = AB.
	/// </summary>
	private float a;
	private float b;
	private float c;

	public void SetPoints(Vector3 a, Vector3 b, Vector3 c){
		A = a;
		B = b;
		C = c;
	}

	public void CalculateDistances(){
		a = Vector3.Distance(B, C);
		b = Vector3.Distance(C, A);
		c = Vector3.Distance(A, B);
	}

	/// <summary>
	/// Interior angle at A in degrees (0 to 180) from the law of cosines on the last distances;
	/// 0 when a side at A has no length.
	/// </summary>
	public float AngleA(){
		if (b == 0f || c == 0f) {
			return 0f;
		}
		float cos = (b * b + c * c - a * a) / (2f * b * c);
		return Mathf.Acos(Mathf.Clamp(cos, -1f, 1f)) * Mathf.Rad2Deg;
	}
}
