/*
 * Cycles the target renderer's main texture through timed steps, and Update advances a clock that
 * selects the first step whose end time lies past it. Step times are cumulative durations when
 * relativeTime is set, and absolute times otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TextureAnimation : MonoBehaviour {
	
	[Serializable] 
	public class TextureToken
	{
		public Texture image = null;
		public float time = 0;
	}
	
	public bool loop = false;
	public bool autoPlay = false;
	bool playing = false;
	public bool relativeTime = false;
	public List<TextureToken> steps = new List<TextureToken>();
	float currTime = 0;
	public Renderer target = null;
	float totalTime = 0;

	void Start () {
		currTime = 0;
		
		if (target == null) target = GetComponent<Renderer>();
		
		if (target == null || steps.Count == 0)
		{
			Destroy(this);
			return;
		}
		
		totalTime = 0;
		if (relativeTime)
		{
			foreach (TextureToken t in steps)
				totalTime += t.time;
		}
		else
			totalTime = steps[steps.Count-1].time;
		
		if (autoPlay)
		{
			SetState(0);
			Play();
		}
	}
	
	void Update () {
		if (playing)
			Step();
	}
	
	void Play()
	{
		currTime = 0;
		playing = true;
	}
	
	void Step()
	{
		currTime+=Time.deltaTime;
		
		if (currTime > totalTime)
		{
			if (loop)
			{
				// For example, totalTime 2 and currTime 2.3 wrap to 0.3.
				currTime%=totalTime;
			}
			else
			{
				playing = false;
			}
		}
		
		float expectedTime = 0;
		
		for (int i = 0; i < steps.Count; i++)
		{
			
			if (relativeTime) expectedTime+=steps[i].time;
			else expectedTime = steps[i].time;
			
			// With relative times of 1, 1, 1 and currTime 1.5, step 1 is chosen, because its
			// cumulative end of 2 is the first value above 1.5.
			if (expectedTime > currTime)
			{
				SetState(i);
				return;
			}
		}
	}
	
	public void SetState(int step)
	{
		if (steps.Count == 0)	return;
		
		step = Mathf.Clamp(step, 0, steps.Count - 1);
		target.material.mainTexture = steps[step].image;
	}
}
