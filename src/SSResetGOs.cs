/*
 * Restarts each listed object that is currently active by deactivating and reactivating it, and
 * warns about empty slots. Inactive objects stay inactive; refresh repeats the restart.
 */
using UnityEngine;

public class SSResetGOs : StepSetupObj {

	public GameObject[] objectsToReset;

	public override void EnterStep () {
		foreach(GameObject go in objectsToReset) {
			if (go == null) {
				Debug.LogWarning ("NULL GO " + this.name);
				continue;
			}
			if (go.activeSelf) {
				go.SetActive (false);
				go.SetActive (true);
			}
		}
	}

	public override void ExitStep () {

	}

	public override void RefreshStep (){
		EnterStep ();
	}

	public override void InterruptStep () {

	}
}
