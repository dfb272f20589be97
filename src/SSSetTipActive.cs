/*
 * Shows the interactivity toggles while the step is active and hides them on exit; refresh shows
 * them again.
 */
using UnityEngine;

public class SSSetTipActive : StepSetupObj {

	public override void EnterStep () {
		InteractivityManager.ShowToggles ();
	}

	public override void ExitStep () {
		InteractivityManager.HideToggles ();
	}

	public override void RefreshStep (){
		EnterStep ();
	}

	public override void InterruptStep () {
		
	}
}
