/*
 * Sets the scene's ambient light colour on entering the step and restores the value saved at entry
 * when the step exits. Refresh reapplies the colour without saving it again.
 */
using UnityEngine;

public class SSSetAmbientLight : StepSetupObj {

	public Color ambientLightToSet = Color.grey;
	private Color lastAmbientLight;

	public override void EnterStep () {
		lastAmbientLight = RenderSettings.ambientLight;
		RenderSettings.ambientLight = ambientLightToSet;
	}

	public override void ExitStep () {
		RenderSettings.ambientLight = lastAmbientLight;
	}

	public override void RefreshStep (){
		RenderSettings.ambientLight = ambientLightToSet;
	}

	public override void InterruptStep () {
	
	}
}
