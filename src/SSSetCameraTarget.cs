/*
 * Calls Select(target) on the MCam instance named by targetCam when the step is entered or
 * refreshed. If neither centre nor snapTo is set, both are first read from the target's
 * MCTGDefault. The camera is reselected when it holds another target or snapEvenIfAlreadySelected
 * is set, optionally jumping at once to snapTo with its lock state kept. Otherwise only the
 * target's MOMenuManager is told it was selected.
 */
using UnityEngine;

public class SSSetCameraTarget : StepSetupObj {

	public string targetCam = "";
	public GameObject target;
	public Transform snapTo;
	public GameObject centre;
	public bool snapEvenIfAlreadySelected = true;
	public bool instantMove;

	public override void EnterStep () {
		AnnotationManagerMk2.instance.EndEdit (true);
		if (centre == null && snapTo == null){
			ReadObject ();
		}
		MCam newTargetCam = MCam.GetInstance(targetCam);
		if( newTargetCam == null) return;
        if (newTargetCam.targetObject != target || snapEvenIfAlreadySelected)
        {
            newTargetCam.UnSelect();
            if (centre == null)
            {
                // Falls back to the target itself as the look-at point. The assignment stays on
                // the component for later entries.
                centre = target;
            }
            if (instantMove)
            {
                bool lockInteraction = newTargetCam.isLocked;
                newTargetCam.ForceUnlock();
                newTargetCam.MoveTo(snapTo, false);
                newTargetCam.LookAt(centre, false);
                if (lockInteraction)
                {
                    newTargetCam.LockInteraction();
                }
            }
            newTargetCam.Select(target);
        } else {
			if (target.GetComponent<MOMenuManager> () != null) {
				target.GetComponent<MOMenuManager> ().Selected (newTargetCam);
			}
		}
	}

	public override void ExitStep () {
		base.StopCoroutine ("SnapCameraInPlace");
		MCam.GetInstance (targetCam);
	}

	public override void RefreshStep (){
		EnterStep ();
	}

	public override void InterruptStep () {
		
	}

	[ContextMenu("Populate")]
	public void ReadObject(){
		MCTGDefault tgDefault = target.GetComponent<MCTGDefault>();
		if(tgDefault == null)
			return;
		if (tgDefault.center != null) {
			centre = tgDefault.center.gameObject;
		}
		snapTo = tgDefault.cameraPosition;
	}
}
