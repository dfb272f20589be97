/*
 * Draws a line through a list of Transforms, using an AnnotationLineRenderer on a child object
 * built in Start. With autoUpdate on, LateUpdate re-sends every position each frame, so the line
 * follows points moved during Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathTracerByPoints : MonoBehaviour 
{

	public Material traceMaterial;
	public List<Transform> points = new List<Transform>();
	private AnnotationLineRenderer line;
	public float startWidth =1;
	public float endWidth = 1;
	public bool autoUpdate = true;
	public bool lookAtParentColor;

	// Use this for initialization
	void Start () 
	{
		GameObject tracer = new GameObject("PathTracer");
		tracer.transform.parent = transform;
		line = tracer.AddComponent<AnnotationLineRenderer>();
		line.Init(startWidth, endWidth, traceMaterial);
		// Point 0 starts at this object's position and is overwritten by the first Transform, if
		// any, when RenderLine runs.
		line.SetPosition(0, transform.position);

		if(this.gameObject.GetComponent<AlterMaterialRenderQueue>() != null)
		{
			line.material.renderQueue += this.gameObject.GetComponent<AlterMaterialRenderQueue>().pushBackInQueueBy;
		}

		RenderLine ();

	}

	void LateUpdate () 
	{
		if(lookAtParentColor)
		{
			line.material.color = GetComponent<Renderer>().material.color;
		}
		if(autoUpdate)
		{
			RenderLine ();
		}
	}

	void Disable()
	{
		Clear();
	}

	void RenderLine()
	{
		for(int i = 0; i < points.Count;i++)
		{
			line.SetPosition (i, points [i].position);
		}
	}

	public void Clear()
	{
		if(line)
		{
			List<Vector3> positions = line.GetPositions();
			line.RemoveAllPointsBefore(positions.Count);
		}
		Destroy(line);
		// Start builds a new child and renderer, then redraws the points.
		Start();
	}

	public void SetTraceMaterial(Material mat)
	{
		line.SetMaterial (mat);
	}
}
