using System;
using UnityEngine;

/// <summary>
/// Forces a polygon to be regular.
/// </summary>
public class ForceRegularPolygon : MonoBehaviour
{
	/// <summary>
	/// Plane for dragging vertexes.
	/// </summary>
	private Plane plane;
	/// <summary>
	/// Plane origin in world.
	/// </summary>
	public Vector3 planeOrigin;
	/// <summary>
	/// Normal of the plane.
	/// </summary>
	public Vector3 planeNormal;
	/// <summary>
	/// Last origin to track modifications.
	/// </summary>
	private Vector3 lastPlaneOrigin;
	/// <summary>
	/// Last normal to track modifications.
	/// </summary>
	private Vector3 lastPlaneNormal;
	/// <summary>
	/// Distance between mouse position and vertex position.
	/// </summary>
	Vector3 dist;
	/// <summary>
	/// Limit of where a vertex can go.
	/// </summary>
	public BoxCollider limitBounds;

	/// <summary>
	/// Reference to the polygon mesh.
	/// </summary>
	MathPolygonDrawer mesh;
	/// <summary>
	/// Reference to the center of the polygon.
	/// </summary>
	GameObject center;

	/// <summary>
	/// Check if it's already initialized.
	/// </summary>
	bool initialized;

	/// <summary>
	/// Guarded by initialized because Reconstruct can call Start before Unity does.
	/// </summary>
	void Start()
	{
		if(initialized)
			return;
		
		initialized = true;
		mesh = transform.parent.gameObject.GetComponent<MathPolygonDrawer>();
		Transform[] allTransforms = transform.parent.gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform trans in allTransforms)
		{
			// The rotation pivot is the last child named exactly "Center"; if none exists, center
			// stays null and dragging fails.
			if(trans.gameObject.name == "Center")
			{
				center = trans.gameObject;
			}
		}
		
		if(gameObject.GetComponent<DragByCollider>() == null)
			gameObject.AddComponent<DragByCollider>();
		
		plane = new Plane(planeNormal, planeOrigin);
		lastPlaneNormal = planeNormal;
		lastPlaneOrigin = planeOrigin;
	}
	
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
				transform.position = pos - dist;
				int myIndex = 0;
				for(int i = 0; i < mesh.vertexes.Length; i++) {
					// Finds this vertex by exact position match; if no match, index 0 is used as
					// the starting point.
					if(transform.position.Equals(mesh.vertexes[i].transform.position)) {
						myIndex = i;
						break;
					}
				}
				Vector3 goTo = transform.position;
				// Each vertex is placed on the dragged point and rotated about the centre by
				// -i*360/n degrees around +z. For example, with n = 4 the vertices after this one
				// get -90, -180 and -270.
				for(int i = 0; i < mesh.vertexes.Length; i++) {
					int actualIndex = (myIndex + i) % mesh.vertexes.Length;
					mesh.vertexes[actualIndex].transform.position = goTo;
					mesh.vertexes[actualIndex].transform.RotateAround(center.transform.position, Vector3.forward, -i * 360.0f / mesh.vertexes.Length);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the regular polygon from this vertex's current position, the same way a drag does,
	/// without needing input.
	/// </summary>
	public void Reconstruct()
	{
		if(!initialized)
			Start();
		
		int myIndex = 0;
		for(int i = 0; i < mesh.vertexes.Length; i++) {
			if(transform.position.Equals(mesh.vertexes[i].transform.position)) {
				myIndex = i;
				break;
			}
		}
		Vector3 goTo = transform.position;
		for(int i = 0; i < mesh.vertexes.Length; i++) {
			int actualIndex = (myIndex + i) % mesh.vertexes.Length;
			mesh.vertexes[actualIndex].transform.position = goTo;
			mesh.vertexes[actualIndex].transform.RotateAround(center.transform.position, Vector3.forward, -i * 360.0f / mesh.vertexes.Length);
		}
	}

	/// <summary>
	/// Check if the user clicked in the vertex.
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
