using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Forces a polygon to be NOT star.
/// </summary>
public class ForceNonStarPolygon : MonoBehaviour
{
	/// <summary>
	/// Reference to the polygon mesh.
	/// </summary>
	MathPolygonDrawer mesh;

	/// <summary>
	/// Drag plane.
	/// </summary>
	Plane plane;
	/// <summary>
	/// Origin of the plane.
	/// </summary>
	public Vector3 planeOrigin;
	/// <summary>
	/// The normal of the plane.
	/// </summary>
	public Vector3 planeNormal;

	/// <summary>
	/// Used to detect changes in origin.
	/// </summary>
	private Vector3 lastPlaneOrigin;
	/// <summary>
	/// Used to detect changes in normals.
	/// </summary>
	private Vector3 lastPlaneNormal;
	/// <summary>
	/// Distance from mouse to the center of the object.
	/// </summary>
	Vector3 dist;
	/// <summary>
	/// Limits to where the gameObject can be moved.
	/// </summary>
	public BoxCollider limitBounds;

	// Use this for initialization
	void Start()
	{
		// Expects to be a direct child of a MathPolygonDrawer.
		mesh = transform.parent.gameObject.GetComponent<MathPolygonDrawer>();

		if(gameObject.GetComponent<DragByCollider>() == null)
			gameObject.AddComponent<DragByCollider>();
		
		plane = new Plane(planeNormal, planeOrigin);
		lastPlaneNormal = planeNormal;
		lastPlaneOrigin = planeOrigin;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Rebuilds the drag plane when planeNormal or planeOrigin change, and resets the click
		// offset so the old one is not reused.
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
		Vector3 lastPosition = transform.position;

		float rayDistance;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if(plane.Raycast(ray, out rayDistance))
		{
			Vector3 pos = ray.GetPoint(rayDistance);
			if(limitBounds == null || limitBounds.bounds.Contains(pos - dist))
				transform.position = pos - dist;
		}

		// Try the move and revert it if any edges now cross, so the polygon never self-intersects
		// during a drag.
		if(mesh.IsStar())
			transform.position = lastPosition;
	}

	/// <summary>
	/// Check if the user clicked in the object.
	/// </summary>
	/// <param name="mousePos">Mouse position.</param>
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
