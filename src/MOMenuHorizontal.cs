/*
 * Shows and hides a menu's buttons by scaling them between zero and one over a quarter second.
 * SetManager must run first: it stores the manager and collects the toggle, the ButtonsHolder
 * child and that holder's direct children. ToggleButtonsShowing then sets the toggle, reports
 * openings to the manager, and either runs the TweenButtonParent coroutine or applies the end
 * state at once. OnDisable finishes a tween that was cut short.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MOMenuHorizontal: MOMenu {
	private MOMenuManager myManager;

	private RectTransform buttonsHolder;
	private List<RectTransform> myBtns;
	private Toggle myToggle;

	private bool showingBtns = false;

	private void Initialize(){
		myToggle = gameObject.GetComponent<Toggle> ();
		foreach (RectTransform rt in gameObject.GetComponentsInChildren<RectTransform>(true)) {
			if(rt.gameObject.name == "ButtonsHolder"){
				buttonsHolder = rt;
			}
		}

		myBtns = new List<RectTransform>();
		foreach(RectTransform rt in buttonsHolder.GetComponentsInChildren<RectTransform>(true)){
			// Only direct children count as buttons; each starts at originScale, which is zero
			// before the first toggle, so the buttons begin hidden.
			if (rt.parent == buttonsHolder){
				myBtns.Add(rt);
				rt.localScale = originScale;
			}
		}

		if(buttonsHolder == null){
			Debug.Log("Could not find some of the menu's required contents! (" + gameObject.name + ")");
		}
	}

	public override void SetManager(MOMenuManager manager){
		myManager = manager;
		Initialize ();
	}

	public override void ToggleButtonsShowing(bool showing){
		showingBtns = showing;
		myToggle.isOn = showing;

		if(showing){
			buttonsHolder.gameObject.SetActive(true);

			originScale = Vector3.zero;
			destinationScale = Vector3.one;

			myManager.MenuBeingOpened(this);
		}
		else{
			originScale = Vector3.one;
			destinationScale = Vector3.zero;
		}

		tween = tweenTime;
		// Stopping by name first means a quick re-toggle restarts the tween instead of running two
		// at once. A coroutine cannot start on an inactive object, so in that case the final
		// state is applied at once.
		StopCoroutine ("TweenButtonParent");
		if(gameObject.activeInHierarchy){
			StartCoroutine("TweenButtonParent");
		}
		else{
			tween = -1f;
			foreach(RectTransform rt in myBtns){
				rt.localScale = destinationScale;
			}
			if(destinationScale.magnitude < 0.01f){
				buttonsHolder.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Seconds left in the tween; zero or below means no tween is running.
	/// </summary>
	private float tween = -1;
	private float tweenTime = 0.25f;
	private Vector3 originScale = Vector3.zero;
	private Vector3 destinationScale = Vector3.one;

	public IEnumerator TweenButtonParent(){
		while(tween > 0.0f){
			yield return null;

			tween -= Time.deltaTime;

			if(tween <= 0.0f){
				foreach(RectTransform rt in myBtns){
					rt.localScale = destinationScale;
				}
				// A zero destination means hiding, so the holder is switched off once the buttons
				// have shrunk.
				if(destinationScale.magnitude < 0.01f){
					buttonsHolder.gameObject.SetActive(false);
				}
				yield break;
			}

			// Fraction done: with 0.1 s of 0.25 s left, lerp is 0.6, so an opening tween scales
			// the buttons to 0.6.
			float lerp = 1.0f - (tween/tweenTime);

			foreach(RectTransform rt in myBtns){
				rt.localScale = originScale + (destinationScale - originScale)*lerp;
			}
		}
	}

	void OnDisable(){
		// Disabling the object stops its coroutines, so an unfinished tween is snapped to its end
		// here.
		if(tween > 0.0f){
			tween = -1f;
			foreach(RectTransform rt in myBtns){
				rt.localScale = destinationScale;
			}
			if(destinationScale.magnitude < 0.01f){
				buttonsHolder.gameObject.SetActive(false);
			}
		}
	}

	public override bool IsShowing ()
	{
		return showingBtns;
	}
}
