/*
 * Steps an animator through a list of states by level: each state owns a level range, and a level
 * outside it jumps to that state's previous or next index, which is clamped into the list before
 * playing. Start falls back to a found AnimatorControl, plays startState, and removes only this
 * component when no states are registered.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationJumper : MonoBehaviour {

    public AnimatorControl animatorControl;
    public List<StateHolder> states = new List<StateHolder>();
    public int currentState;
    public int startState;

    [System.Serializable]
    public class StateHolder {
        public int minLevel;        
        public int maxLevel;
        public int nextAnimation;
        public int previousAnimation;
        public string animationName = "Take 001";
    }

	void Start () {
		if(animatorControl == null) {
            animatorControl = AnimatorControl.FindControler(transform);
        }
        if(states.Count == 0) {
            Debug.LogWarning("No State registered!");
            Destroy(this);
            return;
        }
        currentState = startState;
        animatorControl.PlayAnimationPart(states[currentState].animationName);
    }

    /// <summary>
    /// Each call makes at most one jump: with range 0 to 3 and nextAnimation 2, level 9 moves to
    /// state 2 and stops there, even if 9 is also above state 2's range.
    /// </summary>
    public void LevelChange(int level) {
        StateHolder thisState = states[currentState];
        if(level < thisState.minLevel) currentState = thisState.previousAnimation;
        else if(level > thisState.maxLevel) currentState = thisState.nextAnimation;
        else return;
        Play();
    }

    void Play() {
        // Stray next or previous indices are clamped, e.g. -1 becomes 0 and 7 with five states
        // becomes 4.
        if(currentState < 0) currentState = 0;
        else if(currentState >= states.Count) currentState = states.Count - 1;
        animatorControl.PlayAnimationPart(states[currentState].animationName);
    }

    /// <summary>
    /// Unity calls Reset in the editor; it only restores currentState and plays nothing.
    /// </summary>
    void Reset() {
        currentState = startState;
    }
}
