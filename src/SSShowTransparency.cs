/*
 * Makes every listed MOAlphaControl transparent on entering or refreshing the step and opaque
 * again on exit. Its alpha flag is checked so each object switches only when needed.
 */
using UnityEngine;
using System.Collections.Generic;

public class SSShowTransparency : StepSetupObj {

	public List<MOAlphaControl> Transparencies;

	public override void EnterStep () {
		foreach (MOAlphaControl alphaCont in Transparencies) {
			if (alphaCont.alpha == false) {
				alphaCont.ShowTransparent ();
			}
		}
	}

	public override void ExitStep () {
		foreach (MOAlphaControl alphaCont in Transparencies) {
			if (alphaCont.alpha == true) {
				alphaCont.ShowOpaque ();
			}
		}
	}

	public override void RefreshStep (){
		EnterStep ();
	}

	public override void InterruptStep () {
		
	}
}
