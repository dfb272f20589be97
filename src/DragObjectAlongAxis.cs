/*
 * Lets the pointer slide this object along a single axis line, limited to a segment between min
 * and max units from its start position. Init adds a DragByCollider if one is missing, and its
 * WasClicked and WasDraggedAbs messages drive the drag. The click stores the grab offset on a
 * plane that contains the axis and faces the camera. Each drag projects the pointer hit back onto
 * the axis and clamps it. MoveTowards and MoveToImmediatly instead place the object by a fraction
 * of the segment, the former through the MoveAlongAlone coroutine, which a new click or drag
 * stops.
 */
using UnityEngine;
using System.Collections;
using System;

public class DragObjectAlongAxis : MonoBehaviour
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
	Vector3 currentMoveTargetPos;

	Vector3 currentMoveTargetInit;

	public float timeToWaitBeforeMoveAlone;

	public float moveAloneTimeScale = 1.0f;

	bool initialized = false;

	void Start()
	{
		Init();
	}

	void Init()
	{
		// Init runs from Start and from the Move methods, whichever comes first, so this guard
		// keeps the axis from being transformed twice.
		if(initialized) return;

		initialized = true;
		
		if(gameObject.GetComponent<DragByCollider>() == null)
		{
			gameObject.AddComponent<DragByCollider>();
		}
		
		//Set the camera
		if(cam == null) cam = Camera.main;
		
		// Equal limits, including both left at zero, make the axis unlimited.
		if(min == max)
		{
			min = Single.NegativeInfinity;
			max = Single.PositiveInfinity;
		}
		
		targetAxis.Normalize();

		// The axis is normalized before this, so min and max count local units: with a local scale
		// of 2 along the axis, max = 1 puts maxPos 2 world units away.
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
		Vector3 proj = Math3d.ProjectQintoAB(cam.transform.position, transform.position, transform.position + targetAxis);
		
		Vector3 v = cam.transform.position - proj;
		
		plane = new Plane(v.normalized,  proj);

		lastCamPos = cam.transform.position;
	}
	
	public void WasDraggedAbs(DragByCollider.PosDelta delta)
	{
		StopCoroutine("MoveAlongAlone");

		Vector3 newPos = GetClickOnPlane(delta.pos);
		
		newPos -= pivot;
		
		transform.position = Math3d.ProjectQintoAB(newPos, transform.position, transform.position + targetAxis);
		
		ClampPosition();
	}
	
	public void WasClicked(Vector2 mousePos)
	{
		StopCoroutine("MoveAlongAlone");
		
		Vector3 newPos = GetClickOnPlane(mousePos);
		
		pivot = newPos - transform.position;
	}

	Vector3 GetClickOnPlane(Vector2 pos)
	{
		float enter;
		
		Ray camray = cam.ScreenPointToRay(Input.mousePosition);

		if (plane.Raycast(camray, out enter))
		{
			Debug.DrawLine(camray.GetPoint(0), camray.GetPoint(enter), Color.black);

			return camray.GetPoint(enter);
		}
		
		return Vector3.zero;
	}

	void ClampPosition()
	{
		float maxDist = (maxPos - transform.position).magnitude;
		float minDist = (minPos - transform.position).magnitude;
		
		// Infinite limits give NaN or infinite distances, which skips clamping. Otherwise the
		// object snaps to the nearer end.
		if((maxDist < limitMag && minDist < limitMag) || (Single.IsNaN(maxDist) || Single.IsNaN(minDist)) || Single.IsInfinity(limitMag))
		{
			return;
		}
		
		if(maxDist > minDist)
		{
			transform.position = minPos;
		}else{
			transform.position = maxPos;	
		}
	}

	/// <summary>
	/// perc 0 gives minPos, 1 gives maxPos and 0.5 gives the midpoint.
	/// </summary>
	public void MoveToImmediatly(float perc)
	{
		Init();

		transform.position = minPos + (maxPos - minPos) * perc;
	}

	public void MoveTowards(float perc)
	{
		Init();
		
		currentMoveTargetInit = transform.position;
		currentMoveTargetPos = minPos + (maxPos - minPos) * perc;

		StopCoroutine("MoveAlongAlone");
		StartCoroutine("MoveAlongAlone");
	}

	public void SetMoveAloneTimeScale (float scale)
	{
		moveAloneTimeScale = scale;
	}

	public void SetWaitBeforeMoveAloneTime (float time)
	{
		timeToWaitBeforeMoveAlone = time;
	}

	IEnumerator MoveAlongAlone()
	{
		yield return new WaitForSeconds(timeToWaitBeforeMoveAlone);

		float perc = 0;

		while(true)
		{
			yield return null;

			// Each frame adds deltaTime times moveAloneTimeScale, so a scale of 0.5 takes 2
			// seconds after the wait; the last step lands exactly on the target.
			perc += Time.deltaTime * moveAloneTimeScale;

			if(perc >= 1.0f)
			{
				transform.position = currentMoveTargetPos;

				break;
			}else{
				transform.position = currentMoveTargetInit + (currentMoveTargetPos - currentMoveTargetInit) * perc;
			}
		}
	}



}
