using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Drawing state for one annotation layer: drag input on the draw button adds points, drag on the
/// erase button cuts lines, and the whole state can be saved and restored.
/// </summary>
[System.Serializable]
public class MouseLineDraw
{
	/// <summary>
	/// Contains all variables that determine the state of a DrawOption so that it can be saved and recovered by AnnotationManager.
	/// The use of strings has been kept to a strict minimum. If not needed, then it should not exist. 
	/// Because of this we refrain ourselves from using fields as keys.
	/// </summary>
	[System.Serializable] public class MouseLineDrawSS
	{
		public int depth;
		public float width;
		public List<AnnotationLineRendererMk2.PointSequenceSS> points;
	}

	/// <summary>
	/// Width actually handed to the line renderer; for an orthographic camera it scales with the
	/// camera size, so strokes keep the same on-screen thickness when zooming.
	/// </summary>
	public float cWidth { get{ return CameraWidth (); } }

	public Material targetMaterial;

	public AnnotationLineRendererMk2 lines;

	public float width = 1f;

	public float distance = 10f;

	public float deltaDist = 0.00001f;

	public static readonly float standardCameraSize = 5;

	private int depth = 0;

	public Camera targetCamera;

	/// <summary>
	/// Negative x marks "no erase stroke in progress"; screen positions are never negative, so the
	/// next erase takes the current position as its start.
	/// </summary>
	public Vector3 lastErase = -Vector3.one;

	private AnnotationAnchor anchor;

	private float lastPointTime;

	private Vector2 lastPoint;

	/// <summary>
	/// Upper limit on points per second while dragging; with 30, a point closer than one thirtieth
	/// of a second to the previous one is only kept if the pointer also moved at least deltaBreak
	/// pixels.
	/// </summary>
	private float maxPPS = 30f;

	private float deltaBreak = 10f;

	/// <summary>
	/// The camera field is never set before this check, so the main camera is always used until
	/// another one is assigned.
	/// </summary>
	public MouseLineDraw(AnnotationAnchor anchor)
	{
		lines = new AnnotationLineRendererMk2 (anchor);
		lastErase = -Vector3.one;
		if(targetCamera == null)
		{
			targetCamera = Camera.main;
		}
	}

	private ScreenInput.ClickEventHandler drawInputA;
	private ScreenInput.ClickEventHandler drawInputB;
	private ScreenInput.ClickEventHandler eraseInputA;
	private ScreenInput.ClickEventHandler eraseInputB;

	/// <summary>
	/// A negative button index turns that tool off, so drawing and erasing can be registered
	/// separately.
	/// </summary>
	public void Register(int drawButton, int eraseButton)
	{
		if(drawButton >= 0)
		{
			drawInputA = ScreenInput.DragStart (StartLine, null, drawButton);
			drawInputB = ScreenInput.Drag (AddPoint, null, drawButton);
		}
		if(eraseButton >= 0)
		{
			eraseInputA = ScreenInput.Drag (Erase, null, eraseButton);
			eraseInputB = ScreenInput.DragStart (EndErase, null, eraseButton);
		}
	}

	public bool Empty()
	{
		return lines.Empty ();
	}

	public void ResetDepth()
	{
		depth = 0;
	}

	/// <summary>
	/// Handlers are removed one at a time and nulled, so calling this twice, or before Register,
	/// does nothing.
	/// </summary>
	public void Unregister()
	{
		if(drawInputA!= null )
		{
			ScreenInput.RemoveEvent (drawInputA);
			drawInputA = null;
		}
		if(drawInputB!= null )
		{
			ScreenInput.RemoveEvent (drawInputB);
			drawInputB = null;
		}
		if(eraseInputA!= null )
		{
			ScreenInput.RemoveEvent (eraseInputA);
			eraseInputA = null;
		}
		if(eraseInputB!= null )
		{
			ScreenInput.RemoveEvent (eraseInputB);
			eraseInputB = null;
		}
	}

	public void Show()
	{
		lines.Show ();
	}

	public void Hide()
	{
		lines.Hide ();
	}

	private void StartLine()
	{
		lines.StartLine (cWidth, targetMaterial);//this line will always be around, we do not need to start a new one every time 
		// Each new stroke is drawn slightly closer to the camera so later strokes sit in front of
		// older ones; the limit of 100 stops the offset from growing without bound.
		if(depth < 100)
		{
			depth ++;
		}
	}

	private void AddPoint()
	{

		// Both tests must pass for a point to be dropped: it is too soon after the last point and
		// too close to it.
		if(Time.time -lastPointTime < 1f/maxPPS)
		{
			if((lastPoint - ScreenInput.lastPos).magnitude < deltaBreak)
			{
				return;
			}
		}
		lastPoint = ScreenInput.lastPos;
		lastPointTime = Time.time;
		lines.AddPoint (CameraPoint (ScreenInput.lastPos));
	}

	/// <summary>
	/// generate the plane using 3 points instead of using a 4 case switch.
	/// </summary>
	private void ErasePlanes()
	{
		if(lastErase.x < 0f)
		{
			lastErase = ScreenInput.lastPos;
		}

		Vector3 pointA = CameraPoint (lastErase);
		Vector3 pointB = CameraPoint (ScreenInput.lastPos);

		// When both points map to the same place the plane through them is undefined, so the
		// second point is nudged a tiny amount along screen x.
		if((pointA - pointB).magnitude <= 0.00001f)
		{
			pointB = CameraPoint(lastErase+ new Vector3(0.0001f,0)) ;
		}

		Vector3 pointC;

		if(targetCamera.orthographic)
		{
			pointC = targetCamera.transform.right;
		}else
		{
			pointC = Vector3.Cross (pointA-pointB, pointA - targetCamera.transform.position).normalized;
		}

		lines.EraseLinePlane (pointA, pointB, pointC, cWidth);
		// Short moves keep the old start point, so slow erasing still cuts along the whole path
		// rather than a series of tiny segments.
		if((pointA - pointB).magnitude < cWidth)
		{
			return;
		}
		lastErase = ScreenInput.lastPos;
	}

	public void SetWidth(float width)
	{
		this.width = width;
	}
	public void SetMaterial(Material material)
	{
		targetMaterial = material;
	}


	private void Erase()
	{
		if(lastErase.x < 0f)
		{
			lastErase = ScreenInput.lastPos;
		}
		Vector3 pointA = CameraPoint (lastErase);
		Vector3 pointB = CameraPoint (ScreenInput.lastPos);

		if((pointA - pointB).magnitude <= 0.00001f)
		{
			pointB = CameraPoint(lastErase+ new Vector3(0.0001f,0)) ;
		}

		Vector3 pointC;

		if(targetCamera.orthographic)
		{
			pointC = targetCamera.transform.forward;
		}else
		{
			// For a perspective camera the third vector points from the camera toward the middle
			// of the erase segment.
			pointC = ((pointA+pointB)/2 - targetCamera.transform.position).normalized;
		}

		lines.EraseLinePlaneByPoints (pointA, pointB, pointC, cWidth);
		lastErase = ScreenInput.lastPos;

	}
	void EndErase()
	{
		// Puts back the "no stroke in progress" marker as an erase drag starts, so it does not join
		// up with the last one (Drag also fires on release, possibly after a DragEnd handler).
		lastErase = -Vector3.one;
	}
	public void EraseAll()
	{
		lines.EraseAll ();
	}

	/// <summary>
	/// Takes a point from the screen and returns the world point at the current drawing distance
	/// </summary>
	/// <param name="point">Point.</param>
	/// <returns>The point turned into a world point</returns>
	Vector3 CameraPoint(Vector2 point)
	{
		// Depth is in screen z: at distance 10 with deltaDist 0.00001 and depth 5, the point sits
		// 9.99995 units in front of the camera.
		return targetCamera.ScreenToWorldPoint ((Vector3)point + new Vector3 (0, 0, distance - (depth * deltaDist)));
	}

	/// <summary>
	/// Gives the usual width when using fixedScreenWidth
	/// </summary>
	/// <returns>The usual width.</returns>
	public float CameraWidth()
	{
		if(targetCamera.orthographic)
		{
			// Example: width 1, orthographic size 10, standard size 5 gives 2 times orthoCamMod.
			return width*(targetCamera.orthographicSize/standardCameraSize)*AnnotationManagerMk2.orthoCamMod;
		}
		return width;
	}

	public void SetZoom(float value)
	{
		lines.SetZoom (value);
	}

	#region Saving
	public void Restore(MouseLineDrawSS saveState)
	{
		// Depth is restored as well, so strokes drawn after a restore still land in front of the
		// saved ones.
		lines.Restore (saveState.points, targetMaterial);
		depth = saveState.depth;
		width = saveState.width;

	}
	public MouseLineDrawSS SaveState()
	{
		MouseLineDrawSS saveState = new MouseLineDrawSS ();
		saveState.width = width; 
		saveState.points = lines.SaveState ();
		saveState.depth = depth;
		return saveState;
	}

	#endregion Saving
}
