/*
 * Drives the TextureSwitcher frames from an AnimatorControl's time instead of Time.time, only
 * between animation frames startTime and endTime, which Start converts to seconds.
 */
using UnityEngine;

public class TextureAnimator : TextureSwitcher {
	public AnimatorControl animatorControl = null;
	public int startTime;
	public int endTime;

	float sTime, eTime;
	// Use this for initialization
	void Start () {
		if(animatorControl == null){
			animatorControl = AnimatorControl.FindControler(transform);
		}

		float totalAnimationFrames = animatorControl.GetTotalAnimationFrames();
		float totalAnimationTime = animatorControl.GetTotalAnimationTime();
		
		// Frames map to seconds in proportion: 60 frames over 2 seconds with startTime 30 give
		// sTime 1.
		sTime = (float) startTime * totalAnimationTime / totalAnimationFrames;
		eTime = (float) endTime * totalAnimationTime / totalAnimationFrames;
	}

	protected override void Step(){
		float currentAnimationTime = animatorControl.GetCurrentAnimationTime();
		// Time is relative to sTime, so the window ends at eTime - sTime.
		currentAnimationTime -= sTime;
		if(currentAnimationTime < 0 || currentAnimationTime > eTime - sTime) return;
		base.Step(currentAnimationTime);
	}
}
