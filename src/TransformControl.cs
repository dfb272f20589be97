/*
 * Interpolates this object's position, Euler rotation and local scale between each mark's start
 * and end transforms by the Tween deviation, and each of the three channels can be toggled. When
 * fixPoints is set, Start swaps every mark's transforms for new marker objects that copy their
 * pose. Later moves of the originally referenced transforms then no longer change the tween. Idle
 * leaves the object untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TransformControl : Tween 
{
	public List<TransformMark> marks = new List<TransformMark>();
	public bool position = true;
	public bool rotation = true;
	public bool scale = true;
	
	public bool fixPoints = true; //Creates a transform object instead of messing with end user transforms	
   
	void Start() 
	{
		_marks = marks;	
		base.Start();
		
		if (fixPoints)
		{
			foreach (TransformMark m in marks)
			{
				// Each mark gets its own pair of new GameObjects named after this object. With
				// fixPoints on, every mark needs both startTransform and endTransform assigned, or
				// reading their parent throws.
				GameObject start = new GameObject("TransformControlMarker_"+name+"_1");
				GameObject end = new GameObject("TransformControlMarker_"+name+"_2");
				
				// The markers share the originals' parents, so they still follow those parents'
				// later movement. World position and rotation are copied after parenting, and
				// since the parent is the same, the copied local scale matches too.
				start.transform.parent = m.startTransform.parent;
				end.transform.parent = m.endTransform.parent;
				
				start.transform.position = m.startTransform.position;
				start.transform.eulerAngles = m.startTransform.eulerAngles;
				start.transform.localScale = m.startTransform.localScale;
				
				end.transform.position = m.endTransform.position;
				end.transform.eulerAngles = m.endTransform.eulerAngles;
				end.transform.localScale = m.endTransform.localScale;
				
				m.startTransform = start.transform;
				m.endTransform = end.transform;
			}
		}
	}

	public override void Calculate()
	{
		float dev = GetDeviation();
		
		if (position)
		{
			transform.position = new Vector3(((TransformMark)currentMark).startTransform.position.x+(((TransformMark)currentMark).endTransform.position.x-((TransformMark)currentMark).startTransform.position.x)*dev,
				((TransformMark)currentMark).startTransform.position.y+(((TransformMark)currentMark).endTransform.position.y-((TransformMark)currentMark).startTransform.position.y)*dev,
				((TransformMark)currentMark).startTransform.position.z+(((TransformMark)currentMark).endTransform.position.z-((TransformMark)currentMark).startTransform.position.z)*dev);
		}
		
		if (rotation)
		{
		// Euler angles are interpolated component by component. A turn from 350 to 10 degrees at
		// dev 0.5 therefore gives 180, travelling the long way round.
		transform.eulerAngles = new Vector3(((TransformMark)currentMark).startTransform.eulerAngles.x+(((TransformMark)currentMark).endTransform.eulerAngles.x-((TransformMark)currentMark).startTransform.eulerAngles.x)*dev,
			((TransformMark)currentMark).startTransform.eulerAngles.y+(((TransformMark)currentMark).endTransform.eulerAngles.y-((TransformMark)currentMark).startTransform.eulerAngles.y)*dev,
			((TransformMark)currentMark).startTransform.eulerAngles.z+(((TransformMark)currentMark).endTransform.eulerAngles.z-((TransformMark)currentMark).startTransform.eulerAngles.z)*dev);
		}
		
		if (scale)
		{
			transform.localScale = new Vector3(((TransformMark)currentMark).startTransform.localScale.x+(((TransformMark)currentMark).endTransform.localScale.x-((TransformMark)currentMark).startTransform.localScale.x)*dev,
				((TransformMark)currentMark).startTransform.localScale.y+(((TransformMark)currentMark).endTransform.localScale.y-((TransformMark)currentMark).startTransform.localScale.y)*dev,
				((TransformMark)currentMark).startTransform.localScale.z+(((TransformMark)currentMark).endTransform.localScale.z-((TransformMark)currentMark).startTransform.localScale.z)*dev);
		}
	}

	public override void Idle()
	{
	}
}

[Serializable]
public class TransformMark : TweenMark
{
	public Transform startTransform;
	public Transform endTransform;
}
