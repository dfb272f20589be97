/*
 * Whenever the Tween base calls Calculate, the renderer's material is replaced with the current
 * mark's material. Idle keeps whatever material was last set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChangeMaterialDuringAnimation : Tween 
{
	public List<AnimationMaterialMark> marks;
	
	void Start() 
	{
		_marks = marks;
	
		base.Start();
	}

	public override void Calculate()
	{
		gameObject.GetComponent<Renderer>().material = ((AnimationMaterialMark)currentMark).material;
	}

	public override void Idle()
	{
	}
}

[Serializable]
public class AnimationMaterialMark : TweenMark
{
	public Material material;
}
