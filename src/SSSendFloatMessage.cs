/*
 * Sends a configurable message with a float argument to messageTarget on each of the four step
 * hooks. A hook does nothing when the target is unset or its method name is empty.
 * DontRequireReceiver means a target without a matching method raises no error.
 */
using UnityEngine;

public class SSSendFloatMessage : StepSetupObj {

	public GameObject messageTarget;
	public string sendOnEnter = "";
	public string sendOnExit = "";
	public string sendOnRefresh = "";
	public string sendOnInterrupt = "";

	public float onEnterParamenter;
	public float onExitParamenter;
	public float onRefreshParameter;
	public float onInterruptParamenter;



	public override void EnterStep () {
		if(messageTarget != null && sendOnEnter != ""){
			messageTarget.SendMessage(sendOnEnter, onEnterParamenter, SendMessageOptions.DontRequireReceiver);
		}
	}

	public override void ExitStep () {
		if(messageTarget != null && sendOnExit != ""){
			messageTarget.SendMessage(sendOnExit, onExitParamenter, SendMessageOptions.DontRequireReceiver);
		}
	}

	public override void RefreshStep (){
		if(messageTarget != null && sendOnRefresh != ""){
			messageTarget.SendMessage(sendOnRefresh, onRefreshParameter, SendMessageOptions.DontRequireReceiver);
		}
	}

	public override void InterruptStep () {
		if(messageTarget != null && sendOnInterrupt != ""){
			messageTarget.SendMessage(sendOnInterrupt, onInterruptParamenter, SendMessageOptions.DontRequireReceiver);
		}
	}
}
