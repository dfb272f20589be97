/*
 * Sets the main camera's background colour on entering the step and restores the colour saved at
 * entry when the step exits. Refresh reapplies the colour without saving again.
 */
using UnityEngine;

public class SSSetACameraBackgroundColor : StepSetupObj {

	public Color newBackGround = Color.grey;
	private Color lastAmbientLight;

	public override void EnterStep () {
		lastAmbientLight = Camera.main.backgroundColor;
		Camera.main.backgroundColor = newBackGround;
	}

	public override void ExitStep () {
		Camera.main.backgroundColor = lastAmbientLight;
	}

	public override void RefreshStep (){
		Camera.main.backgroundColor = newBackGround;
	}

	public override void InterruptStep () {
		
	}
}
