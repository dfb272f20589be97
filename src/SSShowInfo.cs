/*
 * Turns every listed info panel on when the step is entered or refreshed, and off again when the
 * step exits.
 */
using UnityEngine;

public class SSShowInfo : StepSetupObj {

	public MOInfoPanel[] ObjectsWithInfo;

	public override void EnterStep () {
		foreach (MOInfoPanel infoMan in ObjectsWithInfo) {
			infoMan.ToggleOn ();
		}
	}

	public override void ExitStep () {
		foreach (MOInfoPanel infoMan in ObjectsWithInfo) {
			infoMan.ToggleOff ();
		}
	}

	public override void RefreshStep (){
		EnterStep ();
	}

	public override void InterruptStep () {
	}
}
