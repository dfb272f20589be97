/*
 * Registers this GameObject with ReferenceManager under ID, or under its name when ID is empty. It
 * also forces listed dependents on inactive objects, whose Awake has not run, to register, then
 * removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class RegisterReference : MonoBehaviour {

	public string ID = "";

	bool registered = false;

	public List<RegisterReference> inactiveDependents;

	void Awake () {
		if(ID == "") ID = gameObject.name;
		if(!registered){
			ReferenceManager.Register(ID, gameObject);
			registered = true;
		}

		foreach(RegisterReference rr in inactiveDependents)
			rr.ForceAwake();
		
		Destroy(this);
	}
	
	public void ForceAwake(){
		if(ID == "") ID = gameObject.name;
		if(!registered){
			ReferenceManager.Register(ID, gameObject);
			registered = true;
		}
		Destroy(this);
	}
}
