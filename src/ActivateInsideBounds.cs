/*
 * Drives two lists of GameObjects from the base class's inside and outside callbacks: inside the
 * bounds toActivate is switched on and toDeactivate off, and outside both are reversed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivateInsideBounds : CheckInsideBounds {
    public List<GameObject> toActivate = new List<GameObject>();
    public List<GameObject> toDeactivate = new List<GameObject>();
    public bool reverse = false;

    protected override void InsideBounds() {
        SetActive(true);
    }

    protected override void OutsideBounds() {
        SetActive(false);
    }

    /// <summary>
    /// The two lists always get opposite states, so an object listed in both ends up with the
    /// toDeactivate state because that loop runs last.
    /// </summary>
    private void SetActive(bool active) {
        foreach(GameObject go in toActivate) {
            go.SetActive(active);
        }
        foreach (GameObject go in toDeactivate) {
            go.SetActive(!active);
        }
    }
}
