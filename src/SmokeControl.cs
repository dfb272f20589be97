/*
 * Emission is off after Start, switched on whenever Calculate runs, and switched off again in
 * Idle. SmokeMark adds no fields of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SmokeControl : Tween 
{
	public List<SmokeMark> marks;
	void Start () 
	{
		_marks = marks;	
		base.Start();
		GetComponent<ParticleSystem>().enableEmission = false;
	}
	
	public override void Calculate()
	{
		GetComponent<ParticleSystem>().enableEmission = true;
	}
	
	public override void Idle()
	{
		if (GetComponent<ParticleSystem>().enableEmission) // No reason to call this everey update...
			GetComponent<ParticleSystem>().enableEmission = false;
	}
}

[Serializable] 
public class SmokeMark: TweenMark{
}
