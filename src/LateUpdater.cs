/*
 * Every LateUpdate sends the named message to each listed object, skipping null or destroyed
 * entries. DontRequireReceiver lets objects lacking that method be passed over silently.
 */
using System.Collections.Generic;
using UnityEngine;

public class LateUpdater : MonoBehaviour {

    public List<GameObject> objects = new List<GameObject>();
    public string updateMessage = "DoUpdate";

    void LateUpdate () {
        DoUpdate();
    }

    void DoUpdate()
    {
        foreach (GameObject g in objects)
        {
            if(g != null) { g.SendMessage(updateMessage, SendMessageOptions.DontRequireReceiver); }
        }
    }
}
