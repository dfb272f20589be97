/*
 * Turns this object toward the main camera in every LateUpdate, after other movement has run, then
 * adds offsets in degrees to its Euler angles.
 */
using UnityEngine;

public class AlwaysFaceCamera : MonoBehaviour {

	Transform mainCamera;

	public Vector3 offsets = Vector3.zero;
	public bool lockY;

	// Use this for initialization
	void Start () {
		mainCamera = Camera.main.transform;
	}

	void LateUpdate(){
		if(!lockY){
			transform.LookAt(mainCamera, Camera.main.transform.up);
		}else{
			// With lockY, the target is the camera position minus its offset from the point
			// ProjectQintoAB gives on this object's up line, and transform.up stays the up vector.
			Vector3 P = Math3d.ProjectQintoAB(Camera.main.transform.position, transform.position, transform.position + transform.up);
			P = P - transform.position;
			transform.LookAt(mainCamera.position - P, transform.up);
		}
		transform.eulerAngles = new Vector3(transform.eulerAngles.x + offsets.x, transform.eulerAngles.y + offsets.y,  transform.eulerAngles.z + offsets.z);
	}
}
