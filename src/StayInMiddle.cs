using UnityEngine;

/**
 * Place an object in the position in the middle of two other objects
 **/
public class StayInMiddle : MonoBehaviour{
	/**
	 * The two objects that shall be followed
	 **/
	public Transform t1;
	public Transform t2;
	
	void Update(){
		// Both t1 and t2 must be assigned, since a missing one throws every frame.
		gameObject.transform.position = CreateMiddlePoint(t1.position, t2.position);
	}
	
	protected Vector3 CreateMiddlePoint(Vector3 p1, Vector3 p2){
		// Component-wise average, so (0,0,0) and (4,2,6) give (2,1,3).
		return new Vector3((p1.x+p2.x)/2, (p1.y+p2.y)/2, (p1.z+p2.z)/2);
	}
}
