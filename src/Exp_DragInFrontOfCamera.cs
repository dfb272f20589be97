using UnityEngine;

/**
 * @deprecated
 * Simple class to drag the object in front of the assigned camera (or the MainCamera)
 * Inheriting from DragObjectAlongPlane
 * */
public class Exp_DragInFrontOfCamera : DragObjectAlongPlane {

	public Camera targetCamera;

	void Start(){

		if (targetCamera == null)
			targetCamera = Camera.main;

		Initialize ();

		// Set after Initialize, so this value is the one that stays.
		useLocalSpace = false;

		
	}

	/// <summary>
	/// The drag plane passes through the object and faces the camera.
	/// </summary>
	protected override void CheckPlane(){
		planeOrigin = transform.position;
		planeNormal = targetCamera.transform.forward;
		RecalculatePlane ();
	}
}
