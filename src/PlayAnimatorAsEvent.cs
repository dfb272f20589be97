/*
 * Plays the animator state named in the set at the given list index, so one int argument selects
 * both the Animator and the state. An id outside the list throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayAnimatorAsEvent : MonoBehaviour {
	
	public List<AnimationEventSet> sets;

	public void PlaySet (int id)
	{
		sets[id].animator.Play(sets[id].animationName);
	}
}

[Serializable]
public class AnimationEventSet
{

	public Animator animator;
	public string animationName;

}
