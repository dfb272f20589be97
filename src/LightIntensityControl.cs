/*
 * Sets every light in the array to startIntensity + (endIntensity - startIntensity) * deviation
 * from the current mark. Idle resets them all to startIntensity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightIntensityControl : Tween 
{
	public Light[] lights;
	public List<LightMark> marks;
	
	void Start() 
	{
		_marks = marks;
	
		base.Start();
	}

	public override void Calculate()
	{
		float dev = GetDeviation();
		
		foreach (Light light in lights)
			light.intensity = ((LightMark)currentMark).startIntensity+(((LightMark)currentMark).endIntensity-((LightMark)currentMark).startIntensity)*dev;
	}

	public override void Idle()
	{
		// Idle restores the start intensity, not the end intensity.
		foreach (Light light in lights)
			light.intensity = ((LightMark)currentMark).startIntensity;
	}
}

[Serializable]
public class LightMark : TweenMark
{
	public float startIntensity;
	public float endIntensity;
}
