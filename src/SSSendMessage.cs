/*
 * Sends a configurable message to messageTarget on each of the four step hooks, with an optional
 * string argument. A hook is skipped when the target is unset or its method name is empty.
 * DontRequireReceiver means a missing receiver method raises no error.
 */
using UnityEngine;

public class SSSendMessage : StepSetupObj {

	public GameObject messageTarget;
	public string sendOnEnter = "";
	public string onEnterParamenter = "";

	public string sendOnExit = "";
	public string onExitParamenter = "";
		
	public string sendOnRefresh = "";
	public string onRefreshParameter = "";

	public string sendOnInterrupt = "";
	public string onInterruptParamenter = "";


	public override void EnterStep () {
		if(messageTarget != null && sendOnEnter != ""){
			// An empty parameter sends the message with no argument, so the receiver can be a
			// parameterless method. Otherwise the string is passed as its single argument.
			if(onEnterParamenter == ""){
				messageTarget.SendMessage(sendOnEnter, SendMessageOptions.DontRequireReceiver);
			} else {
				messageTarget.SendMessage(sendOnEnter, onEnterParamenter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public override void ExitStep () {
		if(messageTarget != null && sendOnExit != ""){
			if(onExitParamenter == ""){
				messageTarget.SendMessage(sendOnExit, SendMessageOptions.DontRequireReceiver);
			} else {
				messageTarget.SendMessage(sendOnExit,onExitParamenter,SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public override void RefreshStep (){
		if(messageTarget != null && sendOnRefresh != ""){
			if(onRefreshParameter == ""){
				messageTarget.SendMessage(sendOnRefresh, SendMessageOptions.DontRequireReceiver);
			} else {
				messageTarget.SendMessage(sendOnRefresh, onRefreshParameter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public override void InterruptStep () {
		if(messageTarget != null && sendOnInterrupt != ""){
			if(onInterruptParamenter == ""){
				messageTarget.SendMessage(sendOnInterrupt, SendMessageOptions.DontRequireReceiver);	
			} else {
				messageTarget.SendMessage(sendOnInterrupt,onInterruptParamenter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
