/*
 * Draws a trail behind its object by feeding the object's positions each frame into an
 * AnnotationLineRenderer on a child object. Update appends points, drops the trail on long jumps,
 * pauses or a hidden renderer, and trims it to a walked length of traceSize. Clear rebuilds
 * everything through Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathTracer : MonoBehaviour
{

	public Material traceMaterial;
	public float traceSize = 6;
	public float traceWidthAtBase = 0.04f;
	public float traceWidthAtTail = 0.01f;
	public float	vanishTime = -1f;
	private AnnotationLineRenderer line;
	private float minDist = 0.01f;
	private float lastUpdateTime;
	private float vanishTimeCounter;
	public bool lookAtParentColor;

	public bool useGameObjectRenderer;

	public float maxContinuousDistance;

	/// <summary>
	/// The animator. For now, we are forcing the use of AnimatorControl instead of animator 
	/// to alter the anchor's velocity according to the current anim's speed
	/// </summary>
	public AnimatorControl animationControl;

	void Start()
	{
		GameObject tracer = new GameObject("PathTracer");
		tracer.transform.parent = transform;
		line = tracer.AddComponent<AnnotationLineRenderer>();
		line.Init(traceWidthAtTail, traceWidthAtBase, traceMaterial);
		line.SetPosition(0, transform.position);
		lastUpdateTime = Time.time;
		vanishTimeCounter = 0f;

		if(this.gameObject.GetComponent<AlterMaterialRenderQueue>() != null)
		{
			line.material.renderQueue += this.gameObject.GetComponent<AlterMaterialRenderQueue>().pushBackInQueueBy;
		}
	}

	void Update()
	{
		if(lookAtParentColor)
		{
			line.material.color = GetComponent<Renderer>().material.color;
		}
		// With an AnimatorControl set, the allowed jump scales with animation speed, so faster
		// playback permits longer steps between frames.
		float modMaxDist = maxContinuousDistance;

		if(animationControl != null)
		{
			modMaxDist *= animationControl.GetAnimationVelocity ();
		}

		List<Vector3> positions = line.GetPositions();
		if ( Vector3.Distance(positions[positions.Count - 1], transform.position) > minDist )
		{

			if(maxContinuousDistance == 0 || Vector3.Distance(positions[positions.Count - 1],transform.position)<modMaxDist)
			{
				line.SetPosition ( positions.Count, transform.position);
			}
			// A jump longer than the allowed distance, such as a teleport, clears all but the last
			// point and restarts at the current position instead of drawing one long segment.
			if(Vector3.Distance(positions[positions.Count - 1], transform.position) > modMaxDist)
			{
				//stop drawing so that there are not gigant strings
				line.RemoveAllPointsBefore(positions.Count - 1);
				//restart it
				line.SetPosition(0, transform.position);
				return;
			}
		}

		// More than half a second since the last full update collapses the trail to its last
		// point.
		if(Time.time-lastUpdateTime > 0.5f)
		{
			line.RemoveAllPointsBefore(positions.Count - 1);
			lastUpdateTime = Time.time;
			return;
		}
		if(useGameObjectRenderer && !gameObject.GetComponent<Renderer>().enabled)
		{
			line.RemoveAllPointsBefore(positions.Count - 1);
			return;
		}

		// With vanishTime set, the oldest point is dropped each time the counter passes
		// vanishTime.
		if(vanishTime>0 && positions.Count > 1)
		{
			if(vanishTimeCounter>vanishTime){
				vanishTimeCounter = 0;
				line.RemoveAllPointsBefore(1);
			}
			vanishTimeCounter+=Time.deltaTime;
		}


		int index = -1;
		float distSum = 0;
		// Walks back from the newest point summing segment lengths. With traceSize 6 and segments
		// of 2, the sum is 8 when i reaches n-5, so index n-5 is passed for trimming.
		for(int i = positions.Count - 1; i > 0; i--)
		{
			if(distSum > traceSize)
			{
				index = i;
				break;
			}
			distSum += Vector3.Distance(positions[i], positions[i - 1]);
		}


		if(index != -1)
		{
			line.RemoveAllPointsBefore(index);
		}
		lastUpdateTime = Time.time;
	}

	public void Clear()
	{
		if(line)
		{
			List<Vector3> positions = line.GetPositions();
			line.RemoveAllPointsBefore(positions.Count);
		}
		// Destroys only the renderer component; Start then makes a new child and renderer starting
		// at the current position.
		Destroy(line);
		Start();

	}
	public void SetTraceMaterial(Material mat)
	{
		line.SetMaterial (mat);
	}
}
