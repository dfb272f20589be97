/*
 * Pans the camera on drags with targetButton by turning the scaled screen delta into a
 * camera-relative world offset, after interrupting any camera motion already running.
 */
using UnityEngine;

public class MCSMouseDragMove : MCSelfInput 
{
	public int targetButton;
	void Start(){
		ScreenInput.Drag(OnDrag, null, targetButton);
	}

	void OnDrag()
	{
		Vector3 pos = ScreenInput.deltaPos;
		Vector3 breal = targetCamera.transform.TransformPoint(pos * scale) - targetCamera.transform.position;
		targetCamera.Interrupt();
		targetCamera.MoveBy(breal);
	}
}
