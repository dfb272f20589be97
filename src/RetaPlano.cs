/*
 * Moves the sphere to where a ray from dotB toward dotA hits an object named Plane, and leaves it
 * in place otherwise.
 */
using UnityEngine;

public class RetaPlano : MonoBehaviour {

	public GameObject thePlane;
	public GameObject dotA;
	public GameObject dotB;
	public GameObject sphere;

	// Use this for initialization
	void Start () {
		
		sphere.GetComponent<Renderer>().material.color = new Color(0, 0, 0.5f);

	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		Vector3 dir = (dotA.transform.position - dotB.transform.position).normalized;
		
		RaycastHit[] hits = Physics.RaycastAll(new Ray(dotB.transform.position, dir));
		
		// RaycastAll hits are unsorted, so the first match may not be the nearest.
		foreach (RaycastHit hit in hits)
		{
			if (hit.collider.gameObject.name == "Plane")
			{
				sphere.transform.position = hit.point;
				break;
			}
			
		}
		
	}
}
