/*
 * Swaps two sets of scene objects as a toggle tip: showing activates tipsOn and deactivates
 * tipsOff, and hiding does the reverse. It registers with InteractivityManager whenever it is
 * enabled and goes back to the hidden state when disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenericInteractiveTip : MonoBehaviour, IInteractiveTip
{
    public List<GameObject> tipsOn;
    public List<GameObject> tipsOff;

    private void OnEnable()
    {
        InteractivityManager.Register(this);
        if (InteractivityManager.IsShowingToggle())
            Show();
    }

    private void OnDisable()
    {
        Hide();
    }

    public void Show()
    {
        foreach (GameObject go in tipsOn)
            go.SetActive(true);

        foreach(GameObject go in tipsOff)
            go.SetActive(false);
    }
    public void Hide()
    {
        foreach (GameObject go in tipsOn)
            go.SetActive(false);

        foreach(GameObject go in tipsOff)
            go.SetActive(true);
    }

    public InteractivityManager.TipType GetTipType()
    {
        return InteractivityManager.TipType.TOGGLE;
    }

    public bool IsShowable()
    {
        return gameObject.activeInHierarchy;
    }

    [ContextMenu("Purge")]
    public void Purge()
    {
        // Removes null entries one at a time until neither list has any, so Show and Hide never
        // hit empty slots; it is run from the component's context menu.
        while(tipsOn.Contains(null))
            tipsOn.Remove(null);
        while(tipsOff.Contains(null))
            tipsOff.Remove(null);
    }
}
