/*
 * Registers itself on Awake as a toggle tip, and when shown or hidden it only logs its object's
 * name, so the tip toggle can be tried without any visual tip content.
 */
using UnityEngine;

public class DebuggerInteractiveTip : MonoBehaviour, IInteractiveTip
{

    void Awake()
    {
        InteractivityManager.Register(this);
    }

    public void Show()
    {
        Debug.Log(gameObject.name + " can do something neat");
    }
    public void Hide()
    {
        Debug.Log(gameObject.name + " can NOT do something neat");

    }

    public InteractivityManager.TipType GetTipType()
    {
        return InteractivityManager.TipType.TOGGLE;
    }

    public bool IsShowable()
    {
        return gameObject.activeInHierarchy;
    }
}
