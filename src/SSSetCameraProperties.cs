/*
 * Changes targetCam's projection, culling mask and background colour for the length of a step.
 * EnterStep saves the three current values before applying the configured ones, and ExitStep
 * writes the saved values back. Refresh changes nothing.
 */
using UnityEngine;

public class SSSetCameraProperties : StepSetupObj {

	public Camera   targetCam;
	public bool     orthographic;
	public Color    backgroundColor = Color.white;
	public LayerMask cullingMask;
	bool            wasOrthoGraphic;
	int       		previousCullingMask;
	Color           prevBackgroundColor;

	public override void EnterStep () {
		wasOrthoGraphic = targetCam.orthographic;
		previousCullingMask = targetCam.cullingMask;
		prevBackgroundColor = targetCam.backgroundColor;
		targetCam.orthographic = orthographic;
		targetCam.cullingMask = cullingMask.value;
		targetCam.backgroundColor = backgroundColor;
	}

	public override void ExitStep () {
		targetCam.orthographic = wasOrthoGraphic;
		targetCam.cullingMask = previousCullingMask;	
		targetCam.backgroundColor = prevBackgroundColor;
	}

	public override void RefreshStep (){
	}

	public override void InterruptStep () {
		
	}
}
