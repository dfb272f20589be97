using UnityEngine;

/// <summary>
/// Easing curves from 0 to 1 for t in 0..1; t outside is clamped.
/// </summary>
public static class Tweener
{
	// Slow at both ends.
	public static float SenoidalTween(float t)
	{
		t = Mathf.Clamp01(t);
		return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
	}

	// Slow start.
	public static float QuadraticTween(float t)
	{
		t = Mathf.Clamp01(t);
		return t * t;
	}

	// Slow end, the mirror of QuadraticTween.
	public static float InverseQuadraticTween(float t)
	{
		t = Mathf.Clamp01(t);
		return 1f - (1f - t) * (1f - t);
	}
}
