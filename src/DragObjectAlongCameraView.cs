/*
 * Lets the object be dragged with the mouse across a plane facing the camera. A click fixes that
 * plane through the object and records the grab offset, and each drag moves the object to the
 * mouse ray's hit point minus that offset.
 */
using System;
using UnityEngine;

public class DragObjectAlongCameraView : MonoBehaviour
{
	Plane plane; 
	Vector3 dist;

	public BoxCollider limitBounds;

	// Use this for initialization
	void Start()
	{
		if(gameObject.GetComponent<DragByCollider>() == null)
			gameObject.AddComponent<DragByCollider>();
		plane = new Plane(transform.position, transform.forward);
	}
	
	public void WasDragged(Vector2 delta)
	{
		float rayDistance;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if(plane.Raycast(ray, out rayDistance))
		{
			Vector3 pos = ray.GetPoint(rayDistance);
			// A target outside limitBounds is skipped rather than clamped, so the object stays
			// where it last was.
			if(limitBounds == null || limitBounds.bounds.Contains(pos - dist))
				transform.position = pos - dist;
		}
	}

	public void WasClicked(Vector2 mousePos)
	{
		Transform cameraTrans = gameObject.GetComponent<DragByCollider>().targetCamera.transform;
		// The plane is rebuilt on each click through the object's current position, so drags keep
		// the object at that depth.
		plane = new Plane(-cameraTrans.forward, transform.position);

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
