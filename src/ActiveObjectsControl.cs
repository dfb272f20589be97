/*
 * A Tween subclass that switches every object in childrenToControl on or off to match the goActive
 * flag of the current mark. Start hands the serialized marks to the base's _marks before running
 * the base setup.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActiveObjectsControl : Tween {
    public GameObject[] childrenToControl;

    public List<ActiveControlMark> marks;

    bool firstPassDone;
    bool lastPassValue;
    void Start () {
        _marks = marks;
        base.Start();
    }

    public override void Calculate() {
        // SetActive is only called on the first pass or when the mark's flag differs from the last
        // one applied, so repeated calls with an unchanged flag do no work.
        if(!firstPassDone || ((ActiveControlMark)currentMark).goActive != lastPassValue) {
            firstPassDone = true;
            foreach(GameObject go in childrenToControl) {
                go.SetActive(((ActiveControlMark)currentMark).goActive);
            }
            lastPassValue = ((ActiveControlMark)currentMark).goActive;
        }
    }

    public override void Idle() {
    }
}

[System.Serializable]
public class ActiveControlMark : TweenMark {
    public bool goActive;
}
