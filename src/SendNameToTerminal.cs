/*
 * In Awake, passes CallClick with each collider in hitboxes to ScreenInput.ShortClick. CallClick
 * sends this object's name as the message through targetTerminal. hitboxes must be filled before
 * Awake; the context-menu finder replaces the list with every collider on this object and its
 * children.
 */
using System.Collections.Generic;
using UnityEngine;

public class SendNameToTerminal : MonoBehaviour
{

    public MessageTerminal targetTerminal;
    public List<Collider> hitboxes;

    public string method = "";

    [ContextMenu("FindColliderInChildren")]
    public void GetColliderInChildren()
    {
        hitboxes = new List<Collider>(GetComponentsInChildren<Collider>());
    }

    // Use this for initialization
    void Awake()
    {
        foreach(Collider c in hitboxes)
        {
            ScreenInput.ShortClick(CallClick, c);
        }
    }

    void CallClick()
    {
        targetTerminal.Redistribute(method, gameObject.name);
    }

}
