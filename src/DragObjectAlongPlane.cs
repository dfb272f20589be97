/*
 * Moves the object to follow the pointer across a plane while it is dragged. Initialize ensures
 * there is a DragByCollider with lockCamera set and builds the plane. WasClicked rebuilds the
 * plane if its inputs changed and records the grab offset. Each WasDraggedAbs then moves the
 * object to the pointer's plane hit minus that offset, optionally bounded and modified, and
 * notifies listeners.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragObjectAlongPlane : MonoBehaviour
{
	Plane plane;
	public Vector3 planeOrigin;
	public Vector3 planeNormal;

	Vector3 lastPlaneOrigin;
	Vector3 lastPlaneNormal;

	Vector3 lastPosition;
	Quaternion lastRotation;

	/// <summary>
	/// Receives the position after the bounds check and returns the one to use; its result is not
	/// checked against limitBounds.
	/// </summary>
	public delegate Vector3 PositionModifier(Vector3 position);
	
	public PositionModifier modifier;

	// The difference between the object and the movement (from the beginning of the drag until the end)
	Vector3 dist;

	public string message = "WasDraggedAlongPlane";
	public List<GameObject> messageTargets = new List<GameObject>();

	public bool truncate = true;
	public BoxCollider limitBounds = null;

	public bool resetPositionOnStart;

	public bool useLocalSpace = false;

	public bool sendMessage;

	void Start ()
	{
		Initialize();
	}

	protected void Initialize()
	{
		DragByCollider dbc;
		
		if((dbc = gameObject.GetComponent<DragByCollider>()) == null)
		{
			dbc = gameObject.AddComponent<DragByCollider>();
		}
		
		dbc.lockCamera = true;
		
		// A zero world-space origin counts as unset and is replaced by the object's position.
		if(planeOrigin == Vector3.zero && !useLocalSpace)
			planeOrigin = transform.position;
		
		plane = new Plane(planeNormal, planeOrigin);
		
		lastPlaneNormal = planeNormal;
		lastPlaneOrigin = planeOrigin;
	}

	protected virtual void CheckPlane()
	{
		if(useLocalSpace)
		{
			// In local space the plane follows the object's pose, so any move or turn rebuilds it.
			if(transform.position != lastPosition || transform.rotation != lastRotation)
			{
				RecalculatePlane();
			}
		}else{
			if(lastPlaneNormal != planeNormal || lastPlaneOrigin != planeOrigin)
			{
				RecalculatePlane();
			}
		}
	}
	
	protected void RecalculatePlane()
	{
		lastPlaneNormal = planeNormal;
		lastPlaneOrigin = planeOrigin;
		
		lastPosition = transform.position;
		lastRotation = transform.rotation;
		
		// The grab offset belongs to the old plane, so it is cleared; WasClicked sets it again
		// right after CheckPlane.
		dist = Vector3.zero;

		Vector3 normal = planeNormal;
		Vector3 origin = planeOrigin;

		if(useLocalSpace)
		{
			// The normal is transformed as a direction, while the origin is transformed
			// as a point.
			normal = transform.TransformDirection(planeNormal).normalized;
			origin = transform.TransformPoint(planeOrigin);
		}

		plane = new Plane(normal, origin);
	}

	
	public void WasDraggedAbs(DragByCollider.PosDelta delta)
	{
		// Get the ray from the current mouse position
		Ray ray2 = Camera.main.ScreenPointToRay((Vector3) delta.pos);
		
		// Try to find where the rays intersect the plane
		float enter;
		
		// Raycast fails when the ray is parallel to the plane or the plane lies behind the camera;
		// the object then stays put, but the message below is still sent.
		if(plane.Raycast(ray2, out enter))
		{
			Vector3 newPosition = ray2.GetPoint(enter);
			
			Vector3 backupPos = transform.position;

			transform.position = (newPosition - dist);
			
			// Truncate the position (make it strictly within limitBounds)
			if(limitBounds != null)
			{
				if(!limitBounds.bounds.Contains(transform.position))
				{
					if(truncate)
					{
						transform.position = limitBounds.ClosestPointOnBounds(transform.position);
					}else{
						// Without truncation, a step that would leave the box is rejected and the
						// previous position is kept.
						transform.position = backupPos;
					}
				}
			}
			
			if(modifier != null)
			{
				transform.position = modifier(transform.position);
			}
		}
		
		if(sendMessage)
		{
			if(messageTargets.Count == 0)
			{
				gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}else{
				foreach(GameObject obj in messageTargets)
				{
					if(obj != null)
						obj.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
	}
	
	public void WasClicked(Vector2 mousePos)
	{
		CheckPlane();
		
		float enter;
		
		Ray ray = Camera.main.ScreenPointToRay(mousePos);
		
		if(plane.Raycast(ray, out enter) && !resetPositionOnStart)
		{
			Vector3 point = ray.GetPoint(enter);
			
			// Example: an object at (0,0,0) and a click at (1,0,2) give dist (1,0,2); a drag hit
			// at (3,0,2) then puts the object at (2,0,2), so the grabbed spot stays under the
			// pointer. With resetPositionOnStart the offset is zero and the object jumps onto the
			// pointer.
			dist = point - transform.position;
		}else{
			dist = Vector3.zero;
		}
	}
	
}
