/*
 * Drags a vertex in a plane set in the inspector and moves inverseDependent by the opposite x and
 * y change, which keeps the midpoint of the two points fixed. WasClicked stores the grab offset
 * that WasDragged subtracts, and Update rebuilds the plane whenever planeOrigin or planeNormal
 * change.
 */
using System;
using UnityEngine;

public class ForceParalelogram : MonoBehaviour
{
	Plane plane;
	public Vector3 planeOrigin;
	public Vector3 planeNormal;
	private Vector3 lastPlaneOrigin;
	private Vector3 lastPlaneNormal;
	Vector3 dist;
	public BoxCollider limitBounds;

	/// <summary>
	/// Must be assigned, since WasDragged moves it on every accepted move.
	/// </summary>
	public GameObject inverseDependent;

	// Use this for initialization
	void Start()
	{
		if(gameObject.GetComponent<DragByCollider>() == null)
			gameObject.AddComponent<DragByCollider>();
		
		plane = new Plane(planeNormal, planeOrigin);
		lastPlaneNormal = planeNormal;
		lastPlaneOrigin = planeOrigin;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(!lastPlaneNormal.Equals(planeNormal) || !lastPlaneOrigin.Equals(planeOrigin))
		{
			lastPlaneNormal = planeNormal;
			lastPlaneOrigin = planeOrigin;
			// The stored offset was measured on the old plane, so it is cleared instead of reused.
			dist = Vector3.zero;
			plane = new Plane(planeNormal, planeOrigin);
		}
	}

	public void WasDragged(Vector2 delta)
	{
		Vector3 lastPosition = transform.position;
		
		float rayDistance;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if(plane.Raycast(ray, out rayDistance))
		{
			Vector3 pos = ray.GetPoint(rayDistance);
			
			if(limitBounds == null || limitBounds.bounds.Contains(pos - dist))
			{
				transform.position = pos - dist;
				// Example: moving from (1,2) to (1.5,2.5) gives (0.5,0.5), so a dependent at (3,4)
				// goes to (2.5,3.5), keeping its z.
				Vector3 myDistX = transform.position - lastPosition;
				inverseDependent.transform.position = new Vector3(inverseDependent.transform.position.x - myDistX.x, inverseDependent.transform.position.y - myDistX.y, inverseDependent.transform.position.z);
			}
		}
	}

	public void WasClicked(Vector2 mousePos)
	{
		float rayDistance;
		Ray ray = Camera.main.ScreenPointToRay(mousePos);
		if(plane.Raycast(ray, out rayDistance))
		{
			Vector3 mousePosition = ray.GetPoint(rayDistance);
			dist = mousePosition - transform.position;
		}
		else
			dist = Vector3.zero;
	}
}
