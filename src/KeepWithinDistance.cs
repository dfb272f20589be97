using UnityEngine;

/// <summary>
/// Removes itself in Start when no origin is set; target defaults to this transform.
/// </summary>
public class KeepWithinDistance : MonoBehaviour {

	public Transform origin;
	public Transform target;
	

	// Use this for initialization
	void Start () {
		if(target == null){
			target = transform;
		}
		if(origin == null){
			Destroy(this);
			return;
		}
	}
	
	// Update is called once per frame

	void LateUpdate () {

		
	}
}
