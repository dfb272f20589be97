/*
 * Puts target at a fixed position and rotation, in local or world space, on entering the step.
 * With fixate set, a repeating invoke reapplies the same pose about every 0.03 s until ExitStep
 * cancels it, overriding any other movement in between.
 */
using UnityEngine;

public class SSSetTransformPosition : StepSetupObj {

	public Transform		target;
	public Vector3			position;
	public Quaternion		rotation;
	public bool				local = true;
	public bool				fixate;

	public override void EnterStep () {
		if(local){
			target.localPosition = position;
			target.localRotation = rotation;
			if(fixate){
				InvokeRepeating("FixLocalRotation",0f,.03f);
			}
		}else{
			target.position = position;
			target.rotation = rotation;
			if(fixate){
				InvokeRepeating("FixGlobalRotation",0f,.03f);
			}
		}

	}

	public override void ExitStep () {
		if(IsInvoking("FixLocalRotation"))
			CancelInvoke("FixLocalRotation");
		if(IsInvoking("FixGlobalRotation"))
		CancelInvoke("FixGlobalRotation");
	}

	public override void RefreshStep (){
		EnterStep ();
	}

	public override void InterruptStep () {
		
	}

	void FixLocalRotation(){
		target.localPosition = position;
		target.localRotation = rotation;
	}
	void FixGlobalRotation(){
		target.position = position;
		target.rotation = rotation;
	}
}
