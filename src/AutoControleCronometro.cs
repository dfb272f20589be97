/*
 * Freezes and resumes a list of Animators from a stopwatch's play/pause button, and shows the
 * progress of the first running animator on that stopwatch. DoPause saves each animator's speed
 * before setting it to zero, so DoPlay can restore it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AutoControleCronometro : MonoBehaviour {

	public UICronometro cronometro;
	public List<Animator> animators = new List<Animator>();
	Dictionary<Animator, float> speeds = new Dictionary<Animator, float>();
	
	// Use this for initialization
	private void Start () {
		if (cronometro == null) {
			cronometro = gameObject.GetComponent<UICronometro> ();
		}
		if (cronometro == null ) {
			return;
		}
		cronometro.RegisterPlayListener(new UICronometro.CronometroListener (DoPlay));
		cronometro.RegisterPauseListener(new UICronometro.CronometroListener (DoPause));
	}

	public void OnEnable(){
		if (cronometro != null) {
			cronometro.SetPlaying ();
		}
	}

	public void OnDisable(){
		if (cronometro != null) {
			cronometro.SetPaused ();
		}
	}

	private void LateUpdate(){
		if (cronometro == null) {
			return;
		}
		if (cronometro.gameObject.activeInHierarchy == false) {
			return;
		}
		foreach (Animator anim in animators) {
			// Paused animators (speed 0) are skipped, so the clock holds still while paused, and
			// the break lets only the first match set it.
			if ( anim.gameObject.activeInHierarchy && anim.speed != 0){
				AnimatorStateInfo currentState = anim.GetCurrentAnimatorStateInfo(0);
				float normTime = currentState.normalizedTime;
				// Clamped so a finished state stops the clock; for example, normalizedTime 0.5 at
				// speed 2 shows 0.25.
				if (normTime > 1) { normTime = 1; }
				cronometro.SetTimeOnClock (normTime / anim.speed);
				break;
			}
		}
	}
	
	void DoPause(){
		foreach (Animator anim in animators) {
			// Skipping zero speeds keeps a repeated pause from saving 0 over the real speed.
			if (anim.speed != 0) {
				if (speeds.ContainsKey (anim) == false) {
					speeds.Add (anim, 0f);
				}
				speeds [anim] = anim.speed;
				anim.speed = 0;
			}
		}
	}

	void DoPlay(){
		foreach (Animator anim in animators) {
			if (anim.speed == 0){
				if (speeds.ContainsKey (anim) && speeds [anim] != 0) {
					anim.speed = speeds [anim];
				}else{
					// When no nonzero speed was saved, playback falls back to speed 1.
					anim.speed = 1;
				}
			}
		}
	}

}
