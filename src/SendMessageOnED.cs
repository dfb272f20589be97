/*
 * Sends one configurable message to every object in targetObjects when this component is enabled,
 * and another when it is disabled. Each message optionally carries a string parameter. Targets
 * without a receiver for the message are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class SendMessageOnED : MonoBehaviour {
    public List<GameObject> targetObjects = new List<GameObject>();

    public string enableMessage;
    public bool useEnableParameter;
    public string enableParameter;

    public string disableMessage;
    public bool useDisableParameter;
    public string disableParameter;

    private void OnEnable()
    {
        foreach(GameObject o in targetObjects)
        {
            SendMessage(o, enableMessage, useEnableParameter, enableParameter);
        }
    }

    private void OnDisable()
    {
        foreach (GameObject o in targetObjects)
        {
            SendMessage(o, disableMessage, useDisableParameter, disableParameter);
        }
    }

    /// <summary>
    /// par chooses between the one-argument and the no-argument form of GameObject.SendMessage.
    /// </summary>
    void SendMessage(GameObject target, string message, bool par, string sPar)
    {
        if (par)
        {
            target.SendMessage(message, sPar, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
