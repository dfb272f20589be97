/*
 * Turns the camera toward a target so that the angle left shrinks with progress. LookAt records
 * the start angle and registers Tick, which allows (1 - propTime^distortion) × startAngle and
 * turns just enough to reach it. A target object is tracked on every tick, through centre when
 * centre is set. Once propTime reaches 1, or snapping has been set, Tick looks straight at the end
 * point.
 */
using UnityEngine;

public class MCTLookAtTimeRel : MCTLookAt
{
	public float time = 0.5f;
	float startAngle;

	GameObject target;
	Vector3 endTargetPos;
	public bool interruptable = false;
	public float distortion = 1;
	public Transform centre;

	MCam cam;

	bool snapping = false;

	public override void LookAt(GameObject target, MCam cam)
	{
		if(target){
			endTargetPos = target.transform.position;
		}
		// startAngle is measured toward endTargetPos, which for an object is its position at this
		// moment, even though Tick aims at centre when centre is set.
		startAngle = Vector3.Angle(cam.transform.forward, (endTargetPos - cam.transform.position).normalized);
		this.cam = cam;
		this.target = target;
		snapping = false;
		cam.RegisterIterator(Tick, -time, 10f, interruptable);
	}

	public override void LookAt(Vector3 target, MCam cam)
	{
		endTargetPos = target;
		LookAt(null, cam);
		
	}

    public override int Priority()
    {
        return 10;
    }

	public void Tick(float propTime)
	{
        Vector3 endPoint;
		if (target != null)
		{
            if (centre != null){
                endPoint = centre.position;
            }else{
                endPoint = target.transform.position;
            }
		}else{
            endPoint = endTargetPos;
        }

		if (propTime >= 1f || snapping)
		{	
			cam.transform.LookAt(endPoint, Vector3.up);
			return;
		}

        // Example: distortion 2 and propTime 0.5 give 0.25, so the allowed angle is 0.75 ×
        // startAngle; a start of 40° allows 30°.
        propTime= Mathf.Pow(propTime, distortion);

        Vector3 currentLook = cam.transform.forward;
        Vector3 targetLook = (endPoint - cam.transform.position).normalized;
        float currentAngle = Vector3.Angle(currentLook, targetLook);
        float targetAngle = (1-propTime) * startAngle;


        if (currentAngle < targetAngle) // because I don't think it will move that way, seems to stick around 90 until 5ish
        {
            return;
        }

        // Below 0.01° the view counts as on target, so every later tick looks straight at the end
        // point.
        if(Mathf.Abs(currentAngle) < 0.01f){
            snapping = true;
            return;
        }

        // Turns only by the excess; with currentAngle 35 and targetAngle 30 the turn is 5° toward
        // the target.
        Vector3 newDir = Vector3.RotateTowards(currentLook, targetLook, (currentAngle-targetAngle) * Mathf.Deg2Rad, 1);

		cam.transform.LookAt(newDir + cam.transform.position, Vector3.up);
	}
}
