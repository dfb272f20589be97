/*
 * Blends the renderer's main color between the current mark's startColor and endColor by the Tween
 * deviation, and writes the result to every named shader property the material has. Idle snaps the
 * color to endColor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColorControl : Tween 
{
	public List<ColorMark> marks;
	
	void Start() 
	{
		_marks = marks;
	
		base.Start();
	}

	public override void Calculate()
	{
		float dev = GetDeviation();
		// Each channel is interpolated on its own: startColor.r 0.2, endColor.r 1 and dev 0.5 give
		// 0.2 + 0.8 * 0.5 = 0.6.
		Color c = new Color(((ColorMark)currentMark).startColor.r+(((ColorMark)currentMark).endColor.r-((ColorMark)currentMark).startColor.r)*dev,
			((ColorMark)currentMark).startColor.g+(((ColorMark)currentMark).endColor.g-((ColorMark)currentMark).startColor.g)*dev,
			((ColorMark)currentMark).startColor.b+(((ColorMark)currentMark).endColor.b-((ColorMark)currentMark).startColor.b)*dev,
			((ColorMark)currentMark).startColor.a+(((ColorMark)currentMark).endColor.a-((ColorMark)currentMark).startColor.a)*dev);
		GetComponent<Renderer>().material.color = c;
		
		if (((ColorMark)currentMark).properties.Count>0)
		{
			foreach (string p in ((ColorMark)currentMark).properties)
			{
				// Property names the material lacks are skipped rather than set.
				if (GetComponent<Renderer>().material.HasProperty(p))
				{
					GetComponent<Renderer>().material.SetColor(p, c);
				}
			}
		}
	}

	public override void Idle()
	{
		GetComponent<Renderer>().material.color = ((ColorMark)currentMark).endColor;
	}
}

[Serializable]
public class ColorMark : TweenMark
{
	public Color startColor;
	public Color endColor;
	public List<string> properties;
}
