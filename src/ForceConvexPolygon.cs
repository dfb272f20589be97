using System;
using UnityEngine;

/// <summary>
/// Forces the parent polygon to be convex when the user is dragging the vertex.
/// </summary>
public class ForceConvexPolygon : MonoBehaviour
{
	/// <summary>
	/// Reference to the polygon mesh.
	/// </summary>
	MathPolygonDrawer mesh;
	/// <summary>
	/// Plane for dragging.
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
	Vector3 lastPlaneOrigin;
	/// <summary>
	/// Used to detect changes in normals.
	/// </summary>
	Vector3 lastPlaneNormal;
	/// <summary>
	/// Distance from mouse to the center of the object.
	/// </summary>
	Vector3 dist;
	/// <summary>
	/// Limits to where the gameObject can be moved.
	/// </summary>
	public BoxCollider limitBounds;

	/// <summary>
	/// The last vertex.
	/// </summary>
	public Transform prevVertex;
	/// <summary>
	/// The next vertex.
	/// </summary>
	public Transform nextVertex;

	void Start()
	{
		// Expects to be a direct child of the MathPolygonDrawer whose vertexes array holds this
		// GameObject.
		mesh = transform.parent.gameObject.GetComponent<MathPolygonDrawer>();

		if(gameObject.GetComponent<DragByCollider>() == null)
			gameObject.AddComponent<DragByCollider>();
		
		plane = new Plane(planeNormal, planeOrigin);
		lastPlaneNormal = planeNormal;
		lastPlaneOrigin = planeOrigin;

		int myIndex = -1;
		for(int i = 0; i < mesh.vertexes.Length; i++) {
			if(mesh.vertexes[i] == gameObject) {
				myIndex = i;
			}
		}

		// Not one of the polygon's vertexes: neighbours stay unset and the angle check below is
		// skipped.
		if(myIndex == -1) {
			return;
		}
		if(myIndex == 0) {
			prevVertex = mesh.vertexes[mesh.vertexes.Length - 1].transform;
			nextVertex = mesh.vertexes[1].transform;
		} else if(myIndex == mesh.vertexes.Length - 1) {
			// For the last vertex, Length - 2 is the previous one and index 0 wraps round as the
			// next one.
			prevVertex = mesh.vertexes[mesh.vertexes.Length - 2].transform;
			nextVertex = mesh.vertexes[0].transform;
		} else {
			prevVertex = mesh.vertexes[myIndex-1].transform;
			nextVertex = mesh.vertexes[myIndex+1].transform;
		}
	}
	
	void Update()
	{
		// The plane is rebuilt only when the inspector values change, and the stale click offset
		// is cleared so the vertex does not jump.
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

		// The move is applied first and then undone if the polygon stops being convex, since
		// IsConvex reads live vertex positions.
		if(!mesh.IsConvex())
			transform.position = lastPosition;

		// With no neighbours the angle defaults to 90, which always passes.
		float angle = 90;
		if(prevVertex != null && nextVertex != null)
			angle = Vector3.Angle(prevVertex.position - transform.position, nextVertex.position - transform.position);
		// Rejects angles near 180 degrees so the vertex cannot become collinear with its
		// neighbours and flatten a corner.
		if(angle > 175)
			transform.position = lastPosition;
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
