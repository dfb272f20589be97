/*
 * On each Calculate, emission is switched on or off to match the current mark's emitParticle flag.
 * If no emitter can be found, an error is logged and the component removes itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticleControl : Tween 
{
	
	public ParticleSystem emiter; 
	public List<ParticleMark> marks;
	
	void Start() 
	{
		if (emiter==null){
			emiter = GetComponent<ParticleSystem>();
			if (emiter==null){
				Debug.LogError("No ParticleSystem found in "+name);
				Destroy(this);
				return; //No particle system....
			}
		}
		
		_marks = marks;
		base.Start();
	}

	public override void Calculate()
	{
		emiter.enableEmission = ((ParticleMark) currentMark).emitParticle;
	}

	public override void Idle()
	{
	}
}

[Serializable]
public class ParticleMark : TweenMark
{
	public bool emitParticle;
}
