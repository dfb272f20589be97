/*
 * Blends the renderer's main color between the main colors of the current mark's two Material
 * assets, using the Tween deviation. The result is copied into each listed shader property the
 * material has, and Idle applies the end material's color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColorControlM : Tween 
{
	
	public List<ColorMarkM> marks;
	public List<string> properties = new List<string>();

	void Start() 
	{
		_marks = marks;	
		base.Start();
	}

	public override void Calculate()
	{
		float dev = GetDeviation();
		ColorMarkM m = (ColorMarkM) currentMark;
		
		Color start = m.startColor.color, end = m.endColor.color;
		
		Color c = new Color(start.r+(end.r-start.r)*dev, start.g+(end.g-start.g)*dev,
							start.b+(end.b-start.b)*dev, start.a+(end.a-start.a)*dev);
		
		GetComponent<Renderer>().material.color = c;
		
		if (properties.Count>0)
		{
			foreach (string p in properties)
			{
				if (GetComponent<Renderer>().material.HasProperty(p))
				{
					GetComponent<Renderer>().material.SetColor(p, c);
				}
			}
		}
	}

	public override void Idle()
	{
		GetComponent<Renderer>().material.color = ((ColorMarkM)currentMark).endColor.color;
	}
}

[Serializable]
public class ColorMarkM : TweenMark
{
	/// <summary>
	/// Only the color of these materials is read.
	/// </summary>
	public Material startColor;
	public Material endColor;
}
