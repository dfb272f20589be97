/*
 * Extends the delayed message so that, when it fires, it goes to every object in targets and also
 * to target. The target is skipped when it is the component's own object, and Start makes that the
 * default when none is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class DelayedMessageMult : DelayedMessage {
    public List<GameObject> targets = new List<GameObject>();

    protected override void SendMessage(GameObject target)
    {
        Debug.Log(">> "+message);
        foreach(GameObject t in targets)
        {
            Debug.Log("Send " + t.name+":"+(t.transform.parent != null ? t.transform.parent.name : ""));
            base.SendMessage(t);
        }

        // When no target was assigned, Start set it to this object, so by default only the listed
        // targets receive the message.
        if(target != gameObject)
            base.SendMessage(target);
    }
}
