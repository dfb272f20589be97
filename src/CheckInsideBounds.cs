/*
 * Each frame, InsideBounds runs if the target's position lies in any listed collider's bounds, and
 * OutsideBounds runs otherwise, so exactly one of them runs per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class CheckInsideBounds : MonoBehaviour 
{
	public List<Collider> bounds = new List<Collider>();
	public Transform target;
	
	protected void Start()
	{
		if (target == null)	target = transform;
	}
	
	void Update()
	{
		foreach (Collider c in bounds)
		{
			if (c.bounds.Contains(target.position))
			{
				InsideBounds();
				return;
			}
		}
		
		OutsideBounds();
	}
	
	protected abstract void InsideBounds();
	
	protected abstract void OutsideBounds();
}
