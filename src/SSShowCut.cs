/*
 * Shows each listed MOShowCutted in its cut form on entering or refreshing the step and whole
 * again on exit. Only objects not already in that state are switched.
 */
using UnityEngine;

public class SSShowCut : StepSetupObj {

	public MOShowCutted[] CuttedObjects;

	public override void EnterStep () {
		foreach (MOShowCutted cutObj in CuttedObjects) {
			if (cutObj.isCutted == false) {
				cutObj.ShowCutted ();
			}
		}
	}

	public override void ExitStep () {
		foreach (MOShowCutted cutObj in CuttedObjects) {
			if (cutObj.isCutted) {
				cutObj.ShowWhole ();
			}
		}
	}

	public override void RefreshStep (){
		EnterStep ();
	}

	public override void InterruptStep () {
		
	}
}
