/*
 * In Awake, hands CallClick and hitbox to ScreenInput.ShortClick. CallClick then forwards the
 * configured method and message to targetTerminal.Redistribute. hitbox must be assigned before
 * Awake, for example with the context-menu finder.
 */
using UnityEngine;

public class SendMessageToTerminal : MonoBehaviour
{

    public MessageTerminal targetTerminal;
    public Collider hitbox;

    public string method = "";
    public string message = "";

    [ContextMenu("FindColliderInChildren")]
    public void GetColliderInChildren ()
    {
        hitbox = GetComponentInChildren<Collider>();
    }

    // Use this for initialization
    void Awake()
    {
        ScreenInput.ShortClick(CallClick, hitbox);
    }

    void CallClick()
    {
        targetTerminal.Redistribute(method, message);
    }

}
