using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clamps this object to a maximum distance from a centre and to each listed collider's bounds.
/// </summary>
public class KeepWithinBounds : MonoBehaviour {
	public List<Collider> bounds = new List<Collider>();

	public Transform centre = null;
	public bool useBoundsOnly = true;
	public float maxDist = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		CheckPosition();
	}

	void CheckPosition(){
		if(centre != null){
			CheckDistance();
		}

		// Each collider is applied in turn, so with several colliders the last one has the final
		// word.
		foreach(Collider c in bounds){
			if(useBoundsOnly){
				if(!c.bounds.Contains(transform.position) ){
					// Outside the box, the position is snapped to its nearest surface point.
					transform.position = c.ClosestPointOnBounds(transform.position);
				}else{
					PutOnBounds(c);
				}
			}
		}

	}

	void PutOnBounds(Collider collider){
		//Gerar raio que passe por this, project por collider e deixa this nos objetivos da projecao
		Ray projRay = new Ray(collider.transform.position, (transform.position - collider.transform.position));
		RaycastHit hit;

		if(collider.Raycast(projRay, out hit, 1000000f)){
			Debug.Log("Hit!");
			transform.position = hit.point;

		}


	}

	void CheckDistance(){
		Vector3 dir = transform.position - centre.position;
		// E.g. maxDist 10 and an object 15 units away is pulled back to 10 along the same line.
		if(dir.magnitude > (maxDist)){
			transform.position = centre.position + dir.normalized * maxDist;
		}


	}

}
