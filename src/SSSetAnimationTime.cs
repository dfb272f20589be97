/*
 * On entering or refreshing the step, calls PlayCurrentAtPoint on each configured MOPlayAnimation
 * with its timePercent. AnimationTimeSetup is the serializable pair of player and point that is
 * edited in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class SSSetAnimationTime : StepSetupObj {

	public List<AnimationTimeSetup> animationSetups = new List<AnimationTimeSetup>();

	public override void EnterStep () {
		foreach (AnimationTimeSetup ats in animationSetups) {
			ats.animationPlayer.PlayCurrentAtPoint (ats.timePercent);
		}
	}

	public override void ExitStep () {
		
	}

	public override void RefreshStep (){
		EnterStep ();
	}

	public override void InterruptStep () {
		
	}
}

[System.SerializableAttribute]
public class AnimationTimeSetup{ 
	public MOPlayAnimation	animationPlayer;
	public float timePercent;

}
