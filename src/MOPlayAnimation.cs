/*
 * Plays Animator states from their start on layer 0, optionally on enable, and remembers the last
 * one played so it can be jumped to a given percent.
 */
using UnityEngine;

public class MOPlayAnimation : MonoBehaviour {
	[Tooltip("if your not animating self, it will animate target game Object")]
	[Header("Animation Info")]
	public bool playAtStart = true;
	public bool animateSelf = true;
	public Animator myAnimator;
	public string startingState;

	private string currentAnim;

	void OnEnable () {
		if(animateSelf){
			myAnimator = gameObject.GetComponent<Animator>();
		}

		if(playAtStart){
			myAnimator.Play(startingState, 0, 0);
			currentAnim = startingState;
		}
	}

	public void PlayAnimation(string animName){
		myAnimator.Play(animName, 0, 0);
		currentAnim = animName;
	}

	public void RestartAnimation(string animName){
		// With a legacy Animation component, the named clip is only rewound, not started.
		Animation legacyAnim = myAnimator.GetComponent<Animation>();
		if(legacyAnim != null){
			legacyAnim[animName].time = 0;
		} else {
			myAnimator.Play(animName, 0, 0);
		}
	}

	public void PlayCurrentAtPoint(float percent){
		// Percent 0 to 100 maps to normalized time, so 50 jumps to the midpoint.
		myAnimator.Play(currentAnim, 0, percent/100f);
	}


}
