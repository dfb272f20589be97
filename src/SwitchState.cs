/*
 * Sets every object in objs active or inactive, or flips each one from its own current state;
 * startOff deactivates them all in Start.
 */
using UnityEngine;

/**
* Switches a group of Game Objects on and off
**/
public class SwitchState : MonoBehaviour{
	void Start(){
		if(startOff){
			TurnOff();
		}
	}
	
	public bool startOff;
	public GameObject[] objs;
	
	public void TurnOn(){
		foreach(GameObject obj in objs){
			obj.SetActive(true);
		}
	}

	public void TurnOff(){
		foreach(GameObject obj in objs){
			obj.SetActive(false);
		}
	}

	public void Toggle(){
		foreach(GameObject obj in objs){
			obj.SetActive(!obj.activeSelf);
		}
	}
}
