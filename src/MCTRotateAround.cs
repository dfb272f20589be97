using UnityEngine;

public class MCTRotateAround : MCTRotate
{
	public override void RotateBy(Vector3 delta, MCam cam)
	{
		Rotate(delta, cam, false);
	}

	/// <summary>
	/// Horizontal yaw is clamped to [minXAngle, maxXAngle] measured from the center's flattened
	/// forward; pitch is clamped to [minYAngle, maxYAngle] above the horizontal plane.
	/// </summary>
	private void Rotate(Vector3 delta, MCam cam, bool snap)
	{
		if (!enabled)
		{
			return;
		}
		Transform transform = center;
		if (transform == null)
		{
			transform = base.transform;
		}
		Vector3 position = transform.position;
		position.y = 0f;
		Vector3 forward = transform.forward;
		forward.y = 0f;
		Vector3 right = transform.right;
		right.y = 0f;
		Vector3 position2 = cam.transform.position - transform.position;
		float y = position2.y;
		position2.y = 0f;
		// Vector3.Angle is unsigned (0..180), so the side is taken from the right axis: beyond 90
		// degrees from right means the camera is on the left and the angle is negative.
		float num = Vector3.Angle(forward, position2);
		if (Vector3.Angle(right, position2) > 90f)
		{
			num *= -1f;
		}
		float num2 = delta.x * scale;
		float num3 = num + num2;
		if (num3 < minXAngle)
		{
			// A limit of exactly -180 or 180 counts as no limit. With one open side, crossing the
			// open side freezes yaw rather than jumping to the far limit.
			if (minXAngle > -180f)
			{
				// Example: at -170 with minXAngle -160, num2 becomes 10, so the camera lands on
				// the limit.
				num2 = minXAngle - num;
			}
			else if (maxXAngle < 180f)
			{
				num2 = 0f;
			}
		}
		else if (num3 > maxXAngle)
		{
			if (maxXAngle < 180f)
			{
				num2 = maxXAngle - num;
			}
			else if (minXAngle > -180f)
			{
				num2 = 0f;
			}
		}
		plusAngle = num2;
		finalAngle = num3;
		cam.transform.RotateAround(transform.position, Vector3.up, num2);
		float num4 = delta.y * scale;
		// A camera directly above or below the center has no horizontal distance, so pitch is left
		// unclamped to avoid dividing by zero.
		if (position2.magnitude > 0f)
		{
			// Elevation angle in degrees; 57.29578 converts radians to degrees.
			float num5 = Mathf.Atan(y / position2.magnitude) * 57.29578f;
			if (num5 + num4 > maxYAngle)
			{
				num4 = maxYAngle - num5;
			}
			else if (num5 + num4 < minYAngle)
			{
				num4 = minYAngle - num5;
			}
		}
		// Pitch runs about the camera's right axis after yaw, so the axis already reflects the new
		// heading.
		cam.transform.RotateAround(transform.position, cam.transform.right, num4);
		if (lookAt && transform != null)
		{
			cam.LookAt(transform.gameObject, !snap);
		}
	}

	public override void Selected(MCam cam)
	{
		// A zero delta still applies the clamps, pulling an out-of-range camera back inside the
		// limits on selection.
		Rotate(Vector3.zero, cam, false);
	}

	public override int Priority()
	{
		return 9;
	}

	public bool lookAt = true;

	public float scale = 1f;

	public float maxYAngle = 75f;

	public float minYAngle = -75f;

	public float maxXAngle = 180f;

	public float minXAngle = -180f;

	public Transform center;

	public float plusAngle;

	public float finalAngle;
}
