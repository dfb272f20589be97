/*
 * On Awake, activates every object in toActivate and then deactivates every object in
 * toDeactivate. An object in both lists therefore ends up inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivateOrDeactivateOnAwake : MonoBehaviour {
    public List<GameObject> toActivate;
    public List<GameObject> toDeactivate;    

	void Awake () {
	    foreach(GameObject g in toActivate)
        {
            g.SetActive(true);
        }

        foreach (GameObject g in toDeactivate)
        {
            g.SetActive(false);
        }
	}
}
