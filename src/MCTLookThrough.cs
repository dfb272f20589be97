/*
 * When selected, registers Tick with the camera; a totalTime of zero or less is passed as -1. Each
 * Tick places the camera at anchorTarget when it is set and points it at this object. Once
 * propTime reaches 1 with unselectOnEnd set, the camera unselects instead.
 */
using UnityEngine;

public class MCTLookThrough : MCTargetBehaviour
{
	public Transform anchorTarget;
	public float totalTime;
    public bool unselectOnEnd = true;

	MCam cam;
	public bool interruptable = false;

    public override void Selected(MCam cam)
    {
        this.cam = cam;
        float t = totalTime;

        if (totalTime <= 0){
            t = -1;
        }

        cam.RegisterIterator(Tick, t, 1f, interruptable);            
    }

	public void Tick(float propTime)
	{
		if (propTime >= 1f && unselectOnEnd)
		{
			cam.UnSelect(true);
			return;
		}

		if (anchorTarget != null){
			cam.transform.position = anchorTarget.position;
		}
		
		cam.transform.LookAt(transform.position, Vector3.up);
	}

    public override int Priority()
    {
        return 3;
    }
}
