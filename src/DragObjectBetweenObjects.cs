/*
 * Slides the object along one axis between min and max units from its start, driven by
 * DragByCollider messages. Start adds the DragByCollider if it is missing, fixes the axis and end
 * points, and builds a plane that contains the axis line and faces the camera; Update rebuilds the
 * plane when the camera moves. WasClicked stores the grab offset on that plane, and WasDraggedAbs
 * projects each new hit, minus the offset, onto the axis and clamps it.
 */
using UnityEngine;
using System;

public class DragObjectBetweenObjects : MonoBehaviour
{

	public Vector3 targetAxis = Vector3.forward;
	public bool localPosition = true;
	
	public float max;
	Vector3 maxPos;
	
	public float min;
	Vector3 minPos;
	
	float limitMag;
	public Camera cam;
	
	Plane plane;
	Vector3 pivot;

	Vector3 lastCamPos;

	void Start ()
	{
		DragByCollider dbc;
		
		if(gameObject.GetComponent<DragByCollider>() == null)
		{
			dbc = gameObject.AddComponent<DragByCollider>();
		}
		
		//Set the camera
		if(cam == null) cam = Camera.main;

		if(min == max)
		{
			min = Single.NegativeInfinity;
			max = Single.PositiveInfinity;
		}
		
		targetAxis.Normalize();
		
		if(localPosition)
		{
			targetAxis = transform.TransformPoint(targetAxis) - transform.position;
		}
		
		minPos = min * targetAxis + transform.position;
		maxPos = max * targetAxis + transform.position;

		limitMag = (minPos - maxPos).magnitude;

		SetPlane();
	}

	void Update()
	{
		if(cam.transform.position != lastCamPos) SetPlane();
	}

	void SetPlane()
	{
		Vector3 v = cam.transform.position;
		Vector3 proj = ProjectQintoAB(v, transform.position, transform.position + targetAxis);

		// proj - v runs from the camera to its nearest point on the axis, so it is perpendicular
		// to the axis and the plane through the object holds the whole axis line.
		plane = new Plane(proj - v, transform.position);

		lastCamPos = cam.transform.position;
	}

	public void WasDraggedAbs(DragByCollider.PosDelta delta)
	{
		Vector3 newPos = GetClickOnPlane(delta.pos);
		
		newPos -= pivot;
		
		transform.position = ProjectQintoAB(newPos, transform.position, transform.position + targetAxis);
		
		ClampPosition();
	}
	
	public void WasClicked(Vector2 mousePos)
	{
		Vector3 newPos = GetClickOnPlane(mousePos);
		
		pivot = newPos - transform.position;
	}
	
	Vector3 GetClickOnPlane(Vector2 pos)
	{
		float enter;
		
		Ray camray = cam.ScreenPointToRay(pos);
		
		if (plane.Raycast(camray, out enter))
		{
			return camray.GetPoint(enter);
		}
		
		return Vector3.zero;
	}

	Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b)
	{
		// Projects q onto the line through a and b. Example: a=(0,0,0), b=(0,0,1) and q=(3,0,5)
		// give AB=(0,0,-1), a dot product of -4 and the result (0,0,5).
		Vector3 AB = a - b;
		
		return b + (Vector3.Dot(q - b, AB) / Vector3.Dot(AB, AB)) * AB;
	}

	void ClampPosition()
	{
		float maxDist = (maxPos - transform.position).magnitude;
		float minDist = (minPos - transform.position).magnitude;
		
		// Infinite limits give NaN or infinite distances and skip clamping. Otherwise the object snaps to the
		// nearer end.
		if((maxDist < limitMag && minDist < limitMag) || (Single.IsNaN(maxDist) || Single.IsNaN(minDist)) || Single.IsInfinity(limitMag))
		{
			return;
		}
		
		// Example with limits -1 and 2 on a unit axis: limitMag is 3; at 2.5 along the axis
		// maxDist is 0.5 and minDist is 3.5, so the object snaps to maxPos.
		if(maxDist > minDist)
		{
			transform.position = minPos;
		}else{
			transform.position = maxPos;	
		}
	}



}
