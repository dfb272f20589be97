/*
 * Base for token slots; Awake adds an OMClickSelect if missing so clicks reach the slot.
 */
using UnityEngine;

public abstract class OMSlot : MonoBehaviour {
	public OMUIGroup group;

	public abstract void Receive (OMUIToken token);
	public abstract void DoReset ();
	public abstract void DoSelect ();

	void Awake(){
		if(gameObject.GetComponent<OMClickSelect>() == null){
			gameObject.AddComponent<OMClickSelect>();
		}
	}
}
