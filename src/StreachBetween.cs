/*
 * Each frame, centers this object midway between two points, scales it uniformly by their distance
 * times prop, and turns it to face endPoint.
 */
using UnityEngine;

public class StreachBetween : MonoBehaviour {
	public Transform startPoint;
	public Transform endPoint;
	public float prop = 1;
	public Vector3 up = Vector3.up;
	
	void Start () {
		if (startPoint == null || endPoint == null)
		{
			Destroy(this);
			return;
		}
	}
	
	void Update(){
		SetPosition();
	}
	
	void SetPosition()
	{
		Vector3 dif = endPoint.position-startPoint.position;
		transform.position = dif/2 + startPoint.position;
		
		// The cast to Vector2 drops z, so a difference of (3, 4, 12) gives a magnitude of 5.
		float startSize = ((Vector2)dif).magnitude*prop;
		
		transform.localScale = (Vector3.one)*startSize;
		transform.LookAt(endPoint,up);
	}
	
}
