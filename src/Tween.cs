/*
 * Drives a property from an animation's progress through a list of frame ranges called marks. Each
 * FixedUpdate turns the AnimatorControl's progress into a frame and picks the first mark whose
 * range holds it. It calls the subclass's Calculate while inside that mark and Idle once on
 * leaving it, and GetDeviation tells Calculate how far through the mark it is. Subclasses must
 * fill _marks before Start runs. animFrame and currentAnimationPercent are static, so every Tween
 * instance overwrites the same values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public abstract class Tween : MonoBehaviour
{
    public AnimatorControl animatorControl;

	protected TweenMark currentMark;
	
	private float lastAnimationPercent = 0;
	private float epsilon = 0f;
	protected float totalFrames;

	private List<float> _restartTimes;

    private static float currentAnimationPercent;
    private static float currentFrameToPercent;
    private static float animFrame;

    public float loopFrom = 0;
    public float loopTo = 0;

	private float loopSize = 0;
	private float offset = 0;

    protected IList _marks = new List<TweenMark>();
    protected IList _currentMarks = new List<TweenMark>();

    public bool onlyWhenPlaying = false;

    public abstract void Calculate();
    public abstract void Idle();

    protected void Start()
    {
		if (animatorControl == null) animatorControl = AnimatorControl.FindControler(transform);
		totalFrames = animatorControl.GetTotalAnimationFrames();

		// Applies the first mark that starts at frame 0 once, either for the whole timeline or for
		// the clip now playing, so the object begins in that mark's state.
		foreach(TweenMark mark in _marks)
		{
			if(mark.targetAnimation.Equals(""))
			{
				if(mark.startTime == 0)
				{
					this.currentMark = mark;
					
					Calculate();

					currentMark = null;
					break;
				}
			}else{
				if(animatorControl.currentAnimation() != null && animatorControl.currentAnimation().name.Equals(mark.targetAnimation) && mark.startTime == 0)
				{
					this.currentMark = mark;
					
					Calculate();

					currentMark = null;
					break;
				}
			}
		}

        if (loopTo <= loopFrom)
        {
            loopTo = loopFrom = loopSize = 0;
		} 
		else 
		{
			// Find a loop for the marks
			float min = 1000000;
			float max = -1000000;

			// loopSize is the span from the earliest mark start to the latest mark end; loopTo
			// only switches looping on and, in FixedUpdate, cuts it off.
			foreach(TweenMark mark in _marks)
			{
				if(mark.startTime < min) min = mark.startTime;
				if(mark.endTime > max) max = mark.endTime;
			}

			loopSize = max - min;
			AdjustLoop();
		}
    }

	float GetCurrentAnimationPercent()
	{
		if((currentMark == null || currentMark.targetAnimation.Equals("")))
		{
			return (animatorControl.GetCurrentAnimationTime() / animatorControl.GetTotalAnimationTime());
		}else
		{
			if(animatorControl.currentAnimation() == null) return 0;
			// The modulo keeps a repeating clip within one cycle: time 3.5 on a 2-second clip
			// gives 0.75.
			return animatorControl.currentAnimation().time % animatorControl.currentAnimation().length / animatorControl.currentAnimation().length;
		}
		
	}
	
	float FrameToPercent(float frame)
	{
		if((currentMark == null || currentMark.targetAnimation.Equals("")))
		{
			return (frame / totalFrames);
		}else
		{
			if(animatorControl.currentAnimation() == null) return 0f;
			return (frame / totalFrames);
		}
		
	}

	float GetCurrentAnimationPercentRelative()
	{
		if(animatorControl.currentAnimation() == null) return 0;
		
		float perc = (animatorControl.currentAnimation().time / animatorControl.currentAnimation().length);

		// Gives the part of the current cycle, so the result lies between 0 and 1.
		return (perc - Mathf.Floor(perc));
	}
	
	float FrameToPercentRelative(float frame)
	{
		if(animatorControl.currentAnimation() == null) return 0f;
		return frame / totalFrames;
	}

	void SetEpsilon()
	{
		// epsilon widens FindMark's test on named-clip marks by the progress change since the
		// previous SetEpsilon call.
		epsilon = GetCurrentAnimationPercent() - lastAnimationPercent;
		lastAnimationPercent = GetCurrentAnimationPercent();
	}

	void AdjustLoop()
	{
        if(loopSize != 0)
        {
		    // Shifts every mark to the loop repetition that holds animFrame. Example: loopFrom 10,
		    // loopSize 20 and animFrame 55 give (int)2.25 = 2 and nextOffset 50; from offset 30,
		    // each mark moves 20 frames later. The cast truncates toward zero, so frames just
		    // below loopFrom still give loopFrom.
		    float nextOffset = (int)((animFrame - loopFrom) / loopSize) * loopSize + loopFrom;
		
		    if(nextOffset != offset)
		    {
			    foreach(TweenMark mark in _marks)
			    {
				    mark.startTime = mark.startTime + (nextOffset - offset);
				    mark.endTime = mark.endTime + (nextOffset - offset);
			    }

			    offset = nextOffset;
			}
		}
	}

	protected void SetRestarts(List<float> restarts)
	{
		_restartTimes = restarts;
	}

    void FixedUpdate()
    {
		currentAnimationPercent = GetCurrentAnimationPercent();
		
		animFrame = currentAnimationPercent * totalFrames;

		if(_restartTimes != null)
		{
			animFrame = ClampTime(animFrame);
		}
		
		if (animatorControl == null) return;

		// Past loopTo nothing runs, so the last applied value stays.
		if(loopSize > 0 && animFrame > loopTo)
			return;

        FindMark();

        if (currentMark != null)
        {
            if (!onlyWhenPlaying || animatorControl.IsPlaying())
            {
                Calculate();
            }
        }

		AdjustLoop();
    }

    void FindMark()
    {
        TweenMark foundMark = null;

        foreach (TweenMark mark in _marks)
        {
            if(mark.targetAnimation == "")
            {
                // Timeline marks exclude both ends, so a frame exactly on startTime matches no
                // mark; list order decides between overlapping marks.
                if (animFrame > mark.startTime && animFrame < mark.endTime)
                {
                    foundMark = mark;

                    break;
                }
            }else{
                if (GetCurrentAnimationPercentRelative() + epsilon > FrameToPercentRelative(mark.startTime) 
					&& GetCurrentAnimationPercentRelative() - epsilon < FrameToPercentRelative(mark.endTime)
					&& animatorControl.currentAnimation().name == mark.targetAnimation)
                {
                    foundMark = mark;

                    break;
                }
            }
        }

		// Idle runs once, on the frame the active mark is left; then no mark is active.
		if(foundMark == null && currentMark != null)
		{
			// currentMark is cleared only after Idle, so Idle can still read the mark being left.
			Idle();
			currentMark = null;

			return;
		}

        currentMark = foundMark;
    }

	public float ClampTime(float frame)
	{
		float backDist = 0;
		
		// This expects restarts in ascending order and keeps the last one at or below the frame.
		// If none is at or below it, the frame is returned unchanged.
		foreach(float restart in _restartTimes)
		{
			if(frame >= restart)
			{
				backDist = restart;
			}else{
				break;
			}
		}
		
		// Example: restarts 0, 100 and 250 with frame 180 give backDist 100 and frame 80.
		return frame - backDist;
	}

    public float GetDeviation()
    {
        if (currentMark == null)
			return 0;

        // Example: with 200 frames, mark 50 to 150 and animFrame 100, the result is (0.5 - 0.25) /
        // (0.75 - 0.25) = 0.5.
        return (Mathf.Clamp(FrameToPercent(animFrame) - FrameToPercent(currentMark.startTime), 0, 1)) / (FrameToPercent(currentMark.endTime) - FrameToPercent(currentMark.startTime));
    }

    public float GetTotalNumberOfFrames()
    {
        return totalFrames;
    }

}

[Serializable]
public class TweenMark
{
	/// <summary>
	/// Frame numbers compared with animFrame; an empty targetAnimation applies the mark to the
	/// whole timeline, otherwise only while the named clip plays.
	/// </summary>
	public float startTime;
	public float endTime;
	public string targetAnimation = "";
}
