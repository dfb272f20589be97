/*
 * Clones this object once under each entry of targets, gives each clone this object's local
 * rotation, and optionally turns it toward lookTarget. The copy of this component is then removed,
 * so clones cannot replicate again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReplicateToTargets : MonoBehaviour {

	public List<GameObject> targets;
	public bool lookToAPoint = false;
	public Transform lookTarget;
	[ContextMenu("Copy TO Targets")]
	public void Replicate(){
		
		foreach (GameObject go in targets) {
			GameObject copy = GameObject.Instantiate(this.gameObject);
			copy.name = "Mesh";
			// Passing false keeps the copy's local position, rotation and scale values instead of
			// preserving its world pose under the new parent.
			copy.GetComponent<Transform> ().SetParent (go.GetComponent<Transform> (),false);
			copy.GetComponent<Transform> ().localRotation = this.GetComponent<Transform> ().localRotation;
			if(this.lookToAPoint){
				copy.GetComponent<Transform>().LookAt(lookTarget);
			}
			if (copy.GetComponent<ReplicateToTargets> ()) {
				DestroyImmediate (copy.GetComponent<ReplicateToTargets> ());
			}
		}
	}
}
