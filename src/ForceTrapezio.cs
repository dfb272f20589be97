/*
 * Drags a vertex in a plane set in the inspector, keeping it on its starting side of dependent and
 * copying its y onto dependent so the segment between them stays horizontal. Start records the
 * side, WasClicked stores the grab offset that WasDragged subtracts, and Update rebuilds the plane
 * when the plane fields change.
 */
using System;
using UnityEngine;

public class ForceTrapezio : MonoBehaviour
{
	private Plane plane;
	public Vector3 planeOrigin;
	public Vector3 planeNormal;
	private Vector3 lastPlaneOrigin;
	private Vector3 lastPlaneNormal;
	Vector3 dist;
	public BoxCollider limitBounds;

	public GameObject dependent;

	bool toTheRight;

	// Use this for initialization
	void Start()
	{
		if(gameObject.GetComponent<DragByCollider>() == null)
			gameObject.AddComponent<DragByCollider>();
		
		plane = new Plane(planeNormal, planeOrigin);
		lastPlaneNormal = planeNormal;
		lastPlaneOrigin = planeOrigin;

		// Equal x counts as left, after which the vertex may only move to x values smaller than
		// dependent's.
		if(transform.position.x > dependent.transform.position.x)
			toTheRight = true;
		else
			toTheRight = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(!lastPlaneNormal.Equals(planeNormal) || !lastPlaneOrigin.Equals(planeOrigin))
		{
			lastPlaneNormal = planeNormal;
			lastPlaneOrigin = planeOrigin;
			dist = Vector3.zero;
			plane = new Plane(planeNormal, planeOrigin);
		}
	}

	public void WasDragged(Vector2 delta)
	{
		float rayDistance;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if(plane.Raycast(ray, out rayDistance))
		{
			Vector3 pos = ray.GetPoint(rayDistance);
			
			if(limitBounds == null || limitBounds.bounds.Contains(pos - dist))
			{
				// A target that would reach or cross dependent's x is dropped entirely, so the
				// vertex does not slide along the limit. Example: with toTheRight and dependent at
				// x=2, a target at x=1.9 is rejected.
				if(toTheRight && (pos-dist).x > dependent.transform.position.x || !toTheRight && (pos-dist).x < dependent.transform.position.x)
				{
					transform.position = pos - dist;
					// Only y is copied; dependent keeps its own x and z.
					dependent.transform.position = new Vector3(dependent.transform.position.x, transform.position.y, dependent.transform.position.z);
				}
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
