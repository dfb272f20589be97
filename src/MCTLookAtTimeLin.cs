/*
 * Turns the camera toward a point or an object over time. LookAt records a point one unit ahead of
 * the camera as the start view and registers Tick, which rotates that start direction toward the
 * target by propTime times the angle between them. A target object's position is read on every
 * tick, and once propTime reaches 1 the camera looks straight at the end point.
 */
using UnityEngine;

//rotate to look at the object in the given amount of time
//it is a linear rate of rotation
public class MCTLookAtTimeLin : MCTLookAt
{
	public float time = 0.5f;

	Vector3 startPoint;

	Transform endTarget;
	Vector3 endTargetPos;

	MCam cam;

	public override void LookAt(Vector3 target, MCam cam)
	{
		endTargetPos = target;
		LookAt(null, cam);

	}
	public override void LookAt(GameObject target, MCam cam)
	{
		startPoint = cam.transform.forward + cam.transform.position;
		endTarget = target != null ? target.transform : null;
		this.cam = cam;
		cam.RegisterIterator(Tick, time, 1f, true);
	}

    public override int Priority()
    {
        return 10;
    }

	public void Tick( float propTime)
	{
		Vector3 endPoint = endTargetPos;
		if (endTarget != null)
		{
			endPoint = endTarget.position;
		}

		if (propTime >= 1f)
		{	
			cam.transform.LookAt(endPoint, Vector3.up);
			return;
		}

		Vector3 p1 = startPoint - cam.transform.position;
		Vector3 p2 = endPoint - cam.transform.position;
		float angle = Vector3.Angle(p1, p2);
		// E.g. a 90° gap at propTime 0.5 gives 45°, about 0.785 rad, of turn from the start
		// direction.
		float rotAngle = propTime * angle * Mathf.Deg2Rad;

		Vector3 newDir = Vector3.RotateTowards(p1, p2, rotAngle, 1);
		cam.transform.LookAt(newDir + cam.transform.position, Vector3.up);
	}
}
