/*
 * Fades the renderer's material alpha through each VisibilityMark, using the Tween timing in the
 * base class.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VisibilityControl : Tween
{
	public List<VisibilityMark> marks;

	private void Start()
	{
		// The marks must be assigned before base.Start, which applies a frame-0 mark and measures
		// the loop span.
		this._marks = this.marks;

		base.Start ();
	}

	public override void Calculate()
	{
		float deviation = GetDeviation();

		Color color = GetComponent<Renderer>().material.color;

		// Example: startAlpha 0, endAlpha 1 and deviation 0.25 give alpha 0.25.
		color.a = ((VisibilityMark)this.currentMark).startAlpha + (((VisibilityMark)this.currentMark).endAlpha - ((VisibilityMark)this.currentMark).startAlpha) * deviation;

		GetComponent<Renderer>().material.color = color;
	}

	public override void Idle()
	{
		Color color = GetComponent<Renderer>().material.color;
		
		color.a = ((VisibilityMark)(this.currentMark)).endAlpha;
		
		GetComponent<Renderer>().material.color = color;
	}
}

[Serializable]
public class VisibilityMark : TweenMark
{
	public float startAlpha;
	public float endAlpha;
}
