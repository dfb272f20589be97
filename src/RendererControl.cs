/*
 * Shows or hides this object's renderer according to the current mark's rendererActive flag
 * whenever Calculate runs. Idle changes nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RendererControl : Tween 
{
	public List<RendererMark> marks;
	
	void Start() 
	{
		_marks = marks;	
		base.Start();
	}

	public override void Calculate()
	{
		GetComponent<Renderer>().enabled = ((RendererMark) currentMark).rendererActive;
	}

	public override void Idle()
	{
	}
}

[Serializable]
public class RendererMark : TweenMark
{
	public bool rendererActive;
}
