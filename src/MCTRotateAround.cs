/*
 * Orbits the camera around a pivot from input deltas: x turns yaw about world up and y turns pitch
 * about the camera's right axis, each clamped to its angle limits. Selection applies a zero delta,
 * which pulls the camera back inside the limits, and when lookAt is set the camera then turns
 * toward the pivot.
 */
using UnityEngine;

public class MCTRotateAround : MCTRotate
{
	public override void RotateBy(Vector3 delta, MCam cam)
	{
		Rotate(delta, cam, false);
	}

	private void Rotate(Vector3 delta, MCam cam, bool snap)
	{
		if (!enabled)
		{
			return;
		}
		Transform pivot = center;
		if (pivot == null)
		{
			pivot = transform;
		}
		Vector3 position = pivot.position;
		position.y = 0f;
		Vector3 forward = pivot.forward;
		forward.y = 0f;
		Vector3 right = pivot.right;
		right.y = 0f;
		// Yaw is the flattened angle from the pivot's forward to the camera, made negative when
		// the camera lies on the pivot's left, giving a range of -180 to 180.
		Vector3 toCamera = cam.transform.position - pivot.position;
		float height = toCamera.y;
		toCamera.y = 0f;
		float yaw = Vector3.Angle(forward, toCamera);
		if (Vector3.Angle(right, toCamera) > 90f)
		{
			yaw *= -1f;
		}
		float yawDelta = delta.x * scale;
		float targetYaw = yaw + yawDelta;
		if (targetYaw < minXAngle)
		{
			if (minXAngle > -180f)
			{
				// Example: at -170 with minXAngle -160, yawDelta becomes 10, so the camera lands on
				// the limit.
				yawDelta = minXAngle - yaw;
			}
			else if (maxXAngle < 180f)
			{
				// With the lower side unlimited but the upper side limited, passing -180 would
				// wrap into the limited range, so the turn is dropped.
				yawDelta = 0f;
			}
		}
		else if (targetYaw > maxXAngle)
		{
			if (maxXAngle < 180f)
			{
				yawDelta = maxXAngle - yaw;
			}
			else if (minXAngle > -180f)
			{
				yawDelta = 0f;
			}
		}
		// plusAngle records the yaw actually applied, and finalAngle records the unclamped target.
		plusAngle = yawDelta;
		finalAngle = targetYaw;
		cam.transform.RotateAround(pivot.position, Vector3.up, yawDelta);
		float pitchDelta = delta.y * scale;
		// Pitch is clamped only when the camera is off the vertical axis. Example: pitch 70,
		// pitchDelta 10 and maxYAngle 75 give pitchDelta 5.
		if (toCamera.magnitude > 0f)
		{
			// Elevation angle in degrees; Mathf.Rad2Deg converts radians to degrees.
			float pitch = Mathf.Atan(height / toCamera.magnitude) * Mathf.Rad2Deg;
			if (pitch + pitchDelta > maxYAngle)
			{
				pitchDelta = maxYAngle - pitch;
			}
			else if (pitch + pitchDelta < minYAngle)
			{
				pitchDelta = minYAngle - pitch;
			}
		}
		cam.transform.RotateAround(pivot.position, cam.transform.right, pitchDelta);
		if (lookAt && pivot != null)
		{
			cam.LookAt(pivot.gameObject, !snap);
		}
	}

	public override void Selected(MCam cam)
	{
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
