/*
 * Forwards a method name and a string argument to every target through SendMessage. Targets
 * without that method are skipped without error.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageTerminal : MonoBehaviour {

    public List<GameObject> targets;

	public void Redistribute(string method, string message)
    {
        foreach(GameObject g in targets)
        {
            g.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
        }
    }

}
