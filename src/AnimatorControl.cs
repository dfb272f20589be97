using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the clips of the Animation component one after another as parts of one timeline, in the
/// order the component lists them. Clips whose names contain "UnityAux" are not parts. They are
/// blended in with the part whose name they start with.
/// </summary>
public class AnimatorControl : MonoBehaviour
{
	public float defaultAnimationSpeed = 1;
	private float animationSpeed = 1;
	private string animationPlaying = "";
	private bool paused;
	private List<string> animationClips;
	private float delayedPauseTime = -1; // seconds left until the delayed pause
	
	
	public bool keepAnimationGoing = false;   //this prevents this animation from stopping when others start, it is a secondary animation
	
	public AnimatorControl dependent = null; // follow me!
	public bool setCameraLockOnPlay = false; // use for body animations to avoid problems with camera orientation
	
	private bool playingWhole = false; // after animation is one, start next if running sequencial
	public bool continueWhenOnce; // this is a late comer, after animation always plays the next if playingWhole
	
	public float fadeTime; // time interval to blend two animations
	private bool initialized = false;
	
	private string justFinishedPlaying = null;

	void Awake()
	{
		if (!initialized) Initialize();
	}

	void Update()
	{
		// The dependent follows by fraction of the whole timeline, not by seconds, so its parts
		// may have other lengths.
		if (dependent!=null && !paused && GetComponent<Animation>().isPlaying)
			dependent.PlayAnimationAtNormalizedTime(GetCurrentAnimationTime()/GetTotalAnimationTime());

		// The value is -1 when no pause is pending. Once it reaches zero or below, Pause runs a
		// single time.
		if (delayedPauseTime > 0)
		{
			delayedPauseTime -= Time.deltaTime;

			if (delayedPauseTime <= 0) Pause();
		}
	}

	void Initialize()
	{
		initialized = true;
		
		animationClips = new List<string>();
		
		foreach(AnimationState state in GetComponent<Animation>())
		{
			if (!state.name.Contains("UnityAux")) animationClips.Add(state.name);
		}
				
		SetAnimationVelocity(1); //Reset animation velocity
		GetComponent<Animation>().playAutomatically = false;
		
		// Nothing runs until Play is called. This is why paused starts out true.
		GetComponent<Animation>().Stop();
		
		paused = true;
		
	}

	public void Play()
	{
		
		if (!initialized) Initialize();
		
		SetAnimationVelocity(animationSpeed);
		
		paused = false;
		
		
		
		// If a part is still running, as it is after Pause, only its speed is restored and no new
		// part is started.
		if (!GetComponent<Animation>().isPlaying)
		{
			StartNextAnimationPart(); //Start first animation
		}
		
		
	}

	public void Pause()
	{
		if (!initialized) Initialize();
		
		// Setting speed to zero, rather than calling Stop, keeps each state's time so the part can
		// resume from the same point.
		foreach (AnimationState p in GetComponent<Animation>())
			p.speed = 0;
		
		paused = true;
		
		// Pause the dependent as well
		if (dependent!=null) dependent.Pause();
		
	}

	/// <summary>
	/// This restores the speed from SetAnimationVelocity. It does not change the dependent.
	/// </summary>
	public void Unpause()
	{
		
		paused = false;
		
		SetAnimationVelocity(animationSpeed);
		
	}

	public void DelayedPause()
	{
		// 0.03 s is about one or two frames at 30 to 60 fps.
		delayedPauseTime = .03f;
	}
	
	public void Stop()
	{
		
		if (!initialized) Initialize();
		
		
		GetComponent<Animation>().Stop();
		
		// Stop dependent either
		if (dependent!=null) dependent.Stop();
		
		// With playingWhole cleared, DoneAnimatingPart no longer moves on to the next part.
		playingWhole = false;
		
	}
	
	public void ForwardAnimation()
	{
		if (!initialized) Initialize();
		
		//Animation Bug: If it's not playing animations, then cross-fading is not working properly, for some reason
		if (animationClips.Count == 1) PlayAnimationAtNormalizedTime(0.01f);
		
		StartNextAnimationPart();
	}

	public void RewindAnimation()
	{
		if (!initialized) Initialize();
		
		//Animation Bug: If it's not playing animations, then cross-fading is not working properly, for some reason
		if (animationClips.Count == 1) PlayAnimationAtNormalizedTime(0.01f);
		
		// If nothing has played yet, rewinding starts at the last part. Before the first part, it
		// wraps round to the last.
		if (animationPlaying.Equals("")) animationPlaying = animationClips[animationClips.Count-1];
		else
		{
			foreach (string p in animationClips)
			{
				if (p == animationPlaying)
				{
					if (animationClips.IndexOf(p) != 0)
						animationPlaying = animationClips[animationClips.IndexOf(p)-1];
					else
						animationPlaying = animationClips[animationClips.Count-1];
					break;
				}
			}
		}
		
		PlayAnimationPart(animationPlaying);
	}

	public void StartNextAnimationPart()
	{
		if (!initialized) Initialize();
		
		// An empty name means nothing has played since Initialize or Reload.
		if (animationPlaying.Equals(""))
		{
			animationPlaying = animationClips[0];
		}
		else
		{
			foreach (string p in animationClips)
			{
				if (p == animationPlaying)
				{
					// After the last part it wraps round to the first. With parts A, B, C, the
					// part after C is A.
					if (animationClips.IndexOf(p) != animationClips.Count-1)
						animationPlaying = animationClips[animationClips.IndexOf(p)+1];
					else
						animationPlaying = animationClips[0];
					
					break;
				}
			}
		}
		
		PlayAnimationPart(animationPlaying);
	}

	public void PlayAnimationPart(string name)
	{
		
		if (!initialized) Initialize();

		foreach (AnimationState state in GetComponent<Animation>())
		{
			// Added once per clip, so a part played again does not end twice.
			if (state.name == name && System.Array.FindIndex(state.clip.events, e => e.functionName == "DoneAnimatingPart") < 0)
			{
				// The end event fires when the cross-fade out should begin. For example, a 2 s
				// clip with fadeTime 0.5 fires at 1.5 s.
				state.clip.AddEvent(GetEndAnimationEvent(state.clip.length-fadeTime)); //Search event for restarting...
			}
		}
			
		animationPlaying = name; //Stores the name of the animation that has to be played
		
		
		// A fadeTime of zero or less gives a hard cut.
		if (fadeTime <= 0) 
			GetComponent<Animation>().Play(name);
		else 
			GetComponent<Animation>().CrossFade(name,fadeTime);
		
		foreach (AnimationState state in GetComponent<Animation>())
		{
			if (state.name.StartsWith(name) && state.name.Contains("UnityAux")) GetComponent<Animation>().Blend(state.name);
		}
		
		// Play restores the speed that Pause set to zero. Because a part is playing now, Play will
		// not start another one.
		if (paused) Play(); //If it was not playing, then force its resume.
		
		// PlayWholeAnimationFromPart sets the flag again after this call, so parts only chain when
		// entered through it.
		playingWhole = false; // should avoid continuing after just a part of the animation
	}

	public void PlayWholeAnimationFromPart(string name)
	{
		PlayAnimationPart(name);
		playingWhole = true;
	}

	AnimationEvent GetEndAnimationEvent(float time)
	{
		AnimationEvent evt = new AnimationEvent();
		// This must match the method name exactly. The event calls the method by name, so a rename
		// breaks it without any error.
		evt.functionName = "DoneAnimatingPart";
		evt.time = time;
		
		return evt;
	}

	/// <summary>
	/// A part that does not loop only marks itself paused here and is not stopped.
	/// justFinishedPlaying lets the timeline count this part in full once its time reads 0.
	/// </summary>
	void DoneAnimatingPart()
	{
		if (GetComponent<Animation>()[animationPlaying].wrapMode != WrapMode.Loop && 
			GetComponent<Animation>()[animationPlaying].wrapMode != WrapMode.PingPong) 
		{
			paused = true; //This prevents from stopping any "Just End" animation
			
			if (dependent) dependent.Pause();
		}
		
		
		justFinishedPlaying = animationPlaying;
		
		
		// Chains up to the last part.
		if (playingWhole && animationClips.IndexOf(animationPlaying) < animationClips.Count-1)
			PlayWholeAnimationFromPart(animationClips[animationClips.IndexOf(animationPlaying)+1]);
	}

	public void SetAnimationVelocity( float velocity)
	{
		
		animationSpeed = velocity;
		
		foreach(AnimationState state in GetComponent<Animation>())
		{
			// Effective speed is velocity times defaultAnimationSpeed. For example, 2 × 0.5 gives
			// 1.
			state.speed = animationSpeed*defaultAnimationSpeed;
		}
	}

	public float GetAnimationVelocity()
	{
		
		// Only the first state is read. It gives 0 while paused and 1 when there are no states.
		foreach(AnimationState state in GetComponent<Animation>())
			return state.speed/defaultAnimationSpeed;	//Returns the current speed forcing to be a multiple of defaultAnimationSpeed
		
		return 1;
	}

	public float GetCurrentAnimationFrame()
	{
		// For example, with a 10 s timeline of 300 frames, 2.5 s gives frame 75.
		return (GetCurrentAnimationTime() * GetTotalAnimationFrames()/GetTotalAnimationTime());
	}

	public float GetTotalAnimationTime()
	{
		float sum = 0;
		// Parts only, as the frame and current-time sums count them.
		foreach (AnimationState state in GetComponent<Animation>())
		{
			if (!state.name.Contains("UnityAux")) sum = sum + state.length;
		}
		return sum;
	}

	public int GetTotalAnimationFrames()
	{
		if (!initialized) Initialize();
				
		if (animationClips != null && animationClips.Count > 0)
		{
			int sum = 0;
			
			foreach (string p in animationClips)
			{
				// Each part is cut to whole frames. For example, 30 fps × 1.25 s gives 37.
				sum = sum + (int) (GetComponent<Animation>()[p].clip.frameRate*GetComponent<Animation>()[p].clip.length);
			}
			
			return sum;
		}
		return 1;
	}

	public float GetCurrentAnimationTime()
	{
		if (animationPlaying.Equals("")) return 0;
		
		float sum = 0;
		
		foreach (string p in animationClips)
		{
			if (animationPlaying == p)
				break;
			
			sum = sum+ GetComponent<Animation>()[p].length;
		}
		
		// A time of 0 means the part has either not started or has just finished.
		// justFinishedPlaying tells the two apart.
		if (GetComponent<Animation>()[animationPlaying].time == 0)
		{
			if (animationPlaying == justFinishedPlaying)
				sum = sum+ GetComponent<Animation>()[animationPlaying].length;
			else
				return sum;
		}
		else if (GetComponent<Animation>()[animationPlaying].wrapMode != WrapMode.PingPong)
		{
			// The modulo folds a looping time into one cycle. For example, with length 2, a time
			// of 5.5 gives 1.5.
			sum = sum + GetComponent<Animation>()[animationPlaying].time%GetComponent<Animation>()[animationPlaying].length;
		}
		else
		{
			// PingPong runs forward on even cycles and backward on odd ones. For example, length
			// 2, time 2.5 and normalizedTime 1.25 is odd, giving 2 − 0.5 = 1.5.
			if ((int) GetComponent<Animation>()[animationPlaying].normalizedTime%2 == 0)
				sum = sum + GetComponent<Animation>()[animationPlaying].time%GetComponent<Animation>()[animationPlaying].length;
			else
				sum = sum + GetComponent<Animation>()[animationPlaying].length-GetComponent<Animation>()[animationPlaying].time%GetComponent<Animation>()[animationPlaying].length;
		}
		
		return sum;
	}

	public void PlayAnimationAtNormalizedTime(float time)
	{
		if (!initialized) Initialize();
		
		// Clamping keeps the search inside a part instead of exactly on an end.
		if (time >= 1) time = 0.9999f;
		else if (time <= 0) time = .001f;
		
		string part = "";
		// For example, with parts of 3 s and 2 s, 0.7 gives 3.5 s, which is the second part at 0.5
		// s.
		time = time * GetTotalAnimationTime();
		
		foreach (string p in animationClips)
		{
			if (time < GetComponent<Animation>()[p].length)
			{
				part = p;
				break;
			}
			
			time = time - GetComponent<Animation>()[p].length;
		}
		
		
		// No part is found when the total is larger than the sum of the part lengths. Playback
		// then falls back to the first part.
		if (part == "") 
		{
			if (animationClips.Count > 0)
			{
				PlayAnimationPart(animationClips[0]);
				GetComponent<Animation>()[animationClips[0]].time = time;
				animationPlaying = animationClips[0];
			}
			
			return;
		}	
		
		PlayAnimationPart(part);
		GetComponent<Animation>()[part].time = time;
		animationPlaying = part;
		
		foreach (AnimationState state in GetComponent<Animation>())
		{
			if (state.name.StartsWith(part) && state.name.Contains("UnityAux")) GetComponent<Animation>()[state.name].time = time;
		}
		
		if (dependent!=null)
		{
			dependent.PlayAnimationAtNormalizedTime(GetCurrentAnimationTime()/GetTotalAnimationTime());
		}
	}

	public string GetAnimationPlaying()
	{
		return animationPlaying;
	}

	public void Reload()
	{
		// After this, the next StartNextAnimationPart starts at the first part and RewindAnimation
		// at the last.
		animationPlaying = "";
	}

	public AnimationState currentAnimation()
	{
		if(animationPlaying.Equals("")) return null;
		return GetComponent<Animation>()[animationPlaying];
	}

	public bool IsPlaying()
	{
		// This reads the paused flag, not Animation.isPlaying.
		return !paused;
	}

	//This method checks every father until it finds one with AnimatorControl. If it doesn't, then null is returned
	
	public static AnimatorControl FindControler(Transform target)
	{
		AnimatorControl controler = null;
		
		// The search starts on target itself, then moves up through its parents.
		while (controler == null && target!=null)
		{
			controler = target.GetComponent<AnimatorControl>();
			target = target.parent;
		}
		
		return controler;
	}
}
